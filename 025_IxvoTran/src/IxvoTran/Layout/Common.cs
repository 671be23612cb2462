/*
 * Static helpers for a flow-layout pass over INode graphs. They pick start and end nodes by
 * matching each node's LogicID trait against lists of border identifiers. They gather neighbours
 * either from a node's links or from node lists stored under InternalKeys level keys. They also
 * measure node groups along the axis chosen by SimpleOrientation, or in both axes. TakeAllCnnctd
 * seeds a result with a node's stored level lists and hands each seed to TakeNextLvl, which
 * follows LEVEL_NEXT chains and appends to that same list. Most methods read trait and stored
 * values into the single static field obj, so a value left there by one call means nothing to the
 * next.
 */
namespace IxvoTran.Layout
{
    using System;
    using System.Collections;
    using System.Windows;

    internal class Common
    {
        public const string NODE_IS_LINKED_TO_OTHER_GROUP = "linked_to_othr_grp";
        public const string NODE_MAIN_GROUP = "main_group";
        public const string ORDERED = "ordered";
        public const string MOVED_DISTANCE = "moved_distance";
        public const string NODE_SCNDRY_GROUP_LS = "56";
        public const string SUFIX_INDEX = "35";
        /// <summary>
        /// Scratch slot that receives each trait or DataOperations value before it is tested,
        /// overwritten on every read. In the filtering loops of TakeAllCnnctd it is reassigned
        /// while a foreach is already running over the list taken from it. That does not disturb
        /// the loop, because foreach fetches its enumerator once.
        /// </summary>
        private static object obj;

        /// <summary>
        /// Returns the first node whose LogicID trait string appears in groupStrtBorderNode_ls, and
        /// falls back to Nodes[0] when none matches. Nodes without the trait are skipped, and an
        /// empty Nodes throws at the Nodes[0] read before any search.
        /// </summary>
        internal static INode TakeStartNode(ArrayList Nodes, ArrayList groupStrtBorderNode_ls)
        {
            INode node = (INode)Nodes[0];
            foreach (INode n in Nodes)
            {
                if ((obj = n.Traits[FlowLayoutTraits.LogicID]) != null)
                {
                    if (groupStrtBorderNode_ls.Contains(obj.ToString()))
                    {
                        node = n;
                        break;
                    }
                }
            }
            return node;
        }

        /// <summary>
        /// Same search, but a node only qualifies when the value stored under SUFIX_INDEX unboxes
        /// to the int 0. A value that is not a boxed int makes the cast throw, and any exception in
        /// the body just skips that node, so the Nodes[0] fallback still applies.
        /// </summary>
        internal static INode TakeStartNode(string Str, ArrayList Nodes, ArrayList groupStrtBorderNode_ls)
        {
            INode node = (INode)Nodes[0];
            foreach (INode n in Nodes)
            {
                try
                {
                    DataOperations.Get(n, SUFIX_INDEX, out obj);
                    if ((int)obj == 0)
                    {
                        if ((obj = n.Traits[FlowLayoutTraits.LogicID]) != null)
                        {
                            if (groupStrtBorderNode_ls.Contains(obj.ToString()))
                            {
                                node = n;
                                break;
                            }
                        }
                    }
                }
                catch { }
            }
            return node;
        }

        /// <summary>
        /// Collects, in tmpGraph order, every node whose LogicID string is in groupBorderNode_ls
        /// except strtNode itself; an empty result means no other border node was found.
        /// </summary>
        internal static ArrayList TakeEndNode(INode strtNode, ArrayList tmpGraph, ArrayList groupBorderNode_ls)
        {
            ArrayList array = new ArrayList();
            foreach (INode n in tmpGraph)
            {
                if ((obj = n.Traits[FlowLayoutTraits.LogicID]) != null)
                {
                    if (groupBorderNode_ls.Contains(obj.ToString()) && n != strtNode)
                    {
                        array.Add(n);
                    }
                }
            }
            return array;
        }

        /// <summary>
        /// Lists neighbours as in-link origins followed by out-link destinations without removing
        /// repeats, so a node reached by two links appears twice.
        /// </summary>
        internal static ArrayList GetAllLinkNodes(INode node)
        {
            ArrayList array = new ArrayList();
            foreach (ILink i in node.InLinks)
                array.Add(i.Origin);
            foreach (ILink o in node.OutLinks)
                array.Add(o.Destination);
            return array;
        }

        /// <summary>
        /// Keeps arr1's order and drops repeats, matching through ArrayList.Contains: [A, B, A, C]
        /// against [C, A] gives [A, C].
        /// </summary>
        internal static ArrayList Intersection(ArrayList arr1, ArrayList arr2)
        {
            ArrayList result = new ArrayList();
            foreach (object obj in arr1)
                if (arr2.Contains(obj) && !result.Contains(obj))
                    result.Add(obj);
            return result;
        }

