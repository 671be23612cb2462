/*
 * Reversible edits for the shape designer canvas, all built around the same three steps. Begin
 * makes the change and records what is needed to reverse it. Update returns the canvas to how it
 * was before Begin, and Finish reapplies the change from what Begin recorded. Update and Finish
 * read fields that Begin fills in, so Begin must run first. After each step the adorner is
 * invalidated. Outline edits also call NotifyPropertyChanged when the list they touched is not the
 * ShapeBuilder's current outline.
 */
using IxvoTran.Diagramming.Wpf;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

/// <summary>
/// Works for any change an InteractiveElement can capture with CloneCurrentState and restore with
/// ApplyState, because it snapshots whole element states rather than one specific operation.
/// </summary>
class ElementStateEdit : ShapeDesignerBase
{
	public ElementStateEdit()
		: base(InternalUtils.EmptyPoint)
	{
		this.changes = new Dictionary<InteractiveElement, object>();
		this.undoneChanges = new Dictionary<InteractiveElement, object>();
	}

	/// <summary>
	/// Call this before the element is modified, because this clone is the state Update restores.
	/// Recording the same element twice throws from Dictionary.Add.
	/// </summary>
	public void RecordUndoState(InteractiveElement ie)
	{
		changes.Add(ie, ie.CloneCurrentState());
	}

	public override void Begin(ShapeDesignerCanvas designer)
	{
		// Captures every recorded element's state after the change, which Finish reapplies.
		// Running Begin a second time would throw on the duplicate keys.
		foreach (var ie in changes.Keys)
		{
			undoneChanges.Add(ie, ie.CloneCurrentState());
		}
	}

	public override void Update(ShapeDesignerCanvas designer)
	{
		foreach (var ie in changes.Keys)
		{
			// Applies the snapshot taken before the change, then invalidates the element so it
			// repaints.
			ie.ApplyState(changes[ie]);
			ie.InvalidateVisual();
		}

		designer.Adorner.InvalidateVisual();
	}

	public override void Finish(ShapeDesignerCanvas designer)
	{
		foreach (var ie in undoneChanges.Keys)
		{
			ie.ApplyState(undoneChanges[ie]);
			ie.InvalidateVisual();
		}

		designer.Adorner.InvalidateVisual();
	}

	public override void Draw(DrawingContext drawingContext)
	{
	}

	Dictionary<InteractiveElement, object> changes;
	Dictionary<InteractiveElement, object> undoneChanges;
}

/// <summary>
/// Base for edits that start from a vertex used as a prototype. sourceElement can be null: the
/// ShapeCreateEdit constructors that take a DecorationPart pass null.
/// </summary>
abstract class HandleEdit : ShapeDesignerBase
{
	protected HandleEdit(OutlineVertex sourceElement, System.Windows.Point pos)
		: base(pos)
	{
		this.sourceElement = sourceElement;
	}

	public override void Draw(DrawingContext drawingContext) { }

	protected OutlineVertex sourceElement;
}

class HandleMoveEdit : HandleEdit
{
	public HandleMoveEdit(OutlineVertex sourceElement, System.Windows.Point pos, OutlineVertex oldPoint, int ptIndex, List<OutlineVertex> oldOutline)
		: base(sourceElement, pos)
	{
		this.oldPoint = oldPoint;
		this.ptIndex = ptIndex;
		this.oldOutline = oldOutline;
	}

	public override void Begin(ShapeDesignerCanvas designer)
	{
		newPoint = sourceElement.CreateInstance();

		// Indices wrap around the outline. With 4 vertices, ptIndex 0 gives prev 3 and next 1, and
		// ptIndex 3 gives prev 2 and next 0. The new vertex is fitted from the previous vertex's
		// bottom-right to the next vertex's top-left.
		int count = oldOutline.Count;
		int next = (ptIndex + 1) % count;
		int prev = (ptIndex > 0) ? ptIndex - 1 : count - 1;

		OutlineVertex nextShape = oldOutline[next];
		OutlineVertex prevShape = oldOutline[prev];
		newPoint.SetCorners(prevShape.GetBottomRight(), nextShape.GetTopLeft());
		designer.ReplacePointAt(ptIndex, newPoint, oldOutline);

		((UIElement)designer.Adorner).InvalidateVisual();

		if (designer.ShapeBuilder.Outline != oldOutline)
			designer.NotifyPropertyChanged();
	}

