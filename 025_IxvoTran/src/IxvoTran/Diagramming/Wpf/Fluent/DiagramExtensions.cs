using IxvoTran.Diagramming.Wpf.Layout;

using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Input;
using System.Windows.Media.Effects;

namespace IxvoTran.Diagramming.Wpf.Fluent
{
	/// <summary>
	/// Provides a fluent-style API for setting Diagram properties.
	/// </summary>
	public static class DiagramExtensions
	{
		/// <summary>
		/// Gets or sets whether to use lanes when drawing links.
		/// </summary>
		public static Diagram EnableLanes(this Diagram diagram, bool value)
		{
			// Every method in this class assigns one Diagram property and returns the same
			// diagram, so settings can be chained.
			diagram.EnableLanes = value;
			return diagram;
		}

		/// <summary>
		/// Gets or sets the active diagram item.
		/// </summary>
		public static Diagram ActiveItem(this Diagram diagram, DiagramItem value)
		{
			// The item is assigned directly; this method checks neither null nor whether the item
			// belongs to this diagram.
			diagram.ActiveItem = value;
			return diagram;
		}

		/// <summary>
		/// Gets or sets whether the diagram has been modified since
		/// the last time it was loaded or saved.
		/// </summary>
		public static Diagram Dirty(this Diagram diagram, bool value)
		{
			// Setting false marks the diagram as unmodified.
			diagram.Dirty = value;
			return diagram;
		}

		/// <summary>
		/// Gets or sets data associated with this diagram.
		/// </summary>
		public static Diagram Tag(this Diagram diagram, object value)
		{
			diagram.Tag = value;
			return diagram;
		}

		/// <summary>
		/// Determines whether links are checked if they are connected at both ends.
		/// </summary>
		public static Diagram ValidityChecks(this Diagram diagram, bool value)
		{
			diagram.ValidityChecks = value;
			return diagram;
		}

		/// <summary>
		/// Gets or sets the units used to measure diagram content.
		/// </summary>
		public static Diagram MeasureUnit(this Diagram diagram, GraphicsUnit value)
		{
			diagram.MeasureUnit = value;
			return diagram;
		}

		/// <summary>
		/// Determines whether groups and their contents will be ordered
		/// before drawing, so that groups are below their items.
		/// </summary>
		/// <remarks>
		/// Note that the default value of this property is <b>true</b>. If your diagram contains
		/// groups that overlap with their items, you'll need to sort the groups in order
		/// to make hit tests work properly. Otherwise a group can be accidentally be selected
		/// when a node from the group is visually above it. If your diagram doesn't contain
		/// groups with items, you might want to switch off this property to improve rendering
		/// speed.
		/// </remarks>
		public static Diagram SortGroupsByZ(this Diagram diagram, bool value)
		{
			// The default is true; turning it off speeds up drawing but can make a group win hit
			// tests over its own nodes.
			diagram.SortGroupsByZ = value;
			return diagram;
		}

		/// <summary>
		/// Gets or sets the size of adjustment handles in pixels.
		/// </summary>
		public static Diagram AdjustmentHandlesSize(this Diagram diagram, double value)
		{
			diagram.AdjustmentHandlesSize = value;
			return diagram;
		}

		/// <summary>
		/// Gets or sets whether selected items should be drawn on top of
		/// all other diagram elements.
		/// </summary>
		public static Diagram SelectionOnTop(this Diagram diagram, bool value)
		{
			diagram.SelectionOnTop = value;
			return diagram;
		}

		/// <summary>
		/// Determines whether anchor points are drawn under the mouse pointer
		/// when the mouse interaction mode is set to e.g. Drawing.
		/// </summary>
		public static Diagram ShowAnchors(this Diagram diagram, ShowAnchors value)
		{
			diagram.ShowAnchors = value;
			return diagram;
		}

		/// <summary>
		/// Gets or sets the brush used to paint the diagram background.
		/// </summary>
		/// <remarks>
		/// If you want the diagram background to be transparent, set this property to null 
		/// or Brushes.Transparent.
		/// </remarks>
		public static Diagram BackBrush(this Diagram diagram, Brush value)
		{
			// Null or Brushes.Transparent leaves the diagram background transparent.
			diagram.BackBrush = value;
			return diagram;
		}

		/// <summary>
		/// Gets or sets the brush used to paint the diagram background.
		/// </summary>
		/// <remarks>
		/// If you want the diagram background to be transparent, set this property to null 
		/// or Brushes.Transparent.
		/// </remarks>
		public static Diagram BackBrush(this Diagram diagram, Color color)
		{
			// Builds a new SolidColorBrush from the colour on each call.
			diagram.BackBrush = new SolidColorBrush(color);
			return diagram;
		}

		/// <summary>
		/// Gets or sets the brush used to paint the diagram background.
		/// </summary>
		/// <remarks>
		/// If you want the diagram background to be transparent, set this property to null 
		/// or Brushes.Transparent.
		/// </remarks>
		public static Diagram BackBrush(this Diagram diagram, Color color1, Color color2, float angle)
		{
			// The angle is in degrees for LinearGradientBrush; 0 blends color1 on the left into
			// color2 on the right.
			diagram.BackBrush = new LinearGradientBrush(color1, color2, angle);
			return diagram;
		}

		/// <summary>
		/// Gets or sets the location of the expand button of nodes with incoming links.
		/// </summary>
		public static Diagram ExpandButtonPosition(this Diagram diagram, ExpandButtonPosition value)
		{
			diagram.ExpandButtonPosition = value;
			return diagram;
		}

		/// <summary>
		/// Gets or sets link crossing type.
		/// </summary>
		/// <remarks>
		/// This property affects how links crossings are visualized.
		/// For best results set the property to <b>ArcCrossings</b>.
		/// </remarks>
		public static Diagram LinkCrossings(this Diagram diagram, LinkCrossings value)
		{
			// ArcCrossings gives the best visual result; CrossingRadius sets the arc size.
			diagram.LinkCrossings = value;
			return diagram;
		}