        /// <summary>
        /// After the same intersection, scans arr2 between the indices of the result's first and
        /// last items only, whichever comes first. The first INode there contributes its full
        /// layout bounds, and each INode then adds its top-right corner (Right, Y). Example: bounds
        /// (0,0,10,10) followed by a node at (20,5,10,10) adds point (30,5), giving (0,0,30,10).
        /// With no match the out value is Rect.Empty.
        /// </summary>
        internal static ArrayList Intersection(ArrayList arr1, ArrayList arr2, out Rect boundsIntersection)
        {
            ArrayList result = new ArrayList();
            Rect intersection = Rect.Empty;
            INode node = null;

            foreach (object obj in arr1)
                if (arr2.Contains(obj) && !result.Contains(obj))
                    result.Add(obj);

            if (result.Count > 0)
            {
                int firstIndex = arr2.IndexOf(result[0]);
                int lastIndex = arr2.IndexOf(result[result.Count - 1]);

                for (int i = Math.Min(firstIndex, lastIndex); i <= Math.Max(firstIndex, lastIndex); i++)
                {
                    node = arr2[i] as INode;

                    if (node != null)
                    {
                        if (intersection.IsEmpty)
                            intersection = node.GetLayoutBounds();

                        if (node != null)
                            intersection.Union(new System.Windows.Point(node.GetLayoutBounds().Right, node.GetLayoutBounds().Y));
                    }
                }
            }

            boundsIntersection = intersection;
            return result;
        }

        /// <summary>
        /// Returns the ILink objects themselves, in-links before out-links, whereas GetAllLinkNodes
        /// returns the nodes at their other ends.
        /// </summary>
        internal static ArrayList NodeAllLinks(INode node)
        {
            ArrayList array = new ArrayList();
            array.AddRange(node.InLinks);
            array.AddRange(node.OutLinks);
            return array;
        }

        /// <summary>
        /// Returns the midpoint of the span the nodes cover on one axis. That is X to Right when
        /// the orientation's integer value is 0 or it is RightToLeft, otherwise Y to Bottom. Nodes
        /// spanning X 10 to 50 give 10 + 0.5 × 40 = 30. An empty list leaves min and max at the
        /// double extremes, their difference overflows, and the result is positive infinity.
        /// </summary>
        internal static double TakeCenterPoint(ArrayList arryNodes, SimpleOrientation mcOrnttn)
        {
            double min = double.MaxValue;
            double max = double.MinValue;
            int num;

            if ((((num = (int)mcOrnttn)) == 0) || (mcOrnttn == SimpleOrientation.RightToLeft))
            {
                foreach (INode node in arryNodes)
                {
                    if (min > node.GetLayoutBounds().X)
                        min = node.GetLayoutBounds().X;

                    if (max < node.GetLayoutBounds().Right)
                        max = node.GetLayoutBounds().Right;
                }
            }
            else
            {
                foreach (INode node in arryNodes)
                {
                    if (min > node.GetLayoutBounds().Y)
                        min = node.GetLayoutBounds().Y;

                    if (max < node.GetLayoutBounds().Bottom)
                        max = node.GetLayoutBounds().Bottom;
                }
            }

            return min + 0.5 * Math.Abs(max - min);
        }

        /// <summary>
        /// Measures the same span as TakeCenterPoint but returns its length and reports its start
        /// through min, so X 10 to 50 returns 40 with min 10. The sentinels are ±100000, so an
        /// empty list returns 200000 with min 100000.
        /// </summary>
        internal static double TakeOccpdArea(ArrayList arryNodes, SimpleOrientation mcOrnttn, out double min)
        {
            min = 100000.0;
            double max = -100000.0;
            int num;

            if ((((num = (int)mcOrnttn)) == 0) || (mcOrnttn == SimpleOrientation.RightToLeft))
            {
                foreach (INode node in arryNodes)
                {
                    if (min > node.GetLayoutBounds().X)
                        min = node.GetLayoutBounds().X;

                    if (max < node.GetLayoutBounds().Right)
                        max = node.GetLayoutBounds().Right;
                }
            }
            else
            {
                foreach (INode node in arryNodes)
                {
                    if (min > node.GetLayoutBounds().Y)
                        min = node.GetLayoutBounds().Y;

                    if (max < node.GetLayoutBounds().Bottom)
                        max = node.GetLayoutBounds().Bottom;
                }
            }

            return Math.Abs(max - min);
        }

