using System.Collections.Generic;

namespace IxvoTran.Graphs
{
    /// <summary>
    /// Represents a node in the hierarchy tree.
    /// </summary>
    public class TreeNode<T>
    {
        public TreeNode<T> Parent;
        /// <summary>
        /// Children is always a list of Vertex nodes whatever T is.
        /// </summary>
        public List<TreeNode<Vertex>> Children;
        public T Data;

        /// <summary>
        /// For debug purposes.
        /// </summary>
        public string debugId;

        /// <summary>
        /// These constructors start with an empty child list.
        /// </summary>
        public TreeNode(TreeNode<T> parent)
        {
            this.Parent = parent;
            this.Children = new List<TreeNode<Vertex>>();
        }

        /// <summary>
        /// For debug purposes.
        /// </summary>
        public TreeNode(TreeNode<T> parent, string debugId)
        {
            this.Parent = parent;
            this.debugId = debugId;
            this.Children = new List<TreeNode<Vertex>>();
        }

        /// <summary>
        /// This constructor leaves Children null, so callers must assign it before adding.
        /// </summary>
        public TreeNode(TreeNode<T> parent, T data)
        {
            this.Parent = parent;
            this.Data = data;
        }
    }
}
