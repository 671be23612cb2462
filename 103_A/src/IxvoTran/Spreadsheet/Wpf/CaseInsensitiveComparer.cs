using System;
using System.Collections.Generic;
using System.Globalization;

namespace IxvoTran.Spreadsheet.Wpf
{
    /// <summary>
    /// Case-insensitive string comparer for dictionaries and sets keyed by names; the default
    /// culture is invariant.
    /// </summary>
    internal class CaseInsensitiveComparer : IEqualityComparer<string>
    {
        public CaseInsensitiveComparer()
            : this(CultureInfo.InvariantCulture)
        {
        }

        public CaseInsensitiveComparer(CultureInfo cultureInfo)
        {
            culture = cultureInfo;
        }

        public bool Equals(string x, string y)
        {
            return culture.CompareInfo.Compare(
                x, y, CompareOptions.IgnoreCase) == 0;
        }

        /// <summary>
        /// Hashes with the culture's compare info and the same options so strings that Equals
        /// treats as equal hash alike. A null argument throws here, while Equals accepts null.
        /// </summary>
        public int GetHashCode(string obj)
        {
            return culture.CompareInfo.GetHashCode(obj, CompareOptions.IgnoreCase);
        }

        private CultureInfo culture;
    }
}
