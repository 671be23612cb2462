using System;
using System.Collections.Generic;
using IxvoTran;
using IxvoTran.Graphs;
using Microsoft.Maui.Graphics;
using Point = Microsoft.Maui.Graphics.Point;

/// <summary>
/// Orders links by the angle of their far end, as seen from a point on the reference link's first segment.
/// </summary>
internal class EdgeAngleComparer : IComparer<IConnectorLink>
{
	/// <summary>
	/// Links in outgoing are measured at their last point, all others at their first, so the set
	/// decides which end of each link is compared.
	/// </summary>
	public EdgeAngleComparer(
		Set<IConnectorLink> outgoing,
		IConnectorLink reference)
	{
		edgeSource = reference;
		this.outgoing = outgoing;
		sourcePoint = reference.Points[0];
		double angle = 0, dist = 0;
		Geometry.CartesianToPolar(reference.Points[1], sourcePoint, ref angle, ref dist);

		// must find a point on the link axis if any segment point coincides
		dist = Math.Max(dist / 3, dist - 10);
		Geometry.PolarToCartesian(reference.Points[1], angle, dist, ref sourcePoint);
	}

	public int Compare(IConnectorLink first, IConnectorLink second)
	{
		bool outA = outgoing.Contains(first), outB = outgoing.Contains(second);
		var pa = outA ? first.Points[first.Points.Count - 1] : first.Points[0];
		var pb = outB ? second.Points[second.Points.Count - 1] : second.Points[0];

		double angleA = 0, angleB = 0, dist = 0;
		Geometry.CartesianToPolar(sourcePoint, pa, ref angleA, ref dist);
		Geometry.CartesianToPolar(sourcePoint, pb, ref angleB, ref dist);

		// adjust angles
		while (angleA < 0)
			angleA += 360;
		while (angleB < 0)
			angleB += 360;

		// After the loops the angles lie in [0, 360), so the modulo only turns exactly 360 into 0.
		angleA = angleA % 360;
		angleB = angleB % 360;

		// Angles on both sides of 0 degrees are unwrapped so they sort as neighbours, e.g. 350
		// against 10 becomes 350 against 370.
		if (angleA > 270 && angleB < 90)
			angleB += 360;
		if (angleB > 270 && angleA < 90)
			angleA += 360;
		return angleA.CompareTo(angleB);
	}

	IConnectorLink edgeSource;
	Set<IConnectorLink> outgoing;
	Point sourcePoint;
}
