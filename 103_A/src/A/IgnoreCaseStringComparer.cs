using System.Collections.Generic;
using System.Globalization;

namespace A
{
    internal class IgnoreCaseStringComparer : IEqualityComparer<string>
    {
        public IgnoreCaseStringComparer() : this(CultureInfo.InvariantCulture)
        {
        }
        public IgnoreCaseStringComparer(CultureInfo culture)
        {
            this.culture = culture;
        }
        public bool Equals(string x, string y)
        {
            // Equality uses the culture's comparison rules while ignoring case.
            return culture.CompareInfo.Compare(x, y, CompareOptions.IgnoreCase) == 0;
        }
        public int GetHashCode(string obj)
        {
            // The hash lowercases the string with the same culture, so strings that differ only in
            // case get the same hash.
            return obj.ToLower(culture).GetHashCode();
        }
        private CultureInfo culture;
    }
}
