/*
 * Defines the layout nodes for a report's root, its pages and explicit page breaks. The root spans
 * the whole available size and renders nothing. A page measures itself for its orientation, places
 * its header just above and its footer just below the content area, and raises pageBreak when its
 * layout fails. A page break asks for a break until it is processed.
 */
using System.Windows;
using IxvoTran.Reporting.Wpf;

internal class PageBreakLayout : ReportItemLayoutNode
{
  public PageBreakLayout(PageBreak item, LayoutNode parent)
    : base(item, parent)
  { }

  public override LayoutNode CreateContinuation(LayoutPass context, LayoutNode parent)
  {
    PageBreakLayout clone = new PageBreakLayout(Item as PageBreak, parent);
    clone.CopyStateFrom(this);
    return clone;
  }

  public override bool Layout(LayoutPass context, ref bool pageBreak)
  {
    // Once processed, the node returns true and leaves pageBreak untouched, so layout moves past
    // it instead of breaking again.
    if (Processed)
      return true; //we should not process ourselves

    bool result = base.Layout(context, ref pageBreak);

    if (result)
    {
      pageBreak = true;
      return false; //do not advance!
    }

    return result;
  }
}

internal class PageLayout : LayoutNode
{
  private Thickness margin;
  private PageOrientation orientation;
  /// <summary>
  /// serialInstances counts continuations made from this node and is lowered again in DetachNode;
  /// serialInstanceID is the count a continuation got when created, and only an ID of 0 counts as
  /// the first instance.
  /// </summary>
  private int serialInstanceID;
  private int serialInstances;

  public PageLayout(Page item, LayoutNode parent, Thickness margin, PageOrientation reportOrientation)
    : base(item, parent)
  {
    this.margin = margin;

    // The page's own orientation wins; the report orientation applies only when the page leaves it
    // null.
    if (item.PageOrientation == null)
      orientation = reportOrientation;
    else
      orientation = item.PageOrientation.Value;

    serialInstances = 0;
    serialInstanceID = 0;
  }

  public override string ToString()
  {
    return "Page";
  }

  public override void Render(RenderTargetContext context)
  {
    Rect bounds = LayoutHelpers.DeflateRect(
      DesignBounds, margin);
    bounds.Y += HeaderHeight;
    bounds.Height -= HeaderHeight + FooterHeight;
    bounds.X = 0f;
    bounds.Y = 0f;

    (Item as ReportItem).Render(bounds, context);
  }

  protected override void OnBeforeArrange(LayoutCursor context)
  {
    Rect available = LayoutHelpers.DeflateRect(
      DesignBounds, margin);

    available.X = 0f;
    available.Y = 0f;

    context.AvailableSpace = available;
    context.ParentAvailableSpace = context.AvailableSpace;

    base.OnBeforeArrange(context);
  }

  protected override void OnArrange(LayoutCursor context)
  {
    base.OnArrange(context);
    FitBounds(true);

    // Moving the cursor to the page's bottom makes the next sibling start below this page.
    Point newOffset = context.Offset;
    newOffset.Y = Bounds.Bottom;

    context.Offset = newOffset;
  }

  protected override void OnBeforeLayout(LayoutPass context)
  {
    // This matches the size in Render: 700 by 830 for the numbers given there.
    context.PageContentSize = new Size(DesignBounds.Width - (margin.Left + margin.Right),
                                       DesignBounds.Height - (margin.Top + margin.Bottom + HeaderHeight + FooterHeight));
    base.OnBeforeLayout(context);
  }

  protected override void OnAfterLayout(LayoutPass context)
  {
    Point newOffset = context.Offset;
    newOffset.Y = Bounds.Bottom;

    context.Offset = newOffset;

    base.OnAfterLayout(context);
  }

  public override bool Layout(LayoutPass context, ref bool pageBreak)
  {
    bool result = base.Layout(context, ref pageBreak);
    // A failed layout always raises pageBreak, even when base.Layout left it false.
    if (!result)
      pageBreak = true;

    return result;
  }

  public override void Measure(Size available, LayoutContext context)
  {
    Rect design = new Rect();

    //when rendering in landscape orientation we are processing the report reversely
    if (orientation == PageOrientation.Portrait)

      design = new Rect(0, 0, available.Width, available.Height);
    else
      design = new Rect(0, 0, available.Height, available.Width);

    this.DesignBounds = design;

    Size layoutSize = RectExtensions.GetSize(DesignBounds);
    // Only the horizontal margins come off here; the vertical margins and the band heights are
    // subtracted in OnMeasureStart and OnBeforeLayout.
    layoutSize.Width -= margin.Left + margin.Right;

    base.Measure(layoutSize, context);
  }

