using System;
using System.Collections.Generic;
using Windows.Foundation;

namespace IxvoTran.Diagramming
{
	internal class PathElement : IComparable
    {
        // element of the A* open set

        internal Tile tile;
		internal double srcDist;
		internal double dstDist;
		internal double sqrFactor;
		internal bool open;
		internal PathElement parent;
		internal List<PathElement> children = 
			new List<PathElement>();

		public PathElement(Tile tile)
		{
			this.tile = tile;
			this.open = true;
			this.parent = null;
		}

		// IComparable method
		public int CompareTo(object obj)
		{
			if (obj == null)
				return 1;

			PathElement pe = obj as PathElement;
			if (pe == null)
				throw new ArgumentException("Object is not a PathElement", nameof(obj));

			if (this == pe)
				return 0;

			// Orders by srcDist first. Ties fall back to the tile's Left and then Top, so the heap
			// order stays deterministic. Only elements on the same tile position compare as 0.
			if (srcDist > pe.srcDist)
				return 1;
			if (srcDist < pe.srcDist)
				return -1;

			// break ties in normal A* manner
			if (tile.Bounds.Left > pe.tile.Bounds.Left)
				return 1;
			if (tile.Bounds.Left < pe.tile.Bounds.Left)
				return -1;
			if (tile.Bounds.Top > pe.tile.Bounds.Top)
				return 1;
			if (tile.Bounds.Top < pe.tile.Bounds.Top)
				return -1; 

			return 0;
		}
	}

	/// <summary>
	/// Binary min-heap stored 1-based: slot 0 holds a placeholder, and the children of slot k are
	/// 2k and 2k+1. The list never shrinks, so slots past count may hold removed elements.
	/// </summary>
	internal class PriorityQueue<T> where T : class
	{
		private List<T> pq;
		private int count;
		private IComparer<T> comparer;

		private delegate bool D(int i, int j);
		private D greater;

		public bool IsEmpty
		{
			get { return count == 0; }
		}


		public PriorityQueue(int capacity)
			: this(capacity, null)
		{ }


		public PriorityQueue(int capacity, IComparer<T> comparer)
		{
			pq = new List<T>(capacity);
			// Placeholder for slot 0, so the root is at index 1.
			pq.Add(default(T));
			count = 0;
			this.comparer = comparer;

			// prepopulate with delegates to avoid 
			// creating a new delegate object every time we compare two elements
			if (this.comparer != null)
				greater = new D(Greater);
			else 
				greater = new D(GreaterComparator);
		}


		public void Insert(T v)
		{
			// Grows the list so that slot count+1 always exists before it is assigned.
			pq.Add(default(T));
			pq[++count] = v;
			Heapify(count);
		}


		/// <summary>
		/// The queue must not be empty; check IsEmpty first.
		/// </summary>
		public T RemoveMin()
		{
			// Moves the minimum to the last live slot and sifts the new root down over the
			// remaining count-1 elements. The minimum is then read from that slot as count drops.
			Exchange(1, count);
			SiftDown(1, count - 1);
			return pq[count--];
		}

		// O(n) !!!
		public void DecreaseKey(T v)
		{
			// v must still be in the heap. IndexOf uses the default equality, which is reference
			// equality for PathElement as shown.
			int ind = pq.IndexOf(v);
			// The element sifts up, then down, so this also restores order if the key grew.
			Heapify(ind);
			SiftDown(ind, count);
		}


		private bool Greater(int i, int j)
		{
			return (comparer.Compare(pq[i], pq[j]) > 0);
		}


		private bool GreaterComparator(int i, int j)
		{
			// Without a comparer, T must implement IComparable, or this call throws.
			return (pq[i] as IComparable).CompareTo(pq[j]) > 0;
		}


		private void Exchange(int i, int j)
		{
			T swap = pq[i];
			pq[i] = pq[j];
			pq[j] = swap;
		}


		private void Heapify(int k)
		{
			// Min-heap rule: a parent larger than its child is swapped upward.
			for (; k > 1 && greater(k / 2, k); k /= 2)
			{
				Exchange(k, k / 2);
			}
		}


