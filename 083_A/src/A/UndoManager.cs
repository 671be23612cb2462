/*
 * Keeps a linear undo history, with currentIndex pointing at the last applied command. P runs a
 * command and records it only if Execute returns true. Between O and the matching IJ, recorded
 * commands are collected into one CompositeCommand, which is pushed as a single step when the
 * outermost IJ runs. JJ and FJ step currentIndex back or forward, undo or redo that one step, then
 * pass it to the schedule.
 */
using System.Collections.Generic;
using IxvoTran.Scheduling;

namespace A
{
    internal class UndoManager
    {
        private Schedule schedule;

        private List<Command> commands = new List<Command>();
        private int currentIndex = -1;

        private CompositeCommand compositeCommand;
        private int compositeDepth = 0;

        public UndoManager(Schedule schedule)
        {
            this.schedule = schedule;
        }

        public void P(Command command)
        {
            if (!command.Execute())
                return;

            if (compositeCommand == null)
                Push(command);
            else
                compositeCommand.Commands.Add(command);
        }

        /// <summary>
        /// Recording after an undo discards the redo tail. For example, with 5 commands and
        /// currentIndex 2, entries 3 and 4 are removed, and the new command goes in at index 3.
        /// </summary>
        private void Push(Command command)
        {
            if (currentIndex < commands.Count - 1)
                commands.RemoveRange(currentIndex + 1, commands.Count - currentIndex - 1);

            commands.Add(command); 
            currentIndex++;
        }

        /// <summary>
        /// Calls can nest. Only the first call creates the composite, and each call must be matched
        /// by an IJ.
        /// </summary>
        public CompositeCommand O()
        {
            if (compositeCommand == null)
                compositeCommand = new CompositeCommand(schedule);

            compositeDepth++;
            return compositeCommand;
        }
        
        public void IJ() 
        {
            IJ(true);
        }

        /// <summary>
        /// Passing false, or closing with no commands collected, drops the composite unrecorded.
        /// Its commands have already run either way.
        /// </summary>
        public void IJ(bool delta) 
        {
            compositeDepth--;

            if (compositeDepth == 0)
            {
                if (delta && compositeCommand.Commands.Count > 0)
                    Push(compositeCommand);
                compositeCommand = null;
            }        
        }
        
        public void JJ()
        {
            if (CanUndo)
            {
                Command cmd = commands[currentIndex];
                cmd.Undo();
                currentIndex--;

                schedule.XF(cmd);
            }
        }
        
        public void FJ()
        {
            if (CanRedo)
            {
                currentIndex++;
                Command cmd = commands[currentIndex];
                cmd.Redo();

                schedule.KF(cmd);
            }
        }

        internal bool CanUndo 
        { 
            get 
            {
                return 0 <= currentIndex; 
            }
        }
        
        internal bool CanRedo 
        { 
            get 
            {
                return currentIndex < commands.Count - 1;
            } 
        }
    }
}
