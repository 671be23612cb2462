using System;
using System.Collections.Generic;
using System.Linq;
using IxvoTran.Layout;
using IxvoTran.Graphs;
#if UWP
using Graph = IxvoTran.Graphs.Graph; // beside the UWP engine's IxvoTran.Layout.Graph
#endif


/// <summary>
/// Static helpers for swimlane layout: level assignment runs first, then the resulting levels feed
/// OrderWithinLayers.
/// </summary>
internal static class LayeredLayoutHelper
{
    /**
     * Determines the vertical position of vertices withing their swimlanes.
     * 
     * The out parameter receives the swimlane length in number of levels.
     */
    public static Dictionary<NodeBox, int> AssignLayers(GraphLayoutBuilder graph, Dictionary<NodeBox, int> lanes, out int levelCount)
    {
        Dictionary<NodeBox, int> verticalPos = new Dictionary<NodeBox, int>();
        Dictionary<int, int> maxLevels = new Dictionary<int, int>();

        levelCount = 0;

        if (graph.Boxes.Count == 0)
            return verticalPos;

        Dictionary<Vertex, NodeBox> thisVertex = new Dictionary<Vertex, NodeBox>();
        Dictionary<Edge, BoxEdge> edgeInLink = new Dictionary<Edge, BoxEdge>();

        // Make a copy of others graph
        Graph subGraph = LayeredLayoutHelper.CopyGraph(graph, thisVertex, edgeInLink);

        // MakeAcyclic reverses edges in the copy; the matching BoxEdges are reversed too, so the
        // Incoming/Outgoing walk below sees no cycles.
        var reversedEdges = subGraph.MakeAcyclic();

        foreach (var edge in reversedEdges)
        {
            edgeInLink[edge].Reverse();
        }

        Dictionary<NodeBox, int> vertexLevels = new Dictionary<NodeBox, int>();
        Queue<NodeBox> vertexQueue = new Queue<NodeBox>();

        // Boxes with no incoming edges seed the walk; a second source in the same lane goes one
        // level below the lane's current maximum, so sources in one lane never share a level.
        foreach (var thisVtx in graph.Boxes)
        {
            if (thisVtx.Incoming.Count == 0)
            {
                // Every box must have an entry in lanes, or the indexer throws.
                if (maxLevels.ContainsKey(lanes[thisVtx]) == false)
                {
                    vertexLevels[thisVtx] = 0;
                    maxLevels[lanes[thisVtx]] = 0;
                }
                else
                {
                    int level = maxLevels[lanes[thisVtx]] + 1;
                    vertexLevels[thisVtx] = level;
                    maxLevels[lanes[thisVtx]] = level;
                }
                vertexQueue.Enqueue(thisVtx);
            }
        }
        // Breadth-first propagation: a target is placed at least one level below its source and
        // past the last level used in its lane.
        while (vertexQueue.Count > 0)
        {
            var thisVtx = vertexQueue.Dequeue();
            foreach (var edge in thisVtx.Outgoing)
            {
                var target = edge.Target;
                int lane = lanes[target];
                if ((vertexLevels.ContainsKey(target) == false))
                {
                    // Example: source at level 2 and lane maximum 4 gives level max(3, 5) = 5.
                    int level = Math.Max(vertexLevels[thisVtx] + 1, LayeredLayoutHelper.NextLevel(lane, maxLevels));
                    vertexLevels.Add(target, level);
                    maxLevels[lane] = vertexLevels[target];
                }
                else
                {
                    int level = Math.Max(vertexLevels[target], vertexLevels[thisVtx] + 1);

                    // A target only moves down, never up; when it moves it also moves past the
                    // lane's maximum and becomes the new maximum.
                    if (vertexLevels[target] != level)
                    {
                        level = Math.Max(level, LayeredLayoutHelper.NextLevel(lane, maxLevels));
                        vertexLevels[target] = level;
                        maxLevels[lane] = vertexLevels[target];
                    }
                }
                // A queued box is not queued twice, but a box already processed can be queued
                // again when it moves, so its targets are pushed down as well.
                if (vertexQueue.Contains(target) == false)
                    vertexQueue.Enqueue(target);
            }
        }

        // levelCount is the highest level plus one, e.g. levels 0..4 give 5.
        foreach (var thisBox in vertexLevels.Keys)
            levelCount = Math.Max(levelCount, vertexLevels[thisBox] + 1);

        foreach (var thisBox in vertexLevels.Keys)
        {
            int val = vertexLevels[thisBox];
            verticalPos.Add(thisBox, val);
        }

        return verticalPos;
    }

