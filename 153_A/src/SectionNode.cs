/*
 * Lays out a side-by-side row container: it draws the container's background and border over its
 * final bounds, and moves the layout cursor into and out of the row around the arrangement of its
 * children.
 */
using System.Windows;
using System.Windows.Controls;
using IxvoTran.Reporting.Wpf;

internal class SectionNode : ReportItemLayoutNode
{
  public SectionNode(SideBySideContainer item, LayoutNode parent)
    : base(item, parent)
  { }

  public override string ToString()
  {
    return "Row";
  }

  public override void Render(RenderTargetContext context)
  {
    SideBySideContainer container = Item as SideBySideContainer;

    Border border = new Border();
    border.Width = Bounds.Width;
    border.Height = Bounds.Height;
    border.Background = container.Background;
    border.BorderBrush = container.BorderBrush;
    border.BorderThickness = container.BorderThickness;

    context.RenderTarget.Render(border, Bounds.X, Bounds.Y);
  }

  protected override void OnBeforeArrange(LayoutCursor context)
  {
    base.OnBeforeArrange(context);

    Point newOffset = context.Offset;
    // MaxOffset starts at the same point as Offset: a cursor at (0, 0) and a row at (10, 20) give
    // both (10, 20).
    newOffset.X += DesignBounds.Left;
    newOffset.Y += DesignBounds.Top;

    context.Offset = newOffset;
    context.MaxOffset = newOffset;
  }

  protected override void OnArrange(LayoutCursor context)
  {
    // Leaving takes the furthest point reached and subtracts the row's Left and Bottom: MaxOffset
    // (110, 70) for a row at Left 10, Bottom 50 gives Offset (100, 20).
    Point newOffset = context.MaxOffset;
    newOffset.X -= DesignBounds.Left;
    newOffset.Y -= DesignBounds.Bottom;

    context.Offset = newOffset;

    base.OnArrange(context);

    FitBounds(false);
  }

  public override LayoutNode CreateContinuation(LayoutPass context, LayoutNode parent)
  {
    SectionNode clone = new SectionNode(Item as SideBySideContainer, parent);
    clone.CopyStateFrom(this);
    return clone;
  }

  public override bool CanSplit
  {
    get { return true; }
  }

  public override bool WrapChildren
  {
    get { return true; }
  }

  public override Thickness Padding
  {
    get
    {
      return EmptyMargin;
    }
  }
}
