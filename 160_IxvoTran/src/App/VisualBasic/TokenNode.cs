/*
 * Builds a tree in which each node holds one token and a list of child nodes; the parameterless
 * constructor gives a node with a null token.
 */
using System.Collections.Generic;

namespace App.VisualBasic
{
    class TokenNode
    {
        private Token token;
        private List<TokenNode> children;

        public TokenNode() : this(null)
        {
        }

        public TokenNode(Token token) 
        {
            this.token = token;
            children = new List<TokenNode>();
        }

        /// <summary>
        /// Returns the node's own list, so callers add or remove children by changing it directly.
        /// </summary>
        public List<TokenNode> Children
        {
            get { return children; }
        }

        public Token Token
        {
            get { return token; }
        }
    }
}