        /// <summary>
        /// Reports whether any in-link, or failing that any out-link, has a LogicID trait string
        /// equal to ControlFlow. A link without the trait compares as "NON", so passing "NON"
        /// matches such a link. An exception while reading a link's trait skips only that link.
        /// </summary>
        internal static bool CntrlFlowNode(INode node, string ControlFlow)
        {
            bool result = false;
            foreach (ILink n in node.InLinks)
            {
                try
                {
                    string controlFlow = "NON";
                    if ((obj = n.Traits[FlowLayoutTraits.LogicID]) != null)
                        controlFlow = obj.ToString();

                    if (controlFlow == ControlFlow)
                    {
                        result = true;
                        break;
                    }
                }
                catch { }
            }

            if (!result)
            {
                foreach (ILink n in node.OutLinks)
                {
                    try
                    {
                        string controlFlow = "NON";
                        if ((obj = n.Traits[FlowLayoutTraits.LogicID]) != null)
                            controlFlow = obj.ToString();

                        if (controlFlow == ControlFlow)
                        {
                            result = true;
                            break;
                        }
                    }
                    catch { }
                }
            }
            return result;
        }

        /// <summary>
        /// Starts with root and adds every node stored on root under SEMILEVEL_IN, LEVEL_IN,
        /// SEMILEVEL_OUT, LEVEL_OUT and LEVEL_NEXT. It then extends the list by following
        /// LEVEL_NEXT chains from each added node. Repeats are not removed, so a node stored under
        /// two keys appears twice.
        /// </summary>
        internal static ArrayList TakeAllCnnctd(INode root)
        {
            ArrayList allCnnctd = new ArrayList();
            allCnnctd.Add(root);
            ArrayList array = new ArrayList();
            ArrayList array2 = new ArrayList();
            if (DataOperations.Get(root, InternalKeys.SEMILEVEL_IN, out obj))
            {
                array2 = (obj as ArrayList);
                array.AddRange(array2);
            }
            if (DataOperations.Get(root, InternalKeys.LEVEL_IN, out obj))
            {
                array2 = (obj as ArrayList);
                array.AddRange(array2);
            }
            if (DataOperations.Get(root, InternalKeys.SEMILEVEL_OUT, out obj))
            {
                array2 = (obj as ArrayList);
                array.AddRange(array2);
            }
            if (DataOperations.Get(root, InternalKeys.LEVEL_OUT, out obj))
            {
                array2 = (obj as ArrayList);
                array.AddRange(array2);
            }
            if (DataOperations.Get(root, InternalKeys.LEVEL_NEXT, out obj))
            {
                array2 = (obj as ArrayList);
                array.AddRange(array2);
            }
            // Seeds go in before the walk so TakeNextLvl already counts them as collected in its
            // early-return test.
            allCnnctd.AddRange(array);
            foreach (object obj2 in array)
            {
                allCnnctd = Common.TakeNextLvl((INode)obj2, allCnnctd);
            }
            return allCnnctd;
        }

        /// <summary>
        /// Same gathering, but a stored node is kept only if it has a LogicID trait whose string is
        /// not in BorderNodes. Nodes lacking the trait are dropped, and the same filter is passed
        /// to the walk.
        /// </summary>
        internal static ArrayList TakeAllCnnctd(INode root, ArrayList BorderNodes)
        {
            ArrayList allCnnctd = new ArrayList();
            allCnnctd.Add(root);
            ArrayList array = new ArrayList();
            ArrayList array2 = new ArrayList();

            if (DataOperations.Get(root, InternalKeys.SEMILEVEL_IN, out obj))
            {
                foreach (INode node in (obj as ArrayList))
                {
                    if ((obj = node.Traits[FlowLayoutTraits.LogicID]) != null)
                    {
                        if (!BorderNodes.Contains(obj.ToString()))
                            array.Add(node);
                    }
                }
            }

            if (DataOperations.Get(root, InternalKeys.LEVEL_IN, out obj))
            {
                foreach (INode node in (obj as ArrayList))
                {
                    if ((obj = node.Traits[FlowLayoutTraits.LogicID]) != null)
                    {
                        if (!BorderNodes.Contains(obj.ToString()))
                            array.Add(node);
                    }
                }
            }

            if (DataOperations.Get(root, InternalKeys.SEMILEVEL_OUT, out obj))
            {
                foreach (INode node in (obj as ArrayList))
                {
                    if ((obj = node.Traits[FlowLayoutTraits.LogicID]) != null)
                    {
                        if (!BorderNodes.Contains(obj.ToString()))
                            array.Add(node);
                    }
                }
            }

            if (DataOperations.Get(root, InternalKeys.LEVEL_OUT, out obj))
            {
                foreach (INode node in (obj as ArrayList))
                {
                    if ((obj = node.Traits[FlowLayoutTraits.LogicID]) != null)
                    {
                        if (!BorderNodes.Contains(obj.ToString()))
                            array.Add(node);
                    }
                }
            }

            if (DataOperations.Get(root, InternalKeys.LEVEL_NEXT, out obj))
            {
                foreach (INode node in (obj as ArrayList))
                {
                    if ((obj = node.Traits[FlowLayoutTraits.LogicID]) != null)
                    {
                        if (!BorderNodes.Contains(obj.ToString()))
                            array.Add(node);
                    }
                }
            }

            allCnnctd.AddRange(array);
            foreach (object obj2 in array)
            {
                allCnnctd = Common.TakeNextLvl((INode)obj2, allCnnctd, BorderNodes);
            }

            return allCnnctd;
        }

