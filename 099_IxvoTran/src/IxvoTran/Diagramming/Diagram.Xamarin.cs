using System;
using System.Collections.Generic;
using IxvoTran.Diagramming.Interaction;
using IxvoTran.Drawing;
using XPoint = Xamarin.Forms.Point;
using XRectangle = Xamarin.Forms.Rectangle;
using XSize = Xamarin.Forms.Size;

namespace IxvoTran.Diagramming
{
	// The Xamarin.Forms flavour's Diagram is the view (DiagramBase is a Xamarin.Forms View here). Its
	// view members stand in no part and are written from their callers: DiagramView (scrolling,
	// zoom, the scroll toggle, the interaction state that drives auto-scroll, measure graphics),
	// NodeListView (drops), RadialMenu (expanding, in-place editing), the touch behaviors
	// (GetItemAt) and the platform renderers of 136, 138 and 140 (SetTransform, Draw, the touch
	// handlers, ZoomFactor, CancelDrag). A drag runs the controller that the behavior's touch
	// behavior selects, as the WinForms view's behaviors run theirs.
	public partial class Diagram
	{
		/// <summary>
		/// Gets or sets the zoom factor, in percent.
		/// </summary>
		public double ZoomFactor
		{
			get => zoom;
			set => SetViewValue(ref zoom, value);
		}

		/// <summary>
		/// Gets or sets the horizontal scroll position, in document units.
		/// </summary>
		public double ScrollX
		{
			get => scrollX;
			set => SetViewValue(ref scrollX, value);
		}

		/// <summary>
		/// Gets or sets the vertical scroll position, in document units.
		/// </summary>
		public double ScrollY
		{
			get => scrollY;
			set => SetViewValue(ref scrollY, value);
		}

		private void SetViewValue(ref double field, double value, [System.Runtime.CompilerServices.CallerMemberName] string name = null)
		{
			if (field == value)
				return;
			field = value;
			OnPropertyChanged(name);
			Invalidate();
		}

		/// <summary>
		/// Gets or sets how the diagram responds to touches.
		/// </summary>
		public Behavior Behavior { get; set; } = Behavior.LinkShapes;

		/// <summary>
		/// Gets the toggle that a <see cref="DiagramView"/> shows over the diagram; while it is active,
		/// touches scroll the diagram.
		/// </summary>
		public ScrollToggleView ScrollToggle => scrollToggle ?? (scrollToggle = new ScrollToggleView());

		/// <summary>
		/// Gets or sets whether a node is being dragged onto the diagram from a NodeListView.
		/// </summary>
		public bool IsDragging { get; set; }

		/// <summary>
		/// Gets whether a touch interaction is running.
		/// </summary>
		public bool IsInteracting
		{
			get => isInteracting;
			private set { isInteracting = value; OnPropertyChanged(); }
		}

		/// <summary>
		/// Gets whether the running interaction drags an item, so that the view scrolls when the
		/// touch nears its edges.
		/// </summary>
		public bool IsAutoScrollInteracting
		{
			get => isAutoScrollInteracting;
			private set { isAutoScrollInteracting = value; OnPropertyChanged(); }
		}

		/// <summary>
		/// Gets where the touch of the running interaction is, in device pixels of the view.
		/// </summary>
		public XPoint InteractionPoint { get; private set; }

		/// <summary>
		/// Sets the graphics' transform from document to device: the measure unit in pixels at the
		/// graphics' resolution, scaled by the zoom factor, then the scroll position.
		/// </summary>
		public void SetTransform(IGraphics graphics)
		{
			double scale = ZoomFactor / 100 * MeasureUnit.Convert(1, MeasureUnit.Pixel, graphics);
			graphics.ScaleTransform(scale, scale);
			graphics.TranslateTransform(-ScrollX, -ScrollY);
		}

		/// <summary>
		/// Draws the diagram's part within a rectangle of the document, and the running
		/// interaction over it.
		/// </summary>
		public void Draw(IGraphics graphics, RenderOptions options, XRectangle clipRect)
		{
			Draw(graphics, options, clipRect.ToRectF(), false);
			controller?.DrawInteraction(graphics);
		}

		/// <summary>
		/// Gets a graphics with the diagram's transform (<see cref="CreateMeasureGraphics"/>).
		/// </summary>
		public IGraphics GetMeasureGraphics() => CreateMeasureGraphics();

		/// <summary>
		/// Gets a graphics with the diagram's transform (<see cref="CreateMeasureGraphics"/>).
		/// </summary>
		public IGraphics GetGraphics() => CreateMeasureGraphics();