	public override void Update(ShapeDesignerCanvas designer)
	{
		// Update and Finish only swap oldPoint and newPoint at the same index. The neighbours are
		// never modified by this edit.
		designer.ReplacePointAt(ptIndex, oldPoint, oldOutline);
		designer.SelectedElement = null;
		((UIElement)designer.Adorner).InvalidateVisual();

		if (designer.ShapeBuilder.Outline != oldOutline)
			designer.NotifyPropertyChanged();
	}

	public override void Finish(ShapeDesignerCanvas designer)
	{
		designer.ReplacePointAt(ptIndex, newPoint, oldOutline);
		designer.SelectedElement = null;
		((UIElement)designer.Adorner).InvalidateVisual();

		if (designer.ShapeBuilder.Outline != oldOutline)
			designer.NotifyPropertyChanged();
	}

	public override void Draw(DrawingContext drawingContext)
	{
		// Highlights the original vertex in translucent red (alpha 100) with a pen four times its
		// outline scale.
		Pen pen = new Pen(
			 new SolidColorBrush(Color.FromArgb(100, 255, 0, 0)), // alpha, Red, Green, Blue
			 4 * oldPoint.GetOutlineScale()
			 );

		oldPoint.DrawOutline(drawingContext, pen);
	}

	private OutlineVertex oldPoint;
	private int ptIndex;
	private List<OutlineVertex> oldOutline;
	private OutlineVertex newPoint;
}

class HandleAddEdit : HandleEdit
{
	public HandleAddEdit(OutlineVertex sourceElement, System.Windows.Point pos, int ptIndex, List<OutlineVertex> oldOutline)
		: base(sourceElement, pos)
	{
		this.ptIndex = ptIndex;
		this.oldOutline = oldOutline;
	}

	public override void Begin(ShapeDesignerCanvas designer)
	{
		newShape = sourceElement.CreateInstance();
		// The insert happens first, so count already includes the new vertex and next (ptIndex +
		// 1) is the vertex that used to be at ptIndex. Example: with 5 vertices after inserting at
		// 4, next is 0 and prev is 3.
		designer.InsertPointAt(ptIndex, newShape, oldOutline);

		int count = oldOutline.Count;
		int next = (ptIndex + 1) % count;
		int prev = (ptIndex > 0) ? ptIndex - 1 : count - 1;

		// next pt
		OutlineVertex nextShape = oldOutline[next];
		// Each neighbour's state is cloned before it is scaled, so Update can restore it exactly.
		nextInfo = nextShape.CloneCurrentState();
		// Scales the next vertex by 2/3 with its bottom-right as the reference point. The previous
		// vertex below uses its top-left.
		nextShape.Scale(0.6666666666666666, nextShape.GetBottomRight());
		((UIElement)nextShape).InvalidateVisual();

		// prev pt
		OutlineVertex prevShape = oldOutline[prev];
		prevInfo = prevShape.CloneCurrentState();
		prevShape.Scale(0.6666666666666666, prevShape.GetTopLeft());
		((UIElement)prevShape).InvalidateVisual();

		// This must come after both Scale calls, because the new vertex spans the already scaled
		// neighbours' facing corners.
		newShape.SetCorners(prevShape.GetBottomRight(), nextShape.GetTopLeft());

		designer.Adorner.InvalidateVisual();

		if (designer.ShapeBuilder.Outline != oldOutline)
			designer.NotifyPropertyChanged();
	}

