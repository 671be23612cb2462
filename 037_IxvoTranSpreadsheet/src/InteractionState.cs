using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace IxvoTran.Spreadsheet
{
	/// <summary>
	/// The state of an interactive move or resize of the selected objects of a grid view: the
	/// dragged handle, the preview bounds, and the validation through the view's ObjectModifying
	/// events. <see cref="Complete"/> applies the change to the objects as one undoable operation;
	/// <see cref="Cancel"/> drops it.
	/// </summary>
	internal class InteractionState
	{
		private readonly GridView view;
		private readonly InteractiveObject target;
		private readonly List<InteractiveObject> objects;
		private readonly int handle;
		private readonly int quadrant;
		private readonly Dictionary<InteractiveObject, Rectangle> startBounds;
		private Point startPoint;
		private Point currentPoint;
		private Rectangle invalidRect;
		private bool mouseMoved;
		private bool cancelled;

		/// <summary>
		/// Initializes the state of a drag of <paramref name="handle"/> of <paramref name="target"/>.
		/// </summary>
		/// <param name="view">The view the drag happens in.</param>
		/// <param name="target">The object whose handle is dragged.</param>
		/// <param name="selectedObjects">The selected objects; all of them are moved with a body drag.</param>
		/// <param name="handle">The handle index: 0 to 7 resize, 8 moves (see <see cref="AdjustmentHandles"/>).</param>
		/// <param name="quadrant">The pane of the view the drag started in.</param>
		public InteractionState(GridView view, InteractiveObject target,
			IEnumerable<InteractiveObject> selectedObjects, int handle, int quadrant)
		{
			this.view = view;
			this.target = target;
			this.handle = handle;
			this.quadrant = quadrant;

			// Only a move drags the whole selection; a resize changes the grabbed object alone.
			objects = new List<InteractiveObject>();
			if (handle == (int)AdjustmentHandles.Move && selectedObjects != null)
				objects.AddRange(selectedObjects.Where(o => !o.Locked));
			if (!objects.Contains(target))
				objects.Add(target);

			startBounds = new Dictionary<InteractiveObject, Rectangle>();
		}

		/// <summary>
		/// Gets or sets whether a corner resize keeps the width to height ratio.
		/// </summary>
		public bool KeepRatio { get; set; }

		/// <summary>
		/// Gets the last pointer position.
		/// </summary>
		public Point CurrentPoint
		{
			get { return currentPoint; }
		}

		/// <summary>
		/// Gets the dragged handle.
		/// </summary>
		public AdjustmentHandles AdjustmentHandle
		{
			get { return (AdjustmentHandles)handle; }
		}

		/// <summary>
		/// Gets whether the pointer moved since <see cref="Start"/>.
		/// </summary>
		public bool MouseMoved
		{
			get { return mouseMoved; }
		}

		/// <summary>
		/// Gets the area of the view to repaint: the old and the new bounds of the dragged objects.
		/// </summary>
		public Rectangle InvalidRect
		{
			get { return invalidRect; }
		}

		/// <summary>
		/// Starts the drag at the specified point; false when the ObjectStartModifying handlers
		/// refuse it.
		/// </summary>
		public bool Start(Point point)
		{
			startPoint = point;
			currentPoint = point;

			foreach (var obj in objects)
			{
				Rectangle bounds = view.GetObjectRect(obj);
				startBounds[obj] = bounds;
				invalidRect = invalidRect.IsEmpty ? bounds : Rectangle.Union(invalidRect, bounds);
			}
			Inflate();

			return view.RaiseObjectModifying(target, this, true);
		}

		/// <summary>
		/// Moves the dragged handle to the specified point.
		/// </summary>
		public void Update(Point point)
		{
			if (point != startPoint)
				mouseMoved = true;
			currentPoint = point;

			foreach (var obj in objects)
			{
				Rectangle bounds = GetNewBounds(obj, point);
				invalidRect = Rectangle.Union(invalidRect, bounds);
			}
			Inflate();
		}

		/// <summary>
		/// Checks with the ObjectModifying handlers whether the objects can be dropped at the
		/// specified point.
		/// </summary>
		public bool IsAllowed(Point point)
		{
			currentPoint = point;
			return view.RaiseObjectModifying(target, this, false);
		}

		/// <summary>
		/// Returns the cursor for the specified point: <see cref="CursorHint.Disallow"/> where the
		/// drop is refused, else no change.
		/// </summary>
		public CursorHint ValidateAndSetCursor(Point point)
		{
			if (!mouseMoved)
				return CursorHint.DontChange;

			return IsAllowed(point) ? CursorHint.DontChange : CursorHint.Disallow;
		}

		/// <summary>
		/// Asks the state to end the drag (a handler cancelled it).
		/// </summary>
		public void CancelNow()
		{
			cancelled = true;
		}

		/// <summary>
		/// Gets whether the drag has been cancelled by a handler.
		/// </summary>
		public bool ShouldCancelDrag()
		{
			return cancelled;
		}

		/// <summary>
		/// Drops the drag: the objects keep their bounds.
		/// </summary>
		public void Cancel()
		{
			view.RaiseObjectModifyCancelled(target, this);
		}

		/// <summary>
		/// Applies the drag ending at the specified point to the objects, as one undoable
		/// operation, and raises ObjectModified.
		/// </summary>
		public void Complete(Point point)
		{
			Update(point);

			float zoom = view.Worksheet != null ? view.Worksheet.ZoomFactor : 1f;
			if (zoom <= 0)
				zoom = 1f;

			Workbook workbook = target.Worksheet.Workbook;
			using (workbook.StartCompositeOperation())
			{
				foreach (var obj in objects)
				{
					Rectangle oldBounds = startBounds[obj];
					Rectangle newBounds = GetNewBounds(obj, point);

					// The change is applied to the offsets and the size in unzoomed pixels; the
					// object keeps its anchor cell.
					int dx = (int)Math.Round((newBounds.X - oldBounds.X) / zoom);
					int dy = (int)Math.Round((newBounds.Y - oldBounds.Y) / zoom);
					if (dx != 0)
						obj.HorizontalOffset = AddPixels(obj.HorizontalOffset, dx);
					if (dy != 0)
						obj.VerticalOffset = AddPixels(obj.VerticalOffset, dy);

					if (newBounds.Width != oldBounds.Width)
						obj.Width = new Measure(Math.Round(newBounds.Width / zoom), MeasureUnit.Pixel);
					if (newBounds.Height != oldBounds.Height)
						obj.Height = new Measure(Math.Round(newBounds.Height / zoom), MeasureUnit.Pixel);
				}
			}

			invalidRect = Rectangle.Union(invalidRect, view.GetObjectRect(target));
			Inflate();

			view.RaiseObjectModified(target, point, AdjustmentHandle);
		}

		/// <summary>
		/// Returns the bounds of an object with the dragged handle at the specified point.
		/// </summary>
		private Rectangle GetNewBounds(InteractiveObject obj, Point point)
		{
			Rectangle r = startBounds[obj];
			int dx = point.X - startPoint.X;
			int dy = point.Y - startPoint.Y;

			int left = r.Left, top = r.Top, right = r.Right, bottom = r.Bottom;
			switch ((AdjustmentHandles)handle)
			{
				case AdjustmentHandles.Move:
					return new Rectangle(r.X + dx, r.Y + dy, r.Width, r.Height);
				case AdjustmentHandles.TopLeft: left += dx; top += dy; break;
				case AdjustmentHandles.TopRight: right += dx; top += dy; break;
				case AdjustmentHandles.BottomRight: right += dx; bottom += dy; break;
				case AdjustmentHandles.BottomLeft: left += dx; bottom += dy; break;
				case AdjustmentHandles.TopCenter: top += dy; break;
				case AdjustmentHandles.MiddleRight: right += dx; break;
				case AdjustmentHandles.BottomCenter: bottom += dy; break;
				case AdjustmentHandles.MiddleLeft: left += dx; break;
			}

			// A handle dragged past the opposite edge leaves a one pixel object.
			if (right <= left)
				right = left + 1;
			if (bottom <= top)
				bottom = top + 1;

			if (KeepRatio && handle <= (int)AdjustmentHandles.BottomLeft && r.Width > 0 && r.Height > 0)
			{
				// The height follows the width; the fixed corner stays where it is.
				int height = (int)Math.Round((right - left) * (double)r.Height / r.Width);
				if (handle == (int)AdjustmentHandles.TopLeft || handle == (int)AdjustmentHandles.TopRight)
					top = bottom - height;
				else
					bottom = top + height;
			}

			return Rectangle.FromLTRB(left, top, right, bottom);
		}

		private static Measure AddPixels(Measure measure, int pixels)
		{
			double current = measure != null ? measure.ConvertTo(MeasureUnit.Pixel, null).Amount : 0;
			return new Measure(current + pixels, MeasureUnit.Pixel);
		}

		/// <summary>
		/// Grows the repaint area by the handle size, so the selection handles are repainted too.
		/// </summary>
		private void Inflate()
		{
			invalidRect.Inflate(8, 8);
		}
	}
}
