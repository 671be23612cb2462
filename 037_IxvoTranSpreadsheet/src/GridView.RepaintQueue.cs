/*
 * Renders the grid's cells into an offscreen buffer and paints the drawing layer on top, splitting
 * the view into a scrolling area and up to three frozen panes. RepaintQueue keeps a bitmap the
 * size of the client area minus the row and column headers, plus the cell layout from its last
 * render. Partial repaints use that layout to turn cell rows into pixel rectangles; a scroll
 * shifts the pixels of cells still in view. After every finished render it swaps in the new buffer
 * and raises Completed, and Paint(Graphics) then draws that buffer at the header offset.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace IxvoTran.Spreadsheet
{
	partial class GridView : Control
	{
		#region Painting
		private sealed partial class DrawingLayerPainter
		{
			/// <summary>
			/// Draws the scrolling area first, then the frozen panes, all with the same
			/// DrawingPainter and render target, by changing the context's cell range between
			/// calls. Bounds are in control coordinates, so they include the header sizes.
			/// </summary>
			private void Paint(Graphics g, Rectangle clipRectangle)
			{
				Stopwatch timer = new Stopwatch();
				timer.Start();
				Worksheet worksheet = gridView.Worksheet;
				int rowHeaderWidth = gridView.EffectiveRowHeaderWidth;
				int columnHeaderHeight = gridView.EffectiveColumnHeaderHeight;
				int frozenColumns = gridView.Worksheet != null ? worksheet.FrozenColumnCount : 0;
				int frozenRows = gridView.Worksheet != null ? worksheet.FrozenRowCount : 0;
				int frozenLeft = gridView.GetFrozenColumnWidth();
				int frozenTop = gridView.GetFrozenRowHeight();
				
				// The first range covers the scrolled cells from FirstColumn and FirstRow through
				// the visible count, minus one because the last index is inclusive.
				RenderContext context = new RenderContext();
				context.DpiX = gridView.DpiContext.DpiX;
				context.DpiY = gridView.DpiContext.DpiY;
				context.FirstColumn = gridView.FirstColumn;
				context.FirstRow = gridView.FirstRow;
				context.LastColumn = gridView.FirstColumn + gridView.VisibleColumns - 1;
				context.LastRow = gridView.FirstRow + gridView.VisibleRows - 1;
				context.HyperlinkTextColor = gridView.HyperlinkTextColor;
				context.ErrorTextColor = gridView.ErrorTextColor;
				if (worksheet != null)
					context.ZoomFactor = worksheet.ZoomFactor;
				DrawingPainter painter = new DrawingPainter(gridView.Worksheet, context);
				GraphicsRenderTarget renderTarget = new GraphicsRenderTarget(g);
					
				// The scrolling area starts below and right of the headers and the frozen panes
				// and takes the rest of the client area.
				Rectangle bounds = new Rectangle(frozenLeft + rowHeaderWidth, frozenTop + columnHeaderHeight, gridView.ClientRectangle.Width - (frozenLeft + rowHeaderWidth), gridView.ClientRectangle.Height - (frozenTop + columnHeaderHeight));
				painter.Paint(renderTarget, bounds, clipRectangle);
				
				// Paint non scrolling area
				if (frozenRows > 0 && frozenColumns > 0)
				{
					// Top-left corner pane: frozen rows by frozen columns, always from cell 0,0
					// and never scrolled.
					bounds = new Rectangle(rowHeaderWidth, columnHeaderHeight, frozenLeft, frozenTop);
					context.FirstColumn = 0;
					context.FirstRow = 0;
					context.LastColumn = frozenColumns - 1;
					context.LastRow = frozenRows - 1;
					painter.Paint(renderTarget, bounds, clipRectangle);
					
					// Top strip: frozen rows paired with the scrolled columns. Math.Max and
					// Math.Min keep the size from going negative or past the client area when the
					// control is smaller than the frozen block.
					bounds = new Rectangle(rowHeaderWidth + frozenLeft, columnHeaderHeight, Math.Max(0, gridView.ClientRectangle.Width - rowHeaderWidth - frozenLeft), Math.Max(0, Math.Min(frozenTop, gridView.ClientRectangle.Height - columnHeaderHeight)));
					context.FirstColumn = gridView.FirstColumn;
					context.FirstRow = 0;
					context.LastColumn = gridView.FirstColumn + gridView.VisibleColumns - 1;
					context.LastRow = frozenRows - 1;
					painter.Paint(renderTarget, bounds, clipRectangle);
					
					// Left strip: frozen columns paired with the scrolled rows.
					bounds = new Rectangle(rowHeaderWidth, columnHeaderHeight + frozenTop, Math.Max(0, Math.Min(frozenLeft, gridView.ClientRectangle.Width - rowHeaderWidth)), Math.Max(0, gridView.ClientRectangle.Height - columnHeaderHeight - frozenTop));
					context.FirstColumn = 0;
					context.FirstRow = gridView.FirstRow;
					context.LastColumn = frozenColumns - 1;
					context.LastRow = gridView.FirstRow + gridView.VisibleRows - 1;
					painter.Paint(renderTarget, bounds, clipRectangle);
				}
				else if (frozenRows > 0)
				{
					bounds = new Rectangle(rowHeaderWidth, columnHeaderHeight, Math.Max(0, gridView.ClientRectangle.Width - rowHeaderWidth), Math.Max(0, Math.Min(frozenTop, gridView.ClientRectangle.Height - columnHeaderHeight)));
					context.FirstColumn = gridView.FirstColumn;
					context.FirstRow = 0;
					context.LastColumn = gridView.FirstColumn + gridView.VisibleColumns - 1;
					context.LastRow = frozenRows;
					painter.Paint(renderTarget, bounds, clipRectangle);
				}
				else if (frozenColumns > 0)
				{
					bounds = new Rectangle(rowHeaderWidth, columnHeaderHeight, Math.Max(0, Math.Min(frozenLeft, gridView.ClientRectangle.Width - rowHeaderWidth)), Math.Max(0, gridView.ClientRectangle.Height - columnHeaderHeight));
					context.FirstColumn = 0;
					context.FirstRow = gridView.FirstRow;
					context.LastColumn = frozenColumns;
					context.LastRow = gridView.FirstRow + gridView.VisibleRows - 1;
					painter.Paint(renderTarget, bounds, clipRectangle);
				}
			}
		}

		/// <summary>
		/// Owns the offscreen cell buffer and the cell layout of its last render, so later repaints
		/// can redraw only some rows or reuse pixels after a scroll.
		/// </summary>
		private sealed class RepaintQueue : IDisposable
		{
			private GridView view;
			/// <summary>
			/// Offscreen bitmap of the cell area; null until a render succeeds and again after
			/// Dispose.
			/// </summary>
			private OffscreenContext context;
			/// <summary>
			/// Cell layout of the scrolling area from the last render, indexed [column, row]; [0,0]
			/// is the top-left cell and [width-1, height-1] the bottom-right.
			/// </summary>
			private CellPaintInfo[,] lastPaint;
			/// <summary>
			/// Pixel area to redraw in buffer coordinates; null means redraw the whole scrolling
			/// area.
			/// </summary>
			private Rectangle? repaintRect;
			/// <summary>
			/// Union of all rectangles painted in the last render, exposed as RepaintRect.
			/// </summary>
			private Rectangle rectUnion;
			private bool scrolled;
			
			public RepaintQueue(GridView view)
			{
				this.view = view;
			}
			
			public event EventHandler Completed;
			
			/// <summary>
			/// False until the first render has produced a buffer.
			/// </summary>
			public bool IsReady { get { return context != null; } }
			public Rectangle RepaintRect { get { return this.rectUnion; } }
			
			#region Invalidation
			
			public void Dispose()
			{
				if (context != null)
				{
					context.Dispose();
					context = null;
				}
			}
			
			/// <summary>
			/// Redraws everything with no pixel reuse.
			/// </summary>
			public void Repaint()
			{
				this.repaintRect = null;
				this.scrolled = false;
				RepaintWithUnion();
			}
			
			/// <summary>
			/// A cell in a frozen row or column, or a call before any render, falls through with
			/// repaintRect null and causes a full redraw.
			/// </summary>
			public void Repaint(int column, int row)
			{
				int frozenColumns = 0;
				int frozenRows = 0;
				if (view.Worksheet != null)
				{
					frozenColumns = view.Worksheet.FrozenColumnCount;
					frozenRows = view.Worksheet.FrozenRowCount;
				}
				
				this.repaintRect = null;
				
				if (column >= frozenColumns && row >= frozenRows && this.lastPaint != null)
				{
					int width = this.lastPaint.GetLength(0);
					int height = this.lastPaint.GetLength(1);
					// Rows are read from the first column; the row range is taken from the
					// top-left and bottom-right entries.
					int topRow = this.lastPaint[0, 0].Cell.Row;
					int bottomRow = this.lastPaint[width - 1, height - 1].Cell.Row;
					
					if (topRow <= row && row <= bottomRow)
					{
						// Repainting a single row
						for (int y = 0; y < height; y++)
						{
							if (this.lastPaint[0, y].Cell.Row == row)
							{
								// A row's rectangle is the union of its first and last cell, so
								// the whole row width is redrawn whatever the column.
								this.repaintRect = Rectangle.Union(this.lastPaint[0, y].Rect, this.lastPaint[width - 1, y].Rect);
								break;
							}
						}
					}
					
					if (!this.repaintRect.HasValue)
					{
						// There is a possibility that the cells are covered
						// by another one, thus nothing to repaint
						return;
					}
				}
				
				this.scrolled = false;
				RepaintWithUnion();
			}
			
			/// <summary>
			/// Columns only decide whether the range touches the scrolling area; the redraw always
			/// covers whole rows.
			/// </summary>
			public void Repaint(int left, int top, int right, int bottom)
			{
				int frozenColumns = 0;
				int frozenRows = 0;
				if (view.Worksheet != null)
				{
					frozenColumns = view.Worksheet.FrozenColumnCount;
					frozenRows = view.Worksheet.FrozenRowCount;
				}
				
				this.repaintRect = null;
				
				if (right >= frozenColumns && bottom >= frozenRows && this.lastPaint != null)
				{
					int width = this.lastPaint.GetLength(0);
					int height = this.lastPaint.GetLength(1);
					int paintTop = this.lastPaint[0, 0].Cell.Row;
					int paintBottom = this.lastPaint[width - 1, height - 1].Cell.Row;
					
					// Clamps the requested rows to the painted rows. For example, with rows 5 to
					// 20 painted and rows 3 to 8 requested, rows 5 to 8 are merged into one
					// rectangle.
					int invalidTop = Math.Max(top, paintTop);
					int invalidBottom = Math.Min(bottom, paintBottom);
					if (invalidBottom >= invalidTop)
					{
						// Repainting a number of contiguous rows
						for (int y = 0; y < height; y++)
						{
							if (invalidTop <= this.lastPaint[0, y].Cell.Row && this.lastPaint[0, y].Cell.Row <= invalidBottom)
							{
								Rectangle rect = Rectangle.Union(this.lastPaint[0, y].Rect, this.lastPaint[width - 1, y].Rect);
								if (!this.repaintRect.HasValue)
									this.repaintRect = rect;
								else
									this.repaintRect = Rectangle.Union(this.repaintRect.Value, rect);
							}
							// Stops at the first row past the range, so the loop relies on rows
							// rising with y.
							if (this.lastPaint[0, y].Cell.Row > invalidBottom)
								break;
						}
					}
					
					if (!this.repaintRect.HasValue)
					{
						// There is a possibility that the cells are covered
						// by another one, thus nothing to repaint
						return;
					}
				}
				
				this.scrolled = false;
				RepaintWithUnion();
			}
			
			/// <summary>
			/// Marks the render as a scroll, so pixels of cells visible both before and after are
			/// moved instead of redrawn.
			/// </summary>
			public void RepaintFromScroll()
			{
				this.repaintRect = null;
				this.scrolled = true;
				RepaintWithUnion();
			}

			/// <summary>
			/// Renders the scrolling area into a new buffer, then the frozen panes, then replaces
			/// the old buffer. The local context is the RenderContext; this.context is the
			/// offscreen buffer.
			/// </summary>
			private void RepaintWithUnion()
			{
				Stopwatch timer = new Stopwatch();
				timer.Start();
				Worksheet worksheet = view.Worksheet;
				int rowHeaderWidth = view.EffectiveRowHeaderWidth;
				int columnHeaderHeight = view.EffectiveColumnHeaderHeight;
				int frozenColumns = view.Worksheet != null ? worksheet.FrozenColumnCount : 0;
				int frozenRows = view.Worksheet != null ? worksheet.FrozenRowCount : 0;
				int frozenLeft = view.GetFrozenColumnWidth();
				int frozenTop = view.GetFrozenRowHeight();
				
				// The draw area will be contain all cells from the first visible one to the last one
				RenderContext context = new RenderContext();
				context.DpiX = view.DpiContext.DpiX;
				context.DpiY = view.DpiContext.DpiY;
				context.FirstColumn = view.FirstColumn;
				context.FirstRow = view.FirstRow;
				context.LastColumn = view.FirstColumn + view.VisibleColumns - 1;
				context.LastRow = view.FirstRow + view.VisibleRows - 1;
				context.DrawGridLines = view.DrawGridLines;
				context.DrawFilledCellBorders = view.DrawFilledCellBorders;
				context.BackgroundColor = view.BackColor;
				context.HyperlinkTextColor = view.HyperlinkTextColor;
				context.ErrorTextColor = view.ErrorTextColor;
				if (worksheet != null)
					context.ZoomFactor = worksheet.ZoomFactor;
				// Buffer coordinates start at the header corner, so the scrolling area begins at
				// frozenLeft, frozenTop rather than after the headers.
				Rectangle clipRect = new Rectangle(frozenLeft, frozenTop, view.ClientRectangle.Width - (frozenLeft + rowHeaderWidth), view.ClientRectangle.Height - (frozenTop + columnHeaderHeight));
				this.rectUnion = clipRect;
				CellPainter painter = new CellPainter(worksheet, context);
				// Prepare takes the optional repaintRect to limit what the painter redraws.
				painter.Prepare(clipRect, repaintRect);
				
				// If the control is disposed or has no area, the method returns before the old
				// buffer is replaced or Completed is raised.
				OffscreenContext newContext = CreateOffscreenContext();
				if (newContext == null)
					return;
				
				// Copy part of the old context that wont be repainted
				// It is completely overwritten when scrolling is perfromed
				if (this.repaintRect.HasValue && this.context != null)
					newContext.CopyFrom(this.context, 0, 0);
				
				// Set only when scrolled pixels were reused, and then passed to painter.Paint.
				Rectangle? unionSrc = null;
				if (this.scrolled && this.lastPaint != null && worksheet != null)
				{
					CellPaintInfo[,] nextPaint = painter.GetPaintInfo();
					
					CellRef oldCellRef = PaintInfoToCellRef(this.lastPaint);
					CellRef newCellRef = PaintInfoToCellRef(nextPaint);
					// The shift is used only when the old and new cell ranges share more than one
					// column and more than one row.
					CellRef commonCross = oldCellRef.Intersect(newCellRef);
					if (commonCross != null && commonCross.Width > 1 && commonCross.Height > 1)
					{
						int left = 0, top = 0, right = 0, bottom = 0;
						// Finds the pixel bounds of the shared cells in the old layout, treating
						// Right - 1 and Bottom - 1 as the last shared column and row.
						for (int x = 0; x < this.lastPaint.GetLength(0); x++)
						{
							for (int y = 0; y < this.lastPaint.GetLength(1); y++)
							{
								CellPaintInfo cpi = this.lastPaint[x, y];
								if (cpi.Cell.Column == commonCross.Left)
									left = cpi.Rect.Left;
								if (cpi.Cell.Row == commonCross.Top)
									top = cpi.Rect.Top;
								if (cpi.Cell.Column == commonCross.Right - 1)
									right = cpi.Rect.Right;
								if (cpi.Cell.Row == commonCross.Bottom - 1)
									bottom = cpi.Rect.Bottom;
							}
						}
						
						// Finds where the first shared cell sits in the new layout. If the shared
						// block began at y=60 in the old buffer and now starts at y=0, the copy
						// below moves it up 60 pixels.
						int w1 = 0, h1 = 0;
						for (int x = 0; x < nextPaint.GetLength(0); x++)
						{
							for (int y = 0; y < nextPaint.GetLength(1); y++)
							{
								CellPaintInfo cpi = nextPaint[x, y];
								if (cpi.Cell.Column == commonCross.Left)
									w1 = cpi.Rect.X;
								if (cpi.Cell.Row == commonCross.Top)
									h1 = cpi.Rect.Y;
							}
						}
						
						// Take common part of backbuffer and shift it
						// The newContext will contain common cells at a new position
						newContext.CopyFrom(this.context, w1, h1, right - left + 1, bottom - top + 1, left, top);
						// The shifted block's place in the new buffer.
						unionSrc = new Rectangle(w1, h1, right - left + 1, bottom - top + 1);
					}
				}
				
				// A single render target serves the scrolling area and every frozen pane, and is
				// disposed once all of them are drawn.
				var graphics = newContext.CreateRenderTarget();
				painter.Paint(graphics, unionSrc);
				// Saved before the frozen panes are prepared, so lastPaint holds only the
				// scrolling area's layout that the row-based repaints use.
				this.lastPaint = painter.GetPaintInfo();
				
				// Paint non scrolling area
				if (frozenRows > 0 && frozenColumns > 0)
				{
					// Each frozen pane is prepared with its own rectangle as both clip and repaint
					// area, so it is fully redrawn on every render, and its area is added to
					// rectUnion.
					Rectangle clip = new Rectangle(0, 0, frozenLeft, frozenTop);
					this.rectUnion = Rectangle.Union(this.rectUnion, clip);
					context.FirstColumn = 0;
					context.FirstRow = 0;
					context.LastColumn = frozenColumns - 1;
					context.LastRow = frozenRows - 1;
					painter.Prepare(clip, clip);
					painter.Paint(graphics, null);
					
					clip = new Rectangle(frozenLeft, 0, Math.Max(0, view.ClientRectangle.Width - rowHeaderWidth - frozenLeft), Math.Max(0, Math.Min(frozenTop, view.ClientRectangle.Height - columnHeaderHeight)));
					this.rectUnion = Rectangle.Union(this.rectUnion, clip);
					context.FirstColumn = view.FirstColumn;
					context.FirstRow = 0;
					context.LastColumn = view.FirstColumn + view.VisibleColumns - 1;
					context.LastRow = frozenRows - 1;
					painter.Prepare(clip, clip);
					painter.Paint(graphics, null);
					
					clip = new Rectangle(0, frozenTop, Math.Max(0, Math.Min(frozenLeft, view.ClientRectangle.Width - rowHeaderWidth)), Math.Max(0, view.ClientRectangle.Height - columnHeaderHeight - frozenTop));
					this.rectUnion = Rectangle.Union(this.rectUnion, clip);
					context.FirstColumn = 0;
					context.FirstRow = view.FirstRow;
					context.LastColumn = frozenColumns - 1;
					context.LastRow = view.FirstRow + view.VisibleRows - 1;
					painter.Prepare(clip, clip);
					painter.Paint(graphics, null);
				}
				else if (frozenRows > 0)
				{
					// Frozen rows only: one strip across the top, in buffer coordinates starting
					// at 0,0.
					Rectangle clip = new Rectangle(0, 0, Math.Max(0, view.ClientRectangle.Width - rowHeaderWidth), Math.Max(0, Math.Min(frozenTop, view.ClientRectangle.Height - columnHeaderHeight)));
					this.rectUnion = Rectangle.Union(this.rectUnion, clip);
					context.FirstColumn = view.FirstColumn;
					context.FirstRow = 0;
					context.LastColumn = view.FirstColumn + view.VisibleColumns - 1;
					context.LastRow = frozenRows;
					painter.Prepare(clip, clip);
					painter.Paint(graphics, null);
				}
				else if (frozenColumns > 0)
				{
					// Frozen columns only: one strip down the left side.
					Rectangle clip = new Rectangle(0, 0, Math.Max(0, Math.Min(frozenLeft, view.ClientRectangle.Width - rowHeaderWidth)), Math.Max(0, view.ClientRectangle.Height - columnHeaderHeight));
					this.rectUnion = Rectangle.Union(this.rectUnion, clip);
					context.FirstColumn = 0;
					context.FirstRow = view.FirstRow;
					context.LastColumn = frozenColumns;
					context.LastRow = view.FirstRow + view.VisibleRows - 1;
					painter.Prepare(clip, clip);
					painter.Paint(graphics, null);
				}
				
				// The old buffer is disposed only after the new one is complete, so Paint always
				// has a finished buffer to draw.
				graphics.Dispose();
				if (this.context != null)
					this.context.Dispose();
				this.context = newContext;
				OnCompleted(EventArgs.Empty);
			}
			
			/// <summary>
			/// Returns the corner cells of a layout as a CellRef, or CellRef.Invalid for a null or
			/// empty layout.
			/// </summary>
			private CellRef PaintInfoToCellRef(CellPaintInfo[,] paint)
			{
				if (paint == null)
					return CellRef.Invalid;
				
				int w = paint.GetLength(0);
				int h = paint.GetLength(1);
				if (w == 0 || h == 0)
					return CellRef.Invalid;
				
				return new CellRef(paint[0, 0].Cell.Column, paint[0, 0].Cell.Row, paint[w - 1, h - 1].Cell.Column, paint[w - 1, h - 1].Cell.Row);
			}
			
			/// <summary>
			/// The buffer's size is the client area minus the headers, and a Graphics of the
			/// control is used to create it.
			/// </summary>
			private OffscreenContext CreateOffscreenContext()
			{
				if (view.IsDisposed) return null;
				
				Rectangle client = view.ClientRectangle;
				if (client.Width <= 0 || client.Height <= 0)
					return null;
				
				using (var graphics = view.CreateGraphics())
				{
					return OffscreenContext.Create(graphics, client.Width - view.EffectiveRowHeaderWidth, client.Height - view.EffectiveColumnHeaderHeight);
				}
			}
			private void OnCompleted(EventArgs args)
			{
				if (Completed != null)
					Completed(this, args);
			}
			#endregion
			#region Painting
			/// <summary>
			/// Draws nothing until a buffer exists; offsets by the header sizes because the buffer
			/// excludes them.
			/// </summary>
			public void Paint(Graphics g)
			{
				if (this.context != null)
					context.Draw(g, view.EffectiveRowHeaderWidth, view.EffectiveColumnHeaderHeight);
			}
			#endregion
			
		}
		#endregion

	}
}
