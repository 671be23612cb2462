/*
 * Object-to-object Dictionary whose indexer returns null for a missing key instead of throwing;
 * the constructors only forward to the matching base constructors.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;


using IxvoTran.Diagramming.Serialization;
using IxvoTran.Scripting;

namespace IxvoTran.Diagramming
{
	class Hashtable : Dictionary<Object, Object>
	{
		public Hashtable() : base() { }
		public Hashtable(int capacity) : base( capacity ) { }
		public Hashtable(IEqualityComparer<object> comparer) : base( comparer ) { }
		public Hashtable(IDictionary<object, object> dictionary) : base( dictionary ) { }

		public Hashtable(int capacity, IEqualityComparer<Object> comparer)
			: base( capacity, comparer ) { }
		public Hashtable(IDictionary<object, object> dictionary,
			IEqualityComparer<Object> comparer) : base( dictionary, comparer ) { }

		/// <summary>
		/// Declared with new, so null-on-miss applies only through a Hashtable-typed reference. A
		/// Dictionary reference still throws, and a stored null reads the same as a missing key.
		/// </summary>
		public new object this[object key]
		{
			get
			{
				if (!ContainsKey( key ))
					return null;
				
				return base[key];
			}
			set
			{
				base[key] = value;
			}
		}
	}
}
