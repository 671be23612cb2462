using System.Collections.Generic;
using System.Globalization;

namespace A
{
	/// <summary>
	/// Compares strings case-insensitively under the given culture, or the invariant culture by
	/// default.
	/// </summary>
	internal class CultureCaseInsensitiveComparer : IEqualityComparer<string>
	{
		private CultureInfo culture;

		public CultureCaseInsensitiveComparer()
			: this(CultureInfo.InvariantCulture)
		{
		}

		public CultureCaseInsensitiveComparer(CultureInfo culture)
		{
			this.culture = culture;
		}

		public bool Equals(string x, string y)
		{
			return culture.CompareInfo.Compare(x, y, CompareOptions.IgnoreCase) == 0;
		}

		public int GetHashCode(string obj)
		{
			// Hashing with the culture's compare info and the same options keeps hashes consistent
			// with Equals. A null argument throws.
			return culture.CompareInfo.GetHashCode(obj, CompareOptions.IgnoreCase);
		}
	}
}