		/// <summary>
		/// Converts a point of the view, in device pixels, to the document.
		/// </summary>
		public XPoint GetCorrespondingDiagramPoint(XPoint point)
		{
			return ToDocument(CreateMeasureGraphics().Transform.Inverse(), point);
		}

		private static XPoint ToDocument(IMatrix inverse, XPoint point) =>
			inverse != null ? inverse.TransformPoint(point) : point;

		/// <summary>
		/// Returns the topmost item at a document point that satisfies the condition, leaving out
		/// locked items and items the user may not change as asked; with <paramref name="testHandles"/>
		/// a selected item whose adjustment handle lies at the point comes first.
		/// </summary>
		public DiagramItem GetItemAt(XPoint point, Predicate<DiagramItem> condition,
			bool excludeLocked, bool interactiveOnly, bool testHandles)
		{
			PointF p = point.ToPointF();
			Predicate<DiagramItem> accept = item => (!excludeLocked || !item.Locked) &&
				(!interactiveOnly || IsItemInteractive(item)) && (condition == null || condition(item));
			if (testHandles)
			{
				for (int i = Selection.Items.Count - 1; i >= 0; i--)
				{
					DiagramItem selected = Selection.Items[i];
					if (accept(selected) && selected.HitTestHandle(p) != null)
						return selected;
				}
			}
			return GetItemAt(p, accept);
		}

		/// <summary>
		/// Returns the topmost node at a point or, where there is none, the node nearest to it
		/// within a distance (a dragged link's ends connect to it).
		/// </summary>
		public DiagramNode GetNodeAt(PointF point, float distance)
		{
			DiagramNode result = GetNodeAt(point);
			if (result != null)
				return result;
			double nearest = distance;
			foreach (DiagramNode node in Nodes)
			{
				RectangleF b = node.Bounds;
				double dx = Math.Max(0, Math.Max(b.Left - point.X, point.X - b.Right));
				double dy = Math.Max(0, Math.Max(b.Top - point.Y, point.Y - b.Bottom));
				double d = Math.Sqrt(dx * dx + dy * dy);
				if (d <= nearest && node.Visible)
				{
					nearest = d;
					result = node;
				}
			}
			return result;
		}

		/// <summary>
		/// Adds a node dropped on the diagram and raises NodeCreated.
		/// </summary>
		public void AppendNode(DiagramNode node)
		{
			Nodes.Add(node);
			RaiseCreated(node);
		}

		/// <summary>
		/// Raised when a node from a NodeListView is dropped on the diagram.
		/// </summary>
		public event EventHandler<NodeEventArgs> NodeDragDrop;

		/// <summary>
		/// Raised to validate a dropped node before it is added; set Cancel to leave it out.
		/// </summary>
		public event EventHandler<NodeValidationEventArgs> NodeDropValidated;

		/// <summary>
		/// Raised after a node from a NodeListView was dropped on the diagram.
		/// </summary>
		public event EventHandler<NodeEventArgs> NodeDropped;

		/// <summary>
		/// Raised when a node from a NodeListView is dropped outside the diagram.
		/// </summary>
		public event EventHandler<NodeEventArgs> NodeDropCancelled;

		internal void RaiseNodeDragDrop(NodeEventArgs e) => NodeDragDrop?.Invoke(this, e);

		internal void RaiseNodeDropValidated(NodeValidationEventArgs e) => NodeDropValidated?.Invoke(this, e);

		internal void RaiseNodeDropped(NodeEventArgs e) => NodeDropped?.Invoke(this, e);

		internal void RaiseNodeDropCancelled(NodeEventArgs e) => NodeDropCancelled?.Invoke(this, e);

		/// <summary>
		/// Expands a collapsed node or collapses an expanded one.
		/// </summary>
		public void ExpandItem(DiagramItem item)
		{
			DiagramNode node = item as DiagramNode;
			if (node != null && node.Expandable)
				node.Expanded = !node.Expanded;
		}

		/// <summary>
		/// Starts editing the text of an item in a DiagramEditor placed over its edit rectangle in
		/// the DiagramView that holds the diagram; the edited text is set through an undoable
		/// command when the editor loses the focus.
		/// </summary>
		public void BeginEdit(DiagramItem item, InplaceEditable editable, XPoint point)
		{
			var view = Parent as Xamarin.Forms.Grid;
			if (view == null || editable == null)
				return;
			RectangleF rect = editable.GetEditRect(item, point.ToPointF());
			IMatrix transform = CreateMeasureGraphics().Transform;
			XRectangle bounds = transform.TransformRect(rect.ToXamarin());
			var editor = new DiagramEditor
			{
				Text = editable.GetTextToEdit(),
				HorizontalOptions = Xamarin.Forms.LayoutOptions.Start,
				VerticalOptions = Xamarin.Forms.LayoutOptions.Start,
				Margin = new Xamarin.Forms.Thickness(bounds.X, bounds.Y, 0, 0),
				WidthRequest = bounds.Width,
				HeightRequest = bounds.Height
			};
			editor.Unfocused += (sender, e) =>
			{
				view.Children.Remove(editor);
				if (editor.Text != editable.GetTextToEdit())
					ExecuteCommand(new Commands.EditTextCmd(editable, editor.Text));
				Invalidate();
			};
			view.Children.Add(editor);
			editor.Focus();
		}

