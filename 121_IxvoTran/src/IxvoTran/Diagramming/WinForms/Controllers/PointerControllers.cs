using IxvoTran.Drawing;
using IxvoTran.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Reflection;
using IxvoTran.Diagramming.Layout;
using System.ComponentModel;
using System.ComponentModel.Design;
using IxvoTran.Diagramming;
using IxvoTran.Diagramming.WinForms;
using IxvoTran.Common.WinForms;
using IxvoTran.Diagramming.Manipulators;
using IxvoTran.Diagramming.WinForms.Controllers;
using NodeHandleType = IxvoTran.Diagramming.AdjustmentHandles;

namespace IxvoTran.Diagramming.WinForms.Controllers
{
	/// <summary>
	/// Basis for a pointer controller.
	/// </summary>
	public abstract class PointerController
	{
		/// <summary>
		/// Could be set to cancel the interaction.
		/// </summary>
		internal bool isCancelled;

		/// <summary>
		/// Called when the pointer is pressed.
		/// </summary>
		/// <param name="pointers">List of pointer information structures, ordered by the time of their addition.</param>
		internal abstract void OnPointerDown(List<PointerInfo> pointers);
		/// <summary>
		/// Called when the pointer is moved.
		/// </summary>
		/// <param name="pointers">List of pointer information structures, ordered by the time of their addition.</param>
		internal abstract void OnPointerMove(List<PointerInfo> pointers);
		/// <summary>
		/// Called when the pointer is released.
		/// </summary>
		/// <param name="pointers">List of pointer information structures, ordered by the time of their addition.</param>
		internal abstract void OnPointerUp(List<PointerInfo> pointers);
		/// <summary>
		/// Called when the interaction is cancelled by pressing the Esc key.
		/// </summary>
		/// <param name="pointers">List of pointer information structures, ordered by the time of their addition.</param>
		internal abstract void OnCancel(List<PointerInfo> pointers);

		/// <summary>
		/// Gets a boolean value that determines whether the current action is valid.
		/// </summary>
		public virtual bool Validate()
		{
			// Controllers reset this to true at the start of each move, so it reflects only the
			// latest step.
			return isValid;
		}

		/// <summary>
		/// Gets a <see cref="CursorHint"/> value that determines what cursor to show in case
		/// <see cref="Validate"/> returns false.
		/// </summary>
		public virtual CursorHint DisallowCursor()
		{
			return CursorHint.NotAllowed;
		}

		/// <summary>
		/// Called when the diagram is drawn on screen.
		/// </summary>
		/// <param name="graphics">An instance of the <see cref="Graphics"/> class.</param>
		/// <remarks>
		/// Use this member to draw graphics over the diagram. The active transformations do not
		/// scale the view but if your interaction allows the user to zoom the view it becomes 
		/// scaled. Remember to invoke the methods of <see cref="Utilities"/> class to get
		/// the actual locations of points to be used when drawing. Also remember to call
		/// <see cref="Graphics.ResetTransform"/> and then <see cref="MeasureUnit.ApplyTo"/>
		/// methods of <see cref="Graphics"/> and <see cref="Diagram"/> class respectively
		/// to reset the current transformation and apply the measure unit of the diagram.
		/// /// <para>
		/// Use this member to draw stuff related to the interaction.
		/// </para>
		/// </remarks>
		public virtual void DrawInteraction(IGraphics graphics)
		{
		}

		/// <summary>
		/// Controllers return no extra data unless a subclass overrides this.
		/// </summary>
		internal virtual object GetExtraData()
		{
			return null;
		}

		internal bool IsSuspended()
		{
			return false;
		}

		internal virtual bool IsItemAdjustment()
		{
			return false;
		}

		/// <summary>
		/// Returns whether the view keeps sending the pointer's moves to the controller even when
		/// the pointer leaves the view.
		/// </summary>
		internal virtual bool ForceTrackPointer()
		{
			return false;
		}

		/// <summary>
		/// Determines whether the associated action is valid.
		/// </summary>
		internal bool isValid = true;
	}

