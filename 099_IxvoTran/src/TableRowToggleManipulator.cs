/*
 * Flips one table row between expanded and collapsed on click and reports the change; it draws
 * nothing and adds nothing to the repaint area.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using IxvoTran.Drawing;
using IxvoTran.Diagramming;
using IxvoTran.Diagramming.Manipulators;
using IxvoTran.Diagramming.Layout;

internal class TableRowToggleManipulator : Manipulator
{
    private int rowIndex;

    public TableRowToggleManipulator(DiagramItem item, int index) : base(item)
    { rowIndex = index; }

    public override void Draw(IxvoTran.Drawing.IGraphics g)
    {
    }

    public override void AddToRepaintRect(ref RectangleF rect)
    {
    }

    public override void OnClick(PointF location)
    {
        // The cast throws if the item is not a TableNode.
        TableNode tableNode = (TableNode)Item;
        TableNode.Row row = tableNode.Rows[rowIndex];

        // expand or collapse the row
        row.Expanded = !row.Expanded;

        // The event is raised after the toggle, so it reports the row's new state, and only when
        // the table belongs to a diagram.
        if (tableNode.Parent != null)
            tableNode.Parent.RaiseTableSectionToggled(tableNode, rowIndex, row.Expanded);
    }

    public override bool HitTest(PointF location)
    {
        return false;
    }

    public override bool SupportClipping()
    {
        return false;
    }
}
