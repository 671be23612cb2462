using System;
using System.Collections.Generic;
using System.Linq;

namespace IxvoTran.Graphs
{
	/// <summary>
	/// One vertex per interval, in list order, with an edge between every pair of intersecting
	/// intervals.
	/// </summary>
	public class IntervalGraph : Graph
	{
		public IntervalGraph(IList<Interval> intervals)
		{
			VertexByInterval = new Dictionary<Interval,Vertex>();

			// create vertices //
			foreach (Interval i in intervals)
			{
				Vertex v = new Vertex();
				this.vertices.Add(v);
				this.VertexByInterval[i] = v;
			}

			// create edges (interval intersections) //
			for (int i = 0; i < intervals.Count - 1; i++)
				for (int j = i + 1; j < intervals.Count; j++)
				{
					Interval iInt = intervals[i];
					Interval jInt = intervals[j];
					if (iInt.Intersects(jInt))
					{
						// Relies on vertices[i] matching intervals[i], which holds because
						// vertices were added in the same order.
						Edge e = this.AddEdge(vertices[i], vertices[j]);
					}
				}

			this.IntervalList = new List<Interval>(intervals);
		}

		/// <summary>
		/// Finds a set of non-intersecting intervals with maximal summary weight.
		/// </summary>
		/// <remarks>
		/// The weight of each interval is the weight of its vertex. By default
		/// vertex weights are 1, therefore in this situation the method finds a
		/// set of intervals with maximum cardinality.<br/>
		/// </remarks>
		public List<Vertex> MaxWeightedIndependentSet()
		{
			// Builds the complement graph: non-intersecting intervals become adjacent, so an
			// independent set here is a clique there.
			Graph graph = new Graph();
			foreach (Vertex v in this.vertices)
			{
				Vertex newV = graph.AddVertex(v.debugId);
				newV.Weight = v.Weight;
			}
			for (int i = 0; i < vertices.Count - 1; i++)
			{
				for (int j = i + 1; j < vertices.Count; j++)
					if (!vertices[i].AdjacentTo(vertices[j]))
						graph.AddEdge(graph.Vertices[i], graph.Vertices[j]);
			}
			// Indices let each complement vertex find its interval and its original vertex by
			// position.
			graph.SetItemIndices();

			// make orientation conforming to points' weights
			foreach (Edge e in graph.Edges)
			{
				// Orienting every edge from the interval with the smaller Min makes the complement
				// a transitive DAG, which the clique search requires.
				int fromI = e.Origin.index, toI = e.Destination.index;
				if (this.IntervalList[fromI].Min > this.IntervalList[toI].Min)
					e.Reverse();
			}

			List<Vertex> result = graph.MaxWeightedCliqueOfTransitiveDAG();
			List<Vertex> indepVertices = new List<Vertex>();
			foreach (Vertex v in result)
			{
				Vertex vertex = this.vertices[v.index];
				indepVertices.Add(vertex);
			}

			return indepVertices;
		}

		internal IList<Interval> IntervalList;
		internal Dictionary<Interval, Vertex> VertexByInterval;

		public IList<Interval> Intervals
		{
			get { return this.IntervalList; }
		}
	}

	//-----------------------------------------------------------------------------

	/// <summary>
	/// Represents an interval with minimum and maximum.
	/// </summary>
	public class Interval
	{
		public Interval(double min, double max)
		{
			this.min = min;
			this.max = max;
		}

		/// <summary>
		/// Gets or sets the interval's minimum.
		/// </summary>
		public double Min
		{
			get { return min; }
			set { min = value; }
		}

		/// <summary>
		/// Gets or sets the interval's maximum.
		/// </summary>
		public double Max
		{
			get { return max; }
			set { max = value; }
		}

		public bool Contains(Interval interval)
		{
			return (this.min <= interval.min &&
				interval.max <= this.max);
		}

		/// <summary>
		/// Touching endpoints do not count, so [1,2] and [2,3] do not intersect.
		/// </summary>
		public bool Intersects(Interval interval)
		{
			if (this.min >= interval.max)
				return false;
			if (interval.min >= this.max)
				return false;
			return true;
		}

		/// <summary>
		/// True only for a partial overlap; nesting, including equal intervals, returns false.
		/// </summary>
		public bool Overlaps(Interval interval)
		{
			if (interval.Contains(this))
				return false;
			if (this.Contains(interval))
				return false;
			return this.Intersects(interval);
		}

		public override string ToString()
		{
			return min + "-" + max;
		}

		private double min;
		private double max;
	}
}
