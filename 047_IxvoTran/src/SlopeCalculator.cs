/*
 * Computes the slope between two points, or between an edge's box centers, after rounding each
 * coordinate to two decimals.
 */
using System;
using System.Collections;
using Microsoft.Maui.Graphics;

internal class SlopeCalculator
{
    public static double Slope(BoxEdge edge)
    {
        double x1 = (double)Math.Round((double)edge.Source.Center.X, 2);
        double x2 = (double)Math.Round((double)edge.Target.Center.X, 2);
        double y1 = (double)Math.Round((double)edge.Source.Center.Y, 2);
        double y2 = (double)Math.Round((double)edge.Target.Center.Y, 2);
        // Horizontal and vertical lines both give 0, which also avoids division by zero. Rounding
        // makes (0,0) to (2,4.001) read as slope 2, and swapping the ends gives the same result.
        if (y1 == y2 || x1 == x2)
        {
            return 0;
        }
        return (y1 - y2) / (x1 - x2);
    }

    public static double Slope(Point start, Point end)
    {
        double x1 = (double)Math.Round((double)start.X, 2);
        double x2 = (double)Math.Round((double)end.X, 2);
        double y1 = (double)Math.Round((double)start.Y, 2);
        double y2 = (double)Math.Round((double)end.Y, 2);
        if (y1 == y2 || x1 == x2)
        {
            return 0;
        }
        return (y1 - y2) / (x1 - x2);
    }

    public static double SlopeOfPair(ArrayList points)
    {
        // The list must hold at least two boxed Points.
        return SlopeCalculator.Slope((Point)points[0], (Point)points[1]);
    }
}
