namespace IxvoTran.Diagramming.Commands
{
    /// <summary>
    /// Represents an undoable change to a DiagramItem instance.
    /// </summary>
    public class ChangeItemCmd : Command
    {
        private DiagramItem item;
        private DiagramItemProperties props;
        private DiagramItemProperties newProps;

        /// <summary>
        /// Initializes a new instance of the ChangeItemCmd class.
        /// </summary>
        /// <param name="item">The item that was changed.</param>
        /// <param name="title">The title of the command.</param>
        public ChangeItemCmd(DiagramItem item, string title)
            : base(title)
        {
            // The properties are captured when the command is built, so build it before changing
            // the item; it is also registered with the undo manager then.
            this.item = item;
            props = item.CreateProperties();
            item.SaveProperties(props);
            if (item.Parent != null)
                item.Parent.UndoManager.hmr(item, this);
        }

        /// <summary>
        /// Executes the command and saves it in the undo/redo history.
        /// </summary>
        /// <remarks>
        /// Use this method when changing the item with no preceding changes outside the diagram.
        /// </remarks>
        public void Execute()
        {
            if (item.Parent != null)
                item.Parent.UndoManager.hmk(this);
        }

        internal protected override void Execute(bool undoEnabled)
        {
            foreach (Command cmd in SubCommands)
                cmd.Execute(undoEnabled);

            // The new state is captured after the subcommands run, so Redo restores their effects
            // together with the item's own.
            newProps = item.CreateProperties();
            item.SaveProperties(newProps);
        }

        internal protected override void Undo()
        {
            // Subcommands are undone in reverse order, then the item's original properties are
            // restored last.
            for (int i = SubCommands.Count - 1; i >= 0; i--)
                SubCommands[i].Undo();

            item.RestoreProperties(props);
            if (item.Parent != null)
                item.Parent.RaiseActionUndone(this);
        }

        internal protected override void Redo()
        {
            // The order is the reverse of Undo: item properties first, then subcommands forward.
            item.RestoreProperties(newProps);

            foreach (Command cmd in SubCommands)
                cmd.Redo();
            if (item.Parent != null)
                item.Parent.RaiseActionRedone(this);
        }

        internal override void __ncddd8936d481b7f8c57809be()
        {
            base.__ncddd8936d481b7f8c57809be();
            props.FreeResources();
        }

        internal override void __n12abb66b3a1aaaec8ff14193()
        {
            base.__n12abb66b3a1aaaec8ff14193();
            newProps.FreeResources();
        }

        /// <summary>
        /// Gets the item that was changed.
        /// </summary>
        public DiagramItem Item
        {
            get { return item; }
        }
    }
}
