// Stand-in for the Prefab Evolution editor plugin's exposed prefab data (PrefabEvolution.BaseExposedData, ExposedProperty): plain data holders.
namespace PrefabEvolution
{
	public class BaseExposedData
	{
	}

	public class ExposedProperty : BaseExposedData
	{
	}
}
