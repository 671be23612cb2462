using System;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Documents;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Provides data about events related to the in-place editor in TreeViewNode or TableNode.
	/// </summary>
	public class InPlaceEditEventArgs : EventArgs
	{
		/// <summary>
		/// Text box used in the table node or tree node.
		/// </summary>
		private TextBox textBox;
		/// <summary>
		/// The item being edited.
		/// </summary>
		private InplaceEditable item;

		/// <summary>
		/// Both values are kept as given; neither is checked for null.
		/// </summary>
		internal InPlaceEditEventArgs (InplaceEditable item, TextBox textBox)
		{
			this.item = item;
			this.textBox = textBox;
		}

		/// <summary>
		/// Provides direct access to the underlying text box control so that the editing 
		/// behavior can be fine-tuned if needed.
		/// </summary>
		public TextBox TextBox
		{
			get
			{
				return textBox;
			}
		}

		/// <summary>
		/// Gets the item being edited.
		/// </summary>
		public InplaceEditable Item
		{
			get
			{
				return item;
			}
		}

		/// <summary>
		/// Gets the node being edited, or <b>null</b> if that is a link.
		/// </summary>
		public DiagramNode Node
		{
			get
			{
				// Null also for any editable item that is not a node, not only links.
				if (item is DiagramNode)
					return item as DiagramNode;

				return null;
			}
		}
	}
}
