// Stand-in for the HockeyApp crash-reporting SDK's Unity integration (a tracking service): it keeps
// its app id and secret; the log lines handed to it are neither kept nor sent.
using UnityEngine;

namespace HockeyApp
{
	public class HockeyAppIntegration : MonoBehaviour
	{
		public string appID;

		public string secret;

		public void OnHandleLogCallback(string logString, string stackTrace, LogType type)
		{
		}
	}

	public class HockeyAppAndroid : HockeyAppIntegration
	{
	}
}
