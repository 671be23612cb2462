using System;
using System.Collections.Generic;
using System.Globalization;

namespace IxvoTran.Spreadsheet
{
	/// <summary>
	/// Compares names ignoring letter case, by default under the invariant culture.
	/// </summary>
	internal class CaseInsensitiveComparer : IEqualityComparer<string>
	{
		private CultureInfo cultureInfo;

		#region IEqualityComparer<string> Members


		public CaseInsensitiveComparer()
			: this(CultureInfo.InvariantCulture)
		{
		}

		public CaseInsensitiveComparer(CultureInfo cultureInfo)
		{
			this.cultureInfo = cultureInfo;
		}

		public bool Equals(string x, string y)
		{
			return (cultureInfo.CompareInfo.Compare(x, y, CompareOptions.IgnoreCase) == 0);
		}

		public int GetHashCode(string obj)
		{
			// Hashing uses the culture's compare info with the same options as Equals so that names
			// Equals treats as equal land in the same bucket. A null name throws here.
			return cultureInfo.CompareInfo.GetHashCode(obj, CompareOptions.IgnoreCase);
		}

		#endregion
	}
}
