/*
 * Drives a mouse drag that moves or resizes a selection of sheet objects together. Pointer
 * positions are mapped into the pane and shifted from the origin cell to the first visible cell.
 * The offset between the pointer and the grabbed handle of the active object is then applied to
 * the same handle of every selected object. Begin must return true before Update, End, Abort or
 * CanAdjust are used, because it captures each object's anchor, offsets, size and bounds into
 * states, which all of them index. End swaps the original values back in with notifications
 * suspended, then rewrites the final values inside a Worksheet.HI() scope. Abort restores the
 * captured values.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO.Compression;
using System.Linq;
using System.Reflection.Emit;
using System.Xml.Linq;
using System.Xml.Serialization;
using System.Windows;
using IxvoTran.Common;
using IxvoTran.Spreadsheet.Wpf;

namespace A
{
	/// <summary>
	/// Handles modifications for multiple selected objects
	/// in sequence.
	/// </summary>
	internal class MultiObjectModification
	{
		/// <summary>
		/// Backing field for KeepRatio, read by ComputeBounds on every call.
		/// </summary>
		private bool keepRatio;

		private WorkbookView view;

		private OOV pane;

		/// <summary>
		/// The object whose handle was grabbed; its captured bounds turn the pointer position into
		/// the drag vector. It must be in the selection, because its entry in states is looked up.
		/// </summary>
		private InteractiveObject activeObject;

		/// <summary>
		/// Copied with ToArray, so later changes to the caller's sequence do not affect the
		/// operation. A null selection means only the active object is modified.
		/// </summary>
		private IEnumerable<InteractiveObject> objects;

		/// <summary>
		/// Values 0 to 3 are corners (top-left, top-right, bottom-right, bottom-left), 4 to 7 are
		/// edge midpoints (top, right, bottom, left), and 8 is a move, matching the
		/// AdjustmentHandle table. Any other value yields a zero vector and leaves bounds
		/// unchanged.
		/// </summary>
		private int handleIndex;

		/// <summary>
		/// The transformed pointer position at Begin. It is the reference for the drag threshold
		/// and for moves (handle 8).
		/// </summary>
		private Point startPoint;

		private Point currentPoint;

		/// <summary>
		/// Set by Mark and read by IsMarked; nothing else in this class reads it.
		/// </summary>
		private bool marked;

		/// <summary>
		/// Once set it is never cleared, so small movements back near the start still count as a
		/// drag.
		/// </summary>
		private bool mouseMoved;

		/// <summary>
		/// One snapshot per selected object, filled once by Initialize. Calling Begin twice
		/// successfully throws on the duplicate keys.
		/// </summary>
		private Dictionary<InteractiveObject, ObjectState> states;

		/// <summary>
		/// Initializes a new instance of the
		/// MultiObjectModification class.
		/// </summary>
		public MultiObjectModification(WorkbookView view, OOV pane, InteractiveObject activeObject,
			IEnumerable<InteractiveObject> selection, int handle)
		{
			if (activeObject == null)
				throw new ArgumentNullException("activeObject");

			this.view = view;
			this.pane = pane;
			this.activeObject = activeObject;
			this.objects = selection != null ?
				selection.ToArray() : new InteractiveObject[] { activeObject };

			handleIndex = handle;
			states = new Dictionary<InteractiveObject, MultiObjectModification.ObjectState>();
		}

		/// <summary>
		/// Begins a new modification process.
		/// </summary>
		public bool Begin(Point point)
		{
			point = TransformPoint(point);

			startPoint = point;
			currentPoint = point;

			bool flag = false;
			// If any object is refused by view.AG, nothing is captured and false is returned, so
			// the other methods must not be called.
			if (CanModify())
			{
				Initialize(point);
				flag = true;
			}

			return flag;
		}

		public void Update(Point point)
		{
			point = TransformPoint(point);

			if (!mouseMoved)
			{
				// Movements whose HGV.LV distance from the start point is not above XVV.VF are
				// ignored until the threshold is first exceeded.
				if (HGV.LV(point, startPoint) > XVV.VF)
					mouseMoved = true;
			}

			// CurrentPoint follows the pointer even before the drag threshold is passed.
			currentPoint = point;
			if (mouseMoved)
			{
				Modify(point);
			}
		}

		/// <summary>
		/// Ends the current modification process.
		/// </summary>
		public void End(Point point)
		{
			point = TransformPoint(point);
			// Complete runs whether or not mouseMoved was set, so the end point is always applied.
			Complete(point);
		}

		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		private Point TransformPoint(Point point)
		{
			// After view.VG maps the point into the pane, it is shifted by the offset between the
			// first visible cell and the origin cell. For example, a first-cell rectangle at X 300
			// and an origin-cell rectangle at X 0 move X 50 to 350. GetObjectBounds applies the
			// same shift, so pointer and object bounds share one space; GetCellAt reverses it.
			point = view.VG(pane, point);

			Rect rect =
				view.GH(pane.FirstColumn, pane.FirstRow, pane);
			Rect rect1 =
				view.GH(pane.OriginColumn, pane.OriginRow, pane);

			point.X += rect.X - rect1.X;
			point.Y += rect.Y - rect1.Y;

			return point;
		}

		public void Abort()
		{
			// Cancel restores the captured values before view.QG is told about each object.
			Cancel();

			foreach (InteractiveObject obj in objects)
			{
				view.QG(obj, this);
			}

		}

		/// <summary>
		/// Checks whether the object(s) can be modified.
		/// </summary>
		private bool CanModify()
		{
			foreach (InteractiveObject obj in objects)
			{
				// CanModify passes true as the third argument of view.AG, while CanAdjust passes
				// false.
				if (!view.AG(obj, this, true))
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Initializes the object(s) being modified
		/// and all data for the modification.
		/// </summary>
		private void Initialize(Point point)
		{
			// Notifications are suspended on all objects before any state is captured. Complete
			// and Cancel re-enable them.
			foreach (InteractiveObject obj in objects)
			{
				obj.SuspendChangeNotifications = true;
			}

			foreach (InteractiveObject obj1 in objects)
			{
				Rect rect = GetObjectBounds(obj1);

				ObjectState state =
					new ObjectState();

				// Bounds and OriginalBounds start out equal, in the shifted coordinate space
				// shared with the pointer. The anchor, offset and size fields keep the pre-drag
				// values that Cancel and Complete restore.
				state.Bounds = rect;
				state.OriginalBounds = rect;
				state.FromColumn = obj1.FromColumn;
				state.FromRow = obj1.FromRow;
				state.HorizontalOffset = obj1.HorizontalOffset;
				state.VerticalOffset = obj1.VerticalOffset;
				state.Width = obj1.Width;
				state.Height = obj1.Height;

				states.Add(obj1, state);
			}
		}

		/// <summary>
		/// Modifies the object(s) using a given point.
		/// </summary>
		private void Modify(Point point)
		{
			// The vector comes from the active object only, so every object's handle moves by the
			// same amount.
			Vector vector = GetAdjustmentVector(activeObject, point);

			foreach (InteractiveObject obj in objects)
			{
				ModifyObject(obj, vector);
			}
		}

		/// <summary>
		/// Ends the current modification process.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		private void Complete(Point point)
		{
			Vector vector = GetAdjustmentVector(activeObject, point);

			foreach (InteractiveObject obj in objects)
			{
				ModifyObject(obj, vector);
			}

			// After this swap each object again holds its pre-drag values, and its state holds the
			// final ones.
			foreach (InteractiveObject obj2 in objects)
			{
				ObjectState state = states[obj2];

				int num = obj2.FromColumn;
				int num1 = obj2.FromRow;
				Measure horizontalOffset = obj2.HorizontalOffset;
				Measure verticalOffset = obj2.VerticalOffset;
				Measure measure = obj2.Width;
				Measure measure1 = obj2.Height;

				obj2.FromColumn = state.FromColumn;
				obj2.FromRow = state.FromRow;
				obj2.HorizontalOffset = state.HorizontalOffset;
				obj2.VerticalOffset = state.VerticalOffset;
				obj2.Width = state.Width;
				obj2.Height = state.Height;

				state.FromColumn = num;
				state.FromRow = num1;
				state.HorizontalOffset = horizontalOffset;
				state.VerticalOffset = verticalOffset;
				state.Width = measure;
				state.Height = measure1;
			}

			foreach (InteractiveObject obj3 in objects)
			{
				obj3.SuspendChangeNotifications = false;
			}

			// The final values are written back after notifications are re-enabled and inside the
			// Worksheet.HI() scope. As a result, each object changes straight from its pre-drag
			// values to its final ones.
			using (Worksheet.HI())
			{
				foreach (InteractiveObject obj4 in objects)
				{
					ObjectState state1 = states[obj4];

					obj4.FromColumn = state1.FromColumn;
					obj4.FromRow = state1.FromRow;
					obj4.HorizontalOffset = state1.HorizontalOffset;
					obj4.VerticalOffset = state1.VerticalOffset;
					obj4.Width = state1.Width;
					obj4.Height = state1.Height;
				}
			}

			foreach (InteractiveObject obj5 in objects)
			{
				// The view is told the end point and the handle used for each object.
				view.DG(obj5, point, AdjustmentHandle);
			}
		}

		/// <summary>
		/// Cancels the current modification process.
		/// </summary>
		private void Cancel()
		{
			foreach (InteractiveObject obj in objects)
			{
				ObjectState state = states[obj];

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
				// Each restored object is passed to view.XX, as ModifyObject does after each
				// change.
				view.XX(obj);
			}
		}

		/// <summary>
		/// Computes the adjustment vector of the object
		/// for a given adjustment point.
		/// </summary>
		private Vector GetAdjustmentVector(InteractiveObject obj, Point point)
		{
			// Returns the offset from the grabbed handle's position on the object's captured
			// bounds to the pointer. Example: with handle 2 and bounds Right 110, Bottom 60,
			// pointer (130, 70) gives (20, 10). A move (handle 8) measures from startPoint
			// instead.
			Rect lastRect = states[obj].Bounds;
			Point center = HGV.GF(lastRect);
			switch (handleIndex)
			{
				case 0:
					return new Vector(point.X - lastRect.Left, point.Y - lastRect.Top);
				case 1:
					return new Vector(point.X - lastRect.Right, point.Y - lastRect.Top);
				case 2:
					return new Vector(point.X - lastRect.Right, point.Y - lastRect.Bottom);
				case 3:
					return new Vector(point.X - lastRect.Left, point.Y - lastRect.Bottom);

				case 4:
					return new Vector(point.X - center.X, point.Y - lastRect.Top);
				case 5:
					return new Vector(point.X - lastRect.Right, point.Y - center.Y);
				case 6:
					return new Vector(point.X - center.X, point.Y - lastRect.Bottom);
				case 7:
					return new Vector(point.X - lastRect.Left, point.Y - center.Y);

				case 8:
					return new Vector(point.X - startPoint.X, point.Y - startPoint.Y);
			}

			return new Vector();
		}

		/// <summary>
		/// Computes the position of the object on
		/// which a given adjustment point should be placed.
		/// </summary>
		private Point GetAdjustmentPoint(InteractiveObject obj, Vector vector)
		{
			// Inverse of GetAdjustmentVector on each object's own bounds. For the active object it
			// returns the pointer itself. For another object with Right 200, Bottom 90 and vector
			// (20, 10), handle 2 gives (220, 100).
			Rect lastRect = states[obj].Bounds;
			Point center = HGV.GF(lastRect);
			switch (handleIndex)
			{
				case 0:
					return new Point(lastRect.Left + vector.X,
						lastRect.Top + vector.Y);
				case 1:
					return new Point(lastRect.Right + vector.X,
						lastRect.Top + vector.Y);
				case 2:
					return new Point(lastRect.Right + vector.X,
						lastRect.Bottom + vector.Y);
				case 3:
					return new Point(lastRect.Left + vector.X,
						lastRect.Bottom + vector.Y);

				case 4:
					return new Point(center.X + vector.X, lastRect.Top + vector.Y);
				case 5:
					return new Point(lastRect.Right + vector.X, center.Y + vector.Y);
				case 6:
					return new Point(center.X + vector.X, lastRect.Bottom + vector.Y);
				case 7:
					return new Point(lastRect.Left + vector.X, center.Y + vector.Y);

				case 8:
					return new Point(startPoint.X + vector.X, startPoint.Y + vector.Y);
			}

			return new Point();
		}

		/// <summary>
		/// Modifies a given object with a specified vector.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		private void ModifyObject(InteractiveObject obj, Vector vector)
		{
			// The clamping region runs from the top-left of cell (0, 0) to the bottom-right of the
			// cell at (XVV.P - 1, XVV.O - 1).
			Rect rect = GetCellBounds(0, 0);
			Rect rect1 = GetCellBounds(
				XVV.P - 1, XVV.O - 1);

			Rect bounds =
				HGV.KF(rect.Left, rect.Top, rect1.Right, rect1.Bottom);

			Point point = GetAdjustmentPoint(obj, vector);

			ObjectState state = states[obj];

			Rect rect2 = state.Bounds;
			Rect rect3 = state.OriginalBounds;

			// These are the object's current values, which during a drag are those of the previous
			// step. Their units are reused for the new offsets.
			int origColumn = obj.FromColumn;
			int origRow = obj.FromRow;
			Measure measure = obj.HorizontalOffset;
			Measure measure1 = obj.VerticalOffset;

			Measure width = null;
			Measure height = null;

			rect2 = ComputeBounds(rect2, rect3, bounds, point, handleIndex);

			if (obj.IsLockedToCell)
			{
				// An object locked to its cell keeps its column and row; only its offsets from
				// that cell are recomputed. The cell is replaced by its merged range when the
				// object is anchored to the cell and regards merged cells.
				Rect rect4 = GetCellBounds(origColumn, origRow);

				if (obj.Anchor == ObjectAnchor.ToCell)
				{
					CellRange crg = Worksheet.GetMergedCell(origColumn, origRow);

					if (crg != null)
					{
						if (obj.RegardsMergedCells)
							rect4 = GetRangeBounds(crg.Left, crg.Top,
								crg.Right, crg.Bottom);
					}
				}

				measure = HGV.XV((Measure)
					(rect2.X - rect4.Left), measure.Unit);
				measure1 = HGV.XV((Measure)
					(rect2.Y - rect4.Top), measure1.Unit);

				// For right or bottom anchor positions the offset is measured from the far edge.
				// For example, with cell Left 100 and Width 64 and the object at X 130, the
				// horizontal offset becomes the converted 30 minus the converted 64, so it is
				// negative.
				if (obj.AnchorPosition == ObjectAnchorPosition.TopRight)
				{
					measure -= HGV.XV((Measure)rect4.Width,
						measure.Unit).Amount;
				}
				else if (obj.AnchorPosition == ObjectAnchorPosition.BottomLeft)
				{
					measure1 -= HGV.XV((Measure)rect4.Height,
						measure1.Unit).Amount;
				}
				else if (obj.AnchorPosition == ObjectAnchorPosition.BottomRight)
				{
					measure -= HGV.XV((Measure)rect4.Width,
						measure.Unit).Amount;
					measure1 -= HGV.XV((Measure)rect4.Height,
						measure1.Unit).Amount;
				}
			}
			else if (obj.Anchor == ObjectAnchor.ToCell)
			{
				// An unlocked cell anchor moves to the cell under the new top-left corner. If no
				// cell is found there, it stays with the current cell.
				Cell cell = GetCellAt(rect2.X, rect2.Y);
				if (cell == null)
				{
					cell = Worksheet.Cells[origColumn, origRow];
				}

				Rect rect5 = GetCellBounds(cell.Column, cell.Row);

				origColumn = cell.Column;
				origRow = cell.Row;

				measure = HGV.XV((Measure)
					(rect2.X - rect5.Left), measure.Unit);
				measure1 = HGV.XV((Measure)
					(rect2.Y - rect5.Top), measure1.Unit);
			}
			else
			{
				// Objects not anchored to a cell take offsets from the top-left of cell (0, 0).
				Rect rect5 = rect;

				measure = HGV.XV((Measure)
					(rect2.X - rect5.Left), measure.Unit);
				measure1 = HGV.XV((Measure)
					(rect2.Y - rect5.Top), measure1.Unit);
			}

			// Width and height are written only when they differ from the captured size. A pure
			// move therefore leaves the size properties and their units untouched.
			if (rect2.Width != rect3.Width)
			{
				width = HGV.XV((Measure)rect2.Width,
					measure.Unit);
			}
			if (rect2.Height != rect3.Height)
			{
				height = HGV.XV((Measure)rect2.Height,
					measure1.Unit);
			}

			obj.FromColumn = origColumn;
			obj.FromRow = origRow;
			obj.HorizontalOffset = measure;
			obj.VerticalOffset = measure1;
			if (width != null)
				obj.Width = width;
			if (height != null)
				obj.Height = height;

			view.XX(obj);
		}

		/// <summary>
		/// Computes a new bounding rectangle for
		/// an object given new adjustment point
		/// and adjustment handle.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		private Rect ComputeBounds(Rect rect, Rect original, Rect bounds,
			Point point, int handle)
		{
			// A move shifts the original rectangle by the pointer's distance from startPoint, then
			// pushes it back inside the region. Example: region 0 to 1000, original X 950 with
			// width 100, moved +20, gives Right 1070, so X becomes 900. Left and top are tested
			// before right and bottom.
			if (handle == 8)
			{
				rect = original;
				rect.Offset(point.X - startPoint.X, point.Y - startPoint.Y);

				if (!bounds.IsEmpty)
				{
					if (rect.Left < bounds.Left)
						rect.X = bounds.X;
					if (rect.Top < bounds.Top)
						rect.Y = bounds.Y;
					if (rect.Right > bounds.Right)
						rect.X = bounds.Right - rect.Width;
					if (rect.Bottom > bounds.Bottom)
						rect.Y = bounds.Bottom - rect.Height;
				}

				return rect;
			}

			// For resizes the pointer itself is clamped into the region before any edge is moved.
			if (!bounds.IsEmpty)
			{
				point.X = Math.Min(point.X, bounds.Right);
				point.X = Math.Max(point.X, bounds.Left);

				point.Y = Math.Min(point.Y, bounds.Bottom);
				point.Y = Math.Max(point.Y, bounds.Top);
			}

			// Only the edges belonging to the grabbed handle take the pointer's coordinates; the
			// rest keep the values from rect.
			switch (handle)
			{
				case 0:
					rect = HGV.KF(point.X, point.Y, rect.Right, rect.Bottom);
					break;
				case 1:
					rect = HGV.KF(rect.Left, point.Y, point.X, rect.Bottom);
					break;
				case 2:
					rect = HGV.KF(rect.Left, rect.Top, point.X, point.Y);
					break;
				case 3:
					rect = HGV.KF(point.X, rect.Top, rect.Right, point.Y);
					break;

				case 4:
					rect = HGV.KF(rect.Left, point.Y, rect.Right, rect.Bottom);
					break;
				case 5:
					rect = HGV.KF(rect.Left, rect.Top, point.X, rect.Bottom);
					break;
				case 6:
					rect = HGV.KF(rect.Left, rect.Top, rect.Right, point.Y);
					break;
				case 7:
					rect = HGV.KF(point.X, rect.Top, rect.Right, rect.Bottom);
					break;
			}

			// The ratio falls back to 1 unless both original sides are positive. Example: 200 by
			// 100 gives 2, so a corner drag to width 300 sets height 150.
			double ratio = 1;
			if (KeepRatio)
			{
				if (original.Width > 0)
				{
					if (original.Height > 0)
					{
						ratio =
							original.Width / original.Height;
					}
				}

				// The top and bottom edge handles (4, 6) let height drive width; every other
				// handle lets width drive height.
				switch (handle)
				{
					case 4:
					case 6:
						break;
					default:
						rect.Height =
							rect.Width / ratio;
						break;
				}
				if (handle == 4 || handle == 6)
				{
					rect.Width = rect.Height * ratio;
				}
				else if (handle == 0)
				{
					// For the top-left handle the rectangle is shifted so its bottom-right corner
					// returns to the original one. For top-right the left and bottom edges return
					// instead.
					double widthDif =
						original.Right - rect.Right;
					double heightDif =
						original.Bottom - rect.Bottom;

					rect.Offset(widthDif, heightDif);
				}
				else if (handle == 1)
				{
					double widthDif =
						original.Left - rect.Left;
					double heightDif =
						original.Bottom - rect.Bottom;

					rect.Offset(widthDif, heightDif);
				}
			}

			// Set only when the rectangle had to be clipped into the region. Aspect ratio is then
			// repaired below.
			bool flag = false;

			if (!bounds.IsEmpty)
			{
				if (!bounds.Contains(rect))
				{
					bool flag1 = rect.Width < 0;
					bool flag2 = rect.Height < 0;

					rect = HGV.KF(
						Math.Min(Math.Max(bounds.Left, rect.Left), bounds.Right),
						Math.Min(Math.Max(bounds.Top, rect.Top), bounds.Bottom),
						Math.Max(Math.Min(bounds.Right, rect.Right), bounds.Left),
						Math.Max(Math.Min(bounds.Bottom, rect.Bottom), bounds.Top)
					);

					if (flag1)
					{
						rect.X = rect.Right;
						rect.Width = -rect.Width;
					}
					if (flag2)
					{
						rect.Y = rect.Bottom;
						rect.Height = -rect.Height;
					}

					flag = true;
				}
			}

			// After clipping, the dimension that is too large for the ratio is shrunk. Example:
			// ratio 2 clipped to 300 by 200 gives 1.5, so height becomes 150.
			if (KeepRatio & flag)
			{
				if (rect.Width != 0)
				{
					if (rect.Height != 0)
					{
						double ratio1 =
							rect.Width / rect.Height;

						if (Math.Abs(ratio1) < ratio)
						{
							rect.Height =
								rect.Width / ratio;
						}
						else if (Math.Abs(ratio1) > ratio)
						{
							rect.Width =
								rect.Height * ratio;
						}
					}
				}
			}

			return rect;
		}

		/// <summary>
		/// Validates whether a given point can be used
		/// adjust the object.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		public bool CanAdjust(Point point)
		{
			// Returns false if any object's resulting size would be below WEV.P in either
			// direction, or if view.NE or view.AG refuses any object.
			Vector vector = GetAdjustmentVector(activeObject, point);

			foreach (InteractiveObject obj in objects)
			{
				Point adjustedPoint = GetAdjustmentPoint(obj, vector);

				ObjectState state = states[obj];

				// Passing Rect.Empty skips every clamp in ComputeBounds, so the size check sees
				// the unclamped result.
				Rect rect = ComputeBounds(state.Bounds, state.OriginalBounds, Rect.Empty, adjustedPoint, handleIndex);

				if (Math.Abs(rect.Width) < WEV.P || Math.Abs(rect.Height) < WEV.P)
				{
					return false;
				}
			}

			foreach (InteractiveObject obj1 in objects)
			{
				// Each selected object is checked in turn.
				if (!view.NE(obj1))
				{
					return false;
				}
			}

			foreach (InteractiveObject obj2 in objects)
			{
				if (!view.AG(obj2, this, false))
				{
					return false;
				}
			}

			return true;
		}

		public CursorHint GetCursorHint(Point point)
		{
			// Updates mouseMoved like Update does, but leaves currentPoint unchanged.
			point = TransformPoint(point);

			if (!mouseMoved)
			{
				if (HGV.LV(point, startPoint) > XVV.VF)
					mouseMoved = true;
			}

			if (mouseMoved)
			{
				// Disallow is shown only after the drag threshold has been passed and the move or
				// resize would be rejected.
				if (!CanAdjust(point))
				{
					return CursorHint.Disallow;
				}
				return CursorHint.DontChange;
			}

			return CursorHint.DontChange;
		}

		public void Mark()
		{
			marked = true;
		}

		public bool IsMarked()
		{
			return marked;
		}

		private Rect GetCellBounds(int column, int row)
		{
			int originColumn = pane.OriginColumn;
			int originRow = pane.OriginRow;
			// The cell rectangle is computed by view.OH relative to the pane's origin cell, then
			// mapped by view.LG.
			Rect rect = view.OH(
				column, row, originColumn, originRow, pane);
			rect = view.LG(pane, rect);

			return rect;
		}

		private Rect GetRangeBounds(int left, int top, int right, int bottom)
		{
			return view.KH(
				left, top, right, bottom, pane);
		}

		private Cell GetCellAt(double x, double y)
		{
			Point point =
				new Point(x, y);

			Rect rect =
				view.GH(pane.FirstColumn,
				pane.FirstRow, pane);
			Rect rect1 =
				view.GH(pane.OriginColumn,
				pane.OriginRow, pane);

			// Reverses the first-cell shift that TransformPoint applies before hit testing with
			// view.YE. The result may be null, which ModifyObject handles.
			point.Offset(rect1.X - rect.X,
				rect1.Y - rect.Y);

			return view.YE(point, pane);
		}

		private Rect GetObjectBounds(InteractiveObject obj)
		{
			Rect rect = view.TE(obj, pane);
			rect = view.LG(pane, rect);

			Rect rect1 = view.GH(
				pane.FirstColumn, pane.FirstRow, pane);
			Rect rect2 = view.GH(pane.OriginColumn,
				pane.OriginRow, pane);

			// The same shift as in TransformPoint, so bounds and pointer are compared in one
			// space.
			rect.Offset(rect1.X - rect2.X,
				rect1.Y - rect2.Y);

			return rect;
		}

		/// <summary>
		/// Gets the current adjustment handle being used.
		/// </summary>
		public AdjustmentHandles AdjustmentHandle
		{
			get
			{
				// The order of this table defines what each handleIndex means and must match the
				// switch statements. Indexes outside 0 to 8 give None.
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

				if (handleIndex >= 0 && handleIndex < handles.Length)
					return handles[handleIndex];

				return AdjustmentHandles.None;
			}
		}

		/// <summary>
		/// Gets the current operation point.
		/// </summary>
		public Point CurrentPoint
		{
			get { return currentPoint; }
		}

		public bool MouseMoved
		{
			get { return mouseMoved; }
		}

		public Worksheet Worksheet
		{
			// Read from the view on each access, so it follows the view's active worksheet.
			get { return view.ActiveWorksheet; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether to keep
		/// the object's aspect ratio during the modification.
		/// </summary>
		public bool KeepRatio
		{
			get { return keepRatio; }
			// Read on every ComputeBounds call, so changing it mid-drag affects the next Update.
			set { keepRatio = value; }
		}

		#region ObjectState

		/// <summary>
		/// Per-object snapshot. Between Initialize and Complete the anchor fields hold pre-drag
		/// values; Complete swaps the final values into them.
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

		#endregion
	}
}
