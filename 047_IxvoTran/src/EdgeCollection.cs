/*
 * Holds connector links in a list created empty at construction and exposed for callers to modify.
 */
using System.Collections.Generic;

internal class EdgeCollection
{
    private List<IConnectorLink> items;

    internal EdgeCollection()
    {
        items = new List<IConnectorLink>();
    }

    public List<IConnectorLink> Items
    {
        get
        {
            return items;
        }
    }
}
