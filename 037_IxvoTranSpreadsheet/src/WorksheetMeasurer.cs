/*
 * Converts worksheet measures into zoomed pixel sizes and positions for columns, rows, cells and
 * cell ranges. Each measure goes through GetPixelsF, which turns its unit into rounded pixels
 * using the resolution's DpiX, and then through Scale, which multiplies by the zoom factor and
 * rounds again. Default column width and row height are cached in scaled pixels and refreshed from
 * worksheet events. Explicit widths and heights from column and row styles override the defaults,
 * and hidden columns or rows measure zero. Dispose detaches the handlers, after which every public
 * member throws InvalidOperationException.
 */
using System;

namespace IxvoTran.Spreadsheet
{
    internal sealed class WorksheetMeasurer : IDisposable
    {
        /// <summary>
        /// Set to null by Dispose; every public member checks it and throws once the measurer is
        /// disposed.
        /// </summary>
        private Worksheet _worksheet;
        private IResolution _resolution;
        /// <summary>
        /// When it has a value it overrides the worksheet's own ZoomFactor in every Scale and
        /// Unscale call; when null, the worksheet's current zoom is read on each call.
        /// </summary>
        private float? _zoomFactor;
        /// <summary>
        /// Cached default column width, already converted to pixels and zoomed, used for every
        /// column without an explicit width.
        /// </summary>
        private float _defaultColumnWidthPixels;
        private float _defaultRowHeightPixels;

        /// <summary>
        /// The defaults are cached before subscribing, so the measurer is usable immediately and
        /// stays current through later worksheet changes.
        /// </summary>
        public WorksheetMeasurer(Worksheet worksheet, IResolution resolution, float? zoomFactor)
        {
            if (worksheet == null)
                throw new ArgumentNullException("worksheet");

            if (resolution == null)
				throw new ArgumentNullException("resolution");

            _worksheet = worksheet;
            _resolution = resolution;
            _zoomFactor = zoomFactor;

            _defaultColumnWidthPixels = Scale(GetPixelsF(worksheet.DefaultColumnWidth));
            _defaultRowHeightPixels = Scale(GetPixelsF(worksheet.DefaultRowHeight));

            worksheet.PropertyValueChanged += _worksheet_PropertyValueChanged;
            worksheet.InitializationCompleted += _worksheet_InitializationCompleted;
        }

        public void Dispose()
        {
            if (_worksheet != null)
            {
                _worksheet.PropertyValueChanged -= _worksheet_PropertyValueChanged;
                _worksheet.InitializationCompleted -= _worksheet_InitializationCompleted;
                _worksheet = null;
            }
        }

        /// <summary>
        /// A ZoomFactor change refreshes both caches because both are stored zoomed; width and
        /// height changes refresh only their own cache.
        /// </summary>
        private void _worksheet_PropertyValueChanged(Object sender, PropertyEventArgs e)
        {
            if (e.PropertyName == "DefaultColumnWidth" || e.PropertyName == "ZoomFactor")
                _defaultColumnWidthPixels = Scale(GetPixelsF(_worksheet.DefaultColumnWidth));
            if (e.PropertyName == "DefaultRowHeight" || e.PropertyName == "ZoomFactor")
                _defaultRowHeightPixels = Scale(GetPixelsF(_worksheet.DefaultRowHeight));
        }

        /// <summary>
        /// Recomputes both cached defaults from the worksheet's current values once it reports
        /// initialization complete.
        /// </summary>
        private void _worksheet_InitializationCompleted(Object sender, EventArgs e)
        {
            _defaultColumnWidthPixels = Scale(GetPixelsF(_worksheet.DefaultColumnWidth));
            _defaultRowHeightPixels = Scale(GetPixelsF(_worksheet.DefaultRowHeight));
        }

        /// <summary>
        /// Rounds the zoomed float width to the nearest whole pixel.
        /// </summary>
        public int GetColumnWidth(int column)
        {
            if (_worksheet == null)
				throw new InvalidOperationException("Measurer disposed.");

			return (int)Math.Round(GetColumnWidthF(column));
		}

