/*
 * Routes an orthogonal link through rectangular empty spaces that each node keeps in its
 * RuntimeData, under side keys "Top", "Down", "Left", "Right" and "AllSpaces". IsBended calls
 * IsBendedSecondary, which tries side-key pairs in a fixed priority based on anchoring and
 * orientation. IsBendedSimple looks up both space lists for a pair, picks spaces and lets
 * BendSimple write the points. Unless end points are fixed, used spaces are removed from the
 * lists, so later links see fewer; IsBended restores "Initial" copies and retries once. PathFind
 * routes through a chain of spaces with six points instead.
 */
using System;
using System.Windows;
using System.Collections;

using IxvoTran.Diagramming.Wpf;
using DiagramOrientation = IxvoTran.Diagramming.Wpf.Orientation;

#pragma warning disable CS0108

namespace IxvoTran.Layout
{
  /// <summary>
  /// All members are static; the only state is the nodes' RuntimeData lists and the link's points.
  /// </summary>
  class OrthogonalBendLinks
  {
    /// <summary>
    /// If no bend fits the current lists, every list on both nodes that has an "Initial" copy is
    /// reset and the attempt is made once more, so the link may reuse spaces taken by earlier
    /// links.
    /// </summary>
    public static bool IsBended(bool fixStartpts, DiagramOrientation startOrientation, DiagramOrientation endOrientation, ILink outLink)
    {
      if (IsBendedSecondary(fixStartpts, startOrientation, endOrientation, outLink))
        return true;
      INode o = outLink.Origin;
      INode d = outLink.Destination;
      // Enumerates a copy because RuntimeData entries are reassigned inside the loop. Each key K
      // with an "InitialK" entry gets a shallow clone, so later removals leave the initial list
      // intact.
      foreach (DictionaryEntry item in new Hashtable(o.RuntimeData))
      {
        if (o.RuntimeData.Contains("Initial" + item.Key.ToString()))
        {
          ArrayList initialList = (ArrayList)o.RuntimeData["Initial" + item.Key.ToString()];
          o.RuntimeData[item.Key] = initialList.Clone();
          continue;
        }
      }
      // Same reset for the destination; for a self-loop the same node is reset twice.
      foreach (DictionaryEntry item in new Hashtable(d.RuntimeData))
      {
        if (d.RuntimeData.Contains("Initial" + item.Key.ToString()))
        {
          ArrayList initialList = (ArrayList)d.RuntimeData["Initial" + item.Key.ToString()];
          d.RuntimeData[item.Key] = initialList.Clone();
          continue;
        }
      }
      return IsBendedSecondary(fixStartpts, startOrientation, endOrientation, outLink);
    }

