using System.Collections.Generic;
using System.Windows;

namespace         A
{
    /// <summary>
    /// A syntactic tree node.
    /// </summary>
    internal class SyntaxTreeNode
    {
        private bool enclosed;
        private LexerToken token;
        private List<SyntaxTreeNode> children;

        /// <summary>
        /// Initializes a tree node with empty children list.
        /// </summary>
        public SyntaxTreeNode() : this(null)
        {
        }

        /// <summary>
        /// Initializes a tree node with empty children list.
        /// </summary>
        /// <param name="token">The token stored in this tree node.</param>
        public SyntaxTreeNode(LexerToken token)
        {
            this.token = token;
            this.children = new List<SyntaxTreeNode>();
        }

        /// <summary>
        /// Traverses this tree node and its children in prefix order.
        /// </summary>
        public void I(ITreeWalkVisitor<SyntaxTreeNode> visitor)
        {
            // O decides whether children are visited; K is always called for the node, even when
            // its children are skipped.
            if (visitor.O(this))
            {
                foreach (SyntaxTreeNode child in children)
                {
                    if (child != null)
                    {
                        child.I(visitor);
                        continue;
                    }
                    // A null child, such as an empty argument, is still reported as a visit pair,
                    // so the visitor sees every argument slot.
                    visitor.O(null);
                    visitor.K(null);
                }
            }
            visitor.K(this);
        }
        
        /// <summary>
        /// Gets a value indicating whether this tree node
        /// encloses its children in parentheses.
        /// </summary>
        public bool Enclosed
        {
            get 
            {
                return enclosed;
            }
            set 
            {
                enclosed = value;
            }
        }
        
        /// <summary>
        /// Gets the list of children of this tree node.
        /// </summary>
        public List<SyntaxTreeNode> Children 
        { 
            get 
            {                 
                return children; 
            } 
        }

        /// <summary>
        /// Gets the token stored in this tree node.
        /// </summary>
        public LexerToken Token 
        { 
            get 
            { 
                return token; 
            } 
        }
    }   
}
