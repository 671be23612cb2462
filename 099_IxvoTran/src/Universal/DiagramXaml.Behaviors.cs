#if UWP
using System.Collections.Generic;
using Windows.Devices.Input;
using Windows.UI.Core;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;

// The XAML side of a diagram in the UWP flavour that 099's UWP behaviors (BehaviorBase and the
// behaviors derived from it) and the lane grid's interaction call, and the pointer entry points
// that run the current behavior; written from those callers. A pointer's position relative to the
// document plane (DiagramXaml.Controls.cs) is the point in the diagram. The behaviors' handles (item and index) are the model's adjustment handles, and
// their interaction is the model's InteractionState, started, moved and committed at the pointer.
namespace IxvoTran.Diagramming
{
	public partial class Diagram
	{
		private BehaviorBase currentBehavior;
		private Behavior currentBehaviorType;

		/// <summary>
		/// The pointers down on the diagram that the behavior follows.
		/// </summary>
		internal List<SelectedPointer> selectedPointers = new List<SelectedPointer>();

		/// <summary>
		/// The touch contacts down on the diagram.
		/// </summary>
		internal List<uint> touchPoints = new List<uint>();

		/// <summary>
		/// An item whose handles a press may take before the active item's (the behavior clears it
		/// once used).
		/// </summary>
		internal DiagramItem extremeControlPoint;

		private PointF? hoverPoint;

		/// <summary>
		/// The item under the pointer while no button is pressed (looked up when read).
		/// </summary>
		internal DiagramItem HoveredItem => hoverPoint.HasValue ? GetItemAt(hoverPoint.Value, false) : null;

		internal DiagramLink ActiveLink => ActiveItem as DiagramLink;

		/// <summary>
		/// Gets or sets what the pointer does on the diagram.
		/// </summary>
		public Behavior Behavior { get; set; } = Behavior.LinkShapes;

		internal BehaviorBase CurrentBehavior
		{
			get
			{
				if (currentBehavior == null || currentBehaviorType != Behavior)
				{
					currentBehavior?.ClearInteractions();
					currentBehaviorType = Behavior;
					currentBehavior = CreateBehavior(Behavior);
				}
				return currentBehavior;
			}
		}

		private BehaviorBase CreateBehavior(Behavior value)
		{
			switch (value)
			{
				case Behavior.Modify:
					return new ModifyBehavior(this);
				case Behavior.DrawShapes:
					return new DrawShapesBehavior(this);
				case Behavior.DrawLinks:
					return new DrawLinksBehavior(this);
				case Behavior.LinkTables:
					return new LinkTablesBehavior(this);
				case Behavior.DrawTables:
					return new DrawTablesBehavior(this);
				case Behavior.DoNothing:
					return new DoNothingBehavior(this);
				case Behavior.LinkContainers:
					return new LinkContainersBehavior(this);
				case Behavior.Pan:
					return new PanBehavior(this);
				case Behavior.DrawTreeViews:
					return new DrawTreeViewsBehavior(this);
				case Behavior.LinkTreeViews:
					return new LinkTreeViewsBehavior(this);
				case Behavior.SelectOnly:
					return new SelectOnlyBehavior(this);
				default:
					return new LinkShapesBehavior(this);
			}
		}

		protected override void OnPointerPressed(PointerRoutedEventArgs e)
		{
			base.OnPointerPressed(e);
			if (e.Pointer.PointerDeviceType == PointerDeviceType.Touch)
				touchPoints.Add(e.Pointer.PointerId);
			selectedPointers.Add(new SelectedPointer(e.Pointer.PointerId, e.ToDocumentPoint(DocumentPlane)));
			if (CurrentBehavior.OnMouseDown(e))
			{
				CapturePointer(e.Pointer);
				e.Handled = true;
			}
		}

