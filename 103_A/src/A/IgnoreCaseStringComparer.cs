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
            // The hash uses the culture's compare info with the same options as Equals, so strings
            // that compare equal get the same hash.
            return culture.CompareInfo.GetHashCode(obj, CompareOptions.IgnoreCase);
        }
        private CultureInfo culture;
    }
}
