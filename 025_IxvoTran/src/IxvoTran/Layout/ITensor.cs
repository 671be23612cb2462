/*
 * Splits a set of nodes into rows and columns, each group an INodeInfoArray. YNodeTensor receives
 * groups that line up horizontally, judged along Y, and XNodeTensor receives groups that line up
 * vertically, judged along X. Groups are cut from a sorted list by comparing each following node
 * with the group's first node, either by bounds overlap or by center distance. The TakeCrrnt
 * methods then find the row or column holding a given node.
 */
using System;
using System.Windows;
using System.Collections;

namespace IxvoTran.Layout
{
    internal class ITensor
    {
        private ArrayList _xNodeTensor;
        private ArrayList _yNodeTensor;

        public ITensor()
        {
            _xNodeTensor = new ArrayList();
            _yNodeTensor = new ArrayList();
        }

        public ArrayList XNodeTensor
        {
            get { return _xNodeTensor; }
        }
        public ArrayList YNodeTensor
        {
            get { return _yNodeTensor; }
        }

        /// <summary>
        /// FillGraphTensor needs Y order for the rows and leaves the list in X order after the
        /// columns, so the list is sorted by Y again to hand it back in row order.
        /// </summary>
        private void SplitGraphInTensors(ArrayList iNodes)
        {
            iNodes.Sort(new YBoundsCenterComparer());
            FillGraphTensor(iNodes);
            iNodes.Sort(new YBoundsCenterComparer());
        }

        /// <summary>
        /// Expects iNodes sorted by Y center and appends to both tensors without clearing them. A
        /// row keeps taking following nodes while each one overlaps the row's first node
        /// vertically, tested by moving that node's rect to the candidate's X; touching edges
        /// count. Example: a first node at Y 0 to 40 keeps nodes at 30 to 60 and 40 to 70, but a
        /// node at 50 to 80 starts a new row. The first node matches its own rect, so each pass
        /// advances i.
        /// </summary>
        internal void FillGraphTensor(ArrayList iNodes)
        {           
            int i = 0;
            Rect nRect;
            INode n, tmpNode;

            while (i < iNodes.Count)
            {
                INodeInfoArray niArray = new INodeInfoArray();
                n = (INode)iNodes[i];
                for (int j = i; j < iNodes.Count; j++)
                {
                    tmpNode = (INode)iNodes[j];
                    nRect = new Rect(tmpNode.GetLayoutBounds().X, n.GetLayoutBounds().Y, n.GetLayoutBounds().Width, n.GetLayoutBounds().Height);

                    if (!nRect.IntersectsWith(tmpNode.GetLayoutBounds()))
                        break;

                    niArray.NodeArray.Add(tmpNode);
                    i++;
                }

                if (niArray.NodeArray.Count != 0)
                    YNodeTensor.Add(niArray);
            }

            i = 0;
           
            //SortByLayoutCenterOnX
            iNodes.Sort(new XBoundsCenterComparer());

            // Columns are cut the same way from the X-sorted list, using the first node's rect
            // moved to each candidate's Y.
            while (i < iNodes.Count)
            {
                INodeInfoArray niArray = new INodeInfoArray();
                n = (INode)iNodes[i];

                double d = n.GetLayoutCenter().X;

                for (int j = i; j < iNodes.Count; j++)
                {
                    tmpNode = (INode)iNodes[j];
                    nRect = new Rect(n.GetLayoutBounds().X, tmpNode.GetLayoutBounds().Y, n.GetLayoutBounds().Width, n.GetLayoutBounds().Height);

                    if (!nRect.IntersectsWith(tmpNode.GetLayoutBounds()))
                        break;

                    niArray.NodeArray.Add(tmpNode);
                    i++;
                }

                if (niArray.NodeArray.Count != 0)
                    XNodeTensor.Add(niArray);
            }

        }

        /// <summary>
        /// Clears both tensors first so earlier groups do not remain, then groups iNodes and leaves
        /// it sorted by Y center.
        /// </summary>
        public void FillGraphTensor(ArrayList iNodes, string str)
        {
            XNodeTensor.Clear();
            YNodeTensor.Clear();
            SplitGraphInTensors(iNodes);
        }

        /// <summary>
        /// Groups by centers instead of bounds. A node joins while its center lies within 2 ×
        /// Constants.E of the group's first center, so the tolerance does not chain from node to
        /// node. Tensors are not cleared first, and Nodes is left sorted by X center.
        /// </summary>
        public void FillGraphTensorCntrfd(ArrayList Nodes)
        {
            Nodes.Sort(new YBoundsCenterComparer());

            int i = 0;
            double d;
            INode n;

            while (i < Nodes.Count)
            {
                d = (Nodes[i] as INode).GetLayoutCenter().Y;
                INodeInfoArray niArray = new INodeInfoArray();

                for (int j = i; j < Nodes.Count; j++)
                {
                    n = (INode)Nodes[j];

                    if (!(Math.Abs(n.GetLayoutCenter().Y - d) <= 2 * Constants.E))
                        break;

                    niArray.NodeArray.Add(n);
                    i++;
                }

                if (niArray.NodeArray.Count != 0)
                    YNodeTensor.Add(niArray);
            }

            i = 0;

            Nodes.Sort(new XBoundsCenterComparer());

            while (i < Nodes.Count)
            {
                d = (Nodes[i] as INode).GetLayoutCenter().X;
                INodeInfoArray niArray = new INodeInfoArray();

                for (int j = i; j < Nodes.Count; j++)
                {
                    n = (INode)Nodes[j];

                    if (!(Math.Abs(n.GetLayoutCenter().X - d) <= 2 * Constants.E))
                        break;

                    niArray.NodeArray.Add(n);
                    i++;
                }
                if (niArray.NodeArray.Count != 0)
                    XNodeTensor.Add(niArray);
            }
        }

        /// <summary>
        /// Returns the first column holding n. When none does it returns false with nIa a new empty
        /// group rather than null.
        /// </summary>
        internal bool TakeCrrntXVctr(INode n, out INodeInfoArray nIa)
        {
            nIa = new INodeInfoArray();
            INodeInfoArray tmpArray = new INodeInfoArray();
            bool result = false;

            for (int i = 0; i < _xNodeTensor.Count; i++)
            {
                tmpArray = (INodeInfoArray)_xNodeTensor[i];

                if (tmpArray.NodeArray.Contains(n))
                {
                    nIa = tmpArray;
                    result = true;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Row counterpart of TakeCrrntXVctr, searching YNodeTensor the same way.
        /// </summary>
        internal bool TakeCrrntYVctr(INode n, out INodeInfoArray nIa)
        {
            nIa = new INodeInfoArray();
            INodeInfoArray tmpArray = new INodeInfoArray();
            bool result = false;

            for (int i = 0; i < _yNodeTensor.Count; i++)
            {
                tmpArray = (INodeInfoArray)_yNodeTensor[i];

                if (tmpArray.NodeArray.Contains(n))
                {
                    nIa = tmpArray;
                    result = true;
                    break;
                }
            }
            return result;
        }
    }
}
