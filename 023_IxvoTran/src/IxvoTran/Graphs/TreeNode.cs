using System.Collections.Generic;

namespace IxvoTran.Graphs
{
    /// <summary>
    /// Node of a parent-linked tree. Parent is null at the root, and the constructors never add the
    /// new node to the parent's Children.
    /// </summary>
    public class TreeNode<T>
    {
        public TreeNode<T> Parent;

        /// <summary>
        /// The children are always typed as Vertex nodes, whatever T is.
        /// </summary>
        public List<TreeNode<Vertex>> Children;

        /// <summary>
        /// Generic data structure to assign Data having type (int,Vertex,Edge,Node).
        /// </summary>
        public T Data;//generic type ID allow us to assign data having type (int,Vertex,Edge,Node)

        /// <summary>
        /// debug for the ID of the node
        /// </summary>
        public string debugId;

        /// <summary>
        /// Generic constructor
        /// </summary>
        /// <param name="parent"></param>
        public TreeNode(TreeNode<T> parent)
        {
            this.Parent = parent;
            // Starts empty so callers can add children without a null check.
            Children = new List<TreeNode<Vertex>>();
        }

        /// <summary>
        /// Generic constructor for custom debufing
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="debugId"></param>
        public TreeNode(TreeNode<T> parent, string debugId)
        {
            this.Parent = parent;
            this.debugId = debugId;
            Children = new List<TreeNode<Vertex>>();
        }

        /// <summary>
        /// Spanning Tree Constructor with 2 Generic parameters (Tree<int> node, Tree<vertex> node1)
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="data"></param>
        public TreeNode(TreeNode<T> parent, T data)
        {
            this.Parent = parent;
            // Parent and Data are set here, and debugId keeps its default.
            this.Data = data;
        }
    }
}
