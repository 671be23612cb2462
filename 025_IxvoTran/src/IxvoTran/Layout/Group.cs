/*
 * Groups a list of layout nodes with one start node and a list of end nodes, and works out its
 * bounds from the nodes whenever Bounds is read.
 */
using System.Collections;

namespace IxvoTran.Layout 
{
    internal class Group
    {
        private INode _stratGroup;       //node when start group
        private ArrayList _endGroup_ls;     //node/nodes when end group
        private ArrayList _nodes;           //nodes in the group


        public Group()
        {
            _nodes = new ArrayList();
            _stratGroup = null;
            _endGroup_ls = new ArrayList();
        }

        public Group(ArrayList nodes, ArrayList grroupStrtBorder_ls, ArrayList grroupBorder_ls)
        {
            // The lists are stored by reference, so later changes the caller makes to them show up
            // in Nodes and Bounds.
            _nodes = nodes;
            _stratGroup = Common.TakeStartNode(nodes, grroupStrtBorder_ls);
            // The start node has to be set first, because TakeEndNode uses it to pick the end
            // nodes from the same node list.
            _endGroup_ls = Common.TakeEndNode(_stratGroup, _nodes, grroupBorder_ls);
        }

        public Group(INode strt, ArrayList end_ls, ArrayList nodes)
        {
            _nodes = nodes;
            _stratGroup = strt;
            _endGroup_ls = end_ls;
        }
        /// <summary>
        /// final node/nodes in the group
        /// </summary>
        public ArrayList EndGroupNodes
        {
            get { return _endGroup_ls; }
            set { _endGroup_ls = value; }
        }

        /// <summary>
        /// gorup start node
        /// </summary>
        public INode StartGroupNode
        {
            get { return _stratGroup; }
            set { _stratGroup = value; }
        }

        /// <summary>
        /// nodes in the group
        /// </summary>
        public ArrayList Nodes
        {
            get { return _nodes; }
            set { _nodes = value; }
        }

        public System.Windows.Rect Bounds
        {
            // Recomputed from the current Nodes on every read and never cached, so it follows any
            // node moves.
            get { return Common.OccupiedArea(_nodes); }
        }
    }
}
