using System.Windows;
using System.Windows.Media;

namespace IxvoTran.Diagramming.Wpf
{
    /// <summary>
    /// Base for designer undo/redo commands. Execute runs once, and after that Undo and Redo
    /// alternate on the same instance.
    /// </summary>
    internal abstract class ShapeDesignCommand
    {
        /// <summary>
        /// Represents the point in the ShapeDesignerCanvas at which an interacting element was dropped.
        /// </summary>
        protected Point dropLocation;

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="canvas">The canvas where the interaction being processed now takes place.</param>
        public abstract void Execute(ShapeDesignerCanvas canvas);

        /// <summary>
        /// Highlights the item being affected by the command.
        /// </summary>
        /// <param name="drawingContext">The context where to draw the highlight.</param>
        public abstract void DrawHighlight(DrawingContext drawingContext);

        /// <summary>
        /// When implemented in derived classes, undoes an executed command.
        /// </summary>
        /// <param name="canvas">The current canvas.</param>
        public abstract void Undo(ShapeDesignerCanvas canvas);

        /// <summary>
        /// When implemented in derived classes, redoes a previously undone command.
        /// </summary>
        /// <param name="canvas">The current canvas.</param>
        public abstract void Redo(ShapeDesignerCanvas canvas);

        /// <summary>
        /// The drop point is fixed at construction. Commands not tied to a drop pass
        /// InternalUtils.EmptyPoint.
        /// </summary>
        protected ShapeDesignCommand(Point dropLocation)
        {
            this.dropLocation = dropLocation;
        }
    }
}