		#region Touch handling

		/// <summary>
		/// Handles a touch going down on the view, at a point in device pixels of the view.
		/// </summary>
		public void HandleTouchDown(int id, XPoint location, XSize size, int time, int mask = 0, int flags = 0)
		{
			touches[id] = new TouchInfo(id, location, location);
			InteractionPoint = location;
			// A second finger (a pinch, which the renderers turn into zoom) starts nothing, and the
			// first one then taps nothing either.
			inputState = touches.Count == 1 && controller == null ?
				GetInputState(GetCorrespondingDiagramPoint(location)) : null;
		}

		/// <summary>
		/// Handles a mouse button going down on the view, as a touch.
		/// </summary>
		public void HandleMouseDown(int id, XPoint location, XSize size, int time, int mask = 0, int flags = 0) =>
			HandleTouchDown(id, location, size, time, mask, flags);

		/// <summary>
		/// Handles a touch moving on the view: once it has moved far enough the touch behavior of
		/// <see cref="Behavior"/> (scrolling while the scroll toggle is active) picks the controller
		/// that carries out the drag.
		/// </summary>
		public void HandleTouchMove(int id, XPoint location, XSize size, int time, int mask = 0, int flags = 0)
		{
			TouchInfo touch;
			if (!touches.TryGetValue(id, out touch))
				return;
			touch.CurrentPoint = touch.CurrentDevicePoint = location;
			InteractionPoint = location;

			if (controller == null && inputState != null && touches.Count == 1)
			{
				XPoint offset = GetPointers(touch, location)[0].Offset;
				inputState.DragDistance = Math.Sqrt(Math.Pow(offset.X, 2) + Math.Pow(offset.Y, 2));
				controller = ScrollToggle.IsActive ? new TouchController_Scroll(this) :
					CreateTouchBehavior().SelectController(inputState);
				if (controller == null)
					return;
				inputState = null;
				IsInteracting = true;
				IsAutoScrollInteracting = !(controller is TouchController_Scroll);
				controllerTouch = id;
				controller.OnTouchDown(GetPointers(touch, touch.StartPoint));
			}

			if (controller != null && id == controllerTouch)
				controller.OnTouchMove(GetPointers(touch, location));
		}

		/// <summary>
		/// Handles a touch leaving the view: ends the running drag, or selects the item tapped
		/// (flag 1: with the right button) and raises its Clicked event.
		/// </summary>
		public void HandleTouchUp(int id, XPoint location, XSize size, int time, int mask = 0, int flags = 0)
		{
			bool tapped = controller == null && inputState != null;
			if (!EndTouch(id, location, false))
				return;
			if (tapped)
			{
				PointF point = GetCorrespondingDiagramPoint(location).ToPointF();
				DiagramItem item = GetItemAt(point, IsItemInteractive);
				Selection.Change(item);
				RaiseClicked(item, flags == 1 ? MouseButton.Right : MouseButton.Left, point);
			}
		}

		/// <summary>
		/// Handles a touch the platform cancelled: the running drag is cancelled.
		/// </summary>
		public void HandleTouchCancel(int id, XPoint location, XSize size, int time, int mask = 0, int flags = 0)
		{
			EndTouch(id, location, true);
		}

		// Ends a touch: the running drag completes or is cancelled. False for a touch not known.
		private bool EndTouch(int id, XPoint location, bool cancel)
		{
			TouchInfo touch;
			if (!touches.TryGetValue(id, out touch))
				return false;
			touches.Remove(id);
			if (controller != null && id == controllerTouch)
			{
				TouchController ended = controller;
				EndInteraction();
				if (cancel)
					ended.OnCancel(GetPointers(touch, location));
				else
					ended.OnTouchUp(GetPointers(touch, location));
			}
			inputState = null;
			Invalidate();
			return true;
		}

		/// <summary>
		/// Handles a long press: the item pressed is selected, so that the drag that follows
		/// works its adjustment handles.
		/// </summary>
		public void HandleLongPress(int id, XPoint location, XSize size, int time, int mask = 0, int flags = 0)
		{
			if (controller != null)
				return;
			XPoint point = GetCorrespondingDiagramPoint(location);
			DiagramItem item = GetItemAt(point.ToPointF(), IsItemInteractive);
			if (item != null && !item.Selected)
				Selection.Change(item);
			inputState = GetInputState(point);
			Invalidate();
		}

