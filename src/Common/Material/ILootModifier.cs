/*
 * Single method that takes an ILoot instance to modify.
 */
namespace Common.Material
{
	public interface ILootModifier
	{
		void ModifyLoot(ILoot p0);
	}
}