		/// <summary>
		/// Gets or sets the diameter of link crossing arcs.
		/// </summary>
		public static Diagram CrossingRadius(this Diagram diagram, double value)
		{
			diagram.CrossingRadius = value;
			return diagram;
		}

		/// <summary>
		/// Gets or sets the default corner smoothing factor for rectangular nodes.
		/// </summary>
		public static Diagram RoundRectFactor(this Diagram diagram, double value)
		{
			diagram.RoundRectFactor = value;
			return diagram;
		}

		/// <summary>
		/// Determines whether adjustment and link handles are automatically hidden.
		/// </summary>
		public static Diagram ShowHandlesOnDrag(this Diagram diagram, bool value)
		{
			diagram.ShowHandlesOnDrag = value;
			return diagram;
		}

		/// <summary>
		/// Gets or sets whether links are rounded when they are composed of more than 2 segments.
		/// </summary>
		/// <remarks>
		/// Note that this property does not affect B-Spline links.
		/// </remarks>
		public static Diagram RoundedLinks(this Diagram diagram, bool value)
		{
			// Has no effect on B-Spline links; corner size comes from RoundedLinksRadius.
			diagram.RoundedLinks = value;
			return diagram;
		}

		/// <summary>
		/// Gets or sets the radius of round corners formed by links.
		/// </summary>
		public static Diagram RoundedLinksRadius(this Diagram diagram, double value)
		{
			diagram.RoundedLinksRadius = value;
			return diagram;
		}

		/// <summary>
		/// Gets or sets the background image.
		/// </summary>
		/// <remarks>
		/// Note that the image must be frozen if you work in a multi-threaded environment.
		/// </remarks>
		public static Diagram BackgroundImage(this Diagram diagram, ImageSource value)
		{
			// The image is stored as given; it must be frozen before use from other threads.
			diagram.BackgroundImage = value;
			return diagram;
		}

		/// <summary>
		/// Gets or sets the background image alignment.
		/// </summary>
		public static Diagram BackgroundImageAlign(this Diagram diagram, ImageAlign value)
		{
			diagram.BackgroundImageAlign = value;
			return diagram;
		}

		/// <summary>
		/// Determines whether adjustment and link handles are shown when 
		/// the mouse interaction mode is disabled (e.g. when in drawing mode).
		/// </summary>
		public static Diagram ShowDisabledHandles(this Diagram diagram, bool value)
		{
			diagram.ShowDisabledHandles = value;
			return diagram;
		}

		/// <summary>
		/// Determines whether an item is automatically selected once it has been added 
		/// with a drawing tool.
		/// </summary>
		public static Diagram SelectAfterCreate(this Diagram diagram, bool value)
		{
			diagram.SelectAfterCreate = value;
			return diagram;
		}

		/// <summary>
		/// Determines which part of a newly created item can fall outside the diagram bounds.
		/// </summary>
		public static Diagram RestrictItemsToBounds(this Diagram diagram, RestrictToBounds value)
		{
			diagram.RestrictItemsToBounds = value;
			return diagram;
		}

		/// <summary>
		/// Determines what order to use when doing a hit test.
		/// </summary>
		public static Diagram HitTestPriority(this Diagram diagram, HitTestPriority value)
		{
			diagram.HitTestPriority = value;
			return diagram;
		}

		/// <summary>
		/// Determines whether nodes with incoming links are expanded automatically.
		/// </summary>
		public static Diagram ExpandOnIncoming(this Diagram diagram, bool value)
		{
			diagram.ExpandOnIncoming = value;
			return diagram;
		}

		/// <summary>
		/// Determines whether expanding a node by the user expands
		/// all nodes upward in the hierarchy.
		/// </summary>
		public static Diagram RecursiveExpand(this Diagram diagram, bool value)
		{
			diagram.RecursiveExpand = value;
			return diagram;
		}

		/// <summary>
		/// Determines whether the new drawn link gets a new destination,
		/// after its current destination accepts one incoming link at least.
		/// </summary>
		public static Diagram AllowLinksRepeat(this Diagram diagram, bool value)
		{
			diagram.AllowLinksRepeat = value;
			return diagram;
		}

		/// <summary>
		/// Determines whether the links will "snap" to visible anchor points on their destinations/origins.
		/// </summary>
		public static Diagram SnapToAnchor(this Diagram diagram, SnapToAnchor value)
		{
			diagram.SnapToAnchor = value;
			return diagram;
		}
		
		/// <summary>
		/// Determines whether the user can draw links which origin are not connected.
		/// </summary>
		/// <remarks><para>Note that if the link is disconnected from a node at its origin, it's destination will remain in place 
		/// and the link can be only moved by one of its ends.</para></remarks>
		public static Diagram AllowUnconnectedLinks(this Diagram diagram, bool value)
		{
			diagram.AllowUnconnectedLinks = value;
			return diagram;
		}
		
		/// <summary>
		/// Determines whether the user can draw links in "free" space - either origin and/or destination will not be connected to diagram node.
		/// </summary>
		/// <remarks><para>Note that this behavior can been set individually for links origin and destination.</para></remarks>
		public static Diagram AllowUnanchoredLinks(this Diagram diagram, bool value)
		{
			diagram.AllowUnanchoredLinks = value;
			return diagram;
		}
		
		/// <summary>
		/// Gets or sets the minimum size of a new node that can be created with the mouse.
		/// </summary>
		public static Diagram MinimumNodeSize(this Diagram diagram, Size value)
		{
			// Applies only to nodes drawn with the mouse.
			diagram.MinimumNodeSize = value;
			return diagram;
		}

