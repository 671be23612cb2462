using System;

namespace A
{
	/// <summary>
	/// Runs the action on entry to every node, including null entries, and always descends.
	/// </summary>
	internal class ActionVisitor<T> : VisitorBase<T>
	{
		private Action<T> action;

		public ActionVisitor(Action<T> action)
		{
			this.action = action;
		}

		public override bool I(T item)
		{
			action(item);
			return true;
		}

		public override void U(T item){}
	}
}
