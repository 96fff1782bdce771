using Common.UI;

namespace Common.UI.Manager
{
	/// <summary>
	/// A data provider interface for specific types of data
	/// </summary>
	public interface IData<T>
	{
		/// <summary>
		/// Stores the value this provider hands back from GetData.
		/// </summary>
		void SetData(T data);
	
		T GetData();
    }

}
