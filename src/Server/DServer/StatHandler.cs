/*
 * Keeps the stat record through DataStorageHandler, under the storage key "stat".
 */
using Newtonsoft.Json.Linq;

namespace Server.DServer
{
	public class StatHandler : DataStorageHandler
	{
		public StatHandler() 
		{ 
			storageKey = "stat"; 
		}
	}
}
