/*
 * Keeps a linear undo/redo list in which currentIndex marks the last applied command, or -1 when
 * there is none. ExecuteCommand records a command only when its Execute returns true. While a
 * composite is open, it adds the command to the shared CompositeCommand instead. StartComposite
 * and EndComposite nest through a depth counter and must be called in pairs. Only the outermost
 * EndComposite records the composite, and only if it holds commands. Undo and Redo step the index
 * and report to the schedule.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using IxvoTran.Scheduling;

namespace App.MultiCalendarCells {
    internal class CommandHistory {
        private Schedule schedule;
        private CompositeCommand compositeCommand;
        private int compositeDepth;
        private List<Command> commands = new List<Command>();
        private int currentIndex = -1;

        public CommandHistory(Schedule schedule) {
            this.schedule = schedule;
		}

		public void ExecuteCommand(Command command) {
			if (!command.Execute())
				return;

			if (compositeCommand == null)
                AddToHistory(command);
			else
				compositeCommand.Commands.Add(command);
		}

        /// <summary>
        /// A new entry first drops the redo tail. For example, with 5 commands and index 2, entries
        /// 3 and 4 are removed and the new command lands at 3.
        /// </summary>
        private void AddToHistory(Command command) {
            if (currentIndex < commands.Count - 1)
                commands.RemoveRange(
                    currentIndex + 1,
                    commands.Count - currentIndex - 1);

            commands.Add(command);
            currentIndex++;
        }

		public CompositeCommand StartComposite() {
            if (compositeCommand == null)
				compositeCommand = new CompositeCommand(schedule);

			compositeDepth++;

			return compositeCommand;
		}

		public void EndComposite() {
			EndComposite(true);
		}

		/// <summary>
		/// With addToHistory false, the collected commands are not undone; they are only left out
		/// of the history.
		/// </summary>
		public void EndComposite(bool addToHistory) {
			compositeDepth--;
			if (compositeDepth == 0) {
				if (addToHistory) {
					if (compositeCommand.Commands.Count > 0)
                        AddToHistory(compositeCommand);
				}
				compositeCommand = null;

			}
		}

		public void Undo() {
            if (CanUndo) {
                Command command = commands[currentIndex];
                command.Undo();
				// The index drops after the undo, so the next Redo increments back onto this same
				// command.
				currentIndex--;
                schedule.OnCommandUndone(command);
            }
		}

		public void Redo() {
            if (CanRedo) {
                currentIndex++;
                Command command = commands[currentIndex];
                command.Redo();
                schedule.OnCommandRedone(command);
			}
		}

        internal bool CanUndo {
            get { return currentIndex >= 0; }
        }

        internal bool CanRedo {
            get { return currentIndex < commands.Count - 1; }
        }
    }
}
