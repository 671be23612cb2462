/*
 * Records a paged container's page list before and after a change so it can be undone and redone.
 * The constructor takes the "before" copy, Execute takes the "after" copy once the caller has
 * changed the pages, and Undo and Redo put the matching copy back before walking the subcommands,
 * then raise the document's undone or redone event.
 */
using System.Collections.Generic;
using IxvoTran.Diagramming;
using IxvoTran.Diagramming.Layout;

namespace IxvoTran.Diagramming.Commands
{
    /// <summary>
    /// Represents an undoable change to the Pages collection.
    /// </summary>
    public class ContainerPagesCmd : Command
    {
        private PagedContainerNode node;
        private List<ContainerPage> oldPages;
        private List<ContainerPage> newPages;

        /// <summary>
        /// Initializes a new instance of the ContainerPagesCmd class.
        /// </summary>
        /// <param name="container">The container node whose pages will change.</param>
        public ContainerPagesCmd(PagedContainerNode container)
            : base(StringDecoder.Lookup(10800))
        {
            node = container;
            // A new list is copied here, so later edits to the node's Pages do not alter this
            // snapshot.
            oldPages = new List<ContainerPage>(container.Pages);
        }

        internal protected override void Execute(bool undoEnabled)
        {
            newPages = new List<ContainerPage>(node.Pages);

            foreach (Command cmd in SubCommands)
                cmd.Execute(undoEnabled);
        }

        internal protected override void Undo()
        {
            // A fresh copy is assigned each time, so the stored snapshot is not shared with the
            // node and stays usable for repeated undo and redo.
            node.Pages = new List<ContainerPage>(oldPages);

            for (int i = SubCommands.Count - 1; i >= 0; i--)
                SubCommands[i].Undo();

            Context.Document.RaiseActionUndone(this);
        }

        internal protected override void Redo()
        {
            node.Pages = new List<ContainerPage>(newPages);

            foreach (Command cmd in SubCommands)
                cmd.Redo();

            Context.Document.RaiseActionRedone(this);
        }
    }
}
