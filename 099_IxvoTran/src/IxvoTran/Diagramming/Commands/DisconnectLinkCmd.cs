/*
 * Detaches one end of a diagram link by replacing its origin or destination connection with a
 * fixed connection point at the link's current start or end point, and makes that change undoable.
 * Execute and Redo apply the same replacement, then run sub-commands in order; Undo undoes
 * sub-commands last to first before restoring the saved connection.
 */
using IxvoTran.Diagramming;

namespace IxvoTran.Diagramming.Commands
{
	public class DisconnectLinkCmd : Command
	{
		public DisconnectLinkCmd(DiagramLink link, bool disconnectOrigin)
			: base(Command.BuiltInTitles.kuw)
		{
			this.link = link;
			this.disconnectOrigin = disconnectOrigin;
			
			// The current connection is saved at construction, before Execute replaces it, so that
			// Undo can reattach it.
			if (disconnectOrigin)
				oldConnection = link.OriginConnection;
			else
				oldConnection = link.DestinationConnection;
		}


		protected internal override void Execute(bool undoEnabled)
		{
			if (disconnectOrigin)
				link.ReplaceOriginConnection(new FixedConnectionPoint(link, false, link.StartPoint));
			else
				link.ReplaceDestinationConnection(new FixedConnectionPoint(link, true, link.EndPoint));

			foreach (Command subCmd in SubCommands)
				subCmd.Execute(undoEnabled);
		}
		
		protected internal override void Undo()
		{
			for (int i=SubCommands.Count-1; i>=0; i--)
				SubCommands[i].Undo();

			if (disconnectOrigin)
				link.ReplaceOriginConnection(oldConnection);
			else
				link.ReplaceDestinationConnection(oldConnection);

			// The parent is notified only after the old connection is back in place.
			link.Parent.RaiseActionUndone(this);
		}

		protected internal override void Redo()
		{
			if (disconnectOrigin)
				link.ReplaceOriginConnection(new FixedConnectionPoint(link, false, link.StartPoint));
			else
				link.ReplaceDestinationConnection(new FixedConnectionPoint(link, true, link.EndPoint));
			
			foreach (Command subCmd in SubCommands)
				subCmd.Redo();

			link.Parent.RaiseActionRedone(this);
		}

		/// <summary>
		/// Gets the affected diagram link.
		/// </summary>
		public DiagramLink Link
		{
			get 
			{ 
				return link; 
			}
		}

		DiagramLink link;
		bool disconnectOrigin;
		ConnectionPoint oldConnection;
	}
}