	/// <summary>
	/// Basis for pointer controllers with single pointer.
	/// </summary>
	public abstract class SinglePointerController : PointerController
	{
		/// <summary>
		/// Only the first pointer, the earliest added, drives single-pointer controllers; an empty
		/// list is ignored.
		/// </summary>
		internal override void OnPointerDown(List<PointerInfo> pointers)
		{
			if (pointers.Count > 0)
				OnPointerDown(pointers[0]);
		}

		internal override void OnPointerMove(List<PointerInfo> pointers)
		{
			if (pointers.Count > 0)
				OnPointerMove(pointers[0]);
		}

		internal override void OnPointerUp(List<PointerInfo> pointers)
		{
			if (pointers.Count > 0)
				OnPointerUp(pointers[0]);
		}

		internal override void OnCancel(List<PointerInfo> pointers)
		{
			if (pointers.Count > 0)
				OnCancel(pointers[0]);
		}

		/// <summary>
		/// To be invoked when the single pointer is pressed.
		/// </summary>
		/// <param name="pointer">A structure containing relevant information about the pointer.</param>
		public virtual void OnPointerDown(PointerInfo pointer)
		{
		}

		/// <summary>
		/// To be invoked when the single pointer is moved.
		/// </summary>
		/// <param name="pointer">A structure containing relevant information about the pointer.</param>
		public virtual void OnPointerMove(PointerInfo pointer)
		{
		}

		/// <summary>
		/// To be invoked when the single pointer is released.
		/// </summary>
		/// <param name="pointer">A structure containing relevant information about the pointer.</param>
		public virtual void OnPointerUp(PointerInfo pointer)
		{
		}

		/// <summary>
		/// To be invoked when the interaction is cancelled by pressing the Esc key.
		/// </summary>
		/// <param name="pointer">A structure containing relevant information about the pointer.</param>
		public virtual void OnCancel(PointerInfo pointer)
		{
			// Sets the flag that the move and release handlers check before doing any work.
			isCancelled = true;
		}
	}
}

/// <summary>
/// A pointer controller that adjusts an end point of a link.
/// </summary>
internal class LinkHandleDragController : SinglePointerController
{
	/// <summary>
	/// Diagram where the link is located.
	/// </summary>
	internal Diagram Diagram
	{
		get { return diagram; }
		set { diagram = value; }
	}
	private Diagram diagram;

	/// <summary>
	/// Link to adjust.
	/// </summary>
	internal DiagramLink Link
	{
		get { return link; }
		set { link = value; }
	}
	private DiagramLink link;

	/// <summary>
	/// An originator of the interaction.
	/// </summary>
	internal LinkAdjustmentHandle Handle
	{
		get { return handle; }
		set { handle = value; }
	}
	private LinkAdjustmentHandle handle;

	private RectangleF originalBounds;
	private InteractionState interaction;

	/// <summary>
	/// Constructs a new instance of the <see cref="LinkHandleDragController"/> class.
	/// </summary>
	/// <param name="diagram">Diagram that contains the adjusted link.</param>
	/// <param name="link">The link to adjust.</param>
	/// <param name="handle">Link adjustment handle that sets off this interaction.</param>
	public LinkHandleDragController(Diagram diagram, DiagramLink link, LinkAdjustmentHandle handle)
	{
		Diagram = diagram;
		Link = link;
		Handle = handle;
	}

	/// <summary>
	/// Called when the pointer is pressed.
	/// </summary>
	/// <param name="pointer">A structure containing relevant information about the pointer.</param>
	public override void OnPointerDown(PointerInfo pointer)
	{
		base.OnPointerDown(pointer);

		var pt = pointer.CurrentPoint;
		// Returns before any state is created, so a cancelled controller ignores all later events.
		if (isCancelled)
			return;

		// Bounds are recorded before the interaction starts so they describe the link as it was
		// before any change.
		originalBounds = Link.GetBounds();

		interaction = new InteractionState(
			Link, Handle, IxvoTran.Diagramming.Action.Modify);
		interaction.Start(pt, Diagram);
	}

