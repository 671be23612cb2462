using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace A
{
    /// <summary>
    /// This string comparer ignores case under the given culture, which defaults to the invariant
    /// culture.
    /// </summary>
    internal class CultureIgnoreCaseComparer : IEqualityComparer<string>
    {
        private CultureInfo culture;

        public CultureIgnoreCaseComparer() : this(CultureInfo.InvariantCulture)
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

        public int GetHashCode(string obj)
        {
            // Hashing with the culture's compare info and the same options keeps strings that
            // Equals treats as equal in the same bucket. A null obj throws.
            return this.culture.CompareInfo.GetHashCode(obj, CompareOptions.IgnoreCase);
        }
    }
}
