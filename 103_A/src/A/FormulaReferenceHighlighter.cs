/*
 * Draws coloured outlines for the cell references of a formula being edited in place, plus a
 * dotted outline for the reference currently being set. Render reads the view's
 * InplaceFormulaCellRefs map, which pairs each reference with a colour id. It turns each reference
 * on the shown worksheet into a pixel rectangle and draws it inside a clip sized to the area past
 * the headers. Brush and pen per colour id come from WorkbookView.FH and SK, while the dotted pen
 * is built once and reused. The DrawingContext returned by TQ is closed at the end of Render.
 */
using System;
using System.Windows;
using System.Windows.Media;

namespace A {
	using F;
	
	// Highlights cell refs used in formula editing.
	internal class FormulaReferenceHighlighter : NJV
	{
		/// <summary>
		/// Pen for the reference being set, built once in the constructor and shared by every
		/// Render call.
		/// </summary>
		private Pen dotPen;

		public FormulaReferenceHighlighter()
		{
			dotPen = new Pen(Brushes.DarkOrange, 2);
			dotPen.DashStyle = DashStyles.Dot;
			// Freeze makes the pen read-only, so no later code can change the shared pen.
			dotPen.Freeze();
		}

		public void Render(VDV view)
		{
			IxvoTran.Spreadsheet.Wpf.Worksheet worksheet = view.
				Worksheet;
			// This return happens before TQ is called, so no drawing context is opened or closed
			// when there is no worksheet.
			if (worksheet == null)
			{
				return;
			}
			
			DrawingContext context = TQ();
			
			System.
				Collections.Generic.Dictionary<IxvoTran.Spreadsheet.Wpf.CellRef,
				int> cellRefs =
				view.InplaceFormulaCellRefs;
			if (cellRefs != null)
			{
				if (cellRefs.Count > 0)
				{
					// The drawable area is the view size minus the headers, floored at 0; e.g. a
					// 500x300 view with a 40-wide row header and a 20-high column header gives
					// 460x280, and nothing is outlined if either side is 0.
					double width = Math.Max(0, view.ActualWidth - view.RowHeaderWidth);
					double height = Math.Max(0, view.ActualHeight - view.ColumnHeaderHeight);

					if (width > 0 && height > 0)
					{
						// Clip header rows and columns
						System.Windows.Media.RectangleGeometry clip = 
							new System.Windows.Media.RectangleGeometry(
							new Rect(0, 0, width, height));
						clip.Freeze();
						// The clip pushed here is popped after the loop, so every reference
						// rectangle is cut to width x height; the push and pop must stay paired.
						context.PushClip(clip);
						foreach (IxvoTran.Spreadsheet.Wpf.CellRef cellRef in 
							cellRefs.Keys)
						{
							// References with no sheet name, or with one that SameName matches to
							// this worksheet's name, are drawn; references to other sheets are
							// skipped.
							if (string.IsNullOrEmpty(cellRef.SheetRef) || 
								Utilities.SameName(cellRef.SheetRef, worksheet.Name)) // is local ref
							{
								int colorId = cellRefs[cellRef]; // color id
								Rect bounds;

								// A whole-column reference spans the full drawable height, and its
								// edges come from GV at row 0. When Columns.TQ holds for an end,
								// that end is replaced by KQ (first) or CQ (last), and the
								// reference is skipped if the ends cross.
								if (cellRef.IsWholeColumn)
								{
									int firstColumn = cellRef.Left, lastColumn = cellRef.Right;

									if (worksheet.Columns.TQ(firstColumn))
									{
										firstColumn = worksheet.Columns.KQ(firstColumn);
									}
									if (worksheet.Columns.TQ(lastColumn))
									{
										lastColumn = worksheet.Columns.CQ(lastColumn);
									}
									if (lastColumn < firstColumn)
									{
										continue;
									}

									Rect firstRect = view.GV(firstColumn, 0);
									Rect lastRect = view.GV(lastColumn, 0);

									double left = firstRect.Left;
									double right = lastRect.Right;
									double top = 0;
									double bottom = height;

									// Sizes are floored at 0 because a WPF Rect rejects a negative
									// width or height.
									bounds = new Rect(left, top, Math.Max(0, right - left), 
										Math.Max(0, bottom - top));
								}
								else if (cellRef.IsWholeRow)
								{
									// Mirrors the column case: full drawable width, with top and
									// bottom taken from GV at column 0 for the first and last row.
									int firstRow = cellRef.Top, lastRow = cellRef.Bottom;

									if (worksheet.Rows.TQ(firstRow))
									{
										firstRow = worksheet.Rows.KQ(firstRow);
									}
									if (worksheet.Rows.TQ(lastRow))
									{
										lastRow = worksheet.Rows.CQ(lastRow);
									}
									if (lastRow < firstRow)
									{
										continue;
									}

									Rect firstRect = view.GV(0, firstRow);
									Rect lastRect = view.GV(0, lastRow);

									double left = 0;
									double right = width;
									double top = firstRect.Top;
									double bottom = lastRect.Bottom;

									bounds = new Rect(left, top, Math.Max(0, right - left), 
										Math.Max(0, bottom - top));
								}
								else
								{
									// A cell or block reference takes its rectangle straight from
									// PV for its four edges.
									bounds = view.PV(cellRef.Left, cellRef.Top, 
										cellRef.Right, cellRef.Bottom);
								}
								
								if (!bounds.IsEmpty)
								{
									if (bounds.Width > 0 && bounds.Height > 0)
									{
										// The outline is shrunk by one pixel on each axis; e.g. a
										// 64x20 cell is stroked as 63x19.
										bounds.Width = bounds.Width - 1;
										bounds.Height = bounds.Height - 1;
										
										// Fill and pen are both looked up by the reference's
										// colour id, so equal ids give equal colours.
										Brush brush = IxvoTran.Spreadsheet.Wpf.
											WorkbookView.FH(colorId);
										Pen pen = IxvoTran.Spreadsheet.Wpf.
											WorkbookView.SK(colorId);

										context.DrawRectangle(brush, pen, bounds);
									}
								}
							}
						}
						context.Pop();
					}
				}
			}

			// Highlight ref being set

			IxvoTran.Spreadsheet.Wpf.CellRef current = view.InplaceRangeCurrent;
			// This is drawn after the clip is popped, so the dotted outline is not limited to the
			// drawable area; it has no fill.
			if (current != null)
			{
				Rect currentRect = view.PV(current);
				if (currentRect.Width > 0 && currentRect.Height > 0)
				{
					currentRect.Width -= 1;
					currentRect.Height = currentRect.Height - 1;
					context.DrawRectangle(null, dotPen, currentRect);
				}
			}

			// Close must come after all drawing; it is reached on every path except the
			// missing-worksheet return.
			context.Close();
		}
	}
}
