/*
 * Models a face as two boundary sides, leftEdges/leftPath and rightEdges/rightPath, that leave one
 * source vertex and are read as ending at one sink. The constructor traces both sides from two
 * edges with a common origin, guided by the order of each vertex's InEdges and OutEdges. Split and
 * the two apex splits cut a face along a chord or along a down/up path through an inner vertex.
 * They build the children from layer-filtered slices returned by GetRange and then call
 * UpdateVertices, since each vertex path is derived from its edge list. GetApex finds a bend in a
 * drawn path, and CreateFace emits the boundary as one edge list.
 */
using System;
using System.Collections.Generic;

namespace IxvoTran.Graphs
{
  /// <summary>
  /// Represents a face that can be laid-out hierarchically.
  /// </summary>
  internal class HierarchicalFace
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="HierarchicalFace"/> class.
    /// </summary>
    public HierarchicalFace()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="HierarchicalFace"/> class.
    /// </summary>
    /// <param name="left">The left edge.</param>
    /// <param name="right">The right edge.</param>
    public HierarchicalFace(
      Edge left,
      Edge right)
    {
      // Both sides must start at the same vertex, or ArgumentException is thrown before any list
      // is filled; that vertex becomes entry 0 of both paths and is what Source returns.
      Vertex origin = left.Origin;
      if (origin != right.Origin)
        throw new ArgumentException("Edges must have a common origin vertex.");

      leftPath.Add(origin);
      rightPath.Add(origin);
      bool check;

      Vertex destination;
      // The left side keeps taking the last out-edge of each vertex it reaches while the edge it
      // arrived on is that vertex's last in-edge; the first vertex where this fails ends the left
      // side.
      do
      {
        leftEdges.Add(left);
        destination = left.Destination;
        leftPath.Add(destination);
        // Example: with destination.InEdges = [e1, e2, left], IndexOf gives 2 and Count - 1 is 2,
        // so the walk goes on; with [left, e2] it stops here.
        check = destination.InEdges.IndexOf(left) == destination.InEdges.Count - 1;
        if (check)
          left = destination.OutEdges[destination.OutEdges.Count - 1];
      }
      while (check);

      // The right side mirrors this using first positions: it continues through OutEdges[0] while
      // the arriving edge is the destination's InEdges[0].
      do
      {
        rightEdges.Add(right);
        destination = right.Destination;
        rightPath.Add(destination);
        check = destination.InEdges.IndexOf(right) == 0;
        if (check)
          right = destination.OutEdges[0];
      }
      while (check);
    }

    /// <summary>
    /// The face source node.
    /// </summary>
    public Vertex Source
    {
      get
      {
        return leftPath[0];
      }
    }

    /// <summary>
    /// The face sink node.
    /// </summary>
    public Vertex Sink
    {
      get
      {
        return leftPath[leftPath.Count - 1];
      }
    }

    /// <summary>
    /// Determines whether the face is a triangle.
    /// </summary>
    public bool IsTriangle()
    {
      // A triangle needs three boundary edges in total, and at both ends the two sides must be
      // neighbours in the vertex's ordered lists: leftStart directly before rightStart in the
      // source's OutEdges, and leftEnd directly before rightEnd in the sink's InEdges.
      Edge leftStart = leftEdges[0];
      Edge leftEnd = leftEdges[leftEdges.Count - 1];
      Edge rightStart = rightEdges[0];
      Edge rightEnd = rightEdges[rightEdges.Count - 1];

      Vertex source = leftPath[0];
      Vertex sink = leftPath[leftPath.Count - 1];

      return leftEdges.Count + rightEdges.Count == 3 &&
        source.OutEdges.IndexOf(leftStart) + 1 == source.OutEdges.IndexOf(rightStart) &&
        sink.InEdges.IndexOf(leftEnd) + 1 == sink.InEdges.IndexOf(rightEnd);
    }

