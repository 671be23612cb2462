using System;
using IxvoTran.Diagramming;
using IxvoTran.Diagramming.Commands;
using IxvoTran.Diagramming.Manipulators;
using System.Drawing;
using IxvoTran.Drawing;
using System.ComponentModel;
#if MAUI
using CursorHint = IxvoTran.Diagramming.CursorHint;
#endif

/// <summary>
/// Lets the user resize a table column by dragging it with the mouse.
/// </summary>
[ToolboxItem(false)]
sealed class ColumnResizeManipulator : Manipulator
{
    int index;
    TableNode table;
    TableNode.Column column;
    float prevWidth;
    float mousePos, lastMousePos;
    bool mouseDown;
    bool moved;
    bool autowidth;

    ResizeTableColumnCmd cmd;

    /// <summary>
    /// The width and style are captured at creation, so Cancel restores the column as it was when
    /// this manipulator was made.
    /// </summary>
    public ColumnResizeManipulator(TableNode owner, int columnIndex)
        : base(owner)
    {
        table = owner;
        index = columnIndex;
        column = owner.Columns[columnIndex];
        prevWidth = column.Width;
        autowidth = column.ColumnStyle == ColumnStyle.AutoWidth;
    }

    public override void OnClick(PointF point)
    {
    }

    public override bool HitTest(PointF point)
    {
        return false;
    }

    public override void Draw(IGraphics graphics)
    {
    }

    public override void AddToRepaintRect(ref RectangleF rect)
    {
    }

    public override bool NeedsMouseMessages(PointF point)
    {
        return true;
    }

    public override CursorHint SetMouseCursor(PointF point)
    {
        float angle = table.GetRotationAngle();
        if (angle != 0.0f)
        {
            // The cursor follows the rotated column edge in 45-degree steps; angles at or above
            // 135 use the horizontal cursor.
            if (angle >= -180 && angle < -135)
                return CursorHint.DiagonalResize;
            else if (angle >= -135 && angle < -90)
                return CursorHint.VerticalResize;
            else if (angle >= -90 && angle < -45)
                return CursorHint.CounterDiagonalResize;
            else if (angle >= -45 && angle < 0)
                return CursorHint.HorizontalResize;
            else if (angle >= 0 && angle < 45)
                return CursorHint.DiagonalResize;
            else if (angle >= 45 && angle < 90)
                return CursorHint.VerticalResize;
            else if (angle >= 90 && angle < 135)
                return CursorHint.CounterDiagonalResize;
            return CursorHint.HorizontalResize;
        }
        return CursorHint.HorizontalResize;
    }

    public override bool SupportClipping()
    {
        return false;
    }

    public override void OnMouseDown(PointF point)
    {
        base.OnMouseDown(point);

        // Positions are kept in the table's own unrotated coordinates, so only X matters for the
        // width.
        PointF mouse = table.TransformPointToModel(point);
        mouseDown = true;
        mousePos = lastMousePos = mouse.X;
    }

    public override void OnMouseMove(PointF point)
    {
        base.OnMouseMove(point);

        if (!mouseDown)
            return;

        PointF mouse = table.TransformPointToModel(point);
        lastMousePos = mouse.X;
        if (!moved)
        {
            float d = Constants.GetMillimeter(table.MeasureUnit);
            // Dragging starts only after moving at least one millimetre, so a plain click neither
            // changes the width nor records an undo step.
            if (Math.Abs(lastMousePos - mousePos) >= d)
            {
                moved = true;
                // The command is created before the first width change, so it can record the width
                // before the drag.
                cmd = new ResizeTableColumnCmd(table, column);
            }
        }

        if (moved)
        {
            // An auto-width column becomes fixed while dragged, or its width would not hold.
            if (column.ColumnStyle == ColumnStyle.AutoWidth)
                column.ColumnStyle = ColumnStyle.FixedWidth;

            float old = column.Width;
            // Width never goes below one millimetre.
            column.Width = Math.Max(Constants.GetMillimeter(table.Parent.MeasureUnit), column.Width + (lastMousePos - mousePos));

            bool cancel;
            // If the handler rejects the resize, the old width comes back. A cancel also restores
            // the width from before the drag.
            if (!table.Parent.OnTableNodeResizeColumn(
                table,
                index,
                point,
                MouseButton.None,
                out cancel))
                column.Width = old;

            if (cancel)
                Cancel();

            // The drag origin moves only when the width really changed. So movement lost to the
            // minimum clamp or a rejection adds up until a later resize takes effect.
            if (old != column.Width)
                mousePos = lastMousePos;
        }
    }

    public override void OnMouseUp(PointF point)
    {
        base.OnMouseUp(point);

        if (moved)
        {
            // Undo records only drags that went past the threshold. After Cancel, moved is false,
            // so nothing is recorded.
            table.Parent.UndoManager.AddCommand(cmd);
            table.Parent.OnTableNodeResizedColumn(
                table,
                index,
                point,
                MouseButton.None);
        }

        mouseDown = false;
        moved = false;
    }

    public override void Cancel()
    {
        base.Cancel();
        // Before any movement there is nothing to undo, so Cancel changes nothing.
        if (moved)
        {
            mouseDown = false;
            moved = false;

            column.Width = prevWidth;
            if (autowidth)
                column.ColumnStyle = ColumnStyle.AutoWidth;

            cmd = null;
        }
    }
}