	/// <summary>
	/// Called when the pointer is moved.
	/// </summary>
	/// <param name="pointer">A structure containing relevant information about the pointer.</param>
	public override void OnPointerMove(PointerInfo pointer)
	{
		base.OnPointerMove(pointer);

		if (isCancelled || interaction == null)
			return;

		isValid = true;
		var current = pointer.CurrentPoint;
		PointF pt = current;

		// Validation must run before the cancel check and the update, so the cancel decision and
		// cursor reflect the current point.
		interaction.ValidateAndSetCursor(pt, Diagram);
		if (interaction.ShouldCancelDrag())
		{
			interaction.Cancel(Diagram);
			// Clearing the state makes later move and release events return early, so a cancelled
			// drag cannot be completed on release.
			interaction = null;	// prevent further pointer events
			Diagram.Invalidate();
			return;
		}

		interaction.Update(pt, Diagram);

		// Auto-resize follows every step so the diagram grows while the handle is dragged, not
		// only at release.
		if (Diagram.AutoResize != AutoResize.None)
			Diagram.ResizeToFitItem(Link);
	}

	/// <summary>
	/// Called when the pointer is released.
	/// </summary>
	/// <param name="pointer">A structure containing relevant information about the pointer.</param>
	public override void OnPointerUp(PointerInfo pointer)
	{
		base.OnPointerUp(pointer);

		if (isCancelled || interaction == null)
			return;

		isValid = true;
		var pt = pointer.CurrentPoint;
		// Release at a disallowed point undoes the whole drag instead of committing it.
		if (!interaction.IsAllowed(pt))
		{
			interaction.Cancel(Diagram);
			return;
		}

		interaction.Complete(pt, Diagram);

		if (Diagram.AutoResize != AutoResize.None)
			Diagram.ResizeToFitItem(Link);
	}

	/// <summary>
	/// Called when the interaction is cancelled by pressing the Esc key.
	/// </summary>
	/// <param name="pointer">A structure containing relevant information about the pointer.</param>
	public override void OnCancel(PointerInfo pointer)
	{
		base.OnCancel(pointer);
		// The base call already sets the flag; this repeats it.
		isCancelled = true;
		if (interaction != null)
		{
			interaction.Cancel(Diagram);
			interaction = null;
			Diagram.Invalidate();
		}
	}

	/// <summary>
	/// Reports that this controller adjusts an existing item.
	/// </summary>
	internal override bool IsItemAdjustment()
	{
		return true;
	}
}

internal class ManipulatorDragController : SinglePointerController
{
	public ManipulatorDragController(Diagram diagram, Manipulator manip)
	{
		this.diagram = diagram;
		this.manip = manip;
	}

	public override void OnPointerDown(PointerInfo pointer)
	{
		// The manipulator receives the press point, while move and release pass the current point.
		var pt = pointer.StartPoint;
		diagram.EffectiveTouchHitDistance();

		manip.OnMouseDown(pt);
	}

	public override void OnPointerMove(PointerInfo pointer)
	{
		var pt = pointer.CurrentPoint;
		diagram.EffectiveTouchHitDistance();

		manip.OnMouseMove(pt);
	}

	public override void OnPointerUp(PointerInfo pointer)
	{
		var pt = pointer.CurrentPoint;
		diagram.EffectiveTouchHitDistance();

		manip.OnMouseUp(pt);
	}

	private readonly Diagram diagram;
	private readonly Manipulator manip;
}

/// <summary>
/// Pointer controller that resizes a node by dragging one of its adjustment handles.
/// </summary>
internal class NodeHandleDragController : SinglePointerController
{
	/// <summary>
	/// The diagram that contains <see cref="Node"/>.
	/// </summary>
	internal Diagram Diagram
	{
		get { return diagram; }
		set { diagram = value; }
	}
	private Diagram diagram;

	/// <summary>
	/// The node to be resized.
	/// </summary>
	internal DiagramNode Node
	{
		get { return node; }
		set { node = value; }
	}
	private DiagramNode node;