    /// <summary>
    /// Searches the right side first and falls back to the left side only when the right one has no
    /// bend; null means neither has one.
    /// </summary>
    public Vertex GetApex(
      Dictionary<Vertex, PointD> drawing)
    {
      Vertex rightApex = GetRightApex(drawing);
      return rightApex != null ?
        rightApex :
        GetLeftApex(drawing);
    }

    /// <summary>
    /// Retrieves the apex in the right path, if any.
    /// </summary>
    /// <param name="drawing">The drawing.</param>
    public Vertex GetRightApex(
      Dictionary<Vertex, PointD> drawing)
    {
      return GetApex(rightPath, drawing);
    }

    public Vertex GetLeftApex(
      Dictionary<Vertex, PointD> drawing)
    {
      return GetApex(leftPath, drawing);
    }

    public Vertex GetApex(
      List<Vertex> vertices,
      Dictionary<Vertex, PointD> drawing)
    {
      const double eps = 0.00000001;
      // Each step examines three consecutive vertices, so a path with fewer than three skips the
      // loop and yields null; every vertex examined must be a key of drawing.
      for (int i = 0; i < vertices.Count - 2; i += 1)
      {
        Vertex v1 = vertices[i];
        Vertex v2 = vertices[i + 1];
        Vertex v3 = vertices[i + 2];
        PointD p1 = drawing[v1];
        PointD p2 = drawing[v2];
        PointD p3 = drawing[v3];
        // The expression is twice the signed area of triangle p1, p2, p3. Example: (0,0), (1,1),
        // (2,2) give 0 + 2 - 2 = 0, collinear, so the scan moves on; (0,0), (1,1), (2,0) give 0 +
        // 0 - 2 = -2, so v2 is the bend.
        if (Math.Abs(p1.X * (p2.Y - p3.Y) + p2.X * (p3.Y - p1.Y) + p3.X * (p1.Y - p2.Y)) > eps)
          return v2;
      }

      return null; /// Apex not found.
    }

    /// <summary>
    /// Returns the face vertices set.
    /// </summary>
    public Set<Vertex> GetVertices()
    {
      Set<Vertex> result = new Set<Vertex>();
      foreach (Vertex v in leftPath)
        result.Add(v);
      // Index 0 and Count - 1 are skipped as the endpoints the right side shares with the left
      // path; only inner right vertices are added.
      for (int i = 1; i < rightPath.Count - 1; i += 1)
        result.Add(rightPath[i]);
      return result;
    }

    /// <summary>
    /// Returns the face edges set.
    /// </summary>
    public Set<Edge> GetEdges()
    {
      Set<Edge> result = new Set<Edge>();
      foreach (Edge e in leftEdges)
        result.Add(e);
      foreach (Edge e in rightEdges)
        result.Add(e);
      return result;
    }