		/// <summary>
		/// Determines whether nodes are resized by the user when doing mouse interactions,
		/// when pasting from clipboard and so forth.
		/// </summary>
		public static Diagram AutoResize(this Diagram diagram, AutoResize value)
		{
			diagram.AutoResize = value;
			return diagram;
		}

		/// <summary>
		/// Determines whether link end points are independent.
		/// </summary>
		public static Diagram LinkEndsMovable(this Diagram diagram, bool value)
		{
			diagram.LinkEndsMovable = value;
			return diagram;
		}

		/// <summary>
		/// Determines whether links can be split in two when an attempt is made 
		/// to create a link between already linked nodes.
		/// </summary>
		public static Diagram AllowSplitLinks(this Diagram diagram, bool value)
		{
			diagram.AllowSplitLinks = value;
			return diagram;
		}

		/// <summary>
		/// Determines whether links may start and end on the same node.
		/// </summary>
		public static Diagram AllowSelfLoops(this Diagram diagram, bool value)
		{
			diagram.AllowSelfLoops = value;
			return diagram;
		}

		/// <summary>
		/// Determines whether links are recalculated whenever a node is moved.
		/// </summary>
		public static Diagram RouteLinks(this Diagram diagram, bool value)
		{
			diagram.RouteLinks = value;
			return diagram;
		}

		/// <summary>
		/// Gets or sets the router object responsible for automatic link routing.
		/// </summary>
		public static Diagram LinkRouter(this Diagram diagram, ILinkRouter value)
		{
			// The router is stored directly, and RouteLinks decides whether it runs when nodes
			// move.
			diagram.LinkRouter = value;
			return diagram;
		}

		/// <summary>
		/// Gets or sets the behavior of expanding and contracting buttons of nodes
		/// with outgoing links.
		/// </summary>
		public static Diagram ExpandButtonAction(this Diagram diagram, ExpandButtonAction value)
		{
			diagram.ExpandButtonAction = value;
			return diagram;
		}

		/// <summary>
		/// Gets or sets the tooltip shown for the diagram.
		/// </summary>
		public static Diagram ToolTip(this Diagram diagram, string value)
		{
			diagram.ToolTip = value;
			return diagram;
		}

		/// <summary>
		/// Determines how close the top and the bottom link are required to be
		/// in order to merge them.
		/// </summary>
		public static Diagram MergeThreshold(this Diagram diagram, double value)
		{
			diagram.MergeThreshold = value;
			return diagram;
		}

		/// <summary>
		/// Gets or sets whether to snap newly created node at background grid lines.
		/// </summary>
		public static Diagram AlignToGrid(this Diagram diagram, bool value)
		{
			diagram.AlignToGrid = value;
			return diagram;
		}

		/// <summary>
		/// Gets or sets whether the background grid lines are visible.
		/// </summary>
		public static Diagram ShowGrid(this Diagram diagram, bool value)
		{
			diagram.ShowGrid = value;
			return diagram;
		}

		/// <summary>
		/// Gets or sets the pen used to paint background grid lines.
		/// </summary>
		public static Diagram GridPen(this Diagram diagram, Pen value)
		{
			diagram.GridPen = value;
			return diagram;
		}

		/// <summary>
		/// Gets or sets the distance between vertical grid lines.
		/// </summary>
		public static Diagram GridSizeX(this Diagram diagram, double value)
		{
			diagram.GridSizeX = value;
			return diagram;
		}

		/// <summary>
		/// Gets or sets the distance between horizontal grid lines.
		/// </summary>
		public static Diagram GridSizeY(this Diagram diagram, double value)
		{
			diagram.GridSizeY = value;
			return diagram;
		}

		/// <summary>
		/// Gets or sets horizontal offset of background grid.
		/// </summary>
		public static Diagram GridOffsetX(this Diagram diagram, double value)
		{
			diagram.GridOffsetX = value;
			return diagram;
		}

		/// <summary>
		/// Gets or sets vertical offset of background grid.
		/// </summary>
		public static Diagram GridOffsetY(this Diagram diagram, double value)
		{
			diagram.GridOffsetY = value;
			return diagram;
		}

		/// <summary>
		/// Gets or sets whether to use lines or dots to draw the grid.
		/// </summary>
		public static Diagram GridStyle(this Diagram diagram, GridStyle value)
		{
			diagram.GridStyle = value;
			return diagram;
		}

		/// <summary>
		/// Gets or sets diagram bounds. Node coordinates are restricted to the bounds,
		/// if inside, layout diagram, and links are never drawn outside the bounds.
		/// </summary>
		public static Diagram Bounds(this Diagram diagram, Rect value)
		{
			diagram.Bounds = value;
			return diagram;
		}

		/// <summary>
		/// Determines rotation step in counterclockwise direction passed to RotateItems and RotateItem methods.
		/// </summary>
		public static Diagram RotationStep(this Diagram diagram, int value)
		{
			// Rotation by this step is counterclockwise.
			diagram.RotationStep = value;
			return diagram;
		}

		/// <summary>
		/// Determines how close the mouse pointer should be to an item in order to
		/// be considered inside the item.
		/// </summary>
		public static Diagram LinkHitDistance(this Diagram diagram, double value)
		{
			diagram.LinkHitDistance = value;
			return diagram;
		}

		/// <summary>
		/// Gets or sets the Brush object used to the highlight row under mouse.
		/// </summary>
		public static Diagram RowHighlightBrush(this Diagram diagram, Brush value)
		{
			diagram.RowHighlightBrush = value;
			return diagram;
		}

		/// <summary>
		/// Gets or sets the Brush object used to the highlight row under mouse.
		/// </summary>
		public static Diagram RowHighlightBrush(this Diagram diagram, Color color)
		{
			// Wraps the colour in a new SolidColorBrush.
			diagram.RowHighlightBrush = new SolidColorBrush(color);
			return diagram;
		}

