using System;

namespace IxvoTran.Spreadsheet.Wpf.Expressions
{
/// <summary>
/// Tree node handling using an simple delegate.
/// </summary>
/// <typeparam name="T">The type of the node.</typeparam>
internal class Dispenser<T> : PreOrderTraversal<T> 
{
    /// <summary>
    /// Calls the delegate on every node, nulls included, and always descends into children.
    /// </summary>
    private Action<T> action;
    public Dispenser(Action<T> action)
    {
        this.action = action;
    }

    public override bool OnNode(T node)
    {
        action(node);
        return true;
    }

    public override void OnFinishNode(T node)
    {
    }
}
}