    /// <summary>
    /// Splits the current face into two new faces.
    /// </summary>
    /// <param name="chord">The chord that splits the face.</param>
    public HierarchicalFace[] Split(
      Edge chord)
    {
      Vertex source = leftPath[0];
      Vertex sink = leftPath[leftPath.Count - 1];
      HierarchicalFace first = new HierarchicalFace();
      HierarchicalFace second = new HierarchicalFace();

      // When Joins reports that the chord links source and sink, the chord becomes first's right
      // side and second's left side, so first keeps the whole left boundary and second the whole
      // right one.
      if (chord.Joins(source, sink))
      {
        // This assigns the same list object, not a copy, so first and this face share leftEdges
        // and a later change to either shows in both.
        first.leftEdges = leftEdges;
        first.rightEdges.Add(chord);
        second.rightEdges = rightEdges;
        second.leftEdges.Add(chord);
      }
      else
        if (leftPath.Contains(chord.Origin) && leftPath.Contains(chord.Destination))
        {
          // Both chord ends on the left side: first is the pocket between the chord and the left
          // stretch it spans, and second keeps the right side with that stretch replaced by the
          // chord. Example: left layers 0-1-2-3 with a chord from layer 1 to 3 give
          // first.leftEdges = [1→2, 2→3] and second.leftEdges = [0→1, chord].
          first.leftEdges = GetLeftRange(chord.Origin, chord.Destination);
          first.rightEdges.Add(chord);
          second.rightEdges = rightEdges;
          second.leftEdges.AddRange(GetLeftRange(source, chord.Origin));
          second.leftEdges.Add(chord);
          second.leftEdges.AddRange(GetLeftRange(chord.Destination, sink));
        }
        else
          if (rightPath.Contains(chord.Origin) && rightPath.Contains(chord.Destination))
          {
            // Mirror of the previous case for both ends on the right side; second shares this
            // face's leftEdges list object.
            first.rightEdges = GetRightRange(chord.Origin, chord.Destination);
            first.leftEdges.Add(chord);
            second.leftEdges = leftEdges;
            second.rightEdges.AddRange(GetRightRange(source, chord.Origin));
            second.rightEdges.Add(chord);
            second.rightEdges.AddRange(GetRightRange(chord.Destination, sink));
          }
          else
            if (leftPath.Contains(chord.Origin) && rightPath.Contains(chord.Destination))
            {
              // Chord from the left side to the right side: first lies before the chord and ends
              // at chord.Destination on both sides, while second starts at chord.Origin, its new
              // source, with the chord as its first right edge.
              first.leftEdges.AddRange(GetLeftRange(source, chord.Origin));
              first.leftEdges.Add(chord);
              first.rightEdges.AddRange(GetRightRange(source, chord.Destination));
              second.leftEdges.AddRange(GetLeftRange(chord.Origin, sink));
              second.rightEdges.Add(chord);
              second.rightEdges.AddRange(GetRightRange(chord.Destination, sink));
            }
            else // leftPath.Contains(chord.Destination) && rightPath.Contains(chord.Origin))
            {
              // This branch is taken without a test: the chord is assumed to run from the right
              // side to the left side, swapping the roles of the previous branch.
              first.leftEdges.AddRange(GetLeftRange(source, chord.Destination));
              first.rightEdges.AddRange(GetRightRange(source, chord.Origin));
              first.rightEdges.Add(chord);
              second.leftEdges.Add(chord);
              second.leftEdges.AddRange(GetLeftRange(chord.Destination, sink));
              second.rightEdges.AddRange(GetRightRange(chord.Origin, sink));
            }

      // Paths are rebuilt only after every edge list is filled; UpdateVertices reads index 0 of
      // each list, so each child needs at least one edge per side.
      first.UpdateVertices();
      second.UpdateVertices();

      return new HierarchicalFace[] { first, second };
    }

