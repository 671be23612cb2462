/*
 * Moves the layout bounds of diagram nodes to separate overlapping rows and columns, to open a gap
 * around one group of nodes, and to recentre a node over the nodes it links to. Rows and columns
 * are INodeInfoArray groups held in _tensor.YNodeTensor and _tensor.XNodeTensor. The
 * FillGraphTensor methods only append groups to these lists, and the rearrange passes without inIa
 * only read them, so those passes do nothing until groups have been added. The overloads taking
 * inIa instead hand a copy of _nodes to a fresh ITensor and shift nodes on either side of the
 * group that touches inIa. ExtendMovment and MoveAllCnnctdNodes follow links stored under
 * InternalKeys through DataOperations, choosing incoming or outgoing lists by sign and the axis by
 * _ornttn; every lookup writes into the same obj field, so each result is read right after its Get
 * call.
 */
using IxvoTran.Diagramming;
using System;
using System.Collections;
using System.Windows;

namespace IxvoTran.Layout
{
    internal partial class FlowLayout
    {
        public partial class EnlargeGraph
        {         
            /// <summary>
            /// Walks the rows in order and finds the first row whose bounds touch the row before it
            /// without coinciding with it. That row and every later row are then pushed down so
            /// each starts dsplsmnt below the previous row's bottom. The scan and push repeat while
            /// an overlap is found, for at most four passes.
            /// </summary>
            internal void RearrangeInYDrctn(double dsplsmnt)
            {
                Rect boundsA = new Rect(0, 0, 0, 0);
                Rect boundsB;
                int startRieFlow = 0;
                double elgbl = 0;

                // With no rows, or only one, the scan below finds nothing and the method returns
                // after a single pass without moving anything.
                if (_tensor.YNodeTensor.Count > 0)
                {
                    boundsA = ((INodeInfoArray)_tensor.YNodeTensor[0]).Bounds;
                    elgbl = boundsA.Bottom + dsplsmnt;
                }

                bool found = true;
                int extn_cntr = 0;
                while (found)
                {
                    extn_cntr++;
                    found = false;
                    for (int i = 1; i < _tensor.YNodeTensor.Count; i++)
                    {
                        boundsB = ((INodeInfoArray)_tensor.YNodeTensor[i]).Bounds;
                        // A row that Coincide matches with boundsA is skipped without becoming the
                        // new boundsA, so the next row is still compared with the earlier one.
                        if (!RectangleOperations.Coincide(boundsA, boundsB))
                        {
                            // IntersectsWith counts touching edges, so two rows that only share a
                            // border also trigger the push.
                            if (boundsA.IntersectsWith(boundsB))
                            {
                                Rect check = boundsA;
                                check.Intersect(boundsB);

                                startRieFlow = i;

                                // The target top comes from the row before the overlapping one.
                                // Example: with dsplsmnt 10, a row spanning Y 0 to 30 followed by
                                // one spanning 20 to 50 gives elgbl 40, so the second row moves
                                // down 20, to 40 to 70.
                                elgbl = boundsA.Bottom + dsplsmnt;

                                found = true;
                                break;
                            }
                            boundsA = boundsB;
                        }
                            
                    }
                    if (found)
                    {
                        for (int i = startRieFlow; i < _tensor.YNodeTensor.Count; i++)
                        {
                            boundsA = ((INodeInfoArray)_tensor.YNodeTensor[i]).Bounds;
                            // The shift is never negative, so rows only move downward. For
                            // example, a row at Y=40 with elgbl=50 moves 10 down, and a row at
                            // Y=60 stays where it is.
                            double delta = Math.Max(0.0, elgbl - boundsA.Y);
                            // Rect is a struct, so shifting tmp and copying it into boundsA
                            // changes only this local value; the row's own Bounds is not written
                            // here, and only the nodes below are moved.
                            Rect tmp = boundsA;
                            tmp.Offset(0, delta);
                            boundsA = tmp;

                            // Every node of the row gets the same delta, so the row keeps its
                            // internal arrangement.
                            foreach (INode n in ((INodeInfoArray)_tensor.YNodeTensor[i]).NodeArray)
                            {
                                tmp = n.GetLayoutBounds();
                                tmp.Offset(0, delta);
                                n.SetLayoutBounds(tmp);
                            }

                            // The next row's target comes from this row's shifted bottom, so the
                            // push cascades: a row moved to 40 to 70 sets elgbl to 80 for the row
                            // after it, and a row already at 85 stays.
                            elgbl = boundsA.Bottom + dsplsmnt;
                        }
                    }
                    // extn_cntr counts passes; breaking once it exceeds 3 caps the loop at four
                    // passes even if overlaps remain.
                    if (extn_cntr > 3)                    
                        break;                    
                }
            }

