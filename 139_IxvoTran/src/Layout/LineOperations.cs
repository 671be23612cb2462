/*
 * Computes the slope between two points, from a link's end centers, two Point values or the first
 * two entries of a list. Coordinates are rounded to two decimals before comparison, and horizontal
 * and vertical lines both return 0.
 */
using System;
using System.Collections.Generic;
using System.Windows;

namespace IxvoTran.Layout
{
	internal class LineOperations
	{
		/// <summary>
		/// Uses the centers of the link's Origin and Destination. Example: (0,0) to (2,4) gives
		/// (0-4)/(0-2) = 2.
		/// </summary>
		public static double AngleFactor(GraphLink link) {
		    double origX = (double)Math.Round((double)link.Origin.Center.X, 2);
		    double destX = (double)Math.Round((double)link.Destination.Center.X, 2);
		    double origY = (double)Math.Round((double)link.Origin.Center.Y, 2);
		    double destY = (double)Math.Round((double)link.Destination.Center.Y, 2);
		
			// Returning 0 for vertical lines avoids dividing by zero, but it means a return of 0
			// cannot tell horizontal from vertical.
			if(origY == destY || origX == destX) {
				return 0.00d;
			}
		
			return (origY - destY)/(origX - destX);
		}

		public static double AngleFactor(Point pStrt, Point pEnd) {
			double xOrig = (double)Math.Round((double)pStrt.X, 2);
			double xDest = (double)Math.Round((double)pEnd.X, 2);
			double yOrig = (double)Math.Round((double)pStrt.Y, 2);
			double yDest = (double)Math.Round((double)pEnd.Y, 2);

			if(yOrig == yDest || xOrig == xDest) {
                return 0.00d;
			}
 
			return (yOrig - yDest)/(xOrig - xDest);
		}

		/// <summary>
		/// Only the first two entries are read. Both must be Point values, or the unboxing throws,
		/// and fewer than two entries throws ArgumentOutOfRangeException.
		/// </summary>
		public static double AngleFactor(List<object> pts) {
			Point pStrt = (Point)pts[0];
			Point pEnd = (Point)pts[1];

            return AngleFactor(pStrt, pEnd);
		}
	}
}