    /// <summary>
    /// Cuts the face into three when apex lies on the right side. downPath starts at enterDown and
    /// upPath ends at exitUp, and they are concatenated, so downPath must end where upPath starts.
    /// first is bounded by that combined path and the boundary stretch it cuts off, while the edge
    /// between apex and inside divides the rest into second, ending at that edge, and third,
    /// starting from it.
    /// </summary>
    public HierarchicalFace[] SplitFromRightApex(
      Vertex apex,
      Vertex inside,
      List<Edge> upPath, List<Edge> downPath)
    {
      Vertex source = leftPath[0];
      Vertex sink = leftPath[leftPath.Count - 1];
      Vertex exitUp = upPath[upPath.Count - 1].Destination;
      Vertex enterDown = downPath[0].Origin;
      Edge commonEdge = apex.GetCommonEdge(inside);

      HierarchicalFace first = new HierarchicalFace();
      HierarchicalFace second = new HierarchicalFace();
      HierarchicalFace third = new HierarchicalFace();

      // Both path ends on the left side: first is the pocket between the left stretch enterDown to
      // exitUp and the down/up path, second takes the right side from source to apex, and third
      // takes it from apex to sink.
      if (leftPath.Contains(enterDown) && leftPath.Contains(exitUp))
      {
        first.leftEdges.AddRange(GetLeftRange(enterDown, exitUp));
        first.rightEdges.AddRange(downPath);
        first.rightEdges.AddRange(upPath);

        second.leftEdges.AddRange(GetLeftRange(source, enterDown));
        second.leftEdges.AddRange(downPath);
        second.rightEdges.AddRange(GetRightRange(source, apex));
        // The layer comparison decides which end of commonEdge is lower: with apex lower, the edge
        // extends second's right side and opens third's left side; otherwise it closes second's
        // left side and opens third's right side.
        if (apex.layer < inside.layer)
          second.rightEdges.Add(commonEdge);
        else
          second.leftEdges.Add(commonEdge);

        if (apex.layer < inside.layer)
          third.leftEdges.Add(commonEdge);
        else
          third.rightEdges.Add(commonEdge);
        third.leftEdges.AddRange(upPath);
        third.leftEdges.AddRange(GetLeftRange(exitUp, sink));
        third.rightEdges.AddRange(GetRightRange(apex, sink));
      }
      else
        if (leftPath.Contains(enterDown) && rightPath.Contains(exitUp))
        {
          first.leftEdges.AddRange(GetLeftRange(enterDown, sink));
          first.rightEdges.AddRange(downPath);
          first.rightEdges.AddRange(upPath);
          first.rightEdges.AddRange(GetRightRange(exitUp, sink));

          second.leftEdges.AddRange(GetLeftRange(source, enterDown));
          second.leftEdges.AddRange(downPath);
          second.rightEdges.AddRange(GetRightRange(source, apex));
          if (apex.layer < inside.layer)
            second.rightEdges.Add(commonEdge);
          else
            second.leftEdges.Add(commonEdge);

          if (apex.layer < inside.layer)
            third.leftEdges.Add(commonEdge);
          else
            third.rightEdges.Add(commonEdge);
          third.leftEdges.AddRange(upPath);
          third.rightEdges.AddRange(GetRightRange(apex, exitUp));
        }
        else
          if (rightPath.Contains(enterDown) && leftPath.Contains(exitUp))
          {
            first.leftEdges.AddRange(GetLeftRange(source, exitUp));
            first.rightEdges.AddRange(GetRightRange(source, enterDown));
            first.rightEdges.AddRange(downPath);
            first.rightEdges.AddRange(upPath);

            second.leftEdges.AddRange(downPath);
            second.rightEdges.AddRange(GetRightRange(enterDown, apex));
            if (apex.layer < inside.layer)
              second.rightEdges.Add(commonEdge);
            else
              second.leftEdges.Add(commonEdge);

            if (apex.layer < inside.layer)
              third.leftEdges.Add(commonEdge);
            else
              third.rightEdges.Add(commonEdge);
            third.leftEdges.AddRange(upPath);
            third.leftEdges.AddRange(GetLeftRange(exitUp, sink));
            third.rightEdges.AddRange(GetRightRange(apex, sink));
          }
          else // rightPath.Contains(enterDown) && rightPath.Contains(exitUp)
          {
            // This final case, both ends on the right side, is assumed rather than tested, and
            // first shares this face's leftEdges list object.
            first.leftEdges = leftEdges;
            first.rightEdges.AddRange(GetRightRange(source, enterDown));
            first.rightEdges.AddRange(downPath);
            first.rightEdges.AddRange(upPath);
            first.rightEdges.AddRange(GetRightRange(exitUp, sink));

            second.leftEdges.AddRange(downPath);
            second.rightEdges.AddRange(GetRightRange(enterDown, apex));
            if (apex.layer < inside.layer)
              second.rightEdges.Add(commonEdge);
            else
              second.leftEdges.Add(commonEdge);

            if (apex.layer < inside.layer)
              third.leftEdges.Add(commonEdge);
            else
              third.rightEdges.Add(commonEdge);
            third.leftEdges.AddRange(upPath);
            third.rightEdges.AddRange(GetRightRange(apex, exitUp));
          }

      first.UpdateVertices();
      second.UpdateVertices();
      third.UpdateVertices();

      return new HierarchicalFace[] { first, second, third };
    }

