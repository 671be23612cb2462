/*
 * Layout node for one page. It resolves the orientation, measures the page size with margins, and
 * places the header and footer bands above and below the content area. CreateNode makes per-page
 * copies that carry only a header or footer whose visibility matches the current page count. After
 * the base placement, Place checks the last page under the root and decides whether last-page-only
 * header or footer parts still fit there or need another page. instanceCount on the template and
 * instanceIndex on each copy tell the first page from later ones, which changes Padding.
 */
using System.Text;
using System.Drawing;
using IxvoTran.Drawing;
using IxvoTran.Reporting;

internal class ReportPage : LayoutNode
{
	private Margins margin;
	private PageOrientation orientation;
	/// <summary>
	/// Position of this copy among the template's copies; 0 marks the first instance.
	/// </summary>
	private int instanceIndex;
	/// <summary>
	/// Counts the copies made by CreateNode and is decremented by RemoveFromParent.
	/// </summary>
	private int instanceCount;

	public ReportPage(
		Page page,
		LayoutNode parent,
		Margins margin,
		PageOrientation defaultOrientation)
		: base(page, parent)
	{
		this.margin = margin;

		// Unspecified falls back to the default orientation passed in.
		if (page.PageOrientation == PageOrientation.Unspecified)
		{
			orientation = defaultOrientation;
		}
		else
		{
			orientation = page.PageOrientation;
		}

		instanceIndex = 0;
		instanceCount = 0;
	}

	public override string ToString()
	{
		return StringTable.GetString(11656);
	}

	public override void Draw(IxvoTran.Drawing.IGraphics graph, DrawContext context)
	{
		// Example: if the margins reduce a 600 by 800 page to 500 by 700, a 40 header and a 30
		// footer leave 500 by 630. That rectangle is moved to (0, 0), so the background and border
		// are painted in content-local coordinates.
		RectangleF rectF = Utilities2.ShrinkByMargins(DesignBounds, margin);
		rectF.Y += HeaderHeight;
		rectF.Height -= HeaderHeight + FooterHeight;

		rectF.Offset((-rectF.X), (-rectF.Y));

		Page page = Item as Page;

		// draw the background
		Painter.FillBackground(page.Background, graph, rectF);

		// draw the border
		Painter.DrawBorder(page.Border, graph, rectF);
	}

	protected override void BeginArrange(LayoutCursor cr)
	{
		// The available space is the margin-reduced page moved to the origin, and the parent's
		// available space is set to the same rectangle.
		RectangleF rectF = Utilities2.ShrinkByMargins(DesignBounds, margin);

		rectF.X = 0.0f;
		rectF.Y = 0.0f;
		cr.AvailableSpace = rectF;

		cr.ParentAvailableSpace = cr.AvailableSpace;
		base.BeginArrange(cr);
	}

	protected override void EndArrange(LayoutCursor cr)
	{
		base.EndArrange (cr);

		FitToChildren(true);

		// make sure the parent layout position will be the same as the one after the layout
		PointF offset = cr.Offset;
		// Moving the cursor to the page's bottom after FitToChildren lets the parent continue
		// below this page.
		offset.Y = Bounds.Bottom;
		cr.Offset = offset;
	}

	protected override void BeginPlace(LayoutContext cr)
	{
		// Example: a 600 by 800 page with margins of 50 on every side, a 40 header and a 30 footer
		// gives 500 by 630.
		cr.PageContentSize = new SizeF(
			DesignBounds.Width - (margin.Left + margin.Right),
			DesignBounds.Height - (margin.Top + margin.Bottom + HeaderHeight + FooterHeight));

		base.BeginPlace(cr);
	}

	protected override void Complete(LayoutContext context)
	{
		PointF offset = context.Offset;
		offset.Y = Bounds.Bottom;
		context.Offset = offset;

		base.Complete(context);
	}

