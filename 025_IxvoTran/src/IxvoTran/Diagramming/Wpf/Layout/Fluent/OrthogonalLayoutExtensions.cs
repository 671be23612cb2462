/*
 * Chainable setters for OrthogonalLayout: each assigns one property on the receiver and returns
 * that same instance. A null receiver fails at the assignment, because an extension method gets no
 * check of its own.
 */
using IxvoTran.Diagramming.Wpf;
using System.Windows;

namespace IxvoTran.Diagramming.Wpf.Layout.Fluent
{
	
public static class OrthogonalLayoutExtensions
{
	public static T Directed<T>(this T orthogonalLayout, bool value)
		where T : OrthogonalLayout
	{
		orthogonalLayout.Directed = value;
		return orthogonalLayout;
	}

	public static T Refine<T>(this T orthogonalLayout, bool value)
		where T : OrthogonalLayout
	{
		orthogonalLayout.Refine = value;
		return orthogonalLayout;
	}

	/// <summary>
	/// Padding is not generic, so it returns OrthogonalLayout and any call chained after it sees
	/// only base-type extensions.
	/// </summary>
	public static OrthogonalLayout Padding(this OrthogonalLayout orthogonalLayout, double value)
	{
		orthogonalLayout.Padding = value;
		return orthogonalLayout;
	}

	public static T MinLaneSize<T>(this T orthogonalLayout, double value)
		where T : OrthogonalLayout
	{
		orthogonalLayout.MinLaneSize = value;
		return orthogonalLayout;
	}

	public static T MinimizeLinkBends<T>(this T orthogonalLayout, bool value)
		where T : OrthogonalLayout
	{
		orthogonalLayout.MinimizeLinkBends = value;
		return orthogonalLayout;
	}
}
}