		private void SiftDown(int k, int n)
		{
			while (2 * k <= n)
			{
				int j = 2 * k;

				if (j < n)
				{
					// Picks the smaller of the two children, so the smallest child is what moves
					// up.
					bool hj = greater(j, j + 1);
					if (hj)
						j++;
				}

				if (greater(k, j))
				{
					Exchange(k, j);
					k = j;
				}
				else break;
			}
		}
	}

	internal class Segment
	{
		public double extent;
		public bool horizontal;
		public double position;
		public double min;
		public double max;
		public List<Segment> line;
		public int index;


		public Segment(double extent, bool horizontal, double position, DRect tileArea)
		{
			this.extent = extent;
			this.horizontal = horizontal;
			this.position = position;
			// min and max span the tile across the segment's direction: Top and Bottom for a
			// horizontal segment, Left and Right otherwise.
			if (horizontal)
			{
				min = tileArea.Top;
				max = tileArea.Bottom;
			}
			else
			{
				min = tileArea.Left;
				max = tileArea.Right;
			}
		}


		/// <summary>
		/// DPoint is a struct, so only the returned copy carries the shift.
		/// </summary>
		public DPoint Inflate(DPoint p)
		{
			if (horizontal)
				p.X += extent;
			else
				p.Y += extent;
			return p;
		}


		public DPoint Deflate(DPoint p)
		{
			if (horizontal)
				p.X -= extent;
			else
				p.Y -= extent;
			return p;
		}


		public double[] NextPosition
		{
			get
			{
				// Requires 1 <= index <= line.Count-2. Neighbour positions 30 and 10 give {10,
				// 30}.
				double curPos = line[index + 1].position;
				double prevPos = line[index - 1].position;
				if (curPos < prevPos){
					return new double[] { curPos, prevPos };
				}
				return new double[] { prevPos, curPos };
			}
		}

		public override string ToString()
		{
			return "Pos=" + position.ToString() + " Extent=" +
				extent.ToString() + " Min=" + min.ToString() +
				" Max=" + max.ToString() + " Horz=" + horizontal.ToString();
		}
	}


	internal class PathDescriptor
	{
		public DiagramLink link;
		public List<Tile> trace;
		public DPoint originPoint;
		public DPoint destPoint;
		public List<Segment> path;


		public PathDescriptor(DiagramLink link, List<Tile> trace, 
			DPoint source, DPoint destination)
		{
			this.link = link;
			this.trace = trace;
			this.originPoint = source;
			this.destPoint = destination;
		}
	}

	internal class PositionComparer : IComparer<Segment>
	{
		public int Compare(Segment x, Segment y)
		{
			if (x.position < y.position)
				return -1;

			if (x.position > y.position)
				return 1;

			return 0;
		}
	}


	internal class NeighborComparer : IComparer<Segment>
	{
		public int Compare(Segment s1, Segment s2)
		{
			if (s1 == s2)
				return 0;

			// Groups segments by the direction of the neighbour at their origin. Within a group,
			// they sort by that neighbour's position, reversed for group -1.
			int c1 = CompareOrigin(s1);
			int c2 = CompareOrigin(s2);
			int c;
			if (c1 != c2)
				return c1.CompareTo(c2);

			double p1 = CompareOriginPosition(s1);
			double p2 = CompareOriginPosition(s2);
			// Group 0 skips this step, because both origin positions are then double.MinValue or
			// compare on ends.
			if (c1 == -1 && p1 != p2)
				return -p1.CompareTo(p2);

			if (c1 == 1 && p1 != p2)
				return p1.CompareTo(p2);

			c = CompareEnd(s1);
			int ce = CompareEnd(s2);
			if (c != ce)
				return c.CompareTo(ce);

			double cp = CompareEndPosition(s1);
			double cep = CompareEndPosition(s2);
			// Multiplying by c reverses the order for -1 and makes both segments equal when there
			// is no end neighbour.
			return (cep.CompareTo(cp) * c);
		}


		// 1. comparisons

		// returns:
		// -1 if the link goes to the right (right..top (right+, top-) or right..bottom (right+, bottom+))
		// 1 if the link goes to the left
		// 0 if the link goes top-bottom

