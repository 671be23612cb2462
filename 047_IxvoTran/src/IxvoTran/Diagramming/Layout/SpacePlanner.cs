namespace IxvoTran.Diagramming.Layout
{
	using System;
	using System.Collections;
	using Microsoft.Maui.Graphics;

	using Size = Microsoft.Maui.Graphics.Size;
	using Rect = Microsoft.Maui.Graphics.Rect;

#pragma warning disable 1591

	/// <summary>
	/// Plans the free space between the nodes that LayoutRouter routes through. The nodes' area,
	/// grown by the smallest node size on each side, is cut around every node twice: into wide
	/// spaces (bands across the whole space above and below a node, node-high pieces beside it;
	/// Result.Columns) and into tall spaces (bands along the whole space left and right of a node,
	/// node-wide pieces above and below it; Result.Rows). Each space is listed in the data of the
	/// nodes it borders, under the side of the node it lies on ("Top", "Down", "Left", "Right").
	/// </summary>
	class SpacePlanner
	{
		// Spaces thinner than this are dropped.
		private const double MinSpace = 1;
		private static readonly string[] sides = new string[] { "Right", "Down", "Left", "Top" };

		private NodeCollection nodes;
		private ArrayList layouts = new ArrayList();
		private GroupSet result = new GroupSet();
		private Rect boundaryRect = IxvoTran.Empty.Rect;
		private double maxGap;

		/// <summary>
		/// Plans the spaces at once; nodeSize is the routers' node size option and sets no space.
		/// </summary>
		public SpacePlanner(NodeCollection nodes, Size nodeSize)
		{
			this.nodes = nodes;
			if (nodes.Count == 0)
				return;

			Rect first = nodes[0].Bounds;
			double left = first.Left, top = first.Top, right = first.Right, bottom = first.Bottom;
			double minWidth = first.Width, minHeight = first.Height;
			for (int i = 1; i < nodes.Count; i++)
			{
				Rect bounds = nodes[i].Bounds;
				left = Math.Min(left, bounds.Left);
				top = Math.Min(top, bounds.Top);
				right = Math.Max(right, bounds.Right);
				bottom = Math.Max(bottom, bounds.Bottom);
				minWidth = Math.Min(minWidth, bounds.Width);
				minHeight = Math.Min(minHeight, bounds.Height);
				maxGap = Math.Max(maxGap, NearestEdgeGap(bounds, nodes[i - 1].Bounds));
			}
			boundaryRect = new Rect(left - minWidth, top - minHeight,
				Math.Max(right + 2 * minWidth - left, 1), Math.Max(bottom + 2 * minHeight - top, 1));

			ArrayList wide = PlanSpaces(true);
			wide.Sort(new RectOrderComparer(RectOrderComparer.RowSortDirection.Descending));
			AddGroup(result.Columns, wide);
			ArrayList tall = PlanSpaces(false);
			tall.Sort(new RectColumnComparer(RectColumnComparer.ColumnSortDirection.Ascending));
			AddGroup(result.Rows, tall);
		}

		void AddGroup(ArrayList groups, ArrayList spaces)
		{
			ItemGroup group = new ItemGroup();
			group.Members = spaces;
			groups.Add(group);
			layouts.AddRange(spaces);
		}

		/// <summary>
		/// The smaller, over both axes, of the nearest distance between an edge of one rectangle and
		/// an edge of the other along that axis.
		/// </summary>
		static double NearestEdgeGap(Rect a, Rect b)
		{
			double x = Math.Min(Math.Min(Math.Abs(a.Left - b.Left), Math.Abs(a.Left - b.Right)),
				Math.Min(Math.Abs(a.Right - b.Left), Math.Abs(a.Right - b.Right)));
			double y = Math.Min(Math.Min(Math.Abs(a.Top - b.Top), Math.Abs(a.Top - b.Bottom)),
				Math.Min(Math.Abs(a.Bottom - b.Top), Math.Abs(a.Bottom - b.Bottom)));
			return Math.Min(x, y);
		}

		/// <summary>
		/// The common part of two rectangles that overlap or share an edge; false when they are
		/// apart or meet only at a corner.
		/// </summary>
		static bool Touches(Rect a, Rect b, out Rect common)
		{
			double x = Math.Max(a.Left, b.Left), y = Math.Max(a.Top, b.Top);
			double width = Math.Min(a.Right, b.Right) - x, height = Math.Min(a.Bottom, b.Bottom) - y;
			common = new Rect(x, y, width, height);
			return width >= 0 && height >= 0 && (width > 0 || height > 0);
		}

		/// <summary>
		/// Starts from the whole boundary as one space and cuts out the nodes from top to bottom;
		/// a space a node touches is replaced by the pieces around the node, which the nodes that
		/// bordered the old space take over in their side lists where they border them.
		/// </summary>
		ArrayList PlanSpaces(bool wide)
		{
			ArrayList spaces = new ArrayList();
			spaces.Add(boundaryRect);
			Hashtable borders = new Hashtable();

			ArrayList sorted = new ArrayList(nodes);
			sorted.Sort(new RectOrderComparer(RectOrderComparer.RowSortDirection.Descending));
			foreach (ITreeMapNode node in sorted)
			{
				Rect common;
				ArrayList hit = new ArrayList();
				foreach (Rect space in spaces)
				{
					if (Touches(space, node.Bounds, out common))
					{
						hit.Add(space);
						AddBorder(borders, space, node);
					}
				}

				foreach (Rect space in hit)
				{
					Touches(space, node.Bounds, out common);
					spaces.Remove(space);
					ArrayList pieces = Split(node, common, space, wide);
					foreach (Rect piece in pieces)
					{
						if (!spaces.Contains(piece))
							spaces.Add(piece);
						AddBorder(borders, piece, node);
					}

					if (!borders.Contains(space))
						continue;
					bool changed = false;
					foreach (ITreeMapNode other in (ArrayList)borders[space])
					{
						Rect b = other.Bounds;
						Rect near = new Rect(b.X - MinSpace, b.Y - MinSpace, b.Width + MinSpace, b.Height + MinSpace);
						foreach (string side in sides)
						{
							ArrayList list = other.data[side] as ArrayList;
							if (list == null || !list.Contains(space))
								continue;
							bool taken = false;
							foreach (Rect piece in pieces)
							{
								if (!Touches(piece, near, out common) || list.Contains(piece))
									continue;
								list.Add(piece);
								AddBorder(borders, piece, other);
								taken = true;
							}
							// A node keeps the old space unless a piece of it took its place.
							if (taken)
								list.Remove(space);
							changed |= taken;
						}
					}
					if (changed)
						borders.Remove(space);
				}
			}
			return spaces;
		}

		static void AddBorder(Hashtable borders, Rect space, ITreeMapNode node)
		{
			ArrayList list = borders[space] as ArrayList;
			if (list == null)
				borders[space] = list = new ArrayList();
			if (!list.Contains(node))
				list.Add(node);
		}

		/// <summary>
		/// The right, bottom, left and top pieces of the space around the node's part of it
		/// (obstacle); wide pieces above and below span the space, tall pieces beside it do. Each
		/// piece is listed on the node under its side.
		/// </summary>
		ArrayList Split(ITreeMapNode node, Rect obstacle, Rect space, bool wide)
		{
			Rect[] pieces;
			if (wide)
				pieces = new Rect[] {
					new Rect(obstacle.Right, obstacle.Y, Math.Max(MinSpace, space.Right - obstacle.Right), obstacle.Height),
					new Rect(space.X, obstacle.Bottom, space.Width, Math.Max(MinSpace, space.Bottom - obstacle.Bottom)),
					new Rect(space.X, obstacle.Y, Math.Max(MinSpace, obstacle.Left - space.X), obstacle.Height),
					new Rect(space.X, space.Y, space.Width, Math.Max(MinSpace, obstacle.Top - space.Y)) };
			else
				pieces = new Rect[] {
					new Rect(obstacle.Right, space.Y, Math.Max(MinSpace, space.Right - obstacle.Right), space.Height),
					new Rect(obstacle.X, obstacle.Bottom, obstacle.Width, Math.Max(MinSpace, space.Bottom - obstacle.Bottom)),
					new Rect(space.X, space.Y, Math.Max(MinSpace, obstacle.Left - space.X), space.Height),
					new Rect(obstacle.X, space.Y, obstacle.Width, Math.Max(MinSpace, obstacle.Top - space.Y)) };

			ArrayList kept = new ArrayList();
			for (int i = 0; i < pieces.Length; i++)
			{
				if (pieces[i].Width <= MinSpace || pieces[i].Height <= MinSpace)
					continue;
				kept.Add(pieces[i]);
				ArrayList list = node.data[sides[i]] as ArrayList;
				if (list == null)
					node.data[sides[i]] = list = new ArrayList();
				if (!list.Contains(pieces[i]))
					list.Add(pieces[i]);
			}
			return kept;
		}

		/// <summary>
		/// Every planned space, the wide ones first.
		/// </summary>
		public ArrayList Layouts
		{
			get { return layouts; }
		}

		/// <summary>
		/// The spaces in groups: Rows holds the tall spaces (left to right), Columns the wide ones
		/// (top to bottom).
		/// </summary>
		public GroupSet Result
		{
			get { return result; }
		}

		/// <summary>
		/// The nodes' area grown by the smallest node width and height on each side.
		/// </summary>
		public Rect BoundaryRect
		{
			get { return boundaryRect; }
		}

		/// <summary>
		/// The largest nearest-edge gap between two nodes that follow each other in the collection.
		/// </summary>
		public double MaxGap
		{
			get { return maxGap; }
		}
	}
}
#pragma warning restore 1591