		/// <summary>
		/// Gets or sets the Brush object used to the highlight row under mouse.
		/// </summary>
		public static Diagram RowHighlightBrush(this Diagram diagram, 
			Color color1, Color color2, float angle)
		{
			// The angle is in degrees, e.g. 0 gives a left-to-right gradient.
			diagram.RowHighlightBrush = new LinearGradientBrush(color1, color2, angle);
			return diagram;
		}

		/// <summary>
		/// Determines whether rows of selected table are highlighted when
		/// their caption is under mouse.
		/// </summary>
		public static Diagram AutoHighlightRows(this Diagram diagram, bool value)
		{
			diagram.AutoHighlightRows = value;
			return diagram;
		}

		/// <summary>
		/// Gets or sets the style of the adjustment handles of adapter items.
		/// </summary>
		public static Diagram AdapterHandlesStyle(this Diagram diagram, HandlesStyle value)
		{
			diagram.AdapterHandlesStyle = value;
			return diagram;
		}

		/// <summary>
		/// Gets or sets the current type of diagram controls.
		/// </summary>
		public static Diagram DefaultControlType(this Diagram diagram, System.Type value)
		{
			// Takes a System.Type; this method does not check that the type is a valid control
			// type.
			diagram.DefaultControlType = value;
			return diagram;
		}

		/// <summary>
		/// Gets or sets value that defines behavior of the mouse pointer when
		/// interacting with diagram controls.
		/// </summary>
		public static Diagram ControlMouseAction(this Diagram diagram, ControlMouseAction value)
		{
			diagram.ControlMouseAction = value;
			return diagram;
		}

		/// <summary>
		/// Determines how the diagram items are visualized while they are moved.
		/// </summary>
		public static Diagram ModificationEffect(this Diagram diagram, ModificationEffect value)
		{
			diagram.ModificationEffect = value;
			return diagram;
		}

		/// <summary>
		/// Gets or sets whether the user can change size of multiple selected 
		/// nodes by dragging the adjustment handles.
		/// </summary>
		public static Diagram AllowMultipleResize(this Diagram diagram, bool value)
		{
			diagram.AllowMultipleResize = value;
			return diagram;
		}

		/// <summary>
		/// Gets or sets the default cursor.
		/// </summary>
		public static Diagram PointerCursor(this Diagram diagram, Cursor value)
		{
			diagram.PointerCursor = value;
			return diagram;
		}

		/// <summary>
		/// Gets or sets the cursor used when an interactive operation
		/// is not allowed w.r.t. AllowXxx properties.
		/// </summary>
		public static Diagram DisallowCursor(this Diagram diagram, Cursor value)
		{
			diagram.DisallowCursor = value;
			return diagram;
		}

		/// <summary>
		/// Gets or sets the cursor used when moving items.
		/// </summary>
		public static Diagram MoveCursor(this Diagram diagram, Cursor value)
		{
			diagram.MoveCursor = value;
			return diagram;
		}

		/// <summary>
		/// Gets or sets the cursor used when drawing links.
		/// </summary>
		public static Diagram DrawLinkCursor(this Diagram diagram, Cursor value)
		{
			diagram.DrawLinkCursor = value;
			return diagram;
		}

		/// <summary>
		/// Gets or sets the cursor used when a link can be created.
		/// </summary>
		public static Diagram AllowLinkCursor(this Diagram diagram, Cursor value)
		{
			diagram.AllowLinkCursor = value;
			return diagram;
		}

		/// <summary>
		/// Gets or sets the cursor used when a link cannot be created.
		/// </summary>
		public static Diagram DisallowLinkCursor(this Diagram diagram, Cursor value)
		{
			diagram.DisallowLinkCursor = value;
			return diagram;
		}

		/// <summary>
		/// Gets or sets the cursor used to resize items horizontally.
		/// </summary>
		public static Diagram HorizontalResizeCursor(this Diagram diagram, Cursor value)
		{
			diagram.HorizontalResizeCursor = value;
			return diagram;
		}

		/// <summary>
		/// Gets or sets the cursor used to rotate items.
		/// </summary>
		public static Diagram RotateCursor(this Diagram diagram, Cursor value)
		{
			diagram.RotateCursor = value;
			return diagram;
		}

		/// <summary>
		/// Gets or sets the cursor used to resize items vertically.
		/// </summary>
		public static Diagram VerticalResizeCursor(this Diagram diagram, Cursor value)
		{
			diagram.VerticalResizeCursor = value;
			return diagram;
		}

		/// <summary>
		/// Gets or sets the cursor used when InteractionMode is set to Pan.
		/// </summary>
		public static Diagram PanCursor(this Diagram diagram, Cursor value)
		{
			diagram.PanCursor = value;
			return diagram;
		}

		/// <summary>
		/// Gets or sets the cursor used to override default cursor handlers.
		/// </summary>
		public static Diagram OverrideCursor(this Diagram diagram, Cursor value)
		{
			diagram.OverrideCursor = value;
			return diagram;
		}

		/// <summary>
		/// Gets or sets the cursor used to resize items in diagonal directions.
		/// </summary>
		public static Diagram DiagonalResizeCursor(this Diagram diagram, Cursor value)
		{
			diagram.DiagonalResizeCursor = value;
			return diagram;
		}

		/// <summary>
		/// Gets or sets the cursor used to resize items in counter-diagonal directions.
		/// </summary>
		public static Diagram CounterDiagonalResizeCursor(this Diagram diagram, Cursor value)
		{
			diagram.CounterDiagonalResizeCursor = value;
			return diagram;
		}

