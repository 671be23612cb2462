/*
 * Orders links by the angle their attachment point makes around a reference point, which is
 * derived from the first segment of the given link. Incoming links are measured at their last
 * point, and all others at their first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IxvoTran.Graphs;
using Point = Windows.Foundation.Point;
using Convert = IxvoTran.Geometry2D.Convert;

namespace IxvoTran.Layout
{
	class AngleComparer : IComparer<ILink>
	{
		Set<ILink> inconmingLinks;

		ILink link;

		// The virtual point used as reference for all calculations.
		Point refPoint;

		public AngleComparer(Set<ILink> inconmingLinks, ILink link)
		{
			this.inconmingLinks = inconmingLinks;
			this.link = link;
			this.refPoint = link.Points[0];

			double ang = 0, dist = 0;
			Convert.CartesianToPolar(link.Points[1], refPoint, ref ang, ref dist);

			// Shrinks the distance measured from Points[1], so 60 becomes max(20, 50) = 50 while
			// 12 becomes max(4, 2) = 4.
			dist = Math.Max(dist / 3, dist - 10);
			refPoint = Convert.PolarToCartesian(link.Points[1], ang, dist);
		}

		public int Compare(ILink x, ILink y)
		{
			bool ixc = inconmingLinks.Contains(x);
			bool iyc = inconmingLinks.Contains(y);

			Point nx = ixc ? x.Points[x.Points.Count - 1] : x.Points[0];

			Point ny = iyc ? y.Points[y.Points.Count - 1] : y.Points[0];

			double angleX = 0, angleY = 0;
			double temp = 0;
			Convert.CartesianToPolar(refPoint, nx, ref angleX, ref temp);
			Convert.CartesianToPolar(refPoint, ny, ref angleY, ref temp);

			// Brings both angles into the range [0, 360).
			while (angleX < 0)
				angleX += 360;
			while (angleY < 0)
				angleY += 360;

			angleX %= 360;
			angleY %= 360;

			// Angles on either side of 0° compare as neighbours: for 350 against 10, the 10
			// becomes 370, so 350 sorts first.
			if (angleX > 270 && angleY < 90)
				angleY += 360;
			if (angleY > 270 && angleX < 90)
				angleX += 360;

			return angleX.CompareTo(angleY);
		}
	}
}
