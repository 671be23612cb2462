/*
 * Scales a shape about its center by dragging: the factor is the pointer's current distance from
 * the center divided by its distance at BeginDrag, applied to every outline vertex.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Utilities = IxvoTran.Utilities;

internal class ScaleShapeTool : HandleDragTool
{
	private ShapeElement outline;
	private Point center;

	public ScaleShapeTool(ShapeElement outline, int point)
		: base(outline, point, null)
	{
		this.outline = outline;
		// The center is fixed when the tool is created and does not move during the drag.
		this.center = outline.GetCenter();
		foreach (OutlineVertex target in outline.Outline)
			this.ChangeCommand.RecordUndoState(target);
	}

	private double sizeRatio;
	private double lastFactor = 1;

	public override void BeginDrag(Point position)
	{
		base.BeginDrag(position);
		this.sizeRatio = Utilities.Distance(position, this.center);
	}

	public override void Drag(Point position)
	{
		base.Drag(position);

		var current = Utilities.Distance(position, this.center);
		// Each step applies only the change since the last one, factor / lastFactor: with a start
		// distance of 50, dragging to 100 scales by 2, then back to 75 scales by 0.75, a net 1.5.
		var factor = current / this.sizeRatio;
		// A zero factor is skipped, which also keeps lastFactor from becoming zero for the next
		// division.
		if (factor == 0)
			return;
		foreach (OutlineVertex target in this.outline.Outline)
		{
			target.Scale((factor / this.lastFactor), this.center);
			target.InvalidateVisual();
		}
		this.outline.InvalidateVisual();

		this.lastFactor = factor;
	}

	public override void EndDrag(Point position)
	{
		base.EndDrag(position);
	}

	internal override Cursor CursorFor(Point position)
	{
		// Shows a horizontal resize cursor when the pointer is farther from the center across than
		// up or down, and a vertical one otherwise.
		var dx = Math.Abs(this.center.X - position.X);
		var dy = Math.Abs(this.center.Y - position.Y);
		if (dx > dy)
			return Cursors.SizeWE;
		else
			return Cursors.SizeNS;
	}
}
