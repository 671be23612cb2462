using System;
using System.Windows.Forms;

namespace IxvoTran.Diagramming.WinForms
{
	/// <summary>
	/// Provides data for the DiagramView.CopyHostedControl event, raised when a
	/// <see cref="ControlNode"/> is cloned.
	/// </summary>
	public class CopyHostedControlEventArgs : EventArgs
	{
		internal CopyHostedControlEventArgs(ControlNode node, Control original, Control copy)
		{
			this.node = node;
			this.original = original;
			this.copy = copy;
		}

		/// <summary>
		/// Gets the node that hosts the copy.
		/// </summary>
		public ControlNode Node
		{
			get { return node; }
		}

		/// <summary>
		/// Gets the control that is copied.
		/// </summary>
		public Control Original
		{
			get { return original; }
		}

		/// <summary>
		/// Gets the new control; copy the properties you need to it.
		/// </summary>
		public Control Copy
		{
			get { return copy; }
		}

		private ControlNode node;
		private Control original;
		private Control copy;
	}
}
