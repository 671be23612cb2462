namespace A
{
    /// <summary>
    /// A token read by A.Tokenizer: its text and kind. The kind is settable, as for the other
    /// tokens of this part.
    /// </summary>
    internal class TokenizerToken
    {
        string text;
        TokenizerTokenKind type;

        public TokenizerToken(string text, TokenizerTokenKind type)
        {
            this.text = text;
            this.type = type;
        }

        public string Text
        {
            get { return text; }
        }

        public TokenizerTokenKind Type
        {
            get { return type; }
            set { type = value; }
        }
    }
}
