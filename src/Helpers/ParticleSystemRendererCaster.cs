/*
 * Returns the object as ParticleSystemRenderer, or null when it is any other type.
 */
namespace Helpers {
    internal sealed class ParticleSystemRendererCaster {
        internal static UnityEngine.ParticleSystemRenderer TryCast(object value) {
            return value as UnityEngine.ParticleSystemRenderer;
        }
    }
}
