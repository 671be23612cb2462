/*
 * Chainable setters for SpringLayout: each extension assigns one property on the receiver and
 * returns that very instance, which lets settings be chained. Generic versions keep the caller's
 * static type; non-generic ones return SpringLayout, so a derived layout's own extensions are out
 * of reach after them. Nothing here checks ranges or combinations of values; each value is stored
 * exactly as passed, and a null receiver throws at the assignment.
 */
using IxvoTran.Diagramming.Wpf;
using System.Windows;
using IxvoTran.Layout.Layout3D;

namespace IxvoTran.Diagramming.Wpf.Layout.Fluent
{
	
public static class SpringLayoutExtensions
{
	/// <summary>
	/// Returns T, so a derived layout stays typed as such for the next chained call.
	/// </summary>
	public static T Stretch<T>(this T springLayout, double value)
		where T : SpringLayout
	{
		springLayout.Stretch = value;
		return springLayout;
	}

	public static T IterationCount<T>(this T springLayout, int value)
		where T : SpringLayout
	{
		springLayout.IterationCount = value;
		return springLayout;
	}

	/// <summary>
	/// Returns SpringLayout rather than T; chained calls after it resolve against the base type
	/// only.
	/// </summary>
	public static SpringLayout NodeDistance(this SpringLayout springLayout, double value)
	{
		springLayout.NodeDistance = value;
		return springLayout;
	}

	public static T MinimizeCrossings<T>(this T springLayout, bool value)
		where T : SpringLayout
	{
		springLayout.MinimizeCrossings = value;
		return springLayout;
	}

	public static T EnableClusters<T>(this T springLayout, bool value)
		where T : SpringLayout
	{
		springLayout.EnableClusters = value;
		return springLayout;
	}

	public static SpringLayout SplitGraph(this SpringLayout springLayout, bool value)
	{
		springLayout.SplitGraph = value;
		return springLayout;
	}

	public static T RepulsionFactor<T>(this T springLayout, double value)
		where T : SpringLayout
	{
		springLayout.RepulsionFactor = value;
		return springLayout;
	}

	public static SpringLayout RandomSeed(this SpringLayout springLayout, int value)
	{
		springLayout.RandomSeed = value;
		return springLayout;
	}

	public static SpringLayout Randomize(this SpringLayout springLayout, bool value)
	{
		springLayout.Randomize = value;
		return springLayout;
	}

	/// <summary>
	/// Takes a non-nullable Rect, so this setter always assigns a concrete area;
	/// TreeMapLayoutExtensions.LayoutArea, by contrast, accepts Rect?.
	/// </summary>
	public static SpringLayout LayoutArea(this SpringLayout springLayout, Rect value)
	{
		springLayout.LayoutArea = value;
		return springLayout;
	}

	public static T LayoutMethod<T>(this T springLayout, IxvoTran.Layout.SpringLayoutMethod value)
		where T : SpringLayout
	{
		springLayout.LayoutMethod = value;
		return springLayout;
	}

	/// <summary>
	/// Root takes any object and stores it without a type check; the setter itself accepts null.
	/// </summary>
	public static SpringLayout Root(this SpringLayout springLayout, object value)
	{
		springLayout.Root = value;
		return springLayout;
	}

	/// <summary>
	/// Only sets the flag; Surface and LinkType are separate setters that are not applied here.
	/// </summary>
	public static T Layout3D<T>(this T springLayout, bool value)
		where T : SpringLayout
	{
		springLayout.Layout3D = value;
		return springLayout;
	}

	public static T Surface<T>(this T springLayout, Surface value)
		where T : SpringLayout
	{
		springLayout.Surface = value;
		return springLayout;
	}

	public static T LinkType<T>(this T springLayout, SpringLayoutLinkType value)
		where T : SpringLayout
	{
		springLayout.LinkType = value;
		return springLayout;
	}
}
}
