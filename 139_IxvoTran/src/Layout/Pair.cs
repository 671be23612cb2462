/*
 * Holds two objects and gives pairs equality, hashing and ordering based on those two members.
 * PairElements is a list filled with both members when the two-argument constructor runs.
 */
using System.Collections.Generic;
using System.Windows;

namespace IxvoTran.Layout
{
	public class Pair : System.IComparable
	{
		#region Members

		object _firstObject;
		object _secondObject;

		/// <summary>
		/// Filled only by the two-argument constructor. The FirstObject and SecondObject setters do
		/// not update it, and the default constructor leaves it empty.
		/// </summary>
		List<object> _elements;

		#endregion

		#region Constructors

		public Pair()
		{
			_firstObject = null;
			_secondObject = null;

			_elements = new List<object>();
		}

		public Pair(object obj1, object obj2)
		{
			_firstObject = obj1;
			_secondObject = obj2;

			_elements = new List<object>();
			_elements.Add(_firstObject);
			_elements.Add(_secondObject);
		}

		#endregion

		#region Methods

        /// <summary>
        /// Returns 0 when both members are the same references; otherwise orders by the first
        /// member, then by the second, with the default comparer.
        /// </summary>
        public int CompareTo(object obj) {
            if (obj is Pair) {
                Pair p = (Pair)obj;

                // This check compares references, so it short-circuits only for the identical
                // member objects. Equal but distinct members fall through to the comparer.
                if (_firstObject == p._firstObject &&
                    _secondObject == p._secondObject)
                    return 0;

                // Comparer<object>.Default puts null before any value, and it throws
                // ArgumentException when two non-null members can't be compared through
                // IComparable.
                int result = Comparer<object>.Default.Compare(_firstObject, p._firstObject);
                return result != 0 ? result : Comparer<object>.Default.Compare(_secondObject, p._secondObject);
            }
            // Any argument that is not a Pair, null included, compares as equal.
            return 0;
        }

		public override bool Equals(object obj)
		{
			if (obj == null)
				return false;

			// The exact-type check means an instance of a subclass never equals a plain Pair, even
			// with the same members.
			if (GetType() != obj.GetType())
				return false;

			Pair pair = (Pair)obj;

			// Uses value equality of the members; null members are equal only to null.
			return (object.Equals(_firstObject, pair._firstObject) && object.Equals(_secondObject, pair._secondObject));
		}

		public override int GetHashCode()
		{
			// Summing the member hashes keeps equal pairs on equal hashes. (a,b) and (b,a) also
			// share a hash even though they are not equal.
			return (_firstObject == null ? 0 : _firstObject.GetHashCode())+(_secondObject == null ? 0 : _secondObject.GetHashCode());
		}

		#endregion

		#region Properties

		public List<object> PairElements
		{
			get{return _elements;}
		}

		public object FirstObject
		{
			get{return _firstObject;}

			set{_firstObject = value;}
		}

		public object SecondObject
		{
			get{return _secondObject;}

			set{_secondObject = value;}
		}

		#endregion
	};
}
