/*
 * Drags two linked handles together: the base tool moves handle point on the element and repaints
 * the thumb, and this tool also moves handle linePoint on line to the same position.
 */
using System.Windows;

internal class SinglePointDragTool : HandleDragTool
{
	private OutlineVertex line;
	private int linePoint;

	public SinglePointDragTool(
		OutlineVertex element, int point,
		OutlineVertex line, int linePoint,
		ShapeElement thumb)
		: base(element, point, thumb)
	{
		this.line = line;
		this.linePoint = linePoint;
		// The second vertex's state before the drag is recorded alongside the element's.
		this.ChangeCommand.RecordUndoState(line);
	}

	public override void BeginDrag(System.Windows.Point position)
	{
		base.BeginDrag(position);
	}

	public override void Drag(System.Windows.Point position)
	{
		base.Drag(position);

		this.line.SetHandle(this.linePoint, position);
		this.line.InvalidateVisual();
	}

	public override void EndDrag(System.Windows.Point position)
	{
		base.EndDrag(position);
	}
}
