/*
 * Collects, during one update, per-node move offsets and affected links, then settles each link.
 * Links whose two endpoints moved by equal vectors are shifted rigidly; all others are re-routed.
 */
using System;
using System.Collections.Generic;
using Windows.Foundation;

using IxvoTran.Graphs;

using N0 = IxvoTran.Diagramming.DiagramNode;
using N1 = IxvoTran.Diagramming.DiagramLink;

namespace IxvoTran.Diagramming;

internal class NodeUpdateMediator
{
    public NodeUpdateMediator(object id) => Id = id;

    public object Id { get; set; }

    private Dictionary<N0, Vector>? offsets;

    private Set<N1>? links;

    public static NodeUpdateMediator? SavedMediator { get; set; }

    /// <summary>
    /// Storage is created on first use; setting the same node again overwrites its earlier offset.
    /// </summary>
    public void SetOffset(N0 n, Vector v)
    {
        if (offsets == null)
            offsets = new Dictionary<N0, Vector>();

        offsets[n] = v;
    }

    public Boolean HasOffset(N0 n) => offsets != null && offsets.ContainsKey(n);

    public void AddLink(N1 link)
    {
        if (links == null)
            links = new Set<N1>();

        links.Add(link);
    }

    /// <summary>
    /// Does nothing if no link was added, so it may be called after any update.
    /// </summary>
    public void UpdateLinks()
    {
        if (links == null)
            return;

        foreach (var link in links)
        {
            var o0 = link.Origin;
            var o1 = link.Destination;
            // Example: origin and destination both offset (5,0) moves every control point by (5,0)
            // and keeps the route's shape; if only the origin has an offset, or the offsets
            // differ, the link is marked for re-routing instead.
            if (offsets != null && o0 != null && o1 != null && offsets.ContainsKey(o0) && offsets.ContainsKey(o1) && offsets[o0] == offsets[o1])
            {
                link.ControlPoints.Translate(link.ControlPoints, offsets[o0]);
                link.UpdateFromPoints();
            }
            else
                link.RouteDirty();
        }
    }
}
