/*
 * Lays out a report band as the header or footer of its parent. Measure stretches it across the
 * parent's design width at the item's own vertical position. RefreshLayout turns the design bounds
 * of its descendants into absolute bounds once the page has placed the band. CreateContinuation
 * copies the band's item, with its inherited report, font and measure-unit settings, for the next
 * page.
 */
using System.Windows;
using System.Windows.Controls;
using IxvoTran.Reporting.Wpf;

internal class BandNode : LayoutNode
{
  private bool isHeader;

  public BandNode(ReportItem item, LayoutNode parent, bool isHeader)
    : base(item, parent, isHeader, !isHeader)
  {
    this.isHeader = isHeader;
  }

  public override string ToString()
  {
    return isHeader ? "Header" : "Footer";
  }

  public override void Render(RenderTargetContext context)
  {
    (Item as ReportItem).Render(Bounds, context);
  }

  public override void Measure(Size available, LayoutContext context)
  {
    ReportItem item = Item as ReportItem;
    Rect itemByAvail = item.ComputeBounds(available);

    Rect parentBounds = ParentNode.DesignBounds;
    // Only the computed height is kept: X and width come from the parent and Y from the item's
    // Location, so a parent 500 wide at X 40 and an item at Y 12, 60 high give (40, 12, 500, 60).
    Rect resultBounds = new Rect(parentBounds.X, item.Location.Y, parentBounds.Width, itemByAvail.Height);
    this.DesignBounds = resultBounds;

    Size layoutSize = RectExtensions.GetSize(DesignBounds);

    base.Measure(layoutSize, context);
  }

  public void RefreshLayout(LayoutContext context)
  {
    base.Measure(
      RectExtensions.GetSize(Bounds),
      context);

    Visit<object>(
      delegate(LayoutNode node, object data)
      {
        if (node == this)
          return true;

        // special nodes have bounds relative to their parent only
        Rect nodeBounds = node.DesignBounds;
        // Design bounds are relative to the parent, so each offset uses the parent's Bounds; a
        // parent's Bounds must already be current when its children are reached.
        nodeBounds.X += node.ParentNode.Bounds.X;
        nodeBounds.Y += node.ParentNode.Bounds.Y;

        node.Bounds = nodeBounds;

        return true;
      },
      null, true);
  }

  public override LayoutNode CreateContinuation(LayoutPass context, LayoutNode parent)
  {
    ReportItem item = Item as ReportItem;
    RenderContext copyContext = new RenderContext(item.Report);
    // The context settings apply while CopyFor runs; after PopScope the same values are stored on
    // the duplicate itself.
    copyContext.PushScope();
    copyContext.MeasureUnit = Report.GetMeasureUnit(item);
    copyContext.DataContext = item.DataContext;
    copyContext.FontFamily = Report.GetFontFamily(item);
    copyContext.FontSize = Report.GetFontSize(item);
    copyContext.FontStyle = Report.GetFontStyle(item);
    copyContext.FontWeight = Report.GetFontWeight(item);

    ReportItem duplicate = item.CopyFor(copyContext);
    copyContext.PopScope();

    Report.SetReport(duplicate, Report.GetReport(item));
    Report.SetFontFamily(duplicate, Report.GetFontFamily(item));
    Report.SetFontSize(duplicate, Report.GetFontSize(item));
    Report.SetFontWeight(duplicate, Report.GetFontWeight(item));
    Report.SetFontStyle(duplicate, Report.GetFontStyle(item));
    Report.SetMeasureUnit(duplicate, Report.GetMeasureUnit(item));

    duplicate.DataContext = item.DataContext;

    BandNode clone = new BandNode(duplicate, parent, isHeader);
    duplicate.EndLayout(clone);
    clone.DesignBounds = DesignBounds;

    return clone;
  }

  public override double RequiredHead
  {
    get
    {
      return 0d;
    }
  }

  public override double RequiredTail
  {
    get
    {
      return 0d;
    }
  }

  public bool IsHeader
  {
    get { return isHeader; }
  }
}
