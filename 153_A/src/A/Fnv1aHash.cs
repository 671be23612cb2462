/*
 * Declares a 32-bit FNV-1a string hash, a predicate delegate over EIP nodes that takes an extra
 * parameter, and an interface for looking up values by name.
 */
namespace A
{
	internal sealed class Fnv1aHash
	{
		internal static uint Compute(string text)
		{
			// A null string hashes to 0, while an empty string returns the offset basis unchanged.
			uint hash = 0u;
			if (text != null)
			{
				hash = 2166136261u;
				int index = 0;
				while (index < text.Length)
				{
					hash = ((uint)text[index] ^ hash) * 16777619u;
					index++;
				}
			}
			return hash;
		}
	}
	internal delegate bool NodePredicate<TParam>(EIP node, TParam param);
	internal interface INamedValueProvider
	{
		bool Contains(string name);

		object GetValue(string name);
	}
}
