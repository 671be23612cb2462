/*
 * Adapts a delegate to the visitor shape: each constructor stores one operation, and Accept
 * applies it to an item, passing the stored InteractionState to the interaction variant.
 */
namespace IxvoTran.Diagramming.Silverlight
{
	internal abstract class ItemVisitor
	{		
		public abstract void Accept(DiagramItem item);
	}

	internal class MethodCallVisitor : ItemVisitor
	{
		private VisitOperation operation;

		public MethodCallVisitor(VisitOperation opr)
		{
			operation = opr;
		}

		public MethodCallVisitor(VisitOperationIntr opr, InteractionState ist)
		{
			operationIntr = opr;
			this.ist = ist;
		}

		VisitOperationIntr operationIntr;
		InteractionState ist;

		public override void Accept(DiagramItem item)
		{
			if(operation != null) operation(item);
			if (operationIntr != null) operationIntr(item, ist);
		}
	}	
}