    /// <summary>
    /// With no fixing, or both ends anchored, it bends between the sides the current end points lie
    /// on. With one anchored end it uses the facing pair from TakeStraightKeys, but only when that
    /// end already lies on its side of the pair. It passes true as fixStartpts, so no space is
    /// removed from the lists.
    /// </summary>
    public static bool IsBendedFixedSecondary(ILink outL, bool fixStartpts)
    {
            bool fixed1 = fixStartpts && outL.OriginAnchored, fixed2 = fixStartpts && outL.DestinationAnchored;
      object key1, key2;
      if (!fixStartpts || (fixed1 && fixed2))
      {
                if (GetFixedSide(outL, true, out key1) && GetFixedSide(outL, false, out key2))
                    return IsBendedSimple(true, false, key1.ToString(), key2.ToString(), outL);
      }

      object keyOrgn, keyDstn;
      if ((fixed1 || fixed2) && TakeStraightKeys(outL.Origin, outL.Destination, out keyOrgn, out keyDstn))
      {
        // Example: origin anchored on its top edge and lying below the destination with
        // overlapping X ranges gives keyOrgn "Top", matching key1, so Top/Down is used.
        if (fixed1 && GetFixedSide(outL, true, out key1) && key1.Equals(keyOrgn))
          return IsBendedSimple(true, false, keyOrgn.ToString(), keyDstn.ToString(), outL);
        if (fixed2 && GetFixedSide(outL, false, out key2) && key2.Equals(keyDstn))
          return IsBendedSimple(true, false, keyOrgn.ToString(), keyDstn.ToString(), outL);
      }
      return false;
    }
    /// <summary>
    /// Names the side the link's first (orgnFlag) or last point lies on, within Constants.E or
    /// beyond it. Tests run Down, Top, Left, Right and the first match wins, so a corner reports
    /// Down or Top. Example: bounds (0,0,100,50) and point (0,50) give "Down" (the larger-Y edge);
    /// point (50,25) matches none and returns false with Key null.
    /// </summary>
    public static bool GetFixedSide(ILink outL, bool orgnFlag, out object Key)
    {
      Key = null;
      Point node;
      Rect nodeBounds;
      if (orgnFlag)
      {
        node = outL.Points[0];
        nodeBounds = outL.Origin.Bounds;
      }
      else
      {
        node = outL.Points[outL.Points.Count - 1];
        nodeBounds = outL.Destination.Bounds;
      }
      if (Math.Abs(node.Y - nodeBounds.Bottom) <= Constants.E || node.Y >= nodeBounds.Bottom)
      {
        Key = "Down"; return true;
      }
      else if (Math.Abs(node.Y - nodeBounds.Top) <= Constants.E || node.Y <= nodeBounds.Top)
      {
        Key = "Top"; return true;
      }
      else if (Math.Abs(node.X - nodeBounds.Left) <= Constants.E || node.X <= nodeBounds.Left)
      {
        Key = "Left"; return true;
      }
      else if (Math.Abs(node.X - nodeBounds.Right) <= Constants.E || node.X >= nodeBounds.Right)
      {
        Key = "Right"; return true;
      }
      return false;
    }
    /// <summary>
    /// Fixed end points and self-loops go to IsBendedFixedSecondary. With both orientations Auto it
    /// tries the facing pair, then the four opposite-side pairs, then AllSpaces on both ends, all
    /// with intersect false. Otherwise every pair is tried with intersect true, which lets
    /// IsBendedSimple fall back to RectangleElementIntersection.
    /// </summary>
    public static bool IsBendedSecondary(bool fixStartpts, DiagramOrientation startOrientation, DiagramOrientation endOrientation, ILink outL)
    {
      if (fixStartpts || outL.Origin == outL.Destination)
      {
        return IsBendedFixedSecondary(outL, fixStartpts);
      }
      if (outL.Origin != outL.Destination)
      {
        object key1, key2;
        if (startOrientation == DiagramOrientation.Auto && endOrientation == DiagramOrientation.Auto)
        {
          // TakeStraightKeys succeeds only when the nodes are apart along one axis and overlap
          // along the other.
          if (TakeStraightKeys(outL.Origin, outL.Destination, out key1, out key2) && IsBendedSimple(false, false, key1.ToString(), key2.ToString(), outL))
              return true;
          if (IsBendedSimple(false, false, "Down", "Top", outL))
              return true;
          if (IsBendedSimple(false, false, "Top", "Down", outL))
              return true;
          if (IsBendedSimple(false, false, "Left", "Right", outL))
            return true;
          if (IsBendedSimple(false, false, "Right", "Left", outL))
            return true;
          // AllSpaces enables the RectangleElementIntersection fallback in IsBendedSimple even
          // though intersect is false.
          if (IsBendedSimple(false, false, "AllSpaces", "AllSpaces", outL))
            return true;
        }
        else
        {
          // Either stays null when its end point lies inside the node rather than on an edge.
          object fixedSideO = null;
          object fixedSideD = null;
          if (GetFixedSide(outL, true, out key1))
            fixedSideO = key1;
          if (GetFixedSide(outL, false, out key2))
            fixedSideD = key2;

          // The opposite side is set only when the orientation runs along the fixed side's axis:
          // Horizontal flips Left/Right, Vertical flips Top/Down. Example: start Horizontal with
          // the first point on the right edge gives "Left"; a first point on the top edge leaves
          // "Auto".
          string sideOAuto="Auto", sideDAuto="Auto";
          if (fixedSideO != null)
          {
            if (startOrientation == DiagramOrientation.Horizontal)
            {
              if (fixedSideO.ToString() == "Right")
                sideOAuto = "Left";
              else if (fixedSideO.ToString() == "Left")
                sideOAuto = "Right";
            }
            else if(startOrientation == DiagramOrientation.Vertical)
            {
              if (fixedSideO.ToString() == "Down")
                sideOAuto = "Top";
              else if (fixedSideO.ToString() == "Top")
                sideOAuto = "Down";
            }
          }
          if (fixedSideD != null)
          {
            if (endOrientation == DiagramOrientation.Horizontal)
            {
              if (fixedSideD.ToString() == "Right")
                sideDAuto = "Left";
              else if (fixedSideD.ToString() == "Left")
                sideDAuto = "Right";
            }
            else if(endOrientation==DiagramOrientation.Vertical)
            {
              if (fixedSideD.ToString() == "Down")
                sideDAuto = "Top";
              else if (fixedSideD.ToString() == "Top")
                sideDAuto = "Down";
            }
          }
          // When both ends have an opposite side, only these four kept/flipped combinations are
          // tried and the orientation cases below are skipped.
          if (sideOAuto!="Auto" && sideDAuto!="Auto")
          {
            if (IsBendedSimple(false, true, fixedSideO.ToString(), fixedSideD.ToString(), outL))
                return true;
            if (IsBendedSimple(false, true, fixedSideO.ToString(), sideDAuto, outL))
                return true;
            if (IsBendedSimple(false, true, sideOAuto, fixedSideD.ToString(), outL))
                return true;
            if (IsBendedSimple(false, true, sideOAuto, sideDAuto, outL))
                return true;
            else
                return false;
          }
          // Here candidates come from the orientations alone: Horizontal ends use Left/Right,
          // Vertical ends Top/Down, an Auto end AllSpaces. For equal orientations, opposite-facing
          // pairs are tried before same-side pairs.
          if (startOrientation == DiagramOrientation.Horizontal && endOrientation == DiagramOrientation.Horizontal)
          {
            if (IsBendedSimple(false, true, "Right", "Left", outL))
                return true;
            if (IsBendedSimple(false, true, "Left", "Right", outL))
                return true;
            if (IsBendedSimple(false, true, "Right", "Right", outL))
                return true;
            if (IsBendedSimple(false, true, "Left", "Left", outL))
                return true;
            else
                return false;
          }
          if (startOrientation == DiagramOrientation.Horizontal && endOrientation == DiagramOrientation.Vertical)
          {
            if (IsBendedSimple(false, true, "Right", "Top", outL))
              return true;
            if (IsBendedSimple(false, true, "Left", "Top", outL))
              return true;
            if (IsBendedSimple(false, true, "Right", "Down", outL))
              return true;
            if (IsBendedSimple(false, true, "Left", "Down", outL))
              return true;
            else
              return false;
          }
          if (startOrientation == DiagramOrientation.Vertical && endOrientation == DiagramOrientation.Horizontal)
          {
            if (IsBendedSimple(false, true, "Top", "Right", outL))
              return true;
            if (IsBendedSimple(false, true, "Top", "Left", outL))
              return true;
            if (IsBendedSimple(false, true, "Down", "Right", outL))
              return true;
            if (IsBendedSimple(false, true, "Down", "Left", outL))
              return true;
            else
              return false;
          }
          if (startOrientation == DiagramOrientation.Vertical && endOrientation == DiagramOrientation.Vertical)
          {
            if (IsBendedSimple(false, true, "Top", "Down", outL))
              return true;
            if (IsBendedSimple(false, true, "Down", "Top", outL))
              return true;
            if (IsBendedSimple(false, true, "Top", "Top", outL))
              return true;
            if (IsBendedSimple(false, true, "Down", "Down", outL))
              return true;
            else
              return false;
          }
          if (startOrientation == DiagramOrientation.Horizontal && endOrientation == DiagramOrientation.Auto)
          {
            if (IsBendedSimple(false, true, "Left", "AllSpaces", outL))
              return true;
            if (IsBendedSimple(false, true, "Right", "AllSpaces", outL))
              return true;
            else
              return false;
          }
          if (startOrientation == DiagramOrientation.Vertical && endOrientation == DiagramOrientation.Auto)
          {
            if (IsBendedSimple(false, true, "Top", "AllSpaces", outL))
              return true;
            if (IsBendedSimple(false, true, "Down", "AllSpaces", outL))
              return true;
            else
              return false;
          }
          if (startOrientation == DiagramOrientation.Auto && endOrientation == DiagramOrientation.Horizontal)
          {
            if (IsBendedSimple(false, true, "AllSpaces", "Left", outL))
              return true;
            if (IsBendedSimple(false, true, "AllSpaces", "Right", outL))
              return true;
            else
              return false;
          }
          if (startOrientation == DiagramOrientation.Auto && endOrientation == DiagramOrientation.Vertical)
          {
            if (IsBendedSimple(false, true, "AllSpaces", "Top", outL))
              return true;
            if (IsBendedSimple(false, true, "AllSpaces", "Down", outL))
              return true;
            else
              return false;
          }
          else
            return false;
        }
      }
      else
      {
        if (IsBendedSimple(false, false, "Down", "Right", outL))
          return true;
        if (IsBendedSimple(false, false, "Top", "Right", outL))
          return true;
        if (IsBendedSimple(false, false, "Down", "Right", outL))
          return true;
        if (IsBendedSimple(false, false, "Top", "Left", outL))
          return true;
      }
      return false;
    }
    /// <summary>
    /// Needs a list under KeyOrgn on the origin and KeyDstn on the destination, both non-empty.
    /// Shared spaces are sorted with the DescendingSurface comparer and the first serves both ends.
    /// Otherwise, for AllSpaces keys, a self-loop or intersect, RectangleElementIntersection
    /// supplies an origin space at index 0 and a destination space at index 1. Returns false when
    /// no space is found.
    /// </summary>
    static bool IsBendedSimple(bool fixStartpts, bool intersect, object KeyOrgn, object KeyDstn, ILink outL)
    {
      INode node1 = outL.Origin;
      INode node2 = outL.Destination;
      ArrayList intersectList = new ArrayList();
      Rect originEmtySpace = Rect.Empty;
      Rect destinationEmtySpace = Rect.Empty;
      if (DataOperations.Get(node1, KeyOrgn, out object listOrigin) && DataOperations.Get(node2, KeyDstn, out object listDestination))
      {
        ArrayList ListEmpSpOrig = (ArrayList)listOrigin;
        ArrayList ListEmpSpDest = (ArrayList)listDestination;
        if (ListEmpSpOrig.Count > 0 && ListEmpSpDest.Count > 0)
        {
          if (ArrayListOperations.Intersection(ListEmpSpDest, ListEmpSpOrig, out intersectList))
          {
            intersectList.Sort(new MaxBoundsComparer(MaxBoundsComparer.SortOrder.DescendingSurface));
            originEmtySpace = (Rect)intersectList[0];
            destinationEmtySpace = (Rect)intersectList[0];
            // Both variables hold the same rectangle, so a shared space 2 or less in either
            // dimension, e.g. 120 by 1.5, is rejected.
            if (InfinitySmallRegion(originEmtySpace, 2) || InfinitySmallRegion(destinationEmtySpace, 2))
              return false;
          }
          else if ((KeyOrgn.ToString() == "AllSpaces" || KeyDstn.ToString() == "AllSpaces" || outL.Origin == outL.Destination || intersect) && ArrayListOperations.RectangleElementIntersection(ListEmpSpOrig, ListEmpSpDest, out intersectList))
          {
            originEmtySpace = (Rect)intersectList[0];
            destinationEmtySpace = (Rect)intersectList[1];
          }
        }
        if (intersectList.Count > 0)
        {
          // The keys are replaced by what TakeCurrentKeySpaces returns for the chosen spaces; a
          // null from either stops before any point changes.
          KeyOrgn = BendOperations.TakeCurrentKeySpaces(outL.Origin, originEmtySpace, KeyOrgn);
          KeyDstn = BendOperations.TakeCurrentKeySpaces(outL.Destination, destinationEmtySpace, KeyDstn);
          if (KeyDstn == null || KeyOrgn == null)
            return false;
          BendSimple(fixStartpts, outL, KeyDstn, KeyOrgn, originEmtySpace, destinationEmtySpace);
          // Removing the spaces from the keyed lists and from AllSpaces keeps later links on these
          // nodes from taking them until IsBended restores the Initial copies.
          if (!fixStartpts)
          {
            ListEmpSpDest.Remove(destinationEmtySpace);
            ListEmpSpOrig.Remove(originEmtySpace);
            if (DataOperations.Get(outL.Origin, "AllSpaces", out object allSpacesOrigObj))
              ((ArrayList)allSpacesOrigObj).Remove(originEmtySpace);
            if (DataOperations.Get(outL.Destination, "AllSpaces", out object allSpacesDestObj))
              ((ArrayList)allSpacesDestObj).Remove(destinationEmtySpace);
          }
          return true;
        }
        return false;
      }
      return false;
    }

