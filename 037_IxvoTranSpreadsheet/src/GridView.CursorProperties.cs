/*
 * Exposes the GridView's settings: header visibility and sizes, outline band sizes, selection,
 * scrolling, editing and auto-fill switches, mouse cursors, handle and color appearance, licensing
 * state and the public events. Setters that change header layout clear cached values with
 * ClearIntCache and then queue a scroll repaint. Setters that only change appearance call
 * Invalidate or repaintQueue.Repaint, and most setters return early when the value is unchanged.
 * Header sizes build on each other: MaxRowOutlineLevel and MaxColumnOutlineLevel feed
 * GroupRowHeaderWidth and GroupColumnHeaderHeight, which are added to the effective header sizes,
 * and each of these measured values is kept in a nullable cache field. Every event uses a
 * lock-free compare-and-swap accessor over a private delegate field.
 */
namespace IxvoTran.Spreadsheet
{
	using System;
	using System.Linq;
	using System.Windows.Forms;
	using System.Threading;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Collections.Generic;
	using System.ComponentModel;
	using IxvoTran.Licensing;
	using System.Reflection;
	
	internal partial class GridView : Control
	{
		/// <summary>
		/// The format is only stored. Setting it neither repaints nor checks the placeholders, so
		/// the new text takes effect wherever the tooltip code next reads this field.
		/// </summary>
		[Category("Tooltips"), DefaultValue("Height: {0}"),
		Description("The format of the tooltip that is displayed when a row is resized interactively.")]
		public string ResizeRowToolTipFormat
		{
			get	{ return this.resizeRowToolTipFormat; }
			set
			{
				if (this.resizeRowToolTipFormat == value)
					return;

				this.resizeRowToolTipFormat = value;
			}
		}

		[DefaultValue(true)]
		public bool ShowHeaders
		{
			get
			{
				return this.showHeaders;	
			}
			set
			{
				if (this.showHeaders == value)
					return;

				this.showHeaders = value;
				// Showing or hiding headers moves every effective header size to or from zero, so
				// cached layout values are dropped before the scroll repaint is queued. Clearing
				// first means the repaint does not work from values computed under the old
				// setting.
				this.ClearIntCache();
				this.repaintQueue.RepaintFromScroll();
			}
		}

		[DefaultValue(true)]
		public bool ShowHiddenHeaderIndicators
		{
			get
			{
				return this.showHiddenHeaderIndicators;
			}
			set
			{
				if (this.showHiddenHeaderIndicators == value)
					return;

				// The indicators change only what is drawn, not any header size, so an Invalidate
				// is enough and the caches are left alone.
				this.showHiddenHeaderIndicators = value;
				this.Invalidate();
			}
		}

		[DefaultValue(false)]
		public bool AllowResizeCells
		{
			// A plain flag with no change check and no repaint.
			get { return this.buj; }
			set { this.buj = value; }
		}

		public int RowHeaderWidth
		{
			get { return this.rowHeaderWidth; }
			set
			{
				// Zero is the signal, read by EffectiveRowHeaderWidth and by nothing else in this
				// class, to measure the width from row content instead of using a fixed value.
				if (this.rowHeaderWidth == value)
					return;

				this.rowHeaderWidth = value;
				this.ClearIntCache();
				this.repaintQueue.RepaintFromScroll();
			}
		}

		/// <summary>
		/// Width of the row header column, zero when headers are hidden. With no worksheet it falls
		/// back to the default width. An explicit RowHeaderWidth wins and only the outline band is
		/// added to it. Otherwise the width is measured from the visible rows and cached in cachedEffectiveRowHeaderWidth
		/// until that field is cleared.
		/// </summary>
		internal int EffectiveRowHeaderWidth
		{
			get
			{
				if (this.showHeaders == false)
					return 0;

				if (this.worksheet == null)
					return Constants.DefaultRowHeaderWidth;
                
				int groupWidth = this.GroupRowHeaderWidth;

				if (this.rowHeaderWidth != 0)
					return this.rowHeaderWidth + groupWidth;

				if (this.cachedEffectiveRowHeaderWidth == null)
				{
					// The measured range runs from FirstRow to FirstRow + VisibleRows, clamped to
					// MaxRow - 1. For example, FirstRow 100 and VisibleRows 40 give rows 100
					// through 140. If row 140 is hidden, lastRow becomes whatever Rows.GetPrevious
					// returns for it.
					int firstRow = this.FirstRow;
					int lastRow = this.FirstRow + this.VisibleRows;

					if (lastRow >= Constants.MaxRow)
						lastRow = Constants.MaxRow - 1;

					if (this.worksheet.Rows.IsHidden(lastRow))
						lastRow = this.worksheet.Rows.GetPrevious(lastRow);

					// Only RowStorage entries whose Index falls in the range are inspected, so
					// titles on rows scrolled out of view do not widen the column.
					var visible = this.worksheet.RowStorage.Where(rs => rs.Index >= firstRow && rs.Index <= lastRow);

					// The width of lastRow's index as text is the starting value. Each non-empty
					// Title in the range can only raise it, because every width passes through
					// Math.Max. Rows with a null or empty Title are skipped.
					int max = TextRenderer.MeasureText(lastRow.ToString(), this.Font).Width;
					foreach (RowStorage rowStorage in visible)
					{
						if (!string.IsNullOrEmpty(rowStorage.Title))
							max = Math.Max(max, TextRenderer.MeasureText(rowStorage.Title, this.Font).Width);
					}

					// DefaultRowHeaderWidth is the floor, so short numbers never shrink the
					// column. The outline band is included in the cached value. The range depended
					// on FirstRow when this ran, so the cached width reflects the scroll position
					// at that moment.
					this.cachedEffectiveRowHeaderWidth = Math.Max(max, Constants.DefaultRowHeaderWidth) + groupWidth;
				}

				return (int)this.cachedEffectiveRowHeaderWidth;
			}
		}

