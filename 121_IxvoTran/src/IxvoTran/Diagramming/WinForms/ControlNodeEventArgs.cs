using System;

namespace IxvoTran.Diagramming.WinForms
{
	// Joined from 139_IxvoTran/src/Diagramming/ControlNodeEventArgs.cs (Silverlight copy), without
	// its XML loading members, which no caller here reads.
	/// <summary>
	/// Provides data for events raised about a <see cref="ControlNode"/>.
	/// </summary>
	public class ControlNodeEventArgs : EventArgs
	{
		internal ControlNodeEventArgs(ControlNode node)
		{
			this.node = node;
		}

		/// <summary>
		/// Gets the node.
		/// </summary>
		public ControlNode Node
		{
			get { return node; }
		}

		private ControlNode node;
	}
}
