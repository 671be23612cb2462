/*
 * Provides the step costs and the remaining-distance estimates for the cell search in SearchPath.
 * The constructor binds either CoarsePenalty and CoarseEstimate or FinePenalty and FineEstimate to
 * the penalty and heuristic delegates. A step is priced from the border through which the route
 * enters the current cell and the border through which it leaves, both found with PF.CQ. On the
 * first step there is no previous cell, so the entry border collapses to startPoint. startPoint
 * and endPoint are set by SearchPath before any cost is computed. Both penalties raise the cost
 * inside thin cells that are flanked by obstacles.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IxvoTran.Diagramming.Wpf;
using System.Windows;

namespace A
{
	internal partial class ConnectorRoutingGraph
	{
		/// <summary>
		/// Signature shared by the penalty and heuristic delegates; previous is null for the step
		/// out of the start cell.
		/// </summary>
		private delegate double PenaltyFunc(PF previous, PF current, PF next);

		private static BSQ Center(BSQ[] segment)
		{
			return new BSQ(
				(segment[0].V + segment[1].V) / 2.0,
				(segment[0].K + segment[1].K) / 2.0);
		}

		private static BSQ Center(BSQ a, BSQ b)
		{
			return new BSQ(
				(a.V + b.V) / 2.0,
				(a.K + b.K) / 2.0);
		}

		/// <summary>
		/// Compares the K values of the two border ends with JSQ.V.
		/// </summary>
		private static bool IsVertical(BSQ[] a)
		{
			return JSQ.V(a[0].K, a[1].K);
		}

		private static double Distance(BSQ a, BSQ b)
		{
			double dy = b.V - a.V;
			double dx = b.K - a.K;
			return (double)Math.Sqrt(dy * dy + dx * dx);
		}

		private static double ManhattanDistance(BSQ a, BSQ b)
		{
			double dy = b.V - a.V;
			double dx = b.K - a.K;
			return Math.Abs(dy) + Math.Abs(dx);
		}

		/// <summary>
		/// Ranges are open, so touching ends do not count: [0,5] and [5,10] give false.
		/// </summary>
		internal static bool Overlaps(double min1, double max1, double min2, double max2)
		{
			if (min1 >= max2)
				return false;
			if (min2 >= max1)
				return false;
			return true;
		}

		internal static bool SameRange(double min1, double max1, double min2, double max2)
		{
			if (min1 != min2)
				return false;
			if (max1 != max2)
				return false;
			return true;
		}

		/// <summary>
		/// Prices crossing current as the Manhattan distance between the midpoints of the entry and
		/// exit borders, plus a detour charge. Example: midpoints 30 px apart with a turn cost 30
		/// px + gridSpacing*px.
		/// </summary>
		public double FinePenalty(PF previous, PF current, PF next)
		{
			BSQ[] from = previous == null ?
				new BSQ[] { startPoint, startPoint } :
				previous.CQ(current);

			BSQ[] to = current.CQ(next);

			double cost = ManhattanDistance(Center(from), Center(to));

			// offsetY and offsetX mean both borders have the same orientation but lie on different
			// lines; such a straight crossing gets no turn charge.
			bool offsetY = IsVertical(from) && IsVertical(to) && from[0].K != to[0].K;
			bool offsetX = !IsVertical(from) && !IsVertical(to) && from[0].V != to[0].V;

			// Twice gridSpacing is charged when the step heads away from endPoint. This is the
			// case when the next cell lies wholly past startPoint (on the first step), or past
			// current's far edge, while endPoint is on the other side.
			if (previous == null && (
				startPoint.K > next.DRect.W && startPoint.K < endPoint.K ||
				startPoint.K < next.DRect.K && startPoint.K > endPoint.K ||
				startPoint.V > next.DRect.J && startPoint.V < endPoint.V ||
				startPoint.V < next.DRect.V && startPoint.V > endPoint.V))
			{
				cost += 2 * gridSpacing * px;
			}
			else if (
				current.DRect.K >= next.DRect.W && current.DRect.K < endPoint.K ||
				current.DRect.W <= next.DRect.K && current.DRect.W > endPoint.K ||
				current.DRect.V >= next.DRect.J && current.DRect.V < endPoint.V ||
				current.DRect.J <= next.DRect.V && current.DRect.J > endPoint.V)
			{
				cost += 2 * gridSpacing * px;
			}
			else if (!offsetY && !offsetX)
			{
				cost += gridSpacing * px;
			}

			// A thin cell whose K or W neighbors include an obstacle costs five times as much, so
			// an 8 px step becomes 40 px. The exception is an offset-straight crossing of at most
			// 10 px.
			if (current.DRect.CQ() < 5 * px)
			{
				if (!offsetY || cost > 10 * px)
				{
					if (HasObstacle(current.Neighbors.K) || HasObstacle(current.Neighbors.W))
						return 5 * cost;
				}
			}

			if (current.DRect.KQ() < 5 * px)
			{
				if (!offsetX || cost > 10 * px)
				{
					if (HasObstacle(current.Neighbors.V) || HasObstacle(current.Neighbors.J))
						return 5 * cost;
				}
			}

			return cost;
		}

		/// <summary>
		/// Prices a step as the shortest distance between the ends of the entry and exit borders,
		/// so crossing near a shared corner is cheap. The thin-cell rule instead returns five times
		/// the midpoint distance.
		/// </summary>
		public double CoarsePenalty(PF previous, PF current, PF next)
		{
			BSQ[] from = previous == null ?
				new BSQ[] { startPoint, startPoint } :
				previous.CQ(current);

			BSQ[] to = current.CQ(next);

			double bendPenalty = double.MaxValue;
			for (int i = 0; i < 2; i++)
			{
				for (int j = 0; j < 2; j++)
				{
					double dist = Distance(from[i], to[j]);
					if (dist < bendPenalty)
						bendPenalty = dist;
				}
			}
			// When the borders touch, the shorter border length is used instead (the next border's
			// length when leaving the start point), so the step cost is never zero.
			if (bendPenalty == 0)
				bendPenalty = previous == null ?
					Distance(to[0], to[1]) :
					Math.Min(Distance(from[0], from[1]), Distance(to[0], to[1]));

			double centerDistance = Distance(Center(from), Center(to));

			bool bothVertical = IsVertical(from) && IsVertical(to);
			if (current.DRect.CQ() < 5 * px)
			{
				if (!bothVertical || centerDistance > 10 * px)
				{
					if (HasObstacle(current.Neighbors.K) || HasObstacle(current.Neighbors.W))
						return 5 * centerDistance;
				}
			}

			bool bothHorizontal = !IsVertical(from) && !IsVertical(to);
			if (current.DRect.KQ() < 5 * px)
			{
				if (!bothHorizontal || centerDistance > 10 * px)
				{
					if (HasObstacle(current.Neighbors.V) || HasObstacle(current.Neighbors.J))
						return 5 * centerDistance;
				}
			}

			return bendPenalty;
		}

		/// <summary>
		/// Estimate is cell.DRect.DQ(endPoint) plus a detour term. The term is 2*gridSpacing*px
		/// when the step from the start cell heads away from endPoint, and gridSpacing*px when an
		/// inner step does.
		/// </summary>
		public double FineEstimate(PF bestFromCell, PF cell, PF endCell)
		{
			double penalty = 0.0;

			if (bestFromCell != null && bestFromCell.DRect.NQ(startPoint) && (
				startPoint.K > cell.DRect.W && startPoint.K < endPoint.K ||
				startPoint.K < cell.DRect.K && startPoint.K > endPoint.K ||
				startPoint.V > cell.DRect.J && startPoint.V < endPoint.V ||
				startPoint.V < cell.DRect.V && startPoint.V > endPoint.V))
			{
				penalty = (2 * gridSpacing) * px;
			}
			else if (bestFromCell != null && cell != endCell)
			{
				if (bestFromCell.DRect.K >= cell.DRect.W && bestFromCell.DRect.K < endPoint.K
					|| bestFromCell.DRect.W <= cell.DRect.K && bestFromCell.DRect.W > endPoint.K
					|| bestFromCell.DRect.V >= cell.DRect.J && bestFromCell.DRect.V < endPoint.V
					|| bestFromCell.DRect.J <= cell.DRect.V && bestFromCell.DRect.J > endPoint.V)
				{
					penalty = gridSpacing * px;
				}
			}

			return penalty + cell.DRect.DQ(endPoint);
		}

		/// <summary>
		/// Sum of the gaps between the two rectangles on each axis; an axis where the rectangles
		/// overlap adds zero. Example: cell J=10 and end cell V=30, with overlapping K ranges,
		/// gives 20.
		/// </summary>
		public double CoarseEstimate(PF previous, PF cell, PF endCell)
		{
			double dx = 0.0;
			if (cell.DRect.J < endCell.DRect.V)
				dx = endCell.DRect.V - cell.DRect.J;
			if (cell.DRect.V > endCell.DRect.J)
				dx = cell.DRect.V - endCell.DRect.J;

			double dy = 0.0;
			if (cell.DRect.W < endCell.DRect.K)
				dy = endCell.DRect.K - cell.DRect.W;
			if (cell.DRect.K > endCell.DRect.W)
				dy = cell.DRect.K - endCell.DRect.W;

			return dx + dy;
		}

		private static bool HasObstacle(List<PF> cells)
		{
			foreach (PF cell in cells)
			{
				if (cell.Obstacle)
					return true;
			}
			return false;
		}

		/// <summary>
		/// True when an obstacle cell's V..J range holds x, ends included.
		/// </summary>
		private static bool ContainsObstacle(List<PF> cells, double x)
		{
			foreach (PF cell in cells)
			{
				if (cell.Obstacle)
				{
					if (cell.DRect.V <= x && x <= cell.DRect.J)
						return true;
				}
			}
			return false;
		}
	}
}
