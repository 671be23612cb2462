using System.Collections;
using System.Drawing;

internal static class Constants2
{
	public static float Epsilon
	{
		get { return 0.01f;	}
	}
}

#if !MAUI // the MAUI flavour builds 047's copy
/// <summary>
/// Provides set of methods, that perform straight-forward calculations.
/// </summary>
internal class SlopeCalculator
{
	/// <summary>
	/// Calculates node slope based on a link.
	/// </summary>
	/// <returns>Slope of a circuit.</returns>
	public static float EdgeSlope(LayoutEdge link)
	{
		// Coordinates are rounded to two decimals, so ends closer than that count as level or
		// vertical.
		float xStart = (float)System.Math.Round(link.Origin.Center.X, 2);

		float xEnd = (float)System.Math.Round(link.Destination.Center.X, 2);
	
		float yStart = (float)System.Math.Round(link.Origin.Center.Y, 2);

		float yEnd = (float)System.Math.Round(link.Destination.Center.Y, 2);

		// Both horizontal and vertical links return 0, so the two cannot be told apart.
		if (yStart == yEnd || xStart == xEnd)
			return 0;
	
		// The y difference is start minus end, e.g. (0,0) to (2,4) gives -4 / -2 = 2.
		return (yStart - yEnd) / (xStart - xEnd);
	}

	/// <summary>
	/// Calculates node slope based on two points.
	/// </summary>
	/// <returns>Slope between points.</returns>
	public static float PointSlope(PointF point1, PointF point2)
	{
		float xStart = (float)System.Math.Round(point1.X, 2);

		float xEnd = (float)System.Math.Round(point2.X, 2);
	
		float yStart = (float)System.Math.Round(point1.Y, 2);

		float yEnd = (float)System.Math.Round(point2.Y, 2);

		if (yStart == yEnd || xStart == xEnd)
			return 0;
	
		return (yStart - yEnd) / (xStart - xEnd);
	}

	/// <summary>
	/// Calculates slope of two points.
	/// </summary>
	/// <returns>Slope between points.</returns>
	public static float ArraySlope(ArrayList orderedStraightCircuit)
	{
        // Needs at least two PointF entries; other types fail the cast.
        var point1 = (PointF)orderedStraightCircuit[0];
        var point2 = (PointF)orderedStraightCircuit[1];
		return PointSlope(point1, point2);
	}
}
#endif