            /// <summary>
            /// This is the X counterpart of the row pass. Columns are pushed to the right so that
            /// each starts dsplsmnt past the previous column's right edge. Shifts are never
            /// negative, so every shift is rightward.
            /// </summary>
            internal void RearrangeInXDrctn(double dsplsmnt)
            {
                Rect boundsA = new Rect(0, 0, 0, 0);
                Rect boundsB;
                int startRieFlow = 0;
                double elgbl = 0;

                // As in the row pass, an empty or single-column list ends the method after one
                // pass with nothing moved.
                if (_tensor.XNodeTensor.Count > 0)
                {
                    boundsA = ((INodeInfoArray)_tensor.XNodeTensor[0]).Bounds;
                    elgbl = boundsA.Right + dsplsmnt;
                }
                

                bool found = true;
                int extn_cntr = 0;
                while (found)
                {
                    extn_cntr++;
                    found = false;
                    for (int i = 1; i < _tensor.XNodeTensor.Count; i++)
                    {
                        boundsB = ((INodeInfoArray)_tensor.XNodeTensor[i]).Bounds;                       
                        // A column that Coincide matches with boundsA is skipped and does not
                        // replace boundsA, as in the row pass.
                        if (!RectangleOperations.Coincide(boundsA, boundsB))
                        {
                            if (boundsA.IntersectsWith(boundsB))
                            {
                                startRieFlow = i;
                                // Example: with dsplsmnt 10, a column spanning X 0 to 40 followed
                                // by one at 30 to 60 gives elgbl 50, so the second column moves
                                // right 20.
                                elgbl = boundsA.Right + dsplsmnt;

                                found = true;
                                break;
                            }
                            boundsA = boundsB;
                        }
                            
                    }
                    if (found)
                    {
                        for (int i = startRieFlow; i < _tensor.XNodeTensor.Count; i++)
                        {
                            boundsA = ((INodeInfoArray)_tensor.XNodeTensor[i]).Bounds;
                            double delta = Math.Max(0.0, elgbl - boundsA.X);
                            // The shifted copy updates only boundsA, used for the next target; the
                            // column's Bounds is not written here.
                            Rect tmp = boundsA;
                            tmp.Offset(delta, 0);
                            boundsA = tmp;

                            foreach (INode n in ((INodeInfoArray)_tensor.XNodeTensor[i]).NodeArray)
                            {
                                tmp = n.GetLayoutBounds();
                                tmp.Offset(delta, 0);
                                n.SetLayoutBounds(tmp);
                            }

                            elgbl = boundsA.Right + dsplsmnt;
                        }
                    }
                    // This pass may repeat up to 101 times, where the row pass stops after four.
                    if (extn_cntr > 100)
                        
                        break;
                    
                }
            }

            /// <summary>
            /// Finds the first column of the regrouped copy that has a node touching inIa's bounds,
            /// then opens space along X around it. With Rightward, inIa's nodes and every column
            /// before the found one move left; with Leftward or any other nod, inIa's nodes and
            /// every column after it move right. Each shift is the distance from a node's centre to
            /// a target line plus half the node's width.
            /// </summary>
            internal void RearrangeInXDrctn(double dsplsmnt, INodeInfoArray inIa, OrderDirection nod)
            {
                Rect boundsA = new Rect(0, 0, 0, 0);
                Rect boundsB;
                int startRieFlow = 0;
                double elgbl = 0;

                // elgbl keeps this starting value only when nod is neither Rightward nor Leftward;
                // otherwise the search below replaces it.
                if (_tensor.XNodeTensor.Count > 0)
                {
                    boundsA = ((INodeInfoArray)_tensor.XNodeTensor[0]).Bounds;
                    elgbl = boundsA.Bottom + dsplsmnt / inIa.NodeArray.Count;
                }

                bool found = false;
                bool shft_fllw_nds = false;

                // ArrayList.Clone makes a shallow copy: reordering the copy leaves _nodes in its
                // order, but the nodes in it are the same objects, so the SetLayoutBounds calls
                // below move the real nodes.
                ArrayList nodes = (ArrayList)_nodes.Clone();
                ITensor tmpTns = new ITensor();
                tmpTns.FillGraphTensorCntrfd(nodes);

                // diff stays dsplsmnt when the matched column is the first one; otherwise it
                // becomes the centre distance between the matched column's first node and the
                // previous column's first node.
                double diff = dsplsmnt;
                for (int i = 0; i < tmpTns.XNodeTensor.Count; i++)
                {
                    found = false;
                    boundsB = ((INodeInfoArray)tmpTns.XNodeTensor[i]).Bounds;
                    var center = ((INode)((INodeInfoArray)tmpTns.XNodeTensor[i]).NodeArray[0]).GetLayoutCenter();

                    // A column whose overall bounds touch inIa sets startRieFlow, diff, elgbl and,
                    // for Rightward, shft_fllw_nds, but the search stops only if one of its own
                    // nodes touches inIa too. If none does, these values stay as set while later
                    // columns are checked, and shft_fllw_nds is never cleared.
                    if (boundsB.IntersectsWith(inIa.Bounds))
                    {
                        if (i > 0)
                        {
                            var prevcenter = ((INode)((INodeInfoArray)tmpTns.XNodeTensor[i - 1]).NodeArray[0]).GetLayoutCenter();
                            diff = Math.Abs(center.X - prevcenter.X);
                        }

                        startRieFlow = i;
                        if (nod == OrderDirection.Rightward)
                        {
                            shft_fllw_nds = true;
                            // Example: matched column centre 100 and previous column centre 60
                            // give diff 40; Rightward sets elgbl 60, and Leftward sets 140.
                            elgbl = center.X - diff;
                        }
                        else if (nod == OrderDirection.Leftward)
                        {
                            elgbl = center.X + diff;
                        }

                        int count = ((INodeInfoArray)tmpTns.XNodeTensor[i]).NodeArray.Count;
                        for (int j = 0; j < count; j++)
                        {
                            boundsB = ((INode)((INodeInfoArray)tmpTns.XNodeTensor[i]).NodeArray[j]).GetLayoutBounds();

                            if (boundsB.IntersectsWith(inIa.Bounds))
                            {
                                found = true;
                                break;
                            }
                        }
                    }
                    if (found)
                        break;
                }                
                // sign2 is the direction for inIa's nodes: -1, to smaller X, only when the
                // Rightward branch was taken, otherwise +1.
                int sign2 = 1;
                // When no node touches inIa, nothing moves.
                if (found)
                {
                    if (shft_fllw_nds)
                    {
                        sign2 = -1;
                        // Columns before the matched one move left. Example: a column whose first
                        // node is centred at 60, with diff 40, gives dd 20, and a 20-wide node
                        // centred at 60 moves 40 plus 10, that is 50 left, to centre 10.
                        for (int i = 0; i < startRieFlow; i++)
                        {
                            var center = ((INode)((INodeInfoArray)tmpTns.XNodeTensor[i]).NodeArray[0]).GetLayoutCenter();
                            double dd = center.X - diff;
                            for (int j = 0; j < ((INodeInfoArray)tmpTns.XNodeTensor[i]).NodeArray.Count; j++)
                            {                                
                                INode n = (INode)((INodeInfoArray)tmpTns.XNodeTensor[i]).NodeArray[j];
                                var centrnhODE = n.GetLayoutCenter();                                
                                // Math.Abs makes the direction depend only on the minus sign,
                                // never on which side of dd the node lies.
                                double deltanode = -Math.Abs(centrnhODE.X - dd) - n.GetLayoutBounds().Width / 2;
                                Rect tmp = n.GetLayoutBounds();
                                tmp.Offset(deltanode, 0);
                                n.SetLayoutBounds(tmp);
                            }
                        }
                    }
                    else
                    {
                        // This loop walks the columns of tmpTns, the tensor the touching column
                        // was found in.
                        for (int i = tmpTns.XNodeTensor.Count - 1; i > startRieFlow; i--)
                        {
                            // Columns after the matched one are moved, last first, to the right;
                            // the matched column itself is not moved. Example: diff 40 and a
                            // column whose first node is centred at 200 give dd 160, so a 20-wide
                            // node centred at 200 moves 50 right.
                            var center = ((INode)((INodeInfoArray)tmpTns.XNodeTensor[i]).NodeArray[0]).GetLayoutCenter();
                            double dd = center.X - diff;
                            for (int j = 0; j < ((INodeInfoArray)tmpTns.XNodeTensor[i]).NodeArray.Count; j++)
                            {
                                INode n = (INode)((INodeInfoArray)tmpTns.XNodeTensor[i]).NodeArray[j];
                                var centrnhODE = n.GetLayoutCenter();
                                double deltanode = Math.Abs(centrnhODE.X - dd) + n.GetLayoutBounds().Width / 2;
                                Rect tmp = n.GetLayoutBounds();
                                tmp.Offset(deltanode, 0);
                                n.SetLayoutBounds(tmp);
                            }
                        }
                    }

                    // Example: Leftward with elgbl 140 moves a 20-wide node centred at 100 by 40
                    // plus 10, that is 50, to centre 150; Rightward with elgbl 60 moves it 50
                    // left, to centre 50.
                    for (int i = 0; i < inIa.NodeArray.Count; i++)
                    {                        
                        INode n = (INode)inIa.NodeArray[i];
                        int sign = sign2;
                        var centrnhODE = n.GetLayoutCenter(); ;
                        var delta = sign * (Math.Abs(centrnhODE.X - elgbl) + n.GetLayoutBounds().Width / 2);

                        Rect tmp = n.GetLayoutBounds();
                        tmp.Offset(delta, 0);
                        n.SetLayoutBounds(tmp);
                    }
                }
            }

