/*
 * A dictionary keyed and valued by object whose indexer reads like the non-generic Hashtable,
 * giving null for a missing key.
 */
using System.Collections.Generic;

namespace IxvoTran.Diagramming.Silverlight
{
#pragma warning disable 1591

	internal class Hashtable : Dictionary<object, object>
	{
		#region Constructors

		public Hashtable() : base() { }

		public Hashtable(int capacity) : base(capacity) { }

		public Hashtable(IEqualityComparer<object> comparer) : base(comparer) { }

		public Hashtable(IDictionary<object, object> dictionary) : base(dictionary) { }

		public Hashtable(int capacity, IEqualityComparer<object> comparer) : base(capacity, comparer) { }

		public Hashtable(IDictionary<object, object> dictionary, IEqualityComparer<object> comparer) : base(dictionary, comparer) { }
		#endregion

		#region Methods
		/// <summary>
		/// The getter checks ContainsKey and returns null when the key is absent instead of
		/// throwing; the setter adds or overwrites. A null key still throws from the base
		/// dictionary.
		/// </summary>
		public new object this[object key] {
			get {
				return ContainsKey(key) ? base[key] : null;
			}
			set {
				base[key] = value;
			}
		}
		#endregion
	}
#pragma warning restore 1591
}
