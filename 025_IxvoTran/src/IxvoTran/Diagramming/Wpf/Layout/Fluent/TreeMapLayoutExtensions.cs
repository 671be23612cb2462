/*
 * Chainable setters for TreeMapLayout: each method assigns one property on the receiver and
 * returns that instance. Orientation and Padding return TreeMapLayout; the others keep the
 * caller's type T.
 */
using IxvoTran.Diagramming.Wpf;
using System.Windows;

namespace IxvoTran.Diagramming.Wpf.Layout.Fluent
{
public static class TreeMapLayoutExtensions
{
	public static TreeMapLayout Orientation(this TreeMapLayout treeMapLayout, Orientation value)
	{
		treeMapLayout.Orientation = value;
		return treeMapLayout;
	}

	public static T Squarify<T>(this T treeMapLayout, bool value)
		where T : TreeMapLayout
	{
		treeMapLayout.Squarify = value;
		return treeMapLayout;
	}

	public static TreeMapLayout Padding(this TreeMapLayout treeMapLayout, double value)
	{
		treeMapLayout.Padding = value;
		return treeMapLayout;
	}

	/// <summary>
	/// The parameter is Rect?, so null is a valid argument and is assigned unchanged.
	/// </summary>
	public static T LayoutArea<T>(this T treeMapLayout, Rect? value)
		where T : TreeMapLayout
	{
		treeMapLayout.LayoutArea = value;
		return treeMapLayout;
	}

	public static T ContainerPadding<T>(this T treeMapLayout, double value)
		where T : TreeMapLayout
	{
		treeMapLayout.ContainerPadding = value;
		return treeMapLayout;
	}
}
}
