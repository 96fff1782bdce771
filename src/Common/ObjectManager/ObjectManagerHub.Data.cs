using System.Collections;
using System.IO;
using Common.Util;
using UnityEngine;

namespace Common.ObjectManager
{
	/// <summary>
	/// The hub's static data: the blueprint tables, loaded once at the start.
	/// </summary>
	public partial class ObjectManagerHub
	{
		/// <summary>The name of the data bundle beside the game's streaming assets.</summary>
		public const string StaticDataBundle = "staticdata";

		public Static Static { get; private set; }

		/// <summary>
		/// Creates the static data and loads every table to the end, in this call, before any
		/// other service reads them. The bundle stays set for the tables read later.
		/// </summary>
		void StartData()
		{
			Static = new Static();
			Static.SetBundle(AssetBundle.CreateFromFile(Path.Combine(Application.streamingAssetsPath, StaticDataBundle)));
			IEnumerator loading = Static.LoadBlueprints();
			while (loading.MoveNext())
			{
			}
			Logger.Log("[ObjectManagerHub] Static data loaded", LoggerCategory.OM);
		}
	}
}