		/// <summary>
		/// Cancels the running drag (the renderers call this when a pinch zooms the view).
		/// </summary>
		public void CancelDrag()
		{
			if (controller != null)
			{
				TouchController cancelled = controller;
				EndInteraction();
				TouchInfo touch = touches[controllerTouch];
				cancelled.OnCancel(GetPointers(touch, touch.CurrentPoint));
			}
			inputState = null;
			touches.Clear();
			Invalidate();
		}

		private void EndInteraction()
		{
			controller = null;
			IsInteracting = false;
			IsAutoScrollInteracting = false;
		}

		// The touch as the controllers take it: its document point, and its offset from where it
		// went down.
		private List<PointerInfo> GetPointers(TouchInfo touch, XPoint location)
		{
			IMatrix inverse = CreateMeasureGraphics().Transform.Inverse();
			XPoint point = ToDocument(inverse, location);
			XPoint start = ToDocument(inverse, touch.StartPoint);
			var pointer = new PointerInfo((uint)touch.Id, point) { Offset = new XPoint(point.X - start.X, point.Y - start.Y) };
			return new List<PointerInfo> { pointer };
		}

		// What lies under a document point: the adjustment handle of the active item or of another
		// selected item, else the item the touch behavior points at, and its manipulator.
		private InputState GetInputState(XPoint point)
		{
			PointF p = point.ToPointF();
			var state = new InputState { PointerPosition = point };
			var items = new List<DiagramItem>();
			if (ActiveItem != null)
				items.Add(ActiveItem);
			for (int i = Selection.Items.Count - 1; i >= 0; i--)
				items.Add(Selection.Items[i]);
			foreach (DiagramItem item in items)
			{
				AdjustmentHandle handle = IsItemInteractive(item) ? item.HitTestHandle(p) : null;
				if (handle != null)
				{
					state.PointedItem = item;
					state.PointedHandle = handle;
					break;
				}
			}
			DiagramItem pointed = CreateTouchBehavior().GetPointedItem(point) as DiagramItem;
			if (state.PointedItem == null)
				state.PointedItem = pointed;
			if (pointed != null)
				state.PointedManipulator = pointed.HitTestManipulators(p);
			return state;
		}

		// The touch behavior of each Behavior; the others draw shapes linked to each other.
		private BaseTouchBehavior CreateTouchBehavior()
		{
			switch (Behavior)
			{
				case Behavior.Modify:
					return new ModifyTouchBehavior(this);
				case Behavior.DrawShapes:
					return new DrawNodesTouchBehavior<ShapeNode>(this);
				case Behavior.DrawLinks:
					return new DrawLinksTouchBehavior(this);
				case Behavior.DrawTables:
					return new DrawNodesTouchBehavior<TableNode>(this);
				case Behavior.LinkTables:
					return new LinkNodesTouchBehavior<TableNode>(this);
				case Behavior.DrawContainers:
					return new DrawNodesTouchBehavior<ContainerNode>(this);
				case Behavior.LinkContainers:
					return new LinkNodesTouchBehavior<ContainerNode>(this);
				case Behavior.DrawTreeViews:
					return new DrawNodesTouchBehavior<TreeViewNode>(this);
				case Behavior.LinkTreeViews:
					return new LinkNodesTouchBehavior<TreeViewNode>(this);
				case Behavior.Pan:
					return new PanTouchBehavior(this, false);
				case Behavior.SelectOnly:
					return new SelectTouchBehavior(this);
				case Behavior.DrawFreeForms:
					return new DrawFreeFormsTouchBehavior(this, false);
				case Behavior.LinkFreeForms:
					return new LinkFreeFormsTouchBehavior(this, false);
				case Behavior.DrawFreeShapes:
					return new DrawFreeFormsTouchBehavior(this, true);
				case Behavior.LinkFreeShapes:
					return new LinkFreeFormsTouchBehavior(this, true);
				default:
					return new LinkNodesTouchBehavior<ShapeNode>(this);
			}
		}

		#endregion

		private double zoom = 100;
		private double scrollX;
		private double scrollY;
		private ScrollToggleView scrollToggle;
		private bool isInteracting;
		private bool isAutoScrollInteracting;
		private TouchController controller;

		// The touch whose moves and release drive the running drag.
		private int controllerTouch;
		private InputState inputState;
		private readonly Dictionary<int, TouchInfo> touches = new Dictionary<int, TouchInfo>();
	}
}
