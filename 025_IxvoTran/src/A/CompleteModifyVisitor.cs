/*
 * Calls CompleteModify on each visited item, passing false and the one InteractionState given at
 * construction.
 */
using IxvoTran.Diagramming.Wpf;

namespace A
{
    internal class CompleteModifyVisitor : ItemVisitor
    {
        private InteractionState state;
        public CompleteModifyVisitor(InteractionState state)
        {
            this.state = state;
        }

        public override void Visit(DiagramItem item)
        {
            item.CompleteModify(false, state);
        }
    }
}
