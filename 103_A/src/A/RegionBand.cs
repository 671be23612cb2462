/*
 * Represents one horizontal strip of a region. Span holds the vertical extent, which FromRect sets
 * from a rectangle's Top and Bottom. Edges holds x positions in ascending order, read in pairs: an
 * edge with U set opens an interval and one without closes it. Set operations merge edge lists and
 * count how many intervals are open at each point. IntersectEdges keeps the parts where two lists
 * overlap, Exclude and Invert build complements, and MergeOverlapping collapses nested intervals.
 * Split and IntersectWith take edges through CloneEdges, so each band works on its own list.
 */
using System.Collections.Generic;
using System.Linq;

namespace A {
  internal class RegionBand {
    public IntInterval Span = new IntInterval();
    public List<BandEdge> Edges = new List<BandEdge>();

    public RegionBand() {
    }

    public RegionBand Clone() {
      RegionBand band = new RegionBand();
      band.Span = this.Span.P();
      band.Edges = this.CloneEdges();
      return band;
    }

    /// <summary>
    /// Produces one band per interval returned by Span.QA(span), each with its own edge list from
    /// CloneEdges, so later edits to one part leave the others' lists unchanged.
    /// </summary>
    public List<RegionBand> Split(IntInterval span) {
      List<IntInterval> spans = this.Span.QA(span);
      List<RegionBand> bands = new List<RegionBand>();
      foreach (IntInterval part in spans) {
        RegionBand band = new RegionBand();
        band.Span = part;
        band.Edges = this.CloneEdges();
        bands.Add(band);
      }
      return bands;
    }

    public List<RegionBand> Split(RegionBand other) {
      return this.Split(other.Span);
    }

    /// <summary>
    /// The first pass finds the greatest number of intervals open at once; if it is at most one,
    /// nothing overlaps and the list is kept. Otherwise only edges that move the count between 0
    /// and 1 survive. For example, opens at 0 and 5 with closes at 8 and 10 become a single
    /// interval from 0 to 10.
    /// </summary>
    public void MergeOverlapping() {
      int maxDepth = 0;
      int depth = 0;
      foreach (BandEdge edge in this.Edges) {
        if (edge.U) {
          ++depth;
        } else {
          --depth;
        }
        maxDepth = System.Math.Max(depth, maxDepth);
      }
      depth = 0;
      if (maxDepth <= 1) {
        return;
      }
      List<BandEdge> merged = new List<BandEdge>();
      foreach (BandEdge edge in this.Edges) {
        if (edge.U) {
          ++depth;
          if (depth == 1) {
            merged.Add(edge);
          }
        } else {
          if (depth == 1) {
            merged.Add(edge);
          }
          --depth;
        }
      }
      this.Edges = merged;
    }

    public List<BandEdge> CloneEdges() {
      List<BandEdge> edges = new List<BandEdge>();
      foreach (BandEdge edge in this.Edges) {
        edges.Add(edge.V());
      }
      return edges;
    }

    public static RegionBand FromRect(IntRect rect) {
      RegionBand band = new RegionBand();
      band.Span.O = rect.Top;
      band.Span.U = rect.Bottom;
      band.Edges.Add(new BandEdge(rect.Left, true));
      band.Edges.Add(new BandEdge(rect.Right, false));
      return band;
    }

    public bool EdgesEqual(RegionBand other) {
      if (other.Edges.Count != this.Edges.Count) {
        return false;
      }
      for (int i = 0; i < this.Edges.Count; ++i) {
        if (!this.Edges[i].I(other.Edges[i])) {
          return false;
        }
      }
      return true;
    }

    /// <summary>
    /// Span is treated as half-open, so a band whose bottom equals top does not overlap.
    /// </summary>
    public bool OverlapsVertically(int top, int bottom) {
      if (this.Span.O >= bottom) {
        return false;
      }
      if (this.Span.U <= top) {
        return false;
      }
      return true;
    }