  override public void OnMeasureStart(LayoutContext context)
  {
    // With a 600 by 900 design rect, 20 on every margin, a 50 high header and a 30 high footer,
    // the content area is 560 by 780 at the origin, the header gets Y -50 and the footer Y 780, so
    // both sit outside it.
    Rect availBounds = DesignBounds;
    availBounds.Width -= margin.Left + margin.Right;
    availBounds.Height -= margin.Top + margin.Bottom;
    availBounds.Height -= HeaderHeight + FooterHeight;

    if (HeaderNode != null)
    {
      Rect headerBounds = availBounds;

      headerBounds.Y = headerBounds.Y - HeaderNode.DesignBounds.Height;
      headerBounds.Height = HeaderNode.DesignBounds.Height;

      HeaderNode.Bounds = headerBounds;
      HeaderNode.DesignBounds = headerBounds;
      HeaderNode.RefreshLayout(context);
    }

    if (FooterNode != null)
    {
      Rect footerBounds = availBounds;
      footerBounds.Y = availBounds.Bottom;
      footerBounds.Height = FooterNode.DesignBounds.Height;

      FooterNode.Bounds = footerBounds;
      FooterNode.DesignBounds = footerBounds;
      FooterNode.RefreshLayout(context);
    }

  }

  public override LayoutNode CreateContinuation(LayoutPass context, LayoutNode parent)
  {
    PageLayout clone = new PageLayout(Item as Page, parent, margin, orientation);

    clone.CopyStateFrom(this);

    if (HeaderNode != null)
      HeaderNode.CreateContinuation(context, clone);

    if (FooterNode != null)
      FooterNode.CreateContinuation(context, clone);

    // The clone takes the count before it is raised, so successive continuations get IDs 0, 1, 2,
    // and a detached one frees its number for the next.
    clone.serialInstanceID = serialInstances;
    serialInstances++;

    return clone;
  }

  public override void DetachNode(LayoutPass context, LayoutNode parent)
  {
    base.DetachNode(context, parent);
    serialInstances--;
  }

  public override Thickness Padding
  {
    get
    {
      Thickness parentPadding = base.Padding;
      // Right and bottom padding are dropped, and top padding is kept only on the first instance.
      parentPadding.Right = 0f;
      parentPadding.Bottom = 0f;

      if (!IsFirstInstance)
        parentPadding.Top = 0f;

      return parentPadding;
    }
  }

  public override bool CanSplit
  {
    get { return true; }
  }

  public override bool WrapChildren
  {
    get { return true; }
  }

  public override double RequiredHead
  {
    get
    {
      return 0f;
    }
  }

  public override double RequiredTail
  {
    get
    {
      return 0f;
    }
  }

  public Thickness PageMargin
  {
    get
    {
      return margin;
    }
  }

  public PageOrientation Orientation
  {
    get
    {
      return orientation;
    }
  }

  protected override bool IsFirstInstance
  {
    get
    {
      return serialInstanceID == 0;
    }
  }
}


internal class ReportNode : LayoutNode
{
  public ReportNode(Report item)
    : base(item, null)
  { }

  public override void Render(RenderTargetContext context)
  { }

  public override string ToString()
  {
    return "Report";
  }

  public override void Measure(Size available, LayoutContext context)
  {
    // The root has no parent and spans the full available size from the origin.
    this.DesignBounds = new Rect(new Point(0f, 0f), available);
    base.Measure(RectExtensions.GetSize(this.DesignBounds), context);
  }

  protected override void OnArrange(LayoutCursor context)
  {
    base.OnArrange(context);
    FitBounds(true);
  }

  public override LayoutNode CreateContinuation(LayoutPass context, LayoutNode parent)
  {
    ReportNode clone = new ReportNode(Item as Report);

    clone.CopyStateFrom(this);

    return clone;
  }

  public override Thickness Padding
  {
    get
    {
      return EmptyMargin;
    }
  }

  public override bool CanSplit
  {
    get { return true; }
  }

  public override bool WrapChildren
  {
    get { return true; }
  }
}
