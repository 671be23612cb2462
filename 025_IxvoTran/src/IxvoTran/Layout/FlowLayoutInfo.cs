/*
 * Holds the spacing defaults and rule table for the flow layout, and adds extension methods that
 * the layout uses to read and place nodes and links. The FlowLayoutInfo properties pass values
 * through without checks. The sub-level distance getters read FlowLayoutRules and fall back to
 * fixed values when no rule is set. Node helpers keep per-run state in RuntimeData under string
 * keys such as "RunTimeBounds", "KeepGroups" and "verticalyFixed". GetLayoutBounds and
 * SetLayoutBounds let a node take up a larger layout box than its drawn Bounds, and the sub-level
 * placement reads and writes positions through that box.
 */
namespace IxvoTran.Layout
{
	using System;
	using System.Windows;
	using System.Collections;
	using System.Collections.Generic;

	/// <summary>
	/// Contains configuration parameters for the process layout algorithm.
	/// </summary>
	internal class FlowLayoutInfo
	{
		/// <summary>
		/// Has no initializer, so it is 0 until the constructor sets it to 4.
		/// </summary>
		private double _levelOffset;
		private double _horizontalGroupOffset = 25;
		private double _verticalGroupOffset = 50;
		private double _hrzntlNodeDstnce = 4;
		private double _vrtcllNodeDstnce = 4;
		/// <summary>
		/// Filled from a new FlowLayoutKeys by both the initializer and the constructor.
		/// </summary>
		private ArrayList _usedKeys = new FlowLayoutKeys().AllKeys;
		private double _minLaneHight = 0;
		/// <summary>
		/// Created only in the constructor. The SetPositiveDistances, SetNegativeDistances and
		/// sub-level distance getters dereference it, so it must not be set to null.
		/// </summary>
		private FlowLayoutRules _lRules;
		private double _laneDistance = 0;
		private double _laneOffsetX = 0;
		private double _laneOffsetY = 0;
		private double _processOffset = 30;

		/// <summary>
		/// Repeats the field initializer values, sets LevelOffset to 4 and creates an empty rule
		/// table.
		/// </summary>
		public FlowLayoutInfo()
		{
			_levelOffset = 4;
			_horizontalGroupOffset = 25;
			_verticalGroupOffset = 50;
			_hrzntlNodeDstnce = 4;
			_vrtcllNodeDstnce = 4;
			this._laneDistance = 0.0;
			_usedKeys = new FlowLayoutKeys().AllKeys;
			_processOffset = 30;
			_lRules = new FlowLayoutRules();
			_minLaneHight = 0;
			_laneOffsetX = 0;
			_laneOffsetY = 0;
		}
		
		public double MinLaneHight
		{
			get { return _minLaneHight; }
			set { _minLaneHight = value; }
		}
		
		public double ProcessOffset
		{
			get { return _processOffset; }
			set { _processOffset = value; }
		}
		
		public double LaneDistance
		{
			get { return _laneDistance; }
			set { _laneDistance = value; }
		}

		public FlowLayoutRules FlowLayoutRules
		{
			get { return _lRules; }
			set { _lRules = value; }
		}

		public ArrayList UsedKeys
		{
			get { return _usedKeys; }
			set { _usedKeys = value; }
		}
		
		public double LevelOffset
		{
			get { return _levelOffset; }
			set { _levelOffset = value; }
		}
		
		public double LaneOffsetX
		{
			get { return _laneOffsetX; }
			set { _laneOffsetX = value; }
		}
		
		public double LaneOffsetY
		{
			get { return _laneOffsetY; }
			set { _laneOffsetY = value; }
		}
		
		/// <summary>
		/// Backed by the public auto-property _subLaneOffsetY declared at the end of the class.
		/// </summary>
		public double SubLaneOffsetY
		{
			get { return _subLaneOffsetY; }
			set { _subLaneOffsetY = value; }
		}

		/// <summary>
		/// Offset between groups
		/// </summary>
		public double HorizontalGroupOffset
		{
			get { return _horizontalGroupOffset; }
			set { _horizontalGroupOffset = value; }
		}
		