	public override void Update(ShapeDesignerCanvas designer)
	{
		// The indices are computed for the outline as it will be after the deletion. count is one
		// less, and next equals ptIndex because the following vertex shifts down into that slot.
		// Example: 5 vertices with ptIndex 2 give count 4, next 2 and prev 1. With ptIndex 4 they
		// give next 0 and prev 3, the same vertices Begin scaled.
		int count = oldOutline.Count - 1;
		int next = (ptIndex) % count;
		int prev = (ptIndex > 0) ? ptIndex - 1 : count - 1;

		// The arithmetic above relies on DeletePointAt removing the entry from oldOutline, so that
		// the indices refer to the shortened list.
		designer.DeletePointAt(ptIndex, oldOutline);

		// prev and next pts
		OutlineVertex nextShape = oldOutline[next];
		// Puts back the neighbours' snapshots taken in Begin, before scaling.
		nextShape.ApplyState(nextInfo);
		((UIElement)nextShape).InvalidateVisual();

		OutlineVertex prevShape = oldOutline[prev];
		prevShape.ApplyState(prevInfo);
		((UIElement)prevShape).InvalidateVisual();

		designer.SelectedElement = null;
		designer.Adorner.InvalidateVisual();

		if (designer.ShapeBuilder.Outline != oldOutline)
			designer.NotifyPropertyChanged();
	}

	public override void Finish(ShapeDesignerCanvas designer)
	{
		// Repeats Begin's insert and scaling on the restored neighbours instead of storing their
		// scaled state. newShape keeps the corners Begin gave it.
		designer.InsertPointAt(ptIndex, newShape, oldOutline);

		int count = oldOutline.Count;
		int next = (ptIndex + 1) % count;
		int prev = (ptIndex > 0) ? ptIndex - 1 : count - 1;

		OutlineVertex nextShape = oldOutline[next];
		nextShape.Scale(0.6666666666666666, nextShape.GetBottomRight());
		((UIElement)nextShape).InvalidateVisual();

		OutlineVertex prevShape = oldOutline[prev];
		prevShape.Scale(0.6666666666666666, prevShape.GetTopLeft());
		((UIElement)prevShape).InvalidateVisual();

		designer.SelectedElement = null;
		designer.Adorner.InvalidateVisual();

		if (designer.ShapeBuilder.Outline != oldOutline)
			designer.NotifyPropertyChanged();
	}

	public override void Draw(DrawingContext drawingContext)
	{
		Pen pen = new Pen(new SolidColorBrush(Color.FromArgb(100, 0, 255, 0)), 3);
		// Marks the insertion position with a translucent green circle of radius 5.
		drawingContext.DrawEllipse(null, pen, anchor, 5, 5);
	}

	private int ptIndex;
	private List<OutlineVertex> oldOutline;

	private OutlineVertex newShape;
	private object nextInfo;
	private object prevInfo;
}

/// <summary>
/// Replaces a whole outline, either the designer's current one or a target shape's. Both the
/// replaced and the new vertex arrays are kept so Update and Finish can swap them.
/// </summary>
class ShapeCreateEdit : HandleEdit
{
	public ShapeCreateEdit(OutlineVertex sourceElement, System.Windows.Point pos, ShapeGeometry geometry)
		: base(sourceElement, pos)
	{
		this.geometry = geometry;
	}

	public ShapeCreateEdit(DecorationPart part, System.Windows.Point pos, ShapeGeometry geometry)
		: base(null, pos)
	{
		this.part = part;
		this.geometry = geometry;
	}

	/// <summary>
	/// This overload leaves geometry null, so Draw takes the TargetShape branch.
	/// </summary>
	public ShapeCreateEdit(DecorationPart part, System.Windows.Point pos, ShapeElement targetShape)
		: base(null, pos)
	{
		this.part = part;
		this.TargetShape = targetShape;
	}

