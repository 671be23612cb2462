using System;
using System.Windows;
using System.Windows.Controls;
using System.Linq.Expressions;
using System.Windows.Resources;

namespace IxvoTran.Diagramming.Silverlight
{
	/// <summary>
	/// Represents event arguments raised when on-node editing occurs.
	/// </summary>
	public class InPlaceEditEventArgs : EventArgs
	{
		private TextBox textBox;
		private InplaceEditable item;

		internal InPlaceEditEventArgs(InplaceEditable item, TextBox textBox)
		{
			this.item = item;
			this.textBox = textBox;
		}

		/// <summary>
		/// Gets the inplace text editor control.
		/// </summary>
		public TextBox TextBox
		{
			get
			{
				return this.textBox;
			}
		}

		/// <summary>
		/// Gets the item being inplace edited.
		/// </summary>
		public InplaceEditable Item
		{
			get
			{
				return this.item;
			}
		}

		/// <summary>
		/// Gets the node being inplace edited (obsolete).
		/// </summary>
		public DiagramNode Node
		{
			get
			{
				// Null when the edited item is not a node, such as a link or a cell.
				return this.item as DiagramNode;
			}
		}
	}
}