		protected override void OnPointerMoved(PointerRoutedEventArgs e)
		{
			base.OnPointerMoved(e);
			if (selectedPointers.Count > 0)
			{
				CurrentBehavior.OnMouseMove(e);
				return;
			}

			// No button down: show what a press at the point would do.
			PointF point = e.ToDocumentPoint(DocumentPlane);
			hoverPoint = point;
			bool startInteraction;
			CoreCursor cursor = CurrentBehavior.SetMouseCursor(point, out startInteraction);
			SetCursor(cursor ?? CurrentBehavior.savedCursor);
		}

		protected override void OnPointerReleased(PointerRoutedEventArgs e)
		{
			base.OnPointerReleased(e);
			CurrentBehavior.OnMouseUp(e);
			EndPointer(e.Pointer);
		}

		protected override void OnPointerCanceled(PointerRoutedEventArgs e)
		{
			base.OnPointerCanceled(e);
			CurrentBehavior.ClearInteractions();
			EndPointer(e.Pointer);
		}

		private void EndPointer(Pointer pointer)
		{
			selectedPointers.RemoveAll(p => p.PointerId == pointer.PointerId);
			touchPoints.Remove(pointer.PointerId);
			ReleasePointerCapture(pointer);
		}

		/// <summary>
		/// Returns the elements of the document plane at the point (handles drawn as XAML shapes
		/// carry their AdjustmentHandle in their Tag), topmost first.
		/// </summary>
		internal IEnumerable<UIElement> HitTestHandles(PointF point)
		{
			for (int i = DocumentPlane.Children.Count - 1; i >= 0; i--)
			{
				var element = DocumentPlane.Children[i] as FrameworkElement;
				if (element == null)
					continue;
				double left = Canvas.GetLeft(element), top = Canvas.GetTop(element);
				if (point.X >= left && point.Y >= top &&
					point.X <= left + element.ActualWidth && point.Y <= top + element.ActualHeight)
					yield return element;
			}
		}

		/// <summary>
		/// Returns the topmost node at the point, leaving out locked nodes and, when
		/// <paramref name="interactiveOnly"/> is set, the nodes the user may not change.
		/// </summary>
		internal DiagramNode GetNodeAt(PointF point, bool excludeLocked, bool interactiveOnly)
		{
			return GetItemAt(point, item => item is DiagramNode &&
				(!excludeLocked || !item.Locked) && (!interactiveOnly || IsItemInteractive(item))) as DiagramNode;
		}

		/// <summary>
		/// Returns the point where a node placed by the handle lands: on the grid when items
		/// align to it.
		/// </summary>
		internal PointF TryAlign(DiagramNode node, PointF point, AdjustmentHandles handle)
		{
			return AlignToGrid ? AlignPointToGrid(point) : point;
		}

		/// <summary>
		/// Drops the undo step StartCompositeOperation started.
		/// </summary>
		internal void CancelCompositeOperation()
		{
			undoManager.CancelComposite();
		}

		internal void SetCursor(CoreCursor cursor)
		{
			CoreWindow window = CoreWindow.GetForCurrentThread();
			if (window != null && cursor != null)
				window.PointerCursor = cursor;
		}

		/// <summary>
		/// Raised while an item is dragged over the diagram.
		/// </summary>
		public event System.EventHandler<ItemEventArgs> ItemDragOver;

		/// <summary>
		/// Raised when a dragged item is dropped on the diagram.
		/// </summary>
		public event System.EventHandler<ItemEventArgs> ItemDropped;

		internal void RaiseDragOver(DiagramItem item, PointF point) =>
			ItemDragOver?.Invoke(this, new ItemEventArgs(item));

		internal void RaiseDrop(DiagramItem item, PointF point) =>
			ItemDropped?.Invoke(this, new ItemEventArgs(item));

