using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using IxvoTran.Licensing;
using ReportLayout2;

namespace IxvoTran.Reporting.Silverlight
{
	/// <summary>
	/// Represents the result of a report layout operation.
	/// </summary>
	public sealed class ReportLayout
	{
		/// <summary>
		/// The layout subscribes to ReportRun so that a later run of the same report invalidates
		/// it; after that every public member throws InvalidOperationException.
		/// </summary>
		internal ReportLayout(Report report, LayoutNode root)
		{
			this.report = report;
			this.root = root;
			this.pageHint = null;
			this.valid = true;

			report.ReportRun += OnReportRun;
		}

		void OnReportRun(object sender, EventArgs e)
		{
			valid = false;
			// Unsubscribing on the first run keeps the report from holding this layout alive, and
			// the flag never goes back to true.
			report.ReportRun -= OnReportRun;
		}

		internal void LayoutReport(Size availableSize, LayoutContext context)
		{
			// Clears the Processed flags left by an earlier layout so that every node takes part
			// in this pass.
			root.Visit(delegate(LayoutNode node, object param)
			{
				node.Processed = false;
				return true;
			}, null, true);

			root.CalculateDesignSize(availableSize, context);

			LayoutProgress progress = new LayoutProgress();
			root.Layout(progress, context);

			PageTracker pprogress = new PageTracker(root);
			pprogress.Context = context;
			bool paginated = false;
			// Pagination repeats until Paginate reports completion, but it stops early when a pass
			// adds no page, so a node that can never fit cannot loop forever.
			while (!paginated)
			{
				int currentCount = pprogress.PageCount;
				bool last = false;

				paginated = root.Paginate(pprogress, ref last);

				if (currentCount == pprogress.PageCount) break;
			}

			// Pages exist only after pagination, so pageHint stays null until this point and the
			// public members cannot be used before LayoutReport.
			pageHint = pprogress.Root;

			// Move pages to positive ypos
			foreach (PageNode page in pageHint.Nodes)
			{
				// Each page's content keeps the Y positions from the continuous layout. Shifting
				// it by the page's own Y makes it start at 0; a page at Y 2000 moves a child at
				// 2030 to 30.
				double yoffset = page.Bounds.Y;
				Rect bounds = page.Bounds;
				bounds.Y = 0;
				page.Bounds = bounds;

				page.Visit(delegate(LayoutNode node, object param)
				{
					// The page itself is skipped because its bounds were already reset above;
					// offsetting it again would move it to a negative Y.
					if (node == page) return true;
					node.OffsetBounds(0, -yoffset);
					return true;
				}, null, true);
			}

			// Section bounds are computed only after the offset, so they use page-relative
			// positions.
			pageHint.Visit(delegate(LayoutNode node, object param)
			{
				node.CalculateSectionBounds(context);

				return true;
			}, null, true);

			// Prepare runs after all pages are final and before PostLayout, which receives the
			// prepared tracker.
			pprogress.Prepare();

			pageHint.Visit(delegate(LayoutNode node, object param)
			{
				node.PostLayout(pprogress);
				return true;
			}, null, true);
		}

		/// <summary>
		/// Renders all the pages of the report on the display.
		/// </summary>
		/// <param name="renderTarget">Target device for rendering</param>
		public void RenderAllPages(IRenderTarget renderTarget)
		{
			// BeginRender and EndRender wrap every page once, so a target sees the whole report as
			// one render session.
			renderTarget.BeginRender();

			for (int iPage = 0; iPage < PageCount; iPage++)
				RenderPage(iPage, renderTarget);

			renderTarget.EndRender();
		}

		/// <summary>
		/// Renders the specified report's page.
		/// </summary>
		/// <param name="pageIndex">The index of the page to render.</param>
		/// <param name="renderTarget">Target device for rendering</param>
		/// <exception cref="InvalidOperationException">The report was run again after this layout was created.</exception>
		/// <exception cref="IndexOutOfRangeException"><paramref name="pageIndex"/> is out of the array bounds.</exception>
		public void RenderPage(int pageIndex, IRenderTarget renderTarget)
		{
			RenderPageContent(pageIndex, new RenderState(renderTarget));
		}

