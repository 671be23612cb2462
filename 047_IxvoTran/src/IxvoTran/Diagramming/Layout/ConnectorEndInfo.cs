namespace IxvoTran.Diagramming.Layout
{
	using Microsoft.Maui.Graphics;

	using Rect = Microsoft.Maui.Graphics.Rect;
	using Point = Microsoft.Maui.Graphics.Point;

#pragma warning disable 1591

	/// <summary>
	/// A connector mapped to one free space by LayoutRouter: the way it runs through the space
	/// ("Right" walks its points forward, anything else backward), the point ranges whose X and Y
	/// may be moved, and, for a self-loop whose two ends leave the same side of its node, that side.
	/// </summary>
	class ConnectorEndInfo
	{
		public ConnectorEndInfo(IConnectorLink source, string sideName)
		{
			Source = source;
			SideName = sideName;

			// An end segment that changes X keeps its end point's X, and the same for Y: the
			// ranges start at 1 or end before the last point then.
			int count = source.Points.Count;
			EndIndexX = count;
			EndIndexY = count;
			if (source.Points[0].X != source.Points[1].X)
				StartDeltaX = 1;
			if (source.Points[0].Y != source.Points[1].Y)
				StartDeltaY = 1;
			if (source.Points[count - 1].X != source.Points[count - 2].X)
				EndIndexX = count - 1;
			if (source.Points[count - 1].Y != source.Points[count - 2].Y)
				EndIndexY = count - 1;

			if (source.Origin == source.Destination)
			{
				object originSide, destinationSide;
				ConnectorRouter.GetAttachSide(source, true, out originSide);
				ConnectorRouter.GetAttachSide(source, false, out destinationSide);
				if (Equals(originSide, destinationSide))
				{
					IsClosedLoop = true;
					LoopKey = (string)originSide;
				}
			}
		}

		/// <summary>
		/// The X (axis "X") or Y (any other axis) of the first inner point inside the space, else of
		/// the last point, else of the first one; 0 when no point lies inside.
		/// </summary>
		public double FindCoordinateInside(Rect space, string axis)
		{
			int last = Source.Points.Count - 1;
			for (int i = 1; i <= last + 1; i++)
			{
				// After the inner points come the last point (i == last) and the first (i > last).
				Point point = Source.Points[i > last ? 0 : i];
				if (RectGeometry.ContainsPoint(space, point))
					return axis == "X" ? point.X : point.Y;
			}
			return 0;
		}

		public IConnectorLink Source { get; }

		public string SideName { get; }

		public int StartDeltaX { get; set; }

		public int EndIndexX { get; set; }

		public int StartDeltaY { get; set; }

		public int EndIndexY { get; set; }

		public bool IsClosedLoop { get; }

		public string LoopKey { get; }
	}
}
#pragma warning restore 1591
