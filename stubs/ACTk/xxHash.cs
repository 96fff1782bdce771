// Stand-in for the Anti-Cheat Toolkit's xxHash utility (CodeStage.AntiCheat.Utils): the 32-bit
// xxHash of a byte buffer, written from the published algorithm.
namespace CodeStage.AntiCheat.Utils
{
	public static class xxHash
	{
		const uint Prime1 = 2654435761U;
		const uint Prime2 = 2246822519U;
		const uint Prime3 = 3266489917U;
		const uint Prime4 = 668265263U;
		const uint Prime5 = 374761393U;

		static uint RotateLeft(uint value, int count)
		{
			return (value << count) | (value >> (32 - count));
		}

		static uint Read32(byte[] buffer, int index)
		{
			return (uint)(buffer[index] | buffer[index + 1] << 8 | buffer[index + 2] << 16 | buffer[index + 3] << 24);
		}

		static uint Round(uint accumulator, uint input)
		{
			return RotateLeft(accumulator + input * Prime2, 13) * Prime1;
		}

		public static uint CalculateHash(byte[] buffer, int length, uint seed)
		{
			int index = 0;
			uint hash;
			if (length >= 16)
			{
				uint v1 = seed + Prime1 + Prime2;
				uint v2 = seed + Prime2;
				uint v3 = seed;
				uint v4 = seed - Prime1;
				int limit = length - 16;
				do
				{
					v1 = Round(v1, Read32(buffer, index));
					v2 = Round(v2, Read32(buffer, index + 4));
					v3 = Round(v3, Read32(buffer, index + 8));
					v4 = Round(v4, Read32(buffer, index + 12));
					index += 16;
				}
				while (index <= limit);
				hash = RotateLeft(v1, 1) + RotateLeft(v2, 7) + RotateLeft(v3, 12) + RotateLeft(v4, 18);
			}
			else
			{
				hash = seed + Prime5;
			}
			hash += (uint)length;
			while (index + 4 <= length)
			{
				hash = RotateLeft(hash + Read32(buffer, index) * Prime3, 17) * Prime4;
				index += 4;
			}
			while (index < length)
			{
				hash = RotateLeft(hash + buffer[index] * Prime5, 11) * Prime1;
				index++;
			}
			hash ^= hash >> 15;
			hash *= Prime2;
			hash ^= hash >> 13;
			hash *= Prime3;
			hash ^= hash >> 16;
			return hash;
		}
	}
}
