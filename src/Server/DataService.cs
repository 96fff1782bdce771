namespace Server
{
	/// <summary>
	/// Keeps the request whose answer was handled last (the master of the data the client holds).
	/// </summary>
	public class DataService
	{
		public Request Master { get; private set; }

		public void StoreMaster(Request request)
		{
			Master = request;
		}
	}
}