		/// <summary>
		/// The scroll viewer the diagram stands in, or null.
		/// </summary>
		internal ScrollViewer scrollViewer
		{
			get
			{
				DependencyObject parent = VisualTreeHelper.GetParent(this);
				while (parent != null && !(parent is ScrollViewer))
					parent = VisualTreeHelper.GetParent(parent);
				return parent as ScrollViewer;
			}
		}
	}

	internal static class PointerRoutedEventArgsExtensions
	{
		/// <summary>
		/// Returns the pointer's position relative to the document plane, as a point of the model.
		/// </summary>
		internal static PointF ToDocumentPoint(this PointerRoutedEventArgs e, UIElement plane)
		{
			var position = e.GetCurrentPoint(plane).Position;
			return new PointF((float)position.X, (float)position.Y);
		}
	}

	/// <summary>
	/// A pointer down on the diagram: where it went down and where it is now, in document points.
	/// </summary>
	internal class SelectedPointer
	{
		public SelectedPointer(uint pointerId, PointF position)
		{
			PointerId = pointerId;
			firstEventPos = secondEventPos = position;
		}

		public uint PointerId { get; }

		public PointF firstEventPos;

		public PointF secondEventPos;
	}

	public abstract partial class DiagramItem
	{
		/// <summary>
		/// Returns true when the point lies on a handle of the item, with the handle's index (a
		/// link's point index for a link).
		/// </summary>
		internal virtual bool HitTestHandle(PointF point, ref int handle)
		{
			AdjustmentHandle hit = HitTestHandle(point);
			if (hit == null)
				return false;
			handle = hit.GetPointIndex();
			return true;
		}

		/// <summary>
		/// Returns whether the handle of the index may be used: a node's enabled handles.
		/// </summary>
		internal bool CanHandle(int index)
		{
			var node = this as DiagramNode;
			return node == null || index < 0 || index > 9 ||
				(node.EnabledHandles & (AdjustmentHandles)(1 << index)) != 0;
		}
	}

	public partial class Selection
	{
		/// <summary>
		/// Returns true with the move handle's index when the point lies in the frame of a
		/// multiple selection; a single selected item answers its own handle tests (as 139's
		/// selection does), so its resize handles are not taken for a move.
		/// </summary>
		internal override bool HitTestHandle(PointF point, ref int handle)
		{
			return Items.Count > 1 && base.HitTestHandle(point, ref handle);
		}

		/// <summary>
		/// Returns the handle of a selected item at the point, with its item, or null.
		/// </summary>
		internal AdjustmentHandle AdjustmentHandleFromPoint(PointF point)
		{
			DiagramItem item;
			AdjustmentHandle handle = AdjustmentHandleFromPoint(point, out item);
			return handle != null ? AdjustmentHandle.FromIndex(item, handle.GetPointIndex()) : null;
		}
	}

	public abstract partial class AdjustmentHandle
	{
		/// <summary>
		/// Gets the item the handle belongs to (set on the handles made from an index).
		/// </summary>
		public DiagramItem Item { get; private set; }

		/// <summary>
		/// Gets the handle's index: 0-7 a node's resize handles, 8 move, 9 rotate; a link's point.
		/// </summary>
		public int Index => GetPointIndex();

		/// <summary>
		/// Returns the handle of the index on the item: a link's point handle, or a node's (or
		/// the selection's) handle.
		/// </summary>
		internal static AdjustmentHandle FromIndex(DiagramItem item, int index)
		{
			AdjustmentHandle handle = item is DiagramLink ? new LinkAdjustmentHandle(index) :
				new NodeAdjustmentHandle(index < 0 ? AdjustmentHandles.None : (AdjustmentHandles)(1 << index));
			handle.Item = item;
			return handle;
		}
	}

	public partial class InteractionState
	{
		private uint[] pointerIds;
		private PointF[] pointerPositions;

		/// <summary>
		/// Initializes the state of an interaction with an item through the handle of the index,
		/// starting at the point.
		/// </summary>
		public InteractionState(DiagramItem item, global::IxvoTran.Diagramming.Action action, int handleIndex, PointF point)
			: this(item, action, AdjustmentHandle.FromIndex(item, handleIndex), point)
		{
		}