		public int ColumnHeaderHeight
		{
			get { return this.columnHeaderHeight; }
			set
			{
				if (this.columnHeaderHeight == value)
					return;

				this.columnHeaderHeight = value;
				this.ClearIntCache();
				this.repaintQueue.RepaintFromScroll();
			}
		}

		internal int EffectiveColumnHeaderHeight
		{
			get
			{
				if (this.showHeaders == false)
					return 0;

				if (this.worksheet == null)
					return Constants.DefaultColumnHeaderHeight;

				int groupHeight = this.GroupColumnHeaderHeight;

				// Zero means use DefaultColumnHeaderHeight. Unlike the row header, nothing is
				// measured or cached here, and only the outline band varies.
				if (this.columnHeaderHeight != 0)
					return this.columnHeaderHeight + groupHeight;

				return Constants.DefaultColumnHeaderHeight + groupHeight;
			}
		}

		/// <summary>
		/// Width of the outline band beside the row headers, cached in cachedGroupRowHeaderWidth until that field is
		/// cleared. With the default lane size of 13 and padding of 2, a level of 3 gives 3 * 13 +
		/// 2 * 2 = 43. A level of zero gives no band and no padding.
		/// </summary>
		internal int GroupRowHeaderWidth
		{
			get 
			{ 
				if (this.showHeaders == false)
					return 0;

				if (this.worksheet == null)
					return 0;

				if (this.cachedGroupRowHeaderWidth == null)
				{
					int max = this.MaxRowOutlineLevel;

					if (max > 0)
						this.cachedGroupRowHeaderWidth = max * this.outlineLaneSize + this.outlinePadding * 2;
					else
						this.cachedGroupRowHeaderWidth = 0;
				}
				return (int)this.cachedGroupRowHeaderWidth;
			}
		}

		/// <summary>
		/// Height of the outline band above the column headers, worked out the same way as the row
		/// band and cached in cachedGroupColumnHeaderHeight.
		/// </summary>
		internal int GroupColumnHeaderHeight
		{
			get
			{
				if (this.showHeaders == false)
					return 0;

				if (this.worksheet == null)
					return 0;

				if (this.cachedGroupColumnHeaderHeight == null)
				{
					int max = this.MaxColumnOutlineLevel;

					if (max > 0)
						this.cachedGroupColumnHeaderHeight = max * this.outlineLaneSize + this.outlinePadding * 2;
					else
						this.cachedGroupColumnHeaderHeight = 0;
				}
				return (int)this.cachedGroupColumnHeaderHeight;
			}
		}

		/// <summary>
		/// Highest outline level among the row style regions, cached in cachedMaxRowOutlineLevel. DefaultIfEmpty makes
		/// Max see one null element when there are no regions, so the lambda yields 0 for it
		/// instead of Max throwing on an empty sequence. A region with no outline level counts as
		/// 0.
		/// </summary>
		internal int MaxRowOutlineLevel
		{
			get 
			{
				if (this.showHeaders == false)
					return 0;

				if (this.worksheet == null)
					return 0;

				if (this.cachedMaxRowOutlineLevel == null)
				{
					this.cachedMaxRowOutlineLevel = this.worksheet.Styles.GetRowRegions().DefaultIfEmpty().Max(r =>
						{
							if (r == null)
								return 0;

							// Every region from GetRowRegions must carry a RowStyle in Data; the
							// direct cast throws InvalidCastException for any other type. A null
							// OutlineLevel counts as 0.
							RowStyle rowStyle = (RowStyle)r.Data;
							return rowStyle.OutlineLevel.HasValue ? rowStyle.OutlineLevel.Value : 0;
						});

					// Whenever any outline exists, one lane is added beyond the highest level. A
					// highest region level of 2 caches 3, which GroupRowHeaderWidth turns into 3 *
					// 13 + 2 * 2 = 43 pixels with the default lane size and padding. A highest
					// level of 0 stays 0 and yields a zero-width band.
					if (this.cachedMaxRowOutlineLevel > 0)
						this.cachedMaxRowOutlineLevel += 1;
				}

				return (int)this.cachedMaxRowOutlineLevel;
			}
		}