    /**
     * Determines the horizontal position of vertices withing their swimlanes.
     */
    public static Dictionary<NodeBox, int> OrderWithinLayers(GraphLayoutBuilder current, Dictionary<NodeBox, int> verticalPos)
    {
        int timeFrames = -1;
        Dictionary<int, List<NodeBox>> timeframe = new Dictionary<int, List<NodeBox>>();

        /*
            Populates the 'timeframes' dictionary,
            where key is integer (time) and value is a list 
            of vertices belonging to this part of the swimlane,
            and obtains the number of time-frames.
        */
        foreach (var entry in verticalPos)
        {
            NodeBox vertex = entry.Key;
            int level = entry.Value;

            if (level > timeFrames)
                timeFrames = level;

            if (!timeframe.ContainsKey(level))
                timeframe[level] = new List<NodeBox>();

            timeframe[level].Add(vertex);
        }

        /*
            Uses the list of vertices for each time-frame to
            assign medium priority as position for each of them.
            Medium priority is their index in this list.
        */
        Dictionary<NodeBox, int> positions = new Dictionary<NodeBox, int>();
        foreach (var list in timeframe.Values)
        {
            // Boxes without a PriorityPosition tag sort last, as int.MaxValue.
            list.Sort(ComparePriority);
            for (int i = 0; i < list.Count; i++)
                positions[list[i]] = i;
        }

        // With no boxes there are no levels, so the positions from the loop above are returned
        // unchanged.
        if (current.Boxes.Count == 0)
            return positions;

        // Iterate time-frames, left to right
        for (int j = 0; j <= timeFrames; j++)
        {
            if (!timeframe.ContainsKey(j))
                continue;

            var verticesInTimeframes = timeframe[j];

            foreach (var vertex in verticesInTimeframes)
            {
                var position = positions[vertex];

                // The dictionary passed in holds levels, not lanes, so "lane" here means a later
                // level, keyed by that level.
                var targets = LayeredLayoutHelper.FindLowerLaneTargets(vertex, verticalPos, positions);

                foreach (var targetLane in targets.Keys)
                {
                    var target = targets[targetLane];

                    // A target at or left of its source is pushed to source + 1, together with
                    // everything after it in its level list.
                    if (positions[target] <= position)
                        LayeredLayoutHelper.ShiftVertices(target, position + 1, timeframe[targetLane], positions);
                }

                var previous = LayeredLayoutHelper.FindLeftmostTarget(vertex, verticalPos, positions);

                if (previous != null)
                {
                    // aligns with the leftmost target
                    if (position < positions[previous] - 1)
                        LayeredLayoutHelper.ShiftVertices(vertex, positions[previous] - 1, verticesInTimeframes, positions);
                }
            }
        }

        return positions;
    }

    /// <summary>
    /// Returns 0 for a lane with no levels used yet, otherwise one past its maximum.
    /// </summary>
    private static int NextLevel(int lane, Dictionary<int, int> maxLevels)
    {
        if (maxLevels.ContainsKey(lane))
        {
            return maxLevels[lane] + 1;
        }

        return 0;
    }

