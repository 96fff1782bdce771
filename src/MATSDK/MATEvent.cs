using System;

namespace MATSDK
{
	/// <summary>
	/// An event to measure: its name (StringParam) or id (EventId) and its optional details.
	/// MATEventIos copies it into the native shape.
	/// </summary>
	public class MATEvent
	{
		public string StringParam;
		public int EventId;
		public string EventType;
		public string Tag1;
		public string Tag2;
		public string Tag3;
		public string Tag4;
		public string Tag5;
		public object Extra;
		public string ReferenceId;
		public string Currency;
		public double? Rating;
		public int? Level;
		public double? Price;
		public double? DoubleParam;
		public string Attributes;
		public int? Quantity;
		public DateTime? FirstDate;
		public DateTime? SecondDate;
		public MATItem[] items;
		public double? revenue;

		public MATEvent(string name)
		{
			StringParam = name;
		}
	}
}
