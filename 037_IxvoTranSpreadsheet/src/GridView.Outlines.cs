/*
 * Part of the GridView control. It draws the outline (grouping) band beside the grid.
 * OutlinePainter is built with a Graphics, two pens, a brush and a font, and is then called with
 * the visible index range and a map from each visible column or row to its pixel size. It walks
 * the worksheet's outline levels with a stack of open groups. For each group that closes it draws
 * a +/- button and a connector line, and keeps the group as a VisibleOutline with its button
 * rectangle in Outlines. The rest of the file holds lock-free event accessors, a DPI reader,
 * drop-down close handlers and selection handlers that grow selections over merged cells.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Threading;
using System.Security.Cryptography;
using System.Windows.Forms.Design;
using System.Xml.Serialization;


using IResolution = IxvoTran.Spreadsheet.IResolution;

using IxvoTran.Drawing;

using RectangleF = System.Drawing.RectangleF;
using PointF = System.Drawing.PointF;
using SizeF = System.Drawing.SizeF;
using Region = System.Drawing.Region;
using Image = System.Drawing.Image;
using StringFormatFlags = System.Drawing.StringFormatFlags;
using GraphicsPath = System.Drawing.Drawing2D.GraphicsPath;
using Exception = System.Exception;

namespace IxvoTran.Spreadsheet
{
    internal partial class GridView : System.Windows.Forms.Control
    {
        /// <summary>
        /// Clipboard data format looked up once for the type through DataFormats.GetFormat and
        /// shared by every instance.
        /// </summary>
        private static readonly DataFormats.Format bwc = DataFormats.GetFormat(ig.fkn(12567));
		
		/// <summary>
		/// Represents an outline on the screen.
		/// </summary>
		public class VisibleOutline : Outline
		{
			/// <summary>
			/// Pixel position where the group starts: x for columns, y for rows. For a clipped
			/// group it is the edge of the drawn area that GetColumnParameters or GetRowParameters
			/// puts in place of the real start.
			/// </summary>
			private int coordinate;
			/// <summary>
			/// True when the start of the group lies outside the drawn range, so no hook is drawn
			/// at the start and the connector runs straight from the edge.
			/// </summary>
			private bool clipped;
			private Rectangle buttonRect;

			/// <summary>
			/// Initializes a new instance of the <see cref="VisibleOutline"/> class.
			/// </summary>
			/// <param name="isRow">Whether the outline is for a row.</param>
			/// <param name="startColumnOrRow">The index of the row or column that starts the outline.</param>
			/// <param name="startCoordinate">The horizontal or vertical coordinate of the starting corner.</param>
			/// <param name="outlineLevel">The outline level.</param>
			public VisibleOutline(bool isRow, int startColumnOrRow, int startCoordinate, int outlineLevel)
				: this(isRow, startColumnOrRow, startCoordinate, outlineLevel, false)
			{ }

			/// <summary>
			/// Initializes a new instance of the <see cref="VisibleOutline"/> class.
			/// </summary>
			/// <param name="isRow">Whether the outline is for a row.</param>
			/// <param name="startColumnOrRow">The index of the row or column that starts the outline.</param>
			/// <param name="startCoordinate">The horizontal or vertical coordinate of the starting corner.</param>
			/// <param name="outlineLevel">The outline level.</param>
			/// <param name="isClipped">Whether the start is clipped.</param>
			public VisibleOutline(bool isRow, int startColumnOrRow, int startCoordinate, int outlineLevel, bool isClipped)
				: base(isRow, startColumnOrRow, outlineLevel)
			{
				StartCoordinate = startCoordinate;
				IsClipped = isClipped;
			}

			/// <summary>
			/// Gets the horizontal or vertical coordinate of the starting corner.
			/// </summary>
			public int StartCoordinate
			{
				get { return coordinate; }
				private set { coordinate = value; }
			}

			/// <summary>
			/// Gets whether the outline is clipped at the start.
			/// </summary>
			public bool IsClipped
			{
				get { return clipped; }
				private set { clipped = value; }
			}

			/// <summary>
			/// Gets or sets the rect of the outline button.
			/// </summary>
			public Rectangle ButtonRect
			{
				// Set by OutlinePainter once the group closes. It stays Rectangle.Empty when the
				// closing index was clipped, so a hit test against it can never match.
				get { return buttonRect; }
				set { buttonRect = value; }
			}
		}

		/// <summary>
		/// Reads the horizontal and vertical DPI of a control's surface through a temporary
		/// Graphics.
		/// </summary>
		private class ControlResolution : IResolution
		{
			double dpiX;
			double dpiY;

			public ControlResolution(System.Windows.Forms.Control control)
			{
				// A disposed control can't create a Graphics, so both DPI values keep their
				// default of 0 and callers must handle that.
				if (control.IsDisposed)
				{
					return;
				}

				// The using block disposes the Graphics as soon as both DPI values have been
				// copied.
				using (System.Drawing.Graphics g = control.CreateGraphics())
				{
					DpiX = g.DpiX;
					DpiY = g.DpiY;
				}
			}

			public double DpiX
			{
				get { return dpiX; }
				private set { dpiX = value; }
			}

			public double DpiY
			{
				get { return dpiY; }
				private set { dpiY = value; }
			}
		}

		/// <summary>
		/// Occurs when the columns are moved.
		/// </summary>
		public event EventHandler<ColumnRangeEventArgs> ColumnsMoved	
		{ 
			// Lock-free subscribe. It reads the delegate, combines it with the new handler, and
			// CompareExchange stores the result only if the field still holds the value that was
			// read. If another thread changed it in between, the loop retries with the fresh
			// value, so no concurrent subscription is lost.
			add
			{
				System.EventHandler<ColumnRangeEventArgs> handler = columnsMovedHandler;
				System.EventHandler<ColumnRangeEventArgs> expected;
				do
				{
					expected = handler;
					System.EventHandler<ColumnRangeEventArgs> combined = (System.EventHandler<ColumnRangeEventArgs>)(object)System.Delegate.Combine(expected, (System.EventHandler<ColumnRangeEventArgs>)value);
					handler = System.Threading.Interlocked.CompareExchange(ref columnsMovedHandler, combined, expected);
				}
				while (handler != expected);
			}
			// Same compare-exchange retry loop as add, but with Delegate.Remove. Removing a
			// handler that was never added leaves the list unchanged.
			remove
			{
				System.EventHandler<ColumnRangeEventArgs> handler = columnsMovedHandler;
				System.EventHandler<ColumnRangeEventArgs> expected;
				do
				{
					expected = handler;
					System.EventHandler<ColumnRangeEventArgs> remaining = (System.EventHandler<ColumnRangeEventArgs>)(object)System.Delegate.Remove(expected, (System.EventHandler<ColumnRangeEventArgs>)value);
					handler = System.Threading.Interlocked.CompareExchange(ref columnsMovedHandler, remaining, expected);
				}
				while (handler != expected);
			}
		}

		/// <summary>
		/// Occurs when the rows are moved.
		/// </summary>
		public event EventHandler<RowRangeEventArgs> RowsMoved	
		{ 
			// Same compare-exchange loop as ColumnsMoved, applied to rowsMovedHandler.
			add
			{
				System.EventHandler<RowRangeEventArgs> handler = rowsMovedHandler;
				System.EventHandler<RowRangeEventArgs> expected;
				do
				{
					expected = handler;
					System.EventHandler<RowRangeEventArgs> combined = (System.EventHandler<RowRangeEventArgs>)(object)System.Delegate.Combine(expected, (System.EventHandler<RowRangeEventArgs>)value);
					handler = System.Threading.Interlocked.CompareExchange(ref rowsMovedHandler, combined, expected);
				}
				while (handler != expected);
			}
			remove
			{
				System.EventHandler<RowRangeEventArgs> handler = rowsMovedHandler;
				System.EventHandler<RowRangeEventArgs> expected;
				do
				{
					expected = handler;
					System.EventHandler<RowRangeEventArgs> remaining = (System.EventHandler<RowRangeEventArgs>)(object)System.Delegate.Remove(expected, (System.EventHandler<RowRangeEventArgs>)value);
					handler = System.Threading.Interlocked.CompareExchange(ref rowsMovedHandler, remaining, expected);
				}
				while (handler != expected);
			}
		}

		/// <summary>
		/// Occurs when the columns are being moved.
		/// </summary>
		public event EventHandler<ColumnRangeMovingEventArgs> ColumnsMoving	
		{ 
			// Same compare-exchange loop, applied to columnsMovingHandler.
			add
			{
				System.EventHandler<ColumnRangeMovingEventArgs> handler = columnsMovingHandler;
				System.EventHandler<ColumnRangeMovingEventArgs> expected;
				do
				{
					expected = handler;
					System.EventHandler<ColumnRangeMovingEventArgs> combined = (System.EventHandler<ColumnRangeMovingEventArgs>)(object)System.Delegate.Combine(expected, (System.EventHandler<ColumnRangeMovingEventArgs>)value);
					handler = System.Threading.Interlocked.CompareExchange(ref columnsMovingHandler, combined, expected);
				}
				while (handler != expected);
			}
			remove
			{
				System.EventHandler<ColumnRangeMovingEventArgs> handler = columnsMovingHandler;
				System.EventHandler<ColumnRangeMovingEventArgs> expected;
				do
				{
					expected = handler;
					System.EventHandler<ColumnRangeMovingEventArgs> remaining = (System.EventHandler<ColumnRangeMovingEventArgs>)(object)System.Delegate.Remove(expected, (System.EventHandler<ColumnRangeMovingEventArgs>)value);
					handler = System.Threading.Interlocked.CompareExchange(ref columnsMovingHandler, remaining, expected);
				}
				while (handler != expected);
			}
		}

		/// <summary>
		/// Occurs when the rows are being moved.
		/// </summary>
		public event EventHandler<RowRangeMovingEventArgs> RowsMoving	
		{ 
			// Same compare-exchange loop, applied to rowsMovingHandler.
			add
			{
				System.EventHandler<RowRangeMovingEventArgs> handler = rowsMovingHandler;
				System.EventHandler<RowRangeMovingEventArgs> expected;
				do
				{
					expected = handler;
					System.EventHandler<RowRangeMovingEventArgs> combined = (System.EventHandler<RowRangeMovingEventArgs>)(object)System.Delegate.Combine(expected, (System.EventHandler<RowRangeMovingEventArgs>)value);
					handler = System.Threading.Interlocked.CompareExchange(ref rowsMovingHandler, combined, expected);
				}
				while (handler != expected);
			}
			remove
			{
				System.EventHandler<RowRangeMovingEventArgs> handler = rowsMovingHandler;
				System.EventHandler<RowRangeMovingEventArgs> expected;
				do
				{
					expected = handler;
					System.EventHandler<RowRangeMovingEventArgs> remaining = (System.EventHandler<RowRangeMovingEventArgs>)(object)System.Delegate.Remove(expected, (System.EventHandler<RowRangeMovingEventArgs>)value);
					handler = System.Threading.Interlocked.CompareExchange(ref rowsMovingHandler, remaining, expected);
				}
				while (handler != expected);
			}
		}

		/// <summary>
		/// Occurs when the columns are being resized.
		/// </summary>
		public event EventHandler<ColumnRangeResizingEventArgs> ColumnsResizing	
		{ 
			// Same compare-exchange loop, applied to columnsResizingHandler.
			add
			{
				System.EventHandler<ColumnRangeResizingEventArgs> handler = columnsResizingHandler;
				System.EventHandler<ColumnRangeResizingEventArgs> expected;
				do
				{
					expected = handler;
					System.EventHandler<ColumnRangeResizingEventArgs> combined = (System.EventHandler<ColumnRangeResizingEventArgs>)(object)System.Delegate.Combine(expected, (System.EventHandler<ColumnRangeResizingEventArgs>)value);
					handler = System.Threading.Interlocked.CompareExchange(ref columnsResizingHandler, combined, expected);
				}
				while (handler != expected);
			}
			remove
			{
				System.EventHandler<ColumnRangeResizingEventArgs> handler = columnsResizingHandler;
				System.EventHandler<ColumnRangeResizingEventArgs> expected;
				do
				{
					expected = handler;
					System.EventHandler<ColumnRangeResizingEventArgs> remaining = (System.EventHandler<ColumnRangeResizingEventArgs>)(object)System.Delegate.Remove(expected, (System.EventHandler<ColumnRangeResizingEventArgs>)value);
					handler = System.Threading.Interlocked.CompareExchange(ref columnsResizingHandler, remaining, expected);
				}
				while (handler != expected);
			}
		}

		/// <summary>
		/// Occurs when the rows are being resized.
		/// </summary>
		public event EventHandler<RowRangeResizingEventArgs> RowsResizing	
		{ 
			// Same compare-exchange loop, applied to rowsResizingHandler.
			add
			{
				System.EventHandler<RowRangeResizingEventArgs> handler = rowsResizingHandler;
				System.EventHandler<RowRangeResizingEventArgs> expected;
				do
				{
					expected = handler;
					System.EventHandler<RowRangeResizingEventArgs> combined = (System.EventHandler<RowRangeResizingEventArgs>)(object)System.Delegate.Combine(expected, (System.EventHandler<RowRangeResizingEventArgs>)value);
					handler = System.Threading.Interlocked.CompareExchange(ref rowsResizingHandler, combined, expected);
				}
				while (handler != expected);
			}
			remove
			{
				System.EventHandler<RowRangeResizingEventArgs> handler = rowsResizingHandler;
				System.EventHandler<RowRangeResizingEventArgs> expected;
				do
				{
					expected = handler;
					System.EventHandler<RowRangeResizingEventArgs> remaining = (System.EventHandler<RowRangeResizingEventArgs>)(object)System.Delegate.Remove(expected, (System.EventHandler<RowRangeResizingEventArgs>)value);
					handler = System.Threading.Interlocked.CompareExchange(ref rowsResizingHandler, remaining, expected);
				}
				while (handler != expected);
			}
		}

		sealed partial class DrawingLayerPainter
		{
			GridView gridView;

			public DrawingLayerPainter(GridView view)
			{
				gridView = view;
			}

			/// <summary>
			/// With no rectangle given, passes the whole client area of the grid view, so
			/// everything is painted.
			/// </summary>
			public void Repaint(System.Drawing.Graphics graphics)
			{
				Paint(graphics, gridView.ClientRectangle);
			}

			/// <summary>
			/// Paints only the given rectangle, for partial invalidation.
			/// </summary>
			public void Repaint(
				System.Drawing.Graphics graphics, 
				Rectangle invalidRect)
			{
				Paint(graphics, invalidRect);
			}
		}

		/// <summary>
		/// Draws one paint pass of outline decorations. The column and row methods share the cursor
		/// fields below, so calls on one instance must not overlap. Outlines collects the drawn
		/// groups from every call made on the instance.
		/// </summary>
		class OutlinePainter
		{
			GridView gridView;
			Worksheet worksheet;

			System.Drawing.Graphics graphics;
			System.Drawing.Pen borderPen;
			System.Drawing.Pen linePen;
			System.Drawing.Brush markBrush;
			System.Drawing.Font font;

			/// <summary>
			/// Cursor shared by the paint loops and SetNextFromView or SetNextFromModel: the
			/// current column or row index and the outline level that was read for it.
			/// </summary>
			int index;
			int level;
			/// <summary>
			/// Refreshed from the grid view at the start of each paint call. Used to jump over
			/// columns or rows scrolled behind the frozen pane.
			/// </summary>
			int frozenColumns;
			int frozenRows;
			/// <summary>
			/// Coordinate just past the last drawn column or row, used as the start of groups that
			/// begin beyond the visible range.
			/// </summary>
			int endCoordinate;
			List<VisibleOutline> outlines;

			/// <summary>
			/// pen outlines the level boxes and buttons, pen2 draws the minus, plus and connector
			/// lines, and penBrush fills the dots under columns or rows that have no button.
			/// </summary>
			public OutlinePainter(GridView view, System.Drawing.Graphics g,
				System.Drawing.Pen pen, System.Drawing.Pen pen2, System.Drawing.Brush penBrush, System.Drawing.Font font)
			{
				gridView = view;
				worksheet = view.Worksheet;

				graphics = g;
				borderPen = pen;
				linePen = pen2;
				markBrush = penBrush;
				this.font = font;

				outlines = new List<VisibleOutline>();
			}

			/// <summary>
			/// columnWidthMap must map every visible column from startColumn to endColumn to its
			/// pixel width. The loop that draws the dots indexes it directly and throws on any
			/// missing visible column.
			/// </summary>
			public void PaintColumnOutlines(int startColumn, int endColumn,
				Dictionary<int, int> columnWidthMap)
			{
				int maxOutlineLevel = gridView.MaxColumnOutlineLevel;

				// With no column outlines at all, nothing is drawn, not even the level boxes.
				if (maxOutlineLevel == 0)
					return;

				int lane = gridView.OutlineLaneSize;
				int padding = gridView.OutlinePadding;

				TextFormatFlags flags = TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPadding;

				int groupRow = gridView.GroupRowHeaderWidth;
				int groupColumn = gridView.GroupColumnHeaderHeight;
				int rowHeader = gridView.EffectiveRowHeaderWidth;

				frozenColumns = gridView.GetFrozenColumnCount();
				frozenRows = gridView.GetFrozenRowCount();

				Rectangle grouprect = new Rectangle(groupRow, 0, rowHeader - groupRow, groupColumn);
				for (int i = 1; i <= maxOutlineLevel; i++)
				{
					// Level boxes are stacked down the corner above the row header, centred across
					// its width. With lane 16 and padding 2, box 1 starts at y = 2 and box 2 at y
					// = 18.
					Rectangle outlinerect = new Rectangle(
						grouprect.X + grouprect.Width / 2 - lane / 2,
						grouprect.Y + (i - 1) * lane + padding, lane, lane);

					graphics.DrawRectangle(borderPen, outlinerect);

					TextRenderer.DrawText(graphics, i.ToString(), font, outlinerect, System.Drawing.Color.Black, flags); 
				}

				List<VisibleOutline> currentOutlines = new List<VisibleOutline>();
				Dictionary<int, int> posMap = new Dictionary<int, int>();
				// The keys are sorted so that offsets add up left to right, whatever order the map
				// was filled in.
				List<int> sortedKeys = new List<int>(columnWidthMap.Keys);
				sortedKeys.Sort();

				int pos = 0;
				for (int i = 0; i < sortedKeys.Count; i++)
				{
					int columnIndex = sortedKeys[i];

					// Offset of each column from the first drawn one. Widths {3:64, 4:80, 7:50}
					// give {3:0, 4:64, 7:144} and leave pos at 194.
					posMap.Add(columnIndex, pos);
					pos += columnWidthMap[columnIndex];
				}
				// With a row header of 40 and pos 194, this gives 244, that is 10 pixels past the
				// right edge of the last column.
				endCoordinate = (rowHeader + pos + 10);

				HashSet<int> usedColumns = new HashSet<int>();
				// Starts from the outline change before startColumn, so a group that began
				// off-screen to the left is still open when drawing begins. Falls back to the
				// first outline. If the level found is 0, it moves on to the next change.
				index = worksheet.Columns.GetPreviousOutline(startColumn, out level);
				if (index == -1)
					index = worksheet.Columns.GetFirstOutline(out level);
				if (level == 0)
					index = worksheet.Columns.GetNextOutline(index, out level);

				int startCoordinate;
				bool isClipped;

				if (level > 0)
				{
					GetColumnParameters(index, startColumn, endColumn, posMap, out startCoordinate, out isClipped);
					currentOutlines.Add(new VisibleOutline(false, index, startCoordinate, level, isClipped));
				}

				// Each step moves to the next index where the outline level changes. A drop in
				// level closes groups, and a rise opens one. The loop ends only when no change is
				// left within endColumn and no group is still open.
				while (true)
				{
					if (index != -1)
						index = worksheet.Columns.GetNextOutline(index, out level);

					if ((index == -1 || index > endColumn) && currentOutlines.Count == 0)
						break;

					if (currentOutlines.Count > 0)
					{
						VisibleOutline outline = currentOutlines[currentOutlines.Count - 1];
						// The level fell below the innermost open group, so one or more groups end
						// at this column, which carries their button.
						if (outline.OutlineLevel > level)
						{
							int outlineLevel = 0;
							// Pops every group deeper than the new level. Only the last one
							// popped, the shallowest, is drawn and kept. Its button goes in lane
							// level + 1: a drop from 2 to 0 puts the button in lane 1.
							while (currentOutlines.Count > 0 && currentOutlines[currentOutlines.Count - 1].OutlineLevel > level)
							{
								outline = currentOutlines[currentOutlines.Count - 1];
								outlineLevel = outline.OutlineLevel;

								currentOutlines.RemoveAt(currentOutlines.Count - 1);
								outlineLevel = level + 1;
							}

							GetColumnParameters(index, startColumn, endColumn, posMap, out startCoordinate, out isClipped);

							int colWidth;
							// A closing column that is not drawn is missing from the map, so its
							// width stays 0 and no button is drawn for it.
							columnWidthMap.TryGetValue(index, out colWidth);

							Rectangle columnRect = new Rectangle(
								startCoordinate, 0, colWidth, groupColumn);

							// The button never grows wider than its column, so a 10-pixel column
							// gets a 10-pixel button inside a 16-pixel lane.
							int buttonSize = Math.Min(lane, colWidth);
							// Top of the button lane. With lane 16, padding 2 and level 2: 16 + 2
							// = 18, and middle = 18 + 8 + 1 = 27.
							int bottom = columnRect.Y + (outlineLevel - 1) * lane + padding;
							int middle = bottom + lane / 2 + 1;

							Rectangle button = Rectangle.Empty;
							if (!isClipped)
							{
								button = new Rectangle(startCoordinate + colWidth / 2 - buttonSize / 2,
									bottom, buttonSize, lane);
							}

							bool collapsed = false;
							// Guards the indexer: an index past the worksheet's column count is
							// treated as expanded.
							if (index < worksheet.Columns.Count)
								collapsed = worksheet.Columns[index].IsCollapsed;

							// draw outline button
							if (colWidth > 0)
							{
								graphics.DrawRectangle(borderPen, button);

								// Buttons of 5 pixels or less stay as bare boxes with no minus or
								// plus inside.
								if (button.Width > 5) // outline button is big enough
								{									
									// The horizontal bar is drawn for every button. A vertical bar
									// is added only for a collapsed group, making a plus.
									graphics.DrawLine(linePen, button.Left + 3, middle,
										button.Right - 2, middle);

									if (collapsed)
									{
										int centerX = button.X + button.Width / 2 + 1;
										graphics.DrawLine(linePen, centerX, button.Top + 3,
											centerX, button.Bottom - 2);
									}
								}
							}

							// Collapsed groups show no connector. Its end is the button's left
							// edge, or the column start when the button is empty.
							if (!collapsed && index <= worksheet.Columns.GetLast())
								DrawColumnChildConnector(outline, button.IsEmpty ? startCoordinate : button.Left, middle);

							outline.ButtonRect = button;
							// The group is recorded as ending at the closing column and is marked
							// as used, so the dot loop skips this column.
							outline.End = index;
							outlines.Add(outline);
							usedColumns.Add(index);

							// If the level is still above zero, the outer group goes on, so a
							// group at the new level is reopened with the popped group's start and
							// clipping.
							if (level > 0)
							{
								currentOutlines.Add(new VisibleOutline(false,
									outline.Start, outline.StartCoordinate, level, outline.IsClipped));
							}
						}
						else if (outline.OutlineLevel != level)
						{
							// The level rose: a deeper group starts at this column and is pushed
							// on top of the stack.
							GetColumnParameters(index, startColumn, endColumn, posMap, out startCoordinate, out isClipped);
							currentOutlines.Add(new VisibleOutline(false, index, startCoordinate, level, isClipped));
						}
						
					}
					else if (level > 0)
					{
						// No group is open and the level is above zero, so a new outermost group
						// starts here.
						GetColumnParameters(index, startColumn, endColumn, posMap, out startCoordinate, out isClipped);
						currentOutlines.Add(new VisibleOutline(false, index, startCoordinate, level, isClipped));
					}
				}

				// draw marks beneath hidden child columns
				index = startColumn;
				// Dots are positioned from the real screen x, starting just right of the row
				// header. Hidden columns add no width.
				pos = rowHeader;
				while (index <= endColumn)
				{
					if (worksheet.Columns.IsHidden(index))
						SetNextFromView();
					else
					{
						// The map must hold every visible column, including those reached by the
						// frozen-pane jump in SetNextFromView.
						int colWidth = columnWidthMap[index];

						level = worksheet.Columns[index].OutlineLevel;
						// A grouped column without a button gets a dot one lane below its own
						// level's lane. With lane 16, padding 2 and level 1, the dot is at y = 8 +
						// 16 + 2 = 26.
						if (level > 0 && !usedColumns.Contains(index))
						{
							Rectangle columnRect = new Rectangle(pos, 0, colWidth, groupColumn);

							graphics.FillRectangle(markBrush,
								columnRect.X + columnRect.Width / 2 - 1,
								columnRect.Y + lane / 2 + level * lane + padding,
								2, 2);
						}

						pos += colWidth;
						SetNextFromView();
					}
				}
			}

			/// <summary>
			/// Gives the screen start and the clipped flag for a group starting at the given
			/// column. A start outside the drawn range is pinned to the nearest edge of that range
			/// and marked as clipped.
			/// </summary>
			void GetColumnParameters(int column, int startColumn, int endColumn, Dictionary<int, int> posMap, out int coordinate, out bool isClipped)
			{
				if (column < startColumn)
				{
					// The group began left of the drawn range: it is pinned to the right edge of
					// the row header.
					coordinate = gridView.EffectiveRowHeaderWidth;
					isClipped = true;
				}
				else if (column > endColumn)
				{
					// The group starts after the drawn range: it is pinned past the last column.
					coordinate = endCoordinate;
					isClipped = true;
				}
				else if (frozenColumns > 0 && column >= worksheet.FrozenColumnCount && column < gridView.FirstColumn)
				{
					// The column is scrolled away behind the frozen pane: it is pinned to the
					// right edge of the frozen columns.
					coordinate = gridView.EffectiveRowHeaderWidth + gridView.GetFrozenColumnWidth();
					isClipped = true;
				}
				else
				{
					// A visible column is not in the map when it is hidden, so the next column's
					// position is used instead.
					if (!posMap.TryGetValue(column, out coordinate))
					{
						// hidden column, get closest following column
						column = worksheet.Columns.GetNext(column);

						if (!posMap.TryGetValue(column, out coordinate))
						{
							// The next column isn't drawn either, so the start is treated as lying
							// beyond the range.
							coordinate = endCoordinate;
							isClipped = true;
							return;
						}
					}
					// Map offsets are relative to the first drawn column, so the row header width
					// turns them into control coordinates.
					coordinate += gridView.EffectiveRowHeaderWidth;
					isClipped = false;
				}
			}

			/// <summary>
			/// Draws the line from a group's start to its button along the lane's middle y.
			/// </summary>
			void DrawColumnChildConnector(VisibleOutline outline, int childLeft, int middle)
			{
				// A group whose start meets its button needs no line.
				if (outline.StartCoordinate == childLeft)
					return;

				// A clipped start has no visible first column, so a plain horizontal line runs in
				// from the edge.
				if (outline.IsClipped)
				{
					graphics.DrawLines(linePen, 
						new Point[]{new Point(outline.StartCoordinate, middle), new Point(childLeft, middle)});
				}
				else
				{
					// An unclipped start gets a 3-pixel hook: down at start + 3, up to middle,
					// then across to the button.
					graphics.DrawLines(linePen, 
						new Point[]{new Point(outline.StartCoordinate + 3, middle + 3),
									 new Point(outline.StartCoordinate + 3, middle),
									 new Point(childLeft, middle)});
				}
			}

			/// <summary>
			/// Moves the cursor to the next column. When it crosses out of the frozen columns, it
			/// jumps to the first scrolled column. With 2 frozen columns and FirstColumn 10, column
			/// 1 leads to 10, not 2.
			/// </summary>
			void SetNextFromView()
			{
				int prevColumn = index;
				index = worksheet.Columns.GetNext(index, false);

				if (frozenColumns > 0)
				{
					if (index >= worksheet.FrozenColumnCount && prevColumn < worksheet.FrozenColumnCount)
					{
						index = gridView.FirstColumn;
					}
				}
			}

			/// <summary>
			/// Row counterpart of PaintColumnOutlines, with x and y swapped. rowHeightMap must map
			/// every visible row in the range to its pixel height.
			/// </summary>
			public void PaintRowOutlines(int startRow, int endRow,
				Dictionary<int, int> rowHeightMap)
			{
				int maxOutlineLevel = gridView.MaxRowOutlineLevel;

				if (maxOutlineLevel == 0)
					return;

				int lane = gridView.OutlineLaneSize;
				int padding = gridView.OutlinePadding;

				TextFormatFlags flags = TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPadding;

				int groupRow = gridView.GroupRowHeaderWidth;
				int groupColumn = gridView.GroupColumnHeaderHeight;
				int columnHeader = gridView.EffectiveColumnHeaderHeight;

				frozenColumns = gridView.GetFrozenColumnCount();
				frozenRows = gridView.GetFrozenRowCount();

				// Row level boxes run left to right across the corner beside the column header,
				// centred vertically.
				Rectangle grouprect = new Rectangle(0, groupColumn, groupRow, columnHeader - groupColumn);
				for (int i = 1; i <= maxOutlineLevel; i++)
				{
					Rectangle outlinerect = new Rectangle(
						grouprect.X + (i - 1) * lane + padding,
						grouprect.Y + grouprect.Height / 2 - lane / 2, lane, lane);

					graphics.DrawRectangle(borderPen, outlinerect);

					TextRenderer.DrawText(graphics, i.ToString(), font, outlinerect, System.Drawing.Color.Black, flags);
				}

				List<VisibleOutline> currentOutlines = new List<VisibleOutline>();
				Dictionary<int, int> posMap = new Dictionary<int, int>();
				List<int> sortedKeys = new List<int>(rowHeightMap.Keys);
				sortedKeys.Sort();

				int pos = 0;
				for (int i = 0; i < sortedKeys.Count; i++)
				{
					int rowIndex = sortedKeys[i];

					posMap.Add(rowIndex, pos);
					pos += rowHeightMap[rowIndex];
				}
				// Coordinate 10 pixels below the last drawn row, for groups that start beyond the
				// range.
				endCoordinate = (columnHeader + pos + 10);

				HashSet<int> usedRows = new HashSet<int>();
				// Row outline walk, including the stack handling, works the same way as the column
				// walk.
				index = worksheet.Rows.GetPreviousOutline(startRow, out level);
				if (index == -1)
					index = worksheet.Rows.GetFirstOutline(out level);
				if (level == 0)
					index = worksheet.Rows.GetNextOutline(index, out level);

				int startCoordinate;
				bool isClipped;

				if (level > 0)
				{
					GetRowParameters(index, startRow, endRow, posMap, out startCoordinate, out isClipped);
					currentOutlines.Add(new VisibleOutline(true, index, startCoordinate, level, isClipped));
				}

				while (true)
				{
					if (index != -1)
						index = worksheet.Rows.GetNextOutline(index, out level);

					if ((index == -1 || index > endRow) && currentOutlines.Count == 0)
						break;

					if (currentOutlines.Count > 0)
					{
						VisibleOutline outline = currentOutlines[currentOutlines.Count - 1];
						if (outline.OutlineLevel > level)
						{
							int outlineLevel = 0;
							// Pops the deeper row groups. The shallowest one popped gets its
							// button in lane level + 1, counted from the left.
							while (currentOutlines.Count > 0 && currentOutlines[currentOutlines.Count - 1].OutlineLevel > level)
							{
								outline = currentOutlines[currentOutlines.Count - 1];
								outlineLevel = outline.OutlineLevel;

								currentOutlines.RemoveAt(currentOutlines.Count - 1);
								outlineLevel = level + 1;
							}

							GetRowParameters(index, startRow, endRow, posMap, out startCoordinate, out isClipped);

							int rowHeight;
							rowHeightMap.TryGetValue(index, out rowHeight);

							Rectangle rowRect = new Rectangle(
								0, startCoordinate, groupRow, rowHeight);

							int buttonSize = Math.Min(lane, rowHeight);
							// Left edge of the button lane. With lane 16, padding 2 and level 1: x
							// = 2, and middle = 2 + 8 + 1 = 11.
							int left = rowRect.X + (outlineLevel - 1) * lane + padding;
							int middle = left + lane / 2 + 1;

							Rectangle button = Rectangle.Empty;
							if (!isClipped)
							{
								// The button's height is capped at the row height, and it is
								// centred vertically in the row.
								button = new Rectangle(left, startCoordinate + rowHeight / 2 - buttonSize / 2,
									lane, buttonSize);
							}

							bool collapsed = false;
							if (index < worksheet.Rows.Count)
								collapsed = worksheet.Rows[index].IsCollapsed;

							// draw outline button
							if (rowHeight > 0)
							{
								graphics.DrawRectangle(borderPen, button);

								if (button.Height > 5) // outline button is big enough
								{
									// For rows, the minus bar sits at the button's vertical
									// centre, and the plus bar runs down the lane's middle x.
									int centerY = button.Y + button.Height / 2 + 1;
									graphics.DrawLine(linePen, button.Left + 3, centerY,
										button.Right - 2, centerY);

									if (collapsed)
									{
										graphics.DrawLine(linePen, middle, button.Top + 3,
											middle, button.Bottom - 2);
									}
								}
							}

							// Connector from the group's start down to the button top, or to the
							// row start when the button is empty.
							if (!collapsed && index <= worksheet.Rows.GetLast())
								DrawRowChildConnector(outline, middle, button.IsEmpty ? startCoordinate : button.Top);

							outline.ButtonRect = button;
							outline.End = index;
							outlines.Add(outline);
							usedRows.Add(index);

							// Reopens the outer row group at the remaining level, keeping the
							// popped group's start.
							if (level > 0)
							{
								currentOutlines.Add(new VisibleOutline(true,
									outline.Start, outline.StartCoordinate, level, outline.IsClipped));
							}
						}
						else if (outline.OutlineLevel != level)
						{
							GetRowParameters(index, startRow, endRow, posMap, out startCoordinate, out isClipped);
							currentOutlines.Add(new VisibleOutline(true, index, startCoordinate, level, isClipped));
						}
					}
					else if (level > 0)
					{
						GetRowParameters(index, startRow, endRow, posMap, out startCoordinate, out isClipped);
						currentOutlines.Add(new VisibleOutline(true, index, startCoordinate, level, isClipped));
					}
				}

				// draw marks beneath hidden child rows
				index = startRow;
				pos = columnHeader;
				// Dots are positioned from the real screen y below the column header. Hidden rows
				// are skipped without adding height.
				while (index <= endRow)
				{
					if (worksheet.Rows.IsHidden(index))
						SetNextFromModel();
					else
					{
						int rowHeight = rowHeightMap[index];

						level = worksheet.Rows[index].OutlineLevel;
						if (level > 0 && !usedRows.Contains(index))
						{
							Rectangle rowRect = new Rectangle(0, pos, groupRow, rowHeight);

							// The dot sits one lane to the right of its level's lane, centred
							// vertically in the row.
							graphics.FillRectangle(markBrush,
								rowRect.X + lane / 2 + level * lane + padding,
								rowRect.Y + rowRect.Height / 2 - 1, 2, 2);
						}

						pos += rowHeight;
						SetNextFromModel();
					}
				}
			}

			/// <summary>
			/// Row counterpart of GetColumnParameters: y coordinates, pinned to the column header,
			/// the frozen-row edge or endCoordinate.
			/// </summary>
			void GetRowParameters(int row, int startRow, int endRow, Dictionary<int, int> posMap, out int coordinate, out bool isClipped)
			{
				if (row < startRow)
				{
					coordinate = gridView.EffectiveColumnHeaderHeight;
					isClipped = true;
				}
				else if (row > endRow)
				{
					coordinate = endCoordinate;
					isClipped = true;
				}
				else if (frozenRows > 0 && row >= worksheet.FrozenRowCount && row < gridView.FirstRow)
				{
					// The row is scrolled away behind the frozen rows: it is pinned to their
					// bottom edge.
					coordinate = gridView.EffectiveColumnHeaderHeight + gridView.GetFrozenRowHeight();
					isClipped = true;
				}
				else
				{
					// A hidden row falls back to the next row's offset. If that row isn't drawn
					// either, the start counts as beyond the range.
					if (!posMap.TryGetValue(row, out coordinate))
					{
						// hidden row, get closest following row
						row = worksheet.Rows.GetNext(row);

						if (!posMap.TryGetValue(row, out coordinate))
						{
							coordinate = endCoordinate;
							isClipped = true;
							return;
						}
					}
					coordinate += gridView.EffectiveColumnHeaderHeight;
					isClipped = false;
				}
			}

			/// <summary>
			/// Vertical connector from a row group's start down to its button.
			/// </summary>
			void DrawRowChildConnector(VisibleOutline outline, int middle, int childTop)
			{
				if (outline.StartCoordinate == childTop)
					return;

				if (outline.IsClipped)
				{
					graphics.DrawLines(linePen,
						new Point[]{new Point(middle, outline.StartCoordinate), new Point(middle, childTop)});
				}
				else
				{
					// Unclipped start: a 3-pixel hook at start + 3, then straight down to the
					// button.
					graphics.DrawLines(linePen,
						new Point[]{new Point(middle + 3, outline.StartCoordinate + 3),
									 new Point(middle, outline.StartCoordinate + 3),
									 new Point(middle, childTop)});
				}
			}

			/// <summary>
			/// Advances the row cursor and jumps from the last frozen row to FirstRow, skipping
			/// rows scrolled out of view.
			/// </summary>
			void SetNextFromModel()
			{
				int prevRow = index;
				index = worksheet.Rows.GetNext(index, false);

				if (frozenRows > 0)
				{
					if (index >= worksheet.FrozenRowCount && prevRow < worksheet.FrozenRowCount)
					{
						index = gridView.FirstRow;
					}
				}
			}

			/// <summary>
			/// Every group drawn by this instance so far, with its end index and button rectangle,
			/// for later hit testing.
			/// </summary>
			public List<VisibleOutline> Outlines
			{
				get { return outlines; }
			}
		}

		/// <summary>
		/// Static white brush shared by all grid views.
		/// </summary>
		private static IxvoTran.Drawing.Brush defaultAdjustmentHandleBrush = new IxvoTran.Drawing.SolidBrush(System.Drawing.Color.White);

		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}

		void OnDropDownListKeyDown(object sender, KeyEventArgs e)
		{
			// Escape and unmodified F4 call CloseDropDown(false). Enter calls CloseDropDown(true). The checks are
			// independent, so only the matching key acts.
			if (e.KeyCode == Keys.Escape)
			{
				CloseDropDown(false); 
			}

			if (e.KeyCode == Keys.Enter)
			{
				CloseDropDown(true);
			}

			if (e.KeyCode == Keys.F4 && e.Modifiers == Keys.None)
			{
				CloseDropDown(false);
			}
		}

		void OnDropDownButtonStateChanged(object sender, EventArgs e)
		{
			// Depends on dropDownButton.Selected: when it is set, OpenItemListBox runs; otherwise CloseDropDown(false) is called.
			if (dropDownButton.Selected)
			{
				OpenItemListBox();
			}
			else
			{
				CloseDropDown(false);
			}
		}

		/// <summary>
		/// Releasing the mouse in the list closes it with true, the same way Enter does.
		/// </summary>
		void OnDropDownListMouseUp(object sender, MouseEventArgs e)
		{
			CloseDropDown(true);
		}

		/// <summary>
		/// Losing focus closes the list with false, the same way Escape does.
		/// </summary>
		void OnDropDownListLostFocus(object sender, EventArgs e)
		{
			CloseDropDown(false);
		}

		void OnRepaintQueueCompleted(object sender, EventArgs e)
		{
			// Inflate(2, 2) moves the origin by -2 and adds 4 to width and height, then 4 more are
			// added. A rectangle (100, 50, 20, 10) with headers 40 and 20 becomes (98, 48, 68,
			// 38).
			Rectangle invalid = repaintQueue.RepaintRect;
			invalid.Inflate(2, 2);
			invalid.Width += 4;
			invalid.Height += 4;

			// Only the size grows by the header extents. The origin stays where the queue put it.
			invalid.Width += EffectiveRowHeaderWidth;
			invalid.Height += EffectiveColumnHeaderHeight;

			Invalidate(invalid);
		}

		/// <summary>
		/// Runs after a selection change. It does nothing until a worksheet (worksheet) is attached.
		/// </summary>
		void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (worksheet == null)
			{
				return;
			}

			if (e.CellsChanged)
			{
				// special behaviour when selected cell does not change but is covered by merge
				if (!bxy && !Selection.IsEmpty && !Selection.Contains(activeCell.Column, activeCell.Row))
				{
					// set the active cell to the first merged cell
					Cell cell;
					// Ranges[0] is the anchor. If its top-left cell is part of a merge, the
					// merge's top-left cell becomes the active cell.
					CellRange range = worksheet.GetMergedCell(Selection.Ranges[0].Left, Selection.Ranges[0].Top);
					if (range != null)
					{
						cell = worksheet.Cells[range.Left, range.Top];
					}
					else
					{
						cell = worksheet.Cells[Selection.Ranges[0].Left, Selection.Ranges[0].Top];
					}
					SetActiveCell(cell);

					// expand selection for all merged cells
					CellRef expandedRange = Selection.Ranges[0];
					// Grows the first range until it covers every merged block it touches.
					expandedRange = UnionMergedCells(expandedRange.Left, expandedRange.Top, expandedRange.Right, expandedRange.Bottom);

					// SetCellSelection runs only when merging actually changed the range.
					if (expandedRange != Selection.Ranges[0])
					{
						SetCellSelection(expandedRange);
					}
				}
			}

			// Repaints after every selection change, even when the CellsChanged branch did
			// nothing.
			Invalidate();
		}

		void OnSelectionUpdating(object sender, SelectionUpdatingEventArgs e)
		{
			if (worksheet == null)
			{
				return;
			}

			// expand selection for all merged cells
			CellRef expandedRange = e.Range;
			// Writes the grown range back into the event args, so the pending selection already
			// covers whole merged blocks before it is applied.
			e.Range = UnionMergedCells(expandedRange.Left, expandedRange.Top, expandedRange.Right, expandedRange.Bottom);

			// Repaints for each update, so the selection shown while it is being updated follows
			// the grown range.
			Invalidate();
		}
	}
}
