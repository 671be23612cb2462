/*
 * Runs a 3D force-directed layout. Initialize builds a LayoutModel, takes X and Y from stored 3D
 * positions, gives each node a Z from its stored position or from a SphereSurface, and attaches
 * per-node force state and size tags. RunIterations pushes non-adjacent node pairs apart and pulls
 * linked nodes toward a rest length in X, Y and Z. RecenterLayout shifts the result back to the
 * original top-left. Arrange calls the three in that order; the later two read fields that
 * Initialize sets, and both write each node's View3D.Position trait.
 */
using System;
using System.Drawing;
using IxvoTran.Diagramming;
using IxvoTran.Layout;
using IxvoTran.Layout.Layout3D;

internal class SpringLayout3D: SpringLayout2  
{
	RectangleF area;
	float minX, minY;
	float maxX, maxY;
	float attenR, attenL;
	SphereSurface map;
	ProgressCallback progresser;
	/// <summary>
	/// Tag keys: NODE_DZ holds a node's size term, NODE_DATA its ForceNodeState and LINK_DATA a
	/// link's LinkState.
	/// </summary>
	const int NODE_DZ = 3;
	const int NODE_DATA = 2;
	const int LINK_DATA = 1;

	const double inclinationFactor = 0.3333333333333333;
	const double repulsionFactor = 100;
	/// <summary>
	/// Scales the spring force to 15 percent of the link's stretch.
	/// </summary>
	const double partFactor = 0.15;

	IGraph graphCopy;
	SurfaceLayoutSettings parms;
	Random rnd;
	GraphAdjacency connections;
	/// <summary>
	/// Edge forces on a node with n links are multiplied by 0.7 to the power n-1.
	/// </summary>
	double kValue = 70;

	public SpringLayout3D()
	{
		layoutGraph = null;
		parms = null;
		// Seeded from the current second; Initialize replaces it when RandomSeed is nonzero, so
		// those runs repeat.
		rnd = new Random(DateTime.Now.Second);
	}

	public override bool Initialize(IGraph graph, LayoutSettings algorithmSetup, ProgressCallback progressProc)
	{
		// check argument type
		parms = algorithmSetup as SurfaceLayoutSettings;
		// Fails on any settings object that is not SurfaceLayoutSettings.
		if (parms == null)
			return false;

		progresser = progressProc;

		if (parms.RandomSeed != 0)
			rnd = new Random(parms.RandomSeed);

		graphCopy = graph;

		layoutGraph = new LayoutModel(graph);

		// initialize node positions
		foreach (LayoutVertex node in layoutGraph.Nodes)
		{
			// Stored positions are applied before the bounds are computed, so the area and surface
			// reflect them.
			if (node.Node.Traits.Contains(View3D.Position))
			{
				Point3D position = (Point3D)node.Node.Traits[View3D.Position];
				node.Center = new PointF(position.X, position.Y);
			}
		}
		area = ComputeGraphBounds(layoutGraph);

		// The box reaches 50 node distances beyond the bounds; moves are checked against it only
		// when EnableClusters is on.
		minX = area.Left - 50 * parms.NodeDistance;
		minY = area.Top - 50 * parms.NodeDistance;
		maxX = area.Right + 50 * parms.NodeDistance;
		maxY = area.Bottom + 50 * parms.NodeDistance;

		map = new SphereSurface(area);
		attenR = Math.Abs(map.Diameter) + 50 * parms.NodeDistance;
		attenL = -Math.Abs(map.Diameter) - 50 * parms.NodeDistance;

		foreach (LayoutVertex node in layoutGraph.Nodes)
		{
			// A stored Z is kept only when Surface3D is Unspecified; otherwise Z comes from the
			// surface.
			if (node.Node.Traits.Contains(View3D.Position) &&
				parms.Surface3D == Surface.Unspecified)
			{
				Point3D coords = (Point3D)node.Node.Traits[View3D.Position];
				node.Z = coords.Z;
			}
			else
				node.Z = map.GetSurfaceZ(node.Center, parms.Surface3D);

			node.SetTag(NODE_DATA, new ForceNodeState());
		}

		foreach (LayoutEdge link in layoutGraph.Links)
			link.SetTag(LINK_DATA, new LinkState());

		// determine the size of the nodes
		foreach (LayoutVertex node in layoutGraph.Nodes)
		{
			RectangleF bounds = node.Bounds;
			// Half the node's average side: a 40 by 20 node gets 15, which lengthens the rest
			// length of its links.
			node.SetTag(NODE_DZ, ((bounds.Width + bounds.Height) / 4d));
		}

		connections = new GraphAdjacency(layoutGraph);

		return true;
	}