    public bool OverlapsHorizontally(int left, int right) {
      // Walks the open/close pairs in ascending order and needs an even number of edges. Once an
      // interval starts at or past right, no later one can overlap; the first interval that ends
      // after left does overlap.
      for (int i = 0; i < this.Edges.Count; i += 2) {
        int start = this.Edges[i].O;
        int end = this.Edges[i + 1].O;
        if (start >= right) {
          return false;
        }
        if (end > left) {
          return true;
        }
      }
      return false;
    }

    public void IntersectWith(int left, int right) {
      BandEdge open = new BandEdge(left, true);
      BandEdge close = new BandEdge(right, false);
      this.IntersectEdges(new BandEdge[2]{open, close});
    }

    /// <summary>
    /// Removes the range from left to right by intersecting with its complement: two intervals
    /// running out to int.MinValue and int.MaxValue.
    /// </summary>
    public void Exclude(int left, int right) {
      BandEdge open = new BandEdge(int.MinValue, true);
      BandEdge close = new BandEdge(left, false);
      BandEdge reopen = new BandEdge(right, true);
      BandEdge end = new BandEdge(int.MaxValue, false);
      this.IntersectEdges(new BandEdge[4]{open, close, reopen, end});
    }

    public void IntersectWith(RegionBand other) {
      this.IntersectEdges((IList<BandEdge>) other.CloneEdges());
    }

    private void IntersectEdges(IList<BandEdge> edges) {
      int depth = 0;
      this.Edges.AddRange((IEnumerable<BandEdge>) edges);
      // List.Sort is unstable, so edges at the same position may come out in either order. The
      // loop below removes each adjacent open and close at one x together. This way, touching
      // intervals such as 0 to 5 and 5 to 10 cannot produce a zero-width piece.
      this.Edges.Sort((System.Comparison<BandEdge>) ((x, y) => x.O.CompareTo(y.O)));
      int i = 0;
      while (i < this.Edges.Count - 1) {
        BandEdge current = this.Edges[i];
        BandEdge next = this.Edges[i + 1];
        if (current.O == next.O && current.U == !next.U) {
          this.Edges.RemoveAt(i);
          this.Edges.RemoveAt(i);
          --i;
        }
        ++i;
      }
      // An edge is kept when the open count rises to 2 or falls from 2, which marks where both
      // lists cover. For example, this band at 0 to 10 with another at 5 to 20 sorts to 0, 5, 10,
      // 20 and leaves 5 to 10. This relies on neither input list overlapping itself.
      List<BandEdge> result = new List<BandEdge>();
      foreach (BandEdge edge in this.Edges) {
        if (edge.U) {
          ++depth;
          if (depth == 2) {
            result.Add(edge);
          }
        } else {
          if (depth == 2) {
            result.Add(edge);
          }
          --depth;
        }
      }
      this.Edges = result;
    }

    public bool IsEmpty() {
      return this.Edges.Count == 0;
    }

    /// <summary>
    /// Covers the gaps between the band's intervals by flipping every edge and adding bounds at
    /// int.MinValue and int.MaxValue: edges 2 and 5 become MinValue to 2 and 5 to MaxValue. The
    /// vertical span is kept.
    /// </summary>
    public RegionBand Invert() {
      RegionBand band = new RegionBand();
      band.Span = this.Span.P();
      band.Edges.Add(new BandEdge(int.MinValue, true));
      int i = 0;
      while (i < this.Edges.Count) {
        BandEdge edge = this.Edges[i];
        band.Edges.Add(new BandEdge(edge.O, !edge.U));
        ++i;
      }
      band.Edges.Add(new BandEdge(int.MaxValue, false));
      return band;
    }

    /// <summary>
    /// Takes the first and last edges as left and right, so it relies on sorted edges and throws on
    /// a band with no edges.
    /// </summary>
    public IntRect GetBounds() {
      return IntRect.FromLTRB(this.Edges[0].O, this.Span.O, this.Edges.Last<BandEdge>().O, this.Span.U);
    }
  }
}
