namespace Helpers {
    internal sealed class ObscuredIntToInt {
        /// <summary>
        /// The plain value of the protected int.
        /// </summary>
        internal static int ToInt(CodeStage.AntiCheat.ObscuredTypes.ObscuredInt value) {
            return value;
        }
    }
}
