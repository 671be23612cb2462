/*
 * Chainable setters for TreeLayout: each extension writes one property onto the receiver and
 * returns that same object so settings can be strung together. Root, KeepRootPosition,
 * LevelDistance and NodeDistance return TreeLayout; the rest are generic and return T, keeping a
 * derived tree layout's type. Values are stored as given, with no range checks.
 */
using IxvoTran.Diagramming.Wpf;

namespace IxvoTran.Diagramming.Wpf.Layout.Fluent
{
	
public static class TreeLayoutExtensions
{
	/// <summary>
	/// Root takes any object and is stored without checking its type or nullness.
	/// </summary>
	public static TreeLayout Root(this TreeLayout treeLayout, object value)
	{
		treeLayout.Root = value;
		return treeLayout;
	}

	public static TreeLayout KeepRootPosition(this TreeLayout treeLayout, bool value)
	{
		treeLayout.KeepRootPosition = value;
		return treeLayout;
	}

	/// <summary>
	/// Generic over T: for example a derived layout stays derived after .Type(...).LinkStyle(...).
	/// </summary>
	public static T Type<T>(this T treeLayout, TreeLayoutType value)
		where T : TreeLayout
	{
		treeLayout.Type = value;
		return treeLayout;
	}

	public static T LinkStyle<T>(this T treeLayout, TreeLayoutLinkType value)
		where T : TreeLayout
	{
		treeLayout.LinkStyle = value;
		return treeLayout;
	}

	public static TreeLayout LevelDistance(this TreeLayout treeLayout, double value)
	{
		treeLayout.LevelDistance = value;
		return treeLayout;
	}

	public static TreeLayout NodeDistance(this TreeLayout treeLayout, double value)
	{
		treeLayout.NodeDistance = value;
		return treeLayout;
	}

	public static T StretchFactor<T>(this T treeLayout, double value)
		where T : TreeLayout
	{
		treeLayout.StretchFactor = value;
		return treeLayout;
	}

	/// <summary>
	/// Takes TreeLayoutDirections, not the Direction type used by the swimlane, topological and
	/// router setters.
	/// </summary>
	public static T Direction<T>(this T treeLayout, TreeLayoutDirections value)
		where T : TreeLayout
	{
		treeLayout.Direction = value;
		return treeLayout;
	}

	public static T ReversedLinks<T>(this T treeLayout, bool value)
		where T : TreeLayout
	{
		treeLayout.ReversedLinks = value;
		return treeLayout;
	}

	public static T IgnoreLinkDirection<T>(this T treeLayout, bool value)
		where T : TreeLayout
	{
		treeLayout.IgnoreLinkDirection = value;
		return treeLayout;
	}

	public static T Balance<T>(this T treeLayout, TreeLayoutBalance value)
		where T : TreeLayout
	{
		treeLayout.Balance = value;
		return treeLayout;
	}

	/// <summary>
	/// EnableAssistants and CompactAssistants are separate flags; setting one does not change the
	/// other.
	/// </summary>
	public static T EnableAssistants<T>(this T treeLayout, bool value)
		where T : TreeLayout
	{
		treeLayout.EnableAssistants = value;
		return treeLayout;
	}

	public static T CompactAssistants<T>(this T treeLayout, bool value)
		where T : TreeLayout
	{
		treeLayout.CompactAssistants = value;
		return treeLayout;
	}

	public static T LinkOffset<T>(this T treeLayout, double value)
		where T : TreeLayout
	{
		treeLayout.LinkOffset = value;
		return treeLayout;
	}
}
}
