/*
 * Keeps a linear command history in which current points at the last applied command, or -1 when
 * there is none. Execute runs a command and records it, or adds it to the open composite. Nested
 * BeginComposite calls share one CompositeCommand, and only the matching outermost EndComposite
 * records or cancels it. Undo and Redo move current one step, then call the workbook's XP or LP
 * with the command, followed by NP.
 */
using System;
using System.Collections.Generic;
using IxvoTran.Spreadsheet.Wpf;

namespace A
{
    internal class UndoManager
    {
        private Workbook workbook;
        private List<Command> history = new List<Command>();
        private CompositeCommand composite;
        private int compositeDepth = 0;
        private int current = -1;

        public UndoManager(Workbook workbook)
        {
            this.workbook = workbook;
        }

        public void Execute(Command command)
        {
            // A command whose Execute returns false is neither recorded nor added to the
            // composite.
            if (!command.Execute())
                return;

            if (composite != null)
                composite.Commands.Add(command);
            else
                Record(command);
        }

        private void Record(Command command)
        {
            // Commands without effect are dropped before the redo tail is cut, so redo stays
            // available.
            if (!command.HasEffect)
                return;

            // Recording after undos discards the undone commands. Example: 5 entries with current
            // 2 removes entries 3 and 4, and the new command becomes entry 3.
            if (current < history.Count - 1)
                history.RemoveRange(current + 1, history.Count - current - 1);

            history.Add(command);
            current++;
            this.workbook.NP();
        }

        public CompositeCommand BeginComposite()
        {
            if (composite == null)
            {
                composite = new CompositeCommand(this.workbook);
            }

            compositeDepth++;
            return composite;
        }

        public void EndComposite()
        {
            EndComposite(true);
        }

        public void EndComposite(bool commit)
        {
            // An EndComposite without a matching BeginComposite throws.
            if (compositeDepth == 0)
                throw new InvalidOperationException(LKR.U(36688));

            compositeDepth--;
            if (compositeDepth == 0)
            {
                if (commit)
                {
                    Record(composite);
                    composite.Executed = true;
                }
                else
                    composite.Cancel();
                composite = null;
            }
        }

        public void Undo()
        {
            if (CanUndo)
            {
                var command = history[current];
                command.Undo();
                current--;

                workbook.XP(command);
                workbook.NP();
            }
        }

        public void Redo()
        {
            if (CanRedo)
            {
                current++;
                var command = history[current];
                command.Redo();

                workbook.LP(command);
                workbook.NP();
            }
        }

        internal bool CanUndo
        {
            get { return current >= 0; }
        }

        internal bool CanRedo
        {
            get { return current < history.Count - 1; }
        }
    }
}
