/*
 * Declares a WBO predicate that tests a diagram item against a rectangle.
 */
namespace A
{
	using IxvoTran.Diagramming.Wpf;
	using System.Windows;

	internal delegate bool WBO(DiagramItem item, Rect rect);
}