    /// <summary>
    /// Joins the keys into a pair with LayoutRules.BuildKey and lets FivePointsBend set the points
    /// through both spaces; always returns true.
    /// </summary>
    static bool BendSimple(bool fixStartpts, ILink link, object KeyDstn, object KeyOrgn, Rect emptySpaceOrgn, Rect emptySpaceDstn)
    {
      LayoutRules layoutRules = new LayoutRules();
      object key = layoutRules.BuildKey(KeyOrgn, KeyDstn);
      BendOperations.FivePointsBend(fixStartpts, (Pair)key, link, emptySpaceOrgn, emptySpaceDstn);
      return true;
    }

    /// <summary>
    /// Checks origin below, destination below, destination right, origin right, in that order.
    /// Returns true only if both nodes hold a non-empty list under the chosen keys; on false the
    /// out keys may still hold the last tried pair. Example: origin (0,100,50,30), destination
    /// (20,0,50,30): 100 &gt; 30 and origin Right 50 lies within 20..70, giving "Top" and "Down".
    /// </summary>
    public static bool TakeStraightKeys(INode o, INode d, out object KeyOrgn, out object KeyDstn)
    {
      Rect boundsO = o.Bounds;
      Rect boundsD = d.Bounds;
      KeyDstn = null; KeyOrgn = null;
      object listOrigin, listDestination;
      if (boundsO.Y > boundsD.Bottom)
      {
        // Horizontal overlap: an origin edge falls strictly inside the destination's X range, or
        // the origin spans it.
        if ((boundsO.Right < boundsD.Right && boundsO.Right > boundsD.Left) || (boundsO.Left > boundsD.Left && boundsO.Left < boundsD.Right) || (boundsO.Left < boundsD.Left && boundsO.Right > boundsD.Right))
        {
          KeyDstn = "Down";
          KeyOrgn = "Top";
          if (DataOperations.Get(o, KeyOrgn, out listOrigin) && DataOperations.Get(d, KeyDstn, out listDestination))
          {
            ArrayList ListEmpSpOrig = (ArrayList)listOrigin;
            ArrayList ListEmpSpDest = (ArrayList)listDestination;
            if (ListEmpSpOrig.Count > 0 && ListEmpSpDest.Count > 0)
            {
              return true;
            }
          }
        }
      }
      if (boundsD.Y > boundsO.Bottom)
      {
        if ((boundsD.Right < boundsO.Right && boundsD.Right > boundsO.Left) || (boundsD.Left > boundsO.Left && boundsD.Left < boundsO.Right) || (boundsD.Left < boundsO.Left && boundsD.Right > boundsO.Right))
        {
          KeyDstn = "Top";
          KeyOrgn = "Down";
          if (DataOperations.Get(o, KeyOrgn, out listOrigin) && DataOperations.Get(d, KeyDstn, out listDestination))
          {
            ArrayList ListEmpSpOrig = (ArrayList)listOrigin;
            ArrayList ListEmpSpDest = (ArrayList)listDestination;
            if (ListEmpSpOrig.Count > 0 && ListEmpSpDest.Count > 0)
            {
              return true;
            }
          }
        }
      }
      if (boundsD.X > boundsO.Right)
      {
        // Vertical overlap, tested the same way against the origin's Y range.
        if ((boundsD.Y < boundsO.Bottom && boundsD.Y > boundsO.Top) || (boundsD.Bottom > boundsO.Top && boundsD.Bottom < boundsO.Bottom) || (boundsD.Y < boundsO.Top && boundsD.Bottom > boundsO.Bottom))
        {
          KeyDstn = "Left";
          KeyOrgn = "Right";
          if (DataOperations.Get(o, KeyOrgn, out listOrigin) && DataOperations.Get(d, KeyDstn, out listDestination))
          {
            ArrayList ListEmpSpOrig = (ArrayList)listOrigin;
            ArrayList ListEmpSpDest = (ArrayList)listDestination;
            if (ListEmpSpOrig.Count > 0 && ListEmpSpDest.Count > 0)
            {
              return true;
            }
          }
        }
      }
      if (boundsO.X > boundsD.Right)
      {
        if ((boundsO.Y < boundsD.Bottom && boundsO.Y > boundsD.Top) || (boundsO.Bottom > boundsD.Top && boundsO.Bottom < boundsD.Bottom) || (boundsO.Y < boundsD.Top && boundsO.Bottom > boundsD.Bottom))
        {
          KeyDstn = "Right";
          KeyOrgn = "Left";
          if (DataOperations.Get(o, KeyOrgn, out listOrigin) && DataOperations.Get(d, KeyDstn, out listDestination))
          {
            ArrayList ListEmpSpOrig = (ArrayList)listOrigin;
            ArrayList ListEmpSpDest = (ArrayList)listDestination;
            if (ListEmpSpOrig.Count > 0 && ListEmpSpDest.Count > 0)
            {
              return true;
            }
          }
        }
      }
      return false;
    }
    //find a path from the source to the target
    public static bool PathFind(bool fixEndPts, ILink link, ArrayList allEmptySpaces, out ArrayList path)
    {
      // Each node's AllSpaces list is matched against allEmptySpaces, then the two results against
      // each other; inter[0] and inter[1] become the middle spaces, and the node spaces paired
      // with them open and close the path. Returns false with path empty when a list is missing or
      // nothing matches.
      path = new ArrayList();
      object listOrigin, listDestination;

      if (DataOperations.Get(link.Origin, "AllSpaces", out listOrigin) && DataOperations.Get(link.Destination, "AllSpaces", out listDestination))
      {
        ArrayList l1 = (ArrayList)listOrigin;
        ArrayList l2 = (ArrayList)listDestination;

        ArrayList l1Al;
        ArrayListOperations.RectangleElementIntersectionAll(l1, allEmptySpaces, out l1Al);
        ArrayList l2Al;
        ArrayListOperations.RectangleElementIntersectionAll(l2, allEmptySpaces, out l2Al);

        ArrayList inter;
        if (ArrayListOperations.RectangleElementIntersectionAll(l1Al, l2Al, out inter))
        {
          ArrayList spOrgn = new ArrayList();
          spOrgn.Add(inter[0]);
          ArrayList ipaOrigen;
          ArrayListOperations.RectangleElementIntersection(l1, spOrgn, out ipaOrigen);
          ArrayList spDstn = new ArrayList();
          spDstn.Add(inter[1]);
          ArrayList ipaDesti;
          ArrayListOperations.RectangleElementIntersection(l2, spDstn, out ipaDesti);
          path.Add(ipaOrigen[0]);
          path.Add(spOrgn[0]);
          path.Add(spDstn[0]);
          path.Add(ipaDesti[0]);
          BendLinkPath(fixEndPts, link, path);
          return true;
        }
        return false;
      }
      return false;
    }
    public static void BendLinkPath(bool fixEndPts, ILink link, ArrayList path)
    {
      ArrayList p = ArrayListOperations.Unique(path);
      SixPointBendLinkPath(fixEndPts, link, p);
    }
    /// <summary>
    /// Five points sit at the centres of overlaps: origin bounds with the first space, the first
    /// three spaces pairwise, the third with the last, and the last with destination bounds. With
    /// exactly three spaces the third and last are the same rectangle. One or two spaces go through
    /// BendSimple.
    /// </summary>
    public static void FivePointBendLinkPath(bool fixEndPts, ILink link, ArrayList path)
    {
      if (path.Count == 0)
        return;
      if (path.Count <= 2)
      {
        object originEmpty = null;
        originEmpty = BendOperations.TakeCurrentKeySpaces(link.Origin, (Rect)path[0], originEmpty);
        object destinationEmpty = null;
        destinationEmpty = BendOperations.TakeCurrentKeySpaces(link.Destination, (Rect)path[path.Count - 1], destinationEmpty);
        if (destinationEmpty == null || originEmpty == null)
          return;
        BendSimple(fixEndPts, link, destinationEmpty, originEmpty, (Rect)path[0], (Rect)path[path.Count - 1]);
        return;
      }
      Rect selecionado = link.Origin.Bounds;
      selecionado.Intersect((Rect)path[0]);
      Point firstPoint = new Point(selecionado.X + selecionado.Width/2, selecionado.Y + selecionado.Height /2);
      selecionado = (Rect)path[0];
      selecionado.Intersect((Rect)path[1]);
      Point firstSpacePoint = new Point(selecionado.X + selecionado.Width/2, selecionado.Y + selecionado.Height /2);
      selecionado = (Rect)path[1];
      selecionado.Intersect((Rect)path[2]);
      Point secondSpacePoint = new Point(selecionado.X + selecionado.Width/2, selecionado.Y + selecionado.Height /2);
      selecionado = (Rect)path[2];
      selecionado.Intersect((Rect)path[path.Count - 1]);
      Point thirdSpacePoint = new Point(selecionado.X + selecionado.Width/2, selecionado.Y + selecionado.Height /2);

      selecionado = link.Destination.Bounds;
      selecionado.Intersect((Rect)path[path.Count - 1]);
      Point lastPoint = new Point(selecionado.X + selecionado.Width/2, selecionado.Y + selecionado.Height /2);

      ArrayList points = new ArrayList();
      points.Add(firstPoint);
      points.Add(firstSpacePoint);
      points.Add(secondSpacePoint);
      points.Add(thirdSpacePoint);
      points.Add(lastPoint);
      link.SetPoints(points);
    }
    /// <summary>
    /// From the centre of the origin's contact with the first space, one axis-aligned step lines up
    /// with the centre of the overlap of spaces one and two, then the route goes to the overlap of
    /// spaces two and three and steps axis-aligned into the destination contact. Only the first
    /// three spaces and the last are read.
    /// </summary>
    public static void SixPointBendLinkPath(bool fixEndPts, ILink link, ArrayList path)
    {
      if (path.Count == 0)
        return;
      if (path.Count <= 2)
      {
        object originEmpty = null;
        originEmpty = BendOperations.TakeCurrentKeySpaces(link.Origin, (Rect)path[0], originEmpty);
        object destinationEmpty = null;
        destinationEmpty = BendOperations.TakeCurrentKeySpaces(link.Destination, (Rect)path[path.Count - 1], destinationEmpty);
        if (destinationEmpty == null || originEmpty == null)
          return;
        BendSimple(fixEndPts, link, destinationEmpty, originEmpty, (Rect)path[0], (Rect)path[path.Count - 1]);
        return;

      }
      Rect selecionado = Rect.Empty;
      selecionado = (Rect)path[0];
      selecionado.Intersect((Rect)path[1]);
      Point spacePoint = new Point(selecionado.X + selecionado.Width/2, selecionado.Y + selecionado.Height /2);
      selecionado = link.Origin.Bounds;
      selecionado.Intersect((Rect)path[0]);
      Point ipa1 = new Point(selecionado.X + selecionado.Width/2, selecionado.Y + selecionado.Height /2);
      Point nextIpa1;

      // A contact of near-zero height lies on a top or bottom edge, so the route leaves
      // vertically. Example: origin (0,0,100,50) touching space (0,50,100,40) gives contact
      // (0,50,100,0) and ipa1 (50,50); with spacePoint (120,70) the next point is (50,70).
      if (selecionado.Height <= Constants.E)
        nextIpa1 = new Point(ipa1.X, spacePoint.Y);
      else
        nextIpa1 = new Point(spacePoint.X, ipa1.Y);

      selecionado = (Rect)path[1];
      selecionado.Intersect((Rect)path[2]);
      Point space2Point = new Point(selecionado.X + selecionado.Width/2, selecionado.Y + selecionado.Height /2);
      selecionado = link.Destination.Bounds;
      selecionado.Intersect((Rect)path[path.Count - 1]);
      Point ipa2 = new Point(selecionado.X + selecionado.Width/2, selecionado.Y + selecionado.Height /2);

      Point before2;
      if (selecionado.Height <= Constants.E)
        before2 = new Point(ipa2.X, space2Point.Y);
      else
        before2 = new Point(space2Point.X, ipa2.Y);

      ArrayList points = new ArrayList();
      points.Add(ipa1);
      points.Add(nextIpa1);
      points.Add(spacePoint);
      points.Add(space2Point);
      points.Add(before2);
      points.Add(ipa2);
      link.SetPoints(points);
    }
    /// <summary>
    /// IsBendedSimple passes 2, so a 30 by 2 space counts as too small.
    /// </summary>
    public static bool InfinitySmallRegion(Rect rect, double compareTo)
    {
      if (rect.Width <= compareTo || rect.Height <= compareTo)
        return true;
      return false;
    }
  }
}
