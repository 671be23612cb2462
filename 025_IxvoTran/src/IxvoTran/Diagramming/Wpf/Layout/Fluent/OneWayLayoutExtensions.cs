/*
 * Chainable setters for OneWayLayout: each writes one property onto the receiver and returns that
 * same object. RoundedLinks is generic and keeps a derived type through the chain; Orientation and
 * NodeDistance return the base type.
 */
using IxvoTran.Diagramming.Wpf;
using System.Windows;

namespace IxvoTran.Diagramming.Wpf.Layout.Fluent
{

public static class OneWayLayoutExtensions
{
	public static T RoundedLinks<T>(this T oneWayLayout, bool value)
		where T : OneWayLayout
	{
		oneWayLayout.RoundedLinks = value;
		return oneWayLayout;
	}

	public static OneWayLayout Orientation(this OneWayLayout oneWayLayout, Orientation value)
	{
		oneWayLayout.Orientation = value;
		return oneWayLayout;
	}

	public static OneWayLayout NodeDistance(this OneWayLayout oneWayLayout, double value)
	{
		oneWayLayout.NodeDistance = value;
		return oneWayLayout;
	}
}
}
