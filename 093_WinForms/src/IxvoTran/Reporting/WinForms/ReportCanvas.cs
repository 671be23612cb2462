/*
 * Draws a report's laid-out pages inside a scrolling parent, one, two or three to a row, and
 * handles zoom, fit-to-width and page navigation. Setting Report, PaperSize or Margins converts
 * the millimetre paper settings to the report's unit and asks the report for a page layout. The
 * nested PageGrid then records the widest page of each column and the tallest page of each row.
 * OnPaint rebuilds that grid whenever dimensionsDirty is false, sets the scroll range, and walks
 * the pages with a moving transform, drawing only those that meet the visible area. Navigation
 * turns a page's grid origin into a scroll position through the world transform saved by the last
 * paint, and the parent must be a ScrollViewer.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using IxvoTran.Drawing;
using Brush = System.Drawing.Brush;
using SolidBrush = System.Drawing.SolidBrush;
using Pen = System.Drawing.Pen;

namespace IxvoTran.Reporting.WinForms
{
	/// <summary>
	/// Represents the area containing the report's pages.
	/// </summary>
	[ToolboxItem(false)]
	public class ReportCanvas : Control, ScrollablePanel
	{
		/// <summary>
		/// Set by GoToPage and cleared at the end of each paint; while it is true, UpdateFirstPage
		/// leaves the page chosen by navigation in place.
		/// </summary>
		private bool firstRepaint;
		/// <summary>
		/// Scroll position captured just before a fit-page or layout change and read by GoToPage
		/// afterwards.
		/// </summary>
		private int scrollbarVTopValue;
		private int scrollbarHLeftValue;
		/// <summary>
		/// When true, the next paint skips UpdateFirstPage so the current page number survives a
		/// layout or fit change, and GoToPage scrolls fully to the top for a first-row target;
		/// OnPaint resets it after painting.
		/// </summary>
		private bool deleteSelection;
		private ScrollViewer scrollControl;
		private Report report;
		private SizeF paperSize;
		private Margins margins;
		/// <summary>
		/// Result of report.Layout; while it is null, painting and grid rebuilding are skipped and
		/// PageCount reports -1.
		/// </summary>
		private ReportLayout pageLayout;
		private Size scrollRange;
		/// <summary>
		/// Current scroll offset in device pixels; OnPaint translates the drawing by its negation.
		/// </summary>
		private Point scrollPos;
		/// <summary>
		/// A gap of 7 device pixels converted to the report's measure unit, refreshed on every
		/// paint and copied into the grid.
		/// </summary>
		private SizeF padding;
		private bool fitPage;
		private PageLayout pageLayoutType;
		/// <summary>
		/// Step in cells, column and row, that OnPaint applies after drawing each page; written by
		/// RecalcLayoutDirection.
		/// </summary>
		private Point layoutDir;
		/// <summary>
		/// Shift of a page inside its grid cell in unzoomed units, written by RecalcPageOffset and
		/// undone after the page is drawn.
		/// </summary>
		private SizeF pageOffset;
		/// <summary>
		/// World transform captured in OnPaint after the scroll and padding translations but before
		/// zoom scaling; DocToDevice and MeasureRect(Rectangle) reuse it so their conversions match
		/// the screen.
		/// </summary>
		private Matrix matrix;
		private int firstPage;
		/// <summary>
		/// False means grid, zoom and scroll range must be rebuilt at the next paint; true means
		/// they are current. Changes that affect sizes set it to false.
		/// </summary>
		private bool dimensionsDirty;
		/// <summary>
		/// zoom is the scale factor, zoomAdjust the same value in percent for the Zoom property,
		/// and oldzoom the percentage last requested by the user, restored when fit mode is turned
		/// off.
		/// </summary>
		private float zoom;
		private float zoomAdjust;
		private float oldzoom;
		/// <summary>
		/// Last positive fit-page zoom, reused when the visible area is too small to give a
		/// positive one.
		/// </summary>
		private float lastFitZoom = 1f;
		private bool verticalScrollVisible = true;
		private PageGrid pageLayoutInfo;
		private IContainer components;

		/// <summary>
		/// Initializes a new instance of the <b>ReportCanvas</b> class.
		/// </summary>
		public ReportCanvas()
		{
			// Opaque with AllPaintingInWmPaint and UserPaint makes OnPaint responsible for the
			// whole area, which is why it fills the background first; ResizeRedraw repaints on
			// every resize and OptimizedDoubleBuffer draws through an off-screen buffer.
			SetStyle( ControlStyles.AllPaintingInWmPaint, true );
			SetStyle( ControlStyles.Opaque, true );
			SetStyle( ControlStyles.OptimizedDoubleBuffer, true );
			SetStyle( ControlStyles.ResizeRedraw, true );
			SetStyle( ControlStyles.UserPaint, true );

			report = null;
			// Defaults are an A4 sheet of 210 by 297 mm with 20 mm margins on every side; both
			// stay in millimetres and are converted only in RecalcPageLayout.
			paperSize = new SizeF( 210, 297 );
			margins = new Margins( 20f, 20f, 20f, 20f );
			pageLayout = null;
			scrollRange = Size.Empty;
			scrollPos = Point.Empty;
			fitPage = false;
			layoutDir = new Point();
			pageLayoutInfo = new PageGrid( pageLayoutType, 0 );
			firstPage = 1;
			// zoom is a factor while oldzoom and zoomAdjust are percentages, so 1.0 and 100
			// describe the same scale.
			zoom = 1.0f;
			oldzoom = 100;
			zoomAdjust = 100;
			InitializeComponent();
		}


		/// <summary>
		/// Gets or sets the report visualized by the canvas.
		/// </summary>
		public Report Report
		{
			get
			{
				return report;
			}
			set
			{
				// Detach from old report
				if (report != null)
					report.ReportRun -= new EventHandler( ReportRunHandler );

				// Setup new report
				report = value;
				// A newly assigned report always starts on its first page.
				firstPage = 1;
				if (report != null)
				{
					report.ReportRun += new EventHandler( ReportRunHandler );
					RecalcPageLayout();
				}
				else
				{
					pageLayout = null;
				}

				// Forces the grid and scroll range to be rebuilt at the next paint.
				dimensionsDirty = false;
				// Re-reads Parent as the scroll viewer, so the canvas should already sit in its
				// ScrollViewer when a report is assigned.
				AttachScrollViewer();

				// Update display
				Invalidate();
			}
		}

		/// <summary>
		/// Gets or sets the paper size in millimeters.
		/// </summary>
		public SizeF PaperSize
		{
			get
			{
				return paperSize;
			}
			set
			{
				// Only relays out when a report is present; otherwise the size is kept and used
				// when Report is next set.
				paperSize = value;
				if (report != null)
					RecalcPageLayout();

				Invalidate();
			}
		}

		/// <summary>
		/// Gets or sets the page margins in millimeters.
		/// </summary>
		public Margins Margins
		{
			get
			{
				return margins;
			}
			set
			{
				margins = value;
				if (report != null)
					RecalcPageLayout();

				Invalidate();
			}
		}

		/// <summary>
		/// Returns the size of the scrolling area.
		/// </summary>
		public Size ScrollRange
		{
			get
			{
				return scrollRange;
			}
		}

		/// <summary>
		/// Gets or sets the position of the scroll window.
		/// </summary>
		public Point ScrollPosition
		{
			get
			{
				return scrollPos;
			}
			set
			{
				// Only stores the offset; OnPaint applies it as a translation on the next repaint.
				scrollPos = value;
				Invalidate();
			}
		}

		/// <summary>
		/// Gets or sets whether the report will occupy the whole width of the available display area.
		/// </summary>
		internal bool FitPage
		{
			get { return fitPage; }
			set
			{
				// Returns early on no change so the scroll bars and page position are left alone.
				if (fitPage == value)
					return;
				
				fitPage = value;

				// Leaving fit mode restores the zoom the user last asked for, since fit mode
				// overwrote zoomAdjust with the computed fit zoom.
				if (!fitPage)
					zoomAdjust = oldzoom;

				if (scrollControl != null)
				{
					if (fitPage)
					{
						// Fit mode fills the width, so horizontal scrolling is reset and hidden.
						scrollControl.HorizontalScrollBar.Value = 0;
						scrollPos.X = 0;
					}

					scrollControl.HorizontalScrollBar.Visible = !fitPage;
					scrollControl.VerticalScrollBar.Visible = verticalScrollVisible;
				}

				dimensionsDirty = false;
				// Keeps the next paint from reselecting the current page while the view is
				// reshaped.
				deleteSelection = true;

				scrollbarVTopValue = scrollPos.Y;
				scrollbarHLeftValue = scrollPos.X;

				// Rebuilds the grid now rather than at the next paint, so GoToPage positions the
				// page using the new sizes.
				RecalcViewVariables();
				GoToPage(firstPage);
				Invalidate();
			}
		}

		/// <summary>
		/// Same rebuild OnPaint performs when dimensionsDirty is false. The page count goes first
		/// because setting it clears the sizes RecalcZoom then refills; padding and zoom follow,
		/// then scroll range and bar steps.
		/// </summary>
		void RecalcViewVariables()
		{
			if (pageLayout == null)
				return;

			pageLayoutInfo.PageCount = pageLayout.PageCount;
			RecalcZoom();
			pageLayoutInfo.Padding = padding;
			pageLayoutInfo.Zoom = zoom;
			SetupScrolling();
			SetupScrollBars();

			dimensionsDirty = true;
		}

		/// <summary>
		/// Gets or sets the arrangement of the pages in the view.
		/// </summary>
		internal PageLayout PageLayout
		{
			get
			{
				return pageLayoutType;
			}
			set
			{
				if (pageLayoutType == value)
					return;

				pageLayoutType = value;
				// Setting the grid's layout recomputes its column count and clears its sizes.
				pageLayoutInfo.PageLayout = value;

				if (report != null)
					RecalcPageLayout();

				dimensionsDirty = false;
				deleteSelection = true;

				scrollbarVTopValue = scrollPos.Y;
				scrollbarHLeftValue = scrollPos.X;

				RecalcViewVariables();
				GoToPage(firstPage);
				Invalidate();
			}
		}

		/// <summary>
		/// Gets the number of the first view page.
		/// </summary>
		internal int PageNumber
		{
			get
			{
				return firstPage;
			}
		}

		/// <summary>
		/// Gets the total number of pages in the view.
		/// </summary>
		internal int PageCount
		{
			get
			{
				if (pageLayout != null)
					return pageLayout.PageCount;

				// -1 without a layout, which makes GoToPage reject every page number.
				return -1;
			}
		}

		/// <summary>
		/// Gets or sets the zoom factor in per cents.
		/// </summary>
		internal float Zoom
		{
			get
			{
				return zoomAdjust;
			}
			set
			{
				if (zoomAdjust == value)
					return;

				// Values outside 10 to 550 percent are ignored silently; for example, setting 600
				// leaves the zoom unchanged.
				if (value < 10 || value > 550)
					return;

				// In fit mode the zoom comes from the window size, so the request is only stored
				// and takes effect when FitPage is turned off.
				if (fitPage)
				{
					oldzoom = value;
					return;
				}

				zoom = value / 100;
				zoomAdjust = value;
				oldzoom = value;

				dimensionsDirty = false;
				// Scrolls to the current page again so it stays in view at the new scale.
				GoToPage(PageNumber);
			}
		}

		/// <summary>
		/// Occurs when the size of the scroll region changes.
		/// </summary>
		public event EventHandler ScrollRangeChanged;

		/// <summary>
		/// Called when the control is repainted.
		/// IxvoTran.Reporting.WinForms.ReportCanvas derives from the Control class and extends the
		/// behavior of the OnPaint method inherited from the base class by
		/// drawing the page layout of the report.
		/// </summary>
		/// <param name="pe">A PaintEventArgs that contains the event data</param>
		protected override void OnPaint( System.Windows.Forms.PaintEventArgs pe)
		{
			SolidBrush background = new SolidBrush(this.BackColor);
			pe.Graphics.FillRectangle(background, ClientRectangle);
			background.Dispose();
			if (pageLayout != null)
			{
				// The negative scroll offset, converted from device pixels to the report's unit,
				// shifts the document up and left as the view scrolls.
				SizeF devToPix = DevToPix(new SizeF(-scrollPos.X, -scrollPos.Y));

				IGraphics graphics = new GdiGraphics(pe.Graphics);
				graphics.PageUnit = report.MeasureUnit;
				matrix = graphics.Transform;

				graphics.TranslateTransform(devToPix.Width, devToPix.Height);
				DrawContext ctx = new DrawContext(report);

				// Seven device pixels of spacing expressed in measure units, so the gap on screen
				// stays constant whatever the unit.
				SizeF padding = DevToPix(new SizeF(7, 7));
				this.padding = padding;

				// Deferred rebuild, in the same sequence as RecalcViewVariables.
				if (!dimensionsDirty)
				{
					pageLayoutInfo.PageCount = pageLayout.PageCount;
					RecalcZoom();
					pageLayoutInfo.Padding = padding;
					pageLayoutInfo.Zoom = zoom;
					SetupScrolling();
					SetupScrollBars();
					dimensionsDirty = true;
				}

				ctx.Scale = zoom;

				pageLayoutInfo.GetPageRowCount();

				graphics.TranslateTransform(padding.Width, padding.Height);
				// Converts the client area back into world units through the current transform,
				// giving the visible region in the same units as the zoomed page bounds it is
				// tested against.
				RectangleF clientRect = MeasureRect(graphics, ClientRectangle);
				// Captured before scaling, so later conversions exclude zoom and callers multiply
				// by zoom themselves.
				matrix = graphics.Transform;
				graphics.ScaleTransform(zoom, zoom);

				// Centres the single column: half the visible width in unzoomed units minus half
				// the column width. With a visible width of 800, zoom 2 and a column 150 wide, the
				// shift is 800/2/2 - 75 = 125; no shift is applied when the result is negative.
				if (pageLayoutType == PageLayout.One)
				{
					float pageWidth = pageLayoutInfo.GetPageRowWidth(1);
					float offset = (float)clientRect.Width / zoom / 2 - pageWidth/2;
					if (offset > 0)
						graphics.TranslateTransform(offset, 0);
				}
				else if (pageLayoutType == PageLayout.Two ||
						 pageLayoutType == PageLayout.Two2 )
				{
					// Two-up rows are centred by subtracting one full column width from half the
					// visible width, so the two columns sit on either side of the centre.
					float pageWidth = pageLayoutInfo.GetPageRowWidth(1);

					if (fitPage)
					{
						float offset = (float)clientRect.Width / zoom / 2 - pageWidth - 2 * padding.Width;
						if (offset > 0)
							graphics.TranslateTransform(offset, 0);
					}
					else
					{
						// Align center - two page
						float pageWidth2 = pageLayoutInfo.GetPageRowWidth(1);
						
						float offset = (float)clientRect.Width / zoom / 2 - pageWidth2;
						if (offset > 0)
							graphics.TranslateTransform(offset, 0);
					}
				}
				else if (pageLayoutType == PageLayout.Three)
				{
					// One and a half column widths lie left of the centre, so the middle of column
					// two lands on the view centre.
					float pageWidth = 0;
					
					pageWidth = pageLayoutInfo.GetPageRowWidth(1);
					pageWidth += pageLayoutInfo.GetPageRowWidth(2) / 2;

					// Align to center - three page
					float offset = (float)clientRect.Width / zoom / 2 - pageWidth;
					if (offset > 0)
						graphics.TranslateTransform(offset, 0);
				}

				// The transform advances from cell to cell for every page, visible or not, so each
				// page's position depends on all the steps before it.
				for (int page = 0; page < pageLayout.PageCount; page++)
				{
					SizeF pageSize = pageLayout.GetPageSize(page);
					RectangleF pageRect = new RectangleF( PointF.Empty, pageSize );
					// Sets layoutDir and pageOffset for this page before they are used below.
					Recalc(page, pageSize);

					RectangleF physicalPageBounds = pageLayoutInfo.GetPageBounds( page, pageSize );

					SizeF scrollBarSize = new SizeF(0, 0);
					if( scrollControl.VerticalScrollBar.Visible )
						scrollBarSize.Width = scrollControl.VerticalScrollBar.Width;
					if( scrollControl.HorizontalScrollBar.Visible )
						scrollBarSize.Height = scrollControl.HorizontalScrollBar.Height;
					
					// if the page is within the visible rangle then draw it
					// otherwise skip
					if ( physicalPageBounds.IntersectsWith( clientRect ) )
					{
						// Paint page
						graphics.TranslateTransform( pageOffset.Width, pageOffset.Height );
						// White sheet under the content, drawn in the page's own coordinates after
						// the in-cell offset.
						graphics.FillRectangle(Brushes.White, pageRect.X, pageRect.Y, pageRect.Width, pageRect.Height);

						this.pageLayout.DrawPage( graphics, page, ctx );

						// Skipped right after a layout or fit change so the page number chosen
						// beforehand is kept.
						if (deleteSelection == false)
							// Update first visible page
							UpdateFirstPage(page, graphics);

						// A translucent black strip along the right edge and another along the
						// bottom, each about 4 device pixels thick and offset by that width, form
						// a drop shadow.
						Brush brush = new SolidBrush( Color.FromArgb( 50, Color.Black ) );
						float borderWidth = MeasureRect(graphics, new Rectangle(0, 0, 4, 4)).Width;
						graphics.FillRectangle( brush, new RectangleF( pageRect.Right, pageRect.Top + borderWidth, borderWidth, pageRect.Height ) );
						graphics.FillRectangle( brush, new RectangleF( pageRect.Left + borderWidth, pageRect.Bottom, pageRect.Width - borderWidth, borderWidth ) );
						brush.Dispose();

						using (Pen pen = Utilities.NewPen(Color.Black, 0, graphics))
						{
							graphics.DrawRectangle(pen, pageRect.X, pageRect.Y, pageRect.Width, pageRect.Height);
						}

						// Undoes the in-cell offset so the step to the next page starts from the
						// cell's corner.
						graphics.TranslateTransform( -pageOffset.Width, -pageOffset.Height );
					}

					// In two-up layouts the second page of a pair steps back by the first column's
					// width, so the -1 column move exactly cancels the move made after the pair's
					// first page.
					int displayedPage = page;
					if (pageLayoutType == PageLayout.Two || pageLayoutType == PageLayout.Two2)
					{
						if (page % 2 == 1)
							displayedPage = page - 1;
					}
					int row = pageLayoutInfo.GetRow(displayedPage);
					int col = pageLayoutInfo.GetCol(displayedPage);
					float height = pageLayoutInfo.GetPageColHeight(row);
					float width = pageLayoutInfo.GetPageRowWidth(col);
					// Page three moves back two columns (layoutDir.X is -2), so the average of the
					// first two column widths is used for that move.
					if (pageLayoutType == PageLayout.Three && (page % 3 == 2))
					{
						// Third page of a row, average the widths of the row's first two columns
						width = 0;
						// Moving -2 times this average subtracts the sum of columns one and two,
						// cancelling the two rightward steps taken after the row's first and
						// second pages.
						col = pageLayoutInfo.GetCol(page - 2);
						width += pageLayoutInfo.GetPageRowWidth(col);
						width += pageLayoutInfo.GetPageRowWidth(col + 1);
						width /= 2;
					}

					// Position next page	
					graphics.TranslateTransform( layoutDir.X * width, layoutDir.Y * height );
				}

				// Both flags last for one paint only, so page tracking resumes on the next
				// repaint.
				deleteSelection = false;
				firstRepaint = false;
			}

			base.OnPaint( pe );
		}

		/// <summary>
		/// Recalculates the layout direction and the offset of the specified page.
		/// </summary>
		/// <param name="pageNum">The number of the page being recalculated.</param>
		/// <param name="pageSize">The size of the physical page.</param>
		public void Recalc(int pageNum, SizeF pageSize)
		{
			RecalcLayoutDirection(pageNum);
			RecalcPageOffset(pageNum, pageSize);
		}

		/// <summary>
		/// One always moves down a row. Two and Two2 move right after an even index, then back a
		/// column and down a row after an odd one. Three moves right twice, then back two columns
		/// and down. For example, index 5 in Three gives (5+1)%3 == 0 and starts a new row.
		/// </summary>
		void RecalcLayoutDirection(int pageNum)
		{
			if (pageLayoutType == PageLayout.One)
			{
				layoutDir.Y = 1;
				layoutDir.X = 0;
			}
			else if (pageLayoutType == PageLayout.Two ||
					 pageLayoutType == PageLayout.Two2)
			{
				if (pageNum % 2 == 1)
				{
					layoutDir.X = -1;
					layoutDir.Y = 1;
				}
				else
				{
					layoutDir.X = 1;
					layoutDir.Y = 0;
				}
			}
			else if (pageLayoutType == PageLayout.Three)
			{
				if ((pageNum + 1) % 3 == 0)
				{
				    // page three
					layoutDir.X = -2;
					layoutDir.Y = 1;
				}
				else if ((pageNum + 1) % 3 == 1)
				{
					// page one
					layoutDir.X = 1;
					layoutDir.Y = 0;
				}
				else if ((pageNum + 1) % 3 == 2)
				{
					// page two
					layoutDir.X = 1;
					layoutDir.Y = 0;
				}
			}
		}

		/// <summary>
		/// Only horizontal in-cell centring reaches pageOffset: half the difference between column
		/// width, padding included, and page width, in unzoomed units and never negative. A column
		/// 230 wide holding a 210 page at zoom 1.5 gives centerShift.X = 20 * 1.5 / 2 = 15 and
		/// pageOffset.Width = 15 / 1.5 = 10. The vertical offset is the padding height in fit mode
		/// and zero otherwise.
		/// </summary>
		void RecalcPageOffset( int pageNum, SizeF physicalSize)
		{
			pageOffset.Width = pageOffset.Height = 0;
			RectangleF clientRect = MeasureRect(GetDisplayRect());
			clientRect.Inflate( -padding.Width, -padding.Height );
			RectangleF physicalPageBounds = new RectangleF( PointF.Empty, physicalSize );
			PointF centerShift = PointF.Empty;

			if (pageLayoutType == PageLayout.One)
			{
				// Center horizontal/vertical
				float zoomX = fitPage ? 1.0f : zoom;
				float pageWidth = pageLayoutInfo.GetPageRowWidth(1);

				centerShift.X = ((float)(pageWidth)- physicalPageBounds.Width) * zoom / 2;
				centerShift.Y = (clientRect.Height * zoomX - physicalPageBounds.Height * zoom) / 2;
			}
			else if (pageLayoutType == PageLayout.Two)
			{
				int row = pageLayoutInfo.GetRow( pageNum );
				int col = pageLayoutInfo.GetCol( pageNum );
				float width = pageLayoutInfo.GetPageRowWidth( col );
				centerShift.X = ((float)(width) - physicalSize.Width) * zoom / 2 - padding.Width;
				centerShift.Y = ( pageLayoutInfo.GetPageColHeight( row ) - physicalPageBounds.Height * zoom )  / 2;
			}
			else if (pageLayoutType == PageLayout.Two2 )
			{
				int col = pageLayoutInfo.GetCol( pageNum );
				float width = pageLayoutInfo.GetPageRowWidth( col );
				centerShift.X = ((float)(width) - physicalSize.Width) * zoom / 2;
				centerShift.Y = 0;
			}
			else if (pageLayoutType == PageLayout.Three)
			{
				// Center horizontal/vertical
				int row = pageLayoutInfo.GetRow( pageNum );
				int col = pageLayoutInfo.GetCol( pageNum );
				float height = pageLayoutInfo.GetPageColHeight( row );
				float width = pageLayoutInfo.GetPageRowWidth( col );
				centerShift.X = ((float)(width) - physicalSize.Width) * zoom / 2;
				centerShift.Y = ((float)(height) - physicalSize.Height) * zoom / 2;
			}

			// Make sure these are nonnegative
			if (centerShift.X < 0)
				centerShift.X = 0;
			if (centerShift.Y < 0)
				centerShift.Y = 0;

			if (fitPage)
				pageOffset.Height = padding.Height;
			pageOffset.Width = centerShift.X / zoom;
		}

		void RecalcPageLayout()
		{
			// Paper and margins are converted from millimetres to the report's measure unit, the
			// same unit OnPaint sets as PageUnit.
			float width = ReportPrinter.ConvertUnits(paperSize.Width, GraphicsUnit.Millimeter, report.MeasureUnit);
			float height = ReportPrinter.ConvertUnits(paperSize.Height, GraphicsUnit.Millimeter, report.MeasureUnit);
			float left = ReportPrinter.ConvertUnits(margins.Left, GraphicsUnit.Millimeter, report.MeasureUnit);
			float top = ReportPrinter.ConvertUnits(margins.Top, GraphicsUnit.Millimeter, report.MeasureUnit);
			float right = ReportPrinter.ConvertUnits(margins.Right, GraphicsUnit.Millimeter, report.MeasureUnit);
			float bottom = ReportPrinter.ConvertUnits(margins.Bottom, GraphicsUnit.Millimeter, report.MeasureUnit);

			// Always laid out in portrait; a null layout leaves the canvas drawing nothing.
			pageLayout = report.Layout(new SizeF(width, height), new Margins(left, top, right, bottom), PageOrientation.Portrait);
			if (pageLayout == null)
				return;

			dimensionsDirty = false;
		}

		/// <summary>
		/// Picks the page the view is centred on: compares the distance from the display centre to
		/// the cell centre of the current firstPage and of the page being painted, and moves
		/// firstPage to the nearer one. Since every drawn page is compared in turn, a paint ends on
		/// the nearest of them.
		/// </summary>
		void UpdateFirstPage( int page, IGraphics graphics )
		{
			RectangleF pageRect = MeasureRect(GetDisplayRect());

			PointF center = new PointF(pageRect.X + pageRect.Width / 2, pageRect.Y + pageRect.Height / 2 );
			// Cell centres are in unzoomed units, so both are scaled by zoom to match the display
			// centre, which is measured through the saved unzoomed transform.
			PointF VIP1pos = pageLayoutInfo.GetPageOriginByPage( firstPage - 1 );
			VIP1pos.X *= zoom;
			VIP1pos.Y *= zoom;
			PointF cpos = pageLayoutInfo.GetPageOriginByPage( page );
			cpos.X *= zoom;
			cpos.Y *= zoom;

			// Calculate the distance from the center of the screen
			// of the old 'View Important' page and the current page
			// that is being painted by OnPaint. If the current page
			// is closer to the center of the screen then make it the
			// new 'View Important' page.
			float oldD = Utilities.Distance( VIP1pos, center );
			float newD = Utilities.Distance( cpos, center );
			// A tie keeps the current page; firstPage is one-based while page is a zero-based
			// index.
			if (oldD > newD && firstRepaint == false)
				firstPage = page + 1;
		}

		/// <summary>
		/// Scrolls to the next page.
		/// </summary>
		internal void NextPage()
		{
			GoToPage(firstPage + 1);
		}

		/// <summary>
		/// Scrolls to the previous page.
		/// </summary>
		internal void PreviousPage()
		{
			GoToPage(firstPage - 1);
		}

		/// <summary>
		/// Scrolls to the specified page.
		/// </summary>
		/// <param name="page">The one-based number of the page.</param>
		/// <returns><b>false</b> if the page number is out of range.</returns>
		internal bool GoToPage(int page)
		{
			// The range check also covers the no-layout case, where PageCount is -1.
			if (page > PageCount || page < 1)
				return false;

			firstPage = page;
			// Stops the next paint's UpdateFirstPage from replacing this page with whichever page
			// is nearest the centre.
			firstRepaint = true;

			// calculate height offset to 'page'
			int pageRow = pageLayoutInfo.GetRow(page - 1);
			// The row's top is scaled and converted through the saved transform, which includes
			// the current scroll translation, so the device value is relative to the view; adding
			// the current scroll position gives an absolute scroll value.
			float offset = pageLayoutInfo.GetPageOriginY(pageRow);
			offset *= zoom;
			Point scrollTo = DocToDevice(new PointF(0, offset));
			int hORLeft = 0;
			int vOrTop = ScrollPosition.Y + scrollTo.Y;

			if( fitPage == false )
			{
				// calculate width offset to 'page'
				int pageCol = pageLayoutInfo.GetCol(page - 1);
				// Padding is removed so the column starts a small gap inside the left edge, and
				// the result is clamped to the horizontal range.
				float xOffset = pageLayoutInfo.GetPageOriginX(pageCol);
				xOffset -= padding.Width / zoom;
				xOffset *= zoom;

				scrollTo = DocToDevice(new PointF(xOffset, 0));
				hORLeft = scrollPos.X + scrollTo.X;
				hORLeft = System.Math.Min(hORLeft, scrollRange.Width);
			}

			if ( deleteSelection && pageRow == 1)
				vOrTop = 0;
			// Adds back any amount by which the vertical position has dropped below the value
			// captured before the last layout or fit change.
			if (scrollbarVTopValue > scrollPos.Y)
				vOrTop += (scrollbarVTopValue - scrollPos.Y);

			scrollControl.SetScrollPosition( hORLeft, vOrTop );

			return true;
		}

		/// <summary>
		/// Sets scrollRange in device pixels. In fit mode the width is the visible width and the
		/// height is the zoomed grid height. Otherwise each side is the zoomed grid size but never
		/// less than the visible area. ScrollRangeChanged is raised on every call, even when the
		/// size is unchanged.
		/// </summary>
		private void SetupScrolling()
		{
			SizeF scroll = new SizeF(0, 0);

			if( fitPage )
			{
				scroll.Width = MeasureRect( ClientRectangle ).Width;
				scroll.Height = pageLayoutInfo.GetPageAreaHeight() * zoom;
			}
			else
			{
				scroll.Width = pageLayoutInfo.GetPageAreaWidth();
				scroll.Height = pageLayoutInfo.GetPageAreaHeight();
				
				RectangleF clientRect = MeasureRect( ClientRectangle );
				scroll.Width = System.Math.Max(scroll.Width * zoom, clientRect.Width);
				scroll.Height = System.Math.Max(scroll.Height * zoom, clientRect.Height);
			}

			Size newScrollRange = PixToDev( scroll );
			scrollRange = newScrollRange;

			if( ScrollRangeChanged != null )
				ScrollRangeChanged( this, EventArgs.Empty );
		}

		/// <summary>
		/// A click in a scroll bar's track then moves by one full view width or height.
		/// </summary>
		private void SetupScrollBars()
		{
			if( scrollControl == null )
				return;

			if( scrollControl.HorizontalScrollBar != null )
				scrollControl.HorizontalScrollBar.LargeChange = base.ClientRectangle.Width;
			if( scrollControl.VerticalScrollBar != null )
				scrollControl.VerticalScrollBar.LargeChange = base.ClientRectangle.Height;
		}

		/// <summary>
		/// A rerun can change the page count, so the view returns to the first page and top-left
		/// and the report is laid out again.
		/// </summary>
		private void ReportRunHandler(object sender, System.EventArgs e)
		{
			firstPage = 1;
			this.scrollControl.SetScrollPosition( 0, 0 );
			RecalcPageLayout();
			Invalidate();
		}

		/// <summary>
		/// Unsubscribes from the previous viewer before subscribing to the current parent, so
		/// repeated calls do not stack handlers; removing a fresh delegate works because delegates
		/// compare by target and method. The cast throws if the parent is a control other than a
		/// ScrollViewer.
		/// </summary>
		private void AttachScrollViewer()
		{
			if( scrollControl != null )
			{
				scrollControl.ClientSizeChanged -= new System.EventHandler(this.OnParentResized);
				scrollControl.VerticalScrollBar.Scroll -= new ScrollEventHandler(this.OnVerticalScroll);
			}
			scrollControl = (ScrollViewer)this.Parent;

			if( scrollControl != null )
			{
				scrollControl.ClientSizeChanged += new System.EventHandler(this.OnParentResized);
				scrollControl.VerticalScrollBar.Scroll += new ScrollEventHandler(this.OnVerticalScroll);
				if( fitPage )
				{
					scrollControl.HorizontalScrollBar.Visible = false;
					scrollControl.VerticalScrollBar.Visible = verticalScrollVisible;
				}
			}
		}

		/// <summary>
		/// A viewer resize changes the visible area, so zoom and scroll range are rebuilt on the
		/// next paint.
		/// </summary>
		private void OnParentResized(object sender, System.EventArgs e)
		{
			dimensionsDirty = false;
		}

		/// <summary>
		/// While the thumb is dragged in fit mode, each event advances at most one SmallChange in
		/// the drag direction, clamped to 0..Maximum: OldValue 10, NewValue 40 and SmallChange 1
		/// give 11. In every other case the value passes through unchanged.
		/// </summary>
		private void OnVerticalScroll(object sender, ScrollEventArgs e)
		{
			VScrollBar objVScrollBar = sender as VScrollBar;
			bool isTracking = false;

			if ( e.Type == ScrollEventType.ThumbTrack )
				isTracking = true;
			if ( e.Type == ScrollEventType.ThumbPosition )
				isTracking = false;

			if( fitPage == true & isTracking == true )
			{
				int value = e.NewValue;

				if( e.NewValue > e.OldValue )
					value = e.OldValue + objVScrollBar.SmallChange;
				else if( e.NewValue < e.OldValue )
					value = e.OldValue - objVScrollBar.SmallChange;

				value = value < 0 ? 0 : value;
				value = value > objVScrollBar.Maximum ? objVScrollBar.Maximum : value;

				e.NewValue = value;
			}
		}

		/// <summary>
		/// Converts a size in measure units to device pixels by transforming the origin and the
		/// size as points and taking their difference, which cancels any translation; the fresh
		/// Graphics ignores scroll and zoom.
		/// </summary>
		private Size PixToDev( SizeF p )
		{
			Graphics g = this.CreateGraphics();
			g.PageUnit = Report.MeasureUnit;
			PointF[] points = new PointF[] { PointF.Empty, p.ToPointF() };
			g.TransformPoints( CoordinateSpace.Device, CoordinateSpace.World, points );

			g.Dispose();

			return new Size( (int) ( points[1].X - points[0].X ), (int) ( points[1].Y - points[0].Y ) );
		}

		/// <summary>
		/// Converts a document point to device pixels through the transform saved by the last
		/// paint, which includes scroll and padding but not zoom.
		/// </summary>
		private Point DocToDevice(PointF point)
		{
			Graphics g = this.CreateGraphics();
			g.PageUnit = Report.MeasureUnit;
			IGraphics graphics = new GdiGraphics(g);
			graphics.Transform = matrix;
			Point p = IxvoTran.Utilities.DocToDevice(graphics, point );
			((IDisposable)graphics).Dispose();

			return p;
		}

		private Rectangle DocToDevice(RectangleF rect)
		{
			Graphics g = this.CreateGraphics();
			g.PageUnit = Report.MeasureUnit;
			IGraphics graphics = new GdiGraphics(g);
			graphics.Transform = matrix;
			Rectangle r = IxvoTran.Utilities.DocToDevice(graphics, rect );
			((IDisposable)graphics).Dispose();

			return r;
		}

		/// <summary>
		/// Inverse of PixToDev: a device-pixel size in measure units, again as the difference of
		/// two transformed points.
		/// </summary>
		private SizeF DevToPix( SizeF p )
		{
			Graphics g = this.CreateGraphics();
			g.PageUnit = Report.MeasureUnit;

			PointF[] points = new PointF[] { PointF.Empty, p.ToPointF() };

			g.TransformPoints( CoordinateSpace.World, CoordinateSpace.Device, points );
			
			g.Dispose();

			return new SizeF( points[1].X - points[0].X, points[1].Y - points[0].Y );
		}

		/// <summary>
		/// Expresses a device rectangle in world units under the transform saved by the last paint.
		/// </summary>
		private RectangleF MeasureRect(Rectangle rect)
		{
			Graphics g = this.CreateGraphics();
			g.PageUnit = Report.MeasureUnit;
			g.Transform = matrix;
			IGraphics a = new GdiGraphics(g);
			RectangleF r = MeasureRect(a, rect);
			g.Dispose();
			return r;
		}

		/// <summary>
		/// Transforms both corners from device to world space under whatever transform g currently
		/// holds.
		/// </summary>
		private RectangleF MeasureRect(IGraphics g, Rectangle rect)
		{
			PointF[] points = new PointF[] { new PointF(rect.Left, rect.Top),
				new PointF(rect.Right, rect.Bottom) };

			g.TransformPoints(CoordinateSpace.World, CoordinateSpace.Device, points);

			return RectangleF.FromLTRB(points[0].X, points[0].Y, points[1].X, points[1].Y);
		}

		/// <summary>
		/// Client area minus the room taken by whichever scroll bars are visible, using the
		/// system's standard bar sizes.
		/// </summary>
		private Rectangle GetDisplayRect()
		{
			int x = 0, y = 0;
			if (scrollControl.VerticalScrollBar.Visible)
				x = SystemInformation.VerticalScrollBarWidth;
			if (scrollControl.HorizontalScrollBar.Visible)
				y = SystemInformation.HorizontalScrollBarHeight;

			Rectangle rect = ClientRectangle;
			rect.Width -= x;
			rect.Height -= y;

			return rect;
		}

		/// <summary>
		/// In fit mode, finds the largest zoom at which every page fits its share of the visible
		/// area. The area less padding is divided by the grid shape and by each page's size, and
		/// the smallest result wins. For One, a visible height of 280 with padding 7 leaves 266,
		/// and a page 297 high gives a vertical zoom of about 0.896. The loops over pages also
		/// refill the grid sizes.
		/// </summary>
		private void RecalcZoom()
		{
			RectangleF clientRect = MeasureRect(GetDisplayRect());
			Size gridSize = pageLayoutInfo.GetPageRowCount();
			float minZoom = float.MaxValue;
			float hZoom = float.MaxValue;

			if (fitPage)
			{
				if (verticalScrollVisible)
				{
					for( int page = 0; page < pageLayout.PageCount; page++ )
					{
						SizeF pageSize = pageLayout.GetPageSize( page );
						float clientHeight = clientRect.Height - 2 * gridSize.Height * this.padding.Height;
						float clientWidth = clientRect.Width - 2 * gridSize.Width * this.padding.Width;

						if (pageLayoutType == PageLayout.Two2)
						{
							clientHeight = clientRect.Height - 3 * this.padding.Height;
							clientWidth = clientRect.Width - 3 * this.padding.Width;
						}
						else if (pageLayoutType == PageLayout.Three)
						{
							clientHeight = clientRect.Height - 3 * this.padding.Height;
							clientWidth = clientRect.Width - 5 * this.padding.Width;
						}
						float vZoom =  clientHeight / gridSize.Height / pageSize.Height;
						hZoom = clientWidth / gridSize.Width / pageSize.Width;
						float pz =  System.Math.Min(vZoom, hZoom);
						minZoom = System.Math.Min(minZoom, pz);

						pageLayoutInfo.RecalcSizeForPage( page, pageSize );
					}
				}
				else
				{
					float p = scrollControl.VerticalScrollBar.Value;
					SizeF pageSize = pageLayout.GetPageSize((int)p);

					float vZoom = (clientRect.Height - this.padding.Height) / gridSize.Height / pageSize.Height;
					hZoom = (clientRect.Width - this.padding.Width) / gridSize.Width / pageSize.Width;
					float pz = System.Math.Min(vZoom, hZoom);
					minZoom = System.Math.Min(minZoom, pz);
				}
				// A non-positive result, as when padding exceeds the visible area, keeps the
				// previous fit zoom; 0.005 is the floor for any zoom.
				lastFitZoom = (minZoom <= 0) ? lastFitZoom : minZoom;
				zoom = System.Math.Max(0.005f, lastFitZoom);
				zoomAdjust = 100 * zoom;
			}
			else
			{
				for( int page = 0; page < pageLayout.PageCount; page++ )
					pageLayoutInfo.RecalcSizeForPage( page, pageLayout.GetPageSize( page ) );

				// Outside fit mode the zoom comes from the last requested percentage.
				zoom = System.Math.Max(0.005f, oldzoom / 100);
				zoomAdjust = 100 * zoom;
			}
		}

		/// <summary>
		/// Unhooks ReportRun so the report no longer holds a delegate to the disposed canvas.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if (disposing)
			{
				if (components != null)
					components.Dispose();
				if (report != null)
					report.ReportRun -= new EventHandler( ReportRunHandler );
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}
		
		/// <summary>
		/// Grid of page cells: rowWidth holds the widest page in each column, and colWidth the
		/// tallest page in each row, in unzoomed units. Setting PageLayout or PageCount resizes and
		/// zeroes both lists, so RecalcSizeForPage must run for every page before positions are
		/// read. Every cell gets padding divided by zoom added, keeping the on-screen gap constant.
		/// </summary>
		private class PageGrid
		{
			private int gridRow;
			private int gridCol;
			private int pageCount;
			private List<float> colWidth;
			private List<float> rowWidth;
			private PageLayout pageLayout;
			private float zoom;
			private SizeF padding;
			
			public PageGrid(PageLayout pageLayout, float zoom)
			{
				this.pageLayout = pageLayout;
				this.zoom = zoom;
				this.rowWidth = new List<float>();
				this.colWidth = new List<float>();
				this.gridRow = 1;
				this.gridCol = 1;
			}

			private void GridDimensions()
			{
				if (pageLayout == PageLayout.One)
				{
					gridCol = 1;
				}
				if (pageLayout == PageLayout.Two || pageLayout == PageLayout.Two2)
				{
					gridCol = 2;
				}
				if (pageLayout == PageLayout.Three)
				{
					gridCol = 3;
				}

				// Rows needed for the pages, rounded up: 7 pages in three columns give 3 rows.
				gridRow = (int) System.Math.Ceiling(pageCount / (double)gridCol);

				GridClear();
			}

			private void GridClear()
			{
				rowWidth.Clear();
				colWidth.Clear();

				int i;
				for (i = 0; i < gridCol; i++)
				{
					rowWidth.Add(0);
				}

				i = 0;
				while (i < gridRow)
				{
					colWidth.Add(0);
					i++;
				}
			}
			
			public int RowCount
			{
				get
				{
					return gridRow;
				}
			}

			public int ColumnCount
			{
				get
				{
					return gridCol;
				}
			}

			/// <summary>
			/// Grid shape used for fit-page zoom, as columns by rows; Two2 fits two rows of two
			/// pages and Three two rows of three. Other layouts give an empty size.
			/// </summary>
			public Size GetPageRowCount()
			{
				switch( pageLayout )
				{
					case PageLayout.One:
						return new Size( 1, 1 );
					case PageLayout.Two:
						return new Size( 2, 1 );
					case PageLayout.Two2:
						return new Size( 2, 2 );
					case PageLayout.Three:
						return new Size( 3, 2 );
				}
				return Size.Empty;
			}

			/// <summary>
			/// One-based row of a zero-based page index: index 4 in Three is in row 2. Unknown
			/// layouts give -1.
			/// </summary>
			public int GetRow(int page)
			{
				switch( pageLayout )
				{
					case PageLayout.One:
						return page + 1;
					case PageLayout.Two:
						return (int)System.Math.Floor( page / (double) 2 ) + 1;
					case PageLayout.Two2:
						return (int)System.Math.Floor( page / (double) 2 ) + 1;
					case PageLayout.Three:
						return (int)System.Math.Floor( page / (double) 3 ) + 1;
				}
				return -1;
			}

			/// <summary>
			/// Width of a one-based column in unzoomed units, plus the padding converted to
			/// unzoomed units.
			/// </summary>
			public float GetPageRowWidth( int col )
			{
				return float.Parse(rowWidth[col - 1].ToString()) + padding.Width / zoom;
			}

			public float GetPageColHeight( int row )
			{
				return float.Parse(colWidth[row - 1].ToString()) + padding.Height / zoom;
			}

			public float GetPageRowHeight( int page, object pageLayout )
			{
				int row = GetRow(page);
				return GetPageColHeight(row);
			}

			public float GetPageColWidth( int page, object pageLayout )
			{
				int col = GetCol(page);
				return GetPageRowWidth(col);
			}

			/// <summary>
			/// One-based column of a zero-based page index: index 4 in Three is in column 2.
			/// </summary>
			public int GetCol(int page)
			{
				switch( pageLayout )
				{
					case PageLayout.One:
						return 1;
					case PageLayout.Two:
						return page % 2 + 1;
					case PageLayout.Two2:
						return page % 2 + 1;
					case PageLayout.Three:
						return page % 3 + 1;
				}
				return -1;
			}

			/// <summary>
			/// Left edge of a column, the sum of the widths before it; column 3 starts at width(1)
			/// + width(2).
			/// </summary>
			public float GetPageOriginX( int col )
			{
				float offset = 0;
				for( int i = 1; i < col; i++ )
					offset += GetPageRowWidth( i );
		
				return offset;
			}
			
			public float GetPageOriginY( int row )
			{
				float offset = 0;
				for( int i = 1; i < row; i++ )
					offset += GetPageColHeight( i );
		
				return offset;
			}

			/// <summary>
			/// Page rectangle in zoomed units, centred horizontally in its cell; the canvas uses it
			/// only to test whether a page meets the visible area.
			/// </summary>
			public RectangleF GetPageBounds( int page, SizeF size )
			{
				int col = GetCol( page );
				int row = GetRow( page );

				float x = GetPageRowWidth( col );
				float xOffset = GetPageOriginX( col );
				float yOffset = GetPageOriginY( row );
				SizeF pageArea;
				pageArea = new SizeF(0, 0);
				pageArea.Width = size.Width - padding.Width / zoom;
				pageArea.Height = size.Height + padding.Height / zoom;

				return new RectangleF( 
					(xOffset + (x - size.Width) / 2) * zoom, 
					(yOffset) * zoom, 
					(pageArea.Width) * zoom, 
					(pageArea.Height) * zoom );
			}

			public PointF GetPageOrigin( int page )
			{
				int col = GetCol( page );
				int row = GetRow( page );

				float colX = GetPageOriginX( col );
				float rowY = GetPageOriginY( row );

				return new PointF( colX, rowY );
			}
			
			public float Zoom
			{
				set
				{
					zoom = value;
				}
			}
			
			public PageLayout PageLayout
			{
				set
				{
					pageLayout = value;
					GridDimensions();
				}
			}

			public int PageCount
			{
				set
				{
					pageCount = value;
					GridDimensions();
				}
			}
			
			/// <summary>
			/// Grows the cell's column width and row height to fit this page; sizes only increase
			/// until the grid is cleared.
			/// </summary>
			public void RecalcSizeForPage( int page, SizeF size )
			{
				int row = GetRow( page );
				int col = GetCol( page );
			
				rowWidth[col - 1] = System.Math.Max( size.Width, rowWidth[ col - 1 ] );
				colWidth[row - 1] = System.Math.Max( size.Height, colWidth[ row - 1 ] );
			}
			
			public float GetPageAreaWidth()
			{
				return GetPageColWidth();
			}
			
			/// <summary>
			/// Total grid width: every column plus its padding, then three more paddings.
			/// </summary>
			private float GetPageColWidth()
			{
				float width = 0;
				for (int i = 0; i < gridCol; i++)
				{
					width += rowWidth[i] + padding.Width / zoom;
				}
				width += 3 * padding.Width / zoom;
				return width;
			}

			public float GetPageAreaHeight()
			{
				return GetPageRowHeight();
			}

			private float GetPageRowHeight()
			{
				float height = 0;
				for (int i = 0; i < gridRow; i++)
				{
					height += colWidth[i] + padding.Height / zoom;
				}
				height += 3 * padding.Height / zoom;
				return height;
			}
			
			/// <summary>
			/// Returns the centre of the page's cell, not its corner, in unzoomed units;
			/// UpdateFirstPage compares these centres with the view centre.
			/// </summary>
			public PointF GetPageOriginByPage(int page)
			{
				int row = GetRow(page);
				int col = GetCol(page);

				return GetPageOriginByGrid(row, col);
			}

			private PointF GetPageOriginByGrid(int row, int col)
			{
				float x = GetPageRowWidth(col);
				float y = GetPageColHeight(row);
				float xOffset = GetPageOriginX(col);
				float yOffset = GetPageOriginY(row);
				float offsetX = xOffset + x / 2;
				float offsetY = yOffset + y / 2;

				return new PointF(offsetX, offsetY);
			}

			public SizeF Padding
			{
				set
				{
					padding = value;
				}
			}
		}
	}
}
