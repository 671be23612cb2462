/*
 * Arranges flowchart and process diagrams into swimlanes and keeps that arrangement up to date as
 * nodes, links and lanes change. ArrangeCore gathers lanes (lane nodes, custom rectangles, or rows
 * or columns of the diagram's lane grid, else one lane covering the whole diagram) and builds or
 * reuses a cached LayoutGroup. It runs a FlowLayoutEngine over that graph and the lanes, then
 * shifts nodes, link control points and lanes to the margins and writes the lane results back to
 * the diagram. The graph and engine stay in fields, so AddNode, RemoveNode, InsertNode, BendLinks
 * and the lane insert and remove methods can change things in small steps; CreateBraggLayout
 * builds both when they are missing. UpdateLanes is the shared last step after each change, and
 * LayoutCheck throws before lane work when the diagram's lane sources conflict with LaneType.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Windows;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using IxvoTran.Layout;
using IxvoTran.Diagramming.Wpf.Lanes;
using IxvoTran.Scripting;

namespace IxvoTran.Diagramming.Wpf.Layout
{
	/// <summary>
	/// Applies a flowchart and process diagram layout algorithm on the diagram.
	/// </summary>
	[ComVisible(true)]
	[Description("Implements a flowchart, workflow and process diagrams layout algorithm.")]
	public class FlowLayout : Layout
	{
		private int randomSeed;
		/// <summary>
		/// Start node handed to SetGraphRoot on every ArrangeCore run; it may be null.
		/// </summary>
		private DiagramNode root;
		private double horizontalGroupOffset;
		private double verticalGroupOffset;
		private double nodeDistance;
		private bool changeLaneDimensions;
		private FlowLayoutRules layoutRules;
		/// <summary>
		/// Cached graph built by PrepareGraph. ArrangeCore reuses it unless RecreateGraph is set,
		/// and the incremental methods add and remove items in it directly.
		/// </summary>
		private LayoutGroup iGraph;
		/// <summary>
		/// Engine left over from the last arrangement, or built by CreateBraggLayout. It owns the
		/// live lane list that UpdateLanes and FixDocumentLaneBounds write back to the diagram; it
		/// stays null until one of those paths runs.
		/// </summary>
		private FlowLayoutEngine braggLayout;
		private LaneType laneType;
		private bool recreateGraph;
		/// <summary>
		/// Custom lane rectangles. CollectLanes replaces the array with the caller's borders in
		/// Custom mode, and UpdateLanes and FixDocumentLaneBounds overwrite the entries in place
		/// with the arranged bounds.
		/// </summary>
		private Rect[] laneBoundaries;
		/// <summary>
		/// Set by CollectLanes when no lanes were found and a single lane the size of the diagram
		/// was made up. While it is true, UpdateLanes and FixDocumentLaneBounds write no lane
		/// bounds back.
		/// </summary>
		private bool docLane;
		private double laneDistance;

		/// <summary>
		/// Copied from the node rules at the start of each ArrangeCore. LeftToRight and RightToLeft
		/// make grid lanes rows; any other value makes them columns, and it also picks which lane
		/// side gets stretched.
		/// </summary>
		private SimpleOrientation mainNodeOrientation;
		/// <summary>
		/// Rebuilt by every BendLinks call to hold the links that pass over a node other than their
		/// own ends.
		/// </summary>
		private DiagramLinkCollection linksToRoute;

        private bool linksBend;

        private double processOffset;
        
        /// <summary>
		/// Initializes a new instance of the FlowLayout class.
		/// </summary>
		public FlowLayout()
		{			
			changeLaneDimensions = true;			
			horizontalGroupOffset = 96;
			verticalGroupOffset = 300;
			nodeDistance = 16;

			laneDistance = 0;
			layoutRules = new FlowLayoutRules();
			laneType = LaneType.LaneNodes;
			// An empty array rather than null, so the Length checks in CollectLanes, LayoutCheck,
			// UpdateLanes and FixDocumentLaneBounds work before any custom lanes are set.
			laneBoundaries = new Rect[0];
			
			// With false, the first built graph is reused by later arrangements until
			// RecreateGraph is set.
			recreateGraph = false;
			braggLayout = null;
			iGraph = null;
			mainNodeOrientation = SimpleOrientation.LeftToRight;
			docLane = false;
			linksBend = true;
            autoRoute = false;
			this.laneOffsetX = 4;
			this.laneOffsetY = 4;
			this.processOffset = 30;
            linksToRoute = new DiagramLinkCollection();
			minLaneHigh = 0;
		}
						
		/// <summary>
		/// Arranges the visible nodes from one or more graphs on the surface of a diagram.
		/// </summary>
		/// <param name="diagram">The diagram to arrange.</param>
		/// <param name="laneBorders">an array of System.Windows.Rect specifing the lane boundaries.</param>
		/// <returns>true if the function managed to arrange the diagram, otherwise false.</returns>
		public virtual bool Arrange(Diagram diagram, Rect[] laneBorders)
		{
			// A null item collection means no document-level split: the whole diagram is laid out.
			return ArrangeCore(diagram, null, laneBorders);
		}

		internal override bool Arrange(DataBoundDiagram diagram, List<DiagramItem2> items)
		{
			// Data-bound diagrams are not handled by this layout; the call always throws.
			throw new System.NotSupportedException(ResourceStrings.GetString(5610)); 
		}

		internal override bool ApplyLayout(Diagram diagram, IEnumerable items, double x, double y)
		{
			// Anything that is not a DiagramItemCollection becomes null here, so the whole diagram
			// is arranged. No lane borders are passed, so Custom lanes cannot come from this path.
			return ArrangeCore(diagram, items as DiagramItemCollection, new Rect[0]);
		}
		
		/// <summary>
		/// Returns false when the arranged graph has no nodes, true after a full pass. Any
		/// exception from DiagramCheck or LayoutCheck propagates to the caller.
		/// </summary>
		public bool ArrangeCore(Diagram diagram, DiagramItemCollection items, Rect[] laneBorders)
		{
			this.DiagramCheck(diagram);
            
            // Read before LayoutCheck and CollectLanes, because CollectLanes uses the orientation
            // to choose grid rows or columns.
            mainNodeOrientation = layoutRules.NodeRules.MainConnectorOrientation;
                        
            this.LayoutCheck(diagram);

			// Cleared so that CollectLanes decides again whether the fallback lane is needed.
			docLane = false;
			// In LaneNodes mode this also takes every lane node out of diagram.Nodes. They are put
			// back by UpdateLanes or FixDocumentLaneBounds, or by the empty-graph branch below.
			ArrayList lanes = CollectLanes(diagram, laneBorders);			
			DiagramItemCollection docLevelItems = new DiagramItemCollection();

            DiagramNodeCollection docLevelNodes = new DiagramNodeCollection();
            
            // When the caller passes a subset of items, every diagram item outside that subset is
            // document level. Those items are not laid out but are carried along with the lane
            // they sit in.
            bool handleDocLevel = (items != null && items.Count > 0);
            
            ArrayList docNodes = new ArrayList();
            if (handleDocLevel)
			{
                foreach (DiagramItem item in diagram.Items)
                {
                    if (!items.Contains(item))
                    {
                        docLevelItems.Add(item);
                        if (item is DiagramNode)
                        {
                            docLevelNodes.Add(item as DiagramNode);
                        }
                    }
                }

                // Copies of the lanes with their bounds before layout. The later document-level
                // pass compares each copy to the final lane to find how far that lane moved.
                foreach (Lane2 li in lanes)
                {
                    Lane2 newLi = new Lane2(li.Bounds);
                    docNodes.Add(newLi);
                }
                foreach (Lane2 li in docNodes)
                {
                    // Each lane takes only the document-level nodes that intersect it and are
                    // still unclaimed, because the loop below removes claimed nodes before the
                    // next lane is checked. A node overlapping lanes 0 and 1 therefore belongs to
                    // lane 0 only.
                    foreach (DiagramNode dn in docLevelNodes)
                    {
                        if (!li.LaneNodes.Contains(dn))
                        {
                            Rect r = li.Bounds;
                            if (r.IntersectsWith(dn.Bounds))
                            {
                                li.LaneNodes.Add(dn);
                            }
                        }
                    }

                    foreach (DiagramNode dn in li.LaneNodes)
                    {
                        docLevelNodes.Remove(dn);
                    }
                }
            }

			if (lanes.Count > 0)
			{				
				LayoutGroup graph;
				// A cached graph keeps settings from when it was built; set RecreateGraph to pick
				// up changed diagram content or rules.
				if (this.recreateGraph || iGraph == null)
				{
					graph = PrepareGraph(diagram,items);										
					iGraph = graph;
				}
				else
				{
					graph = iGraph;
				}
                
				this.SetGraphRoot(graph, root);

				// Only the first returned document is arranged below, as a LayoutGroup.
				IDiagramDocument[] results = PerformLayout(graph, diagram, false, false);
                                                
				braggLayout = new FlowLayoutEngine();
				braggLayout.Lanes = lanes;
				this.braggLayout = braggLayout;
 				// Settings are rebuilt from the properties on each call, and NodeDistance is used
 				// for both directions. Grid lanes always get a LaneDistance of 0, because grid
 				// rows or columns sit edge to edge.
 				FlowLayoutSettings info = new FlowLayoutSettings();
                info.HorizontalNodeDistance = NodeDistance;
				info.VerticalNodeDistance = NodeDistance;
				info.HorizontalGroupOffset = HorizontalGroupOffset;
				info.VerticalGroupOffset = VerticalGroupOffset;
                info.ProcessOffset = processOffset;
				info.MinLaneHight = minLaneHigh;
				info.LaneOffsetX = this.laneOffsetX;
				info.LaneOffsetY = this.laneOffsetY;
				info.SubLaneOffsetY = this.subLaneOffsetY;
				if (laneType == LaneType.Grid)
					info.LaneDistance = 0;
				else
					info.LaneDistance = laneDistance;
				info.FlowLayoutRules = LayoutRules;
                
               		
				Size margins = Margins;
				double w = margins.Width;
				double h = margins.Height;

                // Offset that moves the graph's origin before layout onto the margins. It is used
                // only for the lanes further down. With margins 10x10 and old bounds at (40,25),
                // dx is -30 and dy is -15.
                Rect oldBounds = graph.ComputeDocRect(false);                
				double dx = w - oldBounds.X;
				double dy = h - oldBounds.Y;

				LayoutGroup agraph = results[0] as LayoutGroup;		

				// Nothing to place. Lane nodes that CollectLanes removed are put back so the
				// diagram does not lose them.
				if (agraph.Nodes.Count == 0)
				{
					foreach (Lane2 li in lanes)
					{
						if (li.LaneObject is DiagramNode && !diagram.Nodes.Contains(li.LaneObject as DiagramNode))
							diagram.Nodes.Add(li.LaneObject as DiagramNode);
					}
					return false;
				}

				this.PrepareLayout(agraph);

				ProgressCallback progress = GetProgressCallback();
				// Runtime data is wiped on each run and then seeded with the KeepGroupLayout flag
				// for the engine. That key is removed again after layout.
				foreach (LayoutItem baseNode in agraph.Nodes)
				{
					baseNode.RuntimeData.Clear();
					baseNode.RuntimeData[ResourceStrings.GetString(6744)] = KeepGroupLayout;					
				}

				braggLayout.TryArrange(agraph, info, changeLaneDimensions, progress);

                // Second offset, taken from the arranged result, is applied to nodes and interior
                // link points. Arranged bounds starting at (0,-6) with 10x10 margins give ndx 10
                // and ndy 16.
                Rect agraphBounds = agraph.ComputeDocRect(false);
                double ndx = w - agraphBounds.X;
                double ndy = h - agraphBounds.Y;
                // Nodes whose runtime lane number is 0 are moved first, then all the others. The
                // second pass is skipped when every node was in lane 0, and each node is shifted
                // exactly once.
                int nPositiveShifts = 0;
                foreach (LayoutItem n in agraph.Nodes)
                {
                    object laneNumber;
                    if (NodeDataHelper.TryGetRuntimeData(n, ResourceStrings.GetString(6725), out laneNumber) && (int)laneNumber == 0)
                    {
                        Rect r = FlowLayoutExtensions.GetLayoutBounds(n);
                        r.X += ndx;
                        r.Y += ndy;
                        FlowLayoutExtensions.SetLayoutBounds(n, r);
                        nPositiveShifts++;
                    }
                }

                if (nPositiveShifts < agraph.Nodes.Count)
                {
                    foreach (LayoutItem n in agraph.Nodes)
                    {
                        object laneNumber;
                        if (!(NodeDataHelper.TryGetRuntimeData(n, ResourceStrings.GetString(6725), out laneNumber) && (int)laneNumber == 0))
                        {
                            Rect r = FlowLayoutExtensions.GetLayoutBounds(n);
                            r.X += ndx;
                            r.Y += ndy;
                            FlowLayoutExtensions.SetLayoutBounds(n, r);
                        }
                    }
                }
				
				// Links that take part in layout become cascading when LinksBend is set. Otherwise
				// they become single-segment polylines, a straight line between their ends.
				foreach (LayoutLinkInfo link in agraph.Links)
				{
					if (!link.Link.IgnoreLayout)
					{
						if (linksBend)
						{
							link.Link.Shape = LinkShape.Cascading;
						}
						else
						{
							link.Link.Shape = LinkShape.Polyline;
							link.Link.SegmentCount = 1;
							link.Link.FixActControlPoints();
						}
					}

					// Only interior control points move, from index 1 to Count-2. The end points
					// stay attached to their nodes, and a two-point link is left unchanged.
					if (!link.Link.RetainForm)
					{
						for (int i = 1; i < link.Link.ControlPoints.Count - 1; i++)
						{
							Point p = link.Link.ControlPoints[i];
							p.X += ndx;
							p.Y += ndy;
							link.Link.ControlPoints[i] = p;
						}
					}
				}

				// Lanes use the offset taken before layout (dx, dy), not the one measured after
				// layout that was applied to the nodes.
				foreach (Lane2 li in braggLayout.Lanes)
				{
					Rect r = li.Bounds;
					r.X += dx;
					r.Y += dy;
					li.Bounds = r;
				}

				// Writes the lane bounds back to lane nodes, the grid or the custom rectangles.
				// When LinksBend is set it also runs BendLinks.
				this.UpdateLanes(diagram);

                // Rebuilds each laid-out link's geometry from its points, then runs
                // FixManhattanLink on it.
                foreach (LayoutLinkInfo l in agraph.Links)
				{
					DiagramLink diaLink = l.Link;

					if (!diaLink.IgnoreLayout)
					{
						diaLink.UpdateFromPoints();
                        FixManhattanLink(l);
                    }
				}

                // Tags every node in a lane with that lane's OrderNumber under the Lane trait.
                // AddNode and InsertNode store the Lane2 object itself under the same trait.
                foreach (Lane2 info1 in this.braggLayout.Lanes)
                {
                    foreach (object neightbour in info1.LaneNodes)
                    {
                        (neightbour as LayoutItem).Traits[FlowLayoutTraits.Lane] = info1.OrderNumber;
                    }
                }
                
                // Document-level pass. Each outside node moves by the distance its lane moved, and
                // the box around the lanes and those nodes is grown so the lanes can be stretched
                // over it. The Lanes property yields Rect values, so the Rect branch supplies the
                // bounds.
                if (handleDocLevel && this.Lanes.Count > 0)
                {
                    // The extents start at zero and are then reset to lane 0's bounds when it has
                    // any. All later nodes widen this box.
                    double minX, minY, maxX, maxY;
                    minX = 0;
                    minY = 0;
                    maxX = 0;
                    maxY = 0;

                    Rect documentLaneBounds = Rect.Empty;
                    Lane2 ifo1 = (this.Lanes[0] as Lane2);
                    if (ifo1 != null)
                    {
                        documentLaneBounds = ifo1.Bounds;
                    }
                    else if (this.Lanes[0] is Rect)
                    {
                        documentLaneBounds = (Rect)this.Lanes[0];
                    }

                    if (documentLaneBounds != Rect.Empty)
                    {
                        minX = documentLaneBounds.X;
                        minY = documentLaneBounds.Y;
                        maxX = documentLaneBounds.Right;
                        maxY = documentLaneBounds.Bottom;
                    }

                    for (int i = 0; i < this.Lanes.Count; i++)
                    {
                        Rect laneBounds = Rect.Empty;
                        Lane2 ifo2 = (this.Lanes[i] as Lane2);
                        if (ifo2 != null)
                        {
                            laneBounds = ifo2.Bounds;
                        }
                        else if (this.Lanes[i] is Rect)
                        {
                            laneBounds = (Rect)this.Lanes[i];
                        }

                        if (laneBounds != Rect.Empty)
                        {
                            // Relies on docNodes and the engine's lanes sharing order and count,
                            // since both came from the same collected list.
                            Rect tmpLaneBounds = ((Lane2)docNodes[i]).Bounds;

                            double dx1 = laneBounds.X - tmpLaneBounds.X;
                            double dy1 = laneBounds.Y - tmpLaneBounds.Y;

                            foreach (DiagramNode dn in ((Lane2)docNodes[i]).LaneNodes)
                            {
                                // Nodes inside a master group are not moved here, yet they still
                                // count toward the extents.
                                if (dn.MasterGroup == null)
                                {
                                    Rect r = dn.Bounds;
                                    r.X += dx1;
                                    r.Y += dy1;
                                    dn.Bounds = r;
                                }
                                minX = Math.Min(minX, dn.Bounds.X);
                                minY = Math.Min(minY, dn.Bounds.Y);
                                maxX = Math.Max(maxX, dn.Bounds.Right);
                                maxY = Math.Max(maxY, dn.Bounds.Bottom);
                            }
                        }
                    }

                    // Abs keeps the width and height non-negative if a max ever falls below its
                    // min.
                    FixDocumentLaneBounds(diagram, new Rect(minX,minY, Math.Abs(maxX-minX), Math.Abs(maxY-minY)));
                }

				// With KeepGroupLayout, links of nodes attached to groups are refreshed as well,
				// because grouped nodes can move along with their group.
				if (KeepGroupLayout)
				{
					foreach (Group gr in diagram.Groups)
					{						
						foreach (DiagramNode dn in gr.AttachedNodes)
						{
							foreach (DiagramLink outlink in dn.OutgoingLinks)
							{
								if (!outlink.IgnoreLayout)
								{
									outlink.UpdateFromPoints();
                                    FixManhattanLink(outlink);
                                }
							}
							foreach (DiagramLink inlink in dn.IncomingLinks)
							{
								if (!inlink.IgnoreLayout)
								{
									inlink.UpdateFromPoints();
                                    FixManhattanLink(inlink);
								}
							}
						}		
					}					
				}

                // Removes the temporary per-link data, then the two runtime keys used during
                // layout, then any temporary nodes added to the diagram.
                cleanUpLayoutLinksData();
				
				foreach (LayoutItem n in agraph.Nodes)
				{
					n.RuntimeData.Remove(ResourceStrings.GetString(6775));
					n.RuntimeData.Remove(ResourceStrings.GetString(6744));
				}
				RemoveTempNodes(diagram);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Adds a single node to an arranged diagram, modifying other nodes' positions if necessary.
		/// No actual links are created.
		/// </summary>
		/// <param name="node">The node to add to the diagram.</param>
		/// <param name="diagram">The diagram to add the node to.</param>
		/// <returns>true if the operation succeeded, otherwise false.</returns>
		public bool AddNode(DiagramNode node, Diagram diagram)
		{
			// Needs a LogicID trait; without one the node cannot be matched to layout rules, and
			// the method returns false without changing anything.
			if (node == null)
				return false;
			
			if (!node.LayoutTraits.Contains(FlowLayoutTraits.LogicID))
				return false;

			string logicId = (string)node.LayoutTraits[FlowLayoutTraits.LogicID];
			ArrayList groups = new ArrayList();
			if (layoutRules.NodeRules.GroupStartNodes != null)
				groups.AddRange((ArrayList)layoutRules.NodeRules.GroupStartNodes);
			if (layoutRules.NodeRules.GroupEndNodes != null)
				groups.AddRange((ArrayList)layoutRules.NodeRules.GroupEndNodes);
			// Group start and end kinds change group structure, so a full arrangement runs with
			// the graph rebuilt. The local variable saves the caller's RecreateGraph value and
			// restores it afterwards.
			if (groups.Contains(logicId))
			{
				docLane = false;
                bool recreateGraph = this.recreateGraph;				
				this.recreateGraph = true;
				bool result = Arrange(diagram, laneBoundaries);
				this.recreateGraph = recreateGraph;
				return result;
			}

			// With no engine yet there is nothing to update in small steps. A full arrangement
			// runs, and RecreateGraph stays true for later calls.
			if (braggLayout == null)
			{
				recreateGraph = true;
				return Arrange(diagram, laneBoundaries);
			}
			
			// Incremental path. The node joins the cached graph and the engine and is put into
			// every lane whose bounds it intersects. Its Lane trait ends up as the last of those
			// lanes.
			this.braggLayout = CreateBraggLayout(braggLayout, diagram);
			INode baseNode = iGraph.Add(node);

			this.braggLayout.Nodes.Add(baseNode);

			foreach (Lane2 info in braggLayout.Lanes)
			{
				if (info.Bounds.IntersectsWith(baseNode.Bounds))
				{
					info.LaneNodes.Add(baseNode);
					baseNode.Traits[FlowLayoutTraits.Lane] = info;
				}
			}
			// The engine re-lays only the node's group; UpdateLanes then refreshes the lanes and
			// links.
			this.braggLayout.LayoutNodeGroup(baseNode);
			UpdateLanes(diagram);

			return true;
		}
								
		/// <summary>
		/// Removes a single node from an arranged diagram, modifying other nodes' positions if necessary.
		/// No actual links are removed.
		/// </summary>
		/// <param name="node">The node to remove from diagram.</param>
		/// <param name="diagram">The diagram to remove the node from.</param>
		/// <returns>true if the operation succeeded, otherwise false.</returns>
		public bool RemoveNode(DiagramNode node, Diagram diagram)
		{
			if (node == null)
				return false;
			
			if (!node.LayoutTraits.Contains(FlowLayoutTraits.LogicID))
				return false;

			// Adding to the cached graph is how this method gets the layout item for the node.
			this.braggLayout = CreateBraggLayout(braggLayout, diagram);
			INode baseNode = iGraph.Add(node);			
			
			bool allClear = false;
			object colour;
			// Check the runtime data of the node to be removed.
			if (NodeDataHelper.TryGetRuntimeData(baseNode,
				ResourceStrings.GetString(7176),
				out colour))
			{
				allClear = true;
			}

			if (!allClear)
			{
				Arrange(diagram);
			}
									
			// The node is taken out of the graph and the engine and recorded in the lanes it
			// overlaps. ModifyNode(-1) then decides whether removal succeeds: on success the node
			// and all its links leave the diagram, and on failure it goes back into the graph and
			// the engine.
			iGraph.Nodes.Remove(baseNode);
			braggLayout.Nodes.Remove(baseNode);
			foreach(Lane2 info in braggLayout.Lanes)
			{
				if(info.Bounds.IntersectsWith(baseNode.Bounds))
				{
					info.LaneNodes.Add(baseNode);
					baseNode.Traits[FlowLayoutTraits.Lane] = info;
				}
			}
			if (braggLayout.ModifyNode(-1, baseNode, null))
			{
				foreach (DiagramLink link in node.GetAllLinks())
				{
					diagram.Links.Remove(link);
				}
				diagram.Nodes.Remove(node);
			}
			else
			{
				// rollback graph changes
				iGraph.Nodes.Add(baseNode);
				braggLayout.Nodes.Add(baseNode);
			}

            // The graph is rebuilt from the diagram after either outcome, and the method returns
            // true once the input checks pass.
            iGraph = PrepareGraph(diagram, null);
			
			UpdateLanes(diagram);
			return true;
		}
        
        /// <summary>
        /// Inserts a single node by splitting an existing link an arranged diagram, 
        /// modifying other nodes' positions if necessary.
        /// No actual links are split.
        /// </summary>
        /// <param name="node">The node to be inserted.</param>
        /// <param name="linkToSplit">The link which will be split.</param>
        /// <param name="diagram">The diagram to add the node to.</param>
        /// <returns>true if the operation succeeded, otherwise false.</returns>
        public bool InsertNode(DiagramNode node, DiagramLink linkToSplit, Diagram diagram)
        {
            // The node needs a LogicID, just as in AddNode; the link's own LogicID is optional.
            if (node == null || linkToSplit == null)
                return false;

			if (!node.LayoutTraits.Contains(FlowLayoutTraits.LogicID))
				return false;
            
            ArrayList groups = new ArrayList();
			if (layoutRules.NodeRules.GroupStartNodes != null)
			    groups.AddRange((ArrayList)this.layoutRules.NodeRules.GroupStartNodes);
    		if (layoutRules.NodeRules.GroupEndNodes != null)
	    		groups.AddRange((ArrayList)this.layoutRules.NodeRules.GroupEndNodes);

            object obj;
			bool recreatedGraph = false;
            // With no cached graph one is built here, and the method ends with a full arrangement
            // instead of the incremental ModifyNode step.
            if (iGraph == null)
            {
                iGraph = PrepareGraph(diagram, null);
                recreatedGraph = true;
            }

			if (!recreatedGraph)
				this.braggLayout = CreateBraggLayout(braggLayout, diagram);
			
            // Resource default, replaced by the split link's LogicID when it has one. Both new
            // links are tagged with this value.
            string logicId = ResourceStrings.GetString(7272);
            if (linkToSplit.LayoutTraits.Contains(FlowLayoutTraits.LogicID))
                logicId = linkToSplit.LayoutTraits[FlowLayoutTraits.LogicID].ToString();

            diagram.Nodes.Add(node);

            // sourceLink runs from the new node to the old destination, and destinationLink runs
            // from the old origin to the new node. Together they replace linkToSplit.
            DiagramLink sourceLink = new DiagramLink(diagram, node, linkToSplit.Destination);
            DiagramLink destinationLink = new DiagramLink(diagram, linkToSplit.Origin, node);

            sourceLink.LayoutTraits.Add(FlowLayoutTraits.LogicID, logicId);
            destinationLink.LayoutTraits.Add(FlowLayoutTraits.LogicID, logicId);

            diagram.Links.Add(sourceLink);
            diagram.Links.Add(destinationLink);
            
            iGraph.Add(sourceLink);
            iGraph.Add(destinationLink);

            INode baseNode = iGraph.Add(node);            
            
            // Needs the graph to have wired the new links to the node, giving it at least one
            // incoming and one outgoing link.
            INode baseLinkOrigin = baseNode.InLinks[0].Origin;
            INode baseLinkDestination = baseNode.OutLinks[0].Destination;

			IDiagramLink removeFromLayout = null;
			// Searches the origin's outgoing layout links for the one that still reaches the old
			// destination, so it can be dropped from the graph after the diagram link is removed.
			foreach (IDiagramLink ll in baseLinkOrigin.OutLinks)
			{
				if (linkToSplit.LayoutTraits[FlowLayoutTraits.LogicID] == logicId
					&& ll.Destination == baseLinkDestination)
				{
					removeFromLayout = ll;
					break;
				}
			}

			diagram.Links.Remove(linkToSplit);

			if (removeFromLayout != null)
			{
				iGraph.Links.Remove(removeFromLayout);
				baseLinkOrigin.OutLinks.Remove(removeFromLayout);
				baseLinkDestination.InLinks.Remove(removeFromLayout);
			}

			if (!recreatedGraph)
				this.braggLayout.Nodes.Add(baseNode);

			// A graph built on this call holds the whole diagram. A full arrangement runs with
			// RecreateGraph forced on and then restored.
			if (recreatedGraph)
			{
				bool recreateGraph = this.recreateGraph;				
				this.recreateGraph = true;
				bool result = Arrange(diagram, laneBoundaries);
				this.recreateGraph = recreateGraph;
				return result;
			}

			foreach (Lane2 info in braggLayout.Lanes)
			{
				if (info.Bounds.IntersectsWith(baseNode.Bounds))
				{
					info.LaneNodes.Add(baseNode);
					baseNode.Traits[FlowLayoutTraits.Lane] = info;
				}
			}

            string baseLinkOriginId = ResourceStrings.GetString(7351);
            if ((obj = baseLinkOrigin.Traits[FlowLayoutTraits.LogicID]) != null)
            {
                baseLinkOriginId = obj.ToString();
            }

            // Anchor for the engine: the old origin, unless its LogicID is a group start or end
            // kind, in which case the old destination is used.
            INode ch = baseLinkOrigin;
            if (groups.Contains(baseLinkOriginId))
                ch = baseLinkDestination;
            
            // Inserting a group start or end node changes group structure, so a full arrangement
            // is used instead.
            if (node.LayoutTraits.Contains(FlowLayoutTraits.LogicID))
            {
                if (groups.Contains(node.LayoutTraits[FlowLayoutTraits.LogicID].ToString()))
                {
					docLane = false;
                    return Arrange(diagram, laneBoundaries);
                }
            }

            // Direction 1 tells the engine that a node was added next to the anchor ch.
            braggLayout.ModifyNode(1, baseNode, ch);
            UpdateLanes(diagram);
            return true;
        }

		/// <summary>
		/// Bends shapes of links between non-adjacent nodes.
		/// </summary>
		/// <param name="diagram">The diagram containing the links.</param>
		public void BendLinks(Diagram diagram)
		{
			// KeepGroupLayout is turned off while links are bent and restored at the end.
			bool keepGroupLayout = KeepGroupLayout;
			KeepGroupLayout = false;

            // Each link is first reset to a straight one-segment polyline, which clears its old
            // bends, and then switched to a cascading shape with automatic orientation.
            foreach (DiagramLink link in diagram.Links)
			{
				if (!link.IgnoreLayout)
				{
					link.Shape = LinkShape.Polyline;
					link.SegmentCount = 1;
					link.FixActControlPoints();

                    link.Shape = LinkShape.Cascading;
                    link.CascadeOrientation = Orientation.Auto;                    
                }
			} //foreach

			// With RecreateGraph or KeepGroupLayout the graph is rebuilt from the diagram.
			// CreateBraggLayout still returns the existing engine when there is one.
			if ((recreateGraph) || (keepGroupLayout))
			{
				braggLayout = CreateBraggLayout(braggLayout, diagram);
				iGraph = PrepareGraph(diagram, null);				
				braggLayout.iGraph = iGraph;
				docLane = false;
			}
			else
			{
				if (braggLayout == null)
				{
					braggLayout = new FlowLayoutEngine();
				}
				if (iGraph == null)
				{
					iGraph = PrepareGraph(diagram, null);
				}
				braggLayout.iGraph = iGraph;
			}

			// The engine's Layout pass runs only when LinksBend is set.
			if (linksBend)
			{
				braggLayout.Layout(recreateGraph);
			}

			// A link is kept for routing when it crosses the bounds of some node other than its
			// own ends. All other links just have their positions set.
			GroupList linksToKeep = new GroupList();
			linksToRoute = new DiagramLinkCollection();
			foreach (LayoutLinkInfo link in iGraph.Links)
			{
				bool crossing = false;
				foreach (LayoutItem node in iGraph.Nodes)
				{
					if (link.Origin != node && link.Destination != node)
					{
						if (link.Link.Intersects(node.Bounds))
						{
							crossing = true;
							break;
						}
					}
				}
				if (crossing && !linksToKeep.Contains(link))
				{
					linksToKeep.Add(link);
					linksToRoute.Add(link.Link);
				}
				else
				{
					Layout.SetPositions(link, true, false);
				}
			}
			
			// Routing options are changed only for this pass and restored below. With NodeDistance
			// 16 and a grid size of 10 the grid becomes 8; anchoring is ignored.
			double gridSize = diagram.RoutingOptions.GridSize;
			diagram.RoutingOptions.GridSize = Math.Min(NodeDistance / 2, gridSize);
			Anchoring anchoring = diagram.RoutingOptions.Anchoring;
			diagram.RoutingOptions.Anchoring = Anchoring.Ignore;

			if (linksToKeep.Count > 0)
			if (Progress != null)
				Progress(0, linksToKeep.Count);

			int index = 0;
            // Routing happens only with AutoRoute. Without it the crossing links are collected in
            // LinksToRoute but not routed.
            if (autoRoute)
            {
                foreach (LayoutLinkInfo link in linksToKeep)
                {
                    // With standard rules the link's direction rule picks the first segment:
                    // Rightward and Leftward start horizontal, Downward and Upward start vertical.
                    // Links without a matching rule keep their current setting.
                    if (layoutRules.PreferredRules == IxvoTran.Layout.LayoutRules.RulesStandard)
                    {
                        object bend;
                        if (link.Traits.Contains(FlowLayoutTraits.LogicID)
                            && layoutRules.GetLayoutRule(link.Traits[FlowLayoutTraits.LogicID], out bend))
                        {
                            OrderDirection order = (OrderDirection)bend;
                            if (order == OrderDirection.Rightward)
                            {
                                link.Link.CascadeStartHorizontal = true;
                            }
                            else if (order == OrderDirection.Leftward)
                            {
                                link.Link.CascadeStartHorizontal = true;
                            }
                            else if (order == OrderDirection.Downward)
                            {
                                link.Link.CascadeStartHorizontal = false;
                            }
                            else if (order == OrderDirection.Upward)
                            {
                                link.Link.CascadeStartHorizontal = false;
                            }
                            link.Link.CascadeOrientation = Orientation.Auto;
                        }
                    }
                    else
                    {
                        // Otherwise the first segment decides. If the first two control points
                        // differ in Y by at most 0.02, the cascade starts horizontal.
                        if (Math.Abs(link.Link.ControlPoints[0].Y - link.Link.ControlPoints[1].Y) <= 0.02)
                        {
                            link.Link.CascadeStartHorizontal = true;
                        }
                        else
                        {
                            link.Link.CascadeStartHorizontal = false;
                        }

                        link.Link.CascadeOrientation = Orientation.Auto;
                    }
                    object points;
                    // Stored points put the end points back before routing, so Route starts and
                    // ends where the layout placed them.
                    if ((points = link.RuntimeData[ResourceStrings.GetString(7540)]) != null)
                    {
                        link.Link.ControlPoints[0] = (Point)(points as ArrayList)[0];
                        link.Link.ControlPoints[link.Link.ControlPoints.Count - 1] = (Point)(points as ArrayList)[(points as ArrayList).Count - 1];
                    }
                    link.Link.Route();

                    // The routed points are copied back into the layout link so SetPositions uses
                    // the routed path.
                    ArrayList routedPoints = new ArrayList();
                    routedPoints.AddRange(link.Link.ControlPoints);
                    link.SetRoutePoints(routedPoints);

                    Layout.SetPositions(link, true, false);

                    index++;
                    if (index < linksToKeep.Count)
                        if (Progress != null)
                            Progress(index, linksToKeep.Count);
                }

            }

            diagram.RoutingOptions.GridSize = gridSize;

            diagram.RoutingOptions.Anchoring = anchoring;

			// After a rebuild in LaneNodes mode, lane nodes get their lane bounds, rejoin the
			// diagram, sit at z-order 0, are locked and stop being obstacles.
			if (recreateGraph && laneType == LaneType.LaneNodes)
			{
				foreach (Lane2 l in braggLayout.Lanes)
				{
					if (l.LaneObject is DiagramNode)
					{
						(l.LaneObject as DiagramNode).Bounds = l.Bounds;
						if (!diagram.Nodes.Contains(l.LaneObject as DiagramNode))
						{
							diagram.Nodes.Add(l.LaneObject as DiagramNode);
						}
						(l.LaneObject as DiagramNode).ZIndex = 0;
						(l.LaneObject as DiagramNode).Locked = true;
						(l.LaneObject as DiagramNode).Obstacle = false;
					}
				}
			}

			KeepGroupLayout = keepGroupLayout;
		}
		
		/// <summary>
		/// Inserts a lane at the specified position of the swimlane node's lane collection.
		/// </summary>
		/// <param name="node">The swimlane node to insert a lane to.</param>
		/// <param name="indx">The position where the function should insert the new lane.</param>
		/// <param name="diagram">The diagram the node belongs to.</param>
		/// <returns>true if the operation succeeded, otherwise false.</returns>
		public bool InsertLane(DiagramNode node, int indx, Diagram diagram)
		{
			// Direction 1 means insert, -1 means remove; the swimlane node's height is the amount
			// the lanes shift.
			return ModifyLanes(1, node, indx, diagram);
		}

		/// <summary>
		/// Removes a lane of a given position from the swimlane node's lane collection.
		/// </summary>
		/// <param name="node">The swimlane node to remove a lane to.</param>
		/// <param name="indx">The position of the lane to remove.</param>
		/// <param name="diagram">The diagram the node belongs to.</param>
		/// <returns>true if the operation succeeded, otherwise false.</returns>
		public bool RemoveLane(DiagramNode node, int indx, Diagram diagram)
		{
			return ModifyLanes(-1, node, indx, diagram);
		}
		/// <summary>
		/// A negative index fails before anything changes.
		/// </summary>
		private bool ModifyLanes(int direction, DiagramNode node, int indx, Diagram diagram)
		{			
			if (indx < 0)
				return false;
			
			this.LayoutCheck(diagram);
			
			// Marks the node as a lane node so later CollectLanes calls treat it as a lane.
			node.LayoutTraits[FlowLayoutTraits.LaneNode] = true;

			braggLayout = CreateBraggLayout(braggLayout, diagram);

			if (direction > 0)
			{
				Lane2 li = new Lane2(node.Bounds);
				li.LaneObject = node;
				li.OrderNumber = indx;
				if (!braggLayout.Lanes.Contains(li))
				{
					if (indx < braggLayout.Lanes.Count)
					{
						braggLayout.Lanes.Insert(indx, li);
					}
					else
					{
						braggLayout.Lanes.Add(li);
					}
				}
			}
			else if (indx < braggLayout.Lanes.Count)
			{
				if (((Lane2)braggLayout.Lanes[indx]).LaneNodes.Count > 0)
					return false;
		
				braggLayout.Lanes.RemoveAt(indx);
			}

			// The loop below adds the node back while it is still a lane object. A node whose lane
			// was removed stays out of the diagram.
			diagram.Nodes.Remove(node);

			// The lanes from indx on move by the node's height, forward for an insert and back for
			// a removal.
			braggLayout.ShiftLanes(direction, node.Bounds.Height, indx);

			foreach (Lane2 l in braggLayout.Lanes)
			{
				if (l.LaneObject is DiagramNode)
				{
					(l.LaneObject as DiagramNode).Bounds = l.Bounds;
					if (!diagram.Nodes.Contains(l.LaneObject as DiagramNode))
					{
						diagram.Nodes.Add(l.LaneObject as DiagramNode);
					}
					(l.LaneObject as DiagramNode).ZIndex = 0;
					(l.LaneObject as DiagramNode).Locked = true;
					(l.LaneObject as DiagramNode).Obstacle = false;
				}
			}

			return true;
		}

		/// <summary>
		/// Inserts a lane at the specified position of the swimlane node's lane collection.
		/// </summary>
		/// <param name="header">The row header to insert a lane to.</param>
		/// <param name="diagram">The diagram the node belongs to.</param>
		/// <returns>true if the operation succeeded, otherwise false.</returns>
		public bool InsertLane(IxvoTran.Diagramming.Wpf.Lanes.Header header, Diagram diagram)
		{
			return ModifyLanes(1, header, diagram);
		}

		/// <summary>
		/// Removes a lane of a given position from the swimlane node's lane collection.
		/// </summary>
		/// <param name="header">The row header to remove a lane to.</param>
		/// <param name="diagram">The diagram the node belongs to.</param>
		/// <returns>true if the operation succeeded, otherwise false.</returns>
		public bool RemoveLane(IxvoTran.Diagramming.Wpf.Lanes.Header header, Diagram diagram)
		{
			return ModifyLanes(-1, header, diagram);
		}
		
		/// <summary>
		/// A null header fails. The index comes from the grid's row headers, and the header's
		/// height is the shift amount.
		/// </summary>
		private bool ModifyLanes(int direction, IxvoTran.Diagramming.Wpf.Lanes.Header header, Diagram diagram)
		{
			if (header == null)
				return false;

			this.braggLayout = CreateBraggLayout(braggLayout, diagram);
			this.LayoutCheck(diagram);
			Grid grid = diagram.LaneGrid;
			int indx = grid.RowHeaders.IndexOf(header);
			int offsetIndex = indx;
			double diff = header.Height;
			if (direction > 0)
			{
				// A new lane covers the whole grid row at that index. Shifting starts one lane
				// later so the new lane itself stays in place.
				Lane2 li = new Lane2(
					grid.GetCellBounds(grid[null, grid.GetRow(indx)])
					);
				li.LaneObject = grid.GetRow(indx);
				if (!braggLayout.Lanes.Contains(li))
				{
					if (indx < braggLayout.Lanes.Count)
					{						
						braggLayout.Lanes.Insert(indx, li);
					}
					else
					{
						braggLayout.Lanes.Add(li);
					}
				}
				offsetIndex ++;
			}
			else
			{
				// An index outside the engine's lanes, or a lane that still holds nodes, makes
				// removal fail. Otherwise both the row header and the lane go.
				if (indx < 0 || indx >= braggLayout.Lanes.Count)
					return false;

				if (((Lane2)braggLayout.Lanes[indx]).LaneNodes.Count > 0)
					return false;
		
				diagram.LaneGrid.RowHeaders.Remove(diagram.LaneGrid.RowHeaders[indx]);
				braggLayout.Lanes.RemoveAt(indx);
			}
			
			braggLayout.ShiftLanes(direction, diff, offsetIndex);
			grid.AllowResizeHeaders = true;
			
			// Grid sync for row lanes. The margins put lane 0's top-left just past the headers,
			// for example lane 0 at (120,40) with a row header width of 100 and a column header
			// height of 30 gives LeftMargin 20 and TopMargin 10. Row heights are copied from the
			// lanes, and the diagram bounds grow by 5 on each side.
			if (mainNodeOrientation == SimpleOrientation.LeftToRight ||
				mainNodeOrientation == SimpleOrientation.RightToLeft)
			{
				int headersNumber = grid.RowCount;
				grid.ColumnHeaders[0].Width = ((Lane2)braggLayout.Lanes[0]).Bounds.Width;
				double occupiedХ = grid.GetRowHeaderBounds().Width;
				double occupiedY = grid.GetColumnHeaderBounds().Height;
				grid.LeftMargin = ((Lane2)braggLayout.Lanes[0]).Bounds.X - occupiedХ;
				grid.TopMargin = ((Lane2)braggLayout.Lanes[0]).Bounds.Y - occupiedY;

				double height = grid.ColumnHeaders[0].Height;
				for (int i = 0; i < headersNumber; i++)
				{
					grid.GetRow(i).Height = ((Lane2)braggLayout.Lanes[i]).Bounds.Height;
					height += grid.GetRow(i).Height;
				}
				
				Rect bounds = new Rect(
					grid.LeftMargin ,
					grid.TopMargin,
					grid.ColumnHeaders[0].Width + grid.RowHeaders[0].Width,
					height);
				bounds.Inflate(5, 5);
				diagram.Bounds = bounds;
			}
			return true;
		}
		
		/// <summary>
		/// Always returns at least one lane, because of the fallback at the end.
		/// </summary>
		private ArrayList CollectLanes(Diagram diagram, Rect[] laneBorders)
		{
			ArrayList lanes = new ArrayList();
			// A clone is iterated because lane nodes are removed from diagram.Nodes inside the
			// loop.
			DiagramNodeCollection allNodes = diagram.Nodes.Clone();			
			if (laneType == LaneType.LaneNodes)
			{
				foreach (DiagramNode node in allNodes)
				{
					if (node.LayoutTraits.Contains(FlowLayoutTraits.LaneNode)
						&&
						(bool)node.LayoutTraits[FlowLayoutTraits.LaneNode])
					{
						Lane2 li = new Lane2(node.Bounds);
						li.LaneObject = node;
						lanes.Add(li);
						diagram.Nodes.Remove(node);
					}
				}
			}
			else if (laneBorders.Length > 0 && laneType == LaneType.Custom && (braggLayout == null || braggLayout.Lanes.Count <= laneBoundaries.Length))
			{
				laneBoundaries = laneBorders;
				for (int i = 0; i < laneBoundaries.Length; i++)
				{
					Lane2 li = new Lane2(laneBoundaries[i]);
					lanes.Add(li);						
				}
			}
			else if (laneType == LaneType.Grid)
			{				
				Grid grid = diagram.LaneGrid;
				if (mainNodeOrientation == SimpleOrientation.LeftToRight ||
					mainNodeOrientation == SimpleOrientation.RightToLeft)
				{
					int headersNumber = grid.RowCount;
					for (int i = 0; i < headersNumber; i++)
					{
						Lane2 li = new Lane2(
							grid.GetCellBounds(grid[null, grid.GetRow(i)])
						);
						li.LaneObject = grid.GetRow(i);
						lanes.Add(li);
					}
				}
				else
				{
					int colCount = grid.ColumnCount;
					for (int i = 0; i < colCount; i++)
					{
						Lane2 li = new Lane2(
							grid.GetCellBounds(grid[grid.GetColumn(i), null])
							);
						li.LaneObject = grid.GetColumn(i);
						lanes.Add(li);
					}
				}
			}
			// If no lane were found -
			// create one the size of the diagram.
			if (lanes.Count <= 0)
			{
				// Fallback lane covering the diagram's bounds, flagged as a document lane so
				// nothing is written back for it.
				Lane2 li = new Lane2(diagram.Bounds);
				li.DocLane = true;
				lanes.Add(li);
				docLane = true;
			}
			return lanes;
		}
        
		/// <summary>
		/// Shared last step of every change: checks the lane setup, lets the engine settle the
		/// lanes, writes them back, rebends links and refreshes link geometry.
		/// </summary>
		private void UpdateLanes(Diagram diagram)
		{
			this.LayoutCheck(diagram);
			if (!docLane)
			{
				// The engine may resize lanes only when ChangeLaneDimensions is set.
				braggLayout.ArrangeLanes(changeLaneDimensions);
						
				if (laneType == LaneType.LaneNodes)
				{					
					foreach (Lane2 l in braggLayout.Lanes)
					{
						if (l.LaneObject is DiagramNode)
						{
							(l.LaneObject as DiagramNode).Bounds = l.Bounds;
							if (!diagram.Nodes.Contains(l.LaneObject as DiagramNode))
							{
								diagram.Nodes.Add(l.LaneObject as DiagramNode);
							}
							(l.LaneObject as DiagramNode).ZIndex = 0;
							(l.LaneObject as DiagramNode).Locked = true;
							(l.LaneObject as DiagramNode).Obstacle = false;
						}
					}
				}
				else if (laneType == LaneType.Grid)
				{					
					Grid grid = diagram.LaneGrid;
					grid.AllowResizeHeaders = true;
					
					if (mainNodeOrientation == SimpleOrientation.LeftToRight ||
						mainNodeOrientation == SimpleOrientation.RightToLeft)
					{
						int headersNumber = grid.RowCount;
						grid.ColumnHeaders[0].Width = ((Lane2)braggLayout.Lanes[0]).Bounds.Width;
						double occupiedХ = grid.GetRowHeaderBounds().Width;
						double occupiedY = grid.GetColumnHeaderBounds().Height;
						grid.LeftMargin = ((Lane2)braggLayout.Lanes[0]).Bounds.X - occupiedХ;
						grid.TopMargin = ((Lane2)braggLayout.Lanes[0]).Bounds.Y - occupiedY;

                        double height = grid.ColumnHeaders[0].Height;
						for (int i = 0; i < headersNumber; i++)
						{
							grid.GetRow(i).Height = ((Lane2)braggLayout.Lanes[i]).Bounds.Height;
							height += grid.GetRow(i).Height;
						}
						
						Rect bounds = new Rect(
							grid.LeftMargin ,
							grid.TopMargin,
							grid.ColumnHeaders[0].Width + grid.RowHeaders[0].Width,
							height);
						bounds.Inflate(5, 5);
						diagram.Bounds = bounds;
					}
					else
					{
						int colsNumber = grid.ColumnCount;
						grid.RowHeaders[0].Height = ((Lane2)braggLayout.Lanes[0]).Bounds.Height;
						double occupiedХ = grid.GetRowHeaderBounds().Width;
						double occupiedY = grid.GetColumnHeaderBounds().Height;
						grid.LeftMargin = ((Lane2)braggLayout.Lanes[0]).Bounds.X - occupiedХ;
						grid.TopMargin = ((Lane2)braggLayout.Lanes[0]).Bounds.Y - occupiedY;
						// For column lanes the headers are unhooked before the margins and column
						// widths are set.
						grid.HookHeaders = false;

                        double width = grid.RowHeaders[0].Width;
						for (int i = 0; i < colsNumber; i++)
						{
							grid.GetColumn(i).Width = ((Lane2)braggLayout.Lanes[i]).Bounds.Width;
							width += grid.GetColumn(i).Width;
						}

                        Rect bounds = new Rect(
							grid.LeftMargin ,
							grid.TopMargin,
							width,
							grid.RowHeaders[0].Height + grid.ColumnHeaders[0].Height);
						bounds.Inflate(5, 5);
						diagram.Bounds = bounds;
					}

                }
				else if (laneType == LaneType.Custom && laneBoundaries.Length > 0 && braggLayout.Lanes.Count <= laneBoundaries.Length)
				{
					for (int i = 0; i < laneBoundaries.Length; i++)
					{
						laneBoundaries[i] = ((Lane2)braggLayout.Lanes[i]).Bounds;
					}
				}
			}
            if (linksBend)
			{
				// Cleared so BendLinks reuses the cached graph rather than rebuilding it, and the
				// setting stays false afterwards.
				RecreateGraph = false;
				this.BendLinks(diagram);
			}

            foreach (DiagramLink link in diagram.Links)
            {
                if (!link.IgnoreLayout)
                {
                    link.UpdateFromPoints();
                    FixManhattanLink(link);
                }
            }
        }
		/// <summary>
		/// Stretches the lanes over the occupied rectangle: lane 0 moves to its origin, every lane
		/// takes its full cross size, and the last lane grows to its far edge. Nothing is done for
		/// a document lane or when there are no lanes.
		/// </summary>
		private void FixDocumentLaneBounds(Diagram diagram, Rect occupied)
		{
			if (!docLane)
			{
				if (braggLayout.Lanes.Count > 0)
				{
					if (laneType == LaneType.LaneNodes)
					{
						double dx = occupied.X - ((Lane2)braggLayout.Lanes[0]).Bounds.X;
						double dy = occupied.Y - ((Lane2)braggLayout.Lanes[0]).Bounds.Y;
						for (int i = 0; i < braggLayout.Lanes.Count; i++)
						{
							Lane2 l = ((Lane2)braggLayout.Lanes[i]);
							if (l.LaneObject is DiagramNode)
							{
								Rect r = l.Bounds;
								r.Offset(dx, dy);
								// For horizontal flow every lane takes the occupied width;
								// otherwise it takes the occupied height.
								if (mainNodeOrientation == SimpleOrientation.LeftToRight ||
									mainNodeOrientation == SimpleOrientation.RightToLeft)
								{
									r.Width = occupied.Width;
								}
								else
								{
									r.Height = occupied.Height;
								}
								(l.LaneObject as DiagramNode).Bounds = r;
								if (!diagram.Nodes.Contains(l.LaneObject as DiagramNode))
								{
									diagram.Nodes.Add(l.LaneObject as DiagramNode);
								}
								(l.LaneObject as DiagramNode).ZIndex = 0;
								(l.LaneObject as DiagramNode).Locked = true;
								(l.LaneObject as DiagramNode).Obstacle = false;
							}
						}
						// The last lane grows to the occupied edge. If occupied.Bottom is 500 and
						// the lane spans 360 to 460, its height becomes 100 + 500 - 460 = 140.
						Lane2 lastLane = (braggLayout.Lanes[braggLayout.Lanes.Count-1] as Lane2);
						if (lastLane.LaneObject is DiagramNode)
						{
							Rect r = (lastLane.LaneObject as DiagramNode).Bounds;
							if (mainNodeOrientation == SimpleOrientation.LeftToRight ||
								mainNodeOrientation == SimpleOrientation.RightToLeft)
							{
								r.Height = r.Height + occupied.Bottom - r.Bottom;
							}
							else
							{
								r.Width = r.Width + occupied.Right - r.Right;
							}
							(lastLane.LaneObject as DiagramNode).Bounds = r;
						}
					}
					else if (laneType == LaneType.Grid)
					{						
						Grid grid = diagram.LaneGrid;
						grid.AllowResizeHeaders = true;
						if (mainNodeOrientation == SimpleOrientation.LeftToRight ||
							mainNodeOrientation == SimpleOrientation.RightToLeft)
						{
							int rowsNumber = grid.RowCount;
							grid.ColumnHeaders[0].Width = occupied.Width;
							double deltaX = occupied.X - grid.LeftMargin;
							double deltaY = occupied.Y - grid.TopMargin;

							grid.LeftMargin += deltaX;
							grid.TopMargin += deltaY;

							double height = grid.ColumnHeaders[0].Height;
							for (int i = 0; i < rowsNumber; i++)
							{
								height += grid.GetRow(i).Height;
							}

							// The last row absorbs the difference between occupied.Bottom and the
							// summed height, and it can shrink when the difference is negative.
							// Only the diagram height clamps the difference at 0: a sum of 430
							// against a bottom of 480 adds 50 to both.
							double heightDelta = occupied.Bottom - height;
							grid.GetRow(rowsNumber-1).Height += heightDelta;
							if (heightDelta < 0)
								heightDelta = 0;
							height += heightDelta;

							Rect bounds = new Rect(
								grid.LeftMargin,
								grid.TopMargin,
								grid.ColumnHeaders[0].Width + grid.RowHeaders[0].Width,
								height);
							bounds.Inflate(5, 5);
							diagram.Bounds = bounds;
						}
						else
						{
							int colsNumber = grid.ColumnCount;
							grid.RowHeaders[0].Height = occupied.Height;

							double deltaX = occupied.X - grid.LeftMargin;
							double deltaY = occupied.Y - grid.TopMargin;

							grid.LeftMargin += deltaX;
							grid.TopMargin += deltaY;

							grid.HookHeaders = false;

							double width = grid.RowHeaders[0].Width;
							for (int i = 0; i < colsNumber; i++)
							{
								// Column widths come from the lanes again, then the last column
								// absorbs the gap to occupied.Right.
								grid.GetColumn(i).Width = ((Lane2)braggLayout.Lanes[i]).Bounds.Width;
								width += grid.GetColumn(i).Width;
							}

							double widthDelta = occupied.Right - width;
							grid.GetColumn(colsNumber-1).Width += widthDelta;
							if (widthDelta < 0)
								widthDelta = 0;
							width += widthDelta;
							
							Rect bounds = new Rect(
								grid.LeftMargin,
								grid.TopMargin,
								width,
								grid.RowHeaders[0].Height + grid.ColumnHeaders[0].Height);
							bounds.Inflate(5, 5);
							diagram.Bounds = bounds;
						}
					}
					else if (laneType == LaneType.Custom && laneBoundaries.Length > 0 && braggLayout.Lanes.Count <= laneBoundaries.Length)
					{
						// Custom lanes are offset and stretched in place in LaneBoundaries, the
						// same way as lane nodes.
						double dx = occupied.X - ((Lane2)braggLayout.Lanes[0]).Bounds.X;
						double dy = occupied.Y - ((Lane2)braggLayout.Lanes[0]).Bounds.Y;

						for (int i = 0; i < laneBoundaries.Length; i++)
						{
							laneBoundaries[i].Offset(dx, dy);
							if (mainNodeOrientation == SimpleOrientation.LeftToRight ||
								mainNodeOrientation == SimpleOrientation.RightToLeft)
							{
								laneBoundaries[i].Width = occupied.Width;
							}
							else
							{
								laneBoundaries[i].Height = occupied.Height;
							}
						}
						if (mainNodeOrientation == SimpleOrientation.LeftToRight ||
							mainNodeOrientation == SimpleOrientation.RightToLeft)
						{
							laneBoundaries[laneBoundaries.Length - 1].Height += occupied.Bottom - laneBoundaries[laneBoundaries.Length - 1].Bottom;
						}
						else
						{
							laneBoundaries[laneBoundaries.Length - 1].Width += occupied.Right - laneBoundaries[laneBoundaries.Length - 1].Right;
						}
					}
				}
			}
		}

		/// <summary>
		/// An existing engine is returned unchanged. A new one gets lanes from CollectLanes, which
		/// in LaneNodes mode takes lane nodes out of the diagram, and only some of the settings
		/// ArrangeCore passes: no process offset, lane offsets or minimal lane height.
		/// </summary>
		private FlowLayoutEngine CreateBraggLayout(FlowLayoutEngine oldB, Diagram diagram)
		{
			if (this.iGraph == null)
				this.iGraph = PrepareGraph(diagram,null);

			if (oldB == null)
			{
				this.LayoutCheck(diagram);
				ArrayList l = this.CollectLanes(diagram,LaneBoundaries);
				oldB = new FlowLayoutEngine();
				oldB.Lanes = l;
				FlowLayoutSettings info = new FlowLayoutSettings();
                info.HorizontalNodeDistance = this.NodeDistance;
				info.VerticalNodeDistance = this.NodeDistance;
				info.HorizontalGroupOffset = this.HorizontalGroupOffset;
				info.VerticalGroupOffset = this.VerticalGroupOffset;
				info.LaneDistance = this.LaneDistance;
				info.FlowLayoutRules = layoutRules;
				oldB.LayoutInfo = info;
                oldB.iGraph = this.iGraph;
			}
			return oldB;
		}
	
		/// <summary>
		/// Throws when the diagram's lane sources conflict with LaneType. LaneNodes conflicts with
		/// EnableLanes or stored boundaries, Grid with stored boundaries or lane nodes, and Custom
		/// with stored boundaries also conflicts with EnableLanes or lane nodes. When more than one
		/// check matches, the later one sets the message.
		/// </summary>
		private void LayoutCheck(Diagram diagram)
		{
			string missingItem = "";
			string types = ResourceStrings.GetString(8887);
			if (laneType == LaneType.LaneNodes)
			{
				if (diagram.EnableLanes)
				{
					missingItem = ResourceStrings.GetString(9202);
					types = ResourceStrings.GetString(9209);
				}
				if (laneBoundaries.Length > 0)
				{
					missingItem = ResourceStrings.GetString(8216);
					types = ResourceStrings.GetString(10054);
				}
			}
			else if (laneType == LaneType.Grid)
			{
				if (laneBoundaries.Length > 0)
				{
					missingItem = ResourceStrings.GetString(8216);
					types = ResourceStrings.GetString(10054);
				}
				if (missingItem.Length == 0)
				foreach (DiagramNode node in diagram.Nodes)
				{
					if (node.LayoutTraits.Contains(FlowLayoutTraits.LaneNode)
						&&
						(bool)node.LayoutTraits[FlowLayoutTraits.LaneNode])
					{
						missingItem = ResourceStrings.GetString(10087);
						types = ResourceStrings.GetString(10181);
						break;
					}
				}
			}

			if (laneType == LaneType.Custom && laneBoundaries.Length > 0)
			{
				if (diagram.EnableLanes)
				{
					missingItem = ResourceStrings.GetString(9202);
					types = ResourceStrings.GetString(9209);
				}

				if (missingItem.Length == 0)
				foreach (DiagramNode node in diagram.Nodes)
				{
					if (node.LayoutTraits.Contains(FlowLayoutTraits.LaneNode)
						&&
						(bool)node.LayoutTraits[FlowLayoutTraits.LaneNode])
					{
						missingItem = ResourceStrings.GetString(10087);
						types = ResourceStrings.GetString(10181);
						break;
					}
				}
			}

			// The message is built from resource text, the conflicting item and type, and the
			// current LaneType name.
			if (missingItem.Length > 0)
				throw new Exception(ResourceStrings.GetString(10228)
					+ missingItem
					+ ResourceStrings.GetString(9240)
					+ types
					+ ResourceStrings.GetString(9304)
					+ laneType.ToString());
		}

		/// <summary>
		/// Gets the name of this addin.
		/// </summary>
		public override string Name
		{
			get
			{
				return ResourceStrings.GetString(9325);
			}
		}
		
		protected override internal Size DefaultMarginValue
		{
			get
			{
				// Margin used when none is set: 10 on each side.
				return new Size(10, 10);
			}
		}

		/// <summary>
		/// Gets or sets how many graphs will be packed together in the free space of
		/// the surface (see MultipleGraphsPlacement enumeration). 
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new MultipleGraphsPlacement MultipleGraphsPlacement
		{
			get
			{
				return base.MultipleGraphsPlacement;
			}
			set
			{
				base.MultipleGraphsPlacement = value;
			}
		}

		/// <summary>
		/// Gets or sets how the function will place nodes in the layout.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		new public Anchoring Anchoring
		{
			get
			{
				return base.Anchoring;
			}
			set
			{
				base.Anchoring = value;
			}
		}

		/// <summary>
		/// Specifies whether the layout algorithm is allowed to change the swimlane dimensions.
		/// </summary>
		[Category("Settings")]
		[Description("Specifies whether the layout algorithm is allowed to change the swimlane dimensions.")]
		[DefaultValue(true)]
		public bool ChangeLaneDimensions
		{
			// Passed to the engine's TryArrange and ArrangeLanes; when false the lanes keep their
			// sizes.
			get { return changeLaneDimensions; }
			set { changeLaneDimensions = value; }
		}
				
        /// <summary>
        /// Gets or sets the distance between adjacent groups in horizontal direction.
        /// </summary>
        [Category("Settings")]
        [Description("The horizontal sub-group offset.")]
        [DefaultValue(typeof(double), "96")]
        public double HorizontalGroupOffset
        {
            get { return horizontalGroupOffset; }
            set { horizontalGroupOffset = value; }
        }

        /// <summary>
        /// Gets or sets the distance between adjacent groups in vertical direction.
        /// </summary>
        [Category("Settings")]
        [Description("The vertical sub-group offset.")]
        [DefaultValue(typeof(double), "300")]
        public double VerticalGroupOffset
        {
            get { return verticalGroupOffset; }
            set { verticalGroupOffset = value; }
        }


        /// <summary>
        /// Gets or sets the distance between adjacent groups in horizontal direction.
        /// </summary>
        [Category("Settings")]
        [Description("The horizontal sub-group offset.")]
        [DefaultValue(typeof(double), "30")]
        public double ProcessOffset
        {
            // Used only by ArrangeCore; engines built by CreateBraggLayout do not receive it.
            get { return processOffset; }
            set { processOffset = value; }
        }
				
		/// <summary>
		/// Gets or sets an integer used to initialize the layout's 
		/// random generator.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int RandomSeed
		{
			get { return randomSeed; }
			set { randomSeed = value; }
		}
				
		/// <summary>
		/// Gets or sets the node where the layout algorithm should start from. 
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public DiagramNode Root
		{
			// Only ArrangeCore reads this node, by passing it to SetGraphRoot.
			get { return root; }
			set { root = value; }
		}
		
		/// <summary>
		/// Gets or sets the minimal distance between adjacent nodes on the same layer.
		/// </summary>
		[Category("Settings")]
		[Description("The minimal distance between adjacent nodes on the same layer.")]
		[DefaultValue(typeof(double), "16")]
		public double NodeDistance
		{
			// Used as both the horizontal and the vertical node distance. Half of it also caps the
			// routing grid size in BendLinks.
			get { return nodeDistance; }
			set { nodeDistance = value; }
		}

		/// <summary>
		/// Gets or sets the rules for laying out a certain kind of nodes in a workflow or process flow diagram.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Category("Settings")]
		[Description("The rules for the layout.")]
		public FlowLayoutRules LayoutRules
		{
			get { return layoutRules; }
			set { layoutRules = value; }
		}
		
		/// <summary>
		/// Gets or sets how the function will recognize swimlanes in the current diagram.
		/// </summary>
		[Category("Settings")]
		[DefaultValue(typeof(LaneType), "LaneNodes")]
		[Description("Specifies how process diagram swimlanes are defined in the current Diagram.")]
		public LaneType LaneType
		{
			get { return laneType; }
			set { laneType = value; }
		}
		
		/// <summary>
		/// Controls whether the layout algorithm should recreate its internal graph representation.
        /// If false and a graph representation already esists, some of its properties - such as the
        /// changeLaneDimensions parameter - may not be updated even though you set them.
		/// </summary>
		[Category("Settings")]
		[DefaultValue(false)]
		[Description("Specifies whether the layout algorithm should recreate its internal graph representation for the diagram.")]
		public bool RecreateGraph
		{
			// Full arrangements from AddNode and InsertNode force this on temporarily, and
			// UpdateLanes sets it to false before bending links.
			get { return recreateGraph; }
			set { recreateGraph = value; }
		}

		/// <summary>
		/// Gets or sets the boundaries of the vertical lanes in the diagram.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Rect[] LaneBoundaries
		{
			// Passed as lane borders by the full arrangements in AddNode and InsertNode and read
			// by CreateBraggLayout; UpdateLanes and FixDocumentLaneBounds rewrite the entries.
			get { return laneBoundaries; }
			set { laneBoundaries = value; }
		}

		/// <summary>
		/// Gets or sets the minimal distance between adjacent lanes.
		/// </summary>
		[Category("Settings")]
		[Description("The minimal distance between adjacent lanes.")]
		[DefaultValue(typeof(double), "0")]
		public double LaneDistance
		{
			get
			{
				// Ignored for Grid lanes, where ArrangeCore always passes 0.
				return laneDistance;
			}
			set
			{
				laneDistance = value;
			}
		}

        private double laneOffsetX;
        /// <summary>
        /// Gets or sets the distanece between nodes and lanes' border.
        /// </summary>
        [Category("Settings")]
        [Description("The distance between nodes and lanes' border.")]
        [DefaultValue(typeof(double), "0")]
        public double LaneOffsetX
        {
            // Passed to the engine only by ArrangeCore.
            get { return laneOffsetX; }
            set { laneOffsetX = value; }
        }

        private double laneOffsetY;
        /// <summary>
        /// Gets or sets the distanece between nodes and lanes' border.
        /// </summary>
        [Category("Settings")]
        [Description("The distance between nodes and lanes' border.")]
        [DefaultValue(typeof(double), "0")]
        public double LaneOffsetY
        {
            get { return laneOffsetY; }
            set { laneOffsetY = value; }
        }
        private double subLaneOffsetY;
        /// <summary>
        /// Gets or sets the distanece between nodes and lanes' border.
        /// </summary>
        [Category("Settings")]
        [Description("The distance between nodes and lanes' border.")]
        [DefaultValue(typeof(double), "0")]
        public double SubLaneOffsetY
        {
            // Passed to the engine only by ArrangeCore; the constructor leaves it at 0.
            get { return subLaneOffsetY; }
            set { subLaneOffsetY = value; }
        }

        [Category("Settings")]
        [DefaultValue(true)]
        [Description("Specifies whether links between non-adjacent nodes should bend.")]
        public bool LinksBend
        {
            // Chooses the link shape in ArrangeCore, whether UpdateLanes calls BendLinks, and
            // whether BendLinks runs the engine's Layout pass.
            get { return linksBend; }
            set { linksBend = value; }
        }
        private bool autoRoute;
		[Category("Settings")]
		[DefaultValue(false)]
		[Description("Specifies whether longer links should be routed to avoid crossing the diagram nodes.")]
		public bool AutoRoute
		{
			// Affects only BendLinks. Without it, links that cross nodes are listed in
			// LinksToRoute but not routed.
			get { return autoRoute; }
			set { autoRoute = value; }
		}
        /// <summary>
        /// Gets a list containing the bounds of the layout lanes.
        /// </summary>
        [Category("Settings")]
        [Description("Returns a list of layout lanes.")]
        public ArrayList Lanes
        {
            get
            {
                // Returns a new list of boxed Rect copies, and an empty list before any engine
                // exists. Editing the list or its entries does not change the engine's lanes.
                ArrayList result = new ArrayList();
                if (braggLayout != null)
                {
                    foreach (Lane2 li in braggLayout.Lanes)
                    {
                        result.Add(li.Bounds);
                    }
                }
                return result;
            }
        }

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Category("Settings")]
		[Description("Gets all links, which needs additional route.")]
        public DiagramLinkCollection LinksToRoute
        {
            // Each BendLinks call replaces this collection, so a reference taken earlier keeps the
            // older contents.
            get{return linksToRoute;}
        }

		private double minLaneHigh;
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Category("Settings")]
		[Description("Gets or sets the minimal Lane's hight")]
        public double MinLaneHight
        {
            // Passed to the engine as MinLaneHight only by ArrangeCore; the constructor starts it
            // at 0.
            get { return minLaneHigh; }
            set { minLaneHigh = value; }
        }
    }
}
