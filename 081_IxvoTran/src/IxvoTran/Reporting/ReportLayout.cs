using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

using IxvoTran.Licensing;
using IxvoTran.Drawing;
using Brush = System.Drawing.Brush;
using SolidBrush = System.Drawing.SolidBrush;

namespace IxvoTran.Reporting
{
	/// <summary>
	/// Represents laid out report.
	/// </summary>
	/// <remarks>
	/// Use the <see cref="Report.GetReportLayout()">Report.GetReportLayout</see>
	/// method to layout the reporting items of a report.
	/// </remarks>
	public sealed class ReportLayout
	{
		/// <summary>
		/// Subscribes to ReportRun so any later run of the report marks this layout stale; after
		/// that the public members throw InvalidOperationException.
		/// </summary>
		internal ReportLayout(Report report, LayoutNode item)
		{
			m_report = report;
			m_root = item;

			m_result = null;
			m_isValid = true;

			report.ReportRun += OnReportRun;
		}

		/// <summary>
		/// Runs at most once because the handler unsubscribes itself. The layout stays invalid for
		/// good, and the report no longer holds it through the event.
		/// </summary>
		private void OnReportRun(object sender, EventArgs args)
		{
			m_isValid = false;
			m_report.ReportRun -= OnReportRun;
		}

		internal void ComputeLayout(
			SizeF pageSize, MeasureContext layoutContext)
		{
			// Clears Processed on every node first, so a repeated layout does not start from flags
			// left by an earlier pass.
			m_root.Visit<object>(
				(LayoutNode item, object value) => { item.Processed = false; return true;}, null, true);

            // The order matters: nodes are measured against the page size and arranged before
            // anything is placed into pages.
            m_root.Measure(pageSize, layoutContext);

            LayoutCursor layout = new LayoutCursor();
			m_root.Arrange(layout, layoutContext);

			LayoutContext builder = new LayoutContext(m_report, m_root);
			builder.Context = layoutContext;

			// Place runs again until it reports done. The loop also stops when a pass adds no
			// page, so a pass that makes no progress cannot loop forever.
			bool done = false;
			while (!done)
            {
                int pageCount = builder.PageCount;
                bool empty = false;
				done = m_root.Place(builder, ref empty);

                if (pageCount == builder.PageCount)
                    break;
            }

            m_result = builder.Root;

            // Each page is moved to the top and its content
            // is shifted up by the same amount.
            foreach (LayoutNode child in m_result.Nodes)
			{
                // Pages come out stacked one below another. Each page moves to Y = 0 and its
                // descendants move up by its old Y. For example, a page at Y 2000 with a child at
                // 2050 ends up at 0, with the child at 50.
                var page = child as ReportPage;
                float shift = page.Bounds.Y;
                RectangleF r = page.Bounds;
                r.Y = 0;
                page.Bounds = r;

				page.Visit<object>(
					(LayoutNode item, object v) =>
					{
						// The page has already been moved through its own Bounds, so shifting it
						// here would move it twice.
						if (item == page)
							return true;

						item.Shift(0, -shift);
						return true;
					}, null, true);
			}

            // Headers and footers are placed only after the shift, so they work in page-relative
            // coordinates.
            m_result.Visit<object>(
                (LayoutNode item, object v) => { item.PlaceHeaderFooter(layoutContext); return true; }, null, true);

            // Closes the last page before Commit runs over the finished tree.
            builder.BuildIndex();

			m_result.Visit<object>(
				(LayoutNode item, object v) =>
					{
						item.Commit(builder);
						return true;
					}, null, true);
		}

        /// <summary>
        /// Flattens the result tree into a list in visit order.
        /// </summary>
        private List<LayoutNode> GetLayoutItems()
        {
            var result = new List<LayoutNode>();
            m_result.Visit<List<LayoutNode>>(
                (LayoutNode item, List<LayoutNode> v) =>
                    { v.Add(item); return true; }, result, true);

            return result;
        }