		public float GetColumnWidthF(int column)
        {
            if (_worksheet == null)
				throw new InvalidOperationException("Measurer disposed.");

			// Order matters: no style gives the default, a hidden column gives 0 even with a width
			// set, and a visible column with no width falls back to the default.
			var style = _worksheet.Styles.GetColumnStyle(column);
			if (style == null)
				return _defaultColumnWidthPixels;

            if (style.IsHidden == true)
				return 0;

            if (style.Width == null)
				return _defaultColumnWidthPixels;

            return Scale(GetPixelsF(style.Width));
		}

		public int GetRowHeight(int row)
        {
            if (_worksheet == null)
				throw new InvalidOperationException("Measurer disposed.");

			return (int)Math.Round(GetRowHeightF(row));
		}

		public float GetRowHeightF(int row)
        {
            if (_worksheet == null)
				throw new InvalidOperationException("Measurer disposed.");

			var style = _worksheet.Styles.GetRowStyle(row);
			if (style == null)
				return _defaultRowHeightPixels;

            if (style.IsHidden == true)
				return 0;

            if (style.Height == null)
				return _defaultRowHeightPixels;

            return Scale(GetPixelsF(style.Height));
		}
		
		/// <summary>
		/// Reports the unit of the column's explicit width, or the worksheet default's unit; hidden
		/// state is ignored here.
		/// </summary>
		public MeasureUnit GetColumnWidthUnit(int column)
		{
            if (_worksheet == null)
                throw new InvalidOperationException("Measurer disposed.");

            var style = _worksheet.Styles.GetColumnStyle(column);
            if (style == null || style.Width == null)
                return _worksheet.DefaultColumnWidth.Unit;

            return style.Width.Unit;
		}
		
		public MeasureUnit GetRowHeightUnit(int row)
		{
            if (_worksheet == null)
                throw new InvalidOperationException("Measurer disposed.");

            var style = _worksheet.Styles.GetRowStyle(row);
            if (style == null || style.Height == null)
                return _worksheet.DefaultRowHeight.Unit;

            return style.Height.Unit;
		}

		/// <summary>
		/// Rounds each edge separately rather than position and size, so cells whose float edges
		/// meet keep sharing an edge after rounding.
		/// </summary>
		public System.Drawing.Rectangle GetCellRect(Cell cell)
        {
            if (_worksheet == null)
				throw new InvalidOperationException("Measurer disposed.");

			return GetRectInPixels(GetCellRectF(cell));
		}

		public System.Drawing.Rectangle GetCellRect(int column, int row)
        {
            if (_worksheet == null)
				throw new InvalidOperationException("Measurer disposed.");

			return GetRectInPixels(GetCellRectF(column, row));
		}

        public System.Drawing.Rectangle GetCellRectRelativeTo(Cell cell, int relativeColumn, int relativeRow)
        {
            if (_worksheet == null)
				throw new InvalidOperationException("Measurer disposed.");

			return GetRectInPixels(GetCellRectRelativeToF(cell, relativeColumn, relativeRow));
		}

		public System.Drawing.Rectangle GetCellRectRelativeTo(int column, int row, int relativeColumn, int relativeRow)
        {
            if (_worksheet == null)
				throw new InvalidOperationException("Measurer disposed.");

			return GetRectInPixels(GetCellRectRelativeToF(column, row, relativeColumn, relativeRow));
		}

		public System.Drawing.RectangleF GetCellRectF(Cell cell)
        {
            if (_worksheet == null)
				throw new InvalidOperationException("Measurer disposed.");

			return GetCellRectF(cell.Column, cell.Row);
		}

		public System.Drawing.RectangleF GetCellRectF(int column, int row)
        {
            if (_worksheet == null)
				throw new InvalidOperationException("Measurer disposed.");

			return GetCellRectRelativeToF(column, row, 0, 0);
		}

		public System.Drawing.RectangleF GetCellRectRelativeToF(Cell cell, int relativeColumn, int relativeRow)
        {
            if (_worksheet == null)
				throw new InvalidOperationException("Measurer disposed.");

			return GetCellRectRelativeToF(cell.Column, cell.Row, relativeColumn, relativeRow);
		}

