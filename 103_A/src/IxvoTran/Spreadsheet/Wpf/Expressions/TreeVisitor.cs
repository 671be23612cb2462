/*
 * Supplies an abstract visitor, and a visitor that runs one action on each node as it is entered
 * and always returns true. ParseTreeNode.Accept therefore carries it through the whole tree in
 * pre-order, null children included.
 */
using System;

namespace IxvoTran.Spreadsheet.Wpf.Expressions
{
	internal abstract class TreeVisitor<T> : ITreeVisitor<T>
	{
		public abstract bool EnterVisit(T visitee);

		public abstract void LeaveVisit(T visitee);
	}

	internal class OperationTreeVisitor<T> : TreeVisitor<T>
	{
		public OperationTreeVisitor(Action<T> operation)
		{
			this.operation = operation;
		}

		public override bool EnterVisit(T visitee)
		{
			operation(visitee);
			return true;
		}

		public override void LeaveVisit(T visitee)
		{
			// Post-order visiting not needed
		}

		private Action<T> operation;
	}
}