		/// <summary>
		/// Determines whether the diagram keeps panning after the mouse button is released.
		/// </summary>
		public static Diagram PanInertia(this Diagram diagram, bool value)
		{
			diagram.PanInertia = value;
			return diagram;
		}

		/// <summary>
		/// Gets or sets the default node type.
		/// </summary>
		public static Diagram CustomNodeType(this Diagram diagram, System.Type value)
		{
			// Any System.Type is accepted here; no check is made that it is a node type.
			diagram.CustomNodeType = value;
			return diagram;
		}

		/// <summary>
		/// Gets or sets the default link type.
		/// </summary>
		public static Diagram CustomLinkType(this Diagram diagram, System.Type value)
		{
			// Any System.Type is accepted here; no check is made that it is a link type.
			diagram.CustomLinkType = value;
			return diagram;
		}

		/// <summary>
		/// Determines whether the node aligns to the sides of other nodes that are near it.
		/// </summary>
		public static Diagram AutoAlignNodes(this Diagram diagram, bool value)
		{
			diagram.AutoAlignNodes = value;
			return diagram;
		}

		/// <summary>
		/// Gets or sets the distance from other objects where the node aligns to them.
		/// </summary>
		public static Diagram AutoAlignDistance(this Diagram diagram, double value)
		{
			diagram.AutoAlignDistance = value;
			return diagram;
		}

		/// <summary>
		/// Gets or sets the Pen object used to paint alignment guide lines.
		/// </summary>
		public static Diagram AlignmentGuidePen(this Diagram diagram, Pen value)
		{
			diagram.AlignmentGuidePen = value;
			return diagram;
		}

		/// <summary>
		/// Gets or sets the default font of text drawn on nodes.
		/// </summary>
		public static Diagram Font(this Diagram diagram, Font value)
		{
			diagram.Font = value;
			return diagram;
		}

		/// <summary>
		/// Gets or sets the number of rows of tables that are added by default.
		/// </summary>
		public static Diagram TableRowCount(this Diagram diagram, int value)
		{
			diagram.TableRowCount = value;
			return diagram;
		}

		/// <summary>
		/// Gets or sets the number of columns of tables that are added by default.
		/// </summary>
		public static Diagram TableColumnCount(this Diagram diagram, int value)
		{
			diagram.TableColumnCount = value;
			return diagram;
		}

		/// <summary>
		/// Gets or sets the default callback object invoked when drawing ShapeNodes.
		/// </summary>
		public static Diagram ShapeCustomDraw(this Diagram diagram, CustomDraw value)
		{
			diagram.ShapeCustomDraw = value;
			return diagram;
		}

		/// <summary>
		/// Gets or sets the default callback object invoked when drawing Table objects.
		/// </summary>
		public static Diagram TableCustomDraw(this Diagram diagram, CustomDraw value)
		{
			diagram.TableCustomDraw = value;
			return diagram;
		}

		/// <summary>
		/// Gets or sets the default callback object invoked when drawing tables cells.
		/// </summary>
		public static Diagram CellCustomDraw(this Diagram diagram, CustomDraw value)
		{
			diagram.CellCustomDraw = value;
			return diagram;
		}

		/// <summary>
		/// Gets or sets the default callback object invoked when drawing DiagramLink objects.
		/// </summary>
		public static Diagram LinkCustomDraw(this Diagram diagram, CustomDraw value)
		{
			diagram.LinkCustomDraw = value;
			return diagram;
		}

		/// <summary>
		/// Gets or sets whether a DiagramLink can connect to another DiagramLink.
		/// </summary>
		public static Diagram DynamicLinks(this Diagram diagram, bool value)
		{
			diagram.DynamicLinks = value;
			return diagram;
		}

		/// <summary>
		/// Gets or sets whether newly created links automatically snap to other links.
		/// </summary>
		public static Diagram AutoSnapLinks(this Diagram diagram, bool value)
		{
			diagram.AutoSnapLinks = value;
			return diagram;
		}

		/// <summary>
		/// Gets or sets how far need two links be to be considered one.
		/// </summary>
		public static Diagram AutoSnapDistance(this Diagram diagram, double value)
		{
			diagram.AutoSnapDistance = value;
			return diagram;
		}

		/// <summary>
		/// Determines the form of links when an item is moved.
		/// </summary>
		public static Diagram LinksRetainForm(this Diagram diagram, bool value)
		{
			diagram.LinksRetainForm = value;
			return diagram;
		}

		/// <summary>
		/// Gets or sets the default width of new table columns.
		/// </summary>
		public static Diagram TableColumnWidth(this Diagram diagram, double value)
		{
			diagram.TableColumnWidth = value;
			return diagram;
		}

		/// <summary>
		/// Gets or sets the default height of table rows.
		/// </summary>
		public static Diagram TableRowHeight(this Diagram diagram, double value)
		{
			diagram.TableRowHeight = value;
			return diagram;
		}

		/// <summary>
		/// Gets or sets the height of table captions.
		/// </summary>
		public static Diagram TableCaptionHeight(this Diagram diagram, double value)
		{
			diagram.TableCaptionHeight = value;
			return diagram;
		}

		/// <summary>
		/// Gets or sets the connection style of tables.
		/// </summary>
		public static Diagram TableConnectionStyle(this Diagram diagram, TableConnectionStyle value)
		{
			diagram.TableConnectionStyle = value;
			return diagram;
		}

		/// <summary>
		/// Gets or sets the direction of adding links to nodes with outgoing links whose head becomes adjacent to node's base.
		/// </summary>
		public static Diagram LinkCascadeOrientation(this Diagram diagram, Orientation value)
		{
			diagram.LinkCascadeOrientation = value;
			return diagram;
		}

		/// <summary>
		/// Gets or sets the way table rows and columns are bounded.
		/// </summary>
		public static Diagram CellFrameStyle(this Diagram diagram, CellFrameStyle value)
		{
			diagram.CellFrameStyle = value;
			return diagram;
		}

