using IxvoTran.Drawing;
using IxvoTran.Gauges;

/// <summary>
/// Container that sizes each of its children to the child's desired size.
/// </summary>
internal class DesiredSizeContainer : VisualElementContainer
{
	protected override void ArrangeOverride()
	{
		base.ArrangeOverride();
		foreach (VisualElement child in this.Children)
		{
			// Runs after the base arrangement, so each child ends up at its own desired size
			// whatever the container's size.
			child.RenderSize = child.DesiredSize;
		}
	}
}
