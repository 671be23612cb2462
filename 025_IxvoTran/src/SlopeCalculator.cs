/*
 * Works out the slope (dy/dx) between two points, or between the centers of an AnnealingLink's
 * origin and destination. Coordinates are rounded to two decimals first. A horizontal or vertical
 * pair returns 0, so callers cannot tell the two apart by the result.
 */
using System;
using System.Windows;
using System.Collections;


internal class SlopeCalculator {
    public static double SlopeOfLink(AnnealingLink link) {
        // Rounding to two decimals lets centers that differ only past the second decimal count as
        // aligned and return 0, instead of a huge slope.
        double x1 = (double)Math.Round(link.Origin.Center.X, 2);
        double x2 = (double)Math.Round(link.Destination.Center.X, 2);
        double y1 = (double)Math.Round(link.Origin.Center.Y, 2);
        double y2 = (double)Math.Round(link.Destination.Center.Y, 2);

        if (y1 == y2 || x1 == x2)
            return 0.0;

        // Example: an origin at (0,0) and a destination at (2,4) give (0-4)/(0-2) = 2.
        return ((y1 - y2) / (x1 - x2));
    }

    public static double SlopeOfPoints(Point p1, Point p2) {
        double x1 = (double)Math.Round(p1.X, 2);
        double x2 = (double)Math.Round(p2.X, 2);
        double y1 = (double)Math.Round(p1.Y, 2);
        double y2 = (double)Math.Round(p2.Y, 2);

        if (y1 == y2 || x1 == x2)
            return 0;

        return ((y1 - y2) / (x1 - x2));
    }

    public static double SlopeOfArrayListPoints(ArrayList points) {
        // The list must start with two Points; only the first two are used, and anything else
        // throws.
        Point p1 = (Point)points[0];
        Point p2 = (Point)points[1];

        return SlopeOfPoints(p1, p2);
    }
}
