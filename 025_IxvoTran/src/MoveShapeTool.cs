/*
 * Moves a whole shape by dragging: each Drag offsets every outline vertex by the pointer's
 * movement since the previous call.
 */
using System.Windows;
using System.Windows.Input;

internal class MoveShapeTool : HandleDragTool
{
	ShapeElement outline;
	Point previous;
	
	public MoveShapeTool(ShapeElement outline, int point)
		: base(outline, point, null)
	{
		this.outline = outline;
		// Each vertex is recorded in addition to the shape recorded by the base constructor.
		foreach (OutlineVertex target in outline.Outline)
			this.ChangeCommand.RecordUndoState(target);
	}

	public override void BeginDrag(Point position)
	{
		base.BeginDrag(position);
		this.previous = position;
	}

	public override void Drag(Point position)
	{
		// base.Drag also sets the shape's handle number point to the pointer before the vertices
		// move.
		base.Drag(position);
		// The offset is incremental: moving from (10,10) to (15,12) shifts every vertex by (5,2),
		// and previous then becomes (15,12) for the next step.
		var delta = position - this.previous;
		foreach (OutlineVertex target in this.outline.Outline)
		{
			target.ApplyOffset(delta);
			target.InvalidateVisual();
		}
		this.outline.InvalidateVisual();
		this.previous = position;
	}

	public override void EndDrag(Point position)
	{
		base.EndDrag(position);
	}

	internal override Cursor CursorFor(Point position)
	{
		return Cursors.SizeAll;
	}
}
