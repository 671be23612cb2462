using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using IxvoTran.Diagramming.Wpf;

namespace IxvoTran.Diagramming.Wpf
{
    /// <summary>
    /// A command to undo/redo changes made to interactive elements in the designer.
    /// </summary>
    internal class ChangeCommand
        : ShapeDesignCommand
    {
        /// <summary>
        /// Collection of previous element states
        /// </summary>
        private Dictionary<InteractiveElement, object> states;

        /// <summary>
        /// Collections of new element states
        /// </summary>
        private Dictionary<InteractiveElement, object> newStates;

        /// <summary>
        /// A snapshot command. Register each element before it is modified, then call Execute after
        /// the change to record the new states.
        /// </summary>
        public ChangeCommand()
            : base(InternalUtils.EmptyPoint)
        {
            states = new Dictionary<InteractiveElement, object>();
            newStates = new Dictionary<InteractiveElement, object>();
        }

        public void RegisterElement(InteractiveElement element)
        {
            // The state is captured now, so registering after the element has changed would make
            // Undo restore the changed state.
            states.Add(element, element.SaveState());
        }

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="canvas">The canvas where the interaction being processed now takes place.</param>
        public override void Execute(ShapeDesignerCanvas canvas)
        {
            // Execute changes nothing, it only records the states after the change. Calling it
            // twice throws on duplicate keys.
            foreach (InteractiveElement element in states.Keys)
            {
                newStates.Add(element, element.SaveState());
            }
        }

        /// <summary>
        /// Undoes an executed command.
        /// </summary>
        /// <param name="canvas">The current canvas.</param>
        public override void Undo(ShapeDesignerCanvas canvas)
        {
            foreach (InteractiveElement element in states.Keys)
            {
                // Only registered elements are restored, so anything changed but not registered
                // stays as it is.
                element.LoadState(states[element]);
                element.InvalidateVisual();
            }

            canvas.Adorner.InvalidateVisual();
        }

        /// <summary>
        /// Redoes a previously undone command.
        /// </summary>
        /// <param name="canvas">The current canvas.</param>
        public override void Redo(ShapeDesignerCanvas canvas)
        {
            // Until Execute has run, newStates is empty and Redo does nothing.
            foreach (InteractiveElement element in newStates.Keys)
            {
                element.LoadState(newStates[element]);
                element.InvalidateVisual();
            }

            canvas.Adorner.InvalidateVisual();
        }

        /// <summary>
        /// Highlights the item being affected by the command.
        /// </summary>
        /// <param name="drawingContext">The context where to draw the highlight.</param>
        public override void DrawHighlight(DrawingContext drawingContext)
        {

        }
    }
}
