namespace IxvoTran.Diagramming
{
    /// <summary>
    /// Command for removing a DiagramItem.
    /// </summary>
    public class RemoveItemCommand : Command
    {
        /// <summary>
        /// Creates a new instance of the RemoveItemCommand class.
        /// </summary>
        /// <param name="diagram">Owner diagram.</param>
        ///<param name="item">DiagramItem to be removed..</param>
        public RemoveItemCommand(Diagram diagram, DiagramItem item) : base(diagram) 
        {
            this.item = item;
        }

        /// <inheritdoc />
        public override void Execute()
        {
            // The first removal passes true and redo passes false; undo puts the same item
            // instance back.
            Diagram.RemoveItem(item, true);
        }
        
        /// <inheritdoc />
        public override void Undo() 
        {
            Diagram.AddItemInternal(item);
        }
        
        /// <inheritdoc />
        public override void Redo() 
        {
            Diagram.RemoveItem(item, false);
        }

        DiagramItem item;
    }
}
