using System.Collections.Generic;
using System.Windows;

namespace IxvoTran.Layout
{
	/// <summary>
	/// Holds two objects plus a list of both, in construction order.
	/// </summary>
	public class Pair : System.IComparable
	{
		#region Members

		object _firstObject;
		object _secondObject;

		List<object> _elements;

		#endregion

		#region Constructors

		public Pair()
		{
			_firstObject = null;
			_secondObject = null;

			// The parameterless constructor leaves the element list empty; setting FirstObject or
			// SecondObject later does not update it.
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
        /// Compares by reference and returns 1 when both members match, 0 otherwise, so it signals
        /// a match rather than giving an ordering.
        /// </summary>
        public int CompareTo(object obj) {
            if (obj is Pair) {
                Pair p = (Pair)obj;

                if (_firstObject == p._firstObject &&
                    _secondObject == p._secondObject)
                    return 1;

                return 0;
            }
            return 0;
        }

		public override bool Equals(object obj)
		{
			if (obj == null)
				return false;

			if (GetType() != obj.GetType())
				return false;

			Pair pair = (Pair)obj;

			// Uses value equality of the members; null members are equal only to null.
			return (object.Equals(_firstObject, pair._firstObject) && object.Equals(_secondObject, pair._secondObject));
		}

		public override int GetHashCode()
		{
			// Symmetric sum, so (a, b) and (b, a) hash alike, which keeps it consistent with
			// Equals.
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