        /// <summary>
        /// Appends root's LEVEL_NEXT nodes that are not border nodes, then recurses into every
        /// LEVEL_NEXT node not yet visited, including those it did not add.
        /// </summary>
        internal static ArrayList TakeNextLvl(INode root, ArrayList allCnnctd, ArrayList BorderNodes)
        {
            return Common.TakeNextLvl(root, allCnnctd, BorderNodes, new ArrayList());
        }

        private static ArrayList TakeNextLvl(INode root, ArrayList allCnnctd, ArrayList BorderNodes, ArrayList visited)
        {
            // visited is one list shared by the whole recursion and created fresh by the public
            // overload, so within one public call a node is entered at most once.
            visited.Add(root);
            ArrayList arrayList = new ArrayList();
            if (DataOperations.Get(root, InternalKeys.LEVEL_NEXT, out obj))
            {
                arrayList = (obj as ArrayList);
                int num = arrayList.Count;
                foreach (INode item in arrayList)
                {
                    if (allCnnctd.Contains(item))
                        num--;
                }
                // Stops when every next node has already been collected. Together with the visited
                // list this ends the recursion on cycles; once any one is new, all of them are
                // processed again.
                if (num == 0)
                    return allCnnctd;

                foreach (INode node in arrayList)
                {
                    if ((obj = node.Traits[FlowLayoutTraits.LogicID]) != null)
                    {
                        if (!BorderNodes.Contains(obj.ToString()))
                            allCnnctd.Add(node);
                    }
                }

                foreach (object obj2 in arrayList)
                {
                    if (!visited.Contains(obj2))
                        allCnnctd = Common.TakeNextLvl((INode)obj2, allCnnctd, BorderNodes, visited);
                }
            }
            return allCnnctd;
        }

        /// <summary>
        /// Unfiltered walk with no visited list. If all of root's LEVEL_NEXT nodes are already in
        /// allCnnctd it stops. Otherwise it appends all of them, including ones already present,
        /// and recurses into each. Example: next [A, B] with A already collected gives num 1, so
        /// both A and B are appended. The recursive calls then find these nodes collected, which is
        /// the only stopping test here.
        /// </summary>
        internal static ArrayList TakeNextLvl(INode root, ArrayList allCnnctd)
        {
            ArrayList arrayList = new ArrayList();
            if (DataOperations.Get(root, InternalKeys.LEVEL_NEXT, out obj))
            {
                arrayList = (obj as ArrayList);
                int num = arrayList.Count;
                foreach (INode item in arrayList)
                {
                    if (allCnnctd.Contains(item))
                        num--;
                }
                if (num == 0)
                    return allCnnctd;

                allCnnctd.AddRange(arrayList);
                foreach (object obj2 in arrayList)
                {
                    allCnnctd = Common.TakeNextLvl((INode)obj2, allCnnctd);
                }
            }
            return allCnnctd;
        }

        /// <summary>
        /// Returns the box enclosing all nodes' layout bounds, starting from the first node's
        /// edges. An empty list gives a zero-size Rect at (0,0), not Rect.Empty.
        /// </summary>
        internal static Rect OccupiedArea(ArrayList Nodes)
        {
            Rect empty = new Rect(0.0, 0.0, 0.0, 0.0);
            if (Nodes.Count > 0)
            {
                double x = (Nodes[0] as INode).GetLayoutBounds().X;
                double num = (Nodes[0] as INode).GetLayoutBounds().Y;
                double num2 = (Nodes[0] as INode).GetLayoutBounds().Right;
                double num3 = (Nodes[0] as INode).GetLayoutBounds().Bottom;

                foreach (INode n in Nodes)
                {
                    if (n.GetLayoutBounds().X < x)
                        x = n.GetLayoutBounds().X;

                    if (n.GetLayoutBounds().Y < num)
                        num = n.GetLayoutBounds().Y;

                    if (n.GetLayoutBounds().Right > num2)
                        num2 = n.GetLayoutBounds().Right;

                    if (n.GetLayoutBounds().Bottom > num3)
                        num3 = n.GetLayoutBounds().Bottom;
                }
                empty = new Rect(x, num, Math.Abs(num2 - x), Math.Abs(num3 - num));
            }
            return empty;
        }
    }
}