	public override bool Place(LayoutContext context, ref bool fillPage)
	{
		// The base result says whether content still has to go onto a further page.
		bool shouldPaginate = base.Place(context, ref fillPage);

		// check if this instance is the last one
		PageLayoutBuilder rootNode = (context.Root as PageLayoutBuilder);

		// With no pages yet there is nothing to adjust, so the page is only marked as filled.
		if (rootNode.Nodes.Count == 0)
		{
			fillPage = true;
			return shouldPaginate;
		}

		ReportPage reportPage = rootNode.Nodes[rootNode.Nodes.Count - 1] as ReportPage;

		bool needsHeader = false;
		bool needsFooter = false;

		// When more pages follow, a peek with page -1 keeps only the LastPage parts, and
		// needsHeader or needsFooter becomes true when that peek removed something. Otherwise the
		// last page's bands are filtered for the real page count.
		if (shouldPaginate)
		{
			if (reportPage.HeaderNode != null)
			{
				needsHeader = reportPage.HeaderNode.FilterByPageVisibility(-1, true);
			}

			if (reportPage.FooterNode != null)
			{
				needsFooter = reportPage.FooterNode.FilterByPageVisibility(-1, true);
			}
		}
		else
		{
			if (reportPage.HeaderNode != null)
			{
				reportPage.HeaderNode.FilterByPageVisibility(context.PageCount, false);
			}

			if (reportPage.FooterNode != null)
			{
				reportPage.FooterNode.FilterByPageVisibility(context.PageCount, false);
			}
		}

		// the page must not overflow if we add the header or the footer
		if (shouldPaginate)
		{
			// add header and footer depending on the visibility

			if (HeaderNode != null &&
				(((HeaderNode.Item as PageSection).PageSectionVisibility & PageSectionVisibility.LastPage) == PageSectionVisibility.LastPage) &&
				reportPage.HeaderNode == null)
			{
				// A header is also needed when the template's header has the LastPage flag but the
				// last page got no header.
				needsHeader = true;
			}

			if (FooterNode != null &&
				(((FooterNode.Item as PageSection).PageSectionVisibility & PageSectionVisibility.LastPage) == PageSectionVisibility.LastPage) &&
				reportPage.FooterNode == null)
			{
				needsFooter = true;
			}

			if (needsHeader || needsFooter)
			{
				// need to measure how much space the page requires if we add header and/or footer
				float hh = 0.0f;
				if (needsHeader)
				{
					hh = HeaderHeight;
				}

				float hf = 0.0f;
				if (needsFooter)
				{
					hf = FooterHeight;
				}

				// Example: an 800-high page with margins of 50 top and bottom gives 700. A last
				// page 620 high plus a 40 header and a 30 footer makes 690, which fits; at 640
				// high it makes 710, which needs a new page. The test is strict, so a total of
				// exactly 700 does not fit.
				float contentHeight = reportPage.DesignBounds.Height - (reportPage.PageMargin.Top + reportPage.PageMargin.Bottom);

				// if it fits
				if (reportPage.Bounds.Height + hh + hf < contentHeight)
				{
					if (needsHeader)
					{
						HeaderNode.CreateNode(context, reportPage);
					}

					if (needsFooter)
					{
						FooterNode.CreateNode(context, reportPage);
					}
				}
				else
				{
					// On overflow, the last page's bands go back to a normal filter for the
					// current page count, and the last-page parts go onto a newly created page.
					if (reportPage.HeaderNode != null)
					{
						reportPage.HeaderNode.FilterByPageVisibility(context.PageCount, false);
					}

					if (reportPage.FooterNode != null)
					{
						reportPage.FooterNode.FilterByPageVisibility(context.PageCount, false);
					}

					// need more space, more pages than the last added are needed at least
					LayoutNode p = CreateNode(context, context.CurrentParent);

					if (needsHeader)
					{
						HeaderNode.CreateNode(context, p);
						// A peek with a real page count keeps only the LastPage parts on the new
						// page.
						p.HeaderNode.FilterByPageVisibility(context.PageCount, true);
					}

					if (needsFooter)
					{
						FooterNode.CreateNode(context, p);
						p.FooterNode.FilterByPageVisibility(context.PageCount, true);
					}
				}
			}
		}

		if (shouldPaginate == false)
		{
			// fillPage is set to true whenever no further page is needed.
			fillPage = true;
		}

		return shouldPaginate;
	}

	public override void Measure(SizeF s, MeasureContext context)
	{
		// Portrait keeps the given size; any other orientation swaps width and height, so 600 by
		// 800 becomes 800 by 600.
		RectangleF rectF;
		rectF = new RectangleF();

		// set default page size
		if(orientation == PageOrientation.Portrait)
		{
			rectF = new RectangleF( 0, 0, s.Width, s.Height);
		}
		else
		{
			rectF = new RectangleF( 0, 0, s.Height, s.Width);
		}
		DesignBounds = rectF;

		SizeF size = DesignBounds.Size;
		size.Width -= margin.Left + margin.Right;
		// Children are measured with the side margins removed but with the full page height.
		base.Measure(size, context);
	}