		public double VerticalGroupOffset
		{
			get { return _verticalGroupOffset; }
			set { _verticalGroupOffset = value; }
		}
		
		/// <summary>
		/// Horizontal offset between nodes
		/// </summary>
		public double HorizontalNodeDistance
		{
			get { return _hrzntlNodeDstnce; }
			set { _hrzntlNodeDstnce = value; }
		}
		
		/// <summary>
		/// Vertical offset between nodes
		/// </summary>
		public double VerticalNodeDistance
		{
			get { return _vrtcllNodeDstnce; }
			set { _vrtcllNodeDstnce = value; }
		}

		/// <summary>
		/// Public auto-properties whose names look like fields. Only the Y one has a wrapper
		/// property, SubLaneOffsetY.
		/// </summary>
		public double _subLaneOffsetX { get; set; }
		public double _subLaneOffsetY { get; set; }
	}
	
	/// <summary>
	/// Extension helpers that store per-run layout state in RuntimeData and read sizing and
	/// alignment settings from Traits.
	/// </summary>
	internal static class Extension
	{
		/// <summary>
		/// Gives false when the key is absent. Otherwise it casts the stored value to bool, so a
		/// value of another type throws.
		/// </summary>
		internal static bool KeepGroups(this INode node)
		{
			return node.RuntimeData.Contains("KeepGroups") && (bool)node.RuntimeData["KeepGroups"];
		}
		
		/// <summary>
		/// Returns the box a node takes up during layout. That box can be larger than its drawn
		/// Bounds.
		/// </summary>
		internal static Rect GetLayoutBounds(this INode node)
		{
			// A box stored earlier by SetLayoutBounds takes precedence over anything the traits
			// say.
			if(node.RuntimeData.Contains("RunTimeBounds"))
			{
				return (Rect)node.RuntimeData["RunTimeBounds"];
			}
			
			// GroupLayoutSize applies only when KeepGroups is true. Otherwise, or when that trait
			// is missing, LayoutSize is used.
			Size traitsSize = Size.Empty;
			
			if(KeepGroups(node) && node.Traits.Contains(FlowLayoutTraits.GroupLayoutSize))
			{
				traitsSize = (Size)node.Traits[FlowLayoutTraits.GroupLayoutSize];
			}
			else if(node.Traits.Contains(FlowLayoutTraits.LayoutSize))
			{
				traitsSize = (Size)node.Traits[FlowLayoutTraits.LayoutSize];
			}
			
			// Each dimension is grown to at least the node's own size, keeping the node's
			// top-left. For example, Bounds (10,20,40,30) with LayoutSize 60x20 gives
			// (10,20,60,30).
			if (traitsSize != Size.Empty) {
				return new Rect (node.Bounds.X, node.Bounds.Y, Math.Max (traitsSize.Width, node.Bounds.Width), Math.Max (traitsSize.Height, node.Bounds.Height));
			}
			
			return node.Bounds;
		}
		
