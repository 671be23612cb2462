using System.Collections.Generic;
using System.Globalization;

namespace IxvoTran.Spreadsheet.Wpf
{
    /// <summary>
    /// Compares strings using one culture's rules while ignoring case, for use as a dictionary or
    /// set key comparer.
    /// </summary>
    internal class CultureIgnoreCaseComparer : IEqualityComparer<string>
    {
        private CultureInfo culture;

        public CultureIgnoreCaseComparer()
            : this(CultureInfo.InvariantCulture)
        {
        }

        public CultureIgnoreCaseComparer(CultureInfo culture)
        {
            this.culture = culture;
        }

        public bool Equals(string x, string y)
        {
            return this.culture.CompareInfo.Compare(x, y, CompareOptions.IgnoreCase) == 0;
        }

        /// <summary>
        /// The hash is computed by the culture's compare info with the same options, so strings
        /// that compare equal should produce the same hash.
        /// </summary>
        public int GetHashCode(string obj)
        {
            return this.culture.CompareInfo.GetHashCode(obj, CompareOptions.IgnoreCase);
        }
    }
}