    private static int ComparePriority(NodeBox first, NodeBox second)
    {
        int aPos = first.Node.tags.Contains(SwimlaneLayoutTraits.SortOrder) ? (int)first.Node.tags[SwimlaneLayoutTraits.SortOrder] : int.MaxValue;
        int bPos = second.Node.tags.Contains(SwimlaneLayoutTraits.SortOrder) ? (int)second.Node.tags[SwimlaneLayoutTraits.SortOrder] : int.MaxValue;

        return aPos.CompareTo(bPos);
    }

    /**
     * Leftmost target in a later time-frame.
     */
    private static NodeBox FindLeftmostTarget(NodeBox vtx, Dictionary<NodeBox, int> boxTimeframe, Dictionary<NodeBox, int> mediumPriority)
    {
        int position = boxTimeframe[vtx];
        NodeBox previous = null;
        // Ties keep the first target found, since only a strictly smaller index replaces it.
        int min = int.MaxValue;
        foreach (var edge in vtx.Outgoing)
        {
            NodeBox target = edge.Target;

            if (boxTimeframe[target] > position)
            {
                int priority = mediumPriority[target];
                if (priority >= min)
                    continue;

                min = priority;
                previous = target;
            }
        }
        return previous;
    }

    /// <summary>
    /// Target vertices in a lower swimlane.
    /// </summary>
    private static Dictionary<int, NodeBox> FindLowerLaneTargets(NodeBox vertex, Dictionary<NodeBox, int> levels, Dictionary<NodeBox, int> mediumPriority)
    {
        // Keys are levels from the given dictionary; for each later level only the target with the
        // smallest index is kept.
        int vertexLane = levels[vertex];

        Dictionary<int, NodeBox> result = new Dictionary<int, NodeBox>();
        foreach (var edge in vertex.Outgoing)
        {
            NodeBox target = edge.Target;
            int lane = levels[target];

            if (lane <= vertexLane)
                continue;

            if (result.ContainsKey(lane))
            {
                if (mediumPriority[target] < mediumPriority[result[lane]])
                    result[lane] = target;
            }
            else result[lane] = target;
        }
        return result;
    }

    /**
     * Shift vertices.
     */
    private static void ShiftVertices(NodeBox vertex, int to, List<NodeBox> vList, Dictionary<NodeBox, int> priorityMedium)
    {
        // Adds the same shift to the box and every box after it in list order, so relative gaps
        // stay the same; a negative shift moves them left.
        int from = priorityMedium[vertex];
        int shift = to - from;
        // IndexOf returns -1 for a box not in the list, and indexing at -1 throws.
        for (int index = vList.IndexOf(vertex); index < vList.Count; index++)
        {
            NodeBox item = vList[index];

            priorityMedium[item] = priorityMedium[item] + shift;
        }
    }

    /// <summary>
    /// Builds a Graph with one Vertex per box and one Edge per link, filling both lookup maps.
    /// </summary>
    private static Graph CopyGraph(GraphLayoutBuilder current, Dictionary<Vertex, NodeBox> thisVertex, Dictionary<Edge, BoxEdge> edgeInLink)
    {
        // Make a copy
        Graph graph = new Graph();

        foreach (var thisVtx in current.Boxes)
        {
            Vertex mirror = new Vertex();
            graph.Vertices.Add(mirror);
            thisVertex[mirror] = thisVtx;

            // The vertex is stored in the node's "Tag" data so the edge loop can find its
            // endpoints; this overwrites any earlier "Tag" value.
            thisVtx.Node.data["Tag"] = mirror;
        }

        foreach (var thisLink in current.EdgeBoxes)
        {
            Edge mirrorEdge = graph.AddEdge(
                thisLink.Source.Node.data["Tag"] as Vertex,
                thisLink.Target.Node.data["Tag"] as Vertex);

            edgeInLink[mirrorEdge] = thisLink;

            thisLink.Edge.data["Tag"] = mirrorEdge;
            // The graph's edge weight is a float, so precision beyond float is lost.
            mirrorEdge.Weight = (float)thisLink.Edge.weight;
        }

        return graph;
    }
}