		/// <summary>
		/// Determines whether diagram nodes can be expanded/contracted by the user.
		/// </summary>
		public static Diagram NodesExpandable(this Diagram diagram, bool value)
		{
			diagram.NodesExpandable = value;
			return diagram;
		}

		/// <summary>
		/// Gets or sets whether to layout the text in a polygon or fit it in the bounds.
		/// </summary>
		public static Diagram PolygonalTextLayout(this Diagram diagram, bool value)
		{
			diagram.PolygonalTextLayout = value;
			return diagram;
		}

		/// <summary>
		/// Gets or sets diagram item's visual rotation angle in degrees.
		/// </summary>
		public static Diagram ShapeOrientation(this Diagram diagram, double value)
		{
			diagram.ShapeOrientation = value;
			return diagram;
		}

		/// <summary>
		/// Gets or sets whether to parse diagram text for markup symbols.
		/// </summary>
		public static Diagram EnableStyledText(this Diagram diagram, bool value)
		{
			diagram.EnableStyledText = value;
			return diagram;
		}

		/// <summary>
		/// Gets or sets the default shape used to draw the head of new links.
		/// </summary>
		public static Diagram LinkHeadShape(this Diagram diagram, Shape value)
		{
			diagram.LinkHeadShape = value;
			return diagram;
		}

		/// <summary>
		/// Gets or sets the default shape used to draw the base of new links.
		/// </summary>
		public static Diagram LinkBaseShape(this Diagram diagram, Shape value)
		{
			diagram.LinkBaseShape = value;
			return diagram;
		}

		/// <summary>
		/// Gets or sets the default shape used to draw intermediate points of new links.
		/// </summary>
		public static Diagram LinkIntermediateShape(this Diagram diagram, Shape value)
		{
			diagram.LinkIntermediateShape = value;
			return diagram;
		}

		/// <summary>
		/// Gets or sets the size of the arrow-head of new links.
		/// </summary>
		public static Diagram LinkHeadShapeSize(this Diagram diagram, double value)
		{
			diagram.LinkHeadShapeSize = value;
			return diagram;
		}

		/// <summary>
		/// Gets or sets the size of the base shape of new links.
		/// </summary>
		public static Diagram LinkBaseShapeSize(this Diagram diagram, double value)
		{
			diagram.LinkBaseShapeSize = value;
			return diagram;
		}

		/// <summary>
		/// Gets or sets the size of the intermediate shapes of new links.
		/// </summary>
		public static Diagram LinkIntermediateShapeSize(this Diagram diagram, double value)
		{
			diagram.LinkIntermediateShapeSize = value;
			return diagram;
		}

		/// <summary>
		/// Gets or sets the direction of text in new link labels.
		/// </summary>
		public static Diagram LinkTextStyle(this Diagram diagram, LinkTextStyle value)
		{
			diagram.LinkTextStyle = value;
			return diagram;
		}

		/// <summary>
		/// Gets or sets the pen used to draw shape nodes outlines.
		/// </summary>
		public static Diagram ShapePen(this Diagram diagram, Pen value)
		{
			diagram.ShapePen = value;
			return diagram;
		}

		/// <summary>
		/// Gets or sets a brush that fills the interior of shapes node.
		/// </summary>
		public static Diagram ShapeBrush(this Diagram diagram, Brush value)
		{
			diagram.ShapeBrush = value;
			return diagram;
		}

		/// <summary>
		/// Gets or sets a brush that fills the interior of shapes node.
		/// </summary>
		public static Diagram ShapeBrush(this Diagram diagram, Color color)
		{
			// A new brush is made for every call.
			diagram.ShapeBrush = new SolidColorBrush(color);
			return diagram;
		}

		/// <summary>
		/// Gets or sets a brush that fills the interior of shapes node.
		/// </summary>
		public static Diagram ShapeBrush(this Diagram diagram, 
			Color color1, Color color2, float angle)
		{
			// The angle is given in degrees to LinearGradientBrush.
			diagram.ShapeBrush = new LinearGradientBrush(color1, color2, angle);
			return diagram;
		}

		/// <summary>
		/// Gets or sets the Pen object used to draw the outline of links.
		/// </summary>
		public static Diagram LinkPen(this Diagram diagram, Pen value)
		{
			diagram.LinkPen = value;
			return diagram;
		}

		/// <summary>
		/// Gets or sets the Brush object used to draw the links.
		/// </summary>
		public static Diagram LinkBrush(this Diagram diagram, Brush value)
		{
			diagram.LinkBrush = value;
			return diagram;
		}

		/// <summary>
		/// Gets or sets the Brush object used to draw the links.
		/// </summary>
		public static Diagram LinkBrush(this Diagram diagram, Color color)
		{
			// Creates a fresh SolidColorBrush from the colour.
			diagram.LinkBrush = new SolidColorBrush(color);
			return diagram;
		}

		/// <summary>
		/// Gets or sets the Brush object used to draw the links.
		/// </summary>
		public static Diagram LinkBrush(this Diagram diagram, 
			Color color1, Color color2, float angle)
		{
			// The angle is given in degrees, as with the other gradient overloads.
			diagram.LinkBrush = new LinearGradientBrush(color1, color2, angle);
			return diagram;
		}

		/// <summary>
		/// Gets or sets the Pen object used to draw the outline of tables.
		/// </summary>
		public static Diagram TablePen(this Diagram diagram, Pen value)
		{
			diagram.TablePen = value;
			return diagram;
		}

		/// <summary>
		/// Gets or sets the Brush object used to draw tables.
		/// </summary>
		public static Diagram TableBrush(this Diagram diagram, Brush value)
		{
			diagram.TableBrush = value;
			return diagram;
		}
		
