using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.ComponentModel;
using System.Collections;
using System.Runtime.InteropServices;
using IxvoTran.Layout;

namespace IxvoTran.Diagramming.Layout
{
	/// <summary>
	/// Implements a flowchart, workflow and process diagrams layout algorithm.
	/// </summary>
	[ComVisible(true)]
	[Description("Implements a flowchart, workflow and process diagrams layout algorithm.")]
	public class FlowchartLayout : Layout
	{
		#region Layout Members
		/// <summary>
		/// Initializes a new instance of the <b>FlowchartLayout</b> class.
		/// </summary>
		public FlowchartLayout()
		{
		}

		/// <summary>
		/// Builds The graph.
		/// </summary>
		/// <param name="diagram">The diagram.</param>
		/// <param name="items">The items.</param>
		/// <returns>Returns the build graph as <see cref="FCGraph"/>.</returns>
		internal override FCGraph BuildGraph(Diagram diagram, IEnumerable items)
		{
			// Virtualizing diagrams need a VirtualFCGraph; both graph types pass
			// ignoreRepeatingLinks, so repeated links are set aside while the graph is built.
			VirtualizingDiagram vdiag = diagram as VirtualizingDiagram;
			if (vdiag != null)
			{
				return new VirtualFCGraph(
					vdiag, items, this.KeepGroupLayout, false, true, true, ignoreRepeatingLinks);
			}
			else
			{
				return new FCGraph(
					diagram, items, this.KeepGroupLayout, false, true, true, ignoreRepeatingLinks);
			}
		}