		/// <summary>
		/// Column counterpart of MaxRowOutlineLevel, cached in cachedMaxColumnOutlineLevel, with the same empty-sequence
		/// handling and the same extra lane.
		/// </summary>
		internal int MaxColumnOutlineLevel
		{
			get
			{
				if (this.showHeaders == false)
					return 0;

				if (this.worksheet == null)
					return 0;

				if (this.cachedMaxColumnOutlineLevel == null)
				{
					this.cachedMaxColumnOutlineLevel = this.worksheet.Styles.GetColumnRegions().DefaultIfEmpty().Max(r =>
						{
							if (r == null)
								return 0;

							// Every column region must carry a ColumnStyle in Data, as the cast
							// requires, and a missing OutlineLevel counts as 0.
							ColumnStyle colStyle = (ColumnStyle)r.Data;
							return colStyle.OutlineLevel.HasValue ? colStyle.OutlineLevel.Value : 0;
						});

					if (this.cachedMaxColumnOutlineLevel > 0)
						this.cachedMaxColumnOutlineLevel += 1;
				}

				return (int)this.cachedMaxColumnOutlineLevel;
			}
		}

		public Selection Selection
		{
			get { return this.buk; }
            // Only GridView itself can replace the Selection object; outside code reads it and
            // works on the instance it gets.
            private set { this.buk = value; }
		}

		public bool ShowSelection
		{
			get
			{
				return this.showSelection;
			}
			set
			{
				if (this.showSelection == value)
					return;

				// Selection visibility affects drawing only, so the setter invalidates without
				// touching layout caches.
				this.showSelection = value;
				this.Invalidate();
			}
		}

		[Category("Behavior"), DefaultValue(true),
		Description("Enables automatic scrolling when the mouse is dragged outside the document boundaries.")]
		public bool AutoScroll
		{
			get
			{
				return this.autoScroll;
			}
			set
			{
				if (this.autoScroll == value)
					return;

				// The new value is stored before the timer is dropped.
				this.autoScroll = value;

				// Toggling AutoScroll in either direction stops and releases any scroll timer
				// started under the old setting, so an auto-scroll in progress ends at once. The
				// field is left null.
				if (this.scrollTimer != null)
				{
					this.scrollTimer.Enabled = false;
					this.scrollTimer = null;
				}
			}
		}

		[Category("Behavior"), DefaultValue(8),
		Description("Specifies the size of the auto scroll zone near the edges of the control.")]
		public int ScrollZoneSize
		{
			get { return this.bul; }
			// No range check and no repaint. Any int, including zero or a negative value, is
			// stored as given.
			set { this.bul = value; }
		}

		[Category("Appearance"), DefaultValue(true),
		Description("Specifies whether to draw the grid lines.")]
		public bool DrawGridLines
		{
			get { return this.drawGridLines; }
			set
			{
				if (this.drawGridLines == value)
					return;

				this.drawGridLines = value;
				// Grid lines alter no header size, so this goes through repaintQueue.Repaint and
				// leaves the cached measurements alone, unlike ShowHeaders.
				this.repaintQueue.Repaint();
			}
		}

		[Category("Appearance"), DefaultValue(false),
		Description("Specifies whether to draw the grid lines of cells with set background.")]
		public bool DrawFilledCellBorders
		{
			get { return this.drawFilledCellBorders; }
			set
			{
				if (this.drawFilledCellBorders == value)
					return;

				this.drawFilledCellBorders = value;
				// Handled like DrawGridLines: a plain repaint, with no cache clearing.
				this.repaintQueue.Repaint();
			}
		}
        
		public bool IsEditing
		{
			// Read-only here; this file gives no setter for the isEditing field.
			get { return this.isEditing; }
		}

		[Category("Behavior"), DefaultValue(true),
		Description("Specifies whether to display the auto-fill handle at the bottom-right side of the selection.")]
		public bool AllowAutoFill
		{
			get { return this.allowAutoFill; }
			set
			{
				if (this.allowAutoFill == value)
					return;

				this.allowAutoFill = value;
				this.Invalidate();
			}
		}

		[Category("Behavior"), DefaultValue(false),
		Description("Specifies whether the auto-fill tool should only copy values, instead of extrapolating new values from the selection.")]
		public bool AutoFillCopyOnly
		{
			get { return this.bum; }
			// A plain flag with no change check and no repaint.
			set { this.bum = value; }
		}

