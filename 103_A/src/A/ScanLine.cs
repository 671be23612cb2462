/*
 * A row band holds the half-open rows in Span and the Edges list, which is read in pairs as the
 * start and end of each column run in ascending position. Region code cuts bands by rows with
 * Split, merges or intersects their edge lists, and reads them back through GetBounds,
 * OverlapsColumns and pairwise loops.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace A
{
	internal class ScanLine
	{
		public Span Span = new Span();

		public List<Edge> Edges = new List<Edge>();

		public ScanLine()
		{
		}

		public ScanLine Clone()
		{
			return new ScanLine
			{
				Span = this.Span.Clone(),
				Edges = this.CloneEdges()
			};
		}

		/// <summary>
		/// Cuts the band at the other span's ends that fall inside it. Every piece gets its own
		/// copy of all edges, including pieces outside span.
		/// </summary>
		public List<ScanLine> Split(Span span)
		{
			List<Span> list = this.Span.Split(span);
			List<ScanLine> lines = new List<ScanLine>();
			foreach (Span current in list)
			{
				ScanLine item = new ScanLine
				{
					Span = current,
					Edges = this.CloneEdges()
				};
				lines.Add(item);
			}
			return lines;
		}

		public List<ScanLine> Split(ScanLine other)
		{
			return this.Split(other.Span);
		}

		/// <summary>
		/// Fuses overlapping runs by counting how many are open: only a start that raises the depth
		/// from 0 to 1 and an end that lowers it from 1 to 0 are kept. The list is rebuilt only
		/// when the depth somewhere exceeds 1. Example: 1 start, 4 start, 5 end, 7 end becomes 1
		/// start, 7 end.
		/// </summary>
		public void MergeOverlaps()
		{
			int maxDepth = 0;
			int depth = 0;
			foreach (Edge current in this.Edges)
			{
				if (current.IsStart)
				{
					depth++;
				}
				else
				{
					depth--;
				}
				maxDepth = Math.Max(depth, maxDepth);
			}
			depth = 0;
			if (maxDepth > 1)
			{
				List<Edge> list = new List<Edge>();
				foreach (Edge current in this.Edges)
				{
					if (current.IsStart)
					{
						depth++;
						if (depth == 1)
						{
							list.Add(current);
						}
					}
					else
					{
						if (depth == 1)
						{
							list.Add(current);
						}
						depth--;
					}
				}
				this.Edges = list;
			}
		}

		public List<Edge> CloneEdges()
		{
			List<Edge> list = new List<Edge>();
			foreach (Edge current in this.Edges)
			{
				list.Add(current.Clone());
			}
			return list;
		}

		public static ScanLine FromRectangle(KOM rectangle)
		{
			return new ScanLine
			{
				Span = 
				{
					Start = rectangle.Top,
					End = rectangle.Bottom
				},
				Edges = 
				{
					new Edge(rectangle.Left, true),
					new Edge(rectangle.Right, false)
				}
			};
		}

		public bool HasSameEdges(ScanLine other)
		{
			if (other.Edges.Count != this.Edges.Count)
			{
				return false;
			}
			for (int i = 0; i < this.Edges.Count; i++)
			{
				if (!this.Edges[i].IsSameAs(other.Edges[i]))
				{
					return false;
				}
			}
			return true;
		}

		public bool OverlapsRows(int start, int end)
		{
			return this.Span.Start < end && this.Span.End > start;
		}

		/// <summary>
		/// Stops at the first run starting at or past end, which relies on ascending edges.
		/// </summary>
		public bool OverlapsColumns(int start, int end)
		{
			for (int i = 0; i < this.Edges.Count; i += 2)
			{
				int left = this.Edges[i].Position;
				int right = this.Edges[i + 1].Position;
				if (left >= end)
				{
					break;
				}
				if (right > start)
				{
					return true;
				}
			}
			return false;
		}

		public void IntersectColumns(int start, int end)
		{
			Edge item = new Edge(start, true);
			Edge item2 = new Edge(end, false);
			this.Intersect(new Edge[]
			{
				item,
				item2
			});
		}

		/// <summary>
		/// Removes [start, end) by intersecting with two runs that reach out to int.MinValue and
		/// int.MaxValue on either side of it.
		/// </summary>
		public void ExcludeColumns(int start, int end)
		{
			Edge item = new Edge(int.MinValue, true);
			Edge item2 = new Edge(start, false);
			Edge item3 = new Edge(end, true);
			Edge item4 = new Edge(int.MaxValue, false);
			this.Intersect(new Edge[]
			{
				item,
				item2,
				item3,
				item4
			});
		}

		public void Intersect(ScanLine other)
		{
			this.Intersect(other.CloneEdges());
		}

		/// <summary>
		/// Keeps the columns covered by both lists, assuming neither list has overlapping runs of
		/// its own. After the sort by position, depth 2 marks a stretch inside a run from each
		/// list. Example: 1,5 with 3,8 gives 3,5.
		/// </summary>
		private void Intersect(IList<Edge> edges)
		{
			int depth = 0;
			this.Edges.AddRange(edges);
			this.Edges.Sort((Edge first, Edge second) => first.Position.CompareTo(second.Position));
			for (int i = 0; i < this.Edges.Count - 1; i++)
			{
				Edge edge = this.Edges[i];
				Edge next = this.Edges[i + 1];
				// An end and a start at one position cancel each other. Otherwise, for 1,5 with
				// 5,8, a sort that put the start at 5 first would leave a zero-width run at 5.
				if (edge.Position == next.Position && edge.IsStart == !next.IsStart)
				{
					this.Edges.RemoveAt(i);
					this.Edges.RemoveAt(i);
					i--;
				}
			}
			List<Edge> list = new List<Edge>();
			foreach (Edge current in this.Edges)
			{
				if (current.IsStart)
				{
					depth++;
					if (depth == 2)
					{
						list.Add(current);
					}
				}
				else
				{
					if (depth == 2)
					{
						list.Add(current);
					}
					depth--;
				}
			}
			this.Edges = list;
		}

		public bool IsEmpty()
		{
			return this.Edges.Count == 0;
		}

		/// <summary>
		/// Gives the columns outside every run: each edge flips kind, and the list is wrapped by a
		/// start at int.MinValue and an end at int.MaxValue. Example: edges 2,5 become runs from
		/// int.MinValue to 2 and from 5 to int.MaxValue.
		/// </summary>
		public ScanLine Invert()
		{
			ScanLine result = new ScanLine
			{
				Span = this.Span.Clone()
			};
			result.Edges.Add(new Edge(int.MinValue, true));
			for (int i = 0; i < this.Edges.Count; i++)
			{
				Edge edge = this.Edges[i];
				result.Edges.Add(new Edge(edge.Position, !edge.IsStart));
			}
			result.Edges.Add(new Edge(int.MaxValue, false));
			return result;
		}

		/// <summary>
		/// Reaches from the first edge to the last, so it needs at least one edge; Normalize calls
		/// it only after dropping empty bands.
		/// </summary>
		public KOM GetBounds()
		{
			return KOM.U(this.Edges[0].Position, this.Span.Start, this.Edges.Last<Edge>().Position, this.Span.End);
		}
	}
}
