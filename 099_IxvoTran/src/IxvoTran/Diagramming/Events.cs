using System;
using System.Drawing;

using IxvoTran.Drawing;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Contains information about custom drawing a Diagram Link.
	/// </summary>
	/// <remarks>
	/// A <see cref= "DrawLinkEventArgs"/> instance is passed to <see cref= "Diagram.OnLinkDraw">Diagram.OnLinkDraw</see>
	/// event handler. 
	/// <para>
	/// To enable custom drawing on a diagram link this class offers the
	/// Graphics interface to perform drawing operations, the Link being drawn, whether a shadow is being drawn as well,
	/// and the Points that make up the link's visible shape.</para>
	/// </remarks>
	public class DrawLinkEventArgs : System.EventArgs
	{
		/// <summary>
		/// All four values are fixed at construction and exposed read-only, so a handler cannot
		/// change which link, points or shadow mode the caller uses.
		/// </summary>
		DiagramLink link;
		IGraphics graphics;
		bool shadow;
		/// <summary>
		/// Stored exactly as passed; this class neither copies nor checks the collection, so Points
		/// returns the caller's own collection.
		/// </summary>
		PointCollection pts;

		/// <summary>
		/// Initializes a new instance of the <see cref= "DrawLinkEventArgs"/> class.
		/// </summary>
		/// <param name= "graphics">Graphics interface to perform drawing operations.</param>
		/// <param name= "link">The Link being drawn.</param>
		/// <param name= "shadow">A value indicating whether a shadow is being drawn as well.</param>
		/// <param name= "points">The points that make up the link's visible shape.</param>
		public DrawLinkEventArgs(IGraphics graphics, DiagramLink link, bool shadow, PointCollection points)
		{
			this.link = link;
			this.graphics = graphics;
			this.shadow = shadow;
			this.pts = points;
		}

		/// <summary>
		/// Retrieves the link being custom drawn.
		/// </summary>
		public DiagramLink Link
		{
			get {return link;}
		}

		/// <summary>
		/// Retrieves a Graphics interface that can be used to perform
		/// drawing operations.
		/// </summary>
		public IGraphics Graphics
		{
			get {return graphics;}
		}

		/// <summary>
		/// Returns True if we are perfoming custom drawing in order
		/// to draw the shadow of the link.
		/// </summary>
		public bool Shadow
		{
			get {return shadow;}
		}

		/// <summary>
		/// Retrieves the points that make up the link's visible shape.
		/// </summary>
		public PointCollection Points
		{
			get {return pts;}
		}
	}

	/// <summary>
	/// Contains information about custom drawing a Diagram Node.
	/// </summary>
	public class DrawNodeEventArgs : System.EventArgs
	{
		CustomDraw customDraw;
		RenderOptions options;
		DiagramNode node;
		IGraphics graphics;
		bool shadow;
		/// <summary>
		/// RectangleF is a value type, so Bounds hands out a copy. Changing the returned rectangle
		/// does not alter what is stored here.
		/// </summary>
		RectangleF bounds;

		/// <summary>
		/// Initializes a new instance of the <see cref= "DrawNodeEventArgs"/> class.
		/// </summary>
		/// <param name="graphics">Graphics context where the node should be drawn.</param>
		/// <param name="node">Node that should be drawn.</param>
		/// <param name="shadow">Determines whether we are drawing the node or its shadow.</param>
		/// <param name="bounds">Rectangle that the node should occupy.</param>
		/// <param name="kind">Aspect of the node that should be drawn.</param>
		/// <param name="options">Rendering options to use.</param>
		public DrawNodeEventArgs(IGraphics graphics, DiagramNode node, bool shadow, RectangleF bounds, CustomDraw kind, RenderOptions options)
		{
			this.node = node;
			this.graphics = graphics;
			this.shadow = shadow;
			this.bounds = bounds;
			// Kind and options go through private setters, so they cannot change once the
			// constructor returns.
			CustomDrawKind = kind;
			Options = options;
		}

		/// <summary>
		/// Gets the node being drawn.
		/// </summary>
		public DiagramNode Node
		{
			get { return node; }
			// These setters are internal, so handlers can read but never replace the node, the
			// graphics or the bounds.
			internal set { node = value; }
		}

		/// <summary>
		/// Gets the Graphics interface that can be used to perform drawing operations.
		/// </summary>
		/// <returns>The Graphics interface.</returns>
		public IGraphics Graphics
		{
			get { return graphics; }
			internal set { graphics = value; }
		}

		/// <summary>
		/// Gets a value indicating whether we are performing custom drawing in order
		/// to draw the node's shadow.
		/// </summary>
		/// <returns>True if we are drawing the shadow, otherwise - False.</returns>
		public bool Shadow
		{
			get { return shadow; }
		}

		/// <summary>
		/// Gets the rectangle within which the node should be drawn.
		/// </summary>
		/// <returns>The rectangle.</returns>
		public RectangleF Bounds
		{
			get { return bounds; }
			internal set { bounds = value; }
		}

		/// <summary>
		/// Gets the aspect of the node being drawn.
		/// </summary>
		public CustomDraw CustomDrawKind
		{
			get { return customDraw; }
			private set { customDraw = value; }
		}

		/// <summary>
		/// Gets the rendering options to use.
		/// </summary>
		public RenderOptions Options
		{
			get { return options; }
			private set { options = value; }
		}
	}

	/// <summary>
	/// Contains information about custom drawing a table node cell.
	/// </summary>
	public class DrawCellEventArgs : System.EventArgs
	{
		TableNode table;
		IGraphics graphics;
		RectangleF bounds;
		/// <summary>
		/// Kept as plain indices; the Cell property resolves them against the table only when it is
		/// read.
		/// </summary>
		int column, row;

		/// <summary>
		/// Initializes a new instance of the <see cref="DrawCellEventArgs"/> class.
		/// </summary>
		/// <param name="graphics">The Graphics interface that can be used to draw on the diagram.</param>
		/// <param name="table">The table node that contains the cell.</param>
		/// <param name="column">Column where the cell is in.</param>
		/// <param name="row">Row where the cell is in.</param>
		/// <param name="bounds">Rectangle that specifies the cell's dimensions and location.</param>
		public DrawCellEventArgs(IGraphics graphics, TableNode table, int column, int row, RectangleF bounds)
		{
			this.table = table;
			this.graphics = graphics;
			this.column = column;
			this.row = row;
			this.bounds = bounds;
		}

		/// <summary>
		/// Gets the Graphics interface that can be used to draw on the diagram.
		/// </summary>
		public IGraphics Graphics
		{
			get {return graphics;}
		}

		/// <summary>
		/// Gets a rectangle that specifies the cell's dimensions and location.
		/// </summary>
		public RectangleF Bounds
		{
			get {return bounds;}
		}

		/// <summary>
		/// Get the column that the cell is in.
		/// </summary>
		public int Column
		{
			get {return column;}
		}

		/// <summary>
		/// Gets the row that the cell is in.
		/// </summary>
		public int Row
		{
			get {return row;}
		}

		/// <summary>
		/// Gets the table node that contains the cell.
		/// </summary>
		public TableNode Table
		{
			get {return table;}
		}

		/// <summary>
		/// Gets the cell structure.
		/// </summary>
		public TableNode.Cell Cell
		{
			// Looked up in the table on every read, using the stored column and row in that
			// argument order. It therefore reflects the table's current contents rather than a
			// value captured when the event was raised. This class does no range check on either
			// index.
			get {return table[column, row];}
		}
	}

	/// <summary>
	/// Contains information about custom drawing an anchor point.
	/// </summary>
	public class DrawAnchorPointEventArgs : System.EventArgs
	{
		private IGraphics graphics;
		private PointF location;
		private DiagramNode node;
		private AnchorPattern anchorPattern;
		/// <summary>
		/// Index into the anchor pattern's points, stored without any check against the pattern's
		/// size.
		/// </summary>
		private int anchorIndex;

		/// <summary>
		/// Initializes a new instance of the <see cref= "DrawAnchorPointEventArgs"/> class.
		/// </summary>
		/// <param name="graphics">Graphics context where the anchor point should be drawn.</param>
		/// <param name="location">Anchor point location.</param>
		/// <param name="node">Owner node.</param>
		/// <param name="anchorPattern">The specific <see cref="AnchorPattern"/>.</param>
		/// <param name="anchorIndex">Index of the anchor point.</param>
		public DrawAnchorPointEventArgs(IGraphics graphics, PointF location, DiagramNode node, AnchorPattern anchorPattern, int anchorIndex)
		{
			this.graphics = graphics;
			this.location = location;
			this.node = node;
			this.anchorPattern = anchorPattern;
			this.anchorIndex = anchorIndex;
		}

		/// <summary>
		/// This is the only way to change Location after construction, and it is visible only
		/// inside the library. Handlers cannot move the anchor point through this object.
		/// </summary>
		internal void SetAnchorPoint(PointF a) {
			location = a;
		}

		/// <summary>
		/// Gets the Graphics interface that can be used to draw the anchor point.
		/// </summary>
		/// <returns>Graphics object where the anchor point should be drawn.</returns>
		public IGraphics Graphics
		{
			get { return graphics; }
		}

		/// <summary>
		/// Gets the anchor point location in absolute coordinates.
		/// </summary>
		public PointF Location
		{
			get { return location; }
		}

		/// <summary>
		/// Gets the node, owner of the anchor point.
		/// </summary>
		public DiagramNode Node
		{
			get { return node; }
		}

		/// <summary>
		/// Gets the <see cref="AnchorPattern"/> the anchor belongs to.
		/// </summary>
		public AnchorPattern AnchorPattern
		{
			get { return anchorPattern; }
		}

		/// <summary>
		/// Gets the index of the anchor in the anchor pattern.
		/// </summary>
		public int AnchorIndex
		{
			get { return anchorIndex; }
		}
	}

	/// <summary>
	/// Contains information about custom drawing a link branch indicator.
	/// </summary>
	public class DrawBranchIndicatorEventArgs : System.EventArgs
	{
		private IGraphics graphics;
		/// <summary>
		/// Only the indicator and the graphics are kept; all geometry is taken from the indicator
		/// when asked.
		/// </summary>
		private DiagramLink.BranchIndicatorInfo indicator;

		/// <summary>
		/// Initializes a new instance of the <see cref="DrawBranchIndicatorEventArgs"/> class.
		/// </summary>
		/// <param name="g">Graphics interface to perform drawing operations.</param>
		/// <param name="indicator">Indicator tracked by event handler.</param>
		internal DrawBranchIndicatorEventArgs(IGraphics g, DiagramLink.BranchIndicatorInfo indicator)
		{
			this.graphics = g;
			this.indicator = indicator;
		}

		/// <summary>
		/// Gets the Graphics interface that can be used to draw the indicator.
		/// </summary>
		/// <returns>Graphics object for drawing.</returns>
		public IGraphics Graphics
		{
			get { return graphics; }
		}

		/// <summary>
		/// Gets the indicator position in absolute coordinates.
		/// </summary>
		public PointF Position
		{
			// Position, From, To and Merge are read from the indicator given to the constructor on
			// every access. This class keeps no separate copy of those values.
			get { return indicator.Position; }
		}

		/// <summary>
		/// Gets the link's starting trajectory pointing from the source anchor.
		/// </summary>
		public Vector From
		{
			get { return indicator.From; }
		}

		/// <summary>
		/// Gets the link's ending trajectory pointing to the destination anchor.
		/// </summary>
		public Vector To
		{
			get { return indicator.To; }
		}

		/// <summary>
		/// Gets a value indicating whether the indicator represents merge operation.
		/// </summary>
		public bool Merge
		{
			get { return indicator.Merge; }
		}
	}
	/// <summary>
	/// Contains information about a selection operation.
	/// </summary>
	public class SelectionEventArgs : System.EventArgs
	{
		private PointF mousePosition;
		private AdjustmentHandle adjustmentHandle;
		private Selection selection;
		private RectangleF bounds;

		/// <summary>
		/// Initializes a new instance of the <see cref= "SelectionEventArgs"/> class.
		/// </summary>
		/// <param name="mousePosition">The mouse position.</param>
		/// <param name="adjustmentHandle">The adjustment handle.</param>
		public SelectionEventArgs(PointF mousePosition, AdjustmentHandle adjustmentHandle)
		{   
			// Each constructor fills only its own fields. Here Selection stays null and Bounds
			// stays empty. The bounds constructor leaves MousePosition at (0, 0) and
			// AdjustmentHandle null, and the selection constructor leaves all three at their
			// defaults. Handlers should check which fields their event actually supplies.
			this.MousePosition = mousePosition;
			this.AdjustmentHandle = adjustmentHandle;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref= "SelectionEventArgs"/> class.
		/// </summary>
		/// <param name="bounds">The bounds.</param>
		public SelectionEventArgs(RectangleF bounds)
		{   
			this.Bounds = bounds;
		} 

		/// <summary>
		/// Internal, so only the library can raise a selection event that carries the Selection
		/// itself.
		/// </summary>
		internal SelectionEventArgs(Selection selection)
		{   
			this.Selection = selection;
		}
		
		/// <summary>
		///  Mouse position relative to selection bounding rectangle.
		/// </summary>
		public PointF MousePosition
		{
			get { return mousePosition; }
			internal set { mousePosition = value; }
		}

		/// <summary>
		/// Adjustment handle hit by mouse.
		/// </summary>
		public AdjustmentHandle AdjustmentHandle
		{
			get { return adjustmentHandle; }
			internal set { adjustmentHandle = value; }
		}

		/// <summary>
		/// Selection being modified.
		/// </summary>
		public Selection Selection
		{
			get { return selection; }
			internal set { selection = value; }
		}

		/// <summary>
		/// Bounding rectangle.
		/// </summary>
		public RectangleF Bounds
		{
			get { return bounds; }
			internal set { bounds = value; }
		}
	}

	/// <summary>
	/// Contains information about a selected item and adjustment handle.
	/// </summary>
	public class HitTestEventArgs : System.EventArgs
	{
		/// <summary>
		/// Item and MousePosition are read-only; HitResult is the only member a handler can change.
		/// </summary>
		private DiagramItem item;
		private PointF mousePosition;
		private AdjustmentHandle hitResult;

		/// <summary>
		/// Initializes a new instance of the <see cref= "HitTestEventArgs"/> class.
		/// </summary>
		/// <param name="item">The item.</param>
		/// <param name="mousePosition">The mouse position.</param>
		public HitTestEventArgs(DiagramItem item, PointF mousePosition)
		{
			this.item = item;
			this.mousePosition = mousePosition;

			//Hit result is undetermined by default.
			this.hitResult = null;
		}

		/// <summary>
		/// Returns the DiagramItem that was hit.
		/// </summary>
		public DiagramItem Item
		{
			get { return item; }
		}

		/// <summary>
		/// Returns the mouse position.
		/// </summary>
		public PointF MousePosition
		{
			get { return mousePosition; }
		}

		/// <summary>
		/// Returns the result of the hit test.
		/// </summary>
		/// <remarks>
		/// By default this is null, which means that the ordinary hit test code
		/// will be called, and the part that was hit will be used.
		/// Set this to a valid Adjustment object to enable an alternative
		/// hit part and adjustment. 
		/// </remarks>
		public AdjustmentHandle HitResult
		{
			get { return hitResult; }
			// This is the one value a handler can hand back. Left null, the ordinary hit test
			// runs; any non-null handle is used instead of its result.
			set { hitResult = value; }
		}       
	}
	/// <summary>
	/// Contains information about mouse interaction with tree view items.
	/// </summary>
	public class TreeItemEventArgs : System.EventArgs
	{
		private TreeViewItem item;
		private PointF mousePosition;
		private MouseButton mouseButton;

		/// <summary>
		/// Initializes a new instance of the TreeItemEventArgs class.
		/// </summary>
		public TreeItemEventArgs(
			TreeViewItem item, MouseButton mouseButton, PointF mousePosition)
		{ 
			this.item = item;
			this.mouseButton = mouseButton;
			this.mousePosition = mousePosition;
		}

		/// <summary>
		/// Gets the tree view item under cursor.
		/// </summary>
		public TreeViewItem Item
		{
			get { return item; }
		}

		/// <summary>
		/// Gets the mouse button related to the action.
		/// </summary>
		public MouseButton MouseButton
		{
			get { return mouseButton; }
		}

		/// <summary>
		/// Gets the mouse position cursor.
		/// </summary>
		public PointF MousePosition
		{
			get { return mousePosition; }
		}
	}

	/// <summary>
	/// Contains information about a clipboard operation.
	/// </summary>
	public class ClipboardEventArgs : System.EventArgs
	{

		/// <summary>
		/// Source is kept as an untyped object, so a handler has to test its type before using it.
		/// </summary>
		private object source;
		private bool isGetOperation;
		private object data;
		private System.Type dataType;
		/// <summary>
		/// Both constructors start unhandled. A handler sets IsHandled to report that it carried
		/// out the clipboard operation itself.
		/// </summary>
		private bool handled;

		/// <summary>
		/// Initializes a new instance of the ClipboardEventArgs class, with the 
		/// specified data source and format for the clipboard operation.
		/// </summary>
		public ClipboardEventArgs(object source)
		{
			this.source = source;
			// A single-argument instance is always a get request. Data and DataType start null,
			// and a handler is expected to fill Data.
			this.isGetOperation = true;
			this.handled = false;
		}

		/// <summary>
		/// Initializes a new instance of the ClipboardEventArgs class, with the 
		/// specified data source, format and data for the clipboard operation.
		/// </summary>
		public ClipboardEventArgs(object source, object value)
		{
			this.source = source;
			this.data = value;
			// With a value supplied this is a put request, and Data starts as the value to be
			// placed on the clipboard.
			this.isGetOperation = false;

			// Setting clipboard data is always a put operation
			this.handled = false;
		}

		/// <summary>
		///  Gets the data source for the clipboard operation.
		/// </summary>
		public object Source
		{
			get {return source;}
		}

		/// <summary>
		/// Gets a value indicating whether this is a get operation.
		/// </summary>
		public bool IsGetOperation
		{
			get {return isGetOperation;}
		}
	
		/// <summary>
		/// Gets/Sets the data value for this clipboard operation.
		/// </summary>
		public object Data
		{
			get {return data;}
			// Writable for both kinds of operation, so a get handler can supply the data it
			// produced.
			set {data = value;}
		}

		/// <summary>
		/// Gets the data type. This type is used to serialize the clipboard data.
		/// It may be null in which case the diagram will try to sense itself
		/// if the source is diagram-able.
		/// To perform operations on not-diagram-able sources, you must specify the
		/// data type. It will be passed to XmlSerializer. If you need further
		/// control, use the Handled property to indicate whether your clipboard
		/// operations were successful.
		/// </summary>
		public System.Type DataType
		{
			get {return dataType;}
			set {dataType = value;}
		}

		/// <summary>
		/// Indicates whether the clipboard operation was handled. Used only when
		/// the control is about to set the clipboard databy a put operation.
		/// </summary>
		public bool IsHandled
		{
			get {return handled;}
			set {handled = value;}
		}
	}

	/// <summary>
	/// Contains information related to diagram's timer handling.
	/// </summary>
	public class TimerEventArgs : System.EventArgs
	{
		private TimerCommand command;
		/// <summary>
		/// Fixed by the constructor that was used: true only for the interval-and-handler form, and
		/// there is no setter to change it later.
		/// </summary>
		private bool isStart;
		private object timer;
		/// <summary>
		/// Set only by the start constructor; the stop constructor leaves it at 0.
		/// </summary>
		private int interval;
		private System.EventHandler handler;
		/// <summary>
		/// Starts false in both constructors. A handler sets it to report that it carried out the
		/// timer operation itself.
		/// </summary>
		private bool handled;

		/// <summary>
		/// Initializes a new instance of the <see cref= "TimerEventArgs"/> class.
		/// </summary>
		/// <param name="timer">The timer.</param>
		public TimerEventArgs(object timer)
		{
			this.timer = timer;
			this.isStart = false;
			// A stop request carries the timer to stop. Interval stays 0 and Handler stays null.
			this.Command = TimerEventArgs.TimerCommand.Stop;
			this.handled = false;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref= "TimerEventArgs"/> class.
		/// </summary>
		/// <param name="interval">The interval.</param>
		/// <param name="handler">The event handler.</param>
		public TimerEventArgs(int interval, System.EventHandler handler)
		{
			this.interval = interval;
			this.handler = handler;
			this.isStart = true;
			// A create request has no timer yet. Timer stays null until something assigns one.
			this.Command = TimerEventArgs.TimerCommand.Create;
			this.handled = false;

		}

		/// <summary>
		/// Determines whether timer start operation is requested.
		/// </summary>
		/// <returns>
		/// True if timer start operation is requested, otherwise false.
		/// </returns>
		public bool IsStart
		{
			get {return isStart;}
		}

		/// <summary>
		/// Gets or sets the timer.
		/// </summary>
		public object Timer
		{
			get {return timer;}
			set {timer = value;}
		}

		/// <summary>
		/// Gets the timer interval.
		/// </summary>
		public int Interval
		{
			get {return interval;}
		}

		/// <summary>
		/// Gets the timer event handler.
		/// </summary>
		public System.EventHandler Handler
		{
			get {return handler;}
		}

		/// <summary>
		/// Gets or sets whether the timer operation is handled.
		/// </summary>
		/// <remarks>
		/// Timer operations are not handled by default.
		/// </remarks>
		public bool IsHandled
		{
			get {return handled;}
			set {handled = value;}
		}

		/// <summary>
		/// Gets or sets timer operation.
		/// </summary>
		/// <remarks>
		/// If no timer operation is in place the default implementation of
		/// timer start/stop operation is to create .NET timer on start operation
		/// and to stop and release it on stop operation. Setting this property
		/// to Suspend or Resume allows you to temporary suspend or resume diagram's
		/// timer operation.
		/// </remarks>
		public TimerCommand Command
		{
			get {return command;}
			// A handler may overwrite the command chosen by the constructor, for example turning
			// Create into Suspend. IsStart and Interval keep their constructor values, so after
			// such a change IsStart no longer agrees with Command.
			set {command = value;}
		}

		/// <summary>
		/// Defines the timer operation being requested.
		/// </summary>
		public enum TimerCommand
		{ 
			/// <summary>
			/// Create and start new timer.
			/// </summary>
			Create, 

			/// <summary>
			/// Stop any timer operation.
			/// </summary>
			Stop, 

			/// <summary>
			/// Suspend any running timer.
			/// </summary>
			Suspend, 

			/// <summary>
			/// Resume timer's operation.
			/// </summary>
		    Resume
		};

	}

}
