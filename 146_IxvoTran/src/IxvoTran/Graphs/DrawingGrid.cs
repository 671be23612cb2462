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

			ResetCells(maxX, maxY);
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

		/// <summary>
		///  Spreads the grid out: every grid point's distance from the top-left grid point is
		///  multiplied by spacing + 1, so spacing empty columns and rows lie between any two used
		///  ones and edges get room to pass beside the vertices. Column and row sizes start at one
		///  unit again.
		/// </summary>
		public void Refine(int spacing)
		{
			int factor = spacing + 1;
			Transform(p => new Point(minX + (p.X - minX) * factor, minY + (p.Y - minY) * factor));
		}

		/// <summary>
		///  Removes the columns and rows that hold no vertex and no edge point, so the drawing
		///  takes no more space than its points need. Column and row sizes start at one unit again.
		/// </summary>
		public void RefineSpace()
		{
			SortedSet<int> usedX = new SortedSet<int>();
			SortedSet<int> usedY = new SortedSet<int>();
			foreach (Point p in AllPoints())
			{
				usedX.Add(p.X);
				usedY.Add(p.Y);
			}

			Dictionary<int, int> newX = new Dictionary<int, int>();
			Dictionary<int, int> newY = new Dictionary<int, int>();
			int index = 0;
			foreach (int value in usedX)
				newX[value] = minX + index++;
			index = 0;
			foreach (int value in usedY)
				newY[value] = minY + index++;

			Transform(p => new Point(newX[p.X], newY[p.Y]));
		}

		/// <summary>
		///  Returns the coordinates of a point an edge passes through: the position of the
		///  edge's end vertex when the point is that vertex's grid point, else the position of the
		///  grid point. The gaps are the widths of the lanes beside the vertices the edge runs in;
		///  a bend in a column or row of a vertex stays in the lane's middle, half a gap from the
		///  vertex's column or row line.
		/// </summary>
		public PointF GetEdgePointPosition(Point gridPoint, Edge edge, float hGap, float vGap)
		{
			PointF position = GetPosition(gridPoint);
			Point origin, destination;
			bool atOrigin = vertexPoints.TryGetValue(edge.Origin, out origin) && origin.Equals(gridPoint);
			bool atDestination = vertexPoints.TryGetValue(edge.Destination, out destination) && destination.Equals(gridPoint);
			if (atOrigin || atDestination)
				return position;

			foreach (Point vertexPoint in vertexPoints.Values)
			{
				if (vertexPoint.Equals(gridPoint))
				{
					// A bend that shares a grid point with another vertex is moved into the lane
					// beside it.
					return new PointF(position.X + hGap / 2, position.Y + vGap / 2);
				}
			}
			return position;
		}

		private void Transform(Func<Point, Point> map)
		{
			List<Vertex> vertices = new List<Vertex>(vertexPoints.Keys);
			foreach (Vertex v in vertices)
				vertexPoints[v] = map(vertexPoints[v]);

			foreach (List<Point> points in edgePoints.Values)
				for (int i = 0; i < points.Count; i++)
					points[i] = map(points[i]);

			int maxX = minX - 1, maxY = minY - 1;
			foreach (Point p in AllPoints())
			{
				maxX = Math.Max(maxX, p.X);
				maxY = Math.Max(maxY, p.Y);
			}

			ResetCells(maxX, maxY);
		}

		/// <summary>
		///  Sizes the grid from (minX, minY) to (maxX, maxY); every column and row starts one unit
		///  wide.
		/// </summary>
		private void ResetCells(int maxX, int maxY)
		{
			columns = maxX - minX + 1;
			rows = maxY - minY + 1;
			x = new float[columns];
			y = new float[rows];
			for (int i = 0; i < columns; i++)
				x[i] = i;
			for (int j = 0; j < rows; j++)
				y[j] = j;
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
