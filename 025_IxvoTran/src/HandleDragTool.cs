/*
 * Base tool for dragging one handle of an element: the constructor records the element's state for
 * undo, then each Drag moves handle number point to the pointer and repaints the element and the
 * optional thumb.
 */
using IxvoTran.Diagramming.Wpf;

internal class HandleDragTool
{
	private InteractiveElement element;
	private int point;

	private ShapeElement thumb;

	public HandleDragTool(InteractiveElement element, int point, ShapeElement thumb)
	{
		this.element = element;
		this.point = point;
		this.thumb = thumb;
		// Field initializers run before the constructor body, so changeCommand exists here and
		// records the element before any drag changes it.
		this.changeCommand.RecordUndoState(element);
	}

	public virtual void BeginDrag(System.Windows.Point position)
	{
		// HasMoved stays false when BeginDrag is followed by EndDrag with no Drag between them.
		HasMoved = false;
	}

	public virtual void Drag(System.Windows.Point position)
	{
		HasMoved = true;
		element.SetHandle(this.point, position);
		element.InvalidateVisual();
		if (this.thumb != null)
			this.thumb.InvalidateVisual();
	}

	public virtual void EndDrag(System.Windows.Point position)
	{
	}

	private ElementStateEdit changeCommand = new ElementStateEdit();
	/// <summary>
	/// Subclass constructors record further undo targets through this.
	/// </summary>
	public ElementStateEdit ChangeCommand
	{
		get { return this.changeCommand; }
	}

	public bool HasMoved { get; private set; }


	internal virtual System.Windows.Input.Cursor CursorFor(System.Windows.Point position)
	{
		return System.Windows.Input.Cursors.Hand;
	}
}
