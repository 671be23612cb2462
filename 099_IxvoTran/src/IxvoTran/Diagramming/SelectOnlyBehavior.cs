using System;
using Windows.Foundation;
using Windows.UI.Core;
using Point = Microsoft.Maui.Graphics.PointF;

namespace IxvoTran.Diagramming
{
    /// <summary>
    /// Provides diagram manipulation behavior that allows
    /// diagram item selection only.
    /// </summary>
    public class SelectOnlyBehavior : BehaviorBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SelectOnlyBehavior"/> class.
        /// </summary>
        /// <param name="diagram">A Diagram associated with the behavior.</param>
        public SelectOnlyBehavior(Diagram diagram)
            : base(diagram)
        {
        }

        /// <summary>
        /// Starts an interaction on item selection.
        /// </summary>
        /// <param name="point">The mouse pointer position.</param>
        /// <returns>An InteractionState object that stores information
        /// about the current interaction.</returns>
        protected internal override InteractionState StartInteraction(Point point)
        {
            // Selection is passed as the interaction target with Action.Create, so every drag here
            // starts a selection action rather than moving or resizing an item.
            return new InteractionState(
                Diagram.Selection, Action.Create, null, point);
        }

        /// <summary>
        /// Starts an interaction on item creation. This is not
        /// allowed in this mode and the method does nothing.
        /// </summary>
        /// <param name="point">The mouse pointer position.</param>
        /// <returns>An InteractionState object that stores information
        /// about the current interaction.</returns>
        public override InteractionState StartDraw(Point point)
        {
            // Returning null means no interaction state exists, so no item drawing can begin in
            // this behavior.
            return null;
        }

        /// <summary>
        /// Returns an appropriate mouse cursor for the specified point
        /// in this selection-only behavior.
        /// </summary>
        /// <param name="point">The mouse pointer position.</param>
        /// <param name="startInteraction">A boolean variable that will
        /// hold the information about a possible interaction
        /// associated with the mouse cursor.</param>
        /// <returns>A Cursor object representing the requested mouse cursor.</returns>
        public override CoreCursor SetMouseCursor(
            Point point, out bool startInteraction)
        {
            // The arrow cursor is returned for every point and no interaction is ever flagged, so
            // hovering never hints at a resize or move.
            startInteraction = false;
            return CursorHint.Arrow;
        }
    }
}
