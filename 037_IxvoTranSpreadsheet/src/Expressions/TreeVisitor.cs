/*
 * Wraps one action as a tree visitor that runs the action on each node as it is entered and does
 * nothing on leave; ParseTreeNode.Accept also passes null for empty child slots.
 */
using System;

namespace IxvoTran.Spreadsheet.Expressions
{
    internal abstract class TreeVisitor<T> : ITreeVisitor<T>
    {
        public abstract bool EnterVisit(T visitee);

        public abstract void LeaveVisit(T visitee);
    }

    internal class OperationTreeVisitor<T> : TreeVisitor<T>
    {
        private Action<T> operation;

        public OperationTreeVisitor(Action<T> operation)
        {
            this.operation = operation;
        }

        public override bool EnterVisit(T visitee)
        {
            this.operation(visitee);
            // Returning true makes Accept descend into the children, so the action runs over the
            // whole tree in pre-order.
            return true;
        }

        public override void LeaveVisit(T visitee)
        {
        }
    }
}