		[Category("Behavior"), DefaultValue(true),
		Description("Specifies whether the user can interactively move the worksheet headers, by selecting the entire olumn or row and dragging.")]
		public bool AllowMoveHeaders
		{
			get { return this.allowMoveHeaders; }
			set
			{
				if (this.allowMoveHeaders == value)
					return;

				this.allowMoveHeaders = value;
				// The setter only invalidates. Whether moves are allowed is decided by code
				// reading allowMoveHeaders, not here.
				this.Invalidate();
			}
		}

		[Category("Behavior"), DefaultValue(true),
		Description("Specifies whether the user can interactively move cells around the worksheet, by pressing the left mouse button near the edge of the currently selected cells and dragging.")]
		public bool AllowMoveCells
		{
			get { return this.allowMoveCells; }
			set
			{
				if (this.allowMoveCells == value)
					return;

				this.allowMoveCells = value;
				this.Invalidate();
			}
		}

		[Category("Mouse cursors"),
		Description("Cursor displayed when the mouse pointer is over empty document area.")]
		public Cursor PointerCursor
		{
			get { return this.pointerCursor; }
			// The cursor setters accept any value, including null. They have no change check and
			// trigger no repaint, so a new cursor appears only when the pointer code next picks a
			// cursor.
			set { this.pointerCursor = value; }
		}

		/// <summary>
		/// Each cursor property has a HasCustom and RestoreDefault pair. HasCustom compares the
		/// field with a stock Cursors value using !=, and RestoreDefault writes that same stock
		/// value back through the property. Changing a cursor's default means editing both methods,
		/// or HasCustom will report a custom cursor right after a reset.
		/// </summary>
		private bool HasCustomPointerCursor()
		{
			return this.pointerCursor != Cursors.Arrow;
		}

		private void RestoreDefaultPointerCursor()
		{
			this.PointerCursor = Cursors.Arrow;
		}

		[Category("Mouse cursors"),
		Description("Cursor displayed when an object cannot be created.")]
		public Cursor DisallowCursor
		{
			get { return this.disallowCursor; }
			set { this.disallowCursor = value; }
		}
		
		private bool HasCustomDisallowCursor()
		{
			// The stock value here is Cursors.No, and RestoreDefaultDisallowCursor below must keep
			// using the same one.
			return this.disallowCursor != Cursors.No;
		}

		private void RestoreDefaultDisallowCursor()
		{
			this.DisallowCursor = Cursors.No;
		}

		[Category("Mouse cursors"),
		Description("Cursor displayed when an object can be modified.")]
		public Cursor MoveCursor
		{
			get { return this.moveCursor; }
			set { this.moveCursor = value; }
		}

		private bool HasCustomMoveCursor()
		{
			return this.moveCursor != Cursors.SizeAll;
		}

		private void RestoreDefaultMoveCursor()
		{
			this.MoveCursor = Cursors.SizeAll;
		}

		[Category("Mouse cursors"),
		Description("Indicates that an object would be resized horizontally.")]
		public Cursor HorizontalResizeCursor
		{
			get { return this.horizontalResizeCursor; }
			set { this.horizontalResizeCursor = value; }
		}

		private bool HasCustomHorizontalResizeCursor()
		{
			return this.horizontalResizeCursor != Cursors.SizeWE;
		}

		private void RestoreDefaultHorizontalResizeCursor()
		{
			this.HorizontalResizeCursor = Cursors.SizeWE;
		}

		[Category("Mouse cursors"),
		Description("Indicates that an object would be resized vertically.")]
		public Cursor VerticalResizeCursor
		{
			get { return this.verticalResizeCursor; }
			set { this.verticalResizeCursor = value; }
		}

		private bool HasCustomVerticalResizeCursor()
		{
			return this.verticalResizeCursor != Cursors.SizeNS;
		}

		private void RestoreDefaultVerticalResizeCursor()
		{
			this.VerticalResizeCursor = Cursors.SizeNS;
		}

		[Category("Mouse cursors"),
		Description("Indicates that a row would be resized.")]
		public Cursor HorizontalSplitCursor
		{
			get { return this.horizontalSplitCursor; }
			set { this.horizontalSplitCursor = value; }
		}
		
		private bool HasCustomHorizontalSplitCursor()
		{
			// The row-resize cursor defaults to HSplit and the column-resize cursor below defaults
			// to VSplit, each matched by its RestoreDefault method.
			return this.horizontalSplitCursor != Cursors.HSplit;
		}

		private void RestoreDefaultHorizontalSplitCursor()
		{
			this.HorizontalSplitCursor = Cursors.HSplit;
		}

