/*
 * Report node whose SV records the context offset and whose UV moves it down by the design height
 * minus vertical padding, grows MaxOffset to include that point, then restores the recorded offset
 * unless advanceOffset was set.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using IxvoTran.Reporting.Wpf;

namespace A {
  internal class StackPanelRenderNode : ASV {
    private Point initialOffset;
    private bool advanceOffset;
    private Thickness padding;

    public StackPanelRenderNode(ReportItem item, XSV parent, bool advanceOffset)
      : base(item, parent) {
      this.advanceOffset = advanceOffset;
    }

    public override string ToString() {
      return CSV.O(4823);
    }

    public override void DV(VDV context) {}

    protected override void SV(IDV context) {
      base.SV(context);
      initialOffset = context.Offset;
    }

    protected override void UV(IDV context) {
      base.UV(context);

      Point p = context.Offset;

      // For example, a height of 100 with top and bottom padding of 5 each adds 90 to Y.
      p.Y += DesignBounds.Height - (Padding.Top + Padding.Bottom);
      context.Offset = p;

      context.MaxOffset = new Point(Math.Max(context.MaxOffset.X, context.Offset.X),
        Math.Max(context.MaxOffset.Y, context.Offset.Y));

      // When the offset is not advanced, the height still counts toward MaxOffset, but the offset
      // returns to where it was recorded in SV.
      if (!advanceOffset)
        context.Offset = initialOffset;
      YM(false);
    }

    public override XSV TV(NSV document, XSV parent) {
      StackPanelRenderNode node = new StackPanelRenderNode(Item as ReportItem, parent, advanceOffset);
      node.AM(this);
      // The constructor never sets padding, so the copy takes it over here.
      node.padding = Padding;
      return node;
    }

    public override bool CanSplit {
      get {
        return true;
      }
    }

    public override bool WrapChildren {
      get {
        return true;
      }
    }

    public override Thickness Padding {
      get {
        return padding;
      }
    }
  }
}
