/*
 * Mixes two 32-bit integers into one 32-bit hash using MurmurHash3's constants, rotations and
 * final mixing. The same pair, or the same 64-bit value, always gives the same hash.
 */
namespace IxvoTran.Spreadsheet
{
	internal static class MurmurHash
	{
		public static int Get(long data)
		{
			// The low half goes first, then the high half brought down by the shift; each cast
			// keeps only 32 bits.
			return Get((int)(data & 0xFFFFFFFF), (int)(data >> 32));
		}

		public static int Get(int data1, int data2)
		{
			// The multiplications must wrap modulo 2^32 rather than throw in a checked build.
			unchecked
			{
				uint c1 = 0xcc9e2d51;
				uint c2 = 0x1b873593;
				uint r1 = 15;
				uint r2 = 13;
				uint m = 5;
				uint n = 0xe6546b64;

				uint hash = 0;

				uint UNSIGNED_data1 = (uint)data1;
				UNSIGNED_data1 *= c1;
				UNSIGNED_data1 = (UNSIGNED_data1 << (int)r1) | (UNSIGNED_data1 >> (int)(32 - r1)); // ROTL32(k1, 15);
				UNSIGNED_data1 *= c2;

				hash ^= UNSIGNED_data1;
				hash = (hash << (int)r2) | (hash >> (int)(32 - r2)); // ROTL32(hash, 13); 
				hash = hash * m + n;

				uint UNSIGNED_data2 = (uint)data2;
				UNSIGNED_data2 *= c1;
				UNSIGNED_data2 = (UNSIGNED_data2 << (int)r1) | (UNSIGNED_data2 >> (int)(32 - r1)); // ROTL32(k1, 15);
				UNSIGNED_data2 *= c2;

				hash ^= UNSIGNED_data2;

				int length = 2; // 2 elements
				hash ^= (uint)length;
				hash ^= (hash >> 16);
				hash *= 0x85ebca6b;
				hash ^= hash >> 13;
				hash *= 0xc2b2ae35;
				hash ^= hash >> 16;

				return (int)hash;
			}
		}
	}
}