		[Category("Mouse cursors"),
		Description("Indicates that a column would be resized.")]
		public Cursor VerticalSplitCursor
		{
			get { return this.verticalSplitCursor; }
			set { this.verticalSplitCursor = value; }
		}

		private bool HasCustomVerticalSplitCursor()
		{
			return this.verticalSplitCursor != Cursors.VSplit;
		}

		private void RestoreDefaultVerticalSplitCursor()
		{
			this.VerticalSplitCursor = Cursors.VSplit;
		}

		[Category("Mouse cursors"),
		Description("Indicates that an object would be resized in both directions.")]
		public Cursor DiagonalResizeCursor
		{
			get { return this.diagonalResizeCursor; }
			set { this.diagonalResizeCursor = value; }
		}

		private bool HasCustomDiagonalResizeCursor()
		{
			// DiagonalResizeCursor defaults to SizeNWSE and CounterDiagonalResizeCursor to
			// SizeNESW, the two opposite corner pairs.
			return this.diagonalResizeCursor != Cursors.SizeNWSE;
		}

		private void RestoreDefaultDiagonalResizeCursor()
		{
			this.DiagonalResizeCursor = Cursors.SizeNWSE;
		}

		[Category("Mouse cursors"),
		Description("Indicates that an object would be resized in both directions.")]
		public Cursor CounterDiagonalResizeCursor
		{
			get { return this.counterDiagonalResizeCursor; }
			set { this.counterDiagonalResizeCursor = value; }
		}

		private bool HasCustomCounterDiagonalResizeCursor()
		{
			return this.counterDiagonalResizeCursor != Cursors.SizeNESW;
		}

		private void RestoreDefaultCounterDiagonalResizeCursor()
		{
			this.CounterDiagonalResizeCursor = Cursors.SizeNESW;
		}

		[Category("Mouse cursors"),
		Description("Indicates that the mouse is over the auto fill handle.")]
		public Cursor AutoFillCursor
		{
			get { return this.autoFillCursor; }
			set { this.autoFillCursor = value; }
		}

		private bool HasCustomAutoFillCursor()
		{
			return this.autoFillCursor != Cursors.Cross;
		}

		private void RestoreDefaultAutoFillCursor()
		{
			this.AutoFillCursor = Cursors.Cross;
		}

		[Category("Mouse cursors"),
		Description("Indicates that the mouse is over a hyperlink.")]
		public Cursor HyperlinkCursor
		{
			get { return this.hyperlinkCursor; }
			set { this.hyperlinkCursor = value; }
		}

		private bool HasCustomHyperlinkCursor()
		{
			// The hyperlink cursor defaults to the Hand cursor.
			return this.hyperlinkCursor != Cursors.Hand;
		}

		private void RestoreDefaultHyperlinkCursor()
		{
			this.HyperlinkCursor = Cursors.Hand;
		}

		[Category("Appearance"), DefaultValue(7),
		Description("The size of the handles, which appear around selected objects.")]
		public int AdjustmentHandlesSize
		{
			get { return this.adjustmentHandlesSize; }
			set
			{
				// A size of zero or less is ignored without an error, so the field keeps its
				// previous value and nothing is invalidated.
				if (value <= 0 || this.adjustmentHandlesSize == value)
					return;

				this.adjustmentHandlesSize = value;
				this.Invalidate();
			}
		}
        
		public int AdjustmentHandlesHalfSize
		{
			// Half the handle size, rounded up: the default of 7 gives 4, and 8 also gives 4.
			get { return (int)Math.Ceiling(this.adjustmentHandlesSize / 2.0); }
		}

		[Category("Appearance"), DefaultValue(13)] 
		public int OutlineLaneSize
		{
			get { return this.outlineLaneSize; }
			set
			{
				if (this.outlineLaneSize == value)
					return;

				// The lane size multiplies each outline level in the band width; for example, 13
				// pixels per lane.
				this.outlineLaneSize = value;
				this.Invalidate();
			}
		}
        
		[Category("Appearance"), DefaultValue(2)]
		public int OutlinePadding
		{
			get { return this.outlinePadding; }
			set
			{
				if (this.outlinePadding == value)
					return;

				// The padding is added on both sides of the band, so it counts twice. The default
				// of 2 contributes 4 pixels.
				this.outlinePadding = value;
				this.Invalidate();
			}
		}

		[Category("Appearance"),
		Description("The brush used to fill the adjustment handles.")]
		public IxvoTran.Drawing.Brush AdjustmentHandleBrush
		{										
			get { return this.adjustmentHandleBrush; }
			set
			{
				// A null brush is rejected with ArgumentNullException before anything changes. An
				// equal brush, by object.Equals, returns without invalidating.
				if (value == null)
					throw new ArgumentNullException(global::ig.fkn(15561));

				if (object.Equals(this.adjustmentHandleBrush, value))
					return;

				this.adjustmentHandleBrush = value;
				this.Invalidate();
			}
		}
		