		/// <summary>
		/// Overloads the ArrangeCore() method.
		/// </summary>
		internal override bool ArrangeCore(Diagram diagram, IEnumerable items)
		{
			StartLayout(diagram);

			FCGraph graph = BuildGraph(diagram, items);
			IxvoTran.Layout.IGraph[] graphs = Split(graph, diagram, this.splitGraph, false);

			Dictionary<DiagramLink, bool> origDirection = new Dictionary<DiagramLink, bool>();

			foreach (FCGraph g in graphs)
			{
				foreach (ILink l in g.Links)
				{
					AbstractFCLink link = (AbstractFCLink)l;

					DiagramLink olink = link.Owner as DiagramLink;
					if (olink == null)
						continue;

					if (olink.IsReflexive())
						continue;

					// convert links to polylines for the layout
					origDirection[olink] = (olink.Shape == LinkShape.Cascading);

					olink.AutoRoute = false;
					olink.Shape = LinkShape.Polyline;
					olink.SegmentCount = 1;

					// The layout link is refreshed from the diagram link so it sees the reset
					// shape.
					link.UpdateFromSource();
				}
			}

			foreach (FCGraph g in graphs)
			{
				RegisterNodes(g);
				RegisterLinks(g);
			}

			// layout the graph
			IxvoTran.Layout.FlowchartLayout layouter = CreateLayout();
			FlowchartLayoutInfo layouInfo = CreateLayoutInfo();

			foreach (FCGraph g in graphs)
				layouter.Arrange(g, layouInfo);

			foreach (FCGraph g in graphs)
				MoveGraph(g, true);

			ArrangeMinimalArea();

			foreach (FCGraph g in graphs)
				g.Sync();

			List<AbstractFCLink> fGraphLinks = new List<AbstractFCLink>();
			foreach (FCGraph g in graphs)
			{
				foreach (ILink l in g.Links)
				{
					AbstractFCLink link = (AbstractFCLink)l;

					DiagramLink olink = link.Owner as DiagramLink;
					if (olink == null)
						continue;

					fGraphLinks.Add(link);
				}
			}

			if (ignoreRepeatingLinks)
			{
				Dictionary<AbstractFCLink, List<AbstractFCLink>> interconnectedLinksMap =
					new Dictionary<AbstractFCLink, List<AbstractFCLink>>();

				foreach (AbstractFCLink link in fGraphLinks)
				{
					List<AbstractFCLink> interconnectedLinks = new List<AbstractFCLink>();

					// Ignored links are matched by exact origin and destination. A link that runs
					// the other way between the same two nodes is not treated as a repeat.
					foreach (AbstractFCLink linkIgnored in graph.IgnoredLinks)
					{
						if (linkIgnored.Origin == link.Origin &&
							linkIgnored.Destination == link.Destination)
							interconnectedLinks.Add(linkIgnored);
					}


					interconnectedLinksMap[link] = interconnectedLinks;
				}

				// Each repeated link copies the points of the laid-out link it duplicates, offset
				// sideways so the copies lie next to the original instead of on top of it.
				foreach (AbstractFCLink link in interconnectedLinksMap.Keys)
				{
					List<AbstractFCLink> interconnectedLinks = interconnectedLinksMap[link];

					if (interconnectedLinks.Count == 0)
						continue;

					DiagramLink dLink = link.Owner as DiagramLink;
					if (dLink == null)
						continue;

					if (dLink.IgnoreLayout)
					{
						continue;
					}

					#region Init vars
					IxvoTran.Diagramming.Layout.Orientation linkFirstSegmentOrientation =
						IxvoTran.Diagramming.Layout.Orientation.Horizontal;

					IxvoTran.Diagramming.Layout.Orientation linkLastSegmentOrientation =
						IxvoTran.Diagramming.Layout.Orientation.Horizontal;

					DiagramNode originNode = dLink.Origin;
					DiagramNode destinationNode = dLink.Destination;

					Point originPoint = dLink.ControlPoints[0];
					// An end point lying on the node's left or right edge means the segment leaves
					// sideways. In this code that segment is labelled Vertical, and Horizontal is
					// the default.
					if (Math.Abs(originPoint.X - originNode.Bounds.Left) < double.Epsilon ||
						Math.Abs(originPoint.X - originNode.Bounds.Right) < double.Epsilon)
					{
						linkFirstSegmentOrientation = IxvoTran.Diagramming.Layout.Orientation.Vertical;
					}

					Point destinationPoint = dLink.ControlPoints[dLink.ControlPoints.Count - 1];
					if (Math.Abs(destinationPoint.X - destinationNode.Bounds.Left) < double.Epsilon ||
						Math.Abs(destinationPoint.X - destinationNode.Bounds.Right) < double.Epsilon)
					{
						linkLastSegmentOrientation = IxvoTran.Diagramming.Layout.Orientation.Vertical;
					}

					// compute how far from the nodes the first and the last
					// "header" segment can be moved
					//
					bool headerSegmentCanBeMoved = true;
					double headerSegmentLength = 0;
					if (linkFirstSegmentOrientation == IxvoTran.Diagramming.Layout.Orientation.Horizontal)
					{
						if (orientation == IxvoTran.Diagramming.Layout.Orientation.Vertical)
						{
							// as for vertical links
							double width1 = Math.Abs(originPoint.X - originNode.Bounds.Left);
							double width2 = Math.Abs(originPoint.X - originNode.Bounds.Right);

							headerSegmentLength = Math.Min(width1, width2);
						}
						else
						{
							// cannot move the first segment of a horizontal link
							// to separate interconnected links
							headerSegmentCanBeMoved = false;
						}
					}
					else
					{
						if (orientation == IxvoTran.Diagramming.Layout.Orientation.Horizontal)
						{
							// as for vertical links
							double width1 = Math.Abs(originPoint.Y - originNode.Bounds.Top);
							double width2 = Math.Abs(originPoint.Y - originNode.Bounds.Bottom);

							headerSegmentLength = Math.Min(width1, width2);
						}
						else
						{
							// cannot move the first segment of a horizontal link
							// to separate interconnected links
							headerSegmentCanBeMoved = false;
						}
					}

					bool footerSegmentCanBeMoved = true;
					double footerSegmentLenght = 0;
					if (linkLastSegmentOrientation == IxvoTran.Diagramming.Layout.Orientation.Horizontal)
					{
						if (orientation == IxvoTran.Diagramming.Layout.Orientation.Vertical)
						{
							// as for vertical links
							double width1 = Math.Abs(destinationPoint.X - destinationNode.Bounds.Left);
							double width2 = Math.Abs(destinationPoint.X - destinationNode.Bounds.Right);

							footerSegmentLenght = Math.Min(width1, width2);
						}
						else
						{
							// cannot move the last segment of a horizontal link
							// to separate interconnected links
							footerSegmentCanBeMoved = false;
						}
					}
					else
					{
						if (orientation == IxvoTran.Diagramming.Layout.Orientation.Horizontal)
						{
							// as for vertical links
							double width1 = Math.Abs(destinationPoint.Y - destinationNode.Bounds.Top);
							double width2 = Math.Abs(destinationPoint.Y - destinationNode.Bounds.Bottom);

							footerSegmentLenght = Math.Min(width1, width2);
						}
						else
						{
							// cannot move the last segment of a horizontal link
							// to separate interconnected links
							footerSegmentCanBeMoved = false;
						}
					}

					// compute distance between the interconnected links
					double distance = int.MaxValue;

					if (headerSegmentCanBeMoved)
						distance = Math.Min(distance, headerSegmentLength);

					if (footerSegmentCanBeMoved)
						distance = Math.Min(distance, footerSegmentLenght);

					// The room is divided among the copies on each side. For example, 5 copies
					// give (5 - 1) / 2 + 1 = 3 steps per side, so with 30 units of room each step
					// is 10.
					distance /= ((interconnectedLinks.Count - 1) / 2 + 1);
					if ((!headerSegmentCanBeMoved) && (!footerSegmentCanBeMoved))
						distance = Constants.GetPixel(diagram.MeasureUnit) * 5;

					// initialize indices of the header segment and
					// the footer segment
					// (can transform adjacent segments if found in the link)
					int firstPointToTransform = 0;
					int lastPointToTransform = dLink.ControlPoints.Count - 1;
					if (orientation == IxvoTran.Diagramming.Layout.Orientation.Vertical)
					{
						// find the first segment
						if (linkFirstSegmentOrientation == IxvoTran.Diagramming.Layout.Orientation.Vertical)
						{
							// the first segment is vertical as well
							Point firstPoint = dLink.ControlPoints[0];
							// The shifted range grows past every following point that shares the
							// end point's coordinate, so the whole run that starts at the node
							// moves together.
							++firstPointToTransform;

							for (; firstPointToTransform < dLink.ControlPoints.Count; ++firstPointToTransform)
							{
								if (Math.Abs(dLink.ControlPoints[firstPointToTransform].X - firstPoint.X) > double.Epsilon)
									break;
							}
						}

						// find the last segment
						if (linkLastSegmentOrientation == IxvoTran.Diagramming.Layout.Orientation.Vertical)
						{
							// the last segment is vertical as well
							Point lastPoint = dLink.ControlPoints[dLink.ControlPoints.Count - 1];
							--lastPointToTransform;

							// The backward scan stops at firstPointToTransform, so the shifted
							// range never runs past the start of the link.
							for (; lastPointToTransform > firstPointToTransform; --lastPointToTransform)
							{
								if (Math.Abs(dLink.ControlPoints[lastPointToTransform].X - lastPoint.X) > double.Epsilon)
									break;
							}
						}
					}
					else
					{
						// the same for horizontal links: find the first adjacent segment
						if (linkFirstSegmentOrientation == IxvoTran.Diagramming.Layout.Orientation.Horizontal)
						{
							// the first segment is horizontal as well
							Point firstPoint = dLink.ControlPoints[0];
							++firstPointToTransform;

							for (; firstPointToTransform < dLink.ControlPoints.Count; ++firstPointToTransform)
							{
								if (Math.Abs(dLink.ControlPoints[firstPointToTransform].Y - firstPoint.Y) > double.Epsilon)
									break;
							}
						}

						// find the last segment
						if (linkLastSegmentOrientation == IxvoTran.Diagramming.Layout.Orientation.Horizontal)
						{
							// the last segment is horizontal as well
							Point lastPoint = dLink.ControlPoints[dLink.ControlPoints.Count - 1];
							--lastPointToTransform;

							for (; lastPointToTransform > firstPointToTransform; --lastPointToTransform)
							{
								if (Math.Abs(dLink.ControlPoints[lastPointToTransform].Y - lastPoint.Y) > double.Epsilon)
									break;
							}
						}
					}
					#endregion

					for (int i = 0; i < interconnectedLinks.Count; ++i)
					{
						DiagramLink l = interconnectedLinks[i].Owner as DiagramLink;
						if (l == null)
							continue;

						Point[] newPoints = new Point[dLink.ControlPoints.Count];

						for (int j = 0; j < dLink.ControlPoints.Count; ++j)
						{
							Point p = dLink.ControlPoints[j];

							if (j >= firstPointToTransform && j <= lastPointToTransform)
							{
								if (orientation == IxvoTran.Diagramming.Layout.Orientation.Vertical)
									p.X += (i % 2 == 0 ? 1 : -1) * (i / 2 + 1) * distance;
								else
									p.Y += (i % 2 == 0 ? 1 : -1) * (i / 2 + 1) * distance;
							}

							newPoints[j] = p;
						}

						// Each copy receives a new list with the same number of points as the
						// laid-out link, replacing its own points.
						l.ControlPoints = new List<Point>(newPoints);
						l.UpdateFromPoints();
					}
				}
			}

			ProcessRegisteredObjects();

			EndLayout(diagram);

			return true;
		}

