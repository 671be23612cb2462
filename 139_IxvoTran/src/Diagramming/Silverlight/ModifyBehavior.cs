using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Windows.Media.Animation;
using IxvoTran.Diagramming.Silverlight.UtilityInternal;
using IxvoTran.Geometry2D;
using System.Windows.Input;

namespace IxvoTran.Diagramming.Silverlight
{
	/// <summary>
	/// Defines the element-modifying interaction behavior of a diagram.
	/// </summary>
	/// <remarks>
	/// The default interaction behavior of diagrams is defined by this
	/// class. Under the current behavior, the user can create, modify,
	/// rotate, copy-paste, or delete items.
	/// The mouse input is handled via ModifyBehavior's OnLeftMouseDown, 
	/// OnMouseMove, and OnLeftMouseUp functions.
	/// </remarks>
	public class ModifyBehavior : BehaviorBase
	{
		protected internal ModifyBehavior(Diagram diagram) : base(diagram)
		{
		}

        /// <summary>
        /// Begins an item creation using the current interaction behavior.
        /// </summary>
        public override InteractionState StartDraw(Point point)
        {
            return new InteractionState((DiagramItem)Diagram.Selection, Action.Create, null, point);
        }

        /// <summary>
        /// startInteraction is false only when the point is over no handle. A selection handle
        /// takes priority and always shows Move.
        /// </summary>
        public override Cursor SetMouseCursor(Point point, out bool startInteraction)
        {
            int ht;
            bool active = false;
            bool autoh = false;

            startInteraction = true;
            if (Diagram.Selection.HitTestHandle(point, out ht))
            {
                CurrentCursor = CursorHint.Move;
            }
            else
            {
                if (Diagram.ActiveItem != null && Diagram.ActiveItem.HitTestHandle(point, out ht))
                {
                    active = true;
                    // Handles of the active item are tested before those of the auto-handles item.
                    return SetModfCursor(point, ht, active, autoh);
                }

                if (Diagram.AutoHandlesItem != null && Diagram.AutoHandlesItem.HitTestHandle(point, out ht))
                {
                    autoh = true;
                    return SetModfCursor(point, ht, active, autoh);
                }

                CurrentCursor = CursorHint.Pointer;
                startInteraction = false;
            }

            return CurrentCursor;
        }        
        
    }
}
