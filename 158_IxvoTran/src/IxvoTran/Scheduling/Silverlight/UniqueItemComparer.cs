/*
 * Defers equality and hashing to UniqueItem's own Equals and GetHashCode. x and obj must be
 * non-null.
 */
using System;
using System.Collections.Generic;

namespace IxvoTran.Scheduling.Silverlight
{
	internal class UniqueItemComparer : IEqualityComparer<UniqueItem>
	{
		#region IEqualityComparer<UniqueItem> Members

		public bool Equals(UniqueItem x, UniqueItem y)
		{
			return x.Equals(y);
		}

		public int GetHashCode(UniqueItem obj)
		{
			return obj.GetHashCode();
		}

		#endregion
	}
}