	public override void Begin(ShapeDesignerCanvas designer)
	{
		if (TargetShape != null)
		{
			// The bounds are read before ReplaceCurrentOutline, while the target still has its old
			// outline.
			Rect bounds = TargetShape.GetBounds();
			// The returned vertices are the ones that were replaced; Update re-adds them.
			pastShapeOutline = designer.ReplaceCurrentOutline(TargetShape);

			if (part != null)
			{
				List<OutlineVertex> outline = part.CreateOutline(bounds);
				foreach (OutlineVertex shape in outline)
					designer.AddShape(shape, TargetShape);
				// Copying to an array fixes the set of vertices that Finish re-adds, even if the
				// list changes later.
				newShapeOutline = outline.ToArray();
			}
			else
			{
				RoundedRectangleShape roundRect = new RoundedRectangleShape(bounds);
				designer.AddShape(roundRect, TargetShape);
				newShapeOutline = new OutlineVertex[] { roundRect };
			}
		}
		else
		{
			pastShapeOutline = designer.ReplaceCurrentOutline();

			if (part != null)
			{
				// With no target, the part is laid out in a fixed 100 by 100 box at the origin.
				List<OutlineVertex> outline = part.CreateOutline(new Rect(0, 0, 100, 100));
				foreach (OutlineVertex shape in outline)
					designer.AddShape(shape);
				newShapeOutline = outline.ToArray();
			}
			else
			{
				// Without a part, a rounded rectangle is built from the first vertex of the
				// built-in RoundRect outline.
				RoundedRectangleShape roundRect = new RoundedRectangleShape(
					Shapes.RoundRect.Outline[0] as RoundRectangleTemplate);
				designer.AddShape(roundRect);
				newShapeOutline = new OutlineVertex[] { roundRect };
			}
		}

		designer.Adorner.InvalidateVisual();
	}

	public override void Update(ShapeDesignerCanvas designer)
	{
		if (TargetShape != null)
		{
			// Clears the outline again and re-adds the vertices that were there before Begin.
			designer.ReplaceCurrentOutline(TargetShape);
			foreach (OutlineVertex shape in pastShapeOutline)
				designer.AddShape(shape, TargetShape);
		}
		else
		{
			designer.ReplaceCurrentOutline();
			foreach (OutlineVertex shape in pastShapeOutline)
				designer.AddShape(shape);
		}

		designer.SelectedElement = null;
		designer.Adorner.InvalidateVisual();
	}

	public override void Finish(ShapeDesignerCanvas designer)
	{
		if (TargetShape != null)
		{
			designer.ReplaceCurrentOutline(TargetShape);
			foreach (OutlineVertex shape in newShapeOutline)
				designer.AddShape(shape, TargetShape);
		}
		else
		{
			designer.ReplaceCurrentOutline();
			foreach (OutlineVertex shape in newShapeOutline)
				designer.AddShape(shape);
		}

		designer.SelectedElement = null;
		designer.Adorner.InvalidateVisual();
	}

	public override void Draw(DrawingContext drawingContext)
	{
		// Uses the target's outline when there is one, otherwise the geometry's. The pen is
		// created from the first vertex's outline scale, so an empty outline draws nothing.
		List<OutlineVertex> outline = TargetShape != null ? TargetShape.Outline : geometry.Outline;
		Pen pen = null;
		foreach (OutlineVertex shape in outline)
		{
			if (pen == null)
			{
				pen = new Pen(
					new SolidColorBrush(Color.FromArgb(100, 255, 0, 0)),
					4 * shape.GetOutlineScale());
			}
			shape.DrawOutline(drawingContext, pen);
		}
	}

	private ShapeGeometry geometry;
	private DecorationPart part;
	internal ShapeElement TargetShape;
	private OutlineVertex[] pastShapeOutline;
	private OutlineVertex[] newShapeOutline;
}

/// <summary>
/// Begin places a new instance of sourceElement at the anchor point. Finish re-adds that same
/// instance through the overload that takes no position.
/// </summary>
class ElementAddEdit : HandleEdit
{
	public ElementAddEdit(OutlineVertex sourceElement, Point pos, ShapeGeometry geometry)
		: base(sourceElement, pos)
	{
		this.geometry = geometry;
	}

	public override void Begin(ShapeDesignerCanvas designer)
	{
		newShape = sourceElement.CreateInstance();
		designer.AddElement(newShape, anchor);
	}

	public override void Update(ShapeDesignerCanvas designer)
	{
		designer.RemoveElement(newShape);
		designer.SelectedElement = null;
		designer.Adorner.InvalidateVisual();
	}

	public override void Finish(ShapeDesignerCanvas designer)
	{
		designer.AddElement(newShape);
		designer.SelectedElement = null;
		designer.Adorner.InvalidateVisual();
	}

