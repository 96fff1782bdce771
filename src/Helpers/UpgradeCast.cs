namespace Helpers {
    internal sealed class UpgradeCast {
        /// <summary>
        /// Null when the component is not an Upgrade.
        /// </summary>
        internal static Village.Buildings.Upgrade TryCast(object value) {
            return value as Village.Buildings.Upgrade;
        }
    }
}
