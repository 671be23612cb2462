namespace IxvoTran.Spreadsheet.Wpf
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Windows;
	using System.Windows.Controls;

#if DEVELOP_WPF
	using IxvoTran.Spreadsheet;
	using IxvoTran.Spreadsheet.WpfViews;
	using IxvoTran.Spreadsheet.Shapes.WpfViews;
#endif

	internal class WorkbookControllerMoveObjectsInCell
	{
		public WorkbookControllerMoveObjectsInCell(WorkbookView view, WorksheetView worksheetView, InteractiveObject primaryObject, IEnumerable<InteractiveObject> objects, int handle)
		{
			if (primaryObject == null)
				throw new ArgumentNullException(AMV.K(33442));

			this.view = view;
			this.worksheetView = worksheetView;
			this.primaryObject = primaryObject;
			this.objects = objects != null ? objects.ToArray() : new InteractiveObject[] { primaryObject }; // copy enumerable
			this.handle = handle;
			originalStates = new Dictionary<InteractiveObject, ObjectState>();
		}

		public bool Start(Point point)
		{
			point = ToWorksheetPoint(point);
			startPoint = point;
			currentPoint = point;

			bool started = false;
			if (CanStartAll())
			{
				SaveOriginalStates(point);
				started = true;
			}
			return started;
		}

		public void Move(Point point)
		{
			point = ToWorksheetPoint(point);
			if (!mouseMoved)
			{
				if (Utilities.Distance(point, startPoint) > Constants.ObjectMoveThreshold)
				{
					mouseMoved = true;
				}
			}

			currentPoint = point;
			if (mouseMoved) {
				UpdateObjects(point);
			}
		}

		public void Complete(Point point)
		{
			point = ToWorksheetPoint(point);
			CommitChanges(point);
		}

		private Point ToWorksheetPoint(Point point)
		{
			point = view.ToViewPoint(worksheetView, point);
			Rect firstRect = view.GetCellRect(worksheetView.FirstColumn, worksheetView.FirstRow, worksheetView);
			Rect originRect = view.GetCellRect(worksheetView.OriginColumn, worksheetView.OriginRow, worksheetView);
			point.X += firstRect.X - originRect.X;
			point.Y += firstRect.Y - originRect.Y;
            return point;
		}

		public void Cancel()
		{
			RestoreOriginalStates();
			foreach (InteractiveObject obj in objects)
				view.RaiseObjectModifyCancelled(obj, this);
		}

		private bool CanStartAll()
		{
			foreach (InteractiveObject obj in objects)
			{
				if (!view.RaiseObjectModifying(obj, this, true))
					return false;
			}
			return true;
		}
		
		private void SaveOriginalStates(Point point)
		{
			foreach (InteractiveObject obj in objects)
			{
				obj.SuspendChangeNotifications = true;
			}

			foreach (InteractiveObject obj in objects)
			{
				Rect rect = GetObjectRect(obj);
				originalStates.Add(obj, new ObjectState()
				{
					OriginalBounds = rect,
					Bounds = rect,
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
			Vector offset = GetOffset(primaryObject, point);
            
			foreach (InteractiveObject obj in objects)
            {
                UpdateObject(obj, offset);
            }
		}

		private void CommitChanges(Point point)
		{
            Vector offset = GetOffset(primaryObject, point);
            foreach (InteractiveObject obj in objects)
            {
				UpdateObject(obj, offset);
            }

			foreach (InteractiveObject obj in objects) {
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
				obj.SuspendChangeNotifications = false;

			using (Worksheet.TrackChanges()) {
				foreach (InteractiveObject obj in objects) {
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
				view.RaiseObjectModified(obj, point, AdjustmentHandle);
		}

		private void RestoreOriginalStates()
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
				obj.SuspendChangeNotifications = false;

			foreach (InteractiveObject obj in objects)
				view.UpdateObject(obj);
		}

		private Vector GetOffset(InteractiveObject obj, Point point)
		{
			Rect rect = originalStates[obj].Bounds;
			Point center = Utilities.GetCenter(rect);
			switch (handle)
			{
			case 0: return new Vector(point.X - rect.Left, point.Y - rect.Top);
			case 1: return new Vector(point.X - rect.Right, point.Y - rect.Top);
			case 2: return new Vector(point.X - rect.Right, point.Y - rect.Bottom);
			case 3: return new Vector(point.X - rect.Left, point.Y - rect.Bottom);
			case 4: return new Vector(point.X - center.X, point.Y - rect.Top);
			case 5: return new Vector(point.X - rect.Right, point.Y - center.Y);
			case 6: return new Vector(point.X - center.X, point.Y - rect.Bottom);
			case 7: return new Vector(point.X - rect.Left, point.Y - center.Y);
			case 8: return new Vector(point.X - startPoint.X, point.Y - startPoint.Y);
			default: return new Vector(0, 0);
			}
		}

		private Point GetHandlePoint(InteractiveObject obj, Vector offset)
		{
			Rect rect = originalStates[obj].Bounds;
			Point center = Utilities.GetCenter(rect);
			switch (handle)
			{
			case 0: return new Point(rect.Left + offset.X, rect.Top + offset.Y);
			case 1: return new Point(rect.Right + offset.X, rect.Top + offset.Y);
			case 2: return new Point(rect.Right + offset.X, rect.Bottom + offset.Y);
			case 3: return new Point(rect.Left + offset.X, rect.Bottom + offset.Y);
			case 4: return new Point(center.X + offset.X, rect.Top + offset.Y);
			case 5: return new Point(rect.Right + offset.X, center.Y + offset.Y);
			case 6: return new Point(center.X + offset.X, rect.Bottom + offset.Y);
			case 7: return new Point(rect.Left + offset.X, center.Y + offset.Y);
			case 8: return new Point(startPoint.X + offset.X, startPoint.Y + offset.Y);
			default: return new Point(0, 0);
			}
		}

		private void UpdateObject(InteractiveObject obj, Vector offset)
		{
			Rect firstCellRect = GetCellRect(0, 0);
			Rect lastCellRect = GetCellRect(Constants.MaxColumn - 1, Constants.MaxRow - 1);
			Rect bounds = Utilities.RectFromLTRB(firstCellRect.Left, firstCellRect.Top, lastCellRect.Right, lastCellRect.Bottom);
			Point handlePoint = GetHandlePoint(obj, offset);

			ObjectState state = originalStates[obj];
			Rect rect = state.Bounds;
			Rect originalRect = state.OriginalBounds;
			int column = obj.FromColumn;
			int row = obj.FromRow;
			Measure horizontalOffset = obj.HorizontalOffset;
			Measure verticalOffset = obj.VerticalOffset;
			Measure width = null;
			Measure height = null;
			rect = AdjustRect(rect, originalRect, bounds, handlePoint, handle);

			if (obj.IsLockedToCell)
			{
				Rect cellRect = GetCellRect(column, row);
				if (obj.Anchor == ObjectAnchor.ToCell)
				{
					CellRange mergedCell = Worksheet.GetMergedCell(column, row);
					if (mergedCell != null && obj.RegardsMergedCells)
						cellRect = GetRangeRect(mergedCell.Left, mergedCell.Top, mergedCell.Right, mergedCell.Bottom);
				}

				horizontalOffset = Utilities.GetUnits((Measure)(rect.X - cellRect.Left), horizontalOffset.Unit);
				verticalOffset = Utilities.GetUnits((Measure)(rect.Y - cellRect.Top), verticalOffset.Unit);

				if (obj.AnchorPosition == ObjectAnchorPosition.TopRight)
					horizontalOffset -= Utilities.GetUnits((Measure)cellRect.Width, horizontalOffset.Unit).Amount;
				else if (obj.AnchorPosition == ObjectAnchorPosition.BottomLeft)
					verticalOffset -= Utilities.GetUnits((Measure)cellRect.Height, verticalOffset.Unit).Amount;
				else if (obj.AnchorPosition == ObjectAnchorPosition.BottomRight) {
					horizontalOffset -= Utilities.GetUnits((Measure)cellRect.Width, horizontalOffset.Unit).Amount;
					verticalOffset -= Utilities.GetUnits((Measure)cellRect.Height, verticalOffset.Unit).Amount;
				}
			}
			else if (obj.Anchor == ObjectAnchor.ToCell)
			{
				Cell cell = GetCellAt(rect.X, rect.Y);
				if (cell == null)
					cell = Worksheet.Cells[column, row];
				Rect cellRect = GetCellRect(cell.Column, cell.Row);
				column = cell.Column;
				row = cell.Row;
				horizontalOffset = Utilities.GetUnits((Measure)(rect.X - cellRect.Left), horizontalOffset.Unit);
				verticalOffset = Utilities.GetUnits((Measure)(rect.Y - cellRect.Top), verticalOffset.Unit);
			}
			else
			{
				Rect cellRect = firstCellRect;
				horizontalOffset = Utilities.GetUnits((Measure)(rect.X - cellRect.Left), horizontalOffset.Unit);
				verticalOffset = Utilities.GetUnits((Measure)(rect.Y - cellRect.Top), verticalOffset.Unit);
			}

			if (rect.Width != originalRect.Width)
				width = Utilities.GetUnits((Measure)rect.Width, horizontalOffset.Unit);

			if (rect.Height != originalRect.Height)
				height = Utilities.GetUnits((Measure)rect.Height, verticalOffset.Unit);

			obj.FromColumn = column;
			obj.FromRow = row;
			obj.HorizontalOffset = horizontalOffset;
            obj.VerticalOffset = verticalOffset;
			if (width != null)
				obj.Width = width;
			if (height != null)
				obj.Height = height;

			view.UpdateObject(obj);
		}

		private Rect AdjustRect(Rect rect, Rect originalRect, Rect bounds, Point point, int handleIndex)
		{
			if (handleIndex == 8)
			{
				rect = originalRect;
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

			if (!bounds.IsEmpty)
			{
				point.X = Math.Min(point.X, bounds.Right);
				point.X = Math.Max(point.X, bounds.Left);
				point.Y = Math.Min(point.Y, bounds.Bottom);
				point.Y = Math.Max(point.Y, bounds.Top);
			}

			switch (handleIndex)
			{
			case 0: rect = Utilities.RectFromLTRB(point.X, point.Y, rect.Right, rect.Bottom); break;
			case 1: rect = Utilities.RectFromLTRB(rect.Left, point.Y, point.X, rect.Bottom); break;
			case 2: rect = Utilities.RectFromLTRB(rect.Left, rect.Top, point.X, point.Y); break;
			case 3: rect = Utilities.RectFromLTRB(point.X, rect.Top, rect.Right, point.Y); break;
			case 4: rect = Utilities.RectFromLTRB(rect.Left, point.Y, rect.Right, rect.Bottom); break;
			case 5: rect = Utilities.RectFromLTRB(rect.Left, rect.Top, point.X, rect.Bottom); break;
			case 6: rect = Utilities.RectFromLTRB(rect.Left, rect.Top, rect.Right, point.Y); break;
			case 7: rect = Utilities.RectFromLTRB(point.X, rect.Top, rect.Right, rect.Bottom); break;
			}

			double ratio = 1.0;
			if (KeepRatio)
			{
				if (originalRect.Width > 0 && originalRect.Height > 0)
					ratio = originalRect.Width / originalRect.Height;

				switch (handleIndex)
				{
				case 4:
				case 6:
					break;
				default:
					rect.Height = rect.Width / ratio;
					break;
				}

				if (handleIndex == 4 || handleIndex == 6)
					rect.Width = rect.Height * ratio;
				else if (handleIndex == 0)
				{
					double dx = originalRect.Right - rect.Right;
					double dy = originalRect.Bottom - rect.Bottom;
					rect.Offset(dx, dy);
				}
				else if (handleIndex == 1)
				{
					double dx = originalRect.Left - rect.Left;
					double dy = originalRect.Bottom - rect.Bottom;
					rect.Offset(dx, dy);
				}
			}

			bool clipped = false;
			if (!bounds.IsEmpty)
			{
				if (!bounds.Contains(rect))
				{
					bool negativeWidth = rect.Width < 0;
					bool negativeHeight = rect.Height < 0;
					rect = Utilities.RectFromLTRB(
						Math.Min(Math.Max(bounds.Left, rect.Left), bounds.Right), 
						Math.Min(Math.Max(bounds.Top, rect.Top), bounds.Bottom), 
						Math.Max(Math.Min(bounds.Right, rect.Right), bounds.Left),
						Math.Max(Math.Min(bounds.Bottom, rect.Bottom), bounds.Top));
					if (negativeWidth)
					{
						rect.X = rect.Right;
						rect.Width = -rect.Width;
					}
					if (negativeHeight)
					{
						rect.Y = rect.Bottom;
						rect.Height = -rect.Height;
					}

					clipped = true;
				}
			}

			if (KeepRatio && clipped && rect.Width != 0 && rect.Height != 0)
			{
				double currentRatio = rect.Width / rect.Height;
				if (Math.Abs(currentRatio) < ratio)
					rect.Height = rect.Width / ratio;
				else if (Math.Abs(currentRatio) > ratio)
					rect.Width = rect.Height * ratio;
			}

			return rect;
		}

		public bool CanAdjust(Point point)
		{
			Vector offset = GetOffset(primaryObject, point);
			foreach (InteractiveObject obj in objects)
			{
				Point handlePoint = GetHandlePoint(obj, offset);
				ObjectState state = originalStates[obj];
				Rect rect = AdjustRect(state.Bounds, state.OriginalBounds, Rect.Empty, handlePoint, handle);
				if (Math.Abs(rect.Width) < NumberUtilities.Epsilon || Math.Abs(rect.Height) < NumberUtilities.Epsilon)
					return false;
			}

			foreach (InteractiveObject obj in objects)
			{
				if (!view.CanModifyObject(obj))
					return false;
			}

			foreach (InteractiveObject obj in objects)
			{
				if (!view.RaiseObjectModifying(obj, this, false))
					return false;
			}

			return true;
		}

		public CursorHint GetCursor(Point point)
		{
			point = ToWorksheetPoint(point);
			if (!mouseMoved)
			{
				if (Utilities.Distance(point, startPoint) > Constants.ObjectMoveThreshold)
				{
					mouseMoved = true;
				}
			}

			if (mouseMoved)
			{
				if (!CanAdjust(point))
					return CursorHint.Disallow;

				return CursorHint.DontChange;
			}

			return CursorHint.DontChange;
		}

		public void RequestCancel()
		{
			cancelRequested = true;
		}

		public AdjustmentHandles AdjustmentHandle
		{
			get
			{
				AdjustmentHandles[] handles = new AdjustmentHandles[]{
					AdjustmentHandles.TopLeft,
					AdjustmentHandles.TopRight,
					AdjustmentHandles.BottomRight,
					AdjustmentHandles.BottomLeft,
					AdjustmentHandles.TopCenter,
					AdjustmentHandles.MiddleRight,
					AdjustmentHandles.BottomCenter,
					AdjustmentHandles.MiddleLeft,
					AdjustmentHandles.Move
				};

				if (handle >= 0 && handle < handles.Length)
					return handles[handle];

				return AdjustmentHandles.None;
			}
		}

		public Point CurrentPoint
		{
			get { return currentPoint; }
		}

		public bool MouseMoved
		{
			get { return mouseMoved; }
		}

        public bool IsCancelRequested()
        {
			return cancelRequested;
        }

		public Worksheet Worksheet
		{
			get { return view.ActiveWorksheet; }
		}

		private Rect GetCellRect(int column, int row)
		{
			int originColumn = worksheetView.OriginColumn;
			int originRow = worksheetView.OriginRow;
			Rect rect = view.GetCellRectRelativeTo(column, row, originColumn, originRow, worksheetView);
			rect = view.ToViewRect(worksheetView, rect);
			return rect;
		}

		private Rect GetRangeRect(int left, int top, int right, int bottom)
		{
			return view.GetRangeRect(left, top, right, bottom, worksheetView);
		}

		private Cell GetCellAt(double x, double y)
		{
			Point point = new Point(x, y);
			Rect firstRect = view.GetCellRect(worksheetView.FirstColumn, worksheetView.FirstRow, worksheetView);
			Rect originRect = view.GetCellRect(worksheetView.OriginColumn, worksheetView.OriginRow, worksheetView);
			point.Offset(
				originRect.X - firstRect.X,
				originRect.Y - firstRect.Y);
			return view.GetCellAt(point, worksheetView);
		}

		public bool KeepRatio
		{
			get { return keepRatio; }
			set { keepRatio = value; }
		}

		private Rect GetObjectRect(InteractiveObject obj)
		{
			Rect rect = view.GetObjectRect(obj, worksheetView);
			rect = view.ToViewRect(worksheetView, rect);
			Rect firstRect = view.GetCellRect(worksheetView.FirstColumn, worksheetView.FirstRow, worksheetView);
			Rect originRect = view.GetCellRect(worksheetView.OriginColumn, worksheetView.OriginRow, worksheetView);
			rect.Offset(
				firstRect.X - originRect.X,
				firstRect.Y - originRect.Y);
			return rect;
		}

		class ObjectState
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
        
		private WorkbookView view;
		private WorksheetView worksheetView;
		private InteractiveObject primaryObject;
		private IEnumerable<InteractiveObject> objects;
		private int handle;
		private Point startPoint;
		private Point currentPoint;
		private bool cancelRequested;
        private bool mouseMoved;
		private bool keepRatio;
		private Dictionary<InteractiveObject, ObjectState> originalStates;
    }
}