	/// <summary>
	/// Adjustment handle that originates the interaction.
	/// </summary>
	internal AdjustmentHandle AdjustmentHandle
	{
		get { return handle; }
		set { handle = value; }
	}
	private AdjustmentHandle handle;

	internal DiagramItemState State
	{
		get { return diagState; }
		set { diagState = value; }
	}
	private DiagramItemState diagState;

	private InteractionState interaction;

	/// <summary>
	/// Constructs a new instance of the <see cref="NodeHandleDragController"/> class.
	/// </summary>
	/// <param name="diagram">Diagram that contains the resized node.</param>
	/// <param name="node">The node to be resized.</param>
	/// <param name="handle">Adjustment handle that sets off this resize interaction.</param>
	public NodeHandleDragController(Diagram diagram, DiagramNode node, AdjustmentHandle handle)
	{
		this.Diagram = diagram;
		this.Node = node;
		this.AdjustmentHandle = handle;
	}

	/// <summary>
	/// Called when the pointer is pressed.
	/// </summary>
	/// <param name="pointer">A structure containing relevant information about the pointer.</param>
	public override void OnPointerDown(PointerInfo pointer)
	{
		base.OnPointerDown(pointer);

		if (isCancelled)
			return;

		// The start point is used so the resize is anchored where the pointer was first pressed.
		PointF pt = pointer.StartPoint;

		interaction = new InteractionState(Node, AdjustmentHandle, IxvoTran.Diagramming.Action.Modify);
		interaction.Start(pt, Diagram);
	}

	/// <summary>
	/// Called when the pointer is moved.
	/// </summary>
	/// <param name="pointer">A structure containing relevant information about the pointer.</param>
	public override void OnPointerMove(PointerInfo pointer)
	{
		base.OnPointerMove(pointer);

		if (isCancelled || interaction == null)
			return;

		isValid = true;
		var current = pointer.CurrentPoint;
		PointF pt = current;

		interaction.ValidateAndSetCursor(pt, Diagram);
		if (interaction.ShouldCancelDrag())
		{
			interaction.Cancel(Diagram);
			// Clearing the state blocks later move and release handling after the drag is
			// cancelled.
			interaction = null;		// prevent further pointer events
			Diagram.Invalidate();
			return;
		}

		interaction.Update(pt, Diagram);

		if (Diagram.AutoResize != AutoResize.None)
			Diagram.ResizeToFitItem(Node);
	}

	/// <summary>
	/// Called when the pointer is released.
	/// </summary>
	/// <param name="pointer">A structure containing relevant information about the pointer.</param>
	public override void OnPointerUp(PointerInfo pointer)
	{
		base.OnPointerUp(pointer);

		if (isCancelled || interaction == null)
			return;

		var pt = pointer.CurrentPoint;
		// A disallowed release point cancels the resize instead of committing it.
		if (!interaction.IsAllowed(pt))
		{
			interaction.Cancel(Diagram);
			return;
		}

		interaction.Complete(pt, Diagram);

		if (Diagram.AutoResize != AutoResize.None)
			Diagram.ResizeToFitItem(Node);
	}

	/// <summary>
	/// Called when the interaction is cancelled by pressing the Esc key.
	/// </summary>
	/// <param name="pointer">A structure containing relevant information about the pointer.</param>
	public override void OnCancel(PointerInfo pointer)
	{
		base.OnCancel(pointer);
		var pt = pointer.CurrentPoint;
		if (interaction != null)
		{
			interaction.Cancel(Diagram);
			interaction = null;
			Diagram.Invalidate();
		}
	}

	internal static void CollectContainers(DiagramNode[] arr, NodeHandleType type)
	{
		foreach (var cn in arr.Where(o => o.Container != null).Select(o => o.Container).Distinct())
		{
		}
	}

