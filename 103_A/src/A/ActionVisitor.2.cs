/*
 * Wraps a delegate as a visitor: W runs the action on each item and returns true so traversal
 * continues, while O does nothing.
 */
using IxvoTran.Spreadsheet.Wpf.Expressions;
using System;

namespace A
{
  internal class ActionVisitor<T> : HXE<T>
  {
    private Action<T> action;

    public ActionVisitor(Action<T> action)
    {
      this.action = action;
    }

    public override bool W(T item)
    {
      this.action(item);
      return true;
    }

    public override void O(T item)
    {
    }
  }
}
