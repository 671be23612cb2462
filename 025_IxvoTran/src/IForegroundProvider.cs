/*
 * Exposes a foreground lane layer and the rectangle bounding that foreground.
 */
#region Using Directives

using System.Windows;

#endregion

internal interface IForegroundProvider
{
	DiagramLaneLayer ForegroundLayer { get;  }

	Rect GetForegroundBounds();
}
