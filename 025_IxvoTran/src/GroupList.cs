/*
 * Keeps a list of IDiagramLink items; Clone returns a new list that shares the same link objects.
 */
using System.Collections.Generic;


[Marker(ItemKind.Default)]
internal class GroupList : List<IDiagramLink> {

    public GroupList() {
    }

    public GroupList(IEnumerable<IDiagramLink> collection) : base(collection) {
    }

    public GroupList(int capacity) : base(capacity) {
    }

    public GroupList Clone() {
        return new GroupList(this);
    }
}
