/*
 * Chainable setters for TriangularLayout: each assigns one property and returns the same instance;
 * only BendNonplanarLinks is generic and keeps a derived type.
 */
using IxvoTran.Diagramming.Wpf;

namespace IxvoTran.Diagramming.Wpf.Layout.Fluent
{
	
public static class TriangularLayoutExtensions
{
	public static TriangularLayout Orientation(this TriangularLayout triangularLayout, Orientation value)
	{
		triangularLayout.Orientation = value;
		return triangularLayout;
	}

	public static T BendNonplanarLinks<T>(this T triangularLayout, bool value)
		where T : TriangularLayout
	{
		triangularLayout.BendNonplanarLinks = value;
		return triangularLayout;
	}

	public static TriangularLayout GridSize(this TriangularLayout triangularLayout, double value)
	{
		triangularLayout.GridSize = value;
		return triangularLayout;
	}
}
}