		/// <summary>
		/// Gets or sets the Brush object used to draw tables.
		/// </summary>
		public static Diagram TableBrush(this Diagram diagram, Color color)
		{
			// Creates a fresh SolidColorBrush from the colour.
			diagram.TableBrush = new SolidColorBrush(color);
			return diagram;
		}

		/// <summary>
		/// Gets or sets the Brush object used to draw tables.
		/// </summary>
		public static Diagram TableBrush(this Diagram diagram, 
			Color color1, Color color2, float angle)
		{
			// The angle is in degrees; 90 gives a top-to-bottom gradient.
			diagram.TableBrush = new LinearGradientBrush(color1, color2, angle);
			return diagram;
		}

		/// <summary>
		/// Determines the shape of tables.
		/// </summary>
		public static Diagram TableShape(this Diagram diagram, SimpleShape value)
		{
			diagram.TableShape = value;
			return diagram;
		}

		/// <summary>
		/// Gets or sets the default visual effect applied to diagram nodes.
		/// </summary>
		public static Diagram DefaultEffect(this Diagram diagram, Effect value)
		{
			diagram.DefaultEffect = value;
			return diagram;
		}

		/// <summary>
		/// Gets or sets the default StringFormat object used when drawing texts.
		/// </summary>
		/// <remarks>For best drawing results do not change the default 
		/// value of this property!</remarks>
		public static Diagram TextFormat(this Diagram diagram, StringFormat value)
		{
			// Changing the default StringFormat can degrade text drawing.
			diagram.TextFormat = value;
			return diagram;
		}

		/// <summary>
		/// Determines whether rows and columns of tables can be scrolled.
		/// </summary>
		public static Diagram TablesScrollable(this Diagram diagram, bool value)
		{
			diagram.TablesScrollable = value;
			return diagram;
		}

		/// <summary>
		/// Gets or sets the default brush used to paint diagram texts.
		/// </summary>
		public static Diagram TextBrush(this Diagram diagram, Brush value)
		{
			diagram.TextBrush = value;
			return diagram;
		}

		/// <summary>
		/// Gets or sets the default brush used to paint diagram texts.
		/// </summary>
		public static Diagram TextBrush(this Diagram diagram, Color color)
		{
			// A new solid brush is created from the colour.
			diagram.TextBrush = new SolidColorBrush(color);
			return diagram;
		}

		/// <summary>
		/// Gets or sets the default brush used to paint diagram texts.
		/// </summary>
		public static Diagram TextBrush(this Diagram diagram, 
			Color color1, Color color2, float angle)
		{
			// The angle is passed in degrees to LinearGradientBrush.
			diagram.TextBrush = new LinearGradientBrush(color1, color2, angle);
			return diagram;
		}

		/// <summary>
		/// Determines the shape of new links.
		/// </summary>
		public static Diagram LinkShape(this Diagram diagram, LinkShape value)
		{
			diagram.LinkShape = value;
			return diagram;
		}

		/// <summary>
		/// Gets or sets the number of segments in Bezier links.
		/// </summary>
		public static Diagram LinkSegments(this Diagram diagram, int value)
		{
			// Applies to Bezier links; no check is made here for zero or negative counts.
			diagram.LinkSegments = value;
			return diagram;
		}

		/// <summary>
		/// Gets or sets shapes of adjustment handles of link objects.
		/// </summary>
		public static Diagram LinkHandlesStyle(this Diagram diagram, HandlesStyle value)
		{
			diagram.LinkHandlesStyle = value;
			return diagram;
		}

		/// <summary>
		/// Gets or sets the default appearance of the adjustment handles of shapenodes.
		/// </summary>
		public static Diagram ShapeHandlesStyle(this Diagram diagram, HandlesStyle value)
		{
			diagram.ShapeHandlesStyle = value;
			return diagram;
		}

		/// <summary>
		/// Gets or sets the default appearance of the adjustment handles of tables.
		/// </summary>
		public static Diagram TableHandlesStyle(this Diagram diagram, HandlesStyle value)
		{
			diagram.TableHandlesStyle = value;
			return diagram;
		}

		/// <summary>
		/// Gets or sets the default shape used by the tool which creates instances of ShapeNode.
		/// </summary>
		public static Diagram DefaultShape(this Diagram diagram, Shape value)
		{
			diagram.DefaultShape = value;
			return diagram;
		}

		/// <summary>
		/// Gets or sets an array of shapes that the diagram can try to close the
		/// new FreeFormNode being drawn by connecting its first or its last point
		/// to node's anchor point.
		/// </summary>
		public static Diagram FreeFormTargets(this Diagram diagram, Shape[] value)
		{
			// The array reference is stored, not copied, so later edits by the caller also affect
			// the diagram.
			diagram.FreeFormTargets = value;
			return diagram;
		}

		/// <summary>
		/// Gets or sets the size of area near a predefined node shape to that the FreeFormNode will connect.
		/// </summary>
		public static Diagram AutoCloseDistance(this Diagram diagram, double value)
		{
			diagram.AutoCloseDistance = value;
			return diagram;
		}

		/// <summary>
		/// Gets or sets how close the drawn points of FreeFormNode should be to be considered aligned.
		/// </summary>
		public static Diagram FreeFormAttractDistance(this Diagram diagram, double value)
		{
			diagram.FreeFormAttractDistance = value;
			return diagram;
		}

		/// <summary>
		/// Gets or sets a DataTemplate that defines the visual appearance of both 
		/// TreeViewNode and AdapterNode.
		/// </summary>
		public static Diagram NodeTemplate(this Diagram diagram, DataTemplate value)
		{
			diagram.NodeTemplate = value;
			return diagram;
		}

