/*
 * Defines two per-node callbacks on top of TraverserCore, plus an adapter that runs one Action
 * delegate in PreOrderAction and always returns true there, while its PostOrderAction does
 * nothing.
 */
using System;

namespace IxvoTran.Spreadsheet.Wpf.ExpressionParser
{
    internal abstract class TraverseAction<V> : TraverserCore<V>
    {
        public abstract bool PreOrderAction(V node);

        public abstract void PostOrderAction(V node);

        protected TraverseAction() { }
    }

    internal class GenericTraverseAction<V> : TraverseAction<V>
    {
        private Action<V> action;

        public GenericTraverseAction(Action<V> action)
        {
            this.action = action;
        }

        public override bool PreOrderAction(V node)
        {
            this.action(node);
            return true;
        }

        public override void PostOrderAction(V node)
        {
        }
    }

}