            /// <summary>
            /// Y counterpart of the previous method: Downward takes the role of Rightward, moving
            /// inIa's nodes and the rows before the matched one toward smaller Y, while Upward or
            /// any other value moves inIa's nodes and the later rows toward larger Y.
            /// </summary>
            internal void RearrangeInYDrctn(double dsplsmnt, INodeInfoArray inIa, OrderDirection nod)
            {
                Rect boundsA = new Rect(0, 0, 0, 0);
                Rect boundsB;
                int startRieFlow = 0;
                double elgbl = 0;

                if (_tensor.YNodeTensor.Count > 0)
                {
                    boundsA = ((INodeInfoArray)_tensor.YNodeTensor[0]).Bounds;
                    elgbl = boundsA.Bottom + dsplsmnt/ inIa.NodeArray.Count; 
                }


                // found starts true here, so if tmpTns has no rows the search never runs and the
                // shift below still happens: only inIa's nodes move, toward larger Y, against the
                // starting elgbl.
                bool found = true;
                bool shft_fllw_nds = false;

                ArrayList nodes = (ArrayList)_nodes.Clone();
                ITensor tmpTns = new ITensor();
                tmpTns.FillGraphTensorCntrfd(nodes);

                double diff = dsplsmnt;
                for (int i = 0; i < tmpTns.YNodeTensor.Count; i++)
                {
                    found = false;
                    boundsB = ((INodeInfoArray)tmpTns.YNodeTensor[i]).Bounds;
                    var center = ((INode)((INodeInfoArray)tmpTns.YNodeTensor[i]).NodeArray[0]).GetLayoutCenter();

                    if (boundsB.IntersectsWith(inIa.Bounds))
                    {                        
                        if (i > 0)
                        {
                            var prevcenter = ((INode)((INodeInfoArray)tmpTns.YNodeTensor[i - 1]).NodeArray[0]).GetLayoutCenter();
                            // Example: matched row centre Y 100 and previous row centre 70 give
                            // diff 30; Downward sets elgbl 70, and Upward sets 130.
                            diff = Math.Abs(center.Y - prevcenter.Y);
                        }

                        startRieFlow = i;
                        if (nod == OrderDirection.Downward)
                        {
                            shft_fllw_nds = true;
                            elgbl = center.Y - diff;
                        }
                        else if (nod == OrderDirection.Upward)
                        {                            
                            elgbl = center.Y + diff;
                        }                        

                        int count = ((INodeInfoArray)tmpTns.YNodeTensor[i]).NodeArray.Count;
                        ((INodeInfoArray)tmpTns.YNodeTensor[i]).NodeArray.Sort(new YBoundsCenterComparer());
                        // The row's NodeArray was just sorted in place with YBoundsCenterComparer,
                        // so the node order in tmpTns changes before this check and the shifts
                        // below; count was taken before and is unchanged by sorting.
                        for (int j = 0; j < count; j++)
                        {
                            boundsB = ((INode)((INodeInfoArray)tmpTns.YNodeTensor[i]).NodeArray[j]).GetLayoutBounds();

                            if (boundsB.IntersectsWith(inIa.Bounds))
                            {
                                string id = ((INode)((INodeInfoArray)tmpTns.YNodeTensor[i]).NodeArray[j]).Traits[FlowLayoutTraits.LogicID].ToString();                                
                                found = true;
                                break;
                            }
                        }
                    }
                    if (found)                    
                        break; 
                }                
                
                int sign2 = 1;
                if (found)
                {                    
                    if (shft_fllw_nds)
                    {
                        sign2 = -1;
                        // Rows before the matched one move toward smaller Y by the distance from
                        // each node's centre Y to dd plus half its height.
                        for (int i = 0; i < startRieFlow; i++)
                        {                            
                            var center = ((INode)((INodeInfoArray)tmpTns.YNodeTensor[i]).NodeArray[0]).GetLayoutCenter();
                            double dd = center.Y - diff;
                            for (int j = 0; j < ((INodeInfoArray)tmpTns.YNodeTensor[i]).NodeArray.Count; j++)
                            {                                
                                INode n = (INode)((INodeInfoArray)tmpTns.YNodeTensor[i]).NodeArray[j];
                                var centrnhODE = n.GetLayoutCenter();                                
                                double deltanode = -Math.Abs(centrnhODE.Y - dd)-n.GetLayoutBounds().Height/2;
                                Rect tmp = n.GetLayoutBounds();
                                tmp.Offset(0, deltanode);
                                n.SetLayoutBounds(tmp);
                            }
                        }
                    }
                    else
                    {
                        // Rows after the matched one are moved, last first, toward larger Y; the
                        // matched row stays.
                        for (int i = tmpTns.YNodeTensor.Count - 1; i > startRieFlow; i--)
                        {                            
                            var center = ((INode)((INodeInfoArray)tmpTns.YNodeTensor[i]).NodeArray[0]).GetLayoutCenter();
                            double dd = center.Y - diff;
                            for (int j = 0; j < ((INodeInfoArray)tmpTns.YNodeTensor[i]).NodeArray.Count; j++)
                            {
                                INode n = (INode)((INodeInfoArray)tmpTns.YNodeTensor[i]).NodeArray[j];
                                var centrnhODE = n.GetLayoutCenter();
                                double deltanode = Math.Abs(centrnhODE.Y - dd)+n.GetLayoutBounds().Height/2;
                                Rect tmp = n.GetLayoutBounds();
                                tmp.Offset(0, deltanode);
                                n.SetLayoutBounds(tmp);
                            }
                        }
                    }                    
                        
                    // Example: Upward with elgbl 130 moves a 20-high node centred at Y 100 by 30
                    // plus 10, that is 40, to centre 140.
                    for (int i = 0; i < inIa.NodeArray.Count; i++)
                    {                        
                        INode n = (INode)inIa.NodeArray[i];
                        int sign = sign2;
                        var centrnhODE = n.GetLayoutCenter(); ;
                        var delta = sign * (Math.Abs(centrnhODE.Y - elgbl)+n.GetLayoutBounds().Height/2);

                        Rect tmp = n.GetLayoutBounds();
                        tmp.Offset(0, delta);
                        n.SetLayoutBounds(tmp);
                    }
                }                
            }                    

