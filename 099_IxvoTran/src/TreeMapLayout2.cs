using IxvoTran.Diagramming;
using IxvoTran.Layout;
using System;
using System.Drawing;
using System.Collections.Generic;

/// <summary>
/// Fills LayoutArea with rectangles whose areas are proportional to node weights, and recurses into
/// each node's Subordinates.
/// </summary>
internal class TreeMapLayout2
{
	Dictionary<ILayoutNode, float> weights;
	TreeMapSettings layout;

	public TreeMapLayout2()
	{
	}

	public bool Layout(IGraph graph, TreeMapSettings layout)
	{
		return Layout(graph, layout, null);
	}

	public bool Layout(IGraph graph, 
		TreeMapSettings layout, ProgressCallback progressProc)
	{
		this.layout = layout;
		List<ILayoutNode> nodes = new List<ILayoutNode>();

		// Weights are recomputed on each call; SubtreeWeight caches them here, and later steps
		// read this table instead of node.Weight.
		weights = new Dictionary<ILayoutNode, float>();

		// gather nodes and calculate total weight
		float totalWeight = 0f;
		foreach (ILayoutNode vertex in graph.Nodes)
		{
			// Only top-level nodes are gathered here; subordinates are laid out inside their
			// master's cell.
			if (vertex.Master == null)
			{
				totalWeight += SubtreeWeight(vertex);
				nodes.Add(vertex);
			}
		}

		if (layout.Squarify)
			SquarifyLayout(
				new List<ILayoutNode>(nodes), layout.LayoutArea, 
				new List<ILayoutNode>(), totalWeight);
		else
			SliceAndDice(nodes, layout.LayoutArea, 
				layout.Orientation == RouteMode.LeftToRight, 
				totalWeight);

		return true;
	}

	void SquarifyLayout(List<ILayoutNode> nodes, RectangleF rect, 
		List<ILayoutNode> row, float totalWeight)
	{
		List<ILayoutNode> copy = new List<ILayoutNode>(nodes);
		// Heaviest nodes come first, which the greedy row building relies on.
		copy.Sort(CompareWeight);
		WorstRatio(copy, rect, row, totalWeight);
	}

	void WorstRatio(List<ILayoutNode> nodes, RectangleF rect, 
		List<ILayoutNode> row, float totalWeight)
	{
		// should child cells be created along the width of rect?
		bool horizontal = rect.Width > rect.Height;
		// width of layout area
		float w = Math.Min(rect.Width, rect.Height);

		// worst weighted ratio of row
		float oldRatio = 0;
		// worst weighted ratio of row + next node
		float newRatio = 0;

		// new row will be row + next new node
		List<ILayoutNode> newRow = 
			new List<ILayoutNode>(row);				

		ILayoutNode head;

		// some nodes are laid out, so new row must be produced
		if (nodes.Count > 0)
		{
			// take the next node
			head = nodes[0];

			// add it to the new row
			newRow.Add(head);

			// calculate area of layout rect
			float rectArea = rect.Width * rect.Height;
			
			// calculate worst ratios for both rows
			oldRatio = WorstRatio(row, w, rectArea * AreaSum(row) / totalWeight);
			newRatio = WorstRatio(newRow, w, rectArea * AreaSum(newRow) / totalWeight);
		}

		// if the worst weighted ratio will be improved,
		// remove the node from the remaining nodes, 
		// create area for the next row which includes it,
		// and try layouting it too
		if (nodes.Count > 0)
		{
			// An empty row gives a ratio of 0, so the first node is always accepted; a later node
			// joins only if the worst ratio does not grow.
			if (oldRatio == 0 || oldRatio >= newRatio)
			{
				nodes.RemoveAt(0);
				WorstRatio(nodes, rect, newRow, totalWeight);
				return;
			}
		}

		// row is ready / no remaining nodes,
		// so produce area for it and layout row
		float halt = LayoutRow(rect, row, !horizontal, totalWeight);

		// The placed row's weight is subtracted so the remaining rectangle stays proportional to
		// the remaining weight.
		totalWeight -= AreaSum(row);

		// shrink layout bounds
		if (horizontal)
		{
			rect.X += halt;
			rect.Width -= halt;
		}
		else
		{
			rect.Y += halt;
			rect.Height -= halt;
		}

		// some nodes are remaining, so produce an area
		// for the next row and layout it starting with
		// this node
		if (nodes.Count > 0) 
			WorstRatio(nodes, rect, new List<ILayoutNode>(), totalWeight);
	}

	float AreaSum(List<ILayoutNode> row)
	{
		float result = 0;
		foreach (ILayoutNode node in row)
			result += weights[node];
		return result;
	}

	void DecreaseBounds(ref RectangleF rect)
	{
		// Padding is split across both sides, so two adjacent cells are separated by one full
		// Padding; MinNodeSize can make a cell larger than its slot.
		float s = -layout.Padding / 2f;
		rect.Inflate(s, s);
		float min = layout.MinNodeSize;
		if (rect.Width < min)
			rect.Width = min;
		if (rect.Height < min)
			rect.Height = min;
	}