	private ShapeGeometry geometry;
	private OutlineVertex newShape;
}

/// <summary>
/// Same pattern as ElementAddEdit, applied to anchors. One copy of sourceAnchor is made in Begin,
/// and Update and Finish only remove and re-add that copy.
/// </summary>
class ControlPointAddEdit : ShapeDesignerBase
{
	public ControlPointAddEdit(AnchorElement sourceAnchor, Point pos)
		: base(pos)
	{
		this.sourceAnchor = sourceAnchor;
	}

	public override void Begin(ShapeDesignerCanvas designer)
	{
		newAnchor = sourceAnchor.CreateCopy();
		designer.AddAnchor(newAnchor, anchor);
	}

	public override void Update(ShapeDesignerCanvas designer)
	{
		designer.RemoveElement(newAnchor);
		designer.SelectedElement = null;
		designer.Adorner.InvalidateVisual();
	}

	public override void Finish(ShapeDesignerCanvas designer)
	{
		designer.AddAnchor(newAnchor);
		designer.SelectedElement = null;
		designer.Adorner.InvalidateVisual();
	}

	public override void Draw(DrawingContext drawingContext) { }

	private AnchorElement sourceAnchor;
	private AnchorElement newAnchor;
}

/// <summary>
/// Begin removes one element, and Update puts it back in the way its kind and the recorded removal
/// result require.
/// </summary>
class StateRestoreEdit : ShapeDesignerBase
{
	public StateRestoreEdit(InteractiveElement element)
		: base(InternalUtils.EmptyPoint)
	{
		this.element = element;
	}

	public override void Begin(ShapeDesignerCanvas designer)
	{
		// A null result leaves the fields at their defaults, removeType 0 and a null target.
		// Update then restores nothing for a vertex.
		RemoveResult result = designer.RemoveElement(element);
		if (result != null)
		{
			removeType = result.Type;
			target = result.Target;
			ptIndex = result.Index;
			prevInfo = result.PrevState;
			nextInfo = result.NextState;
		}

		designer.Adorner.InvalidateVisual();
	}

	public override void Update(ShapeDesignerCanvas designer)
	{
		if (element is AnchorElement anchorElement)
		{
			designer.AddAnchor(anchorElement);
		}
		else if (element is ShapeElement shapeElement)
		{
			designer.AddShapeElement(shapeElement);
		}
		else if (element is OutlineVertex vertex)
		{
			// Type 0 is re-inserted into target at its old index and its neighbours' saved states
			// are reapplied. Type 2 is re-added as a standalone element. Any other type re-adds
			// nothing.
			if (removeType == 0)
			{
				if (target != null)
				{
					designer.InsertPointAt(ptIndex, vertex, target);

					// The vertex is already back in target, so the arithmetic matches
					// HandleAddEdit.Begin. With 4 entries and ptIndex 0, prev is 3 and next is 1.
					int count = target.Count;
					int next = (ptIndex + 1) % count;
					int prev = (ptIndex > 0) ? ptIndex - 1 : count - 1;

					OutlineVertex nextShape = target[next];
					nextShape.ApplyState(nextInfo);
					((UIElement)nextShape).InvalidateVisual();

					OutlineVertex prevShape = target[prev];
					prevShape.ApplyState(prevInfo);
					((UIElement)prevShape).InvalidateVisual();

					designer.Adorner.InvalidateVisual();

					if (designer.ShapeBuilder.Outline != target)
						designer.NotifyPropertyChanged();
				}
			}
			else if (removeType == 2)
			{
				designer.AddElement(vertex);
			}
		}

		designer.SelectedElement = null;
		designer.Adorner.InvalidateVisual();
	}

	public override void Finish(ShapeDesignerCanvas designer)
	{
		// Removes the element again and ignores the new result, keeping what the first Begin
		// recorded.
		designer.RemoveElement(element);
		designer.SelectedElement = null;
		designer.Adorner.InvalidateVisual();
	}

	public override void Draw(DrawingContext drawingContext) { }

	private int removeType;
	private InteractiveElement element;
	private List<OutlineVertex> target;
	private int ptIndex;
	private object prevInfo;
	private object nextInfo;
}