		/// <summary>
		/// The brush is serialized only when it differs from the default in defaultAdjustmentHandleBrush, and a reset puts
		/// that default back through the property setter.
		/// </summary>
		private bool HasCustomAdjustmentHandleBrush()
		{
			return !object.Equals(this.adjustmentHandleBrush, GridView.defaultAdjustmentHandleBrush);
		}

		private void RestoreDefaultAdjustmentHandleBrush()
		{
			this.AdjustmentHandleBrush = GridView.defaultAdjustmentHandleBrush;
		}

		[Category("Appearance"), DefaultValue(typeof(Color), "Black"),
		Description("The line color of the adjustment handles.")]
		public Color AdjustmentHandleLineColor
		{
			get { return this.adjustmentHandleLineColor; }
			set
			{
				// Color.Equals compares the name and known-color state as well as the ARGB value,
				// so Color.Black and an unnamed opaque black count as different and cause an
				// Invalidate.
				if (this.adjustmentHandleLineColor.Equals(value))
					return;

				this.adjustmentHandleLineColor = value;
				this.Invalidate();
			}
		}
        
		public System.Drawing.Brush ResizeIndicatorBrush
		{
			// ResizeIndicatorBrush and MoveIndicatorBrush are plain System.Drawing brushes stored
			// as given. Null is accepted, and neither property repaints or has a RestoreDefault
			// pair.
			get { return this.bun; }
			set { this.bun = value; }
		}
        
		public System.Drawing.Brush MoveIndicatorBrush
		{
			get { return this.buo; }
			set { this.buo = value; }
		}

		[Category("Appearance"), DefaultValue(typeof(Color), "Black"),
		Description("The color of the frozen lines.")]
		public Color FrozenLineColor
		{
			get { return this.frozenLineColor; }
			set
			{
				if (this.frozenLineColor.Equals(value))
					return;

				// The frozen line color is drawing-only, so the setter uses Invalidate.
				this.frozenLineColor = value;
				this.Invalidate();
			}
		}		

		[Category("Appearance"), DefaultValue(typeof(Color), "Blue"),
		Description("The default color of hyperlinks.")]
		public Color HyperlinkTextColor
		{
			get { return this.hyperlinkTextColor; }
			set
			{
				if (this.hyperlinkTextColor.Equals(value))
					return;

				this.hyperlinkTextColor = value;
				// Hyperlink and error colors affect cell text, so these setters go through
				// repaintQueue.Repaint, as the grid-line settings do, rather than a bare
				// Invalidate.
				this.repaintQueue.Repaint();
			}
		}

		[Category("Appearance"), DefaultValue(typeof(Color), "Gray"),
		Description("The text color of cells containing error values.")]
		public Color ErrorTextColor
		{
			get { return this.errorTextColor; }
			set
			{
				if (this.errorTextColor.Equals(value))
					return;

				this.errorTextColor = value;
				this.repaintQueue.Repaint();
			}
		}

		public List<VisibleOutline> VisibleOutlines
		{
			// The list itself is returned, not a copy, so anything a caller adds or removes
			// changes the list GridView holds.
			get { return this.visibleOutlines; }
		}
        
		internal bool IsLicensed
		{
			get 
			{
				// Evaluated again on every read: the ReleaseDateAttribute date is read from the
				// executing assembly by reflection and passed with two string arguments to
				// CheckLicense. The property is true only for KeyValidity.Valid; every other
				// validity value gives false.
				return IxvoTran.Licensing.LicenseManager.CheckLicense(
					((ReleaseDateAttribute)Assembly.GetExecutingAssembly().
						GetCustomAttributes(typeof(ReleaseDateAttribute), false)[0]).ToDateTime(),
							global::ig.fkn(12785), global::ig.fkn(12678)) == KeyValidity.Valid;
			}
		}

		internal bool TrialMode
		{
			// Read-only flag; no setter for it appears here.
			get { return this.bzm; }
		}

		internal bool IsDesignMode
		{
			get { return this.bzl; }
		}

		/// <summary>
		/// Gets or sets the license key for this product.
		/// </summary>
		[Description("The license key of the control."), DefaultValue("")]
		public string LicenseKey
		{
			get { return this.bzo; }
			set
			{					
				// Assigning the same key again is skipped, so AddLicense is not called twice for
				// one value.
				if (this.bzo == value)
					return;

				this.bzo = value;
				// The key is handed to LicenseManager.AddLicense right away. A key assigned
				// earlier is not removed here, even when it is replaced.
				IxvoTran.Licensing.LicenseManager.AddLicense(value);
			}
		}

