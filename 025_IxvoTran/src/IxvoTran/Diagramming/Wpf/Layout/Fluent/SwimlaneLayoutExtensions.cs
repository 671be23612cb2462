/*
 * Chainable setters for SwimlaneLayout: every method assigns one property on the receiver and
 * returns that same instance. Generic methods return T so a derived layout keeps its type along
 * the chain; Direction, Orientation and NodeDistance return SwimlaneLayout. No validation happens
 * here: values, including a null grid, are stored exactly as passed.
 */
using IxvoTran.Diagramming.Wpf;

namespace IxvoTran.Diagramming.Wpf.Layout.Fluent
{
	
public static class SwimlaneLayoutExtensions
{
	/// <summary>
	/// Non-generic: the result is typed SwimlaneLayout whatever the receiver's own type was.
	/// </summary>
	public static SwimlaneLayout Direction(this SwimlaneLayout swimlaneLayout, Direction value)
	{
		swimlaneLayout.Direction = value;
		return swimlaneLayout;
	}

	public static SwimlaneLayout Orientation(this SwimlaneLayout swimlaneLayout, Orientation value)
	{
		swimlaneLayout.Orientation = value;
		return swimlaneLayout;
	}

	/// <summary>
	/// Generic, so setting the grid keeps the receiver's type; the interface reference passed in,
	/// null included, is assigned as is.
	/// </summary>
	public static T SwimlaneGrid<T>(this T swimlaneLayout, ISwimlaneGrid value)
		where T : SwimlaneLayout
	{
		swimlaneLayout.SwimlaneGrid = value;
		return swimlaneLayout;
	}

	public static T LaneDistance<T>(this T swimlaneLayout, double value)
		where T : SwimlaneLayout
	{
		swimlaneLayout.LaneDistance = value;
		return swimlaneLayout;
	}

	public static SwimlaneLayout NodeDistance(this SwimlaneLayout swimlaneLayout, double value)
	{
		swimlaneLayout.NodeDistance = value;
		return swimlaneLayout;
	}

	/// <summary>
	/// Only stores the flag; this setter does not affect LaneDistance or the other settings.
	/// </summary>
	public static T CollapseEmptyLanes<T>(this T swimlaneLayout, bool value)
		where T : SwimlaneLayout
	{
		swimlaneLayout.CollapseEmptyLanes = value;
		return swimlaneLayout;
	}

	public static T CompactNodes<T>(this T swimlaneLayout, bool value)
		where T : SwimlaneLayout
	{
		swimlaneLayout.CompactNodes = value;
		return swimlaneLayout;
	}

	public static T KeepLaneSizes<T>(this T swimlaneLayout, bool value)
		where T : SwimlaneLayout
	{
		swimlaneLayout.KeepLaneSizes = value;
		return swimlaneLayout;
	}

	public static T CustomSortOrder<T>(this T swimlaneLayout, bool value)
		where T : SwimlaneLayout
	{
		swimlaneLayout.CustomSortOrder = value;
		return swimlaneLayout;
	}
}
}