    /// <summary>
    /// Mirror image of SplitFromRightApex for an apex on the left side: every left and right role
    /// is swapped, and source and sink come from rightPath.
    /// </summary>
    public HierarchicalFace[] SplitFromLeftApex(
      Vertex apex,
      Vertex inside,
      List<Edge> upPath, List<Edge> downPath)
    {
      Vertex source = rightPath[0];
      Vertex sink = rightPath[rightPath.Count - 1];
      Vertex exitUp = upPath[upPath.Count - 1].Destination;
      Vertex enterDown = downPath[0].Origin;
      Edge commonEdge = apex.GetCommonEdge(inside);

      HierarchicalFace first = new HierarchicalFace();
      HierarchicalFace second = new HierarchicalFace();
      HierarchicalFace third = new HierarchicalFace();

      if (rightPath.Contains(enterDown) && rightPath.Contains(exitUp))
      {
        first.rightEdges.AddRange(GetRightRange(enterDown, exitUp));
        first.leftEdges.AddRange(downPath);
        first.leftEdges.AddRange(upPath);

        second.rightEdges.AddRange(GetRightRange(source, enterDown));
        second.rightEdges.AddRange(downPath);
        second.leftEdges.AddRange(GetLeftRange(source, apex));
        if (apex.layer < inside.layer)
          second.leftEdges.Add(commonEdge);
        else
          second.rightEdges.Add(commonEdge);

        if (apex.layer < inside.layer)
          third.rightEdges.Add(commonEdge);
        else
          third.leftEdges.Add(commonEdge);
        third.rightEdges.AddRange(upPath);
        third.rightEdges.AddRange(GetRightRange(exitUp, sink));
        third.leftEdges.AddRange(GetLeftRange(apex, sink));
      }
      else
        if (rightPath.Contains(enterDown) && leftPath.Contains(exitUp))
        {
          first.rightEdges.AddRange(GetRightRange(enterDown, sink));
          first.leftEdges.AddRange(downPath);
          first.leftEdges.AddRange(upPath);
          first.leftEdges.AddRange(GetLeftRange(exitUp, sink));

          second.rightEdges.AddRange(GetRightRange(source, enterDown));
          second.rightEdges.AddRange(downPath);
          second.leftEdges.AddRange(GetLeftRange(source, apex));
          if (apex.layer < inside.layer)
            second.leftEdges.Add(commonEdge);
          else
            second.rightEdges.Add(commonEdge);

          if (apex.layer < inside.layer)
            third.rightEdges.Add(commonEdge);
          else
            third.leftEdges.Add(commonEdge);
          third.rightEdges.AddRange(upPath);
          third.leftEdges.AddRange(GetLeftRange(apex, exitUp));
        }
        else
          if (leftPath.Contains(enterDown) && rightPath.Contains(exitUp))
          {
            first.rightEdges.AddRange(GetRightRange(source, exitUp));
            first.leftEdges.AddRange(GetLeftRange(source, enterDown));
            first.leftEdges.AddRange(downPath);
            first.leftEdges.AddRange(upPath);

            second.rightEdges.AddRange(downPath);
            second.leftEdges.AddRange(GetLeftRange(enterDown, apex));
            if (apex.layer < inside.layer)
              second.leftEdges.Add(commonEdge);
            else
              second.rightEdges.Add(commonEdge);

            if (apex.layer < inside.layer)
              third.rightEdges.Add(commonEdge);
            else
              third.leftEdges.Add(commonEdge);
            third.rightEdges.AddRange(upPath);
            third.rightEdges.AddRange(GetRightRange(exitUp, sink));
            third.leftEdges.AddRange(GetLeftRange(apex, sink));
          }
          else // leftPath.Contains(enterDown) && leftPath.Contains(exitUp))
          {
            first.rightEdges = rightEdges;
            first.leftEdges.AddRange(GetLeftRange(source, enterDown));
            first.leftEdges.AddRange(downPath);
            first.leftEdges.AddRange(upPath);
            first.leftEdges.AddRange(GetLeftRange(exitUp, sink));

            second.rightEdges.AddRange(downPath);
            second.leftEdges.AddRange(GetLeftRange(enterDown, apex));
            if (apex.layer < inside.layer)
              second.leftEdges.Add(commonEdge);
            else
              second.rightEdges.Add(commonEdge);

            if (apex.layer < inside.layer)
              third.rightEdges.Add(commonEdge);
            else
              third.leftEdges.Add(commonEdge);
            third.rightEdges.AddRange(upPath);
            third.leftEdges.AddRange(GetLeftRange(apex, exitUp));
          }

      first.UpdateVertices();
      second.UpdateVertices();
      third.UpdateVertices();

      return new HierarchicalFace[] { first, second, third };
    }