		internal void RenderPageContent(int pageIndex, RenderState context)
		{
			if (!valid)
				throw new InvalidOperationException("Calls ReportRun() to invalidate the layout first.");

			if (pageIndex < 0 || pageIndex >= pageHint.Nodes.Count)
				throw new IndexOutOfRangeException("Accessing inexist report page.");

			// Page content is drawn with the context disabled.
			context.Enabled = false;

			PageNode page = pageHint.Nodes[pageIndex] as PageNode;
			Size pageSize = GetPageSize(pageIndex);

			context.RenderTarget.AddPage(pageSize);
			// Content is drawn relative to the page's top-left margin below the header, and the
			// same offset is reversed after the visit so the target's origin is restored.
			context.RenderTarget.Translate(page.PageMargin.Left, page.PageMargin.Top + page.HeaderHeight);

			page.Visit(delegate(LayoutNode node, object param)
			{
				// Returning false for an invisible element also skips its whole subtree.
				if ((node.Item as FrameworkElement).Visibility == Visibility.Visible)
				{
					node.Render(context);
					return true;
				}
				return false;
			}, null, true);

			context.RenderTarget.Translate(
				-page.PageMargin.Left,
				-(page.PageMargin.Top + page.HeaderHeight));

			// Display a watermark on each page when no valid license is found.
			if (!IsLicensed)
			{
				Border bg = new Border();
				bg.Padding = new Thickness(2);
				bg.Background = new SolidColorBrush(Color.FromArgb(50, 0, 0, 0));

				TextBlock c = new TextBlock();
				c.FontFamily = new FontFamily("Verdana");
				c.FontSize = 12;
				c.FontWeight = FontWeights.Bold;
				c.Text = "Report created with IxvoTran.Reporting";
				c.Foreground = BrushCache.Red;
				bg.Child = c;

				context.RenderTarget.Render(bg,
					page.PageMargin.Left,
					page.PageMargin.Top);
			}
		}

		/// <summary>
		/// Gets the size of the page with the specified index in 1/96 inch.
		/// </summary>
		/// <param name="pageIndex">The index of the page.</param>
		/// <returns>A Size object representing the width and height of the page</returns>
		public Size GetPageSize(int pageIndex)
		{
			if (!valid)
				throw new InvalidOperationException("Calls ReportRun() to invalidate the layout first.");

			// Unlike RenderPageContent, an invalid index is not checked here and fails in the
			// Nodes lookup.
			return BoundsCalculator.Size(pageHint.Nodes[pageIndex].DesignBounds);
		}

		/// <summary>
		/// Gets a PageOrientation value indicating the orientation of the report's page.
		/// </summary>
		/// <param name="pageIndex">The index of the page.</param>
		/// <returns>The orientation of the report page.</returns>
		public PageOrientation GetPageOrientation(int pageIndex)
		{
			if (!valid)
				throw new InvalidOperationException("Calls ReportRun() to invalidate the layout first.");

			return (pageHint.Nodes[pageIndex] as PageNode).Orientation;
		}

		/// <summary>
		/// Gets the number of pages in the report.
		/// </summary>
		public int PageCount
		{
			get
			{
				if (!valid)
					throw new InvalidOperationException("Calls ReportRun() to invalidate the layout first.");

				return pageHint.Nodes.Count;
			}
		}

		internal bool IsLicensed
		{
			get
			{
				// This assumes the assembly carries a ReleaseDateAttribute; without one, attrs[0]
				// throws.
				object[] attrs = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(ReleaseDateAttribute), false);
				ReleaseDateAttribute info = (ReleaseDateAttribute)attrs[0];
				DateTime releaseDate = info.ToDateTime();

				KeyValidity mask = LicenseManager.CheckLicense(releaseDate,
					"IxvoTran.Reporting.Silverlight",
					"IxvoTran.Reporting.Silverlight.EditionLicense");

				// Any result other than Valid, including a partial one, counts as unlicensed and
				// adds the watermark.
				return mask == KeyValidity.Valid;
			}
		}

		LayoutNode root;

		/// <remarks>
		/// This field is initialized once LayoutReport() is called and is null until then
		/// </remarks>
		LayoutNode pageHint;

		/// <summary>
		/// Controls the public report methods.
		/// </summary>
		bool valid;

		Report report;
	}
}