            /// <summary>
            /// Moves newNode within test when it is one of root's next nodes: it goes to the index
            /// in test of the leftmost next node (by XBoundsCenterComparer) plus the number of next
            /// nodes minus one, or to the end when that index is past it. test is changed in place
            /// and returned. Next nodes are LEVEL_NEXT if stored, else the SEMILEVEL_IN then
            /// LEVEL_IN lists for sign -1, the SEMILEVEL_OUT then LEVEL_OUT lists for sign 1, and
            /// none for any other sign.
            /// </summary>
            private ArrayList ReorderNodes(INode root, INode newNode, int sign, ArrayList test)
            {
                ArrayList nextNodes = new ArrayList();
                // A stored LEVEL_NEXT list takes precedence over sign, and it is not copied, so
                // the Sort below reorders the list object Get returned.
                if (DataOperations.Get(root, InternalKeys.LEVEL_NEXT, out obj))
                {
                    nextNodes = obj as ArrayList;
                }
                else if (sign == -1)
                {
                    if (DataOperations.Get(root, InternalKeys.SEMILEVEL_IN, out obj))
                    {
                        nextNodes = new ArrayList(obj as ArrayList);
                    }

                    if (DataOperations.Get(root, InternalKeys.LEVEL_IN, out obj))
                    {
                        // nextNodes is a copy of SEMILEVEL_IN, so this AddRange leaves the stored
                        // list unchanged.
                        nextNodes.AddRange(obj as ArrayList);
                    }
                }
                else if (sign == 1)
                {
                    if (DataOperations.Get(root, InternalKeys.SEMILEVEL_OUT, out obj))
                    {
                        nextNodes = new ArrayList(obj as ArrayList);
                    }

                    if (DataOperations.Get(root, InternalKeys.LEVEL_OUT, out obj))
                    {
                        nextNodes.AddRange(obj as ArrayList);
                    }
                }
                else
                {
                    nextNodes = new ArrayList();
                }

                // Containing newNode means nextNodes is not empty, so reading nextNodes[0] is
                // safe.
                if (nextNodes.Contains(newNode))
                {
                    nextNodes.Sort(new XBoundsCenterComparer());
                    int sx = 0;                    
                    INode firstNode = (INode)nextNodes[0];
                    // The match in test is by equal layout bounds, not identity, so another node
                    // with exactly the same Rect stands in for firstNode; if none matches, IndexOf
                    // looks for firstNode itself and may return -1.
                    foreach (INode nn in test)
                    {
                        if (nn.GetLayoutBounds() == firstNode.GetLayoutBounds())
                        {
                            firstNode = nn;
                            break;
                        }
                    }
                    sx = test.IndexOf(firstNode);

                    // With sx at -1, test is left unchanged. sx is taken before newNode is
                    // removed, so if newNode sat before sx the later items have shifted left by
                    // one when it is inserted. Example: three next nodes with firstNode at index 2
                    // put newNode at index 4.
                    if (sx >= 0)
                    {
                        test.Remove(newNode);
                        if (sx + nextNodes.Count - 1 < test.Count)
                        {                            
                            test.Insert(sx + nextNodes.Count - 1, newNode);
                        }
                        else
                        {
                            test.Add(newNode);
                        }
                    }
                }

                return test;
            }

