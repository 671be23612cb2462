internal partial class FlowLayoutEngine
{
    /// <summary>
    /// Moves the group's start node to the desired point, marks it, then lays out the rest of the
    /// group in one of two ways. With no preferred rules it places branches recursively from the
    /// start node. Otherwise it chains the linked nodes, places them in a row beside the start
    /// node, records each node's preceding and subsequent neighbours in runtime data, and arranges
    /// those neighbours. It ends by advancing the progress counter.
    /// </summary>
    private void PlaceGroup(NodeGroup startGroup, double desiredX, double desiredY)
    {
        LayoutNode startNode = startGroup.StartGroupNode;
        // The logic ID is read with "as string", so a missing or non-string trait gives null and
        // the start node keeps its current bounds.
        string logicID = startNode.Traits[IxvoTran.Layout.FlowLayoutTraits.LogicID] as string;
        if (logicID != null)
        {
            // A start node whose logic ID is listed in followingLogicIds stays where it is. Other
            // start nodes move so their top-left corner lands on (desiredX, desiredY).
            if (!followingLogicIds.Contains(logicID))
            {
                // Only the position changes. Width and height are read back from the current
                // layout bounds, so a 120x40 node stays 120x40 at its new X and Y.
                LayoutExtensions.SetLayoutBounds(startNode, new System.Windows.Rect(desiredX, desiredY, LayoutExtensions.GetLayoutBounds(startNode).Width, LayoutExtensions.GetLayoutBounds(startNode).Height));
            }
        }

        // esto lo hago para evitar ordenar los nodos sentinela
        NodeDataHelper.SetRuntimeData(startNode, ResourceStrings.GetString(15754), ExportFormat.Processed);

        // 1. clonar los nodos del grafo, ya que necesito modificarlo
        System.Collections.ArrayList LocalNodes = new System.Collections.ArrayList();
        // ArrayList.Clone is a shallow copy. Removing the start node from LocalNodes leaves
        // startGroup.Nodes intact, but both lists still hold the same node objects.
        LocalNodes = (System.Collections.ArrayList)startGroup.Nodes.Clone();
        // The start node is taken out here so it can never become a chain candidate of itself in
        // the loop below.
        LocalNodes.Remove(startGroup.StartGroupNode);

        // With no preferred rules the group is laid out as branches hanging off the start node.
        // Any other setting takes the chain-and-neighbour path in the else block.
        if (preferredRules == IxvoTran.Layout.PreferredRules.None)
        {
            System.Collections.ArrayList branchLogicIDs = new System.Collections.ArrayList();
            // The branch logic IDs come from a flow rule. When the rule is absent the list stays
            // empty, and LayoutBranches then only files links under its catch-all key.
            if (layoutOptions.FlowLayoutRules.GetLayoutRule(ResourceStrings.GetString(15794), out lookupResult))
            {
                branchLogicIDs.AddRange(lookupResult as System.Collections.ArrayList);
            }

            // placedNodes starts with the start node and grows as LayoutBranches appends each
            // placed branch. This lets the lane arranger see every node already placed.
            System.Collections.ArrayList placedNodes = new System.Collections.ArrayList();
            placedNodes.Add(startNode);
            LayoutBranches(startNode, branchLogicIDs, placedNodes);
        }
        else
        {
            // ordenedNodes receives the chain in the order it is walked from the start node.
            System.Collections.ArrayList ordenedNodes = new System.Collections.ArrayList();

            LayoutNode node = startNode;

            System.Collections.ArrayList candidateNodes =
                new System.Collections.ArrayList();
            int candidatesCount = 0;

            // The only candidates are nodes joined by a flow-rule link to a node of this group or
            // to the start node, as IsInLinkedGroup decides.
            foreach (LayoutNode n in LocalNodes)
            {
                if (IsInLinkedGroup(n, startGroup))
                {
                    candidateNodes.Add(n);
                }
            }
            // candidatesCount tracks candidateNodes.Count as candidates are removed, so the loop
            // stops once every candidate has been chained.
            candidatesCount = candidateNodes.Count;

            // Each step moves to the first out-link destination that is still a candidate.
            // Example: with links S->A->B and candidates {A, B, C}, the chain is A, B. The walk
            // then stops because B has no out-link into the remaining {C}.
            while (candidatesCount > 0)
            {
                // FindNextInChain returns its argument unchanged when no out-link leads to a
                // candidate. That identity is the signal the chain has ended.
                LayoutNode candidate = FindNextInChain(node, candidateNodes);
                if (candidate == node)
                {
                    break;
                }
                // The chosen node leaves the candidate set, so a cycle back to it cannot be
                // followed a second time.
                candidateNodes.Remove(candidate);
                candidatesCount = candidatesCount - 1;
                node = candidate;
                ordenedNodes.Add(candidate);
            }

            // anotar este orden en los nodos mismos
            foreach (object o in ordenedNodes)
            {
                // Every chained node is flagged Layouted under the same resource key the start
                // node was flagged Processed with earlier.
                NodeDataHelper.SetRuntimeData((LayoutNode)o, ResourceStrings.GetString(15754), ExportFormat.Layouted);
            }

            // 4. ordenar los nodos incluyendo el startNode
            PositionNodes(startGroup.StartGroupNode, ordenedNodes);

            // These initial lists are placeholders. Each CollectNeighbors call below replaces both
            // through its out parameters.
            System.Collections.ArrayList LinkedPreceeding =
                            new System.Collections.ArrayList();

            System.Collections.ArrayList LinkedSubsequent =
                    new System.Collections.ArrayList();

            // The start node goes to the front only after PositionNodes has run. It serves as the
            // anchor there and is not moved, but it still takes part in both neighbour passes
            // below.
            ordenedNodes.Insert(0, startGroup.StartGroupNode);

            // lista de aristas excluidas en la construccion de rutas de alcance

            System.Collections.ArrayList exclusionEdges =
                new System.Collections.ArrayList();

            // The return value of this rule lookup is ignored. The result counts only if it is an
            // ArrayList, otherwise the list stays empty and the first neighbour pass is skipped.
            layoutOptions.FlowLayoutRules.GetLayoutRule(ResourceStrings.GetString(15786), out lookupResult);
            if (lookupResult is System.Collections.ArrayList)
            {
                exclusionEdges = (System.Collections.ArrayList)lookupResult;
            }

            // Only when exclusion edges exist does this pass run. It hands them to
            // CollectNeighbors as the exception list, so under an included-ID rule only neighbours
            // whose logic ID appears in that list are kept.
            if (exclusionEdges.Count > 0)
            {
                // The nodes are re-sorted by the current orientation before neighbours are
                // collected, so the start node is not necessarily first from here on.
                ordenedNodes.Sort(new FlowLayoutEngine.OrientationComparer2(orientation));

                for (int i = 0; i < ordenedNodes.Count; i++)
                {
                    // sacar los nodos seguidor y precesor del nodo actual
                    LayoutNode current = (LayoutNode)ordenedNodes[i];
                    // Besides filling the two lists, CollectNeighbors already places the
                    // neighbours it finds next to current through addAdjacentPosition.
                    CollectNeighbors(current, startGroup, ordenedNodes, exclusionEdges,
                         out LinkedPreceeding, out LinkedSubsequent);

                    // The list is stored on current, and each neighbour without a parent takes
                    // current as its parent. Because of the HasRuntimeData check, the first node
                    // to claim a neighbour stays its parent.
                    if (LinkedPreceeding.Count > 0)
                    {
                        NodeDataHelper.SetRuntimeData(current, DisplayMode.LinkedPreceedingNodes, LinkedPreceeding);
                        foreach (LayoutNode tmpNode in LinkedPreceeding)
                        {
                            if (!NodeDataHelper.HasRuntimeData(tmpNode, DisplayMode.Parent))
                            {
                                // The check above means Add is only reached for neighbours that
                                // have no parent entry yet.
                                tmpNode.RuntimeData.Add(DisplayMode.Parent, current);
                            }
                        }
                    }

                    // Same bookkeeping as for the preceding list, on the subsequent side under its
                    // own runtime key.
                    if (LinkedSubsequent.Count > 0)
                    {
                        NodeDataHelper.SetRuntimeData(current, DisplayMode.LinkedSubsequentNodes, LinkedSubsequent);
                        foreach (LayoutNode tmpNode in LinkedSubsequent)
                        {
                            if (!NodeDataHelper.HasRuntimeData(tmpNode, DisplayMode.Parent))
                            {
                                tmpNode.RuntimeData.Add(DisplayMode.Parent, current);
                            }
                        }
                    }

                    // The preceding side is arranged with sign -1 and the subsequent side with +1,
                    // then each list is ordered for the current orientation.
                    ArrangeNeighbors(startGroup, LinkedPreceeding, -1);
                    ArrangeNeighbors(startGroup, LinkedSubsequent, +1);
                    ordenLinkedNodes(LinkedPreceeding, orientation);
                    ordenLinkedNodes(LinkedSubsequent, orientation);
                }
            }

            // foreach o in orden abcd se calculan los precedentes y subsecuentes

            System.Collections.ArrayList candidateNodes1 = new System.Collections.ArrayList();
            // candidateNodes1 and candidateNodes2 collect the preceding and subsequent neighbours
            // of every node over the whole loop. They are arranged together only after the loop
            // ends.
            System.Collections.ArrayList candidateNodes2 = new System.Collections.ArrayList();

            // processedNodes stays empty in this method. CollectNeighbors therefore takes its
            // branch without the exception filter and keeps every matching neighbour.
            System.Collections.ArrayList processedNodes =
                   new System.Collections.ArrayList();

            // This pass runs over all ordered nodes, the start node included, whether or not the
            // exclusion pass above ran.
            for (int i = 0; i < ordenedNodes.Count; i++)
            {
                LayoutNode tmp = (LayoutNode)ordenedNodes[i];

                // aca construyo la tablita con las reglas del gráfico
                layoutOptions.FlowLayoutRules.AddLayoutRule(ResourceStrings.GetString(15827), ResourceStrings.GetString(15810));
                // Two rules with fixed values are added for every node. Further values go under
                // the same keys only when the node received a neighbour list in the exclusion
                // pass.
                layoutOptions.FlowLayoutRules.AddLayoutRule(ResourceStrings.GetString(15815), ResourceStrings.GetString(15810));
                if (tmp.RuntimeData.Contains(DisplayMode.LinkedPreceedingNodes))
                {
                    layoutOptions.FlowLayoutRules.AddLayoutRule(ResourceStrings.GetString(15827), ResourceStrings.GetString(15861));
                }
                if (tmp.RuntimeData.Contains(DisplayMode.LinkedSubsequentNodes))
                {
                    layoutOptions.FlowLayoutRules.AddLayoutRule(ResourceStrings.GetString(15815), ResourceStrings.GetString(15861));
                }
                // A node without a logic ID trait gets an empty ID here.
                string TestID = System.Convert.ToString(tmp.Traits[IxvoTran.Layout.FlowLayoutTraits.LogicID]);

                // The second CollectNeighbors call again places the neighbours it finds beside tmp
                // before they are recorded below.
                CollectNeighbors(tmp, startGroup, ordenedNodes,
                     processedNodes, out LinkedPreceeding, out LinkedSubsequent);

                // Neighbours are accumulated without removing duplicates. A node shared by two
                // ordered nodes appears twice and is skipped by ArrangeNeighbors the second time,
                // since by then it carries an adjacent position.
                candidateNodes1.AddRange(LinkedPreceeding);
                candidateNodes2.AddRange(LinkedSubsequent);

                if (LinkedPreceeding.Count > 0)
                {
                    // These lists go under separate runtime keys from those of the exclusion pass,
                    // so both sets of results remain readable on the node.
                    NodeDataHelper.SetRuntimeData(tmp, DisplayMode.AllLPeceeding, LinkedPreceeding);
                    foreach (LayoutNode tmpNode in LinkedPreceeding)
                    {
                        if (!NodeDataHelper.HasRuntimeData(tmpNode, DisplayMode.Parent))
                        {
                            tmpNode.RuntimeData.Add(DisplayMode.Parent, tmp);
                        }
                    }
                }
                // Same parent bookkeeping for the subsequent side. An existing parent is never
                // overwritten.
                if (LinkedSubsequent.Count > 0)
                {
                    NodeDataHelper.SetRuntimeData(tmp, DisplayMode.AllLSubsequent, LinkedSubsequent);
                    foreach (LayoutNode tmpNode in LinkedSubsequent)
                    {
                        if (!NodeDataHelper.HasRuntimeData(tmpNode, DisplayMode.Parent))
                        {
                            tmpNode.RuntimeData.Add(DisplayMode.Parent, tmp);
                        }
                    }
                }
            }


            // All accumulated neighbours are arranged in two batches, preceding with -1 and
            // subsequent with +1. Each call keeps recursing until no new node can be placed.
            ArrangeNeighbors(startGroup, candidateNodes1, -1);
            ArrangeNeighbors(startGroup, candidateNodes2, +1);
        }
        // Integer division: a group of 5 nodes advances the counter by 2, and a group of one node
        // does not advance it.
        currentStep += startGroup.Nodes.Count / 2;
        // The callback is skipped when none is set or when the counter has passed the total, so it
        // is never told about more than progressTotal.
        if (progressCallback != null && currentStep <= progressTotal)
        {
            this.progressCallback(currentStep, progressTotal);
        }
    }

    // order the nodes linked with the start node and create subgroups with them
    private void LayoutBranches(LayoutNode node,
        System.Collections.ArrayList branchLogicIDs,
        System.Collections.ArrayList ordenedNodes)
    {
        // The node's neighbours come back keyed by branch logic ID, plus one catch-all key for
        // neighbours reached through links that match no branch ID.
        System.Collections.Hashtable arborescences =
            CollectBranches(node, branchLogicIDs);

        // anotar las arborescencias en el nodo
        NodeDataHelper.SetRuntimeData(node, DisplayMode.ArborescenceNodes, arborescences);

        // ordenar los otros conjuntos de nodos dentro de grupos
        foreach (string key in branchLogicIDs)
        {
            System.Collections.ArrayList arborescenceNodes = new System.Collections.ArrayList();
            // A branch ID with no neighbours maps to an empty list and is skipped.
            if (arborescences.Contains(key))
            {
                arborescenceNodes = arborescences[key] as System.Collections.ArrayList;
            }
            if (arborescenceNodes.Count > 0)
            {
                IxvoTran.Layout.OrderDirection ordenDirection
                    = IxvoTran.Layout.OrderDirection.NotSpecified;
                // A branch is placed and appended only when a direction rule exists under its
                // logic ID. Branches without a rule are left out of ordenedNodes, although the
                // recursion below still visits their nodes.
                if (layoutOptions.FlowLayoutRules.GetLayoutRule(key, out lookupResult))
                {
                    ordenDirection = (IxvoTran.Layout.OrderDirection)lookupResult;
                    // ApplyDirection changes the engine-wide orientation field as a side effect.
                    // The lane arranger created below and any later placement read that new
                    // orientation.
                    int posSign = ApplyDirection(ordenDirection);
                    // The empty preset order means addAdjacentPosition places the branch relative
                    // to node alone.
                    addAdjacentPosition(node, arborescenceNodes, new System.Collections.ArrayList(), (int)posSign);
                    // The grid wraps a copy of the branch list, so aligning the grid works on the
                    // same nodes without sharing the list object.
                    NodeCluster grid = new NodeCluster();
                    grid.NodeArray = (System.Collections.ArrayList)arborescenceNodes.Clone();
                    System.Windows.Rect grid_bounds = grid.Bounds;

                    // acomodar a la derecha o arriba dependiendo de la direccion de distribucion
                    FlowLayoutEngine.FlowLaneArranger creator = new FlowLayoutEngine.FlowLaneArranger(
                        ordenedNodes, excludedLogicId, orientation);
                    // Leftward and Rightward align with the horizontal group offset, and Downward
                    // and Upward with the vertical node distance. NotSpecified aligns nothing, but
                    // its branch is still appended below.
                    if (ordenDirection == IxvoTran.Layout.OrderDirection.Leftward
                        || ordenDirection == IxvoTran.Layout.OrderDirection.Rightward)
                    {
                        creator.AlignGroupHorizontally(
                            layoutOptions.HorizontalGroupOffset, grid, ordenDirection);
                    }
                    else if (ordenDirection == IxvoTran.Layout.OrderDirection.Downward
                        || ordenDirection == IxvoTran.Layout.OrderDirection.Upward)
                    {
                        creator.AlignGroupVertically(
                            layoutOptions.VerticalNodeDistance, grid, ordenDirection);
                    }
                    // Appending the branch makes it visible as already placed to the lane
                    // arrangers of later branches and of recursive calls.
                    ordenedNodes.AddRange(arborescenceNodes);
                }
            }
        }

        // The branches to recurse into are every key except the one named by this resource string.
        // They are sorted with the default comparer so the recursion order does not depend on the
        // order of the Hashtable.
        System.Collections.ArrayList orden = new System.Collections.ArrayList();
        foreach (System.Collections.DictionaryEntry de in arborescences)
        {
            if (de.Key.ToString() != ResourceStrings.GetString(15865))
            {
                orden.Add(de.Key);
            }
        }
        orden.Sort();
        foreach (string order in orden)
        {
            foreach (LayoutNode recursiveNode in (System.Collections.ArrayList)arborescences[order])
            {
                // A node that already holds its branches was visited and is skipped.
                if (!NodeDataHelper.HasRuntimeData(recursiveNode, DisplayMode.ArborescenceNodes))
                {
                    // The recursion continues the placement outward from each branch node. The
                    // runtime-data guard stops a node from being expanded twice, which keeps the
                    // recursion finite on cyclic graphs.
                    LayoutBranches(recursiveNode, branchLogicIDs, ordenedNodes);
                }
            }
        }
    }

    private System.Collections.Hashtable CollectBranches(LayoutNode node,
        System.Collections.ArrayList arboLogicIDList)
    {
        // neighbours holds links, not nodes: incoming links first, then outgoing ones.
        System.Collections.ArrayList neighbours =
            new System.Collections.ArrayList();
        neighbours.AddRange(node.InLinks);
        neighbours.AddRange(node.OutLinks);

        System.Collections.Hashtable arborescence =
            new System.Collections.Hashtable();

        // Branch IDs are handled in list order, and each one removes its links from neighbours. An
        // earlier ID therefore claims shared links, and a duplicate ID finds none, so
        // Hashtable.Add is never reached with a repeated key.
        foreach (string logicincluded in arboLogicIDList)
        {
            // 1. obtener los vecinos recursivos
            System.Collections.ArrayList neighbourFromOrdenID =
                CollectLinkedNodes(node, neighbours, logicincluded);

            if (neighbourFromOrdenID.Count > 0)
            {
                // Only branches that yielded at least one Layouted node get an entry.
                arborescence.Add(logicincluded, neighbourFromOrdenID);
            }

            // 2. quitar estos nodos de la lista de los nodos que tienen arl
            System.Collections.ArrayList cloned =
                (System.Collections.ArrayList)neighbours.Clone();
            // The loop runs over a clone so links can be removed from neighbours while iterating.
            // A matching link is removed even when its other end was not Layouted and so was not
            // collected.
            for (int i = 0; i < cloned.Count; i++)
            {
                IDiagramLink link = cloned[i] as IDiagramLink;
                // A link whose logic ID is missing or not a string gives null and is never removed
                // here, so it ends up in the catch-all group.
                string linkOrderID = link.Traits[IxvoTran.Layout.FlowLayoutTraits.LogicID] as string;
                if (linkOrderID != null)
                {
                    if (linkOrderID == logicincluded)
                    {
                        neighbours.Remove(link);
                    }
                }
            }
        }

        // cualquier otro vecino agruparlo como independiente
        if (neighbours.Count > 0)
        {
            // Links that matched no branch ID are resolved to their far-end nodes and filed under
            // a single catch-all key.
            System.Collections.ArrayList remainingNeighbours =
                CollectOtherNodes(node, neighbours);
            arborescence.Add(ResourceStrings.GetString(15842), remainingNeighbours);
        }

        return arborescence;
    }

    private System.Collections.ArrayList CollectLinkedNodes(LayoutNode currentNode,
        System.Collections.ArrayList neighbours, string orderID)
    {
        // For each link carrying the wanted logic ID, the far end is taken: the destination when
        // currentNode is the origin, otherwise the origin. It is kept only if its runtime state is
        // Layouted.
        System.Collections.ArrayList orderedNodes = new System.Collections.ArrayList();
        foreach (IDiagramLink l in neighbours)
        {
            string linkOrderID = l.Traits[IxvoTran.Layout.FlowLayoutTraits.LogicID] as string;
            if (linkOrderID != null)
            {
                if (linkOrderID == orderID)
                {
                    // A self-loop has currentNode as its origin, so its destination, currentNode
                    // itself, is the node tested and possibly added.
                    if (l.Origin == currentNode)
                    {
                        if (NodeDataHelper.TryGetRuntimeData(l.Destination, ResourceStrings.GetString(15851), out lookupResult)
                            && (ExportFormat)lookupResult == ExportFormat.Layouted)
                        {
                            orderedNodes.Add(l.Destination);
                        }
                    }
                    else
                    {
                        if (NodeDataHelper.TryGetRuntimeData(l.Origin, ResourceStrings.GetString(15851), out lookupResult)
                            && (ExportFormat)lookupResult == ExportFormat.Layouted)
                        {
                            orderedNodes.Add(l.Origin);
                        }
                    }
                }
            }
        }
        return orderedNodes;
    }

    private System.Collections.ArrayList CollectOtherNodes(LayoutNode currentNode,
        System.Collections.ArrayList neighbours)
    {
        // Same far-end resolution as CollectLinkedNodes, but with no logic-ID filter. Every link
        // left over counts, and only nodes flagged Layouted are kept.
        System.Collections.ArrayList orderedNodes = new System.Collections.ArrayList();
        foreach (IDiagramLink l in neighbours)
        {
            if (l.Origin == currentNode)
            {
                if (NodeDataHelper.TryGetRuntimeData(l.Destination, ResourceStrings.GetString(16915), out lookupResult)
                    && (ExportFormat)lookupResult == ExportFormat.Layouted)
                {
                    orderedNodes.Add(l.Destination);
                }
            }
            else
            {
                if (NodeDataHelper.TryGetRuntimeData(l.Origin, ResourceStrings.GetString(16915), out lookupResult)
                    && (ExportFormat)lookupResult == ExportFormat.Layouted)
                {
                    orderedNodes.Add(l.Origin);
                }
            }
        }
        return orderedNodes;
    }

    private int ApplyDirection(IxvoTran.Layout.OrderDirection ordenDirection)
    {
        // Maps the direction to an orientation and sign. Downward gives LeftToRight and +1. Upward
        // gives RightToLeft and -1. Leftward gives BottomToTop and -1. Rightward gives TopToBottom
        // and +1. NotSpecified leaves the orientation unchanged and returns +1.
        int posSign = +1;

        if (ordenDirection == IxvoTran.Layout.OrderDirection.Downward)
        {
            orientation = IxvoTran.Layout.SimpleOrientation.LeftToRight;
        }
        else if (ordenDirection == IxvoTran.Layout.OrderDirection.Upward)
        {
            orientation = IxvoTran.Layout.SimpleOrientation.RightToLeft;
            posSign = -1;
        }
        else if (ordenDirection == IxvoTran.Layout.OrderDirection.Leftward)
        {
            orientation = IxvoTran.Layout.SimpleOrientation.BottomToTop;
            posSign = -1;
        }
        else if (ordenDirection == IxvoTran.Layout.OrderDirection.Rightward)
        {
            orientation = IxvoTran.Layout.SimpleOrientation.TopToBottom;
        }
        return posSign;
    }

    private void StartPlacement(NodeGroup grid)
    {
        // Only nodes tied to the group by a flow-rule link count as roots when measuring how far
        // to shift the start point.
        System.Collections.ArrayList roots =
            new System.Collections.ArrayList();

        foreach (LayoutNode n in grid.Nodes)
        {
            // esto lo hago para evitar ordenar los nodos sentinela
            if (IsInLinkedGroup(n, grid))
            {
                roots.Add(n);
            }
        }
        double x;
        // The desired point starts at the start node's current top-left corner.
        double desiredX = LayoutExtensions.GetLayoutBounds(grid.StartGroupNode).X;
        double desiredY = LayoutExtensions.GetLayoutBounds(grid.StartGroupNode).Y;

        if (orientation == IxvoTran.Layout.SimpleOrientation.RightToLeft)
        {
            // For RightToLeft the start point moves right by the root measure plus the node
            // distance. Example: with X 100, measure 80 and distance 20, desiredX becomes 200.
            x = getMaxGroupNodeWidth(roots);
            desiredX = desiredX + x + (layoutOptions.HorizontalNodeDistance);
        }
        else if (orientation == IxvoTran.Layout.SimpleOrientation.BottomToTop)
        {
            // For BottomToTop the same shift is applied downward, using the root height measure
            // and the vertical node distance.
            x = getMaxGroupNodeHeight(roots);
            desiredY = desiredY + x + layoutOptions.VerticalNodeDistance;
        }

        // The other orientations keep the start node's own corner as the desired point.
        PlaceGroup(grid, desiredX, desiredY);
    }

    private System.Collections.ArrayList FilterFlaggedNodes(System.Collections.ArrayList nodes)
    {
        // Keeps only nodes whose runtime state reads Layouted. A node whose lookup value cannot be
        // unboxed to ExportFormat throws inside the try and is dropped silently.
        System.Collections.ArrayList masters =
            new System.Collections.ArrayList();
        foreach (LayoutNode node in nodes)
        {
            try
            {
                NodeDataHelper.TryGetRuntimeData(node, ResourceStrings.GetString(16923), out lookupResult);
                if (((ExportFormat)lookupResult) == ExportFormat.Layouted)
                {
                    masters.Add(node);
                }
            }
            catch { }
        }
        return masters;
    }

    // returns the head of the subset of nodes
    private LayoutNode FindNextInChain(LayoutNode node, System.Collections.ArrayList candidateNodes)
    {
        // The node itself is the default result. When no out-link leads into the candidate set,
        // the caller receives node back and treats it as the end of the chain.
        LayoutNode o = node;
        // recorrer los enlaces salientes del nodo, tomar el primero
        // que esté dentro del conjunto de nodos candidatos
        foreach (IDiagramLink l in node.OutLinks)
        {
            // Out-links are scanned in stored order and the first match wins, so a node with
            // several candidate successors always continues to the earliest linked one.
            if (candidateNodes.Contains(l.Destination))
            {
                o = l.Destination;
                break;
            }
        }
        return o;
    }

    private bool IsInLinkedGroup(LayoutNode node, NodeGroup startGroup)
    {
        string lrule;
        // Without the linking rule, every node counts as outside the group.
        if (layoutOptions.FlowLayoutRules.GetLayoutRule(ResourceStrings.GetString(16899), out lookupResult))
        {
            lrule = lookupResult.ToString();
        }
        else
        {
            return false;
        }

        bool result = false;
        // In-links are checked first. A node qualifies when a link carries the rule's logic ID and
        // its origin either belongs to startGroup, according to its runtime data, or is the start
        // node itself.
        foreach (IDiagramLink l in node.InLinks)
        {
            try
            {
                // determinar si el enlace pertenece a las reglas de flujo
                string inOrdenID = l.Traits[IxvoTran.Layout.FlowLayoutTraits.LogicID].ToString();
                // The lookup result is not checked. A value that is not a NodeGroup makes the cast
                // throw, and the link is skipped by the catch. A link without a logic ID trait is
                // skipped the same way when ToString is called on null.
                NodeDataHelper.TryGetRuntimeData(l.Origin, ResourceStrings.GetString(16944), out lookupResult);
                NodeGroup gr = (NodeGroup)lookupResult;

                if (inOrdenID == lrule)
                {
                    // tienen como predecesor el startGraph o estan en mismo grafo

                    if (gr == startGroup || startGroup.StartGroupNode == l.Origin)
                    {
                        result = true;
                        break;
                    }
                }
            }
            catch { }
        }
        // Out-links are examined only when no in-link qualified, using the same test against the
        // destination.
        if (result == false)
        {
            foreach (IDiagramLink l in node.OutLinks)
            {
                try
                {
                    // determinar si el enlace pertenece a las reglas de flujo
                    string inOrdenID = l.Traits[IxvoTran.Layout.FlowLayoutTraits.LogicID].ToString();
                    NodeDataHelper.TryGetRuntimeData(l.Destination, ResourceStrings.GetString(16944), out lookupResult);
                    NodeGroup gr = (NodeGroup)lookupResult;

                    if (inOrdenID == lrule)
                    {
                        // tienen como predecesor el startGraph o estan en mismo grafo

                        if (gr == startGroup || startGroup.StartGroupNode == l.Destination)
                        {
                            result = true;
                            break;
                        }
                    }
                }
                catch { }
            }
        }
        return result;
    }

    private bool HasLinkedRuleNode(LayoutNode node)
    {
        // Without the rule no link can match it.
        if (!layoutOptions.FlowLayoutRules.GetLayoutRule(ResourceStrings.GetString(16957), out lookupResult))
        {
            return false;
        }
        // The rule's value is compared as text with each link's logic ID.
        string lrule = lookupResult.ToString();

        bool result = false;
        // Unlike IsInLinkedGroup, any link carrying the rule's ID counts here, whatever group its
        // other end belongs to.
        foreach (IDiagramLink l in node.InLinks)
        {
            try
            {
                // determinar si el enlace pertenece a las reglas de flujo
                string inOrdenID = l.Traits[IxvoTran.Layout.FlowLayoutTraits.LogicID].ToString();
                if (inOrdenID == lrule)
                {
                    result = true;
                    break;
                }
            }
            catch { }
        }
        // Out-links are scanned only when no in-link matched. A link without a logic ID trait
        // throws on ToString and is skipped.
        if (result == false)
        {
            foreach (IDiagramLink l in node.OutLinks)
            {
                try
                {
                    // determinar si el enlace pertenece a las reglas de flujo
                    string inOrdenID = l.Traits[IxvoTran.Layout.FlowLayoutTraits.LogicID].ToString();
                    if (inOrdenID == lrule)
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

    private bool TryGetLinkOrigin(LayoutNode node, out LayoutNode otherend)
    {
        // otherend defaults to node itself, so callers get the node back on every false result.
        otherend = node;
        if (!layoutOptions.FlowLayoutRules.GetLayoutRule(ResourceStrings.GetString(16978), out lookupResult))
        {
            return false;
        }
        string lrule = lookupResult.ToString();

        bool result = false;
        // Only in-links are inspected. The origin of the first link whose logic ID matches the
        // rule is returned.
        foreach (IDiagramLink l in node.InLinks)
        {
            try
            {
                // determinar si el enlace pertenece a las reglas de flujo
                string inOrdenID = l.Traits[IxvoTran.Layout.FlowLayoutTraits.LogicID].ToString();
                if (inOrdenID == lrule)
                {
                    result = true;
                    otherend = l.Origin;
                    break;
                }
            }
            catch { }
        }
        return result;
    }

    // if this node is placed in exclusions exceptios for grouping/ layouting, return true
    private bool IsCandidateNode(LayoutNode node)
    {
        // A node without a logic ID trait is tested under a default ID taken from the resource
        // strings.
        string orderID =
            ResourceStrings.GetString(17018);

        if (node.Traits.Contains(IxvoTran.Layout.FlowLayoutTraits.LogicID))
        {
            orderID = node.Traits[IxvoTran.Layout.FlowLayoutTraits.LogicID].ToString();
        }

        // True only when the node's ID is a candidate ID and the rule holds a LayoutNode other
        // than this one. The node held by the rule itself yields false. This lookup goes through
        // LayoutInfo rather than layoutOptions.
        if (candidateLogicIds.Contains(orderID)
            && LayoutInfo.FlowLayoutRules.GetLayoutRule(ResourceStrings.GetString(17003), out lookupResult) && lookupResult is LayoutNode)
        {
            if (lookupResult as LayoutNode == node)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        return false;
    }

    // el otroExtremo (otro extremo) es un nodo de otro conjunto?
    private bool HasExternalConnection(LayoutNode node, NodeGroup startGroup,
        int signIndicatorHead)
    {
        // Only the sign values -1 and +1 select links. Any other value gathers none and returns
        // false.
        bool result = false;
        System.Collections.ArrayList neighbours =
            new System.Collections.ArrayList();

        // -1 examines incoming links and their origins, and +1 examines outgoing links and their
        // destinations.
        if (signIndicatorHead == -1)
        {
            neighbours.AddRange(node.InLinks);
        }
        if (signIndicatorHead == +1)
        {
            neighbours.AddRange(node.OutLinks);
        }

        foreach (IDiagramLink l in neighbours)
        {
            try
            {
                LayoutNode other;
                if (signIndicatorHead == -1)
                {
                    other = l.Origin;
                }
                else
                {
                    other = l.Destination;
                }

                // The first neighbour that is not tied to the group by a flow-rule link makes the
                // answer true.
                if (!IsInLinkedGroup(other, startGroup))
                {
                    result = true;
                    break;
                }
            }
            catch { }
        }

        return result;
    }

    private void ArrangeNeighbors(NodeGroup startGroup, System.Collections.ArrayList candidateNodes,
      int signIndicatorHead)
    {
        // prevPrev is never cleared. It collects every neighbour accepted across all passes of
        // this call and is handed whole to the recursive call.
        bool finished = false;

        System.Collections.ArrayList prevPrev =
            new System.Collections.ArrayList();

        // Each pass places every candidate not yet arranged with accepted neighbours, then recurses
        // on all neighbours collected so far; the loop ends on a pass that arranges no candidate.
        while (!finished)
        {
            // hacer el recorrido
            int subsetOrdering = 0;
            foreach (LayoutNode node in candidateNodes)
            {
                // A node that already carries an adjacent position is skipped. This marker keeps
                // repeated and recursive passes from placing any node twice.
                if (NodeDataHelper.HasRuntimeData(node, DisplayMode.AdjacentPosition))
                {
                    continue;
                }
                // adjs gathers this node's neighbours that belong to startGroup, arrived over a
                // link whose ID is not the excluded one, and are flagged Layouted.
                System.Collections.ArrayList adjs =
                    new System.Collections.ArrayList();
                foreach (IDiagramLink link in node.InLinks)
                {
                    try
                    {
                        // determinar si el enlace pertenece a las reglas de flujo
                        NodeDataHelper.TryGetRuntimeData(link.Origin, ResourceStrings.GetString(17024), out lookupResult);
                        // A neighbour with no group entry, or one that is not a NodeGroup, throws
                        // either here or when StartGroupNode is read on null. The catch then skips
                        // that link.
                        NodeGroup other = (NodeGroup)lookupResult;
                        LayoutNode otherStart = other.StartGroupNode;

                        NodeDataHelper.TryGetRuntimeData(link.Origin, ResourceStrings.GetString(17072), out lookupResult);
                        // A missing state value makes this unboxing throw, so unflagged neighbours
                        // are skipped by the catch rather than compared.
                        ExportFormat nodeState = (ExportFormat)lookupResult;

                        string inOrdenID = link.Traits[IxvoTran.Layout.FlowLayoutTraits.LogicID].ToString();
                        if (other == startGroup && inOrdenID != excludedLogicId
                            && nodeState == ExportFormat.Layouted)
                        {
                            // determinar si el vecino están en ordenedNodes y en startGroup
                            adjs.Add(link.Origin);
                        }
                    }

                    catch { }
                }

                // Outgoing links are tested in the same way, so a neighbour linked in both
                // directions lands in adjs twice.
                foreach (IDiagramLink link in node.OutLinks)
                {
                    try
                    {
                        NodeDataHelper.TryGetRuntimeData(link.Destination, ResourceStrings.GetString(17024), out lookupResult);
                        NodeGroup other = (NodeGroup)lookupResult;
                        LayoutNode otherStart = other.StartGroupNode;

                        NodeDataHelper.TryGetRuntimeData(link.Destination, ResourceStrings.GetString(17072), out lookupResult);
                        ExportFormat nodeState = (ExportFormat)lookupResult;

                        string inOrdenID = link.Traits[IxvoTran.Layout.FlowLayoutTraits.LogicID].ToString();
                        if (other == startGroup && inOrdenID != excludedLogicId
                            && nodeState == ExportFormat.Layouted)
                        {
                            // determinar si el vecino están en ordenedNodes y en startGroup
                            adjs.Add(link.Destination);
                        }
                    }
                    catch { }
                }

                // Only a node with at least one accepted neighbour is placed and counted. A node
                // with none stays unmarked and is tested again in the next pass.
                if (adjs.Count > 0)
                {
                    subsetOrdering++;
                    // The candidate list is passed as the preset order, so the node is placed
                    // relative to its neighbours in the order of the set being arranged.
                    addAdjacentPosition(node, adjs, candidateNodes,
                    signIndicatorHead);

                    // el nodo debe saber sus precedentes o seguidores dependiendo de la dirección
                    NodeDataHelper.SetRuntimeData(node, DisplayMode.AdjacentPosition, adjs);

                    // register yourself as a parent of your adjacent ones
                    foreach (LayoutNode ad in adjs)
                    {
                        // The first node to reach a neighbour becomes its parent. Later claims
                        // leave the existing entry in place.
                        if (!NodeDataHelper.HasRuntimeData(ad, DisplayMode.Parent))
                        {
                            ad.RuntimeData.Add(DisplayMode.Parent, node);
                        }
                    }

                    prevPrev.AddRange(adjs);
                }

            }
            if (subsetOrdering == 0)
            {
                finished = true;
            }
            else
            {
                // The recursive call arranges all neighbours gathered so far before this loop runs
                // another pass. That next pass only reconsiders candidates that found no
                // neighbours.
                ArrangeNeighbors(startGroup, prevPrev, signIndicatorHead);
            }
        }
    }

    // returns in ordenedNodes the nodes designed to stay prev or next to the given node
    private void CollectNeighbors(LayoutNode node, NodeGroup startGroup,
        System.Collections.ArrayList presetOrder,
        System.Collections.ArrayList exceptions,
        out System.Collections.ArrayList LinkedPreceeding, out System.Collections.ArrayList LinkedSubsequent)
    {
        // LinkedPreceeding is built first. LinkedSubsequent is assigned only after the included-ID
        // rule for the subsequent side has been read.
        LinkedPreceeding = new System.Collections.ArrayList();

        // inclodedLogicIDs is to define priority nodes,
        // if a node could be adjacent to many other nodes then sort by its type
        layoutOptions.FlowLayoutRules.GetLayoutRule(ResourceStrings.GetString(17134), out lookupResult);
        if (lookupResult is System.Collections.ArrayList)
        {
            System.Collections.ArrayList inclodedLogicIDs = (System.Collections.ArrayList)lookupResult;

            foreach (IDiagramLink l in node.InLinks)
            {
                try
                {
                    // determinar si el enlace pertenece a las reglas de flujo
                    NodeDataHelper.TryGetRuntimeData(l.Origin, ResourceStrings.GetString(17158), out lookupResult);
                    NodeGroup other = (NodeGroup)lookupResult;
                    LayoutNode otherStart = other.StartGroupNode;

                    NodeDataHelper.TryGetRuntimeData(l.Origin, ResourceStrings.GetString(17203), out lookupResult);
                    ExportFormat nodeState = (ExportFormat)lookupResult;

                    string inOrdenID = l.Traits[IxvoTran.Layout.FlowLayoutTraits.LogicID].ToString();
                    // A neighbour node without a logic ID trait throws on ToString here, so its
                    // link is skipped.
                    string sID = l.Origin.Traits[IxvoTran.Layout.FlowLayoutTraits.LogicID].ToString();
                    if (inclodedLogicIDs.Contains(sID) && other == startGroup && inOrdenID != excludedLogicId
                        && nodeState == ExportFormat.Layouted)
                    {
                        // A non-empty exception list narrows the result to neighbours whose node
                        // logic ID appears in it, and each one kept gets a marker entry. An empty
                        // list keeps every match.
                        if (exceptions.Count > 0)
                        {
                            if (exceptions.Contains(sID))
                            {
                                LinkedPreceeding.Add(l.Origin);
                                l.Origin.RuntimeData.Add(ResourceStrings.GetString(17211), ResourceStrings.GetString(17185));
                            }
                        }
                        else
                        {
                            LinkedPreceeding.Add(l.Origin);
                        }
                    }
                }
                catch { }
            }

            foreach (IDiagramLink l in node.OutLinks)
            {
                try
                {
                    // determinar si el enlace pertenece a las reglas de flujo
                    NodeDataHelper.TryGetRuntimeData(l.Destination, ResourceStrings.GetString(17158), out lookupResult);
                    NodeGroup other = (NodeGroup)lookupResult;
                    LayoutNode otherStart = other.StartGroupNode;

                    NodeDataHelper.TryGetRuntimeData(l.Destination, ResourceStrings.GetString(17203), out lookupResult);
                    ExportFormat nodeState = (ExportFormat)lookupResult;

                    string inOrdenID = l.Traits[IxvoTran.Layout.FlowLayoutTraits.LogicID].ToString();
                    string sID = l.Destination.Traits[IxvoTran.Layout.FlowLayoutTraits.LogicID].ToString();
                    if (inclodedLogicIDs.Contains(sID) && other == startGroup && inOrdenID != excludedLogicId
                        && nodeState == ExportFormat.Layouted)
                    {
                        if (exceptions.Count > 0)
                        {
                            if (exceptions.Contains(sID))
                            {
                                LinkedPreceeding.Add(l.Destination);
                                l.Destination.RuntimeData.Add(ResourceStrings.GetString(17211), ResourceStrings.GetString(17185));
                            }
                        }
                        else
                        {
                            LinkedPreceeding.Add(l.Destination);
                        }
                    }
                }
                catch { }
            }
        }
        else
        {
            // Without the rule, every in-link origin in the same group and flagged Layouted
            // counts, except when the link carries the excluded logic ID.
            foreach (IDiagramLink l in node.InLinks)
            {
                try
                {
                    // determinar si el enlace pertenece a las reglas de flujo
                    NodeDataHelper.TryGetRuntimeData(l.Origin, ResourceStrings.GetString(17158), out lookupResult);
                    NodeGroup other = (NodeGroup)lookupResult;
                    LayoutNode otherStart = other.StartGroupNode;

                    NodeDataHelper.TryGetRuntimeData(l.Origin, ResourceStrings.GetString(17203), out lookupResult);
                    ExportFormat nodeState = (ExportFormat)lookupResult;

                    string inOrdenID = l.Traits[IxvoTran.Layout.FlowLayoutTraits.LogicID].ToString();
                    if (other == startGroup && inOrdenID != excludedLogicId
                        && nodeState == ExportFormat.Layouted)
                    {
                        LinkedPreceeding.Add(l.Origin);
                    }
                }
                catch { }
            }
        }

        // The subsequent side mirrors the preceding side. With its own included-ID rule it checks
        // out-link destinations and in-link origins, and without the rule only out-link
        // destinations.
        layoutOptions.FlowLayoutRules.GetLayoutRule(ResourceStrings.GetString(17265), out lookupResult);
        LinkedSubsequent = new System.Collections.ArrayList();
        if (lookupResult is System.Collections.ArrayList)
        {
            System.Collections.ArrayList inclodedLogicIDs = (System.Collections.ArrayList)lookupResult;

            foreach (IDiagramLink l in node.OutLinks)
            {
                try
                {
                    // determinar si el enlace pertenece a las reglas de flujo
                    NodeDataHelper.TryGetRuntimeData(l.Destination, ResourceStrings.GetString(17158), out lookupResult);
                    NodeGroup other = (NodeGroup)lookupResult;
                    LayoutNode otherStart = other.StartGroupNode;

                    NodeDataHelper.TryGetRuntimeData(l.Destination, ResourceStrings.GetString(17203), out lookupResult);
                    ExportFormat nodeState = (ExportFormat)lookupResult;

                    string inOrdenID = l.Traits[IxvoTran.Layout.FlowLayoutTraits.LogicID].ToString();
                    string sID = l.Destination.Traits[IxvoTran.Layout.FlowLayoutTraits.LogicID].ToString();
                    if (inclodedLogicIDs.Contains(sID) && other == startGroup && inOrdenID != excludedLogicId
                        && nodeState == ExportFormat.Layouted)
                    {
                        if (exceptions.Count > 0)
                        {
                            if (exceptions.Contains(sID))
                            {
                                LinkedSubsequent.Add(l.Destination);
                                l.Destination.RuntimeData.Add(ResourceStrings.GetString(17211), ResourceStrings.GetString(17185));
                            }
                        }
                        else
                        {
                            LinkedSubsequent.Add(l.Destination);
                        }
                    }
                }
                catch { }
            }

            foreach (IDiagramLink l in node.InLinks)
            {
                try
                {
                    // determinar si el enlace pertenece a las reglas de flujo
                    NodeDataHelper.TryGetRuntimeData(l.Origin, ResourceStrings.GetString(17158), out lookupResult);
                    NodeGroup other = (NodeGroup)lookupResult;
                    LayoutNode otherStart = other.StartGroupNode;

                    NodeDataHelper.TryGetRuntimeData(l.Origin, ResourceStrings.GetString(17203), out lookupResult);
                    ExportFormat nodeState = (ExportFormat)lookupResult;

                    string inOrdenID = l.Traits[IxvoTran.Layout.FlowLayoutTraits.LogicID].ToString();
                    string sID = l.Origin.Traits[IxvoTran.Layout.FlowLayoutTraits.LogicID].ToString();
                    if (inclodedLogicIDs.Contains(sID) && other == startGroup && inOrdenID != excludedLogicId
                        && nodeState == ExportFormat.Layouted)
                    {
                        if (exceptions.Count > 0)
                        {
                            if (exceptions.Contains(sID))
                            {
                                LinkedSubsequent.Add(l.Origin);
                                l.Origin.RuntimeData.Add(ResourceStrings.GetString(17211), ResourceStrings.GetString(17185));
                            }
                        }
                        else
                        {
                            LinkedSubsequent.Add(l.Origin);
                        }
                    }
                }
                catch { }
            }
        }
        else
        {
            foreach (IDiagramLink l in node.OutLinks)
            {
                try
                {
                    // determinar si el enlace pertenece a las reglas de flujo
                    NodeDataHelper.TryGetRuntimeData(l.Destination, ResourceStrings.GetString(17158), out lookupResult);
                    NodeGroup other = (NodeGroup)lookupResult;
                    LayoutNode otherStart = other.StartGroupNode;

                    NodeDataHelper.TryGetRuntimeData(l.Destination, ResourceStrings.GetString(17203), out lookupResult);
                    ExportFormat nodeState = (ExportFormat)lookupResult;

                    string inOrdenID = l.Traits[IxvoTran.Layout.FlowLayoutTraits.LogicID].ToString();
                    if (other == startGroup && inOrdenID != excludedLogicId
                        && nodeState == ExportFormat.Layouted)
                    {
                        LinkedSubsequent.Add(l.Destination);
                    }
                }
                catch { }
            }
        }
        // Duplicates are removed, so a neighbour joined by two links appears once in each list.
        // One node can still be in both lists.
        LinkedSubsequent = CollectionUtilities.RemoveDuplicates(LinkedSubsequent);
        LinkedPreceeding = CollectionUtilities.RemoveDuplicates(LinkedPreceeding);


        string oldDefault = ResourceStrings.GetString(17253);

        bool differenceAchieved = false;
        // The group offsets are saved here and restored at the end, because the node-rule branch
        // below may double or halve them in between.
        double oldNodeVerticalDistance = layoutOptions.VerticalGroupOffset;
        double oldNodeHorizontalDistance = layoutOptions.HorizontalGroupOffset;

        if (preferredRules == IxvoTran.Layout.PreferredRules.NodeRules)
        {
            if (layoutOptions.FlowLayoutRules.GetLayoutRule(ResourceStrings.GetString(17261), out lookupResult))
            {
                oldDefault = lookupResult.ToString();
            }
            // Under node rules, when the default rule's value equals this resource value, both
            // group offsets are doubled before the preceding side is placed. Example: 40 becomes
            // 80.
            if (oldDefault == ResourceStrings.GetString(17185))
            {
                // default is node, change it to group
                layoutOptions.VerticalGroupOffset = layoutOptions.VerticalGroupOffset * 2;
                layoutOptions.HorizontalGroupOffset = layoutOptions.HorizontalGroupOffset * 2;

                oldDefault = ResourceStrings.GetString(17291);
                differenceAchieved = true;
            }
        }

        // Preceding neighbours are placed on the -1 side of node, following the order of
        // presetOrder.
        if (LinkedPreceeding.Count > 0)
        {
            addAdjacentPosition(node, LinkedPreceeding, presetOrder, -1);
        }

        if (preferredRules == IxvoTran.Layout.PreferredRules.NodeRules)
        {
            if (layoutOptions.FlowLayoutRules.GetLayoutRule(ResourceStrings.GetString(17338), out lookupResult))
            {
                oldDefault = lookupResult.ToString();
            }
            // A second rule is read between the two placements. If it no longer matches and the
            // offsets were doubled, they are halved back, so 80 returns to 40. If it matches and
            // they were not yet doubled, they are doubled now. The single & evaluates both sides,
            // which changes nothing here.
            if (oldDefault != ResourceStrings.GetString(17185) & differenceAchieved)
            {
                // default is not node but differenceAchieved, returnit is so
                layoutOptions.VerticalGroupOffset = layoutOptions.VerticalGroupOffset / 2;
                layoutOptions.HorizontalGroupOffset = layoutOptions.HorizontalGroupOffset / 2;
            }
            else if (oldDefault == ResourceStrings.GetString(17185) && !differenceAchieved)
            {
                //default is back to node, so chamge it
                layoutOptions.VerticalGroupOffset = layoutOptions.VerticalGroupOffset * 2;
                layoutOptions.HorizontalGroupOffset = layoutOptions.HorizontalGroupOffset * 2;

                differenceAchieved = true;

            }
        }

        // The subsequent list was already de-duplicated above, so this second pass leaves it
        // unchanged.
        LinkedSubsequent = CollectionUtilities.RemoveDuplicates(LinkedSubsequent);
        if (LinkedSubsequent.Count > 0)
        {
            // Subsequent neighbours are placed on the +1 side with whatever offsets the rule
            // checks left in force.
            addAdjacentPosition(node, LinkedSubsequent, presetOrder, 1);
        }

        if (preferredRules == IxvoTran.Layout.PreferredRules.NodeRules)
        {
            // Under node rules the offsets always return to their saved values, whatever doubling
            // or halving happened. Other rule modes never change them.
            layoutOptions.VerticalGroupOffset = oldNodeVerticalDistance;
            layoutOptions.HorizontalGroupOffset = oldNodeHorizontalDistance;
        }
    }

    // places the ordered nodes one after another next to the start node
    private void PositionNodes(LayoutNode startNode, System.Collections.ArrayList ordenedNodes)
    {
        // Group offsets are the fallback gaps when no distance rule exists for a pair of logic
        // IDs.
        double horizontalDistance = layoutOptions.HorizontalGroupOffset;
        double verticalDistance = layoutOptions.VerticalGroupOffset;
        string nextID = ResourceStrings.GetString(17950);
        // A start node without a string logic ID is keyed under the same default ID used for
        // nextID.
        string currentID = startNode.Traits[IxvoTran.Layout.FlowLayoutTraits.LogicID] as string;
        if (currentID == null)
        {
            currentID = ResourceStrings.GetString(17950);
        }

        bool horizontal = orientation == IxvoTran.Layout.SimpleOrientation.LeftToRight
            || orientation == IxvoTran.Layout.SimpleOrientation.RightToLeft;

        if (horizontal)
        {
            getMaxGroupNodeWidth(ordenedNodes);
        }
        else
        {
            getMaxGroupNodeHeight(ordenedNodes);
        }

        // These aligned coordinates are only starting values. startX and startY are reset below,
        // while x and y keep them when the list is empty.
        double startX = LayoutExtensions.GetAlignedPosition(startNode).X;
        double startY = LayoutExtensions.GetAlignedPosition(startNode).Y;
        double x = startX;
        double y = startY;

        // Exactly one of signX and signY becomes non-zero. BottomToTop and any other orientation
        // not named above fall to signY = -1.
        int signX = 0;
        int signY = 0;
        if (orientation == IxvoTran.Layout.SimpleOrientation.LeftToRight)
        {
            signX = 1;
        }
        else if (orientation == IxvoTran.Layout.SimpleOrientation.RightToLeft)
        {
            signX = -1;
        }
        else if (orientation == IxvoTran.Layout.SimpleOrientation.TopToBottom)
        {
            signY = 1;
        }
        else
        {
            signY = -1;
        }

        // startX and startY are reused for the edge of the start node that faces the growth
        // direction. The other coordinate stays 0.
        startY = 0;
        startX = 0;
        if (orientation == IxvoTran.Layout.SimpleOrientation.LeftToRight)
        {
            startX = LayoutExtensions.GetLayoutBounds(startNode).Right;
        }
        else if (orientation == IxvoTran.Layout.SimpleOrientation.RightToLeft)
        {
            startX = LayoutExtensions.GetLayoutBounds(startNode).Left;
        }
        else if (orientation == IxvoTran.Layout.SimpleOrientation.TopToBottom)
        {
            startY = LayoutExtensions.GetLayoutBounds(startNode).Bottom;
        }
        else
        {
            startY = LayoutExtensions.GetLayoutBounds(startNode).Top;
        }

        object startLane = null;
        object lane = null;
        // A start node without a lane trait leaves startLane null, so any node found in a lane
        // counts as being in a different lane.
        if ((lookupResult = startNode.Traits[IxvoTran.Layout.FlowLayoutTraits.Lane]) != null)
        {
            startLane = lookupResult;
        }

        if (ordenedNodes.Count > 0)
        {
            LayoutNode first = (LayoutNode)ordenedNodes[0];
            if (first.Traits.Contains(IxvoTran.Layout.FlowLayoutTraits.LogicID))
            {
                nextID = first.Traits[IxvoTran.Layout.FlowLayoutTraits.LogicID] as string;
            }
            // The first gap uses the distance rule for the pair (start ID, first node's ID). The
            // lookup key is composite: the pair key combined with the NodeDistance trait.
            object firstKey = layoutOptions.FlowLayoutRules.BuildKey(
                layoutOptions.FlowLayoutRules.BuildKey(currentID, nextID), IxvoTran.Layout.FlowLayoutTraits.NodeDistance);
            if (layoutOptions.FlowLayoutRules.GetLayoutRule(firstKey, out lookupResult))
            {
                // The rule value is unboxed as decimal and then converted, so it must be stored as
                // a boxed decimal. Both axes receive the same distance.
                horizontalDistance = (double)(decimal)lookupResult;
                verticalDistance = (double)(decimal)lookupResult;
            }

            if (horizontal)
            {
                // startY is 0 in horizontal orientations, so y becomes the start node's aligned Y.
                // Example for LeftToRight: right edge 200 and gap 30 give x = 230.
                x = startX + signX * horizontalDistance;
                y = startY * verticalDistance + LayoutExtensions.GetAlignedPosition(startNode).Y;
            }
            else
            {
                // Vertical counterpart: startX is 0, so x is the start node's aligned X, and y
                // steps away from its top or bottom edge by the gap.
                x = startX * horizontalDistance + LayoutExtensions.GetAlignedPosition(startNode).X;
                y = startY + signY * verticalDistance;
            }
        }

        double currentX = x;
        double currentY = y;
        for (int i = 0; i < ordenedNodes.Count; i++)
        {
            LayoutNode node = (LayoutNode)ordenedNodes[i];
            int nextIndex;
            // The last node pairs with itself, so the gap after it comes from the rule for its own
            // ID paired with itself.
            if (i == ordenedNodes.Count - 1)
            {
                nextIndex = i;
            }
            else
            {
                nextIndex = i + 1;
            }
            LayoutNode next = (LayoutNode)ordenedNodes[nextIndex];

            // A node without a logic ID trait inherits the ID from the previous step, both for
            // itself and as the next node.
            if (node.Traits.Contains(IxvoTran.Layout.FlowLayoutTraits.LogicID))
            {
                currentID = node.Traits[IxvoTran.Layout.FlowLayoutTraits.LogicID].ToString();
            }
            if (next.Traits.Contains(IxvoTran.Layout.FlowLayoutTraits.LogicID))
            {
                nextID = next.Traits[IxvoTran.Layout.FlowLayoutTraits.LogicID].ToString();
            }

            object distanceKey = layoutOptions.FlowLayoutRules.BuildKey(
                layoutOptions.FlowLayoutRules.BuildKey(currentID, nextID), IxvoTran.Layout.FlowLayoutTraits.NodeDistance);
            // Each pair without a distance rule falls back to the current group offsets, which may
            // have been changed by the neighbour code.
            if (layoutOptions.FlowLayoutRules.GetLayoutRule(distanceKey, out lookupResult))
            {
                horizontalDistance = (double)(decimal)lookupResult;
                verticalDistance = (double)(decimal)lookupResult;
            }
            else
            {
                horizontalDistance = layoutOptions.HorizontalGroupOffset;
                verticalDistance = layoutOptions.VerticalGroupOffset;
            }

            if (horizontal)
            {
                // top is set so that the node's alignment point sits on the shared line currentY.
                double top = currentY - LayoutExtensions.GetAlignmentPoint(node).Y;
                // lane is sticky. A node without a lane trait keeps the lane of the last node that
                // had one.
                if ((lookupResult = node.Traits[IxvoTran.Layout.FlowLayoutTraits.Lane]) != null)
                {
                    lane = lookupResult;
                }
                // A node in a different lane takes its top from the lane's bounds. It is also
                // pushed right to at least the lane's used width plus the node distance.
                if (lane is Lane2 && lane != startLane)
                {
                    top = LayoutExtensions.GetItemBounds(lane as Lane2).Y;
                    currentX = System.Math.Max(currentX, (lane as Lane2).UsedSize.Width + LayoutInfo.HorizontalNodeDistance);
                }

                double width = LayoutExtensions.GetLayoutBounds(node).Width;
                double height = LayoutExtensions.GetLayoutBounds(node).Height;
                // For signX = 1 the left edge is currentX. For signX = -1 it is currentX minus the
                // width. Example: width 60 and currentX 500 give a left edge of 440.
                LayoutExtensions.SetLayoutBounds(node, new System.Windows.Rect(
                    currentX - (1 - signX) * width / 2, top, width, height));

                // The cursor moves by the gap plus the node's width. Example for LeftToRight: 230
                // + 30 + 60 = 320.
                currentX += signX * horizontalDistance + signX * LayoutExtensions.GetLayoutBounds(node).Width;
            }
            else
            {
                // In vertical orientations each node is centred horizontally on currentX unless a
                // different lane overrides its left edge.
                double left = currentX - LayoutExtensions.GetLayoutBounds(node).Width / 2;
                if ((lookupResult = node.Traits[IxvoTran.Layout.FlowLayoutTraits.Lane]) != null)
                {
                    lane = lookupResult;
                }
                if (lane is Lane2 && lane != startLane)
                {
                    left = LayoutExtensions.GetItemBounds(lane as Lane2).X;
                }

                double width = LayoutExtensions.GetLayoutBounds(node).Width;
                double height = LayoutExtensions.GetLayoutBounds(node).Height;
                // The top edge follows the same scheme: currentY for signY = 1, and currentY minus
                // the height for signY = -1.
                LayoutExtensions.SetLayoutBounds(node, new System.Windows.Rect(
                    left, currentY - (1 - signY) * height / 2, width, height));

                // The vertical cursor moves by the gap plus the node's height in the growth
                // direction.
                currentY += signY * verticalDistance + signY * LayoutExtensions.GetLayoutBounds(node).Height;
            }

            // Each positioned node is flagged Processed so that later steps can tell which nodes
            // have already been placed.
            NodeDataHelper.SetRuntimeData(node, ResourceStrings.GetString(17929), ExportFormat.Processed);
        }
    }
}
