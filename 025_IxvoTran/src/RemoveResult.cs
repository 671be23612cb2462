/// <summary>
/// Holds the record of a removal: the vertex list, the index within it, the states before and
/// after, and a numeric Type whose meaning the callers assign.
/// </summary>
internal class RemoveResult
{
	private int type;

	private System.Collections.Generic.List<OutlineVertex> target;

    private int index;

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

    public System.Collections.Generic.List<OutlineVertex> Target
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
}
