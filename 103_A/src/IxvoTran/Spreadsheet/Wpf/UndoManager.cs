/*
 * Keeps a linear undo/redo history of commands for a workbook, with an index pointing at the last
 * applied entry. Executed commands go straight into history unless a composite is open. While one
 * is open, they are gathered into a single shared composite that enters history as one entry when
 * the outermost EndComposite closes it. Each history change notifies the workbook so it can
 * refresh its undo state.
 */
using IxvoTran.Spreadsheet.Wpf.Expressions;
using System;
using System.Collections.Generic;

namespace IxvoTran.Spreadsheet.Wpf
{
    internal class UndoManager
    {
        private Workbook documentModel;
        private CompositeCommand compositeCommand;
        private List<Command> commandHistory 
            = new List<Command>();
        /// <summary>
        /// Index of the most recently applied command; -1 means nothing can be undone, and entries
        /// after it are redoable.
        /// </summary>
        private int currentCommandIndex = -1;
        /// <summary>
        /// Nesting depth of StartComposite calls; the composite is only finished when this drops
        /// back to zero.
        /// </summary>
        private int compositeIndex = 0;

        public UndoManager(Workbook workbook)
        {
            this.documentModel = workbook;
        }

        /// <summary>
        /// A command whose Execute returns false is dropped entirely and never reaches history or
        /// the open composite.
        /// </summary>
        public void ExecuteCommand(Command command)
        {
            if (!command.Execute())
                return;
           
            if (compositeCommand == null)
            {
                AddCommandToHistory(command);
            }
            else
            {
                compositeCommand.Commands.Add(command);
            }         
        }

        private void AddCommandToHistory(Command command)
        {
            // Commands without effect are not recorded, so they cannot be undone and do not clear
            // the redo tail.
            if (!command.HasEffect)
                return;
            
            // Recording after an undo discards the redo tail: with 5 entries and index 2, entries
            // 3 and 4 are removed before the new one is added.
            if (currentCommandIndex < commandHistory.Count - 1)
            {
                commandHistory.RemoveRange(currentCommandIndex + 1, commandHistory.Count - currentCommandIndex - 1);
            }

            commandHistory.Add(command);
            currentCommandIndex++;
            documentModel.UpdateCanUndo();
        }

        public CompositeCommand StartComposite()
        {
            if (compositeCommand == null)
            {
                compositeCommand = new CompositeCommand(documentModel);
            }

            // Nested calls share the same composite and only raise the depth.
            compositeIndex++;

            return compositeCommand;
        }

        public void EndComposite()
        {
            EndComposite(true);
        }

        public void EndComposite(bool addToHistory)
        {
            if (compositeIndex == 0)
                throw new InvalidOperationException("EndComposite called without begin composite.");

            compositeIndex--;

            if (compositeIndex == 0)
            {
                // At the outermost level the composite is either recorded as one entry or
                // cancelled, and in both cases the slot is cleared for the next composite.
                if (addToHistory)
                {
                    AddCommandToHistory(compositeCommand);
                    compositeCommand.Executed = true;
                }
                else compositeCommand.Cancel();

                this.compositeCommand = null;
            }
        }

        /// <summary>
        /// Undo reverts the entry at the index and then steps back; Redo steps forward first and
        /// then reapplies that entry, so the two stay symmetric.
        /// </summary>
        public void Undo()
        {
            if (CanUndo)
            {
                var command = commandHistory[currentCommandIndex];
                command.Undo();
                currentCommandIndex--;
                documentModel.RaiseActionUndone(command);
                documentModel.UpdateCanUndo();
            }
        }

        public void Redo()
        {
            if (CanRedo)
            {
                currentCommandIndex++;
                var command = commandHistory[currentCommandIndex];
                command.Redo();
                documentModel.RaiseActionRedone(command);
                documentModel.UpdateCanUndo();
            }
        }

        internal bool InComposite => compositeIndex > 0;

        internal bool CanUndo
        {
            get
            {
                return currentCommandIndex >= 0;
            }
        }

        internal bool CanRedo
        {
            get
            {
                return currentCommandIndex < commandHistory.Count - 1;
            }
        }
    }
}
