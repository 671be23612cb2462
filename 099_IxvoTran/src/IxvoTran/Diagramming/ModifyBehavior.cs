#nullable enable
using System;
using Windows.Foundation;
using Windows.UI.Core;
using Int32 = System.Int32;
using Point = Microsoft.Maui.Graphics.PointF;

namespace IxvoTran.Diagramming;

/// <summary>
/// A behavior that lets you modify shapes by adjustment handles.
/// </summary>
/// <remarks>This is the default behavior of the diagram.</remarks>
public class ModifyBehavior : BehaviorBase
{
#region BehaviorBase Implementation

    /// <summary>
    /// Initializes the specified diagram and creates a new instance of the <see cref="ModifyBehavior"></see> class.
    /// </summary>
    /// <param name="diagram"></param>
    protected internal ModifyBehavior(Diagram diagram)
        : base(diagram)
    {
        
    }

    /// <summary>Gets the interaction state that is created when the user begins creating a diagram item.</summary>
    /// <param name="point">Mouse coordinates in diagram space.</param>
    /// <returns>
    /// An InteractionState object that describes the state to assume at the beginning of interaction.
    /// </returns>
    public override InteractionState? StartDraw(Point point) =>
        new InteractionState(Diagram.Selection, Action.Create, null, point);

    /// <summary>
    /// Sets a cursor that matches the shape over which the mouse is hovering.
    /// </summary>
    /// <param name="point">Mouse coordinates in diagram space.</param>
    /// <param name="startInteraction"></param>
    /// <returns>A cursor value.</returns>
    /// <remarks>Returns <see cref="CursorHint.Move"/> if the mouse is not over an adjustment
    /// handle. Otherwise tests the item user handles and returns a suitable cursor.</remarks>
    public override CoreCursor SetMouseCursor(Point point, out Boolean startInteraction)
    {
        var handleIndex = 0;
        var overItemHandle = false;
        var overLinkHandle = false;
        // Stays true unless the mouse is over no handle at all.
        startInteraction = true;

        // determine if mouse is over an adjustment handle
        var adjustmentHandle = Diagram.Selection.AdjustmentHandleFromPoint(point);
        if (adjustmentHandle != null)
        {
            // Node handles 0 to 7 pick a resize-direction cursor. Any other index, and every
            // handle of a non-node item, shows the rotate cursor.
            if (adjustmentHandle.Item is DiagramNode && adjustmentHandle.Index < 8)
                cursor = ModfCursor(adjustmentHandle.Index);
            else
                cursor = CursorHint.Rotate;
        }
        // check if we're over guidepoint
        else if (Diagram.ActiveItem != null && Diagram.ActiveItem.HitTestHandle(point, ref handleIndex))
        {
            overItemHandle = true;
            // The two flags tell SetModfCursor whether the hit came from the item or from the
            // link.
            SetModfCursor(point, handleIndex, overItemHandle, overLinkHandle);
        }
        else if (Diagram.ActiveLink != null && Diagram.ActiveLink.HitTestHandle(point, ref handleIndex))
        {
            overLinkHandle = true;
            SetModfCursor(point, handleIndex, overItemHandle, overLinkHandle);
        }
        else
        {
            cursor = CursorHint.Move; // ok to move diagram item
            startInteraction = false;
        }

        return cursor;
    }
        
#endregion
}
