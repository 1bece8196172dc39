/*
 * Computes 32-bit MurmurHash2 of the first length bytes of data, reading four-byte blocks
 * little-endian, then mixing leftover bytes and a final avalanche; uint products wrap in the
 * default unchecked context.
 */
namespace Dratavo.MurmurHash
{
	/// <summary>
	/// The 32-bit MurmurHash2 function.
	/// </summary>
	public static class MurmurHash2
	{
		private const uint M = 0x5bd1e995;
		private const int R = 24;

		public static uint GetHashCode(ref byte[] data, int length, uint seed)
		{
			uint h = seed ^ (uint)length;
			int i = 0;

			for (; length - i >= 4; i += 4)
			{
				uint k = (uint)(data[i] | data[i + 1] << 8 | data[i + 2] << 16 | data[i + 3] << 24);
				k *= M;
				k ^= k >> R;
				k *= M;
				h *= M;
				h ^= k;
			}

			// For length 7, one block is read and case 3 falls through to cases 2 and 1 for the
			// last three bytes.
			switch (length - i)
			{
				case 3:
					h ^= (uint)data[i + 2] << 16;
					goto case 2;
				case 2:
					h ^= (uint)data[i + 1] << 8;
					goto case 1;
				case 1:
					h ^= data[i];
					h *= M;
					break;
			}

			h ^= h >> 13;
			h *= M;
			h ^= h >> 15;
			return h;
		}
	}
}