            /// <summary>
            /// Recentres root along the orientation axis over the span of its next nodes, chosen as
            /// in ReorderNodes. When Common.CntrlFlowNode holds, it then drags the linked nodes by
            /// the same distance, and it continues with the node stored under ROOT through the
            /// two-argument overload. It returns false only when rootTmp is not an INode.
            /// </summary>
            private bool ExtendMovment(String str, Object rootTmp, int sign)
            {
                INode root;
                if (rootTmp is INode)
                {
                    root = (INode)rootTmp;
                }
                else
                {
                    return false;
                }
                double width = 0;
                double delta = 0;
                ArrayList nextNodes = new ArrayList();
                if (DataOperations.Get(root, InternalKeys.LEVEL_NEXT, out obj))
                {
                    nextNodes = obj as ArrayList;
                }
                else if (sign == -1)
                {
                    if (DataOperations.Get(root, InternalKeys.SEMILEVEL_IN, out obj))
                    {
                        nextNodes = new ArrayList(obj as ArrayList);
                    }

                    if (DataOperations.Get(root, InternalKeys.LEVEL_IN, out obj))
                    {
                        nextNodes.AddRange(obj as ArrayList);
                    }
                }
                else if (sign == 1)
                { 
                    if (DataOperations.Get(root, InternalKeys.SEMILEVEL_OUT, out obj))
                    {
                        nextNodes = new ArrayList(obj as ArrayList);
                    }

                    if (DataOperations.Get(root, InternalKeys.LEVEL_OUT, out obj))
                    {
                        nextNodes.AddRange(obj as ArrayList);
                    }
                }
                else
                {
                    nextNodes = new ArrayList();
                }

                // With no next nodes, root stays put and delta stays 0, yet the control-flow move
                // and the ROOT step below still run.
                if (nextNodes.Count > 0)
                {
                    Rect bounds = root.GetLayoutBounds();                    
                    // Example: first next node at X 100 and last one's right edge at 300 give a
                    // span of 200 with midpoint 200; a 40-wide root at X 50 gets delta 130 and
                    // ends at X 180, centred on 200.
                    if (_ornttn == SimpleOrientation.LeftToRight)
                    {
                        double pos = (nextNodes[0] as INode).GetLayoutBounds().X;
                        width = (nextNodes[nextNodes.Count - 1] as INode).GetLayoutBounds().Right - (nextNodes[0] as INode).GetLayoutBounds().X;
                        delta = pos + width/2 - root.GetLayoutBounds().Width/2 - root.GetLayoutBounds().X;
                        bounds.Offset(delta, 0);
                    }
                    else if (_ornttn == SimpleOrientation.TopToBottom)
                    {
                        double pos = (nextNodes[0] as INode).GetLayoutBounds().Y;
                        width = (nextNodes[nextNodes.Count - 1] as INode).GetLayoutBounds().Bottom - (nextNodes[0] as INode).GetLayoutBounds().Y;
                        delta = pos + width / 2 - root.GetLayoutBounds().Height / 2 - root.GetLayoutBounds().Y;
                        bounds.Offset(0, delta);
                    }                   
                    else if (_ornttn == SimpleOrientation.RightToLeft)
                    {
                        double pos = Math.Min((nextNodes[0] as INode).GetLayoutBounds().X, (nextNodes[nextNodes.Count - 1] as INode).GetLayoutBounds().X);
                        width = Math.Max((nextNodes[0] as INode).GetLayoutBounds().Right, (nextNodes[nextNodes.Count - 1] as INode).GetLayoutBounds().Right) - pos;
                        // The span runs from the leftmost to the rightmost edge of the first and
                        // last next nodes.
                        delta = pos + width / 2 - root.GetLayoutBounds().Width / 2 - root.GetLayoutBounds().X;
                        bounds.Offset(delta, 0);
                    }
                    else if (_ornttn == SimpleOrientation.BottomToTop)
                    {
                        // BottomToTop subtracts half the span instead of adding it: with the first
                        // next node at Y 100 and the last one's bottom at 300, root's centre lands
                        // at Y 0, not at the midpoint 200.
                        double pos = (nextNodes[0] as INode).GetLayoutBounds().Y;
                        width = (nextNodes[nextNodes.Count - 1] as INode).GetLayoutBounds().Bottom - (nextNodes[0] as INode).GetLayoutBounds().Y;
                        delta = pos - width / 2 - root.GetLayoutBounds().Height / 2 - root.GetLayoutBounds().Y;
                        bounds.Offset(0, delta);
                    }
                    root.SetLayoutBounds(bounds);
                }

                // When Common.CntrlFlowNode is true for root and _cntrlFlow, MoveAllCnnctdNodes
                // shifts the nodes linked from root by the same delta.
                if (Common.CntrlFlowNode(root, _cntrlFlow))
                {
                    MoveAllCnnctdNodes(root, delta, sign);
                }

                // The two-argument overload maps sign the other way round, 1 to the IN lists and
                // -1 to the OUT lists; a ROOT value that is not an INode makes that call return
                // false at once.
                if (DataOperations.Get(root, InternalKeys.ROOT, out obj))
                {
                    ExtendMovment(obj as INode, sign);
                }

                return true;
            }
        
