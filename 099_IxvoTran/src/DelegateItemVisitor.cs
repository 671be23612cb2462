/*
 * Wraps a delegate as a visitor, forwarding each visited item to the delegate the constructor
 * chose, plus the stored state for the interaction form.
 */
using IxvoTran.Diagramming;

/// <exclude/>
internal class DelegateItemVisitor : DiagramItemVisitor
{
	public DelegateItemVisitor(ItemAction2 action)
	{
		m_Action = action;
		m_ItemAction = null;
		m_State = null;
	}

	public DelegateItemVisitor(ItemInteractionAction action, InteractionState state)
	{
		m_Action = null;
		m_ItemAction = action;
		m_State = state;
	}

	public override void Visit(DiagramItem item)
	{
		// Each constructor nulls the other delegate, so at most one of the two calls runs per
		// item.
		if (m_Action != null)
			m_Action(item);

		if (m_ItemAction != null)
			m_ItemAction(item, m_State);
	}

	private ItemAction2 m_Action;
	private ItemInteractionAction m_ItemAction;
	private InteractionState m_State;
}
