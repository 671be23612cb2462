using System.Resources;
using 
    System.Windows;
using 
    System.Windows.Media;
using 
    System.Windows.Controls;
using 
    System.Windows.Ink;
using 
    System.Windows.Shapes;


namespace IxvoTran.Diagramming.Silverlight
{
	/// <summary>
	/// Represents a command that changes the state of a selected item.
	/// 
	/// You can use this command to change the shape of a node, to modify
	/// link's path, change TreeNode's collapsing state etc.
	/// 
	/// To record the state of the item before it's modified, construct a ChangeItemCommand
	/// before changing it.
	/// </summary>
	public class ChangeItemCommand : Command
	{
		DiagramItemState state;
        DiagramItem item;

		/// <summary>
		/// Initializes a new instance of the ChangeItemCommand class.
		/// </summary>
		/// <param name="diagram">The diagram containing the item.</param>
		/// <param name="item">The item to be represented by the command.</param>
		public ChangeItemCommand(Diagram diagram, DiagramItem item)
			: base(diagram)
		{
			// The state is captured at construction, so the command must be created before the
			// item is changed.
			this.state = item.SaveState();
            this.item = item;
		}

		/// <summary>
		/// Does nothing.
		/// </summary>
		public override void Execute()
		{
			// We expect that the item has been changed and 
			// we want only to enable the undo
		}
	
		/// <summary>
		/// Returns the state of the item to the state at the moment where command 
		/// was instantiated.
		/// </summary>
		public override void Undo()
		{
            this.ExchangeStates();
		}
		
		/// <summary>
		/// Reapplies the action after undo.
		/// </summary>
		public override void Redo()
		{
            this.ExchangeStates();
		}

        private void ExchangeStates()
        {
            // Undo and Redo both swap the saved state with the current one, so each call reverses
            // the previous one. Their calls must alternate, which UndoManager ensures.
            DiagramItemState tempState = item.SaveState();

            this.item.RestoreState(this.state);

            this.state = tempState;
        }
	}
}
