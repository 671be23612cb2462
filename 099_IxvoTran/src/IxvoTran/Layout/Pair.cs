/*
 * Holds two objects as an ordered pair that can be compared, tested for equality and hashed. The
 * two-argument constructor also copies both objects into PairElements, while the setters change
 * only the fields, so the list keeps the values given at construction. Ordering uses
 * Comparer.Default on the first object, then on the second. Equals uses object.Equals on each, and
 * the hash adds the two hash codes, with null counting as 0.
 */
using System;
using System.Collections;

namespace IxvoTran.Layout;

public class Pair : IComparable
{
    // Fields...
    private object _firstObject;
    private object _secondObject;
    private ArrayList _pairElements;

    // Constructors...
    public Pair()
    {
        _firstObject = null;
        _secondObject = null;
        _pairElements = new ArrayList();
    }

    public Pair(object obj1, object obj2)
    {
        _firstObject = obj1;
        _secondObject = obj2;
        _pairElements = new ArrayList();
        _pairElements.Add(_firstObject);
        _pairElements.Add(_secondObject);
    }

    // Implementation...
    public int CompareTo(object obj)
    {
        if (obj is Pair containPair)
        {
	        // Returns 0 when both objects are the same references; otherwise orders by the first
	        // object, then by the second, with the default comparer.
	        if (_firstObject == containPair._firstObject && _secondObject == containPair._secondObject) return 0;
	        int result = Comparer.Default.Compare(_firstObject, containPair._firstObject);
	        return result != 0 ? result : Comparer.Default.Compare(_secondObject, containPair._secondObject);
        }
        // Any argument that is not a Pair, including null, compares as equal.
        return 0;
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
            return false;
        if (GetType() != obj.GetType())
            return false;
        Pair p = (Pair)obj;
        return (object.Equals(_firstObject, p._firstObject) && object.Equals(_secondObject, p._secondObject));

    }

    /// <summary>
    /// Because the hashes are added, the pairs (a, b) and (b, a) hash alike even though they are
    /// not Equal.
    /// </summary>
    public override int GetHashCode() { return ((_firstObject == null ? 0 : _firstObject.GetHashCode()) + (_secondObject == null ? 0 : _secondObject.GetHashCode())); }

    public ArrayList PairElements { get { return _pairElements; } }

    public object FirstObject
    {
        get { return _firstObject; }
        set { _firstObject = value; }
    }

    public object SecondObject
    {
        get { return _secondObject; }
        set { _secondObject = value; }
    }
}