		/// <summary>
		/// Returns the cell's rectangle with its origin at the reference cell. X is the sum of
		/// widths of the columns lying between the two, negated when the cell lies left of the
		/// reference; Y works the same way with rows.
		/// </summary>
		public System.Drawing.RectangleF GetCellRectRelativeToF(int column, int row, int relativeColumn, int relativeRow)
        {
            if (_worksheet == null)
				throw new InvalidOperationException("Measurer disposed.");

			float xOffset = 0;
            float yOffset = 0;

            int startColumn = 0;
            int endColumn = 0;
            int direction = 0;
            // The span always runs from the lower index up to but excluding the higher one. For
            // column 3 relative to 0 with 64-pixel default widths, columns 0 to 2 give 192; for
            // column 1 relative to 3, columns 1 and 2 give 128, negated to -128.
            if (column >= relativeColumn)
            {
                startColumn = relativeColumn;
                endColumn = column;
                direction = 1;
            }
            else
            {
                startColumn = column;
                endColumn = relativeColumn;
                direction = -1;
            }
            // Each region's length within the span is multiplied by its width; only hidden regions
            // or those with an explicit width are counted as covered.
            var regionsX = _worksheet.Styles.GetColumnRegions(startColumn, endColumn - 1);
            int coveredX = 0;
            foreach (var region in regionsX)
            {
                int xLength = region.GetLength(startColumn, endColumn);
                var data = (ColumnStyle)region.Data;
                if (data.IsHidden == true)
                {
                    coveredX += xLength;
                }
                else
                {
                    var width = data.Width;
                    if (width != null)
                    {
                        coveredX += xLength;
                        xOffset += Scale(GetPixelsF(width)) * xLength;
                    }
                }
            }
            // Columns not covered by a hidden or explicit-width region take the default width, so
            // a span with no styles at all is the default width times the column count.
            xOffset += _defaultColumnWidthPixels * ((endColumn - startColumn) - coveredX);
            xOffset *= direction;

            int startRow = 0;
            int endRow = 0;
            direction = 0;
            if (row >= relativeRow)
            {
                startRow = relativeRow;
                endRow = row;
                direction = 1;
            }
            else
            {
                startRow = row;
                endRow = relativeRow;
                direction = -1;
            }
            var regionsY = _worksheet.Styles.GetRowRegions(startRow, endRow - 1);
            // The row pass reuses the same counter for rows covered by hidden or explicit-height
            // regions.
            coveredX = 0;
            foreach (var region in regionsY)
            {
                int yLength = region.GetLength(startRow, endRow);
                var data = (RowStyle)region.Data;
                if (data.IsHidden == true)
                {
                    coveredX += yLength;
                }
                else
                {
                    var height = data.Height;
                    if (height != null)
                    {
                        coveredX += yLength;
                        yOffset += Scale(GetPixelsF(height)) * yLength;
                    }
                }
            }
            yOffset += _defaultRowHeightPixels * ((endRow - startRow) - coveredX);
            yOffset *= direction;

            // Width and height come from the target cell alone, so a hidden cell yields a
            // zero-size rectangle at its offset.
            return new System.Drawing.RectangleF(
				xOffset,
                yOffset,
                GetColumnWidthF(column),
				GetRowHeightF(row));
		}

		private System.Drawing.Rectangle GetRectInPixels(CellRange range)
        {
            if (_worksheet == null)
				throw new InvalidOperationException("Measurer disposed.");

			return GetRangeRect(range.Left, range.Top, range.Right, range.Bottom);
        }

        public System.Drawing.Rectangle GetRangeRect(int left, int top, int right, int bottom)
        {
            if (_worksheet == null)
                throw new InvalidOperationException("Measurer disposed.");

            return GetRangeRectRelativeTo(left, top, right, bottom, 0, 0);
        }

        public System.Drawing.Rectangle GetRangeRectRelativeTo(CellRange range, int relativeColumn, int relativeRow)
        {
            if (_worksheet == null)
                throw new InvalidOperationException("Measurer disposed.");

            return GetRangeRectRelativeTo(range.Left, range.Top, range.Right, range.Bottom, relativeColumn, relativeRow);
        }

