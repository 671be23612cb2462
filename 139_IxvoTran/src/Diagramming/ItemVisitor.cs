/*
 * Wraps a delegate so it can be run against each DiagramItem handed to Accept. One constructor
 * stores an operation that takes only the item; the other stores an operation plus an
 * InteractionState that is passed along on every call.
 */
using System.Windows;
using System.Windows.Controls;

namespace IxvoTran.Diagramming
{
    // visitor base class
    internal abstract class ItemVisitor
    {
        public abstract void Accept(DiagramItem item);
    }

    // concrete visitor
    internal class MethodCallVisitor : ItemVisitor
    {
        VisitOperation operation;
        VisitOperationIntr operationIntr;
        InteractionState ist;

        public MethodCallVisitor(VisitOperation opr)
        {
            operation = opr;
            operationIntr = null;
            ist = null;
        }
        public MethodCallVisitor(VisitOperationIntr opr, InteractionState ist)
        {
            operation = null;
            operationIntr = opr;
            this.ist = ist;
        }

        // places a method handle that is executed in the context of an item 
        public override void Accept(DiagramItem item)
        {
            // Each constructor leaves the other delegate null, so at most one of them runs.
            if (operation != null)
                operation(item);
            if (operationIntr != null)
                operationIntr(item, ist);
        }
    }
}