		/// <summary>
		/// Places a node so that its layout box equals bounds. When a size trait differs from the
		/// node's size, the box is stored and the smaller drawn Bounds are moved inside it.
		/// </summary>
		internal static void SetLayoutBounds (this INode node, Rect bounds)
		{
			Size traitsSize = Size.Empty;
			
			// When KeepGroups is true and GroupLayoutSize is missing, LayoutSize is used instead.
			if(KeepGroups(node))
			{
				if(node.Traits.Contains(FlowLayoutTraits.GroupLayoutSize))
				{
					traitsSize = (Size)node.Traits[FlowLayoutTraits.GroupLayoutSize];
				}
				else if(node.Traits.Contains(FlowLayoutTraits.LayoutSize))
				{
					traitsSize = (Size)node.Traits[FlowLayoutTraits.LayoutSize];
				}
			}
			else if(node.Traits.Contains(FlowLayoutTraits.LayoutSize))
			{
				traitsSize = (Size)node.Traits[FlowLayoutTraits.LayoutSize];
			}

			if (traitsSize != Size.Empty) {
				// When the trait size equals the drawn size, the layout box and Bounds are the
				// same, so no "RunTimeBounds" entry is written.
				if (traitsSize.Width == node.Bounds.Width && traitsSize.Height == node.Bounds.Height) {
					node.Bounds = bounds;
					return;
				}
				Size startSize = new Size (node.Bounds.Width, node.Bounds.Height);
				traitsSize = new Size (Math.Max(traitsSize.Width, startSize.Width), Math.Max(traitsSize.Height, startSize.Height));
				// Stored so that later GetLayoutBounds calls return this box rather than one
				// rebuilt from Bounds.
				node.RuntimeData["RunTimeBounds"] = bounds;
				
				Size traitsMargins = Size.Empty;

				if(KeepGroups(node) && node.Traits.Contains(FlowLayoutTraits.GroupMargins))
				{
					traitsMargins = (Size)node.Traits[FlowLayoutTraits.GroupMargins];
				}
				else if(node.Traits.Contains(FlowLayoutTraits.NodeMargins))
				{
					traitsMargins = (Size) node.Traits[FlowLayoutTraits.NodeMargins];
				}
				
				double offsetX = 0f;
				double offsetY = 0f;
				
				// With no margins trait, the node is centred in the box. With margins, its
				// top-left sits at the box top-left plus the margins, for example box (100,50)
				// with margins 5x8 gives (105,58).
				if (traitsMargins == Size.Empty) {
					Point bc = RectangleOperations.Center (bounds);
					offsetX = bc.X - (double)node.Center.X;
					offsetY = bc.Y - (double)node.Center.Y;
				} else {
					offsetX = (bounds.X + traitsMargins.Width) - (double)node.Bounds.X;
					offsetY = (bounds.Y + traitsMargins.Height) - (double)node.Bounds.Y;
				}

				// Only the position of Bounds changes here. Its width and height stay as they
				// were.
				Rect rc0 = node.Bounds;
				rc0.Offset (offsetX, offsetY);
				node.Bounds = rc0;
			} else {
				node.Bounds = bounds;
			}

		}

		/// <summary>
		/// Returns the alignment point in absolute coordinates. By default that is the centre of
		/// the layout box.
		/// </summary>
		internal static Point GetLayoutCenter(this INode node)
		{
			Point alignmentPoint = GetAlignmentPoint (node);
			Rect layoutBnds = GetLayoutBounds (node);
			return new Point (layoutBnds.Left + alignmentPoint.X, layoutBnds.Top + alignmentPoint.Y);
		}
		
		/// <summary>
		/// The returned point is relative to the layout box's top-left. Without a trait it is half
		/// the box size, for example (30,15) for a 60x30 box.
		/// </summary>
		internal static Point GetAlignmentPoint(this INode node)
		{
			Rect layoutBnds = node.GetLayoutBounds();	
			Nullable<Point> aPoint = new Nullable<Point>();
			
			if (node.KeepGroups() && node.Traits.Contains (FlowLayoutTraits.GroupAlignmentPoint)) {
				aPoint = (Point)node.Traits [FlowLayoutTraits.GroupAlignmentPoint];
			} else if (node.Traits.Contains (FlowLayoutTraits.AlignmentPoint)) {
				aPoint = (Point)node.Traits [FlowLayoutTraits.AlignmentPoint];
			}
			
			// A Point trait of (0,0) still counts as set here, because only a missing value
			// reaches the midpoint fallback.
			if (aPoint != null)
				return (Point)aPoint;
			else
				return new Point (layoutBnds.Width / 2, layoutBnds.Height / 2);
		}
		
