/*
 * Compares IndexPath values part by part. The hash adds Index2 scaled by Constants.MaxColumn, so
 * (3,2) hashes to 3 + 2*MaxColumn.
 */
using System.Collections.Generic;

namespace IxvoTran.Spreadsheet
{
	internal class IndexPathEqualityComparer : IEqualityComparer<IndexPath>
	{
		public bool Equals(IndexPath x, IndexPath y)
		{
			return x.Index1 == y.Index1 && x.Index2 == y.Index2;
		}

		public int GetHashCode(IndexPath obj)
		{
			return obj.Index1 + obj.Index2 * Constants.MaxColumn;
		}
	}
}
