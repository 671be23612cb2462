/*
 * Lays out a report page break: cloning copies its state to a new item under another parent, and
 * processing turns base success into a page-break request.
 */
namespace A
{
  using System.Windows;
  using IxvoTran.Reporting;
  using IxvoTran.Reporting.Wpf;

  internal class PageBreakLayoutItem : UAJ
  {
    public PageBreakLayoutItem(IxvoTran.Reporting.Wpf.PageBreak pageBreak, OAJ parent) : base(pageBreak, parent)
    {
    }

    public override OAJ JB(GLJ context, OAJ parent)
    {
      PageBreakLayoutItem clone = new PageBreakLayoutItem(this.Item as IxvoTran.Reporting.Wpf.PageBreak, parent);
      clone.KB(this);
      return clone;
    }

    public override bool EJ(GLJ context, ref bool pageBreakRequested)
    {
      if (Processed)
      {
        return true;
      }
      bool result = base.EJ(context, ref pageBreakRequested);
      if (result)
      {
        // On base success, flag a page break and report unfinished; a later call returns true once
        // Processed is set.
        pageBreakRequested = true;
        return false;
      }
      return result;
    }
  }
}