	// finds a non-selected container node below the mouse during resizing
	internal static void FindTargetContainer(Diagram diagram, List<DiagramNode> resizeSelection, PointF pt)
	{
		// Only containers outside the resized set and open to interaction are considered as
		// targets.
		diagram.GetItemAt(pt, i =>
			i is ContainerNode n && !resizeSelection.Contains(n) && diagram.IsItemInteractive(n));
	}

	internal override bool IsItemAdjustment()
	{
		return true;
	}
}

/// <summary>
/// Pointer controller that resizes the current diagram selection.
/// </summary>
internal class SelectionResizeController : SinglePointerController
{
	private Diagram Diagram
	{
		get { return diagram; }
		set { diagram = value; }
	}
	private Diagram diagram;

	/// <summary>
	/// Adjustment handle that originates the interaction.
	/// </summary>
	public NodeAdjustmentHandle AdjustmentHandle
	{
		get { return handle; }
		private set { handle = value; }
	}
	private NodeAdjustmentHandle handle;

	public Dictionary<DiagramItem, RectangleF> OriginalBoundsDict
	{
		get { return originalBounds; }
	}

	private readonly List<DiagramItem> resizedItems;
	private readonly List<DiagramItem> nodesUnderMouse;
	private readonly Dictionary<DiagramItem, RectangleF> originalBounds = new Dictionary<DiagramItem, RectangleF>();
	private InteractionState interaction;

	/// <summary>
	/// Constructs a new instance of the <see cref="SelectionResizeController"/> class.
	/// </summary>
	/// <param name="diagram">Diagram that contains the resized node.</param>
	/// <param name="handle">Adjustment handle that originates this resize interaction.</param>
	public SelectionResizeController(Diagram diagram, AdjustmentHandle handle)
	{
		Diagram = diagram;
		// The selection is copied at construction, so later selection changes do not alter which
		// items this resize tracks.
		resizedItems = new List<DiagramItem>(diagram.Selection.Items);
		nodesUnderMouse = new List<DiagramItem>();
		// Handles of another type leave this null.
		this.AdjustmentHandle = handle as NodeAdjustmentHandle;

		// remember the original bounds
		foreach (var item in resizedItems)
		{
			// Only nodes get original bounds; links in the selection are resized but have no
			// stored bounds.
			if (item is DiagramNode n)
				originalBounds.Add(item, n.Bounds);
		}
	}

	/// <summary>
	/// Called when the pointer is pressed.
	/// </summary>
	/// <param name="pointer">A structure containing relevant information about the pointer.</param>
	public override void OnPointerDown(PointerInfo pointer)
	{
		base.OnPointerDown(pointer);

		// Unlike the link and node controllers, press here does not check the cancelled flag
		// before starting.
		var pt = pointer.StartPoint;

		interaction = new InteractionState(
			Diagram.Selection, AdjustmentHandle, IxvoTran.Diagramming.Action.Modify);
		interaction.Start(pt, Diagram);
	}

	/// <summary>
	/// Called when the pointer is moved.
	/// </summary>
	/// <param name="pointer">A structure containing relevant information about the pointer.</param>
	public override void OnPointerMove(PointerInfo pointer)
	{
		base.OnPointerMove(pointer);

		if (isCancelled || interaction == null)
			return;

		isValid = true;
		var current = pointer.CurrentPoint;
		PointF pt = current;

		interaction.ValidateAndSetCursor(pt, Diagram);
		if (interaction.ShouldCancelDrag())
		{
			interaction.Cancel(Diagram);
			// Clearing the state blocks further pointer events for this drag.
			interaction = null; // prevent further pointer events
			Diagram.Invalidate();
			return;
		}

		interaction.Update(pt, Diagram);

		if (Diagram.AutoResize != AutoResize.None)
			Diagram.ResizeToFitItem(Diagram.Selection);
	}

