using UnityEngine;

namespace Common.Util
{
	/// <summary>
	/// Loads the game's resources by their path under Resources/.
	/// </summary>
	public static class ResourceUtil
	{
		/// <summary>
		/// The resource at the path; with clone, a new instance of it instead of the shared asset.
		/// </summary>
		public static T Load<T>(string path, bool clone = false) where T : Object
		{
			T resource = Resources.Load<T>(path);
			if (resource == null)
			{
				Logger.LogError("Resource not found: " + path, LoggerCategory.NO_CATEGORY);
				return null;
			}
			return clone ? Object.Instantiate(resource) : resource;
		}
	}
}
