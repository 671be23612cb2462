/*
 * This part of FlowLayout adjusts the ends of links at a node and pushes overlapping nodes apart.
 * The four SeparateNode*SideLinks helpers move the last or first two points of each link in a list
 * to one coordinate from a BendLinks instance, then hand the rebuilt point list to the link and
 * back to BendLinks. The nested EnlargeGraph groups nodes, or the occupied areas of node sets,
 * into rows and columns of an ITensor. Its Arrange* methods then walk consecutive entries and
 * shift nodes along the flow until the entries no longer overlap. TakePosition supplies the
 * trailing edge that the next node must clear for the current orientation.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace IxvoTran.Layout
{
  internal partial class FlowLayout
  {
    /// <summary>
    /// Aligns the end of each link in arraylistOrdered that touches inode on the node's left side.
    /// All of these ends get a Y coordinate computed by bl from rectSplit and the whole list, so bl
    /// can spread the links along that side.
    /// </summary>
    private void SeparateNodeLeftSideLinks(System.Collections.ArrayList arraylistOrdered,
      System.Windows.Rect rectSplit, INode inode, BendLinks bl)
    {
      int j1 = 0;
      int k1 = 1;

      foreach (ILink link in arraylistOrdered)
      {
        string strLinkTrait = (string)link.Traits[FlowLayoutTraits.LogicID];
        // A link that ends at inode uses its last two points, and any other link uses its first
        // two. Each link therefore needs at least two points.
        if (link.Destination == inode)
        {
          j1 = link.Points.Count - 1;
          k1 = link.Points.Count - 2;
        }
        else
        {
          j1 = 0;
          k1 = 1;
        }

        // The end point and its neighbour both get the same Y while keeping their own X, so the
        // final segment stays horizontal.
        double dXBottomPoints = bl.LinkYPointCoordnte(link, rectSplit,
          arraylistOrdered);
        link.Points[j1] = new System.Windows.Point(link.Points[j1].X,
          dXBottomPoints);
        link.Points[k1] = new System.Windows.Point(link.Points[k1].X,
          dXBottomPoints);
        // The edited points are copied into a fresh list, and that same list is passed both to the
        // link and to bl.SetLinkProp, so both see the same geometry.
        ArrayList pointsCollect = new ArrayList();
        pointsCollect.AddRange(link.Points);
        link.SetPoints(pointsCollect);
        bl.SetLinkProp(link, pointsCollect);
      }
    }

    /// <summary>
    /// Right-side counterpart of SeparateNodeLeftSideLinks. It uses the same end-point choice and
    /// the same Y from bl.LinkYPointCoordnte, and keeps each final segment horizontal.
    /// </summary>
    private void SeparateNodeRightSideLinks(ArrayList arraylistOrdered, System.Windows.Rect rectSplit, INode inode, BendLinks bl)
    {
      int j1 = 0;
      int k1 = 1;

      foreach (ILink link in arraylistOrdered)
      {
        string strLinkTrait = (string)link.Traits[FlowLayoutTraits.LogicID];
        if (link.Destination == inode)
        {
          j1 = link.Points.Count - 1;
          k1 = link.Points.Count - 2;
        }
        else
        {
          j1 = 0;
          k1 = 1;
        }
        double dXBottomPoints = bl.LinkYPointCoordnte(link, rectSplit,
          arraylistOrdered);
        link.Points[j1] = new System.Windows.Point(link.Points[j1].X,
          dXBottomPoints);
        link.Points[k1] = new System.Windows.Point(link.Points[k1].X,
          dXBottomPoints);
        ArrayList pointsCollect = new ArrayList();
        pointsCollect.AddRange(link.Points);
        link.SetPoints(pointsCollect);
        bl.SetLinkProp(link, pointsCollect);
      }
    }

    /// <summary>
    /// Top-side variant. Here bl.LinkXPointCoordnte computes an X from inode and the list, and the
    /// end point and its neighbour keep their Y, so the final segment stays vertical.
    /// </summary>
    private void SeparateNodeTopSideLinks(ArrayList arraylistOrdered, System.Windows.Rect rectSplit, INode inode, BendLinks bl)
    {
      int j1 = 0;
      int k1 = 1;
      double dXBottomPoints;
      System.Collections.ArrayList pointsCollect;

      foreach (ILink link in arraylistOrdered)
      {
        string strLinkTrait = (string)link.Traits[FlowLayoutTraits.LogicID];
        if (link.Destination == inode)
        {
          j1 = link.Points.Count - 1;
          k1 = link.Points.Count - 2;
        }
        else
        {
          j1 = 0;
          k1 = 1;
        }
        dXBottomPoints = bl.LinkXPointCoordnte(link, inode, arraylistOrdered);
        link.Points[j1] = new System.Windows.Point(dXBottomPoints, link.Points[j1].Y);
        link.Points[k1] = new System.Windows.Point(dXBottomPoints, link.Points[k1].Y);
        pointsCollect = new ArrayList();
        pointsCollect.AddRange(link.Points);
        link.SetPoints(pointsCollect);
        bl.SetLinkProp(link, pointsCollect);
      }

    }


    /// <summary>
    /// Bottom-side counterpart of SeparateNodeTopSideLinks, with the same X from
    /// bl.LinkXPointCoordnte and the same end-point choice.
    /// </summary>
    private void SeparateNodeDownSideLinks(ArrayList arraylistOrdered, System.Windows.Rect rectSplit, INode inode, BendLinks bl)
    {
      int j1 = 0;
      int k1 = 1;

      foreach (ILink link in arraylistOrdered)
      {
        string strLinkTrait = (string)link.Traits[FlowLayoutTraits.LogicID];
        if (link.Destination == inode)
        {
          j1 = link.Points.Count - 1;
          k1 = link.Points.Count - 2;
        }
        else
        {
          j1 = 0;
          k1 = 1;
        }
        double dXBottomPoints = bl.LinkXPointCoordnte(link, inode, arraylistOrdered);
        link.Points[j1] = new System.Windows.Point(dXBottomPoints, link.Points[j1].Y);
        link.Points[k1] = new System.Windows.Point(dXBottomPoints, link.Points[k1].Y);
        ArrayList pointsCollect = new ArrayList();
        pointsCollect.AddRange(link.Points);
        link.SetPoints(pointsCollect);
        bl.SetLinkProp(link, pointsCollect);
      }
    }


    /// <summary>
    /// Enlarget graph for lane whith centered given controled node
    /// </summary>
    public partial class EnlargeGraph
    {
      /// <summary>
      /// Out-target for the DataOperations.Get lookups in Arrange. Each lookup overwrites it, so a
      /// value must be read before the next lookup.
      /// </summary>
      object obj;

      /// <summary>
      /// Rows and columns of nodes. Arrange and ArrangeYTensor refill it from their node list
      /// before using it.
      /// </summary>
      ITensor _tensor;
      string _cntrlFlow;
      SimpleOrientation _ornttn;
      ArrayList _nodes;

      /// <summary>
      /// Initializes a new instance of the <see cref="EnlargeGraph"/> class.
      /// </summary>
      /// <param name="ControlFlow">The control flow.</param>
      /// <param name="ornttn">The ornttn.</param>
      public EnlargeGraph(string ControlFlow, SimpleOrientation ornttn)
      {
        _tensor = new ITensor();
        _cntrlFlow = ControlFlow;
        _ornttn = ornttn;
        _nodes = new ArrayList();
      }
      /// <summary>
      /// Initializes a new instance of the <see cref="EnlargeGraph"/> class.
      /// </summary>
      /// <param name="Nodes">The nodes.</param>
      /// <param name="ControlFlow">The control flow.</param>
      /// <param name="ornttn">The ornttn.</param>
      public EnlargeGraph(ArrayList Nodes, string ControlFlow, SimpleOrientation ornttn)
      {
        _tensor = new ITensor();
        // The caller's list is sorted in place by Y centre and kept by reference, and the tensor
        // is filled from it at once.
        Nodes.Sort(new YBoundsCenterComparer());
        _nodes = Nodes;

        FillGraphTensorCntrfd(Nodes);

        _cntrlFlow = ControlFlow;
        _ornttn = ornttn;

      }

      /// <summary>
      /// Replacing the tensor here is undone by the next Arrange or ArrangeYTensor call, since both
      /// refill it first.
      /// </summary>
      internal ITensor TensorGraph
      {
        get { return _tensor; }
        set { _tensor = value; }
      }

      /// <summary>
      /// Repeatedly finds the tensor row with the most overlap between neighbouring nodes, then
      /// takes the nodes linked to the row next to it (toward the control-flow node's row). Nodes
      /// that sit closer than addtnlDsplsmnt to their predecessor are pushed forward along the
      /// flow. Flag "Ordered" treats all those linked nodes as one chain, and any other value keeps
      /// one chain per node.
      /// </summary>
      internal void Arrange(string Flag, INode cntrolFlowNode, object newNode, ArrayList Nodes, double addtnlDsplsmnt)
      {
        FillGraphTensorCntrfd(Nodes);

        double[] differens = new double[1];
        double max = 0;
        double d = 0;
        INode in1;
        INode in2;

        INodeInfoArray nra = new INodeInfoArray();
        INodeInfoArray nraMain = new INodeInfoArray();
        int tens_i = -1;

        System.Windows.Rect r;

        // Horizontal flows work on YNodeTensor and vertical flows on XNodeTensor. tens_i is the
        // index of the row holding cntrolFlowNode, and it stays -1 when that row is not found.
        if ((_ornttn == SimpleOrientation.LeftToRight || _ornttn == SimpleOrientation.RightToLeft)
          && _tensor.YNodeTensor.Count > 0)
        {
          differens = new double[_tensor.YNodeTensor.Count];

          if (_tensor.TakeCrrntYVctr(cntrolFlowNode, out nraMain))
            tens_i = _tensor.YNodeTensor.IndexOf(nraMain);
        }
        else if (_tensor.XNodeTensor.Count > 0)
        {
          differens = new double[_tensor.XNodeTensor.Count];

          if (_tensor.TakeCrrntXVctr(cntrolFlowNode, out nraMain))
            tens_i = _tensor.XNodeTensor.IndexOf(nraMain);
        }

        int cycl = 0;

        ArrayList tensorAr;
        if (_ornttn == SimpleOrientation.LeftToRight || _ornttn == SimpleOrientation.RightToLeft)
        {
          tensorAr = _tensor.YNodeTensor;
        }
        else
        {
          tensorAr = _tensor.XNodeTensor;
        }

        // At most 10 passes. The tensor is not refilled between passes, so row membership stays
        // fixed, and only the overlaps are measured again from the current bounds.
        while (cycl < 10)
        {
          cycl = cycl + 1;
          ArrayList tempNls;
          ArrayList arraylistOrdered;
          ArrayList arraylistOfArraylist2;
          double position;
          for (int i = 0; i < tensorAr.Count; i++)
          {
            nra = (INodeInfoArray)tensorAr[i];
            d = 0;

            // Orders each row along the flow direction, so only neighbours in that order are
            // compared.
            if (_ornttn == SimpleOrientation.LeftToRight)
            {
              nra.NodeArray.Sort(new XBoundsCenterComparer());
            }
            else if (_ornttn == SimpleOrientation.TopToBottom)
            {
              nra.NodeArray.Sort(new YBoundsCenterComparer());
            }
            else if (_ornttn == SimpleOrientation.RightToLeft)
            {
              nra.NodeArray.Sort(new XBoundsCenterComparer(XBoundsCenterComparer.SortOrder.Descending));
            }
            else if (_ornttn == SimpleOrientation.BottomToTop)
            {
              nra.NodeArray.Sort(new YBoundsCenterComparer(YBoundsCenterComparer.SortOrder.Descending));
            }

            // Sums the widths of the intersections between consecutive nodes. Rect.Intersect turns
            // r into Rect.Empty when they miss. For example, bounds X 0..100 and 80..150 with
            // shared Y add 20.
            for (int j = 1; j < nra.NodeArray.Count; j++)
            {
              in1 = (INode)nra.NodeArray[j - 1];
              in2 = (INode)nra.NodeArray[j];
              r = new System.Windows.Rect(in1.GetLayoutBounds().X,
                in1.GetLayoutBounds().Y, in1.GetLayoutBounds().Width,
                in1.GetLayoutBounds().Height);

              if (in1 != in2)
              {
                r.Intersect(in2.GetLayoutBounds());
                if (r != System.Windows.Rect.Empty)
                {
                  d += r.Width;
                }
              }
            }

            differens[i] = d;
          }

          // Strict > keeps the earliest row on ties, and a row with zero overlap can never be
          // chosen over index 0.
          int maxIndex = 0;
          max = 0;
          for (int i = 0; i < differens.Length; i++)
          {
            if (differens[i] > max)
            {
              maxIndex = i;
              max = differens[i];
            }
          }

          // No overlap remains in any row, so further passes would change nothing.
          if (max == 0)
            break;

          int tmpFlow = 0;

          // A row before the control row takes its successor and sets tmpFlow 1, and a row after
          // it takes its predecessor and sets tmpFlow -1. The control row itself, or any row when
          // tens_i is -1, is used directly with tmpFlow 0.
          if (maxIndex < tens_i)
          {
            nra = (INodeInfoArray)tensorAr[maxIndex + 1];
            tmpFlow = 1;
          }
          else if (maxIndex > tens_i && tens_i >= 0)
          {
            nra = (INodeInfoArray)tensorAr[maxIndex - 1];
            tmpFlow = -1;
          }
          else
          {
            nra = (INodeInfoArray)tensorAr[maxIndex];
          }

          nra.NodeArray.Sort(new FlowLayout.NodeComparer(_ornttn));

          ArrayList del = new ArrayList();
          arraylistOrdered = new ArrayList();
          arraylistOfArraylist2 = new ArrayList();

          for (int i = 0; i < nra.NodeArray.Count; i++)
          {
            in1 = (INode)nra.NodeArray[i];
            // A fresh list for each node, so the AddRange below always has a target even when the
            // SEMILEVEL entry is absent.
            del = new ArrayList();

            // LEVEL_NEXT, when present, wins over the direction-dependent lists. With tmpFlow 0
            // and no LEVEL_NEXT, the node contributes nothing.
            if (DataOperations.Get(in1, InternalKeys.LEVEL_NEXT, out obj))
            {
              del = obj as ArrayList;
            }
            else if (tmpFlow == 1)
            {
              // For tmpFlow 1, SEMILEVEL_IN is copied and LEVEL_IN appended, so the stored lists
              // themselves are not extended.
              if (DataOperations.Get(in1, InternalKeys.SEMILEVEL_IN, out obj))
              {
                del = new ArrayList(obj as ArrayList);
              }
              if (DataOperations.Get(in1, InternalKeys.LEVEL_IN, out obj))
              {
                del.AddRange((obj as ArrayList));
              }
            }
            else if (tmpFlow == -1)
            {
              if (DataOperations.Get(in1, InternalKeys.SEMILEVEL_OUT, out obj))
              {
                del = new ArrayList(obj as ArrayList);
              }

              if (DataOperations.Get(in1, InternalKeys.LEVEL_OUT, out obj))
              {
                del.AddRange((obj as ArrayList));
              }
            }
            else
            {
              del = new ArrayList();
            }

            // Outside "Ordered" mode each node's linked nodes stay a separate chain. In "Ordered"
            // mode they are merged into one flat list.
            if (del.Count > 0)
            {
              if (Flag != "Ordered")
              {
                arraylistOrdered.Add(del);
              }
              else
              {
                arraylistOrdered.AddRange(del);
              }

            }
          }

          // arraylistOfArraylist2 ends up as a list of chains. In "Ordered" mode it holds at most
          // one chain.
          if (arraylistOrdered.Count > 0)
          {
            if (Flag != "Ordered")
            {
              arraylistOfArraylist2 = arraylistOrdered;
            }
            else
            {
              arraylistOfArraylist2.Add(arraylistOrdered);
            }

          }

          tempNls = new ArrayList();

          position = 0.0;

          // With several chains, the first one only supplies the trailing edge of its last node
          // after sorting. The later chains are pushed past it.
          if (arraylistOfArraylist2.Count > 1)
          {
            tempNls = (ArrayList)arraylistOfArraylist2[0];
            tempNls.Sort(new FlowLayout.NodeComparer(_ornttn));

            position = TakePosition(((INode)tempNls[tempNls.Count - 1]).GetLayoutBounds());
          }

          if (arraylistOfArraylist2.Count == 1)
          {
            tempNls = (ArrayList)arraylistOfArraylist2[0];

            // ReorderNodes may return a different list, and the rest of this branch works on that
            // list.
            if (newNode is INode && tempNls.Contains(newNode))
            {
              tempNls = ReorderNodes(cntrolFlowNode, (INode)newNode, -tmpFlow, tempNls);
            }

            // Nodes in a single chain are spaced one by one. Each node is compared with the
            // trailing edge of the node before it.
            position = TakePosition(((INode)tempNls[0]).GetLayoutBounds());

            for (int i = 1; i < tempNls.Count; i++)
            {
              // The leading X or Y is tested against the previous trailing edge plus
              // addtnlDsplsmnt. For right-to-left and bottom-to-top flows the test still uses the
              // node's X or Y.
              if ((((INode)tempNls[i]).GetLayoutBounds().X < position + addtnlDsplsmnt
                && (_ornttn == SimpleOrientation.LeftToRight || _ornttn == SimpleOrientation.RightToLeft))
                || (((INode)tempNls[i]).GetLayoutBounds().Y < position + addtnlDsplsmnt
                && (_ornttn == SimpleOrientation.TopToBottom || _ornttn == SimpleOrientation.BottomToTop)))
              {
                System.Windows.Rect tmpRect = ((INode)tempNls[i]).GetLayoutBounds();

                // position becomes the shift amount here. For example, previous Right 100, gap 20
                // and node X 110 give 100+20-110 = 10, so the node moves to X 120.
                if (_ornttn == SimpleOrientation.LeftToRight)
                {
                  position = position + addtnlDsplsmnt -
                      ((INode)tempNls[i]).GetLayoutBounds().X;
                  tmpRect.Offset(position, 0);
                }
                else if (_ornttn == SimpleOrientation.TopToBottom)
                {
                  position = position + addtnlDsplsmnt -
                      ((INode)tempNls[i]).GetLayoutBounds().Y;
                  tmpRect.Offset(0, position);
                }

                // For a reversed flow the node's far edge is placed gap units before the previous
                // Left. For example, previous Left 200, gap 20 and Right 190 give 200-20-190 =
                // -10, so Right becomes 180.
                if (_ornttn == SimpleOrientation.RightToLeft)
                {
                  position = position - addtnlDsplsmnt -
                      ((INode)tempNls[i]).GetLayoutBounds().Right;
                  tmpRect.Offset(position, 0);
                }
                else if (_ornttn == SimpleOrientation.BottomToTop)
                {
                  position = position - addtnlDsplsmnt -
                      ((INode)tempNls[i]).GetLayoutBounds().Bottom;
                  tmpRect.Offset(0, position);
                }

                ((INode)tempNls[i]).SetLayoutBounds(tmpRect);
                // Nodes connected to the moved node follow by the same shift, in the direction
                // opposite to tmpFlow.
                MoveAllCnnctdNodes((INode)tempNls[i], position, -tmpFlow);

                // The movement is extended from the ROOT entry of the chain's first node, using
                // the "SemiLevel" overload outside "Ordered" mode.
                if (Flag != "Ordered")
                {
                  if (DataOperations.Get(((INode)tempNls[0]), InternalKeys.ROOT, out obj))
                  {
                    ExtendMovment("SemiLevel", obj as INode, tmpFlow);
                  }
                }
                else
                {
                  if (DataOperations.Get(((INode)tempNls[0]), InternalKeys.ROOT, out obj))
                  {
                    ExtendMovment(obj as INode, tmpFlow);
                  }
                }
              }

              // After any move, position is reset from the node's current bounds to its trailing
              // edge for the next comparison.
              position = TakePosition(((INode)tempNls[i]).GetLayoutBounds());
            }
          }
          else
          {
            // Multi-chain case: each chain is moved as a block when its first node sits closer
            // than addtnlDsplsmnt to the previous chain's trailing edge. With no chains, this loop
            // does not run.
            for (int i = 1; i < arraylistOfArraylist2.Count; i++)
            {
              tempNls = (ArrayList)arraylistOfArraylist2[i];
              tempNls.Sort(new FlowLayout.NodeComparer(_ornttn));

              // newNode is moved to the end of its chain, so the block's trailing edge is taken
              // from it.
              if (newNode is INode && tempNls.Contains(newNode))
              {
                tempNls.Remove(newNode);
                tempNls.Add(newNode);
              }

              // Only left-to-right and top-to-bottom flows pass this test, and only those two get
              // an offset in the loop below.
              if (((INode)tempNls[0]).GetLayoutBounds().X < position + addtnlDsplsmnt
                && _ornttn == SimpleOrientation.LeftToRight
                || ((INode)tempNls[0]).GetLayoutBounds().Y < position + addtnlDsplsmnt
                && _ornttn == SimpleOrientation.TopToBottom)
              {
                if (_ornttn == SimpleOrientation.LeftToRight)
                {
                  position = position + addtnlDsplsmnt -
                      ((INode)tempNls[0]).GetLayoutBounds().X;
                }
                else if (_ornttn == SimpleOrientation.TopToBottom)
                {
                  position = position + addtnlDsplsmnt -
                     ((INode)tempNls[0]).GetLayoutBounds().Y;
                }

                if (_ornttn == SimpleOrientation.RightToLeft)
                {
                  position = position - addtnlDsplsmnt +
                      ((INode)tempNls[0]).GetLayoutBounds().X;
                }
                else if (_ornttn == SimpleOrientation.BottomToTop)
                {
                  position = position - addtnlDsplsmnt +
                     ((INode)tempNls[0]).GetLayoutBounds().Y;
                }


                // Every node of the chain is shifted by the same amount, so spacing inside the
                // chain is kept.
                for (int t = 0; t < tempNls.Count; t++)
                {
                  System.Windows.Rect tmpRect = ((INode)tempNls[t]).GetLayoutBounds();
                  if (_ornttn == SimpleOrientation.LeftToRight)
                  {
                    tmpRect.Offset(position, 0);
                  }
                  else if (_ornttn == SimpleOrientation.TopToBottom)
                  {
                    tmpRect.Offset(0, position);
                  }

                  ((INode)tempNls[t]).SetLayoutBounds(tmpRect);
                  MoveAllCnnctdNodes((INode)tempNls[t], position, -tmpFlow);
                }

                if (DataOperations.Get(((INode)tempNls[0]), InternalKeys.ROOT, out obj))
                {
                  ExtendMovment(obj as INode, tmpFlow);
                }
              }

              // The next chain is measured against this chain's last node after the move.
              position = TakePosition(((INode)tempNls[tempNls.Count - 1]).GetLayoutBounds());
            }
          }
        }
      }

      /// <summary>
      /// Makes one pass over the tensor filled from Nodes and shifts nodes right by their overlap
      /// with the left neighbour plus displsmnt. Unlike Arrange, it has no repeat loop and no
      /// control-flow node.
      /// </summary>
      internal void ArrangeYTensor(ArrayList Nodes, double displsmnt)
      {

        FillGraphTensor(Nodes);

        double[] differens = new double[1];
        double d = 0;
        INode in1;
        INode in2;

        INodeInfoArray nra = new INodeInfoArray();
        INodeInfoArray nraMain = new INodeInfoArray();

        System.Windows.Rect r;

        ArrayList tensorAr;
        if (_ornttn == SimpleOrientation.LeftToRight || _ornttn == SimpleOrientation.RightToLeft)
        {
          tensorAr = _tensor.YNodeTensor;
        }
        else
        {
          tensorAr = _tensor.XNodeTensor;
        }

        bool nevTensor = false;

        for (int i = 0; i < tensorAr.Count; i++)
        {
          nevTensor = false;
          nra = (INodeInfoArray)tensorAr[i];
          d = 0;

          if (_ornttn == SimpleOrientation.LeftToRight)
          {
            nra.NodeArray.Sort(new XBoundsCenterComparer());
          }
          else if (_ornttn == SimpleOrientation.TopToBottom)
          {
            nra.NodeArray.Sort(new YBoundsCenterComparer());
          }
          else if (_ornttn == SimpleOrientation.RightToLeft)
          {
            nra.NodeArray.Sort(new XBoundsCenterComparer(XBoundsCenterComparer.SortOrder.Descending));
          }
          else if (_ornttn == SimpleOrientation.BottomToTop)
          {
            nra.NodeArray.Sort(new YBoundsCenterComparer(YBoundsCenterComparer.SortOrder.Descending));
          }


          // This second sort replaces the orientation sort just done, so rows are always processed
          // left to right by X centre.
          nra.NodeArray.Sort(new XBoundsCenterComparer());
          for (int j = 1; j < nra.NodeArray.Count; j++)
          {
            in1 = (INode)nra.NodeArray[j - 1];
            in2 = (INode)nra.NodeArray[j];
            r = new System.Windows.Rect(in1.GetLayoutBounds().X,
              in1.GetLayoutBounds().Y, in1.GetLayoutBounds().Width,
              in1.GetLayoutBounds().Height);

            if (in1 != in2)
            {
              r.Intersect(in2.GetLayoutBounds());
              // Rects that only touch intersect in a zero-size rect, and the size checks skip
              // those.
              if (r != System.Windows.Rect.Empty && r.Width > 0 && r.Height > 0)
              {
                // Overlap width plus the gap. For example, X 0..100 and 80..180 with displsmnt 10
                // give d = 30.
                d = r.Width + displsmnt;


                System.Windows.Rect r2 = new System.Windows.Rect(
                  in2.GetLayoutBounds().X + d,
                  in2.GetLayoutBounds().Y,
                  in2.GetLayoutBounds().Width,
                  in2.GetLayoutBounds().Height);

                // If in2, moved by d, would clear the following node, only in2 moves. Otherwise
                // the toggle below makes the whole tail shift.
                if (j + 1 < nra.NodeArray.Count)
                {
                  INode in3 = (INode)nra.NodeArray[j + 1];
                  System.Windows.Rect r3 = new System.Windows.Rect(
                    in3.GetLayoutBounds().X,
                    in3.GetLayoutBounds().Y,
                    in3.GetLayoutBounds().Width,
                    in3.GetLayoutBounds().Height);

                  r3.Intersect(r2);
                  if (r3 == System.Windows.Rect.Empty || r3.Width == 0 || r3.Height == 0)
                  {

                    in2.SetLayoutBounds(new System.Windows.Rect(
                      in2.GetLayoutBounds().X + d,
                      in2.GetLayoutBounds().Y,
                      in2.GetLayoutBounds().Width,
                      in2.GetLayoutBounds().Height));

                    nevTensor = true;
                  }
                }

                // The flag flips. If in2 moved alone (true), nothing more moves. If in2 is the
                // last node or would hit in3 (false), the block shift below runs.
                nevTensor = !nevTensor;
              }

              if (nevTensor)
              {
                // Shifts in2 and every node after it by d, keeping their spacing. The flag is then
                // cleared for the next pair.
                for (int z = j; z < nra.NodeArray.Count; z++)
                {
                  INode tmpNewNode = (INode)nra.NodeArray[z];
                  double ng = tmpNewNode.GetLayoutCenter().X;
                  tmpNewNode.SetLayoutBounds(new System.Windows.Rect(
                      tmpNewNode.GetLayoutBounds().X + d,
                      tmpNewNode.GetLayoutBounds().Y,
                      tmpNewNode.GetLayoutBounds().Width,
                      tmpNewNode.GetLayoutBounds().Height));
                }
                nevTensor = false;
              }
            }
          }
        }
      }

      /// <summary>
      /// The result holds at most one entry, under this node's own info array, and is empty when no
      /// in-link or out-link is vertical. Out-links are scanned last, so their partner wins over an
      /// in-link partner.
      /// </summary>
      Dictionary<INodeInfoArray, INode> GetVerticalyFixedNodesAndNIArray(INode node)
      {
        Dictionary<INodeInfoArray, INode> retDic = new Dictionary<INodeInfoArray, INode>();
        foreach (ILink l in node.InLinks)
        {
          if (l.IsVerticalLink())
          {
            // Every key is this node's own info array, so a later vertical link replaces the
            // partner stored for an earlier one.
            retDic[node.GetInfoArray()] = l.Origin;
          }
        }

        foreach (ILink l in node.OutLinks)
        {
          if (l.IsVerticalLink())
          {
            retDic[node.GetInfoArray()] = l.Destination;
          }
        }

        return retDic;
      }

      /// <summary>
      /// Shifts the vertical partner of node and every later node in that info array right by
      /// dsplsmnt. A shifted node that is itself vertically fixed passes the shift on through its
      /// own partner.
      /// </summary>
      void ReorderVerticalFixed(INode node, double dsplsmnt)
      {
        Dictionary<INodeInfoArray, INode> dic = GetVerticalyFixedNodesAndNIArray(node);

        foreach (INodeInfoArray nia in dic.Keys)
        {
          INode n = dic[nia];
          int ind = nia.NodeArray.IndexOf(n);
          // If the partner is not in the array, IndexOf gives -1 and the loop does not run.
          for (int k = ind; k >= 0 && k < nia.NodeArray.Count; k++)
          {
            INode cur = (INode)nia.NodeArray[k];
            cur.SetLayoutBounds(new System.Windows.Rect(
                cur.GetLayoutBounds().X + dsplsmnt,
                cur.GetLayoutBounds().Y,
                cur.GetLayoutBounds().Width,
                cur.GetLayoutBounds().Height));

            if (cur.GetVerticalyFixed())
              ReorderVerticalFixed(cur, dsplsmnt);
          }
        }
      }

      /// <summary>
      /// Rearranges the sub groups.
      /// </summary>
      /// <param name="groups">The groups.</param>
      /// <param name="lanes">The lanes.</param>
      /// <param name="strtNode_ls">The start nodes.</param>
      /// <param name="displsmnt">The displsmnt.</param>
      internal void RearrangeSubGroups(ArrayList groups, ArrayList lanes,
        ArrayList strtNode_ls, double displsmnt)
      {
        // Per group, the nodes kept are its Nodes minus end nodes whose LogicID is a start node.
        // For each lane, the nodes it shares with each group are boxed into their occupied area,
        // and the areas found in that lane are separated horizontally.
        Dictionary<Group, ArrayList> grNodes = new Dictionary<Group, ArrayList>();
        foreach (Group g in groups)
        {
          grNodes[g] = ClearLinkedStrtNodes(g, strtNode_ls);
        }

        // Sorting happens after grNodes is filled, so it only sets the order in which groups claim
        // lane nodes.
        groups.Sort(new FlowLayout.GroupComparer(_ornttn));
        //occupied area of the nodes a lane shares with a group, mapped to those nodes
        Dictionary<System.Windows.Rect, ArrayList> grLane = new Dictionary<System.Windows.Rect, ArrayList>();
        List<System.Windows.Rect> rectangles = new List<System.Windows.Rect>();

        for (int i = 0; i < lanes.Count; i++)
        {
          ArrayList al = new ArrayList();
          Lane ln = (Lane)lanes[i];

          if (ln.LaneNodes.Count == 0)
            continue;

          foreach (Group g in groups)
          {
            //getting the nodes shared by the lane and the group
            if (ArrayListOperations.Intersection(ln.LaneNodes, grNodes[g], out al))
            {
              // Rect keys compare by value, so two node sets with the same occupied area share one
              // entry and the later set replaces the earlier.
              System.Windows.Rect rsn = Common.OccupiedArea(al);
              grLane[rsn] = al;
              rectangles.Add(rsn);

              // Claimed nodes leave both the group's own Nodes and its working list, so a later
              // lane cannot claim them again. This changes the caller's groups.
              foreach (INode n in al)
              {
                g.Nodes.Remove(n);
                grNodes[g].Remove(n);
              }
            }
          }

          // The rectangles list is cleared after each lane, so each lane builds the tensor only
          // from the rectangles it collected itself.
          ITensor t = FillRectTensor(rectangles);

          // Only the rectangles of this lane take part. grLane keeps entries from earlier lanes,
          // but they are not looked up here.
          ArrangeYRectTensor(t, grLane, displsmnt);
          rectangles.Clear();
        }
      }

      /// <summary>
      /// Like RearrangeSubGroups, but the rectangles of all lanes go into one tensor and are
      /// separated vertically. Claims are removed only from the working copies, so the groups' own
      /// node lists are left unchanged.
      /// </summary>
      internal void RearrangeLinkedSubGroups(ArrayList groups, ArrayList lanes,
        ArrayList strtNode_ls, double displsmnt)
      {
        // Sorted first, so allNodesFromGroups follows the comparer's group order.
        groups.Sort(new FlowLayout.GroupComparer(_ornttn));
        ArrayList allNodesFromGroups = new ArrayList();

        foreach (Group g in groups)
        {
          ArrayList n2 = ClearLinkedStrtNodes(g, strtNode_ls);
          allNodesFromGroups.Add(n2);
        }

        //occupied area of the nodes a lane shares with a group, mapped to those nodes
        Dictionary<System.Windows.Rect, ArrayList> grLane = new Dictionary<System.Windows.Rect, ArrayList>();
        List<System.Windows.Rect> rectangles = new List<System.Windows.Rect>();

        for (int i = 0; i < lanes.Count; i++)
        {
          ArrayList nds = new ArrayList();
          Lane ln = (Lane)lanes[i];

          if (ln.LaneNodes.Count == 0)
            continue;

          foreach (ArrayList al2 in allNodesFromGroups)
          {
            //getting the nodes shared by the lane and the group
            if (ArrayListOperations.Intersection(ln.LaneNodes, al2, out nds))
            {
              System.Windows.Rect rsn = Common.OccupiedArea(nds);
              grLane[rsn] = nds;
              rectangles.Add(rsn);

              foreach (INode n in nds)
              {
                al2.Remove(n);
              }
            }
          }
        }

        // One tensor over the rectangles of every lane, built after all lanes are scanned.
        ITensor t = FillRectTensor(rectangles);

        ArrangeXRectTensor(t, grLane, displsmnt);
      }

      /// <summary>
      /// Returns a shallow copy of the group's nodes, so removing entries here or later never
      /// touches g.Nodes.
      /// </summary>
      private ArrayList ClearLinkedStrtNodes(Group g, ArrayList strtNode_ls)
      {
        ArrayList al = (ArrayList)g.Nodes.Clone();

        //drop the end nodes of the group that are listed as start nodes
        foreach (INode n in g.EndGroupNodes)
        {
          if (strtNode_ls.Contains(
              n.Traits[FlowLayoutTraits.LogicID].ToString()))
          {
            al.Remove(n);
          }
        }

        return al;
      }

      /// <summary>
      /// Walks the columns of the rectangle tensor in order. When a column's bounds overlap the
      /// previous one's, or start left of it, every node behind that column's rectangles moves
      /// right by the needed distance plus displsmnt.
      /// </summary>
      internal void ArrangeYRectTensor(ITensor t, Dictionary<System.Windows.Rect, ArrayList> grLane, double displsmnt)
      {
        double d = 0;
        INodeInfoArray nra = new INodeInfoArray();
        INodeInfoArray nraMain = new INodeInfoArray();

        System.Windows.Rect r, in1, in2;

        // XNodeTensor holds runs of consecutive rectangles whose X ranges meet, as built by
        // FillRectTensor.
        ArrayList tensorAr = t.XNodeTensor;

        bool nevTensor = false;

        for (int i = 1; i < tensorAr.Count; i++)
        {
          nevTensor = false;
          d = 0;
          in1 = ((INodeInfoArray)tensorAr[i - 1]).Bounds;
          in2 = ((INodeInfoArray)tensorAr[i]).Bounds;
          r = new System.Windows.Rect(in1.X, in1.Y, in1.Width, in1.Height);

          if (in1 != in2)
          {
            r.Intersect(in2);
            // Touching bounds give a zero-width intersection that is not Empty, so d becomes
            // displsmnt alone.
            if (r != System.Windows.Rect.Empty)
            {
              d = r.Width + displsmnt;
              nevTensor = true;
            }

            // This overrides the overlap distance and places the column displsmnt past in1's right
            // edge. For example, in1 120..200 and in2.X 60 with gap 10 give d = 150.
            if (in1.X > in2.X)
            {
              d = in1.Right - in2.X + displsmnt;
              nevTensor = true;
            }

            if (nevTensor)
            {
              // Each rectangle in the column is a grLane key, and its nodes are moved. A rectangle
              // missing from grLane moves nothing.
              nra = (INodeInfoArray)tensorAr[i];
              for (int j = 0; j < nra.NodeArray.Count; j++)
              {
                System.Windows.Rect tmpRect = (System.Windows.Rect)nra.NodeArray[j];

                if (grLane.ContainsKey(tmpRect))
                {
                  foreach (INode n in grLane[tmpRect])
                  {
                    double ng = n.GetLayoutCenter().X;
                    n.SetLayoutBounds(new System.Windows.Rect(
                        n.GetLayoutBounds().X + d,
                        n.GetLayoutBounds().Y,
                        n.GetLayoutBounds().Width,
                        n.GetLayoutBounds().Height));
                  }
                }
              }
            }

          }
        }
      }

      /// <summary>
      /// Vertical counterpart of ArrangeYRectTensor. It walks YNodeTensor rows and moves the nodes
      /// of a row down by the overlap height plus displsmnt, or far enough to clear in1's bottom.
      /// </summary>
      internal void ArrangeXRectTensor(ITensor t, Dictionary<System.Windows.Rect, ArrayList> grLane, double displsmnt)
      {
        double d = 0;
        INodeInfoArray nra = new INodeInfoArray();
        INodeInfoArray nraMain = new INodeInfoArray();

        System.Windows.Rect r, in1, in2;

        ArrayList tensorAr = t.YNodeTensor;

        bool nevTensor = false;

        for (int i = 1; i < tensorAr.Count; i++)
        {
          nevTensor = false;
          d = 0;
          in1 = ((INodeInfoArray)tensorAr[i - 1]).Bounds;
          in2 = ((INodeInfoArray)tensorAr[i]).Bounds;
          r = new System.Windows.Rect(in1.X, in1.Y, in1.Width, in1.Height);

          if (in1 != in2)
          {
            r.Intersect(in2);
            if (r != System.Windows.Rect.Empty)
            {
              d = r.Height + displsmnt;
              nevTensor = true;
            }

            // If the previous row starts lower, d places this row displsmnt below in1's bottom.
            // For example, in1 Y 50..90, in2.Y 30 and gap 5 give d = 65.
            if (in1.Y > in2.Top)
            {
              d = in1.Bottom - in2.Y + displsmnt;
              nevTensor = true;
            }

            if (nevTensor)
            {
              nra = (INodeInfoArray)tensorAr[i];
              for (int j = 0; j < nra.NodeArray.Count; j++)
              {
                System.Windows.Rect tmpRect = (System.Windows.Rect)nra.NodeArray[j];

                if (grLane.ContainsKey(tmpRect))
                {

                  foreach (INode n in grLane[tmpRect])
                  {
                    double ng = n.GetLayoutCenter().X;
                    n.SetLayoutBounds(new System.Windows.Rect(
                        n.GetLayoutBounds().X,
                        n.GetLayoutBounds().Y + d,
                        n.GetLayoutBounds().Width,
                        n.GetLayoutBounds().Height));
                  }
                }
              }
            }

          }
        }
      }


      /// <summary>
      /// Splits the list, in its given order, into runs of consecutive rectangles. Y runs hold
      /// rectangles whose Y range meets the run's first rectangle, and X runs hold those whose X
      /// range meets it. The Y runs go to YNodeTensor and the X runs to XNodeTensor.
      /// </summary>
      private ITensor FillRectTensor(List<System.Windows.Rect> rectangles)
      {
        ITensor t = new ITensor();

        int i = 0;
        System.Windows.Rect tmpRect, r2, rn;

        while (i < rectangles.Count)
        {
          tmpRect = rectangles[i];
          double cY = tmpRect.Center().Y;

          INodeInfoArray nra = new INodeInfoArray();

          for (int j = i; j < rectangles.Count; j++)
          {
            r2 = rectangles[j];

            // rn copies the first rectangle but takes r2's X, so the test reduces to whether the Y
            // ranges meet, edges included.
            rn = new System.Windows.Rect(r2.X, tmpRect.Y, tmpRect.Width, tmpRect.Height);

            // A run ends at the first rectangle that misses, even if a later one would match. The
            // outer loop starts the next run there.
            if (!rn.IntersectsWith(r2))
              break;

            // Equal rectangles appear once in a Y run but still advance i.
            if (!nra.NodeArray.Contains(r2))
              nra.NodeArray.Add(r2);

            i++;
          }

          if (nra.NodeArray.Count != 0)
            t.YNodeTensor.Add(nra);
        }

        i = 0;
        while (i < rectangles.Count)
        {
          tmpRect = rectangles[i];
          double cX = tmpRect.Center().X;

          INodeInfoArray nra = new INodeInfoArray();

          for (int j = i; j < rectangles.Count; j++)
          {
            r2 = rectangles[j];

            // Here rn takes r2's Y, so the test reduces to whether the X ranges meet. Duplicates
            // are kept in X runs.
            rn = new System.Windows.Rect(tmpRect.X, r2.Y, tmpRect.Width, tmpRect.Height);

            if (!rn.IntersectsWith(r2))
              break;

            nra.NodeArray.Add(r2);
            i++;
          }

          if (nra.NodeArray.Count != 0)
            t.XNodeTensor.Add(nra);
        }

        return t;
      }

      /// <summary>
      /// Same as FillRectTensor, except that Y runs group consecutive rectangles whose centre Y
      /// lies within 2 * Constants.E of the run's first rectangle.
      /// </summary>
      private ITensor FillRectTensorCenter(List<System.Windows.Rect> rectangles)
      {
        ITensor t = new ITensor();

        int i = 0;
        System.Windows.Rect tmpRect, r2, rn;

        //to get all rectangles with the same center Y
        while (i < rectangles.Count)
        {
          tmpRect = rectangles[i];
          double cY = tmpRect.Center().Y;

          INodeInfoArray nra = new INodeInfoArray();

          for (int j = i; j < rectangles.Count; j++)
          {
            r2 = rectangles[j];

            rn = new System.Windows.Rect(r2.X, tmpRect.Y, tmpRect.Width, tmpRect.Height);

            // The first rectangle of a run always matches itself, so each pass advances i by at
            // least one.
            if (Math.Abs(r2.Center().Y - cY) > 2 * Constants.E)
              break;

            if (!nra.NodeArray.Contains(r2))
              nra.NodeArray.Add(r2);

            i++;
          }

          if (nra.NodeArray.Count != 0)
            t.YNodeTensor.Add(nra);
        }

        i = 0;
        //to get all rectangles overlapping in X
        while (i < rectangles.Count)
        {
          tmpRect = rectangles[i];
          double cX = tmpRect.Center().X;

          INodeInfoArray nra = new INodeInfoArray();

          for (int j = i; j < rectangles.Count; j++)
          {
            r2 = rectangles[j];

            rn = new System.Windows.Rect(tmpRect.X, r2.Y, tmpRect.Width, tmpRect.Height);

            if (!rn.IntersectsWith(r2))
              break;

            nra.NodeArray.Add(r2);
            i++;
          }

          if (nra.NodeArray.Count != 0)
            t.XNodeTensor.Add(nra);
        }

        return t;
      }

      /// <summary>
      /// Returns the trailing edge along the flow: Right for left-to-right, Bottom for
      /// top-to-bottom, Left for right-to-left, and Top for any other orientation.
      /// </summary>
      private double TakePosition(System.Windows.Rect rf)
      {
        if (_ornttn == SimpleOrientation.LeftToRight)
        {
          return rf.Right;
        }
        else if (_ornttn == SimpleOrientation.TopToBottom)
        {
          return rf.Bottom;
        }
        else if (_ornttn == SimpleOrientation.RightToLeft)
        {
          return rf.Left;
        }
        else
          return rf.Top;
      }
    }
  }
}
