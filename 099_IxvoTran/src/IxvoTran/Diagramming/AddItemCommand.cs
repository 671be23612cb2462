namespace IxvoTran.Diagramming
{
/// <summary>
/// Undo/redo command for adding items to diagram.
/// </summary>
public class AddItemCommand : Command
{
	/// <summary>
	/// The same instance is added, removed and added again, so it must outlive an undo.
	/// </summary>
	DiagramItem item;

	/// <summary>
	/// Creates a new AddItemCommand instance.
	/// </summary>
	public AddItemCommand( Diagram diagram, DiagramItem item ) : base( diagram )
	{
		this.item = item;
	}

	/// <summary>
	/// Overrides Command::Execute.
	/// </summary>
	public override void Execute()
	{
		Diagram.AddItem( item );
	}

	/// <summary>
	/// Overrides Command::Undo.
	/// </summary>
	public override void Undo()
	{
		Diagram.InternalRemove( item, false );
	}

	/// <summary>
	/// Overrides Command::Redo.
	/// </summary>
	public override void Redo()
	{
		// Redo repeats Execute exactly.
		Diagram.AddItem( item );
	}
}

} // IxvoTran.Diagramming
