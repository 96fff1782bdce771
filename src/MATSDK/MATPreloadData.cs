/*
 * Holds one payload string among twenty numbered slots. The constructor stores the payload and
 * sets all twenty slots to empty strings, so none of them is null after it runs, whereas a
 * default-constructed value leaves every field, the payload included, null.
 */
namespace MATSDK
{
	public struct MATPreloadData
	{
		public string Slot01;
		public string Slot02;
		public string Slot03;
		public string Slot04;
		public string Slot05;
		public string Slot06;
		public string Slot07;
		public string Slot08;
		public string Payload;
		public string Slot09;
		public string Slot10;
		public string Slot11;
		public string Slot12;
		public string Slot13;
		public string Slot14;
		public string Slot15;
		public string Slot16;
		public string Slot17;
		public string Slot18;
		public string Slot19;
		public string Slot20;

		public MATPreloadData(string payload)
		{
			this.Slot01 = "";
			this.Slot02 = "";
			this.Slot03 = "";
			this.Slot04 = "";
			this.Slot05 = "";
			this.Slot06 = "";
			this.Slot07 = "";
			this.Slot08 = "";
			this.Payload = payload;
			this.Slot09 = "";
			this.Slot10 = "";
			this.Slot11 = "";
			this.Slot12 = "";
			this.Slot13 = "";
			this.Slot14 = "";
			this.Slot15 = "";
			this.Slot16 = "";
			this.Slot17 = "";
			this.Slot18 = "";
			this.Slot19 = "";
			this.Slot20 = "";
		}
	}
}