	public override void PlaceHeaderFooter(MeasureContext context)
	{
		// br is the content rectangle at the page's own origin: the width less the side margins,
		// and the height less the vertical margins, header and footer. Example: 600 by 800 with
		// margins of 50, a 40 header and a 30 footer gives (0, 0, 500, 630).
		RectangleF br = DesignBounds;
		br.Width -= margin.Left + margin.Right;
		br.Height -= margin.Top + margin.Bottom;
		br.Height -= HeaderHeight + FooterHeight;

		if (HeaderNode != null)
		{
			RectangleF hr = br;
			// The header sits directly above br and ends at its top; in the example it spans Y -40
			// to 0.
			hr.Y -= HeaderNode.DesignBounds.Height;
			hr.Height = HeaderNode.DesignBounds.Height;

			// Bounds is set as well as DesignBounds because ArrangeSection measures with Bounds
			// and offsets the band's children from it.
			HeaderNode.Bounds = hr;
			HeaderNode.DesignBounds = hr;
			HeaderNode.ArrangeSection(context);
		}

		if (FooterNode != null)
		{
			RectangleF fr = br;
			// The footer starts at br's bottom, Y 630 in the example.
			fr.Y = br.Bottom;
			fr.Height = FooterNode.DesignBounds.Height;

			FooterNode.Bounds = fr;
			FooterNode.DesignBounds = fr;
			FooterNode.ArrangeSection(context);
		}
	}

	public override LayoutNode CreateNode(LayoutContext context, LayoutNode parent)
	{
		Page page = Item as Page;
		ReportPage copy = new ReportPage(page, parent, margin, orientation);
		copy.CopyStateFrom(this);

		// The header is copied only if its visibility matches context.PageCount or is AllPages.
		// The copied band then drops children that do not match the same page number.
		if (HeaderNode != null)
		{
			PageSection header = page.Header;
			// make sure that the header should be visible on this page
			if (((header.PageSectionVisibility & PageSectionVisibility.FirstPage) == PageSectionVisibility.FirstPage &&
				context.PageCount == 1) ||
				((header.PageSectionVisibility & PageSectionVisibility.EvenPages) == PageSectionVisibility.EvenPages &&
				context.PageCount % 2 == 0) ||
				((header.PageSectionVisibility & PageSectionVisibility.OddPages) == PageSectionVisibility.OddPages &&
				context.PageCount % 2 == 1) ||
				header.PageSectionVisibility == PageSectionVisibility.AllPages)
			{
				HeaderNode.CreateNode(context, copy);
			}

			if (copy.HeaderNode != null)
			{
				copy.HeaderNode.FilterByPageVisibility(context.PageCount, false);
			}
		}

		// The footer gets the same visibility test and filtering as the header.
		if (FooterNode != null)
		{
			PageSection footer = page.Footer;
			// make sure that the footer should be visible on this page
			if (((footer.PageSectionVisibility & PageSectionVisibility.FirstPage) == PageSectionVisibility.FirstPage &&
				context.PageCount == 1) ||
				((footer.PageSectionVisibility & PageSectionVisibility.EvenPages) == PageSectionVisibility.EvenPages &&
				context.PageCount % 2 == 0) ||
				((footer.PageSectionVisibility & PageSectionVisibility.OddPages) == PageSectionVisibility.OddPages &&
				context.PageCount % 2 == 1) ||
				footer.PageSectionVisibility == PageSectionVisibility.AllPages)
			{
				FooterNode.CreateNode(context, copy);
			}

			if (copy.FooterNode != null)
			{
				copy.FooterNode.FilterByPageVisibility(context.PageCount, false);
			}
		}

		// need to track pages to know where 'WrapChildren' actually starts..
		copy.instanceIndex = instanceCount;
		// The template hands out 0, 1, 2 and so on, so only its first copy counts as the first
		// instance.
		instanceCount++;

		// pad the content area, so that it is adjusted according to the headers & footers
		copy.BeginPlace(context);

		return copy;
	}

	public override void RemoveFromParent(LayoutContext context, LayoutNode child)
	{
		base.RemoveFromParent(context, child);
		// Lowers instanceCount, so the next CreateNode hands out an index one lower.
		instanceCount--;
	}

	public override Margins Padding
	{
		get
		{
			// Right and bottom padding are always dropped, and top padding is kept only on the
			// first instance.
			Margins padding = base.Padding;
			padding.Right = 0.0f;
			padding.Bottom = 0.0f;
			if (!IsFirstInstance)
			{
				padding.Top = 0.0f;
			}
			return padding;
		}
	}

	public override bool CanSplit {get {return true;}}
	public override bool WrapChildren {get {return true;}}
	public override float RequiredHead {get {return 0.0f;}}
	public override float RequiredTail {get {return 0.0f;}}
	public Margins PageMargin {get { return margin; }}
	public PageOrientation Orientation {get { return orientation; }}

	/// <summary>
	/// The template itself also has index 0, set in the constructor.
	/// </summary>
	protected override bool IsFirstInstance
	{
		get { return instanceIndex == 0; }
	}
}
