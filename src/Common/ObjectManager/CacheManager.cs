using System.Collections.Generic;

namespace Common.ObjectManager
{
	/// <summary>
	/// Keeps the objects the screens made for themselves (the silent hero clones they show) for
	/// the rest of the run, so every screen can find them again.
	/// </summary>
	public class CacheManager
	{
		private readonly List<object> cachedObjects = new List<object>();

		public void AddCachedObject(object cachedObject)
		{
			if (!cachedObjects.Contains(cachedObject))
			{
				cachedObjects.Add(cachedObject);
			}
		}
	}
}