		private static int CompareOrigin(Segment l)
		{
			List<Segment> line = l.line;
			int lineLength = line.Count - 1;

			int first = 0;
			int last = lineLength;
			int i = l.index;

			// A non-negative extent means the origin neighbour is the previous segment. A negative
			// extent means it is the next one.
			if (l.extent >= 0)
			{
				if (i == first)
					return 0;

				if (line[i - 1].extent >= 0)
					return -1;

				if (line[i - 1].extent < 0)
					return 1;
			}

			if (l.extent < 0)
			{
				// last => there's a neighbor before (left/above), and not below
				if (i == last)
					return 0;

				if (line[i + 1].extent < 0)
					return -1;

				if (line[i + 1].extent >= 0)
					return 1;
			}
			return 0;
		}


		private static double CompareOriginPosition(Segment l)
		{
			List<Segment> line = l.line;
			int lineLength = line.Count - 1;

			int first = 0;
			int last = lineLength;
			int i = l.index;

			if (l.extent >= 0)
			{
				if (i == first)
					return double.MinValue;

				return line[i - 1].position;
			}

			if (l.extent < 0)
			{
				if (i == last)
					return double.MinValue;

				return line[i + 1].position;
			}
			return 0;
		}


		private static int CompareEnd(Segment l)
		{
			List<Segment> line = l.line;
			int lineLength = line.Count - 1;

			int first = 0;
			int last = lineLength;
			int i = l.index;

			if (l.extent < 0)
			{
				// first => there's a neighbor after (to the right/below),and not above
				if (i == first)
					return 0;

				if (line[i - 1].extent >= 0)
					return -1;

				if (line[i - 1].extent < 0)
					return 1;
			}

			if (l.extent >= 0)
			{
				if (i == last)
					return 0;

				if (line[i + 1].extent < 0)
					return -1;

				if (line[i + 1].extent >= 0)
					return 1;
			}
			return 0;
		}


		private static double CompareEndPosition(Segment l)
		{
			List<Segment> line = l.line;
			int lineLength = line.Count - 1;

			int first = 0;
			int last = lineLength;
			int i = l.index;

			if (l.extent < 0)
			{
				// first => there's a neighbor after (to the right/below),and not above
				if (i == first)
					return double.MaxValue;

				return line[i - 1].position;
			}

			if (l.extent >= 0)
			{
				if (i == last)
					return double.MaxValue;

				return line[i + 1].position;
			}
			return 0;
		}
	}

	/// <summary>
	/// Represents a 2D point with <b>double</b> coordinates.
	/// </summary>
	internal struct DPoint
	{
		internal double X;
		internal double Y;

		/// <summary>
		/// Initializes a <b>DPoint</b> instance.
		/// </summary>
		/// <param name="x">X coordinate of the point.</param>
		/// <param name="y">Y coordinate of the point.</param>
		public DPoint(double x, double y)
		{
			X = x;
			Y = y;
		}

		/// <summary>
		/// Initializes a <b>DPoint</b> instance from a <b>Point</b> instance.
		/// </summary>
		/// <param name="p">A <b>Point</b> object.</param>
		public DPoint(Point p)
		{
			X = p.X;
			Y = p.Y;
		}

		/// <summary>
		/// Converts the point to an instance of the Point structure.
		/// </summary>
		/// <returns><b>Point</b> structure with corresponding values.</returns>
		public Point ToPoint()
		{
			return new Point(X, Y);
		}


		/// <summary>
		/// Formats a string containing the X and Y values.
		/// </summary>
		/// <returns>String with X and Y values.</returns>
		public override string ToString()
		{
			return X.ToString() + " " + Y.ToString();
		}

		/// <summary>
		/// Calculates the distance between this and another point.
		/// </summary>
		/// <param name="otherX">X coordinate of the other point.</param>
		/// <param name="otherY">Y coordinate of the other point.</param>
		/// <returns>Distance between two points.</returns>
		internal double Dist(double otherX, double otherY)
		{
			// Euclidean distance: from (0,0) to (3,4) it is 5.
			double dx = X - otherX;
			double dy = Y - otherY;
			return (double)Math.Sqrt(dx * dx + dy * dy);
		}
	}
}
