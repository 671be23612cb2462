using IxvoTran.Graphs;
using System.Collections.Generic;
using System.Linq;
using System;
using System.Windows;
using System.Windows.Controls;
using IxvoTran.Geometry2D;
using Convert = IxvoTran.Geometry2D.Convert;
using Point = System.Windows.Point;

namespace IxvoTran.Layout
{
	/// <summary>
	/// Compares links by the angle between two segments: the one specified at construction time 
	/// and one from the link being compared.
	/// </summary>
	internal class AngleComparer : IComparer<ILink>
	{
		/// <summary>
		/// Links listed here have their last point treated as the start, so their far end is
		/// measured instead of Points[0].
		/// </summary>
		Set<ILink> reverse;
		ILink relativeTo;
		Point originPoint;

		/// <summary>
		/// Initializes a new instance of the <see cref="AngleComparer"/> class.
		/// </summary>
		/// <param name="reverse">Links whose direction is reversed.</param>
		/// <param name="relativeTo">The relative from which angle is measured.</param>
		public AngleComparer(Set<ILink> reverse, ILink relativeTo)
		{
			this.reverse = reverse;
			this.relativeTo = relativeTo;
			// Needs at least two points on the reference link; Points[0] is only the start of the
			// derivation below.
			originPoint = relativeTo.Points[0];
			double theta = 0;
			double r = 0.0;
			Convert.CartesianToPolar(relativeTo.Points[1], originPoint, ref theta, ref r);
			// Pulls the origin back along the reference link toward Points[1]: a 30-unit link
			// gives r = max(10, 20) = 20, a 12-unit link gives max(4, 2) = 4, so the origin stays
			// off the link's own end.
			r = Math.Max(r / 3, r - 10);
			originPoint = Convert.PolarToCartesian(relativeTo.Points[1], theta, r);
		}

		/// <summary>
		/// Compares the specified first link with the second one.
		/// </summary>
		/// <param name="a">The first link.</param>
		/// <param name="b">The second link.</param>
		/// <returns>Negative value if the first link is located before the second one, 
		/// a positive value if it is located after and zero in case of a tie.</returns>
		public int Compare(ILink a, ILink b)
		{
			bool reverseA = reverse.Contains(a);
			bool reverseB = reverse.Contains(b);

			// Gets the link's closest point to relative link's origin.
			Point pa = reverseA ? a.Points[a.Points.Count - 1] : a.Points[0];
			Point pb = reverseB ? b.Points[b.Points.Count - 1] : b.Points[0];

			double thetaA = 0;
			double thetaB = 0;
			double r = 0.0;
			Convert.CartesianToPolar(originPoint, pa, ref thetaA, ref r);
			Convert.CartesianToPolar(originPoint, pb, ref thetaB, ref r);

			// Folds any negative angle into [0, 360) so both angles share one range before they
			// are compared.
			while (thetaA < 0)
				thetaA += 360;
			while (thetaB < 0)
				thetaB += 360;
			thetaA %= 360;
			thetaB %= 360;
			// Take care in case of atan2 failure to change the sign
			// in the area near the negative X.
			if (thetaA > 270 && thetaB < 90)
				thetaB += 360;
			if (thetaB > 270 && thetaA < 90)
				thetaA += 360;

			// Equal angles return zero, so the order of such links depends on the sort that uses
			// this comparer.
			return thetaA.CompareTo(thetaB);
		}
	}

}