            /// <summary>
            /// Same recentring as the three-argument overload, with two differences: sign 1 picks
            /// the SEMILEVEL_IN and LEVEL_IN lists and -1 the OUT lists, and the control-flow move
            /// and the step to ROOT run only when root has next nodes. The chain of ROOT calls
            /// therefore ends at the first node without next nodes, without a ROOT entry, or whose
            /// ROOT value is not an INode.
            /// </summary>
            private bool ExtendMovment(Object rootTmp, int sign)
            {
                INode root;
                if (rootTmp is INode)
                {
                    root = (INode)rootTmp;
                }
                else
                {
                    return false;
                }

                double width = 0;
                double delta = 0;
                ArrayList nextNodes = new ArrayList();
                if (DataOperations.Get(root, InternalKeys.LEVEL_NEXT, out obj))
                {
                    nextNodes = obj as ArrayList;
                }
                else if (sign == 1)
                {
                    if (DataOperations.Get(root, InternalKeys.SEMILEVEL_IN, out obj))
                    {
                        nextNodes = new ArrayList(obj as ArrayList);
                    }

                    if (DataOperations.Get(root, InternalKeys.LEVEL_IN, out obj))
                    {
                        nextNodes.AddRange(obj as ArrayList);
                    }
                }
                else if (sign == -1)
                {
                    if (DataOperations.Get(root, InternalKeys.SEMILEVEL_OUT, out obj))
                    {
                        nextNodes = new ArrayList(obj as ArrayList);
                    }

                    if (DataOperations.Get(root, InternalKeys.LEVEL_OUT, out obj))
                    {
                        nextNodes.AddRange(obj as ArrayList);
                    }
                }
                else
                {
                    nextNodes = new ArrayList();
                }

                if (nextNodes.Count > 0)
                {
                    Rect bounds = root.GetLayoutBounds();
                    if (_ornttn == SimpleOrientation.LeftToRight)
                    {
                        width = (nextNodes[nextNodes.Count - 1] as INode).GetLayoutBounds().Right - (nextNodes[0] as INode).GetLayoutBounds().X;
                        delta = (nextNodes[0] as INode).GetLayoutBounds().X + width / 2 - root.GetLayoutBounds().Width / 2 - root.GetLayoutBounds().X;
                        bounds.Offset(delta, 0);
                    }
                    else if (_ornttn == SimpleOrientation.TopToBottom)
                    {
                        width = (nextNodes[nextNodes.Count - 1] as INode).GetLayoutBounds().Bottom - (nextNodes[0] as INode).GetLayoutBounds().Y;
                        delta = (nextNodes[0] as INode).GetLayoutBounds().Y + width / 2 - root.GetLayoutBounds().Height / 2 - root.GetLayoutBounds().Y;
                        bounds.Offset(0, delta);
                    }                    
                    // This is a separate if, not else if, but only one orientation value can
                    // match, so at most one offset is applied.
                    if (_ornttn == SimpleOrientation.RightToLeft)
                    {
                        double pos = Math.Min((nextNodes[0] as INode).GetLayoutBounds().X, (nextNodes[nextNodes.Count - 1] as INode).GetLayoutBounds().X);
                        width = Math.Max((nextNodes[0] as INode).GetLayoutBounds().Right, (nextNodes[nextNodes.Count - 1] as INode).GetLayoutBounds().Right) - pos;
                        delta = pos + width / 2 - root.GetLayoutBounds().Width / 2 - root.GetLayoutBounds().X;
                        bounds.Offset(delta, 0);
                    }
                    else if (_ornttn == SimpleOrientation.BottomToTop)
                    {
                        width = (nextNodes[nextNodes.Count - 1] as INode).GetLayoutBounds().Bottom - (nextNodes[0] as INode).GetLayoutBounds().Y;
                        delta = (nextNodes[0] as INode).GetLayoutBounds().Y - width / 2 - root.GetLayoutBounds().Height / 2 - root.GetLayoutBounds().Y;
                        bounds.Offset(0, delta);
                    }
                    root.SetLayoutBounds(bounds);
                    
                    // MoveAllCnnctdNodes gets the same sign but maps 1 to the OUT lists, so unless
                    // LEVEL_NEXT is set the dragged nodes come from the other side of root than
                    // the ones it was centred on.
                    if (Common.CntrlFlowNode(root, _cntrlFlow))
                    {
                        MoveAllCnnctdNodes(root, delta, sign);
                    }

                    if (DataOperations.Get(root, InternalKeys.ROOT, out obj))
                    {
                        ExtendMovment(obj as INode, sign);
                    }
                }
                return true;
            }

