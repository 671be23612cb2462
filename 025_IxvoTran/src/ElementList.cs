/*
 * Keeps a list of IDiagramElement items and adds Clone, which builds a new list holding the same
 * element references in the same order.
 */
using System.Windows;
using System.Collections;
using System.Collections.Generic;


[Marker(ItemKind.Default)]
internal class ElementList : List<IDiagramElement> {

    public ElementList() {
    }

    public ElementList(IEnumerable<IDiagramElement> collection) : base(collection) {
    }

    public ElementList(int capacity) : base(capacity) {
    }

    public ElementList Clone() {
        return new ElementList(this);
    }
}
