/*
 * Draws the active-cell overlay of a worksheet view into this element's drawing context on each
 * Update call. First, if the active cell has a spill range, it draws a blue outline around the
 * visible part of that range, dashed when the cell's value is Error.Spill. Then it draws a
 * two-pixel border and an inner white one-pixel rectangle around the first selected range, clipped
 * to the rows and columns in PaintInfo. Edges that fall outside the viewport are left out instead
 * of being drawn along its edge. A small square drag handle sits at the bottom-right corner when
 * auto fill is allowed and that corner is visible.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;

using IxvoTran.Licensing;
using IxvoTran.Spreadsheet.Wpf.Expressions;

namespace IxvoTran.Spreadsheet.Wpf
{
	/// <summary>
	/// Internal use only.
	/// </summary>
	internal class ActiveCellPresenter : VisualElement
	{
		/// <summary>
		/// Brushes and pens are frozen once here so that every Update call can reuse them.
		/// </summary>
		public ActiveCellPresenter()
		{
			this.cellFillBrush = new SolidColorBrush(Color.FromArgb(255, 10, 106, 63));
            this.cellFillBrush.Freeze();

            this.cellFillPen = new Pen(cellFillBrush, 2);
            this.cellFillPen.Freeze();

            this.cellSelectionBrush = Brushes.White;

            this.cellSelectionPen = new Pen(cellSelectionBrush, 1);
            this.cellSelectionPen.Freeze();
        }

		/// <summary>
		/// Update the active cell presenter.
		/// </summary>
		/// <param name="parent">Parent worksheet view.</param>
		/// <param name="paintInfo">Paint info.</param>
		public void Update(WorksheetView parent, PaintInfo paintInfo)
		{
			Worksheet worksheet = parent.Worksheet;
			Selection sel = parent.Selection;
			// Returns before RenderOpen, so no drawing context is opened. After RenderOpen, every
			// return path closes the context.
			if (sel == null)
			{
				return;
			}

			DrawingContext ctx = RenderOpen();

			var cell = parent.ActiveCell;
			if (cell != null)
			{
				var spilledRange = worksheet.Workbook.GetSpillRange(cell.CellRef);
				if (spilledRange != null)
				{
					var rect = parent.GetRangeRect(spilledRange.Left, spilledRange.Top, spilledRange.Right, spilledRange.Bottom);
					// Shrinks the outline by one pixel on each side so that it sits inside the
					// gridlines of the range.
					rect.Inflate(-1, -1);

					var visibleRect = parent.GetRangeRect(paintInfo.FirstColumn, paintInfo.FirstRow, paintInfo.LastColumn, paintInfo.LastRow);
                    if (rect.IntersectsWith(visibleRect))
                    {
						// Clips the outline to the visible rows and columns. Each of the four
						// edges below is a separate open figure, added only when that side of the
						// spill range lies inside the viewport. For example, the bottom edge needs
						// spilledRange.Bottom <= LastRow.
						rect.Intersect(visibleRect);

						var geometry = new PathGeometry();

                        if (spilledRange.Bottom <= paintInfo.LastRow)
						{
							var figure = new PathFigure
							{
								StartPoint = new Point(rect.Right, rect.Bottom),
								IsClosed = false,
								IsFilled = false,
							};

							figure.Segments.Add(new LineSegment(new Point(rect.Left, rect.Bottom), true));
							geometry.Figures.Add(figure);
						}

						if (spilledRange.Left >= paintInfo.FirstColumn)
						{
							var figure = new PathFigure
							{
								StartPoint = new Point(rect.Left, rect.Bottom),
								IsClosed = false,
								IsFilled = false,
							};

							figure.Segments.Add(new LineSegment(new Point(rect.Left, rect.Top), true));
							geometry.Figures.Add(figure);
						}

						if (spilledRange.Top >= paintInfo.FirstRow)
						{
							var figure = new PathFigure
							{
								StartPoint = new Point(rect.Left, rect.Top),
								IsClosed = false,
								IsFilled = false,
							};

							figure.Segments.Add(new LineSegment(new Point(rect.Right, rect.Top), true));
							geometry.Figures.Add(figure);
						}

						if (spilledRange.Right <= paintInfo.LastColumn)
						{
							var figure = new PathFigure
							{
								StartPoint = new Point(rect.Right, rect.Top),
								IsClosed = false,
								IsFilled = false,
							};

							figure.Segments.Add(new LineSegment(new Point(rect.Right, rect.Bottom), true));
							geometry.Figures.Add(figure);
						}

						geometry.Freeze();

						var pen = new Pen(Brushes.Blue, 1);
						if (cell.Value == (object)Error.Spill)
						{
							pen.DashStyle = DashStyles.Dash;
						}

						ctx.DrawGeometry(null, pen, geometry);
					}
				}
			}

			// Ranges[0] is current selected range for sure
			CellRef currRange = sel.Ranges[0];
			// Each edge moves to the column or row that GetNext or GetPrevious returns next to it.
			// For selection columns 3..7, leftCoord becomes Columns.GetNext(2) and rightCoord
			// becomes Columns.GetPrevious(8).
			int leftCoord = worksheet.Columns.GetNext(currRange.Left - 1);
			int topCoord = worksheet.Rows.GetNext(currRange.Top - 1);
			int rightCoord = worksheet.Columns.GetPrevious(currRange.Right + 1);
			int bottomCoord = worksheet.Rows.GetPrevious(currRange.Bottom + 1);

			// "outside visible area" flags
			bool cropLeft = false, cropTop = false, cropRight = false, cropBottom = false;

			// Check if scrolled out of visible area
			if (leftCoord < paintInfo.FirstColumn)
			{
				cropLeft = true;
				leftCoord = paintInfo.FirstColumn;
			}
			// Example: a selection starting at row 2 with FirstRow 10 gives topCoord 10 and
			// cropTop true, so the top edge is not drawn.
			if (topCoord < paintInfo.FirstRow)
			{
				cropTop = true;
				topCoord = paintInfo.FirstRow;
			}
			if (rightCoord > paintInfo.LastColumn)
			{
				cropRight = true;
				rightCoord = paintInfo.LastColumn;
			}
			if (bottomCoord > paintInfo.LastRow)
			{
				cropBottom = true;
				bottomCoord = paintInfo.LastRow;
			}

			// If intersection of viewport and selection is empty, not necessary to draw
			if (leftCoord > rightCoord || topCoord > bottomCoord)
			{
				ctx.Close();
				return;
			}

			// Viewport range in coordinates
			Rect vidRect = parent.GetRangeRect(leftCoord, topCoord, rightCoord, bottomCoord);

			// A rectangle of zero size after clamping has nothing to outline.
			if (vidRect.IsEmpty || vidRect.Width <= 0 || vidRect.Height <= 0)
			{
				ctx.Close();
				return;
			}

			// The handle also needs the bottom-right corner to be inside the viewport, which the
			// crop check below enforces.
			bool allowDrag = parent.AllowAutoFill;

			// Crop drag handle if any one of bottom/right coordinates is cropped
			if (cropRight || cropBottom)
			{
				allowDrag = false;
			}

			// 1 times zoom adjustement
			vidRect.Width -= 1;
			vidRect.Height -= 1;
			// Net effect: left and top move out by one pixel, while right and bottom stay put. For
			// example, (100,20,64,20) becomes (99,19,65,21), and its right edge is still 164.
			vidRect.Inflate(1, 1);

			// If cropped don't move on 1 from left or top because there no place for cell rect to move out
			int left = cropLeft ? 0 : 1;
			int top = cropTop ? 0 : 1;
			int drawRight = cropRight ? 0 : 1;
			int drawBottom = cropBottom ? 0 : 1;

			// Checking for drag, if drag is true rectangle become smaller and
			// drag rect is drawn in the end of method
			int realDrawRight = allowDrag ? -3 : drawRight;
			int realDrawBottom = allowDrag ? -3 : drawBottom;

			// The one-pixel extensions (left, top, drawRight, drawBottom) let neighbouring
			// two-pixel edges meet at the corners. Each edge is its own figure so that a cropped
			// side can simply be skipped.
			var cellGeometry = new PathGeometry();
			// Draw lines of the rectangle counterclockwise, skip lines if cell is cropped
			if (!cropBottom)
			{
				var figure = new PathFigure
				{
					StartPoint = new Point(vidRect.Right + realDrawRight, vidRect.Bottom),
					IsClosed = false,
					IsFilled = false
				};
				figure.Segments.Add(new LineSegment(new Point(vidRect.Left - left, vidRect.Bottom), true));
				cellGeometry.Figures.Add(figure);
			}

			if (!cropLeft)
			{
				var figure = new PathFigure
				{
					StartPoint = new Point(vidRect.Left, vidRect.Bottom + drawBottom),
					IsClosed = false,
					IsFilled = false
				};
				figure.Segments.Add(new LineSegment(new Point(vidRect.Left, vidRect.Top - top), true));
				cellGeometry.Figures.Add(figure);
			}

			if (!cropTop)
			{
				var figure = new PathFigure
				{
					StartPoint = new Point(vidRect.Left - left, vidRect.Top),
					IsClosed = false,
					IsFilled = false
				};
				figure.Segments.Add(new LineSegment(new Point(vidRect.Right + drawRight, vidRect.Top), true));
				cellGeometry.Figures.Add(figure);
			}

			if (!cropRight)
			{
				var figure = new PathFigure
				{
					StartPoint = new Point(vidRect.Right, vidRect.Top - top),
					IsClosed = false,
					IsFilled = false
				};
				figure.Segments.Add(new LineSegment(new Point(vidRect.Right, vidRect.Bottom + realDrawBottom), true));
				cellGeometry.Figures.Add(figure);
			}

			cellGeometry.Freeze();

			ctx.DrawGeometry(null, cellFillPen, cellGeometry);

			Rect whiteRect = vidRect;
			// The half-pixel offset places the one-pixel white pen on pixel centres. Shrinking the
			// rectangle keeps it inside the thick border.
			whiteRect.Offset(0.5, 0.5);
			whiteRect.Width -= 1;
			whiteRect.Height -= 1;
			whiteRect.Inflate(-1, -1);

			ctx.DrawRectangle(null, cellSelectionPen, whiteRect);

			if (allowDrag)
			{
				// The 4x4 square is centred on the bottom-right corner of vidRect.
				Rect dragRect = new Rect(vidRect.Right - 2, vidRect.Bottom - 2, 4, 4);

				var innerRect = dragRect;
				innerRect.Inflate(-1, -1);

				ctx.DrawRectangle(cellSelectionBrush, null, innerRect);
				ctx.DrawRectangle(cellFillBrush, null, dragRect);
			}

			ctx.Close();
		}

		/// <summary>
		/// Created and frozen in the constructor, and shared by every Update call.
		/// </summary>
		private Brush cellFillBrush;
		private Pen cellFillPen;
		private Brush cellSelectionBrush;
		private Pen cellSelectionPen;
	}
}