		/// <summary>
		/// Moves node so that its left edge is at X and its alignment point sits above (predecessor
		/// &lt; 0) or below the previous-level node. The gap is predecessor times dfltDstnc from
		/// that node's centre, but never closer than minDistnc between edges.
		/// </summary>
		internal static void SetSublevelBounds(this INode node, INode prvLevelNode, double X, double dfltDstnc, double minDistnc, int predecessor)
		{
			Point alignmentPoint = GetAlignmentPoint(node);
			Rect layoutBnds = GetLayoutBounds(node);
			Point layoutCenter = GetLayoutCenter(node);
			Point prvLevelCenter = GetLayoutCenter(prvLevelNode);
			Rect prvLevelBnds = GetLayoutBounds(prvLevelNode);
			
			// The default target Y. With a previous centre of 100, predecessor 1 and dfltDstnc 50,
			// this is 150.
			double d = prvLevelCenter.Y + predecessor * dfltDstnc;
			double num1 = double.MinValue;
			
			// For negative predecessors, the part of the node below its alignment point (height
			// minus alignment Y) is subtracted, so the node's bottom stays at least minDistnc
			// above the previous top.
			if (predecessor < 0)
			{
				num1 = Math.Min(prvLevelBnds.Top - (double) minDistnc - ((layoutBnds.Bottom - alignmentPoint.Y) - (double) layoutBnds.Top), d);
			}
			else
			{
				// For zero or positive predecessors, the node's top stays at least minDistnc below
				// the previous bottom. With a previous bottom of 120, minDistnc 10 and alignment Y
				// 20, the target is max(150, 150) = 150.
				num1 = Math.Max(prvLevelBnds.Bottom + (double) minDistnc + alignmentPoint.Y, d);
			}
			
			// Converts the target centre Y into a shift. If the node's layout centre is at Y 40
			// and the target is 150, it moves down by 110.
			double num2 = num1 - (double) layoutCenter.Y;
			double num5 = X - layoutBnds.X;
			layoutBnds.Offset(num5, num2);
			SetLayoutBounds(node, layoutBnds);
		}
		
		/// <summary>
		/// Same placement as the overload above, but the edge limits come from prvLevelRect. The
		/// default distance is still measured from prvLevelNode's layout centre.
		/// </summary>
		internal static void SetSublevelBounds(this INode node, Rect prvLevelRect, INode prvLevelNode, double X, double dfltDstnc, double minDistnc, int predecessor)
		{
			Point alignmentPoint = GetAlignmentPoint(node);
			Rect layoutBnds = GetLayoutBounds(node);
			Point layoutCenter = GetLayoutCenter(node);
			Point prvLevelCenter = GetLayoutCenter(prvLevelNode);
			Rect prvLevelBnds = prvLevelRect;
			
			double d = prvLevelCenter.Y + predecessor * dfltDstnc;
			double num1 = double.MinValue;
			
			if (predecessor < 0)
			{
				num1 = Math.Min(prvLevelBnds.Top - (double) minDistnc - ((layoutBnds.Bottom - alignmentPoint.Y) - (double) layoutBnds.Top), d);
			}
			else
			{
				num1 = Math.Max(prvLevelBnds.Bottom + (double) minDistnc + alignmentPoint.Y, d);
			}
			
			double num2 = num1 - (double) layoutCenter.Y;
			double num5 = X - layoutBnds.X;
			layoutBnds.Offset(num5, num2);
			SetLayoutBounds(node, layoutBnds);
		}
		
		/// <summary>
		/// Stores the rules that the GetSubLevelNegative getters read. The Positive variant below
		/// does the same for the other direction.
		/// </summary>
		internal static void SetNegativeDistances(this FlowLayoutInfo fi, double minDistance, double dfltDistance)
		{
			fi.FlowLayoutRules.AddLayoutRule(FlowLayoutTraits.SubLevelNegativeMinDistance, minDistance);
			fi.FlowLayoutRules.AddLayoutRule(FlowLayoutTraits.SubLevelNegativeDefaultDistance, dfltDistance);
		}
		
		internal static void SetPositiveDistances(this FlowLayoutInfo fi, double minDistance, double dfltDistance)
		{
			fi.FlowLayoutRules.AddLayoutRule(FlowLayoutTraits.SubLevelPositiveMinDistance, minDistance);
			fi.FlowLayoutRules.AddLayoutRule(FlowLayoutTraits.SubLevelPositiveDefaultDistance, dfltDistance);
		}
		
		internal static double GetSubLevelPositiveMinDistance(this FlowLayoutInfo fi)
		{
			object value;
			if(fi.FlowLayoutRules.GetLayoutRule(FlowLayoutTraits.SubLevelPositiveMinDistance, out value))
			{
				return (double)value;
			}
			return 0.0;
		}
		