        /// <summary>
        /// Builds the union of the top-left and bottom-right cell rectangles, both measured from
        /// the same reference cell.
        /// </summary>
        public System.Drawing.Rectangle GetRangeRectRelativeTo(
            int left, int top, int right, int bottom, int relativeColumn, int relativeRow)
        {
            if (_worksheet == null)
                throw new InvalidOperationException("Measurer disposed.");

            var rect1 = GetCellRectRelativeTo(left, top, relativeColumn, relativeRow);
            var rect2 = GetCellRectRelativeTo(right, bottom, relativeColumn, relativeRow);
            // If the second rectangle starts left of the first, it is clipped to begin at the
            // first's left edge. With the first at x=128 and the second at x=64 with width 32, the
            // width becomes -32 and the second is left out horizontally.
            if (rect2.Left < rect1.Left)
            {
                rect2.Width -= rect1.Left - rect2.Left;
                rect2.X = rect1.Left;
            }
            if (rect2.Top < rect1.Top)
            {
                rect2.Height -= rect1.Top - rect2.Top;
                rect2.Y = rect1.Top;
            }
            int left2 = rect1.Left;
            int top2 = rect1.Top;
            int right2 = rect1.Right;
            int bottom2 = rect1.Bottom;
            // A zero width still lets the second rectangle's edges into the union; only negative
            // widths from the clipping above are skipped.
            if (rect2.Width >= 0)
            {
                left2 = Math.Min(left2, rect2.Left);
                right2 = Math.Max(right2, rect2.Right);
            }
            if (rect2.Height >= 0)
            {
                top2 = Math.Min(top2, rect2.Top);
                bottom2 = Math.Max(bottom2, rect2.Bottom);
            }
            return System.Drawing.Rectangle.FromLTRB(left2, top2, right2, bottom2);
        }
        
        /// <summary>
		/// Converts <paramref name="measure"/> into pixels.
		/// </summary>
		public int GetPixels(Measure measure)
        {
            if (_worksheet == null)
                throw new InvalidOperationException("Measurer disposed.");

            // Pixel amounts are only rounded; other units are multiplied by the unit's Amount
            // factor and the horizontal DPI before rounding.
            if (measure.Unit == MeasureUnit.Pixel)
                return (int)Math.Round(measure.Amount);
            else
                return (int)Math.Round(_resolution.DpiX * measure.Unit.Amount * measure.Amount);
        }

		/// <summary>
		/// Converts <paramref name="measure"/> into pixels.
		/// </summary>
		public float GetPixelsF(Measure measure)
        {
            if (_worksheet == null)
                throw new InvalidOperationException("Measurer disposed.");

            // Same conversion as GetPixels, but the rounded result is returned as a float, so
            // callers still get whole pixels before zooming.
            if (measure.Unit == MeasureUnit.Pixel)
                return (float)Math.Round(measure.Amount);
            else
                return (float)Math.Round(_resolution.DpiX * measure.Unit.Amount * measure.Amount);
        }
        /// <summary>
        /// Has no disposed check of its own; it only rounds each edge of an already computed
        /// rectangle.
        /// </summary>
        private System.Drawing.Rectangle GetRectInPixels(System.Drawing.RectangleF rect)
        {
            return System.Drawing.Rectangle.FromLTRB(
				(int)Math.Round(rect.Left),
				(int)Math.Round(rect.Top),
				(int)Math.Round(rect.Right),
				(int)Math.Round(rect.Bottom));
		}

        /// <summary>
        /// The result is rounded to whole pixels even though it is typed as float. With zoom 1.5
        /// and value 21 the product 31.5 rounds to 32, since Math.Round goes to even by default.
        /// </summary>
        public float Scale(float value)
        {
            if (_worksheet == null)
                throw new InvalidOperationException("Measurer disposed.");

            return (int)Math.Round(((_zoomFactor != null ? _zoomFactor.Value : _worksheet.ZoomFactor) * value));
        }

        /// <summary>
        /// Divides by the zoom factor instead of multiplying and rounds in the same way, so scaling
        /// and then unscaling can be off by a pixel.
        /// </summary>
        public float Unscale(float value)
        {
            if (_worksheet == null)
                throw new InvalidOperationException("Measurer disposed.");

            return (int)Math.Round(value / (_zoomFactor != null ? _zoomFactor.Value : _worksheet.ZoomFactor));
        }

        /// <summary>
        /// Integer overload with the same zoom choice and rounding as the float version.
        /// </summary>
        public int Scale(int value)
        {
            if (_worksheet == null)
                throw new InvalidOperationException("Measurer disposed.");

            return (int)Math.Round(((_zoomFactor != null ? _zoomFactor.Value : _worksheet.ZoomFactor) * value));
        }

        public int Unscale(int value)
        {
            if (_worksheet == null)
                throw new InvalidOperationException("Measurer disposed.");

            return (int)Math.Round(value / (_zoomFactor != null ? _zoomFactor.Value : _worksheet.ZoomFactor));
        }
    }
}