	float LayoutRow(RectangleF rect, List<ILayoutNode> row, 
		bool horizontal, float totalWeight)
	{
		float rectArea = rect.Width * rect.Height;
		float w = horizontal ? rect.Width : rect.Height;

		float rowWeight = 0;
		foreach (ILayoutNode node in row)
			rowWeight += weights[node];

		// Example: a 100x50 area, total weight 10 and row weight 4 give a row area of 2000; with w
		// = 50, h = 40.
		float rowArea = totalWeight != 0 ? rectArea * rowWeight / totalWeight : 0;
		float h = w != 0 ? rowArea / w : 0;

		float p = horizontal ? rect.X : rect.Y;

		foreach (ILayoutNode node in row)
		{
			float weight = weights[node];
			float extent = h != 0 ? rowArea * weight / rowWeight / h : 0;

			RectangleF cell = horizontal ? 
				new RectangleF(p, rect.Y, 
					extent, h) :
				new RectangleF(rect.X, p, 
					h, extent);

			DecreaseBounds(ref cell);

			// set bounds of node (element in row)
			node.Bounds = cell;

			// advance pointer
			p += extent;

			if (node.Subordinates != null)
			{
				List<ILayoutNode> subNodes = new List<ILayoutNode>();
				foreach (ILayoutNode child in node.Subordinates)
					subNodes.Add(child);

				RectangleF childBounds = TreeMapChildBounds(node);
				DecreaseBounds(ref childBounds);

				// The node's own weight is passed as the total because it equals the sum of its
				// children's weights.
				SquarifyLayout(subNodes, childBounds, new List<ILayoutNode>(), weight);
			}
		}

		// return height of row
		return h;
	}

	void SliceAndDice(List<ILayoutNode> nodes, RectangleF rect, 
		bool dirHorz, float totalWeight)
	{
		// halt is the running edge where the next slice begins; each node's slice is its weight
		// fraction of the dimension.
		float halt = dirHorz ? rect.X : rect.Y;
		float dimension = dirHorz ? rect.Width : rect.Height;

		foreach (ILayoutNode node in nodes)
		{
			float w = dimension * weights[node] / totalWeight;

			RectangleF newRect = dirHorz ? 
				new RectangleF(halt, rect.Y, w, rect.Height) :
				new RectangleF(rect.X, halt, rect.Width, w);

			DecreaseBounds(ref newRect);

			// set bounds of node (element in row)
			node.Bounds = newRect;

			if (node.Subordinates != null)
			{
				List<ILayoutNode> subNodes = new List<ILayoutNode>();
				foreach (ILayoutNode child in node.Subordinates)
					subNodes.Add(child);

				RectangleF childBounds = TreeMapChildBounds(node);
				DecreaseBounds(ref childBounds);

				// Children slice along the other axis, which gives the alternating slice-and-dice
				// pattern.
				SliceAndDice(subNodes, childBounds, !dirHorz, weights[node]);
			}

			// advance pointer
			halt += w;
		}
	}

	// Worst ratio is the largest ratio among
	// all nodes of a row. A node's ratio is
	// max(w*w*r/(s*s), s*s/(w*w*r)) where
	// w is the width (shorter side) of the
	// layout rectangle, r is the weight of
	// the node, s is the total weight of all
	// nodes. The worst ratio is used to tell
	// if nodes worth adding to a new row.
	float WorstRatio(List<ILayoutNode> row, float w, float s)
	{
		float result = 0;

		float rowWeight = 0;
		foreach (ILayoutNode node in row)
		{
			float weight = weights[node];
			rowWeight += weight;
		}

		foreach (ILayoutNode node in row)
		{
			float weight = weights[node];
			float r = s * weight / rowWeight;
			result = Math.Max(result,
				Math.Max(
					w * w * r / (s * s),
					s * s / (w * w * r)));
		}
		return result;
	}

	// Accumulates total weight for a tree node.
	// Leaf nodes always have weights, interior
	// nodes become nodes with weight equal to the
	// sum of weights of their children. Weights of
	// all nodes are stored in the weights table.
	float SubtreeWeight(ILayoutNode node)
	{
		// A node already in the table is not summed again, so a node reachable twice is weighted
		// once.
		if (weights.ContainsKey(node))
			return weights[node];

		if (node.Subordinates == null)
		{
			weights[node] = node.Weight;
			return node.Weight;
		}

		float weight = 0;
		foreach (ILayoutNode child in node.Subordinates)
			weight += SubtreeWeight(child);

		weights[node] = weight;
		return weight;
	}

	RectangleF TreeMapChildBounds(ILayoutNode node)
	{
		RectangleF rect = node.Bounds;

		if (node.Traits.Contains(TreeMapLayoutTraits.HeaderSize))
		{
			float headerSize = (float)node.Traits[TreeMapLayoutTraits.HeaderSize];
			// A header taller than the cell would leave no room, so in that case the bottom half
			// is used instead.
			if (headerSize < rect.Height)
			{
				rect.Y += headerSize;
				rect.Height -= headerSize;
			}
			else
			{
				rect.Y += rect.Height / 2f;
				rect.Height /= 2f;
			}
		}

		if (node.Subordinates != null)
			rect.Inflate(-layout.ContainerPadding, 
				-layout.ContainerPadding);

		return rect;
	}

	int CompareWeight(ILayoutNode n1, ILayoutNode n2)
	{
		// Arguments are swapped to sort in descending weight order.
		return weights[n2].CompareTo(weights[n1]);
	}
}
