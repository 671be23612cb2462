using System.Collections.Generic;
using System.Globalization;

namespace A
{
	/// <summary>
	/// Compares strings case-insensitively under the given culture, or the invariant culture by
	/// default.
	/// </summary>
	internal class TPA : IEqualityComparer<string>
	{
		private CultureInfo culture;

		public TPA()
			: this(CultureInfo.InvariantCulture)
		{
		}

		public TPA(CultureInfo culture)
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
