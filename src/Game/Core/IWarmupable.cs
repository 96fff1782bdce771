/*
 * Lets an object do preparation work when Warmup is called.
 */
namespace Game.Core
{
    public interface IWarmupable
    {
        void Warmup();
    }
}