		public event EventHandler ActiveCellChanged
		{
			add
			{
				// The handler is added without a lock. The loop reads the current delegate, builds
				// the combined one, and writes it only if the field still holds the value it read.
				// If another thread changed the field in between, CompareExchange returns that
				// newer value and the loop retries with it. Combine with a null field simply
				// yields the new handler.
				EventHandler handler;
				EventHandler current = this.activeCellChangedHandler;

				do
				{
					handler = current;
					EventHandler combined = (EventHandler)Delegate.Combine(handler, value);
					current = Interlocked.CompareExchange(ref this.activeCellChangedHandler, combined, handler);
				}
				while (current != handler);
			}

			remove
			{
				// Removal uses the same retry loop. Delegate.Remove yields null when the last
				// handler goes, and returns the list unchanged when the handler was never added,
				// so the exchange still succeeds.
				EventHandler handler;
				EventHandler current = this.activeCellChangedHandler;

				do
				{
					handler = current;
					EventHandler remaining = (EventHandler)Delegate.Remove(handler, value);
					current = Interlocked.CompareExchange(ref this.activeCellChangedHandler, remaining, handler);
				}
				while (current != handler);
			}
		}

		public event EventHandler CellSelectionChanged
		{
			add
			{
				// Same compare-and-swap loop as ActiveCellChanged, over
				// cellSelectionChangedHandler.
				EventHandler handler;
				EventHandler current = this.cellSelectionChangedHandler;

				do
				{
					handler = current;
					EventHandler combined = (EventHandler)Delegate.Combine(handler, value);
					current = Interlocked.CompareExchange(ref this.cellSelectionChangedHandler, combined, handler);
				}
				while (current != handler);
			}

			remove
			{
				EventHandler handler;
				EventHandler current = this.cellSelectionChangedHandler;

				do
				{
					handler = current;
					EventHandler remaining = (EventHandler)Delegate.Remove(handler, value);
					current = Interlocked.CompareExchange(ref this.cellSelectionChangedHandler, remaining, handler);
				}
				while (current != handler);
			}
		}

		public event EventHandler<GenericMouseEventArgs<Cell>> CellClicked
		{
			add
			{
				// Same retry loop over cellClickedHandler, using the generic handler type so the
				// Combine result needs the matching cast.
				EventHandler<GenericMouseEventArgs<Cell>> handler;
				EventHandler<GenericMouseEventArgs<Cell>> current = this.cellClickedHandler;

				do
				{
					handler = current;
					EventHandler<GenericMouseEventArgs<Cell>> combined = (EventHandler<GenericMouseEventArgs<Cell>>)Delegate.Combine(handler, value);
					current = Interlocked.CompareExchange(ref this.cellClickedHandler, combined, handler);
				}
				while (current != handler);
			}

			remove
			{
				EventHandler<GenericMouseEventArgs<Cell>> handler;
				EventHandler<GenericMouseEventArgs<Cell>> current = this.cellClickedHandler;

				do
				{
					handler = current;
					EventHandler<GenericMouseEventArgs<Cell>> remaining = (EventHandler<GenericMouseEventArgs<Cell>>)Delegate.Remove(handler, value);
					current = Interlocked.CompareExchange(ref this.cellClickedHandler, remaining, handler);
				}
				while (current != handler);
			}
		}
        
		public event EventHandler<GenericMouseEventArgs<InteractiveObject>> ObjectClicked
		{
			add
			{
				// Same retry loop over objectClickedHandler.
				EventHandler<GenericMouseEventArgs<InteractiveObject>> handler;
				EventHandler<GenericMouseEventArgs<InteractiveObject>> current = this.objectClickedHandler;

				do
				{
					handler = current;
					EventHandler<GenericMouseEventArgs<InteractiveObject>> combined = (EventHandler<GenericMouseEventArgs<InteractiveObject>>)Delegate.Combine(handler, value);
					current = Interlocked.CompareExchange(ref this.objectClickedHandler, combined, handler);
				}
				while (current != handler);
			}

			remove
			{
				EventHandler<GenericMouseEventArgs<InteractiveObject>> handler;
				EventHandler<GenericMouseEventArgs<InteractiveObject>> current = this.objectClickedHandler;

				do
				{
					handler = current;
					EventHandler<GenericMouseEventArgs<InteractiveObject>> remaining = (EventHandler<GenericMouseEventArgs<InteractiveObject>>)Delegate.Remove(handler, value);
					current = Interlocked.CompareExchange(ref this.objectClickedHandler, remaining, handler);
				}
				while (current != handler);
			}
		}