		/// <summary>
		/// Falls back to VerticalGroupOffset, which is 50 by default, when no rule is stored. The
		/// min-distance getters fall back to 0.
		/// </summary>
		internal static double GetSubLevelPositiveDfltDistance(this FlowLayoutInfo fi)
		{
			object value;
			
			if(fi.FlowLayoutRules.GetLayoutRule(FlowLayoutTraits.SubLevelPositiveDefaultDistance, out value))
			{
				return (double)value;
			}
			
			return fi.VerticalGroupOffset;
		}
		
		internal static double GetSubLevelNegativeMinDistance(this FlowLayoutInfo fi)
		{
			object value;
			if(fi.FlowLayoutRules.GetLayoutRule(FlowLayoutTraits.SubLevelNegativeMinDistance, out value))
			{
				return (double)value;
			}
			return 0.0;
		}
		
		internal static double GetSubLevelNegativeDfltDistance(this FlowLayoutInfo fi)
		{
			object value;
			if(fi.FlowLayoutRules.GetLayoutRule(FlowLayoutTraits.SubLevelNegativeDefaultDistance, out value))
			{
				return (double)value;
			}
			return fi.VerticalGroupOffset;
		}
		
		internal static bool IsConnectToPrvsLevel(this INode node)
		{
			return (node.RuntimeData.Contains("IsConnectToPrvsLevel")) && (bool) node.RuntimeData["IsConnectToPrvsLevel"];
		}
			
		internal static void SetIsConnectToPrvsLevel(this INode node, bool isConnected)
		{
			node.RuntimeData["IsConnectToPrvsLevel"] = isConnected;
		}
		
		/// <summary>
		/// Returns null when nothing has been stored, so callers must check for null.
		/// </summary>
		internal static ArrayList GetConnectToPrvsLevel(this INode node)
		{
			if(node.RuntimeData.Contains("connectToPrvsLevel"))
			{
				return (ArrayList)node.RuntimeData["connectToPrvsLevel"];
			}
			return null;
		}
				
		internal static void SetConnectToPrvsLevel(this INode node, ArrayList connectedNodes)
		{
			node.RuntimeData["connectToPrvsLevel"] = connectedNodes;
		}
		
		/// <summary>
		/// Lanes have no separate layout box, so these two read and write Bounds directly.
		/// </summary>
		internal static Rect GetLayoutBounds(this Lane lane)
		{
			return lane.Bounds;
		}
		
		internal static void SetLayoutBounds(this Lane lane, Rect bounds)
		{
			lane.Bounds = bounds;
		}
		
		internal static bool GetVerticalyFixed(this INode node)
		{
			return node.RuntimeData.Contains("verticalyFixed") && (bool) node.RuntimeData["verticalyFixed"];
		}
		
		internal static  void SetVerticalyFixed(this INode node, bool value)
		{
			node.RuntimeData["verticalyFixed"] = value;
		}
		
		/// <summary>
		/// Uses the same "verticalyFixed" key on the wrapped INode, so both overloads see the same
		/// flag.
		/// </summary>
		internal static bool GetVerticalyFixed(this GraphNode node)
		{
			return node.Node.RuntimeData.Contains("verticalyFixed") && (bool) node.Node.RuntimeData["verticalyFixed"];
		}
		
		internal static  void SetVerticalyFixed(this GraphNode node, bool value)
		{
			node.Node.RuntimeData["verticalyFixed"] = value;
		}
		
		/// <summary>
		/// Builds a new list with the in-links first and the out-links after them.
		/// </summary>
		internal static List<GraphLink> GetLayoutLinks (this GraphNode node)
		{
			List<GraphLink> layoutLinks = new List<GraphLink> (node.InLinks);
			layoutLinks.AddRange (node.OutLinks);
			return layoutLinks;
		}
		
		/// <summary>
		/// Appends the out-links to the collection returned by node.InLinks and returns that
		/// collection.
		/// </summary>
		internal static LinkCollection GetLayoutLinks(this INode node)
		{
			LinkCollection layoutLinks = node.InLinks;
			layoutLinks.AddRange(node.OutLinks);
			return layoutLinks;
		}
		
