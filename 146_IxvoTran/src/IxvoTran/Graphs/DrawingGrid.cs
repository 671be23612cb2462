using System;
using System.Collections.Generic;

namespace IxvoTran.Graphs
{
	/// <summary>
	///  The grid points of a drawing's vertices and edge bends, and the sizes of its columns and
	///  rows that turn grid points into coordinates.
	/// </summary>
	public class DrawingGrid
	{
		private Graph graph;
		private Dictionary<Vertex, Point> vertexPoints;
		private Dictionary<Edge, List<Point>> edgePoints;
		private int minX, minY;
		private int columns, rows;
		private float[] x;
		private float[] y;

		/// <summary>
		///  Constructs a grid of vertex points only.
		/// </summary>
		public DrawingGrid(Graph graph, Dictionary<Vertex, Point> vertexPoints)
			: this(graph, vertexPoints, new Dictionary<Edge, List<Point>>())
		{
		}

		/// <summary>
		///  Constructs a grid of vertex points and edge points. Every column and row starts one
		///  unit wide, so a point's position is its grid point shifted to start at 0.
		/// </summary>
		public DrawingGrid(Graph graph, Dictionary<Vertex, Point> vertexPoints,
			Dictionary<Edge, List<Point>> edgePoints)
		{
			this.graph = graph;
			this.vertexPoints = vertexPoints;
			this.edgePoints = edgePoints;

			int maxX = 0, maxY = 0;
			minX = int.MaxValue;
			minY = int.MaxValue;
			foreach (Point p in AllPoints())
			{
				minX = Math.Min(minX, p.X);
				minY = Math.Min(minY, p.Y);
				maxX = Math.Max(maxX, p.X);
				maxY = Math.Max(maxY, p.Y);
			}

			if (minX == int.MaxValue)
			{
				minX = minY = 0;
				maxX = maxY = -1;
			}

			columns = maxX - minX + 1;
			rows = maxY - minY + 1;
			x = new float[columns];
			y = new float[rows];
			for (int i = 0; i < columns; i++)
				x[i] = i;
			for (int j = 0; j < rows; j++)
				y[j] = j;
		}

		/// <summary>
		///  Sizes each column to the widest vertex in it plus hGap and each row to the highest
		///  vertex in it plus vGap; a column or row holding no vertex gets the gap alone. The
		///  coordinate of a column or row is then its middle.
		/// </summary>
		public void SetCellDimensions(VertexSizeFunction vertexSize, float hGap, float vGap)
		{
			float[] widths = new float[columns];
			float[] heights = new float[rows];

			foreach (KeyValuePair<Vertex, Point> pair in vertexPoints)
			{
				Size size = vertexSize(pair.Key);
				int c = pair.Value.X - minX;
				int r = pair.Value.Y - minY;
				widths[c] = Math.Max(widths[c], size.Width);
				heights[r] = Math.Max(heights[r], size.Height);
			}

			float offset = 0;
			for (int i = 0; i < columns; i++)
			{
				float width = widths[i] + hGap;
				x[i] = offset + width / 2;
				offset += width;
			}

			offset = 0;
			for (int j = 0; j < rows; j++)
			{
				float height = heights[j] + vGap;
				y[j] = offset + height / 2;
				offset += height;
			}
		}

		/// <summary>
		///  Returns the coordinates of a grid point.
		/// </summary>
		public PointF GetPosition(Point gridPoint)
		{
			return new PointF(x[gridPoint.X - minX], y[gridPoint.Y - minY]);
		}

		private IEnumerable<Point> AllPoints()
		{
			foreach (Point p in vertexPoints.Values)
				yield return p;

			foreach (List<Point> points in edgePoints.Values)
				foreach (Point p in points)
					yield return p;
		}

		/// <summary>
		///  The grid point of each vertex.
		/// </summary>
		public Dictionary<Vertex, Point> VertexPoints
		{
			get { return vertexPoints; }
		}

		/// <summary>
		///  The grid points each edge passes through.
		/// </summary>
		public Dictionary<Edge, List<Point>> EdgePoints
		{
			get { return edgePoints; }
		}

		/// <summary>
		///  The coordinate of each column, from the left.
		/// </summary>
		public float[] X
		{
			get { return x; }
		}

		/// <summary>
		///  The coordinate of each row, from the top.
		/// </summary>
		public float[] Y
		{
			get { return y; }
		}
	}
}
