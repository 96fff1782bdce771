// Stand-in for the Game Data Editor plugin's data manager and generated item class: there is no GDE data here, so each key answers an empty row.
namespace GameDataEditor
{
	public class GDEItemData
	{
		public string AssetBundlePath = string.Empty;
	}

	/// <summary>The generated keys of the item rows.</summary>
	public enum Item_Type
	{
		SHOP_BADGE_KAKAO,
		SHOP_BADGE_NPWALKTALK,
		SHOP_BADGE_TELECAM
	}

	public class GDEDataManager
	{
		public T GetGDE<T>(int key) where T : new()
		{
			return new T();
		}
	}
}