		/// <summary>
		/// Paints a page of the report.
		/// </summary>
		/// <param name="graphics">The graphics object to use for drawing.</param>
        /// <param name="pageIndex">The zero-based page index.</param>
		/// <param name="context">The draw context to use for drawing.</param>
		/// <exception cref="InvalidOperationException">
		/// The report instance it was created from has been changed after
		/// the layout creation.
		/// </exception>
		/// <exception cref="IndexOutOfRangeException">
		/// <paramref name="pageIndex" /> is less than 0 or greater than
		/// <see cref="ReportLayout.PageCount" />.
		/// </exception>
		public void DrawPage(IGraphics graphics, int pageIndex, DrawContext context)
		{
			if (!m_isValid)
				throw new InvalidOperationException(
                    "The report item is invalid since the report has been modified.");

			if (pageIndex < 0 || pageIndex >= m_result.Nodes.Count)
				throw new IndexOutOfRangeException("Got invalid report page index.");

			context.DrawAdornments = m_drawAdornments;
			// Visit already reaches every descendant. If each item also drew its children, they
			// would be painted twice.
			context.DrawChildren = false;

			var page = m_result.Nodes[pageIndex] as ReportPage;

            // Save the state of the graphics and setup a clip region for the page.
            var register = graphics.Save();
			var oldClip = graphics.Clip;
			// Intersect keeps any clip the caller already set and adds the page bounds to it.
			graphics.SetClip(page.DesignBounds, CombineMode.Intersect);

            // The page is offseted with the page margin and the page header height.
            graphics.TranslateTransform(
                page.PageMargin.Left, page.PageMargin.Top + page.HeaderHeight);

			page.Visit<object>(
				(LayoutNode item, object value) =>
					{
						item.Draw(graphics, context);
						return true;
					}, null, true);

            // Restore the state of the graphics
			graphics.Clip = oldClip;
			// The clip and transform are undone before the watermark, so the watermark lands at
			// the graphics origin rather than inside the page.
			graphics.Restore(register);

			// The watermark sits at the top-left corner on a white backing with alpha 100 of 255,
			// so the page stays visible beneath it.
			if (!IsLicensed)
			{
				const string text = "Unlicensed product copy";

				Font font = new Font("Arial", 10, FontStyle.Bold);
				SizeF sz = graphics.MeasureString(text, font);
				RectangleF textBounds = new RectangleF(0, 0, sz.Width, sz.Height);

				Brush brush = new SolidBrush(Color.FromArgb(100, Color.White));

				graphics.FillRectangle(brush, textBounds);
				graphics.DrawString(text, font, Brushes.Red, textBounds);

				brush.Dispose();
				font.Dispose();
			}
		}

		/// <summary>
		/// Returns the size in document units of a page.
		/// </summary>
		/// <param name="pageIndex">The zero-based index of the requested page.</param>
		/// <exception cref="InvalidOperationException">
		/// The report item is invalid since the report has been modified.
		/// </exception>
		public SizeF GetPageSize(int pageIndex)
		{
			if (!m_isValid)
				throw new InvalidOperationException("The report item is invalid since the report has been modified.");
			
			return m_result.Nodes[pageIndex].DesignBounds.Size;
		}

		public PageOrientation GetPageOrientation(int pageIndex)
		{
			if (!m_isValid)
				throw new InvalidOperationException("The report item is invalid since the report has been modified.");
			
			return (m_result.Nodes[pageIndex] as ReportPage).Orientation;
		}

		/// <summary>
		/// Gets the number of pages that the report spans across.
		/// </summary>
		/// <exception cref="InvalidOperationException">
		/// The report item is invalid since the report has been modified.
		/// </exception>
		public int PageCount
		{
			get
			{
				if (!m_isValid)
					throw new InvalidOperationException(
						"The report item is invalid since the report has been modified.");

				return m_result.Nodes.Count;
			}
		}

		/// <summary>
		/// Reads the ReleaseDateAttribute of this assembly on every call and expects it to be
		/// present at index 0. The result is true only when the check returns Valid for the listed
		/// keys.
		/// </summary>
		internal bool IsLicensed
		{
			get
            {
                var time = System.Reflection.Assembly.GetExecutingAssembly().GetCustomAttributes(
                    typeof(ReleaseDateAttribute), false);
				DateTime date = ((ReleaseDateAttribute)time[0]).ToDateTime();

				return LicenseManager.CheckLicense(date, new string[] { "mf-rep", "mf-rep-net" }) ==
					IxvoTran.Licensing.KeyValidity.Valid;
			}
		}

        Report m_report;
        LayoutNode m_root;
        LayoutNode m_result;
		bool m_drawAdornments;
		bool m_isValid;
	}
}