            /// <summary>
            /// Shifts every node reachable from root through its next-node lists (LEVEL_NEXT, else
            /// the IN lists for sign -1 or the OUT lists for sign 1) by pos along the orientation
            /// axis, depth first; pos is applied as an offset, not a position. No node is marked as
            /// visited, so a node reached by two paths is shifted once per path.
            /// </summary>
            private void MoveAllCnnctdNodes(INode root, double pos, int sign)
            {
                ArrayList nextNodes = new ArrayList();
                if (DataOperations.Get(root, InternalKeys.LEVEL_NEXT, out obj))
                {
                    nextNodes = obj as ArrayList;
                }
                else if (sign == -1)
                {
                    if (DataOperations.Get(root, InternalKeys.SEMILEVEL_IN, out obj))
                    {
                        nextNodes = new ArrayList(obj as ArrayList);
                    }

                    if (DataOperations.Get(root, InternalKeys.LEVEL_IN, out obj))
                    {
                        nextNodes.AddRange(obj as ArrayList);
                    }
                }
                else if (sign == 1)
                {
                    if (DataOperations.Get(root, InternalKeys.SEMILEVEL_OUT, out obj))
                    {
                        nextNodes = new ArrayList(obj as ArrayList);
                    }

                    if (DataOperations.Get(root, InternalKeys.LEVEL_OUT, out obj))
                    {
                        nextNodes.AddRange(obj as ArrayList);
                    }
                }
                else
                {
                    nextNodes = new ArrayList();
                }

                // nextNodes is a local reference, so the recursive calls that overwrite obj do not
                // change the list being walked.
                foreach (INode node in nextNodes)
                {
                    Rect bounds = node.GetLayoutBounds();
                    // LeftToRight and RightToLeft shift along X; TopToBottom, BottomToTop and any
                    // other value shift along Y.
                    if(_ornttn == SimpleOrientation.LeftToRight || _ornttn == SimpleOrientation.RightToLeft)
                        bounds.Offset(pos, 0);
                    else
                        bounds.Offset(0, pos);
                    node.SetLayoutBounds(bounds);

                    // Each moved node records pos under the key "moved_distance".
                    DataOperations.Set(node, "moved_distance", pos);

                    MoveAllCnnctdNodes(node, pos, sign);
                }                
            }

            /// <summary>
            /// Groups Nodes into rows and then columns, appending each non-empty group to _tensor.
            /// A row starts with the first unplaced node m in YBoundsComparer order and takes the
            /// following nodes whose Y range overlaps m's; columns do the same along X in
            /// XBoundsComparer order. Nodes is sorted and rearranged in place, so the caller's list
            /// ends in the order the column pass leaves it.
            /// </summary>
            private void FillGraphTensor(ArrayList Nodes)
            {
                Nodes.Sort(new YBoundsComparer());
                int i = 0;
                while (i < Nodes.Count)
                {                                       
                    INode m = (INode)Nodes[i];
                    double y = m.GetLayoutCenter().Y;
                    INodeInfoArray nAr = new INodeInfoArray();
                    for (int j = i; j < Nodes.Count; j++)
                    {
                        INode mm = (INode)Nodes[j];
                        // The probe is m's box placed at mm's X, so it always overlaps mm
                        // horizontally and the test reduces to whether the Y ranges overlap;
                        // touching edges count.
                        Rect bounds = new Rect(mm.GetLayoutBounds().X, m.GetLayoutBounds().Y, m.GetLayoutBounds().Width, m.GetLayoutBounds().Height);
                        if (bounds.IntersectsWith(mm.GetLayoutBounds()))
                        {                            
                            // While nAr.Lane is null, each overlapping node's lane is assigned to
                            // it before the comparison below.
                            if (nAr.Lane == null)
                            {
                                nAr.Lane = (Lane)mm.Traits[FlowLayoutTraits.Lane];
                            }
                            // A node from another lane is skipped and stays after the placed
                            // nodes, so a later row starts with it.
                            if (nAr.Lane == (Lane)mm.Traits[FlowLayoutTraits.Lane])
                            {
                                nAr.NodeArray.Add(mm);
                                mm.SetInfoArray(nAr);                                
                                // Moving mm from j to i gathers the grouped nodes at the front of
                                // the unplaced part and advances i past them. Example: with m at
                                // 0, a same-lane node at 3 moves to 1, the nodes at 1 and 2 move
                                // to 2 and 3, and the node after mm is still at 4 when j reaches
                                // it.
                                Nodes.RemoveAt(j);
                                Nodes.Insert(i, mm);
                                i++;                                
                            }
                        }
                        else
                        {
                            // The scan stops at the first node whose Y range misses m's, even if a
                            // later node would overlap.
                            break;
                        }
                    }
                    if (nAr.NodeArray.Count != 0)
                    {
                        _tensor.YNodeTensor.Add(nAr);
                    }
                }

                // The column pass regroups every node, including those already in rows, with m's
                // box moved to mm's Y so only the X ranges decide; SetInfoArray is called again
                // for each grouped node, after the row pass.
                Nodes.Sort(new XBoundsComparer());
                i = 0;
                while (i < Nodes.Count)
                {
                    INode m = (INode)Nodes[i];
                    double x = m.GetLayoutCenter().X;
                    INodeInfoArray nAr = new INodeInfoArray();
                    for (int j = i; j < Nodes.Count; j++)
                    {
                        INode mm = (INode)Nodes[j];
                        Rect bounds = new Rect(m.GetLayoutBounds().X, mm.GetLayoutBounds().Y, m.GetLayoutBounds().Width, m.GetLayoutBounds().Height);
                        if (bounds.IntersectsWith(mm.GetLayoutBounds()))
                        {
                            if (nAr.Lane == null)
                            {
                                nAr.Lane = (Lane)mm.Traits[FlowLayoutTraits.Lane];
                            }
                            if (nAr.Lane == (Lane)mm.Traits[FlowLayoutTraits.Lane])
                            {
                                nAr.NodeArray.Add(mm);
                                mm.SetInfoArray(nAr);                                
                                Nodes.RemoveAt(j);
                                Nodes.Insert(i, mm);
                                i++;                                
                            }
                        }
                        else
                        {
                            break;
                        }
                    }
                    if (nAr.NodeArray.Count != 0)
                        _tensor.XNodeTensor.Add(nAr);
                }
            }

