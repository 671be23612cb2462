namespace A
{
    /// <summary>
    /// A token read by A.Tokenizer: its text and kind. The kind is settable, as for the other
    /// tokens of this part.
    /// </summary>
    internal class GAY
    {
        string text;
        LAY type;

        public GAY(string text, LAY type)
        {
            this.text = text;
            this.type = type;
        }

        public string Text
        {
            get { return text; }
        }

        public LAY Type
        {
            get { return type; }
            set { type = value; }
        }
    }
}
