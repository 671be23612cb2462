/*
 * Holds one lexical token: its text and a kind that can be changed after creation.
 */
namespace IxvoTran.Scripting
{
  class Token
  {
    string text;
    TokenKind type;

    public Token(string text, TokenKind type)
    {
      this.text = text;
      this.type = type;
    }

    public override string ToString()
    {
      return string.Format("'{0}', {1}", text, type);
    }

    public string Text
    {
      get { return text; }
    }

    public TokenKind Type
    {
      get { return type; }
      // The parser sets this to retype identifiers as function calls and back again.
      set { type = value; }
    }
  }
}