		/// <summary>
		/// True only when the VerticalLink trait is present and true.
		/// </summary>
		internal static bool IsVerticalLink(this ILink link)
		{
			return link.Traits.Contains(FlowLayoutTraits.VerticalLink) && (bool)link.Traits[FlowLayoutTraits.VerticalLink];
		}
				
		internal static INodeInfoArray GetInfoArray(this INode node)
		{
			if(node.RuntimeData.Contains("INodeInfoArray"))
			{
				return (INodeInfoArray)node.RuntimeData["INodeInfoArray"];
			}
			return null;
		}
				
		internal static void SetInfoArray(this INode node, INodeInfoArray inIa)
		{
			node.RuntimeData["INodeInfoArray"] = inIa;
		}
		
		/// <summary>
		/// The default is true. A link stays straight only when the BendVerticalLink trait is
		/// present and false.
		/// </summary>
		internal static bool ToBendVerticalLink(this ILink link)
		{
			return 	!link.Traits.Contains(FlowLayoutTraits.BendVerticalLink) || (bool)link.Traits[FlowLayoutTraits.BendVerticalLink];
		}
		
		/// <summary>
		/// Built from the first and last points only, so Points must contain at least one point.
		/// </summary>
		internal static Rect GetLayoutBounds(this ILink link)
		{
			return IxvoTran.Layout.RectangleOperations.Segment(link.Points[0],link.Points[(link.Points.Count - 1)]);
		}
				
		/// <summary>
		/// Maps each vertical out-link's destination to its link. A later link to the same
		/// destination replaces the earlier one.
		/// </summary>
		internal static Dictionary<INode, ILink> GetVerticalyFixedNodes(this INode node, out List<ILink> straightVerticalLinks_ls)
		{
			straightVerticalLinks_ls = new List<ILink>();
			Dictionary<INode, ILink> destination_dic = new Dictionary<INode, ILink>();
			
			foreach(ILink link in node.OutLinks)
			{
				if(link.IsVerticalLink())
				{
					destination_dic[link.Destination] = link;
				}
				// This check is separate from the vertical check above, so any out-link whose
				// BendVerticalLink trait is false goes into the list.
				if(!link.ToBendVerticalLink())
				{
					straightVerticalLinks_ls.Add(link);
				}
			}
			return destination_dic;
		}
		
		/// <summary>
		/// Returns null when no "main_group" entry has been stored.
		/// </summary>
		internal static Group GetGroup (this INode node) {
			if (node.RuntimeData.Contains ("main_group")) {
				return (Group)node.RuntimeData ["main_group"];
			} else {
				return null;
			}
		}
		
		/// <summary>
		/// A DestinationAlignmentPoint trait on the link takes the place of the destination node's
		/// own point. Either point is relative and is added to the destination's layout-box
		/// top-left.
		/// </summary>
		internal static Point GetDestinationAlignmentPoint(this ILink link)
		{
			Point alignmentPoint;
			
			if(!link.Traits.Contains(FlowLayoutTraits.DestinationAlignmentPoint))
			{
				alignmentPoint = link.Destination.GetAlignmentPoint();
			}
			else
			{
				alignmentPoint = (Point)link.Traits[FlowLayoutTraits.DestinationAlignmentPoint];
			}
			
			Rect destinationBnds = link.Destination.GetLayoutBounds();
			return new Point(destinationBnds.Left + alignmentPoint.X, destinationBnds.Top + alignmentPoint.Y);
		}
		
		/// <summary>
		/// Works like GetDestinationAlignmentPoint, but uses the link's Origin and the
		/// OriginAlignmentPoint trait.
		/// </summary>
		internal static Point GetOriginnAlignmentPoint(this ILink link)
		{
			Point alignmentPoint;
			
			if(!link.Traits.Contains(FlowLayoutTraits.OriginAlignmentPoint))
			{
				alignmentPoint = link.Origin.GetAlignmentPoint();
			}
			else
			{
				alignmentPoint = (Point)link.Traits[FlowLayoutTraits.OriginAlignmentPoint];
			}
			
			Rect oririnBnds = link.Origin.GetLayoutBounds();
			return new Point(oririnBnds.Left + alignmentPoint.X, oririnBnds.Top + alignmentPoint.Y);
		}
	}
}
