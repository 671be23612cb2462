/*
 * Builds a tree of tokens in which each node holds a GPE token, an ordered list of children and an
 * Enclosed flag, and supports depth-first visiting.
 */
using System.Collections.Generic;
using IxvoTran.Spreadsheet.Wpf;

namespace A
{
  internal class TokenNode
  {
    private GPE token;
    private List<TokenNode> children;
    private bool enclosed;

    public TokenNode()
      : this((GPE) null)
    {
    }

    public TokenNode(GPE token)
    {
      this.token = token;
      this.children = new List<TokenNode>();
    }

    public void Accept(EXE<TokenNode> visitor)
    {
      // W decides whether to descend, and O is called for the node either way, after its children.
      // A null child gets a W(null) and O(null) pair, so visitors still see its slot.
      if (visitor.W(this))
      {
        foreach (TokenNode child in this.children)
        {
          if (child == null)
          {
            visitor.W(null);
            visitor.O(null);
          }
          else
            child.Accept(visitor);
        }
      }
      visitor.O(this);
    }

    public List<TokenNode> Children
    {
      get
      {
        return this.children;
      }
    }

    public GPE Token
    {
      get
      {
        return this.token;
      }
    }

    public bool Enclosed
    {
      get
      {
        return this.enclosed;
      }
      set
      {
        this.enclosed = value;
      }
    }
  }
}
