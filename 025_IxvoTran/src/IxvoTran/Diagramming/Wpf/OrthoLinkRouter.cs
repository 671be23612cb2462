/*
 * Finds an orthogonal cell path for a link by A* search over a routing context's cost grid and
 * hands the path to the link to build its route. RouteLink asks the link for a RoutingRequest,
 * GetOrthoLinkPath runs the search and returns the turn points, and the link's UpdateRouteFromPath
 * fills the result. A null request or a failed search yields null. The search writes into the
 * context's canvas and node grids, so a context needs PrepareCanvas or a fresh copy before another
 * search.
 */
using System;
using System.Collections.Generic;

using IxvoTran.Geometry2D;

namespace IxvoTran.Diagramming.Wpf
{
    internal class OrthoLinkRouter
    {
        public OrthoLinkRouter()
        {
        }

        public static RoutingResult RouteLink(RoutedLink Link)
        {
            RoutingRequest Request = Link.GetRoutingRequest();
            if (Request == null) return null;

            List<PointI> Path = GetOrthoLinkPath(Request);
            if (Path == null) return null;

            RoutingResult Result = new RoutingResult();
            Link.UpdateRouteFromPath(Path, Request, Result);
            return Result;
        }

        public static List<PointI> GetOrthoLinkPath(RoutingRequest Request)
        {
            RoutingContext Context = Request.Context;
            PointI Start = Request.OriginStartCell;
            int FromSide = Request.OriginCap;
            PointI End = Request.DestinationStartCell;
            int ToSide = Request.DestinationCap;
            IxvoTran.Layout.RouteHeuristics Heuristics = Request.Heuristics;
            IxvoTran.Layout.RoutingOptions Options = Request.Options;

            byte[,] Canvas = Context.GetCanvas();
            OrthoLinkPathSearchNode[,] NodeStorage = Context.GetNodeStorage();
            OrthoLinkPathSearchNode[,] Closed = Context.GetNodeClosedStorage();

            PointI OriginalStart = Start;
            PointI OriginalEnd = End;

            // Can move Start and End one cell away from their nodes and changes cells around them,
            // so the original cells are kept for the final path.
            PreparePathEndpoints(Canvas, ref Start, FromSide, ref End, ToSide, Context.ColumnCount, Context.RowCount, Options);

            // clear all terminal nodes
            Canvas[Start.X, Start.Y] = 0;
            Canvas[End.X, End.Y] = 0;

            // The initial capacity of a quarter of the grid's cells only sizes the list up front,
            // which still grows as needed. The stack serves the cost propagation below.
            PriorityQueue<OrthoLinkPathSearchNode> OpenList =
                new PriorityQueue<OrthoLinkPathSearchNode>(NodeStorage.Length / 4 + 1);
            Stack<OrthoLinkPathSearchNode> Stack = new Stack<OrthoLinkPathSearchNode>();

            OrthoLinkPathSearchNode Current = new OrthoLinkPathSearchNode(Start.X, Start.Y);
            Current.GCost = 0;
            // The heuristic is the request's delegate, truncated to int.
            Current.HCost = (int)Heuristics(Start, End);
            Current.FCost = Current.GCost + Current.HCost;
            OpenList.Add(Current);
            NodeStorage[Current.Index, Current.Jndex] = Current;

            int LengthCost = Options.LengthCost;
            int TurnCost = Options.TurnCost;
            bool Found = false;

            OrthoLinkPathSearchNode Last = null;
            while (!OpenList.Empty)
            {
                // Each pop takes the lowest FCost node and moves it from the open grid to the
                // closed grid. It is never added back to the open list, so it is expanded only
                // once.
                Current = OpenList.Pop();
                NodeStorage[Current.Index, Current.Jndex] = null;
                Closed[Current.Index, Current.Jndex] = Current;

                Last = Current;
                // The search stops when the end cell is popped, not when it is first added.
                if (Last.Index == End.X && Last.Jndex == End.Y)
                {
                    Found = true;
                    break;
                }

                int lx = Last.Index;
                int ly = Last.Jndex;

                // Steps +X, +Y, -X and -Y. Neighbours are read without bounds checks, relying on
                // the 255 ring drawn around the live area.
                int[,] Offsets = new int[,] { { 1, 0 }, { 0, 1 }, { -1, 0 }, { 0, -1 } };
                for (int i = 0; i < 4; i++)
                {
                    // check if neighbor is obstacle
                    byte Cost = Canvas[lx + Offsets[i, 0], ly + Offsets[i, 1]];
                    if (Cost == 255) continue;

                    // check if neighbor is already visited
                    OrthoLinkPathSearchNode NeighborVisited = NodeStorage[lx + Offsets[i, 0], ly + Offsets[i, 1]];

                    // get movement cost
                    int GCost = Last.GCost + LengthCost + Cost;
                    // A move is straight when it continues the direction from the parent. The
                    // start node has no parent, so any first move counts as straight unless the
                    // side rule below applies.
                    bool Straight =
                        (Last.Parent == null) ||
                        ((Last.Parent.Jndex == Last.Jndex && Offsets[i, 1] == 0) ||
                         (Last.Parent.Index == Last.Index && Offsets[i, 0] == 0));

                    // Sides 0 and 1 are top and bottom, so a first horizontal step from them
                    // counts as a turn. From sides 2 and 3, a first step with a Y offset of +1
                    // or -1 counts as a turn.
                    if (Last.Parent == null && FromSide >= 0)
                    {
                        if ((FromSide < 2 && Offsets[i, 1] == 0) ||
                            (FromSide >= 2 && Offsets[i, 1] != 0))
                            Straight = false;
                    }

                    // With FromSide 0, LengthCost 1 and a free cell, a first move along Y costs 1
                    // and a first move along X costs 1 + TurnCost.
                    if (!Straight) GCost += TurnCost;

                    // process neighbor
                    if (NeighborVisited != null)
                    {
                        Last.Neighbours[Last.NeighboursCount++] = NeighborVisited;
                        if (GCost < NeighborVisited.GCost)
                        {
                            NeighborVisited.Parent = Last;
                            NeighborVisited.GCost = GCost;
                            NeighborVisited.FCost = GCost + NeighborVisited.HCost;
                            OpenList.Reorder(NeighborVisited);
                        }
                        continue;
                    }

                    NeighborVisited = Closed[lx + Offsets[i, 0], ly + Offsets[i, 1]];
                    if (NeighborVisited != null)
                    {
                        Last.Neighbours[Last.NeighboursCount++] = NeighborVisited;
                        if (GCost < NeighborVisited.GCost)
                        {
                            NeighborVisited.Parent = Last;
                            NeighborVisited.GCost = GCost;
                            NeighborVisited.FCost = GCost + NeighborVisited.HCost;

                            // the neighbor is not in the open list anymore, but is accessible from the node
                            // that is just being considered, so we start propagating the lower cost to all
                            // successor neighbors - this is terrible for performance, but unfortunately needed

                            int Count = NeighborVisited.NeighboursCount;
                            // Each recorded neighbour that improves is re-parented and pushed on
                            // the stack, so the drop spreads depth-first; any that are still open
                            // are reordered in the heap.
                            for (int k = 0; k < Count; k++)
                            {
                                OrthoLinkPathSearchNode Offspring = NeighborVisited.Neighbours[k];
                                int TurnCostAdjustment = LengthCost;
                                // Straight when the parent, this node and the offspring all share
                                // a row or all share a column.
                                bool IsStraight =
                                    (NeighborVisited.Parent == null) ||
                                    (NeighborVisited.Parent.Jndex == NeighborVisited.Jndex &&
                                    NeighborVisited.Jndex == Offspring.Jndex) ||
                                    (NeighborVisited.Parent.Index == NeighborVisited.Index &&
                                    NeighborVisited.Index == Offspring.Index);

                                if (!IsStraight) TurnCostAdjustment += TurnCost;

                                if (GCost + TurnCostAdjustment < Offspring.GCost)
                                {
                                    bool InOpenList = !(NodeStorage[Offspring.Index, Offspring.Jndex] == null);
                                    Offspring.GCost = GCost + TurnCostAdjustment;
                                    Offspring.FCost = Offspring.GCost + Offspring.HCost;
                                    Offspring.Parent = NeighborVisited;
                                    Stack.Push(Offspring);
                                    if (InOpenList) OpenList.Reorder(Offspring);
                                }
                            }
                            // Drains the stack, applying the same relaxation from each improved
                            // node to its own recorded neighbours.
                            while (Stack.Count > 0)
                            {
                                OrthoLinkPathSearchNode ToRelax = Stack.Pop() as OrthoLinkPathSearchNode;
                                for (int m = 0; m < ToRelax.NeighboursCount; m++)
                                {
                                    OrthoLinkPathSearchNode Offspring = ToRelax.Neighbours[m];
                                    int TurnCostAdjustment = LengthCost;
                                    bool IsStraight =
                                        (ToRelax.Parent == null) ||
                                        (ToRelax.Parent.Jndex == ToRelax.Jndex &&
                                        ToRelax.Jndex == Offspring.Jndex) ||
                                        (ToRelax.Parent.Index == ToRelax.Index &&
                                        ToRelax.Index == Offspring.Index);

                                    if (!IsStraight) TurnCostAdjustment += TurnCost;

                                    if (ToRelax.GCost + TurnCostAdjustment < Offspring.GCost)
                                    {
                                        bool InOpenList = !(NodeStorage[Offspring.Index, Offspring.Jndex] == null);
                                        Offspring.GCost = ToRelax.GCost + TurnCostAdjustment;
                                        Offspring.FCost = Offspring.GCost + Offspring.HCost;
                                        Offspring.Parent = ToRelax;
                                        Stack.Push(Offspring);
                                        if (InOpenList) OpenList.Reorder(Offspring);
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // New cell: create its node with this node as parent, and add it to the
                        // open list, the open grid and this node's neighbours.
                        PointI NeighborCell = new PointI(lx + Offsets[i, 0], ly + Offsets[i, 1]);
                        OrthoLinkPathSearchNode Neighbor = new OrthoLinkPathSearchNode(NeighborCell.X, NeighborCell.Y);
                        Neighbor.Parent = Last;
                        Neighbor.GCost = GCost;
                        Neighbor.HCost = (int)Heuristics(NeighborCell, End);
                        Neighbor.FCost = Neighbor.GCost + Neighbor.HCost;
                        OpenList.Add(Neighbor);
                        NodeStorage[Neighbor.Index, Neighbor.Jndex] = Neighbor;
                        Last.Neighbours[Last.NeighboursCount++] = Neighbor;
                    }
                } // for
            } // while

            if (Found)
            {
                // QuantitativeCost is the end node's FCost, its path cost plus the heuristic at
                // that cell.
                Request.QuantitativeCost = Last.FCost;

                List<PointI> Path = new List<PointI>(0);

                // Built from the end back to the start: the original end cell, every search node
                // by Parent links, then the original start cell. When an endpoint was not moved,
                // its cell appears twice in a row, and compression removes the copy because an
                // adjacent cell always shares one coordinate with it.
                Path.Add(OriginalEnd);
                while (Last != null)
                {
                    Path.Add(new PointI(Last.Index, Last.Jndex));
                    Last = Last.Parent;
                }
                Path.Add(OriginalStart);

                // Compress path
                for (int i = 1; i < Path.Count - 1; )
                {
                    PointI Left = Path[i - 1];
                    PointI Node = Path[i];
                    PointI Right = Path[i + 1];

                    if (Left.X == Node.X && Node.X == Right.X)
                    {
                        Path.RemoveAt(i);
                        continue;
                    }

                    if (Left.Y == Node.Y && Node.Y == Right.Y)
                    {
                        Path.RemoveAt(i);
                        continue;
                    }

                    i++;
                }

                return Path;
            }

            // The open list ran out without reaching the end cell.
            return null;
        }

        /// <summary>
        /// Raises costs around both endpoints. Then, for cap sides 0 to 3, it blocks the cell on
        /// one side of each endpoint and can step that endpoint one cell the other way, blocking
        /// the cell it leaves; any other side value changes nothing. Both endpoints are passed by
        /// ref, so GetOrthoLinkPath searches from the moved cells.
        /// </summary>
        private static void PreparePathEndpoints(byte[,] Canvas, ref PointI Origin, int OriginDirection, ref PointI Destination, int DestinationDirection, int ColumnCount, int RowCount, IxvoTran.Layout.RoutingOptions Options)
        {
            // apply node vicinity cost - so that paths from
            // and to anchors will not immediately get against
            // the nodes those anchors belong to
            if (!Options.IgnoreAnchoring)
            {
                // Sets the eight cells around each endpoint to NodeVicinityCost, replacing their
                // earlier value even if it was 255.
                byte VicinityCost = Options.NodeVicinityCost;
                for (int i = -1; i <= 1; i++)
                {
                    for (int j = -1; j <= 1; j++)
                    {
                        if (i == 0 && j == 0) continue;
                        int x1 = Origin.X + i, y1 = Origin.Y + j,
                            x2 = Destination.X + i, y2 = Destination.Y + j;
                        if (x1 >= 0 && x1 < ColumnCount && y1 >= 0 && y1 < RowCount) // bounds-check
                            Canvas[x1, y1] = VicinityCost;
                        if (x2 >= 0 && x2 < ColumnCount && y2 >= 0 && y2 < RowCount) // bounds-check
                            Canvas[x2, y2] = VicinityCost;
                    }
                }
            }

            int deltX = Math.Abs(Origin.X - Destination.X);
            int deltY = Math.Abs(Origin.Y - Destination.Y);
            // True unless the endpoints are within two cells of each other on both axes. (10,10)
            // and (11,12) give false, so neither endpoint steps out, while (10,10) and (10,13)
            // give true.
            bool sameLevel = (deltX >= 3 || !(deltY < 3));

            switch (OriginDirection)
            {
                case 0: // from top cap
                    // Blocks the cell at Y + 1. The origin steps to Y - 1 only when that row is
                    // past row 0, sameLevel holds and that cell is not already 255.
                    if (Origin.Y + 1 < RowCount)
                        Canvas[Origin.X, Origin.Y + 1] = 0xff;
                    if (Origin.Y - 1 > 0 && (sameLevel && Canvas[Origin.X, Origin.Y - 1] != 0xff))
                    {
                        Canvas[Origin.X, Origin.Y] = 0xff;
                        Origin.Y--;
                    }
                    break;
                case 1: // from bottom cap
                    if (Origin.Y - 1 >= 0)
                        Canvas[Origin.X, Origin.Y - 1] = 0xff;
                    if (Origin.Y + 1 < RowCount && (sameLevel && Canvas[Origin.X, Origin.Y + 1] != 0xff))
                    {
                        Canvas[Origin.X, Origin.Y] = 0xff;
                        Origin.Y++;
                    }
                    break;
                case 2: // from left cap
                    if (Origin.X - 1 >= 0)
                        Canvas[Origin.X - 1, Origin.Y] = 0xff;
                    if (Origin.X + 1 < ColumnCount && (sameLevel && Canvas[Origin.X + 1, Origin.Y] != 0xff))
                    {
                        Canvas[Origin.X, Origin.Y] = 0xff;
                        Origin.X++;
                    }
                    break;
                case 3: // from right cap
                    if (Origin.X + 1 < ColumnCount)
                        Canvas[Origin.X + 1, Origin.Y] = 0xff;
                    if (Origin.X - 1 > 0 && (sameLevel && Canvas[Origin.X - 1, Origin.Y] != 0xff))
                    {
                        Canvas[Origin.X, Origin.Y] = 0xff;
                        Origin.X--;
                    }
                    break;
            }

            // The destination follows the same rules with its own side.
            switch (DestinationDirection)
            {
                case 0: // top cap
                    if (Destination.Y + 1 < RowCount)
                        Canvas[Destination.X, Destination.Y + 1] = 0xff;
                    if (Destination.Y - 1 > 0 && (sameLevel && Canvas[Destination.X, Destination.Y - 1] != 0xff))
                    {
                        Canvas[Destination.X, Destination.Y] = 0xff;
                        Destination.Y--;
                    }
                    break;
                case 1: // bottom cap
                    if (Destination.Y - 1 >= 0)
                        Canvas[Destination.X, Destination.Y - 1] = 0xff;
                    if (Destination.Y + 1 < RowCount && (sameLevel && Canvas[Destination.X, Destination.Y + 1] != 0xff))
                    {
                        Canvas[Destination.X, Destination.Y] = 0xff;
                        Destination.Y++;
                    }
                    break;
                case 2: // left cap
                    if (Destination.X - 1 >= 0)
                        Canvas[Destination.X - 1, Destination.Y] = 0xff;
                    if (Destination.X + 1 < ColumnCount && (sameLevel && Canvas[Destination.X + 1, Destination.Y] != 0xff))
                    {
                        Canvas[Destination.X, Destination.Y] = 0xff;
                        Destination.X++;
                    }
                    break;
                case 3: // right cap
                    if (Destination.X + 1 < ColumnCount)
                        Canvas[Destination.X + 1, Destination.Y] = 0xff;
                    if (Destination.X - 1 > 0 && (sameLevel && Canvas[Destination.X - 1, Destination.Y] != 0xff))
                    {
                        Canvas[Destination.X, Destination.Y] = 0xff;
                        Destination.X--;
                    }
                    break;
            }
        }
    }
}
