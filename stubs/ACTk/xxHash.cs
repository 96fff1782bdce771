// Stand-in for the Anti-Cheat Toolkit's xxHash utility (CodeStage.AntiCheat.Utils): the 32-bit
// xxHash of a byte buffer, computed by System.IO.Hashing's XxHash32.
namespace CodeStage.AntiCheat.Utils
{
	public static class xxHash
	{
		public static uint CalculateHash(byte[] buffer, int length, uint seed)
		{
			return System.IO.Hashing.XxHash32.HashToUInt32(new System.ReadOnlySpan<byte>(buffer, 0, length), unchecked((int)seed));
		}
	}
}
