/// <summary>
/// List of view elements whose First and Last index directly, throwing when the list is empty.
/// </summary>
internal class ElementList : System.Collections.Generic.List<ViewElement> {
    public ElementList() {
    }
    public ViewElement First {
        get {
            return base[0];
        }
    }
    public ViewElement Last {
        get {
            return base[Count - 1];
        }
    }
}