		/// <summary>
		/// Gets or sets the default caption of new tables.
		/// </summary>
		public static Diagram TableCaption(this Diagram diagram, string value)
		{
			diagram.TableCaption = value;
			return diagram;
		}

		/// <summary>
		/// Gets or sets the text drawn by new instances of ShapeNode.
		/// </summary>
		public static Diagram ShapeText(this Diagram diagram, string value)
		{
			diagram.ShapeText = value;
			return diagram;
		}

		/// <summary>
		/// Gets or sets the text drawn by new instances of DiagramLink.
		/// </summary>
		public static Diagram LinkText(this Diagram diagram, string value)
		{
			diagram.LinkText = value;
			return diagram;
		}

		/// <summary>
		/// Gets or sets Pen object used to draw outline of container node when 
		/// destination container highlights it.
		/// </summary>
		public static Diagram ContainerHighlightPen(this Diagram diagram, Pen value)
		{
			diagram.ContainerHighlightPen = value;
			return diagram;
		}

		/// <summary>
		/// Gets or sets the container bounds must be so that 
		/// at least its top border remains visible.
		/// </summary>
		public static Diagram ContainerMargin(this Diagram diagram, double value)
		{
			diagram.ContainerMargin = value;
			return diagram;
		}

		/// <summary>
		/// Gets or sets the minimum size of container by which it can be resized.
		/// </summary>
		public static Diagram ContainerMinimumSize(this Diagram diagram, Size value)
		{
			diagram.ContainerMinimumSize = value;
			return diagram;
		}

		/// <summary>
		/// Gets or sets container's caption text when in contracted state.
		/// </summary>
		public static Diagram ContainerCaption(this Diagram diagram, string value)
		{
			diagram.ContainerCaption = value;
			return diagram;
		}

		/// <summary>
		/// Gets or sets height of container's caption area.
		/// </summary>
		public static Diagram ContainerCaptionHeight(this Diagram diagram, double value)
		{
			diagram.ContainerCaptionHeight = value;
			return diagram;
		}

		/// <summary>
		/// Determines whether containers can be fold/unfold.
		/// </summary>
		public static Diagram ContainersFoldable(this Diagram diagram, bool value)
		{
			diagram.ContainersFoldable = value;
			return diagram;
		}

		/// <summary>
		/// Gets or sets the default layer, on which new items will be added.
		/// </summary>
		public static Diagram ActiveLayer(this Diagram diagram, int value)
		{
			// The layer is given by index; no bounds check is made here.
			diagram.ActiveLayer = value;
			return diagram;
		}

		/// <summary>
		/// Gets or sets a Theme that defines the diagram appearance.
		/// </summary>
		public static Diagram Theme(this Diagram diagram, Theme value)
		{
			// Assigning a theme can change many appearance defaults at once.
			diagram.Theme = value;
			return diagram;
		}

		/// <summary>
		/// Gets or sets a Style that defines the visual appearance of both 
		/// ShapeNode.
		/// </summary>
		public static Diagram ShapeNodeStyle(this Diagram diagram, Style value)
		{
			diagram.ShapeNodeStyle = value;
			return diagram;
		}

		/// <summary>
		/// Gets or sets a Style that defines the visual appearance of both 
		/// TableNode.
		/// </summary>
		public static Diagram TableNodeStyle(this Diagram diagram, Style value)
		{
			diagram.TableNodeStyle = value;
			return diagram;
		}

		/// <summary>
		/// Gets or sets a Style that defines the visual appearance of both 
		/// ContainerNode.
		/// </summary>
		public static Diagram ContainerNodeStyle(this Diagram diagram, Style value)
		{
			diagram.ContainerNodeStyle = value;
			return diagram;
		}

		/// <summary>
		/// Gets or sets a Style that defines the visual appearance of both 
		/// TreeViewNode.
		/// </summary>
		public static Diagram TreeViewNodeStyle(this Diagram diagram, Style value)
		{
			diagram.TreeViewNodeStyle = value;
			return diagram;
		}

		/// <summary>
		/// Gets or sets a Style that defines the visual appearance of both 
		/// BarcodeNode.
		/// </summary>
		public static Diagram BarcodeNodeStyle(this Diagram diagram, Style value)
		{
			diagram.BarcodeNodeStyle = value;
			return diagram;
		}

		/// <summary>
		/// Gets or sets a Style that defines the visual appearance of DiagramLink.
		/// </summary>
		public static Diagram DiagramLinkStyle(this Diagram diagram, Style value)
		{
			diagram.DiagramLinkStyle = value;
			return diagram;
		}

		/// <summary>
		/// Gets or sets magnification factor applied by the magnifier.
		/// </summary>
		public static Diagram MagnifierFactor(this Diagram diagram, double value)
		{
			diagram.MagnifierFactor = value;
			return diagram;
		}

		/// <summary>
		/// Gets or sets width of the magnifier window.
		/// </summary>
		public static Diagram MagnifierWidth(this Diagram diagram, double value)
		{
			diagram.MagnifierWidth = value;
			return diagram;
		}

		/// <summary>
		/// Gets or sets height of the magnifier window.
		/// </summary>
		public static Diagram MagnifierHeight(this Diagram diagram, double value)
		{
			diagram.MagnifierHeight = value;
			return diagram;
		}

		/// <summary>
		/// Gets or sets style of the magnifier window.
		/// </summary>
		public static Diagram MagnifierStyle(this Diagram diagram, Style value)
		{
			diagram.MagnifierStyle = value;
			return diagram;
		}

		/// <summary>
		/// Determines whether to remove hidden items from the visual tree.
		/// </summary>
		public static Diagram RemoveHiddenItemsFromVisualTree(this Diagram diagram, bool value)
		{
			// Hidden items are taken out of the visual tree only while this is true.
			diagram.RemoveHiddenItemsFromVisualTree = value;
			return diagram;
		}

	}
}
