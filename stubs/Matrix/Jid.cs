// Stand-in for the Matrix chat library's Jid (a chat address): a plain value made from its text.
namespace Matrix
{
	public class Jid
	{
		readonly string value;

		public Jid(string value)
		{
			this.value = value ?? "";
		}

		public static explicit operator Jid(string value)
		{
			return new Jid(value);
		}

		public override string ToString()
		{
			return value;
		}
	}
}
