/*
 * Holds the record of one removed element: the list it sat in, its position there, a type code and
 * two state objects, all stored and returned unchanged through plain properties with no checks.
 */
using IxvoTran.Diagramming.Wpf;

internal class RemoveElementResult
{
	private int type;

	private System.Collections.Generic.List<ElementBuilder> target;

    /// <summary>
    /// Position within Target; nothing here checks it against the list's count.
    /// </summary>
    private int index;

    /// <summary>
    /// Typed as object, so any value may be stored here; this class fixes no format for it.
    /// </summary>
    private object prevState;

    private object nextState;

    public int Type
    {
        get {
            return type;
        }
        set {
            type = value;
        }
    }

    public System.Collections.Generic.List<ElementBuilder> Target
    {
        get {
            return target;
        }
        set {
            target = value;
        }
    }

    public int Index
    {
        get {
            return index;
        }
        set {
            index = value;
        }
    }

    public object PrevState
    {
        get {
            return prevState;
        }
        set {
            prevState = value;
        }
    }

    public object NextState
    {
        get {
            return nextState;
        }
        set {
            nextState = value;
        }
    }

    /// <summary>
    /// The Type values: RemoveElementCommand restores a Type of 0 into the outline and a Type of 2 as
    /// a decoration.
    /// </summary>
    internal static class RemovedElementType
    {
        /// <summary>
        /// Only Decoration has a named constant; a Type of 0 has none.
        /// </summary>
        internal const int Decoration = 2;
    }
}
