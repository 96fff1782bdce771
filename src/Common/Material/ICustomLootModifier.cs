/*
 * Single method that receives an ICustomLoot instance to modify.
 */
namespace Common.Material
{
	public interface ICustomLootModifier
	{
		void ModifyCustomLoot(ICustomLoot p0);
	}
}
