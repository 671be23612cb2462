/*
 * Keeps a list of LayoutNode items; Clone copies the list and shares the node objects.
 */
using System.Collections;
using System.Collections.Generic;


[Marker(ItemKind.Default)]
internal class NodeList : List<LayoutNode> {

    public NodeList() {
    }

    public NodeList(IEnumerable<LayoutNode> collection) : base(collection) {
    }

    public NodeList(int capacity) : base(capacity) {
    }

    public NodeList Clone() {
        return new NodeList(this);
    }
}
