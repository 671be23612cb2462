using System.Collections.Generic;

namespace IxvoTran.Scripting
{
    /// <summary>
    /// Tree node. Its meaning comes from its token's type and the order of its children. The root
    /// built by the parser has a null token.
    /// </summary>
    internal class ParseTreeNode
    {
		public ParseTreeNode()
			:this( null )
		{

		}

		public ParseTreeNode( Token token )
        {
            this.token = token;
            children = new List<ParseTreeNode>();
        }

        public List<ParseTreeNode> Children
        {
            get { return children; }
        }
        
        public Token Token
        {
            get { return token; }
        }

        // fields
        private Token token;
        private List<ParseTreeNode> children;
    }
}