    private int CompareByOriginLayer(Edge e1, Edge e2)
    {
      return e1.Origin.layer.CompareTo(e2.Origin.layer);
    }

    /// <summary>
    /// Creates a new face from this hierarchical one.
    /// </summary>
    public Face CreateFace()
    {
      Face face = new Face();

      // Left edges are emitted in stored order, then right edges from last to first, each through
      // CreateReverseEdge, so the list runs back along the right side. Example: left [a→b, b→d]
      // and right [a→c, c→d] give a→b, b→d, then c→d reversed, then a→c reversed.
      foreach (Edge e in leftEdges)
        face.Edges.Add(e);

      for (int i = rightEdges.Count - 1; i >= 0; i -= 1)
      {
        Edge e = rightEdges[i].CreateReverseEdge();
        face.Edges.Add(e);
      }

      return face;
    }

    public List<Edge> GetLeftRange(
      Vertex v1, Vertex v2)
    {
      return GetRange(leftEdges, v1, v2);
    }

    public List<Edge> GetRightRange(
      Vertex v1, Vertex v2)
    {
      return GetRange(rightEdges, v1, v2);
    }

    /// <summary>
    /// Keeps, in list order, each edge whose origin layer is at least v1's and whose destination
    /// layer is at most v2's, which relies on layers rising along a side. Example: edges on layers
    /// 0→1, 1→2, 2→3 with v1 on layer 1 and v2 on layer 3 give [1→2, 2→3].
    /// </summary>
    public List<Edge> GetRange(
      List<Edge> edges, Vertex v1, Vertex v2)
    {
      List<Edge> result = new List<Edge>();
      foreach (Edge e in edges)
        if (e.Origin.layer >= v1.layer &&
          e.Destination.layer <= v2.layer)
          result.Add(e);

      return result;
    }

    /// <summary>
    /// Updates the vertices.
    /// </summary>
    private void UpdateVertices()
    {
      // Each path becomes the first edge's origin followed by every edge's destination, one vertex
      // more than the side has edges; an empty edge list throws ArgumentOutOfRangeException.
      leftPath.Clear();
      leftPath.Add(leftEdges[0].Origin);
      foreach (Edge e in leftEdges)
        leftPath.Add(e.Destination);

      rightPath.Clear();
      rightPath.Add(rightEdges[0].Origin);
      foreach (Edge e in rightEdges)
        rightPath.Add(e.Destination);
    }

    public List<Vertex> leftPath = new List<Vertex>();
    public List<Vertex> rightPath = new List<Vertex>();
    public List<Edge> leftEdges = new List<Edge>();
    public List<Edge> rightEdges = new List<Edge>();
  }
}
