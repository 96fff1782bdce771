using Server;
using ToySdk;
using UnityEngine;

namespace Common.ObjectManager
{
	/// <summary>
	/// What kind of build and backend the game runs with: the local dummy server counts as
	/// development, a remote server on this machine as production debug.
	/// </summary>
	public class EnvironmentManager
	{
		public readonly bool isDevelopment;

		public readonly bool isProductionDebug;

		public bool flipUI;

		public EnvironmentManager(ServerType serverType)
		{
			isDevelopment = serverType == ServerType.Dummy;
			isProductionDebug = serverType != ServerType.Dummy && Debug.isDebugBuild;
		}

		/// <summary>
		/// The sign-in SDK speaks the device's language again.
		/// </summary>
		public void ResetToyLanguage()
		{
			ToyClient.Language = Application.systemLanguage.ToString();
		}
	}
}