            /// <summary>
            /// Uses sort false, so the row pass groups Nodes in the order they already have; the
            /// column pass sorts either way.
            /// </summary>
            private void FillGraphTensorCntrfd(ArrayList Nodes)
            {
                FillGraphTensorCntrfd(Nodes, false);
            }

            /// <summary>
            /// Like FillGraphTensor, but a node joins a row when its centre Y is within 2 ×
            /// Constants.E of the first node m's centre Y, and a column likewise on centre X; nodes
            /// are not moved within the list, and the scan stops at the first node outside the
            /// band. The row pass sorts by YBoundsCenterComparer only when sort is true; the column
            /// pass always sorts Nodes in place by XBoundsCenterComparer.
            /// </summary>
            private void FillGraphTensorCntrfd(ArrayList Nodes, bool sort)
            {                
                if(sort)
                    Nodes.Sort(new YBoundsCenterComparer());

                int i = 0;
                while (i < Nodes.Count)
                {
                    INode m = (INode)Nodes[i];
                    double y = m.GetLayoutCenter().Y;
                    INodeInfoArray nAr = new INodeInfoArray();
                    for (int j = i; j < Nodes.Count; j++)
                    {
                        INode mm = (INode)Nodes[j];
                        Rect bounds = new Rect(mm.GetLayoutBounds().X, m.GetLayoutBounds().Y, m.GetLayoutBounds().Width, m.GetLayoutBounds().Height);
                        // Every node in the band advances i, whether or not it joins, so none of
                        // them starts a later row.
                        if (Math.Abs(mm.GetLayoutCenter().Y - y) <= 2 * Constants.E)
                        {
                            if (!nAr.NodeArray.Contains(mm))
                            {
                                Lane l = (Lane)mm.Traits[FlowLayoutTraits.Lane];
                                if(l == null)
                                {
                                    // A lane-less node inside the band is consumed without
                                    // joining any row.
                                    i++;
                                    continue;
                                }

                                if (nAr.Lane == null)
                                {
                                    nAr.Lane = l;
                                }
                                else if (nAr.Lane != l)
                                {
                                    // A node of another lane inside the band is consumed as well:
                                    // for A and C in lane 1 and B in lane 2 sharing a centre Y,
                                    // the row is A and C, and B joins no row.
                                    i++;
                                    continue;
                                }

                                if (nAr.Lane == null)
                                {
                                    nAr.Lane = (Lane)mm.Traits[FlowLayoutTraits.Lane];
                                }
                                if (nAr.Lane == (Lane)mm.Traits[FlowLayoutTraits.Lane])
                                {
                                    nAr.NodeArray.Add(mm);
                                    mm.SetInfoArray(nAr);                                    
                                }
                            }                            
                            // A duplicate entry already in nAr is consumed here without being
                            // added again; the outer loop restarts at the first node past the
                            // band.
                            i++;
                        }
                        else
                        {
                            break;
                        }
                    }
                    if (nAr.NodeArray.Count != 0)
                    {
                        _tensor.YNodeTensor.Add(nAr);
                    }
                }

                Nodes.Sort(new XBoundsCenterComparer());
                i = 0;
                while (i < Nodes.Count)
                {
                    INode m = (INode)Nodes[i];
                    double x = m.GetLayoutCenter().X;
                    INodeInfoArray nAr = new INodeInfoArray();
                    for (int j = i; j < Nodes.Count; j++)
                    {
                        INode mm = (INode)Nodes[j];
                        Rect bounds = new Rect(m.GetLayoutBounds().X, mm.GetLayoutBounds().Y, m.GetLayoutBounds().Width, m.GetLayoutBounds().Height);
                        // There is no lane-less or duplicate check here: while nAr.Lane is null it
                        // takes the lane of the next node in the band, so a lane-less first node
                        // shares its column with that lane, and a node of another lane is consumed
                        // without joining any column.
                        if (Math.Abs(mm.GetLayoutCenter().X - x) <= 2 * Constants.E)
                        {
                            if (nAr.Lane == null)
                            {
                                nAr.Lane = (Lane)mm.Traits[FlowLayoutTraits.Lane];
                            }
                            if (nAr.Lane == (Lane)mm.Traits[FlowLayoutTraits.Lane])
                            {
                                nAr.NodeArray.Add(mm);
                                mm.SetInfoArray(nAr);
                            }
                            // i advances for every node in the band, joined or not, as in the row
                            // pass.
                            i++;
                        }
                        else
                        {
                            break;
                        }
                    }
                    if (nAr.NodeArray.Count != 0)
                        _tensor.XNodeTensor.Add(nAr);
                }
            }
        }
    }    
}
