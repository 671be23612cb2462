namespace A 
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Globalization;
    using IxvoTran.Spreadsheet.Wpf.Expressions;

    /// <summary>
    /// Represents a node in a syntax tree.
    /// </summary>
    class Node
    {
        bool enclosed;
        Token token;
        List<Node> children;

        /// <summary>
        /// Initializes a new instance of the <see cref="Node"/> class.
        /// </summary>
        public Node() : this(null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Node"/> class.
        /// </summary>
        /// <param name="token">The specified token.</param>
        public Node(Token token)
        {
            this.token = token;
            this.children = new List<Node>();
        }

        /// <summary>
        /// Provides a means to enumerate the nodes in the tree in a
        /// depth-first fashion, from left-to-right.
        /// </summary>
        /// <param name="visitor">The <see cref="IVisitor{T}"/> to
        /// use while enumerating nodes.</param>
        public void Accept(IVisitor<Node> visitor)
        {
            // Children are visited before their parent, so Visit sees the nodes in post-order.
            // Returning false skips the subtree, but the node itself is still visited.
            if (visitor.AllowTraversal(this))
            {
                foreach (Node child in Children)
                {
                    // An omitted argument is stored as a null child; the visitor receives null in
                    // both calls and must accept it.
                    if (child == null)
                    {
                        visitor.AllowTraversal(null);
                        visitor.Visit(null);
                    }
                    else
                        child.Accept(visitor);
                }
            }
            // This runs whether or not traversal was allowed.
            visitor.Visit(this);
        }

        /// <summary>
        /// Returns a collection of this node's children.
        /// </summary>
        /// <value>A <see cref="List{Node}"/> containing the
        /// children of this <see cref="Node"/>.</value>
        public List<Node> Children 
        {
            get { return children; }
        }

        /// <summary>
        /// Provides access to this <see cref="Node"/>'s
        /// <see cref="Token"/>.
        /// </summary>
        public Token Token 
        {
            get { return token; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this node
        /// is enclosed within a parenthetical expression.
        /// </summary>
        /// <value><c>true</c> if this node is enclosed; otherwise, <c>false</c>.</value>
        public bool Enclosed 
        {
            get { return enclosed; }
            set { enclosed = value; }
        }
    }

    /// <summary>
    /// Represents a node (Token) in an expression.
    /// </summary>
    class Token : ICloneable
    {
        string text;
        TokenType type;
        int index;

        /// <summary>
        /// Initializes a new instance of the <see cref="Token"/> class.
        /// </summary>
        /// <param name="text">The text of the token.</param>
        /// <param name="type">The type of the token.</param>
        public Token(string text, TokenType type)
        {
            this.text = text;
            this.type = type;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Token"/> class.
        /// </summary>
        /// <param name="text">The text of the token.</param>
        /// <param name="type">The type of the token.</param>
        /// <param name="index">The index at which this token occurs
        /// in the expression.</param>
        public Token(string text, TokenType type, int index)
        {
            this.text = text;
            this.type = type;
            this.index = index;
        }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>A <see cref="System.String" /> that represents this instance.</returns>
        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0} - {1}", Text, Type);
        }

        public override int GetHashCode()
        {
            // Only Text and Type feed the hash, so tokens at different positions with the same
            // text and type hash alike. Changing Text through the setter changes the hash.
            return Text.GetHashCode() ^ Type.GetHashCode();
        }

        /// <summary>
        /// Returns a copy of this instance.
        /// </summary>
        /// <returns>A <see cref="object"/> containing a copy of this
        /// instance.</returns>
        public object Clone()
        {
            // The copy keeps the index; Select in the tokenizer rewrites indexes after projection.
            return new Token(text, type, index);
        }

        /// <summary>
        /// Gets or sets the text of this <see cref="Token"/>.
        /// </summary>
        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        /// <summary>
        /// Gets the type of this <see cref="Token"/>.
        /// </summary>
        public TokenType Type
        {
            get { return type; }
        }

        /// <summary>
        /// Gets or sets the index at which this token occurs
        /// in the expression.
        /// </summary>
        public int Index
        {
            get { return index; }
            set { index = value; }
        }

        /// <summary>
        /// Gets the length of this token.
        /// </summary>
        public int Length
        {
            // String tokens store their text without the surrounding quotes, so two are added
            // back. For "ab" the text length is 2 and Length is 4. Doubled quotes that were
            // collapsed while tokenizing are not counted back.
            get
            {
                int length = text.Length;

                if (type == TokenType.String)
                    length += 2;

                return length;
            }
        }
    }
}
