/*
 * Drives a mouse resize or move of one or more worksheet objects through Start, then any number of
 * Move or GetCursorHint calls, then Complete or Cancel. Start saves each object's placement and
 * bounds, and Move recomputes each object's cell, offsets and size from the drag point while
 * change notifications are suspended. Complete writes the final values a second time inside a
 * TrackChangesCommand scope, and Cancel puts the saved values back. Every object moves its
 * matching handle by the same vector, which comes from the initial object. Points, object bounds
 * and cell lookups are all shifted into one shared coordinate frame before any geometry is
 * compared.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

using IxvoTran.Spreadsheet.Wpf;

namespace A
{
	/// <summary>
	/// Klasa za reprezentaciju objekta koji se resize-uje.
	/// </summary>
	class ObjectResizeInteraction
	{
		private WorkbookView workbookView;
		private WorksheetViewControl pane;
		private InteractiveObject initialObject;
		private IEnumerable<InteractiveObject> objects;
		/// <summary>
		/// Handle index as mapped by AdjustmentHandle: 0 to 3 are the corners clockwise from
		/// top-left, 4 to 7 are the edge centers top, right, bottom and left, and 8 is a move.
		/// </summary>
		private int handle;
		private Point startPoint;
		private Point currentPoint;
		private bool handled;
		/// <summary>
		/// Becomes true once the pointer passes the drag threshold and never goes back to false, so
		/// small jitter after pressing never resizes anything.
		/// </summary>
		private bool mouseMoved;
		
		/// <summary>
		/// Holds the values saved for one object when the drag starts. CommitResize later reuses it
		/// to hold the final values.
		/// </summary>
		private class ObjectState
		{
			public Rect Bounds;
			public Rect OriginalBounds;

			public int FromColumn;
			public int FromRow;
			public Measure HorizontalOffset;
			public Measure VerticalOffset;
			public Measure Width;
			public Measure Height;
		}
		/// <summary>
		/// Filled only by SaveStates. Move, Complete, Cancel and CanResize all index into it, so a
		/// successful Start must come before any of them.
		/// </summary>
		private Dictionary<InteractiveObject, ObjectResizeInteraction.ObjectState> originalStates;
		private bool keepRatio;
	
		/// <summary>
		/// Konstruktor klase ObjectResizeInteraction.
		/// </summary>
		public ObjectResizeInteraction(WorkbookView workbookView, WorksheetViewControl pane, InteractiveObject initialObject, IEnumerable<InteractiveObject> objects, int handle)
		{
			// The initial object is the reference for the shared handle offset, so it must exist
			// even when a list of objects is given.
			if (initialObject == null)
				throw new ArgumentNullException("initialObject");
			this.workbookView = workbookView;
			this.pane = pane;
			this.initialObject = initialObject;
			// Copying the objects to an array means every later loop sees the same set. With no
			// list, only the initial object is handled.
			this.objects = objects != null ? objects.ToArray() : new InteractiveObject[] { initialObject };
			this.handle = handle;
            originalStates = new Dictionary<InteractiveObject, ObjectState>();
		}
		
		/// <summary>
		/// Poziva se kada se pocne sa resize-ovanjem objekta.
		/// </summary>
		public bool Start(Point point)
		{
			// Start, Move, Complete and GetCursorHint all shift their point first, so the point is
			// comparable with the bounds that SaveStates records.
			point = AdjustPoint(point);
			startPoint = point;
			currentPoint = point;
			bool started = false;
			// If any object is refused, no state is saved and the caller gets false.
			if (CanStart())
			{
				SaveStates(point);
				started = true;
			}
			return started;
		}

		/// <summary>
		/// Poziva se kada se mis pomera za vreme resize-ovanja.
		/// </summary>
		public void Move(Point point)
		{
			point = AdjustPoint(point);
			// Until the threshold is crossed, only currentPoint is tracked and the objects stay at
			// their saved placement.
			if (!mouseMoved)
			{
				if (UUZ.UZ(point, startPoint) > MCA.ZA)
				{
					mouseMoved = true;
				}
			}
			currentPoint = point;
			if (mouseMoved)
			{
				UpdateObjects(point);
			}
		}

		/// <summary>
		/// Poziva se kada se zavrsi resize-ovanje.
		/// </summary>
		public void Complete(Point point)
		{
			point = AdjustPoint(point);
			// This runs whether or not the mouse moved past the threshold.
			CommitResize(point);
		}

		private Point AdjustPoint(Point point)
		{
			// After conversion, the point is shifted by the X and Y difference between the rects
			// HF gives for the pane's first cell and its origin cell. GetObjectBounds applies the
			// same shift and GetCellAt applies the reverse one.
			point = workbookView.GR(pane, point);

			Rect first = workbookView.HF(pane.FirstColumn, pane.FirstRow, pane);
			Rect origin = workbookView.HF(pane.OriginColumn, pane.OriginRow, pane);
			point.X += first.X - origin.X;
			point.Y += first.Y - origin.Y;

			return point;
		}

		public void Cancel()
		{
			// The saved values go back first, and only then is each object passed to ZB.
			RestoreStates();
			foreach (InteractiveObject obj in objects)
			{
				workbookView.ZB(obj, this);
			}
		}

		private bool CanStart()
		{
			foreach (InteractiveObject obj in objects)
			{
				if (!workbookView.LR(obj, this, true))
					return false;
			}

			return true;
		}

		private void SaveStates(Point point)
		{
			// Notifications are turned off for every object before any bounds are read or changed,
			// so the resize steps raise none until the commit or the restore.
			foreach (InteractiveObject obj in this.objects)
			{
				obj.SuspendChangeNotifications = true;
			}

			foreach (InteractiveObject obj in objects)
			{
				Rect bounds = GetObjectBounds(obj);
				// A duplicate object in the list makes Dictionary.Add throw. Bounds and
				// OriginalBounds start out equal.
				originalStates.Add(obj, new ObjectState()
				{
					OriginalBounds = bounds,
					Bounds = bounds,
					FromColumn = obj.FromColumn,
					FromRow = obj.FromRow,
					HorizontalOffset = obj.HorizontalOffset,
					VerticalOffset = obj.VerticalOffset,
					Width = obj.Width,
					Height = obj.Height
				});
			}
		}

		private void UpdateObjects(Point point)
		{
			// One offset is taken from the initial object's handle, and each object then adds it
			// to its own handle point. For example, with handle 2 and bounds at (10,20) sized 100
			// by 50, a point at (130,90) gives the offset (20,20).
			Vector offset = GetHandleOffset(this.initialObject, point);
			foreach (InteractiveObject obj in objects)
			{
				ResizeObject(obj, offset);
			}
		}

		private void CommitResize(Point point)
		{
			// The final geometry is applied once more at the release point, because the last Move
			// may have been at a different point.
			Vector offset = GetHandleOffset(this.initialObject, point);
			foreach (InteractiveObject obj in objects)
			{
				ResizeObject(obj, offset);
			}

			// This swaps values: the object goes back to its pre-drag values and the state takes
			// the final ones. The assignments in the using block below then change each object
			// from its original values straight to its final ones while notifications are on
			// again.
			foreach (InteractiveObject obj in objects)
			{
				ObjectState state = originalStates[obj];

				int fromColumn = obj.FromColumn;
				int fromRow = obj.FromRow;
				Measure horizontalOffset = obj.HorizontalOffset;
				Measure verticalOffset = obj.VerticalOffset;
				Measure width = obj.Width;
				Measure height = obj.Height;

				obj.FromColumn = state.FromColumn;
				obj.FromRow = state.FromRow;
				obj.HorizontalOffset = state.HorizontalOffset;
				obj.VerticalOffset = state.VerticalOffset;
				obj.Width = state.Width;
				obj.Height = state.Height;

				state.FromColumn = fromColumn;
				state.FromRow = fromRow;
				state.HorizontalOffset = horizontalOffset;
				state.VerticalOffset = verticalOffset;
				state.Width = width;
				state.Height = height;
			}

			foreach (InteractiveObject obj in objects)
			{
				obj.SuspendChangeNotifications = false;
			}

			// Every final value is assigned inside the scope of the command returned by QT.
			using (TrackChangesCommand command = Worksheet.QT())
			{
				foreach (InteractiveObject obj in objects)
				{
					ObjectState state = originalStates[obj];
					obj.FromColumn = state.FromColumn;
					obj.FromRow = state.FromRow;
					obj.HorizontalOffset = state.HorizontalOffset;
					obj.VerticalOffset = state.VerticalOffset;
					obj.Width = state.Width;
					obj.Height = state.Height;
				}
			}

			foreach (InteractiveObject obj in objects)
			{
				// AdjustmentHandle tells QB which kind of handle did the resize.
				workbookView.QB(obj, point, AdjustmentHandle);
			}
		}

		private void RestoreStates()
		{
			foreach (InteractiveObject obj in objects)
			{
				ObjectState state = originalStates[obj];
				obj.FromColumn = state.FromColumn;
				obj.FromRow = state.FromRow;
				obj.HorizontalOffset = state.HorizontalOffset;
				obj.VerticalOffset = state.VerticalOffset;
				obj.Width = state.Width;
				obj.Height = state.Height;
			}

			foreach (InteractiveObject obj in objects)
			{
				obj.SuspendChangeNotifications = false;
			}

			foreach (InteractiveObject obj in objects)
			{
				workbookView.JU(obj);
			}
		}

		private Vector GetHandleOffset(InteractiveObject obj, Point point)
		{
			// Bounds is never changed after SaveStates, so offsets are always measured against the
			// bounds from the start of the drag.
			Rect bounds = originalStates[obj].Bounds;
			Point center = UUZ.JA(bounds);
			switch (handle)
			{
				case 0:
					return new Vector(point.X - bounds.Left, point.Y - bounds.Top);
				case 1:
					return new Vector(point.X - bounds.Right, point.Y - bounds.Top);
				case 2:
					return new Vector(point.X - bounds.Right, point.Y - bounds.Bottom);
				case 3:
					return new Vector(point.X - bounds.Left, point.Y - bounds.Bottom);
				case 4:
					return new Vector(point.X - center.X, point.Y - bounds.Top);
				case 5:
					return new Vector(point.X - bounds.Right, point.Y - center.Y);
				case 6:
					return new Vector(point.X - center.X, point.Y - bounds.Bottom);
				case 7:
					return new Vector(point.X - bounds.Left, point.Y - center.Y);
				case 8:
					// For a move, the offset is simply the drag distance from the start point.
					return new Vector(point.X - startPoint.X, point.Y - startPoint.Y);
				default:
					return new Vector();
			}
		}

		/// <summary>
		/// This reverses GetHandleOffset for the same object. With bounds at (10,20) sized 100 by
		/// 50 and offset (20,20), handle 2 gives (130,90).
		/// </summary>
		private Point GetHandlePoint(InteractiveObject obj, Vector offset)
		{
			Rect bounds = originalStates[obj].Bounds;
			Point center = UUZ.JA(bounds);
			switch (handle)
			{
				case 0:
					return new Point(bounds.Left + offset.X, bounds.Top + offset.Y);
				case 1:
					return new Point(bounds.Right + offset.X, bounds.Top + offset.Y);
				case 2:
					return new Point(bounds.Right + offset.X, bounds.Bottom + offset.Y);
				case 3:
					return new Point(bounds.Left + offset.X, bounds.Bottom + offset.Y);
				case 4:
					return new Point(center.X + offset.X, bounds.Top + offset.Y);
				case 5:
					return new Point(bounds.Right + offset.X, center.Y + offset.Y);
				case 6:
					return new Point(center.X + offset.X, bounds.Bottom + offset.Y);
				case 7:
					return new Point(bounds.Left + offset.X, center.Y + offset.Y);
				case 8:
					return new Point(startPoint.X + offset.X, startPoint.Y + offset.Y);
				default:
					return new Point();
			}
		}

		private void ResizeObject(InteractiveObject obj, Vector offset)
		{
			Rect firstCell = GetCellBounds(0, 0);
			// Limits span from cell (0,0) to the cell at indices MCA.O minus 1 and MCA.J minus 1,
			// and CalculateBounds clamps against them.
			Rect lastCell = GetCellBounds(MCA.O - 1, MCA.J - 1);
			Rect limits = UUZ.SA(firstCell.Left, firstCell.Top, lastCell.Right, lastCell.Bottom);
			Point handlePoint = GetHandlePoint(obj, offset);
			ObjectState state = originalStates[obj];
			Rect bounds = state.Bounds;
			Rect originalBounds = state.OriginalBounds;
			int column = obj.FromColumn;
			int row = obj.FromRow;
			Measure horizontalOffset = obj.HorizontalOffset;
			Measure verticalOffset = obj.VerticalOffset;
			Measure width = null;
			Measure height = null;
			bounds = CalculateBounds(bounds, originalBounds, limits, handlePoint, handle);
			// A cell-locked object keeps its column and row, and only its offsets from that anchor
			// are recomputed.
			if (obj.IsLockedToCell)
			{
				Rect anchorBounds = GetCellBounds(column, row);
				if (obj.Anchor == ObjectAnchor.ToCell)
				{
					CellRange mergedCell = Worksheet.GetMergedCell(column, row);
					if (mergedCell != null)
					{
						// A merged anchor counts only when the anchor is ToCell and the object
						// regards merged cells. The offsets are then measured from the whole
						// merged range.
						if (obj.RegardsMergedCells)
						{
							anchorBounds = GetRangeBounds(mergedCell.Left, mergedCell.Top, mergedCell.Right, mergedCell.Bottom);
						}
					}
				}

				horizontalOffset = UUZ.JZ(bounds.X - anchorBounds.Left, horizontalOffset.Unit);
				verticalOffset = UUZ.JZ(bounds.Y - anchorBounds.Top, verticalOffset.Unit);
				// For anchor positions on the right or bottom, the anchor's width or height is
				// subtracted from the matching offset.
				if (obj.AnchorPosition == ObjectAnchorPosition.TopRight)
				{
					horizontalOffset -= UUZ.JZ(anchorBounds.Width, horizontalOffset.Unit).Amount;
				}
				else if (obj.AnchorPosition == ObjectAnchorPosition.BottomLeft)
				{
					verticalOffset -= UUZ.JZ(anchorBounds.Height, verticalOffset.Unit).Amount;
				}
				else if (obj.AnchorPosition == ObjectAnchorPosition.BottomRight)
				{
					horizontalOffset -= UUZ.JZ(anchorBounds.Width, horizontalOffset.Unit).Amount;
					verticalOffset -= UUZ.JZ(anchorBounds.Height, verticalOffset.Unit).Amount;
				}
			}
			else if (obj.Anchor == ObjectAnchor.ToCell)
			{
				// A ToCell object takes the cell under its new top-left corner as its anchor. If
				// no cell is found there, it keeps its current column and row.
				Cell cell = GetCellAt(bounds.X, bounds.Y);
				if (cell == null)
				{
					cell = Worksheet.Cells[column, row];
				}

				Rect cellBounds = GetCellBounds(cell.Column, cell.Row);
				column = cell.Column;
				row = cell.Row;
				horizontalOffset = UUZ.JZ(bounds.X - cellBounds.Left, horizontalOffset.Unit);
				verticalOffset = UUZ.JZ(bounds.Y - cellBounds.Top, verticalOffset.Unit);
			}
			else
			{
				// Any other object gets offsets measured from cell (0,0).
				Rect origin = firstCell;
				horizontalOffset = UUZ.JZ(bounds.X - origin.Left, horizontalOffset.Unit);
				verticalOffset = UUZ.JZ(bounds.Y - origin.Top, verticalOffset.Unit);
			}

			// Width and height are replaced only when they changed, so a pure move leaves the
			// stored Measure values as they were.
			if (bounds.Width != originalBounds.Width)
			{
				width = UUZ.JZ(bounds.Width, horizontalOffset.Unit);
			}

			if (bounds.Height != originalBounds.Height)
			{
				height = UUZ.JZ(bounds.Height, verticalOffset.Unit);
			}

			obj.FromColumn = column;
			obj.FromRow = row;
			obj.HorizontalOffset = horizontalOffset;
			obj.VerticalOffset = verticalOffset;
			if (width != null)
			{
				obj.Width = width;
			}

            if (height != null)
			{
				obj.Height = height;
			}

			workbookView.JU(obj);
		}

		private Rect CalculateBounds(Rect bounds, Rect originalBounds, Rect limits, Point point, int handle)
		{
			// A move keeps the size and shifts the original bounds by the drag distance. If the
			// result leaves the limits, it is pushed back in, so with limits starting at 0 a left
			// edge at -5 becomes 0.
			if (handle == 8)
			{

				bounds = originalBounds;
				bounds.Offset(point.X - startPoint.X, point.Y - startPoint.Y);
				if (!limits.IsEmpty)
				{
					if (bounds.Left < limits.Left)
					{
						bounds.X = limits.X;
					}

					if (bounds.Top < limits.Top)
					{
						bounds.Y = limits.Y;
					}

					if (bounds.Right > limits.Right)
					{
						bounds.X = limits.Right - bounds.Width;
					}

					if (bounds.Bottom > limits.Bottom)
					{
						bounds.Y = limits.Bottom - bounds.Height;
					}
				}

				return bounds;
			}

			// For resizing, the handle point is first clamped into the limits. CanResize passes
			// Rect.Empty, so no clamping happens there.
			if (!limits.IsEmpty)
			{
				point.X = Math.Min(point.X, limits.Right);
				point.X = Math.Max(point.X, limits.Left);
				point.Y = Math.Min(point.Y, limits.Bottom);
				point.Y = Math.Max(point.Y, limits.Top);
			}

			// Each case passes the edges that the handle doesn't move from the original bounds,
			// and the point's coordinates for the edges it does move.
			switch (handle)
			{
				case 0:
					bounds = UUZ.SA(point.X, point.Y, bounds.Right, bounds.Bottom);
					break;
				case 1:
					bounds = UUZ.SA(bounds.Left, point.Y, point.X, bounds.Bottom);
					break;
				case 2:
					bounds = UUZ.SA(bounds.Left, bounds.Top, point.X, point.Y);
					break;
				case 3:
					bounds = UUZ.SA(point.X, bounds.Top, bounds.Right, point.Y);
					break;
				case 4:
					bounds = UUZ.SA(bounds.Left, point.Y, bounds.Right, bounds.Bottom);
					break;
				case 5:
					bounds = UUZ.SA(bounds.Left, bounds.Top, point.X, bounds.Bottom);
					break;
				case 6:
					bounds = UUZ.SA(bounds.Left, bounds.Top, bounds.Right, point.Y);
					break;
				case 7:
					bounds = UUZ.SA(point.X, bounds.Top, bounds.Right, bounds.Bottom);
					break;
			}

			// The ratio stays 1 when either original side is zero.
			double ratio = 1;
			if (KeepRatio)
			{
				if (originalBounds.Width > 0)
				{
					if (originalBounds.Height > 0)
					{
						ratio = originalBounds.Width / originalBounds.Height;
					}
				}

			switch (handle)
			{
				case 4:
				case 6:
					break;
				default:
					// For every handle except the top and bottom centers, the height follows the
					// width. For example, 100 by 50 gives a ratio of 2, so a width of 140 gives a
					// height of 70.
					bounds.Height = bounds.Width / ratio;
					break;
			}

				if (handle == 4 || handle == 6)
				{
					// The top and bottom center handles change only the height, so there the width
					// follows the height instead.
					bounds.Width = bounds.Height * ratio;
				}
				else if (handle == 0)
				{
					// Dragging the top-left corner keeps the right and bottom edges where they
					// were after the height changes.
					double dx = originalBounds.Right - bounds.Right;
					double dy = originalBounds.Bottom - bounds.Bottom;
					bounds.Offset(dx, dy);
				}
				else if (handle == 1)
				{
					// Dragging the top-right corner keeps the left and bottom edges where they
					// were after the height changes.
					double dx = originalBounds.Left - bounds.Left;
					double dy = originalBounds.Bottom - bounds.Bottom;
					bounds.Offset(dx, dy);
				}
			}

			bool clipped = false;
			if (!limits.IsEmpty)
			{
				if (!limits.Contains(bounds))
				{
					// Each edge is clamped into the limits. A negative width or height before
					// clamping is turned negative again afterwards, so an inverted drag stays
					// inverted.
					bool flipX = bounds.Width < 0;
					bool flipY = bounds.Height < 0;
					bounds = UUZ.SA(Math.Min(Math.Max(limits.Left, bounds.Left), limits.Right), Math.Min(Math.Max(limits.Top, bounds.Top), limits.Bottom), Math.Max(Math.Min(limits.Right, bounds.Right), limits.Left), Math.Max(Math.Min(limits.Bottom, bounds.Bottom), limits.Top));
					if (flipX)
					{
						bounds.X = bounds.Right;
						bounds.Width = -bounds.Width;
					}

					if (flipY)
					{
						bounds.Y = bounds.Bottom;
						bounds.Height = -bounds.Height;
					}

					clipped = true;
				}
			}

			if (KeepRatio)
			{
				if (clipped)
				{
					if (bounds.Width != 0)
					{
						if (bounds.Height != 0)
						{
							// After clipping, the side that is too long is shortened to restore
							// the ratio. With a ratio of 2, a clipped size of 120 by 80 gives 1.5,
							// so the height becomes 60.
							double currentRatio = bounds.Width / bounds.Height;
							if (Math.Abs(currentRatio) < ratio)
							{
								bounds.Height = bounds.Width / ratio;
							}
							else if (Math.Abs(currentRatio) > ratio)
							{
								bounds.Width = bounds.Height * ratio;
							}
						}
					}
				}
			}

			return bounds;
		}
		public bool CanResize(Point point)
		{
			Vector offset = GetHandleOffset(this.initialObject, point);
			foreach (InteractiveObject obj in this.objects)
			{
				Point handlePoint = GetHandlePoint(obj, offset);
				ObjectState state = originalStates[obj];
				// Sizes are checked without limits. If any object's width or height falls below
				// TGZ.O in absolute value, the whole resize is refused before QF or LR are asked.
				Rect bounds = CalculateBounds(state.Bounds, state.OriginalBounds, Rect.Empty, handlePoint, this.handle);
				if (Math.Abs(bounds.Width) < TGZ.O || Math.Abs(bounds.Height) < TGZ.O)
				{
					return false;
				}
			}

			foreach (InteractiveObject obj in this.objects)
			{
				// These loops check the object of each pass.
				if (!workbookView.QF(obj))
					return false;
			}

			foreach (InteractiveObject obj in this.objects)
			{
				// This passes false to LR, where CanStart passed true.
				if (!workbookView.LR(obj, this, false))
					return false;
			}

			return true;
		}
		public CursorHint GetCursorHint(Point point)
		{
			point = AdjustPoint(point);
			if (!mouseMoved)
			{
				if (UUZ.UZ(point, startPoint) > MCA.ZA)
				{
					mouseMoved = true;
				}
			}

			if (mouseMoved)
			{
				// Disallow is returned only after the drag threshold is crossed and CanResize
				// refuses. Every other case returns DontChange.
				if (!CanResize(point))
				{
					return CursorHint.Disallow;
				}

				return CursorHint.DontChange;
			}

			return CursorHint.DontChange;
		}
		public void SetHandled()
		{
			handled = true;
		}
		public bool IsHandled()
		{
			return handled;
		}
		private Rect GetCellBounds(int column, int row)
		{
			int originColumn = pane.OriginColumn;
			int originRow = pane.OriginRow;
			// The cell rect is taken relative to the pane's origin cell and then passed through
			// FR, the same as object bounds in GetObjectBounds.
			Rect bounds = workbookView.YF(column, row, originColumn, originRow, pane);
			bounds = workbookView.FR(pane, bounds);
			return bounds;
		}
		private Rect GetRangeBounds(int left, int top, int right, int bottom)
		{
			return workbookView.NF(left, top, right, bottom, pane);
		}
		private Cell GetCellAt(double x, double y)
		{
			Point point = new Point(x, y);
			Rect first = workbookView.HF(pane.FirstColumn, pane.FirstRow, pane);
			Rect origin = workbookView.HF(pane.OriginColumn, pane.OriginRow, pane);
			// This applies the reverse of the shift in AdjustPoint before the cell is looked up
			// with KO.
			point.Offset(origin.X - first.X, origin.Y - first.Y);
			return workbookView.KO(point, pane);
		}
		private Rect GetObjectBounds(InteractiveObject obj)
		{
			Rect bounds = workbookView.LO(obj, pane);
			bounds = workbookView.FR(pane, bounds);
			Rect first = workbookView.HF(pane.FirstColumn, pane.FirstRow, pane);
			Rect origin = workbookView.HF(pane.OriginColumn, pane.OriginRow, pane);
			// This applies the same shift as AdjustPoint, so saved bounds and drag points can be
			// compared directly.
			bounds.Offset(first.X - origin.X, first.Y - origin.Y);
			return bounds;
		}
		/// <summary>
		/// Property that returns the type of the handle tha is being used for resizing.
		/// </summary>
		public AdjustmentHandles AdjustmentHandle
		{
			get
			{
				AdjustmentHandles[] handles = new AdjustmentHandles[]
				{
					AdjustmentHandles.ResizeTopLeft,
					AdjustmentHandles.ResizeTopRight,
					AdjustmentHandles.ResizeBottomRight,
					AdjustmentHandles.ResizeBottomLeft,
					AdjustmentHandles.ResizeTopCenter,
					AdjustmentHandles.ResizeMiddleRight,
					AdjustmentHandles.ResizeBottomCenter,
					AdjustmentHandles.ResizeMiddleLeft,
					AdjustmentHandles.Move
				};
				// Any handle outside 0 to 8 reports None.
				if (handle >= 0)
				{
					if (handle < handles.Length)
					{
						return handles[handle];
					}
				}

				return AdjustmentHandles.None;
			}
		}
		/// <summary>
		/// Property that returns the current point during resizing.
		/// </summary>
		public Point CurrentPoint
		{
			get
			{
				return currentPoint;
			}
		}
		/// <summary>
		/// Property that returns whethet the mouse has been moved during reszing.
		/// </summary>
		public bool MouseMoved
		{
			get
			{
				return mouseMoved;
			}
		}
		/// <summary>
		/// Property that returns the worksheet to which the resizing belongs.
		/// </summary>
		public Worksheet Worksheet
		{
			get
			{
				return workbookView.ActiveWorksheet;
			}
		}
		/// <summary>
		/// Property that returns whether the resizing keep ratio.
		/// </summary>
		public bool KeepRatio
		{
			get
			{
				return keepRatio;
			}
			set
			{
				keepRatio = value;
			}
		}
	}
}