	public override void RunIterations(int start, int end)
	{
		double c = parms.RepulsionFactor;
		int iters = parms.IterationCount;
		// Integer division sets the progress stride: 1000 iterations give a step of 10 and 101
		// reported steps; fewer than 200 keep a step of 1.
		float steps = iters / 100;
		int step = 1;
		if (steps > 1)
		{
			step = (int)Math.Floor(steps);
			iters = iters / step + 1;
		}

		if (progresser != null)
			progresser(0, iters);

		for (int iter = start; iter <= end; iter++)
		{
			if (progresser != null && iter % step == 0)
				progresser(iter / step, iters);

			foreach (LayoutVertex vi in layoutGraph.Nodes)
			{
				ForceNodeState vData = (ForceNodeState)vi.GetTag(NODE_DATA);

				vData.DX = vData.DY = vData.DZ = 0;
				vData.EdgeDX = vData.EdgeDY = vData.EdgeDZ = 0;
				vData.RepulsionDX = vData.RepulsionDY = vData.RepulsionDZ = 0;

				foreach (LayoutVertex vu in layoutGraph.Nodes)
				{
					// Linked pairs get no repulsion, only the spring force.
					if (vi == vu || connections.adjacency[vi.Index, vu.Index])
						continue;

					// A node that coincides with another is moved to a random nearby spot until
					// they differ, so the distance below is never zero.
					while ((vi.Center == vu.Center) && vi.Z == vu.Z)
					{
						double angle = rnd.NextDouble() * 2 * Math.PI;
						double distance = parms.NodeDistance * rnd.NextDouble();
						if (distance == 0)
							distance = parms.NodeDistance / 2f;

						PointF center = vu.Center;
						center.X += (float)(distance * Math.Cos(angle));
						center.Y -= (float)(distance * Math.Sin(angle));

						vu.Center = center;
						vu.Z = (float)(parms.NodeDistance / 2f - distance);
					}

					double dx = vu.Center.X - vi.Center.X;
					double dy = vu.Center.Y - vi.Center.Y;
					double dz = vu.Z - vi.Z;

					double lengthSq = dx * dx + dy * dy + dz * dz;
					double length = Math.Sqrt(lengthSq);

					// Magnitude c over distance squared, pointing from vu to vi. With c 100 and a
					// distance of 10 the push is 1.
					double gx = -(c / lengthSq) * (dx / length);
					double gy = -(c / lengthSq) * (dy / length);
					double gz = -(c / lengthSq) * (dz / length);

					vData.RepulsionDX += gx;
					vData.RepulsionDY += gy;
					vData.RepulsionDZ += gz;
				}
			}

			foreach (LayoutEdge link in layoutGraph.Links)
			{
				LayoutVertex vu = link.Origin;
				LayoutVertex vv = link.Destination;
				// Self-loops add no force.
				if (vu == vv)
					continue;

				while ((vu.Center == vv.Center) && vv.Z == vu.Z)
				{
					double angle = rnd.NextDouble() * 2 * Math.PI;
					double distance = parms.NodeDistance * rnd.NextDouble();
					if (distance == 0)
						distance = parms.NodeDistance / 2f;

					PointF center = vv.Center;
					center.X += (float)(distance * Math.Cos(angle));
					center.Y -= (float)(distance * Math.Sin(angle));

					vv.Center = center;
					vv.Z = (float)(parms.NodeDistance / 2f - distance);
				}

				PointF u = vu.Center;
				PointF v = vv.Center;

				double dx = v.X - u.X;
				double dy = v.Y - u.Y;
				double dz = vv.Z - vu.Z;
				double mag = Math.Sqrt(dx * dx + dy * dy + dz * dz);
				// Rest length is NodeDistance plus the mean size term of both ends. With 50, 15
				// and 25 it is 70; it is then multiplied by 4 for two clustered hubs (more than 4
				// links each) or else by the link weight.
				double diff = parms.NodeDistance;
				diff += ((double)vu.GetTag(NODE_DZ) + (double)vv.GetTag(NODE_DZ)) / 2;
				bool cluster = parms.EnableClusters && (vu.LinkCount > 4 && vv.LinkCount > 4);
				diff *= cluster ? 4 : link.Link.Weight;

				// A stretched link (mag above diff) pulls the origin toward the destination, and
				// the destination gets the opposite force. With mag 100 and diff 70 the force is
				// 4.5 along the unit direction.
				double gx = partFactor * (mag - diff) * dx / mag;
				double gy = partFactor * (mag - diff) * dy / mag;
				double gz = partFactor * (mag - diff) * dz / mag;

				ForceNodeState data = vu.GetTag(NODE_DATA) as ForceNodeState;
				data.EdgeDX += gx;
				data.EdgeDY += gy;
				data.EdgeDZ += gz;
					
				data = vv.GetTag(NODE_DATA) as ForceNodeState;
				data.EdgeDX -= gx;
				data.EdgeDY -= gy;
				data.EdgeDZ -= gz;
			}

			double disp = 0;

			foreach (LayoutVertex node in layoutGraph.Nodes)
			{
				ForceNodeState data = node.GetTag(NODE_DATA) as ForceNodeState;

				int count = node.LinkCount;
				// A node with 3 links keeps 0.49 of its edge force.
				if (count > 1)
				{
					double factor = Math.Pow(kValue / 100, count - 1);
					data.EdgeDX *= factor;
					data.EdgeDY *= factor;
					data.EdgeDZ *= factor;
				}

				data.DX += 1 * (data.RepulsionDX + data.EdgeDX);
				data.DY += 1 * (data.RepulsionDY + data.EdgeDY);
				data.DZ += 1 * (data.RepulsionDZ + data.EdgeDZ);

				disp += Math.Abs(data.DX) + Math.Abs(data.DY) + Math.Abs(data.DZ);

				PointF pos = node.Center;
				pos.X += (float)data.DX;
				pos.Y += (float)data.DY;
				float dz = node.Z + (float)data.DZ;

				if (parms.EnableClusters)
				{
					// With clustering on, a move that leaves the extended box is dropped and the
					// node stays put.
					if (pos.X < minX || pos.Y < minY ||
						dz < attenL ||
						pos.X > maxX || pos.Y > maxY ||
						dz > attenR)
					{
						pos = node.Center;
						dz = node.Z;
					}
				}

				// Keeps the node's bounds inside LayoutArea; Z is not clamped.
				if (parms.LayoutArea != RectangleF.Empty)
				{
					float hw = node.Bounds.Width / 2;
					float hh = node.Bounds.Height / 2;
					if (pos.X < parms.LayoutArea.Left + hw)
						pos.X = parms.LayoutArea.Left + hw;
					if (pos.X > parms.LayoutArea.Right - hw)
						pos.X = parms.LayoutArea.Right - hw;
					if (pos.Y < parms.LayoutArea.Top + hh)
						pos.Y = parms.LayoutArea.Top + hh;
					if (pos.Y > parms.LayoutArea.Bottom - hh)
						pos.Y = parms.LayoutArea.Bottom - hh;
				}

				node.Center = pos;
				node.Z = dz;
			}
		}

		// Publishes the result so later runs and RecenterLayout start from these positions.
		foreach (LayoutVertex node in layoutGraph.Nodes)
			node.Node.Traits[View3D.Position] = new Point3D(node.Center.X, node.Center.Y, node.Z);

		if (progresser != null)
			progresser(iters, iters);
	}

	public override void RecenterLayout()
	{
		// update nodes to have new bounding box
		RectangleF bounds = ComputeGraphBounds(layoutGraph);
		
		// Moves the new bounds' top-left back to the top-left of the bounds from Initialize; Z
		// stays as it is.
		float dx = bounds.Left - area.Left;
		float dy = bounds.Top - area.Top;
		
		foreach (LayoutVertex node in layoutGraph.Nodes)
		{				
			PointF center = node.Center;

			center.X -= dx;
			center.Y -= dy;

			node.Center = center;
		}

		foreach (LayoutVertex node in layoutGraph.Nodes)
			node.Node.Traits[View3D.Position] = new Point3D(node.Center.X, node.Center.Y, node.Z);
	}

	public override bool Arrange(IGraph graph, LayoutSettings algorithmSetup, ProgressCallback progressProc)
	{
		if (!Initialize(graph, algorithmSetup, progressProc))
			return false;

		RunIterations(1, parms.IterationCount);
		RecenterLayout();
		return true;
	}
}