		/// <summary>
		/// Creates the layout object.
		/// </summary>
		private IxvoTran.Layout.FlowchartLayout CreateLayout()
		{
			IxvoTran.Layout.FlowchartLayout layouter = new IxvoTran.Layout.FlowchartLayout();

			return layouter;
		}

		/// <summary>
		/// Creates the layout information object.
		/// </summary>
		private FlowchartLayoutInfo CreateLayoutInfo()
		{
			FlowchartLayoutInfo info = new FlowchartLayoutInfo
			{
				Orientation = (IxvoTran.Layout.Orientation)this.Orientation,
				BranchPadding = this.BranchPadding,
				LinkPadding = this.LinkPadding,
				NodeDistance = this.NodeDistance
			};

			return info;
		}

		/// <summary>
		/// Overloads the Name property.
		/// </summary>
		public override string Name
		{
			get { return "Flowchart layout"; }
		}

		/// <summary>
		/// Overloads the DefaultMarginValue.
		/// </summary>
		protected internal override Size DefaultMarginValue
		{

			get
			{
				// This margin of 5 is smaller than the 10 used by the grid layout and the
				// orthogonal router.
				return new Size(5, 5);
			}
		}

		#endregion

		#region Properties
		private bool splitGraph = true;
		/// <summary>
		/// Specifies whether unconnected subgraphs should be laid out independently from each other.
		/// </summary>
		[Category("Settings")]
		[DefaultValue(true)]
		[Description("Specifies whether unconnected subgraphs should be laid out independently from each other.")]
		public bool SplitGraph
		{
			get { return splitGraph; }
			set { splitGraph = value; }
		}

