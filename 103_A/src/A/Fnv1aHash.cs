/*
 * Computes a 32-bit FNV-1a hash by XOR-then-multiply over each UTF-16 character of a string; null
 * input yields 0.
 */
namespace A;

internal sealed class Fnv1aHash
{
    internal static uint ComputeStringHash(string text)
    {
        uint hash = 0u;
        if (text != null)
        {
            hash = 2166136261u;
            int i = 0;
            while (i < text.Length)
            {
                hash = (text[i] ^ hash) * 16777619u;
                i++;
            }
        }

        return hash;
    }
}
