/*
 * Runs a caller-supplied delegate on each visited diagram item. The delegate takes either just the
 * item, or the item plus an InteractionState that is fixed at construction.
 */
using IxvoTran.Diagramming.Wpf;

namespace A
{
    internal class ActionVisitor : ItemVisitor
    {
        private KVQ itemAction;
        private CVQ stateAction;
        private InteractionState state;
        public ActionVisitor(KVQ action)
        {
            itemAction = action;
            stateAction = null;
            state = null;
        }

        public ActionVisitor(CVQ action1, InteractionState action2)
        {
            itemAction = null;
            stateAction = action1;
            state = action2;
        }

        /// <summary>
        /// Each constructor sets one delegate and leaves the other null, so Visit runs only the one
        /// that was supplied.
        /// </summary>
        public override void Visit(DiagramItem item)
        {
            if (itemAction != null)
                itemAction(item);
            if (stateAction != null)
                stateAction(item, state);
        }
    }
}