		private Orientation orientation = IxvoTran.Diagramming.Layout.Orientation.Vertical;
		/// <summary>
		/// Gets or sets the orientation of the layout.
		/// </summary>
		[Category("Settings")]
		[DefaultValue(IxvoTran.Diagramming.Layout.Orientation.Vertical)]
		[Description("The orientation of the layout.")]
		public Orientation Orientation
		{
			get { return orientation; }
			set { orientation = value; }
		}

		private double branchPadding = 45;
		[Category("Settings")]
		[DefaultValue(45.0)]
		[Description("")]
		public double BranchPadding
		{
			get { return branchPadding; }
			set { branchPadding = value; }
		}

		private double linkPadding = 15;
		[Category("Settings")]
		[DefaultValue(15.0)]
		[Description("")]
		public double LinkPadding
		{
			get { return linkPadding; }
			set { linkPadding = value; }
		}

		private double nodeDistance = 75;
		[Category("Settings")]
		[DefaultValue(75.0)]
		[Description("")]
		public double NodeDistance
		{
			get { return nodeDistance; }
			set { nodeDistance = value; }
		}

		private bool ignoreRepeatingLinks = false;
		/// <summary>
		/// Specifies whether to ignore repeating links.
		/// </summary>
		[Category("Settings")]
		[DefaultValue(false)]
		[Description("Specifies whether to ignore repeating links.")]
		public bool IgnoreRepeatingLinks
		{
			get { return ignoreRepeatingLinks; }
			set { ignoreRepeatingLinks = value; }
		}
		#endregion
	}
}
