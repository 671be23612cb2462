namespace A {
internal sealed class Fnv1aHash {
    /// <summary>
    /// Null text gives 0 and an empty string gives 2166136261. Each UTF-16 char is XORed in and
    /// then multiplied, and the product wraps modulo 2^32 in unchecked arithmetic.
    /// </summary>
    internal static uint Compute(string text) {
        uint hash = 0;
        if (text != null) {
            hash = 2166136261;
            int index = 0;
            while (index < text.Length) {
                hash = (text[index] ^ hash) * 16777619;
                index++;
            }
        }
        return hash;
    }
}

internal interface INamedValueProvider {
    bool Contains(string name);
    object GetValue(string name);
}

internal delegate bool NodePredicate<TParam>(MEU node, TParam param);
}
