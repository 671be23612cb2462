/*
 * Makes a structural change to a table node undoable by capturing the table into TableNodeState
 * snapshots through hba and restoring them through hbb. CaptureInitialState must run before the
 * change and Execute after it, since each captures the table as it stands at that moment.
 */
namespace IxvoTran.Diagramming.Commands
{
	/// <summary>
	/// Represents a command for modifying the structure of a table node.
	/// </summary>
	public class RedimTableCmd : Command
	{
		public RedimTableCmd(TableNode tableNode, string title)
			: base(title)
		{
			this.tableNode = tableNode;
		}


		internal void CaptureInitialState()
		{
			initialState = new TableNodeState();
			tableNode.hba(initialState);
		}


		protected internal override void Execute(bool undoEnabled)
		{
			finalState = new TableNodeState();
			tableNode.hba(finalState);
			
			foreach (Command subCmd in SubCommands)
			{
				// RemoveItemCmd sub-commands are not executed here; Redo replays them separately.
				if (!(subCmd is RemoveItemCmd))
					subCmd.Execute(undoEnabled);
			}
		}


		protected internal override void Undo()
		{
			tableNode.hbb(initialState);
			tableNode.hby();
			
			// Sub-commands are undone last to first, after the initial snapshot has been restored.
			for (int i = SubCommands.Count-1; i>=0; i--)
				SubCommands[i].Undo();
			
			Context.Document.RaiseActionUndone(this);
		}


		protected internal override void Redo()
		{
			// Removals are redone before the final snapshot is restored, and all other
			// sub-commands are redone after it.
			foreach (Command subCmd in SubCommands)
			{
				if (subCmd is RemoveItemCmd)
				{
					subCmd.Redo();
				}
			}
			tableNode.hbb(finalState);
			tableNode.hby();
			
			foreach (Command subCmd in SubCommands)
			{
				if (!(subCmd is RemoveItemCmd))
				{
					subCmd.Redo();
				}
			}
			Context.Document.RaiseActionRedone(this);
		}
		
		internal override DiagramItem __n061561183fa6cbfe57e03444()
		{
			return tableNode;
		}
		
		/// <summary>
		/// Gets the table node that has been modified.
		/// </summary>
		public TableNode TableNode
		{
			get 
			{ 
				return tableNode; 
			}
		}

		TableNode tableNode;
		TableNodeState initialState;
		TableNodeState finalState;
	}
}