		public event EventHandler<IndexMouseEventArgs> ColumnClicked
		{
			add
			{
				// Same retry loop over columnClickedHandler. RowClicked below shares the
				// IndexMouseEventArgs handler type but keeps its own field.
				EventHandler<IndexMouseEventArgs> handler;
				EventHandler<IndexMouseEventArgs> current = this.columnClickedHandler;

				do
				{
					handler = current;
					EventHandler<IndexMouseEventArgs> combined = (EventHandler<IndexMouseEventArgs>)Delegate.Combine(handler, value);
					current = Interlocked.CompareExchange(ref this.columnClickedHandler, combined, handler);
				}
				while (current != handler);
			}

			remove
			{
				EventHandler<IndexMouseEventArgs> handler;
				EventHandler<IndexMouseEventArgs> current = this.columnClickedHandler;

				do
				{
					handler = current;
					EventHandler<IndexMouseEventArgs> remaining = (EventHandler<IndexMouseEventArgs>)Delegate.Remove(handler, value);
					current = Interlocked.CompareExchange(ref this.columnClickedHandler, remaining, handler);
				}
				while (current != handler);
			}
		}

		public event EventHandler<IndexMouseEventArgs> RowClicked
		{
			add
			{
				// Same retry loop over rowClickedHandler.
				EventHandler<IndexMouseEventArgs> handler;
				EventHandler<IndexMouseEventArgs> current = this.rowClickedHandler;

				do
				{
					handler = current;
					EventHandler<IndexMouseEventArgs> combined = (EventHandler<IndexMouseEventArgs>)Delegate.Combine(handler, value);
					current = Interlocked.CompareExchange(ref this.rowClickedHandler, combined, handler);
				}
				while (current != handler);
			}

			remove
			{
				EventHandler<IndexMouseEventArgs> handler;
				EventHandler<IndexMouseEventArgs> current = this.rowClickedHandler;

				do
				{
					handler = current;
					EventHandler<IndexMouseEventArgs> remaining = (EventHandler<IndexMouseEventArgs>)Delegate.Remove(handler, value);
					current = Interlocked.CompareExchange(ref this.rowClickedHandler, remaining, handler);
				}
				while (current != handler);
			}
		}

		public event EventHandler ScrollXChanged
		{
			add
			{
				// Same retry loop over scrollXChangedHandler. ScrollYChanged keeps a separate
				// field, so horizontal and vertical subscribers never share a list.
				EventHandler handler;
				EventHandler current = this.scrollXChangedHandler;

				do
				{
					handler = current;
					EventHandler combined = (EventHandler)Delegate.Combine(handler, value);
					current = Interlocked.CompareExchange(ref this.scrollXChangedHandler, combined, handler);
				}
				while (current != handler);
			}

			remove
			{
				EventHandler handler;
				EventHandler current = this.scrollXChangedHandler;

				do
				{
					handler = current;
					EventHandler remaining = (EventHandler)Delegate.Remove(handler, value);
					current = Interlocked.CompareExchange(ref this.scrollXChangedHandler, remaining, handler);
				}
				while (current != handler);
			}
		}

		public event EventHandler ScrollYChanged
		{
			add
			{
				// Same retry loop over scrollYChangedHandler.
				EventHandler handler;
				EventHandler current = this.scrollYChangedHandler;

				do
				{
					handler = current;
					EventHandler combined = (EventHandler)Delegate.Combine(handler, value);
					current = Interlocked.CompareExchange(ref this.scrollYChangedHandler, combined, handler);
				}
				while (current != handler);
			}

			remove
			{
				EventHandler handler;
				EventHandler current = this.scrollYChangedHandler;

				do
				{
					handler = current;
					EventHandler remaining = (EventHandler)Delegate.Remove(handler, value);
					current = Interlocked.CompareExchange(ref this.scrollYChangedHandler, remaining, handler);
				}
				while (current != handler);
			}
		}

		public event EventHandler<InplaceEditValidationEventArgs> InplaceEditStarting
		{
			add
			{
				// Same retry loop over inplaceEditStartingHandler, the last of the lock-free event
				// accessors in this class.
				EventHandler<InplaceEditValidationEventArgs> handler;
				EventHandler<InplaceEditValidationEventArgs> current = this.inplaceEditStartingHandler;

				do
				{
					handler = current;
					EventHandler<InplaceEditValidationEventArgs> combined = (EventHandler<InplaceEditValidationEventArgs>)Delegate.Combine(handler, value);
					current = Interlocked.CompareExchange(ref this.inplaceEditStartingHandler, combined, handler);
				}
				while (current != handler);
			}

			remove
			{
				EventHandler<InplaceEditValidationEventArgs> handler;
				EventHandler<InplaceEditValidationEventArgs> current = this.inplaceEditStartingHandler;

				do
				{
					handler = current;
					EventHandler<InplaceEditValidationEventArgs> remaining = (EventHandler<InplaceEditValidationEventArgs>)Delegate.Remove(handler, value);
					current = Interlocked.CompareExchange(ref this.inplaceEditStartingHandler, remaining, handler);
				}
				while (current != handler);
			}
		}
	}
}
