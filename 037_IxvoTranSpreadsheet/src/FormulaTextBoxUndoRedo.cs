using System;
using System.Collections.Generic;

namespace IxvoTran.Spreadsheet
{
    partial class FormulaTextBox
    {
        /// <summary>
        /// One undoable edit. Location, OldLocation and Length are character offsets into the text,
        /// and OldText is the text that was replaced or deleted.
        /// </summary>
        private class TextHistory
        {
            public bool IsEmpty
            {
                get
                {
                    // An insert with no text or a delete with nothing removed would change
                    // nothing, so such entries are never pushed.
                    return Type == TextChangeType.Insert && string.IsNullOrEmpty(Text)
                           || Type == TextChangeType.Delete && string.IsNullOrEmpty(OldText);
                }
            }

            public TextChangeType Type { get; set; }

            /// <summary>
            /// Old starting location
            /// </summary>
            public int OldLocation { get; set; }

            /// <summary>
            /// New starting location
            /// </summary>
            public int Location { get; set; }

            /// <summary>
            /// Selection length
            /// </summary>
            public int Length { get; set; }

            public string OldText { get; set; }

            public string Text { get; set; }

            public enum TextChangeType
            {
                None,
                Insert,
                Delete
            }
        }

        /// <summary>
        /// Two stacks move entries between undo and redo; any new entry clears the redo stack.
        /// </summary>
        private class FormulaTextBoxUndoRedoStack<T> where T : class
        {
            private Stack<T> undoStack;

            private Stack<T> redoStack;

            /// <summary>
            /// Initializes a new instance of the <see cref="FormulaTextBoxUndoRedoStack{T}"/> class.
            /// </summary>
            public FormulaTextBoxUndoRedoStack()
            {
                undoStack = new Stack<T>();
                redoStack = new Stack<T>();
            }

            /// <summary>
            /// Removes all items from both the Undo and Redo stacks.
            /// </summary>
            public void Clear()
            {
                undoStack.Clear();
                redoStack.Clear();
            }

            /// <summary>
            /// Adds an item to the Undo stack. This also removes 
            /// all items from the Redo stack.
            /// </summary>
            /// <param name="item"></param>
            public void AddItem(T item)
            {
                // Pushing a new edit discards the redo history, because those entries no longer
                // apply to the changed text.
                undoStack.Push(item);
                redoStack.Clear();
            }

            /// <summary>
            /// Removes and returns the item on the top of the Undo stack, 
            /// while pushing that item onto the Redo stack.
            /// </summary>
            /// <returns></returns>
            public T Undo()
            {
                // Throws on an empty stack, so callers check CanUndo first.
                T item = undoStack.Pop();
                redoStack.Push(item);

                return item;
            }

            /// <summary>
            /// Removes and returns the item on the top of the Redo stack, 
            /// while pushing that item onto the Undo stack.
            /// </summary>
            /// <returns></returns>
            public T Redo()
            {
                // Throws on an empty stack, so callers check CanRedo first.
                T item = redoStack.Pop();
                undoStack.Push(item);

                return item;
            }

            /// <summary>
            /// Gets a value indicating whether there are items in the Undo stack.
            /// </summary>
            public bool CanUndo { get { return undoStack.Count > 0; } }

            /// <summary>
            /// Gets a value indicating whether there are items in the Redo stack.
            /// </summary>
            public bool CanRedo { get { return redoStack.Count > 0; } }
        }
    }
}
