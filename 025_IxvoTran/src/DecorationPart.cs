/*
 * Abstract element base whose parts return outline vertices inside a rectangle.
 */
using System.Collections.Generic;
using System.Windows;

internal abstract class DecorationPart : FrameworkElement
{
	public abstract List<OutlineVertex> GetItemAt(Rect point);

	protected DecorationPart()
	{
	}
}
