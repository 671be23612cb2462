/*
 * Adapts a delegate to the ItemVisitor callback: each constructor stores one of two delegate kinds
 * and clears the other, and OnItemVisited calls whichever was stored on every visited item.
 */
#nullable enable
using System;
using Int32 = System.Int32;

namespace IxvoTran.Diagramming;

internal class MethodCallVisitor : ItemVisitor
{
    private readonly VisitOperation? operation;
    private readonly VisitOperationIntr? operationIntr;
    private readonly InteractionState? state;

    public MethodCallVisitor(VisitOperation operation)
    {
        this.operation = operation;
        this.operationIntr = null;
        this.state = null;
    }

    /// <summary>
    /// The interaction state is kept here and handed unchanged to the delegate on every visit.
    /// </summary>
    public MethodCallVisitor(VisitOperationIntr operation, InteractionState state)
    {
        this.operation = null;
        this.operationIntr = operation;
        this.state = state;
    }

    public override void OnItemVisited(DiagramItem item)
    {
        operation?.Invoke(item);
        // The state is non-null whenever operationIntr is set, because only this second
        // constructor stores both.
        if (operationIntr != null)
            operationIntr(item, state!);
    }
}
