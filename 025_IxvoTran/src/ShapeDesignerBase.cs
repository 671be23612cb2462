/*
 * Abstract base for shape creators working on a ShapeDesignerCanvas; it keeps the anchor point
 * given at construction, and subclasses implement Begin, Update, Finish and rendering.
 */
using System.Windows;
using System.Windows.Media;
using IxvoTran.Diagramming.Wpf;

#region Generators

internal abstract class ShapeDesignerBase
{
	protected Point anchor;

	protected ShapeDesignerBase(Point anchor)
	{
		this.anchor = anchor;
	}

	public abstract void Begin(ShapeDesignerCanvas parent);
	public abstract void OnRender(DrawingContext dc);
	public abstract void Update(ShapeDesignerCanvas parent);
	public abstract void Finish(ShapeDesignerCanvas parent);
}

#endregion