	/// <summary>
	/// Called when the pointer is released.
	/// </summary>
	/// <param name="pointer">A structure containing relevant information about the pointer.</param>
	public override void OnPointerUp(PointerInfo pointer)
	{
		base.OnPointerUp(pointer);

		if (isCancelled || interaction == null)
			return;

		PointF pt = pointer.CurrentPoint;
		// A disallowed release point restores the selection rather than committing.
		if (!interaction.IsAllowed(pt))
		{
			interaction.Cancel(Diagram);
			return;
		}

		interaction.Complete(pt, Diagram);

		if (Diagram.AutoResize != AutoResize.None)
			Diagram.ResizeToFitItem(Diagram.Selection);
	}

	/// <summary>
	/// Called when the interaction is cancelled by pressing the Esc key.
	/// </summary>
	/// <param name="pointer">A structure containing relevant information about the pointer.</param>
	public override void OnCancel(PointerInfo pointer)
	{
		base.OnCancel(pointer);
		// The base marks the controller cancelled so move and release return early.
		nodesUnderMouse.Clear();
		if (interaction != null)
		{
			interaction.Cancel(Diagram);
			interaction = null;
			Diagram.Invalidate();
		}
	}
}

internal class ViewPanController : SinglePointerController
{
	private readonly DiagramView diaView;
	private readonly Diagram diagram;
	private PointF oldScroll;
	private Point oldPos;
	public ViewPanController(DiagramView diaView)
	{
		this.diaView = diaView;
		this.diagram = diaView.Diagram;
	}

	public override void OnPointerDown(PointerInfo pointer)
	{
		base.OnPointerDown(pointer);

		var pagedView = PagedView;
		if (pagedView != null)
		{
			// Press captures the starting scroll and pointer position; every move measures from
			// these, so they must be in the same coordinate space the move handler uses.
			oldScroll = new PointF(pagedView.ScrollX, pagedView.ScrollY);
			oldPos = diaView.PointToScreen(pointer.CurrentDevicePoint);
		}
		else
		{
			oldScroll = new PointF(diaView.ScrollX, diaView.ScrollY);
			oldPos = pointer.CurrentDevicePoint;
		}
	}

	public override void OnPointerMove(PointerInfo pointer)
	{
		base.OnPointerMove(pointer);

		var pos = pointer.CurrentDevicePoint;
		// This client-space delta only applies to the unpaged branch; the paged branch recomputes
		// it from screen points.
		int dx = pos.X - oldPos.X;
		int dy = pos.Y - oldPos.Y;

		var pagedView = PagedView;
		if (pagedView != null)
		{
			// A paged view is panned in screen coordinates, because its inner view can move with
			// each scroll and client coordinates would shift under the pointer.
			pos = diaView.PointToScreen(pos);
			dx = pos.X - oldPos.X;
			dy = pos.Y - oldPos.Y;
			((IZoomTarget)pagedView).ScrollTo(oldScroll.X - dx, oldScroll.Y - dy);
		}
		else
		{
			// scroll the diagram
			var xgraph = diaView.CreateGdiGraphics();
			// The Graphics only converts between device and document units here: reset, then the
			// measure unit, then the zoom, so the conversions see the same scale the view draws
			// with.
			xgraph.ResetTransform();
			diaView.Diagram.MeasureUnit.ApplyTo(xgraph);
			xgraph.ScaleTransform(diaView.ZoomFactor / 100f, diaView.ZoomFactor / 100f);
			var posDoc = IxvoTran.Utilities.DeviceToDoc(xgraph, dx, dy);
			var viewRect = IxvoTran.Utilities.DeviceToDoc(xgraph, diaView.ClientRectangle);
			xgraph.Dispose();

			// Scroll is always computed from the scroll captured at press minus the total drag,
			// not step by step. Example: oldScroll 100, drag of 30 document units right gives
			// scroll 70.
			float scrollX = oldScroll.X - posDoc.X;
			float scrollY = oldScroll.Y - posDoc.Y;

			diaView.ChangeDiagramScroll(scrollX, scrollY, viewRect);
		}
	}

	/// <summary>
	/// The paged view is looked up three parents above this view; if any parent is missing or of
	/// another type, the view pans itself.
	/// </summary>
	private PagedDiagramView PagedView => diaView.Parent?.Parent?.Parent as PagedDiagramView;
}
