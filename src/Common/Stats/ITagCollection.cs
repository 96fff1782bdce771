/*
 * Integer values keyed by string tag, with change listeners that can be added and removed per tag.
 */
namespace Common.Stats
{
	public interface ITagCollection
	{
		int GetTagValue(string p0);

		void SetTagValue(string p0, int p1);

		void AddListener(string p0, IValueChangedListener p1);

		void RemoveListener(string p0, IValueChangedListener p1);
	}
}
