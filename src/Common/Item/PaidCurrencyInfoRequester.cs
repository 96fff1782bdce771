using Server;

namespace Common.Item
{
	//Requests the paid currency info from the server
	public class PaidCurrencyInfoRequester
	{
		public PaidCurrencyInfoRequester(ServerCallback requestHandler)
		{
			// Each new instance sends one request at construction; replies reach requestHandler
			// only.
			Request request = GameServer.Send("GetPaidCurrencyInfo", null, requestHandler, RequestType.Normal, true);
		}
	}
}
