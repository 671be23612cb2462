/*
 * Holds the cell decomposition used for routing. Create takes the diagram area and adds each
 * visible obstacle node, unless it is an unfolded container, as a cell of mainCell. It then calls
 * mainCell.HQ and, for coarse granularity, merges thin neighbouring pairs. The constructor picks
 * the cost functions that SearchPath calls through penalty and heuristic. px, one millimeter in
 * the diagram's unit, scales every distance threshold.
 */
using System.Collections.Generic;
using System.Windows;
using IxvoTran.Diagramming.Wpf;
using System.Windows.Media;

namespace A
{
#pragma warning disable SA1649
#pragma warning disable SA1402
#pragma warning disable SA1500

	/*
	 * Represents a connector routing graph.
	 */
	internal partial class ConnectorRoutingGraph
	{
		/// <summary>
		/// Root cell covering the whole bounds; cell lookup, drawing and the cell list all start
		/// here.
		/// </summary>
		private PF mainCell;
		private double px;
		/// <summary>
		/// Set by SearchPath and read by the cost functions.
		/// </summary>
		private BSQ startPoint;
		private BSQ endPoint;
		private PenaltyFunc penalty;
		private PenaltyFunc heuristic;
		private Granularity granularity;
		/// <summary>
		/// Both spacings are multiplied by px wherever they are used.
		/// </summary>
		private double gridSpacing;
		private double gridHalfSpacing;

		public ConnectorRoutingGraph(DSQ bounds, double pixelsMm, Granularity granularity, double spacing, double halfSpacing)
		{
			mainCell = new PF(bounds);

			px = pixelsMm;
			this.granularity = granularity;

			if (granularity == Granularity.Coarse)
			{
				penalty = CoarsePenalty;
				heuristic = CoarseEstimate;
			}
			else
			{
				penalty = FinePenalty;
				heuristic = FineEstimate;
			}

			gridSpacing = spacing;
			gridHalfSpacing = halfSpacing;
		}

		private List<PF> GetCells()
		{
			List<PF> cells = new List<PF>();
			mainCell.VQ(cells);
			return cells;
		}

		private void AddCell(DSQ r)
		{
			mainCell.QQ(r);
		}

		public static ConnectorRoutingGraph Create(Diagram diagram, Granularity granularity, double gridSpacing, double gridHalfSpacing)
		{
			// The graph bounds combine the content bounds with diagram.Bounds through DSQ.VQ.
			DSQ bounds = new DSQ(diagram.GetContentBounds(false, false));
			bounds = DSQ.VQ(new DSQ(diagram.Bounds), bounds);

			ConnectorRoutingGraph graph = new ConnectorRoutingGraph(bounds, Constants.GetMillimeter(diagram.MeasureUnit), granularity, gridSpacing, gridHalfSpacing);

			foreach (DiagramNode node in diagram.Nodes)
			{
				if (node.Obstacle)
				{
					// Hidden nodes and unfolded containers (see IsContained) add no cell.
					if (node.Visible && !IsContained(node))
						graph.AddCell(new DSQ(node.GetRotatedBounds()));
				}
			}

			graph.mainCell.HQ();

			// Only coarse graphs merge thin cells; fine graphs keep every cell.
			if (granularity == Granularity.Coarse)
				graph.MergeEqCells();

			return graph;
		}

		private static bool IsContained(DiagramNode node)
		{
			ContainerNode cn = node as ContainerNode;
			return cn != null && !cn.Folded;
		}


		/*
		 * Combines narrow neighboring cells into one.
		 */
		private void MergeEqCells()
		{
			List<PF> cells = GetCells();

			bool flag = false;
			// The thinness limit starts at 5 px and doubles after a pass that merges nothing: 5,
			// 10, 20, 40, and the loop stops at 80.
			int factor = 5;
			do
			{
				List<PF> colls = new List<PF>();
				flag = false;
				foreach (PF cell in cells)
				{
					if (!cell.Removed)
					{
						// A pair qualifies when each cell is the other's only J/V neighbor, either
						// one is thinner than the limit, both have the same obstacle flag, and
						// DSQ.ZQ accepts the rectangles. The merged cell is appended so later
						// passes see it, and the second check does the same across W/K.
						if (cell.Neighbors.J.Count == 1)
						{
							PF cell2 = cell.Neighbors.J[0];
							if (cell2.Neighbors.V.Count == 1)
							{
								if (cell.DRect.KQ() < (double)factor * px || cell2.DRect.KQ() < (double)factor * px)
								{
									if (cell2.Obstacle == cell.Obstacle)
									{
										if (DSQ.ZQ(cell2.DRect, cell.DRect))
										{
											PF item = PF.LQ(cell, cell2);
											colls.Add(item);
											flag = true;
											continue;
										}
									}
								}
							}
						}
						if (cell.Neighbors.W.Count == 1)
						{
							PF cell2 = cell.Neighbors.W[0];
							if (cell2.Neighbors.K.Count == 1)
							{
								if (cell.DRect.CQ() < (double)factor * px || cell2.DRect.CQ() < (double)factor * px)
								{
									if (cell2.Obstacle == cell.Obstacle)
									{
										if (DSQ.TQ(cell2.DRect, cell.DRect))
										{
											PF item = PF.LQ(cell, cell2);
											colls.Add(item);
											flag = true;
										}
									}
								}
							}
						}
					}
				}
				cells.AddRange(colls);
				// continue in a do-while jumps to the condition, so another pass runs at the same
				// limit.
				if (flag)
					continue;

				factor = factor * 2;
			}
			while (factor < 50);
		}

		public void Draw(DrawingContext renderer)
		{
			Pen pen = new Pen(Brushes.LightSkyBlue, 0);
			// Translucent fills let overlapping cells show through.
			Brush brush = new SolidColorBrush(Color.FromArgb(0x19, 0, 0, 255));

			mainCell.NQ(renderer, pen, brush);
		}


		public void DrawObstacles(DrawingContext renderer)
		{
			Pen pen = new Pen(Brushes.LightSkyBlue, 0);
			Brush brush = new SolidColorBrush(Color.FromArgb(0x2d, 255, 0, 0));

			foreach (var cell in GetCells())
				if (cell.Obstacle)
					cell.NQ(renderer, pen, brush);
		}


		public void DrawBoundaries()
		{
			foreach (var cell in GetCells())
			{
			}
		}

	} // class ConnectorRoutingGraph

} // namespace