		/// <summary>
		/// Initializes the state of an interaction with an item through a handle (null: moving or
		/// creating without one), starting at the point.
		/// </summary>
		public InteractionState(DiagramItem item, global::IxvoTran.Diagramming.Action action, AdjustmentHandle handle, PointF point)
			: this(item, handle, action)
		{
			startPoint = currentPoint = point;
			diagram = item.Parent;
		}

		/// <summary>
		/// Initializes the state of an interaction of two pointers with an item: it follows the
		/// point midway between them.
		/// </summary>
		public InteractionState(DiagramItem item, global::IxvoTran.Diagramming.Action action, int handleIndex,
			uint pointerId1, PointF point1, uint pointerId2, PointF point2)
			: this(item, action, handleIndex, InternalUtils.MidPoint(point1, point2))
		{
			pointerIds = new[] { pointerId1, pointerId2 };
			pointerPositions = new[] { point1, point2 };
		}

		/// <summary>
		/// Starts the interaction at its start point.
		/// </summary>
		public void Start() => Start(startPoint, diagram);

		/// <summary>
		/// Moves the interaction with the pointer of the id to a point.
		/// </summary>
		public void Update(PointF point, uint pointerId)
		{
			if (pointerIds != null)
			{
				int index = System.Array.IndexOf(pointerIds, pointerId);
				if (index < 0)
					return;
				pointerPositions[index] = point;
				point = InternalUtils.MidPoint(pointerPositions[0], pointerPositions[1]);
			}
			Update(point, diagram);
		}

		/// <summary>
		/// Completes the interaction at a point.
		/// </summary>
		public void Commit(PointF point) => Complete(pointerIds != null ? currentPoint : point, diagram);
	}

	/// <summary>
	/// The cursors of the behaviors.
	/// </summary>
	internal static partial class Interop
	{
		internal static CoreCursor GetArrow() => BehaviorBase.CursorHint.Arrow;

		internal static CoreCursor GetForbidden() => new CoreCursor(CoreCursorType.UniversalNo, 0);

		/// <summary>
		/// Returns the window's cursor as it is.
		/// </summary>
		internal static CoreCursor GetCursor() => CoreWindow.GetForCurrentThread()?.PointerCursor;
	}

	public abstract partial class BehaviorBase
	{
		/// <summary>
		/// The cursors the behaviors show, by what the pointer is over.
		/// </summary>
		internal static class CursorHint
		{
			internal static readonly CoreCursor NWSESizeHint = new CoreCursor(CoreCursorType.SizeNorthwestSoutheast, 0);
			internal static readonly CoreCursor NESWSizeHint = new CoreCursor(CoreCursorType.SizeNortheastSouthwest, 0);
			internal static readonly CoreCursor VerticalSizeHint = new CoreCursor(CoreCursorType.SizeNorthSouth, 0);
			internal static readonly CoreCursor HorizontalSizeHint = new CoreCursor(CoreCursorType.SizeWestEast, 0);
			internal static readonly CoreCursor Move = new CoreCursor(CoreCursorType.SizeAll, 0);
			internal static readonly CoreCursor MoveHint = Move;
			internal static readonly CoreCursor DragItem = Move;
			internal static readonly CoreCursor Rotate = new CoreCursor(CoreCursorType.Cross, 0);
			internal static readonly CoreCursor DrawLink = new CoreCursor(CoreCursorType.Hand, 0);
			internal static readonly CoreCursor AllowLink = DrawLink;
			internal static readonly CoreCursor Draw = new CoreCursor(CoreCursorType.Cross, 0);
			internal static readonly CoreCursor DrawNode = Draw;
			internal static readonly CoreCursor Arrow = new CoreCursor(CoreCursorType.Arrow, 0);
		}
	}
}
#endif
