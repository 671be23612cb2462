using System;
using System.Windows.Forms;

namespace IxvoTran.Diagramming.WinForms
{
	// Joined from 099_IxvoTran/src/IxvoTran/Diagramming/InPlaceEditEventArgs.cs (UWP copy, which
	// carries a XAML TextBox): here the editor is any WinForms control, and a handler of
	// DiagramView.CreateEditControl may set its own.
	/// <summary>
	/// Provides data about events related to the in-place editor of a diagram view.
	/// </summary>
	public class InPlaceEditEventArgs : EventArgs
	{
		/// <summary>
		/// Both values are kept as given; neither is checked for null.
		/// </summary>
		internal InPlaceEditEventArgs(InplaceEditable item, Control editControl)
		{
			this.item = item;
			this.editControl = editControl;
		}

		/// <summary>
		/// Gets the item being edited.
		/// </summary>
		public InplaceEditable Item
		{
			get { return item; }
		}

		/// <summary>
		/// Gets the node being edited, or <b>null</b> if that is not a node.
		/// </summary>
		public DiagramNode Node
		{
			get { return item as DiagramNode; }
		}

		/// <summary>
		/// Gets or sets the control used to edit the text; a handler of CreateEditControl may
		/// set its own.
		/// </summary>
		public Control EditControl
		{
			get { return editControl; }
			set { editControl = value; }
		}

		private InplaceEditable item;
		private Control editControl;
	}
}
