// Stand-in for the HockeyApp crash-reporting SDK's Unity integration (a tracking service): it keeps
// its app id and secret and the log lines handed to it; nothing is sent.
using System.Collections.Generic;
using UnityEngine;

namespace HockeyApp
{
	public class HockeyAppIntegration : MonoBehaviour
	{
		public string appID;

		public string secret;

		public readonly List<string> reports = new List<string>();

		public void OnHandleLogCallback(string logString, string stackTrace, LogType type)
		{
			reports.Add(type + ": " + logString);
		}
	}

	public class HockeyAppAndroid : HockeyAppIntegration
	{
	}
}
