using IxvoTran.Drawing;

namespace IxvoTran.Text
{
	/// <summary>
	/// Represenets a piece of plain text with no markup.
	/// </summary>
	public class PlainText : Text
	{	
		public PlainText()
			: base()
		{
		}

		protected override void ProcessText()
		{
			string[] fragments = Split(RawText);
			foreach (string s in fragments)
			{
				// Split yields only non-empty fragments, so each Word has a first character for
				// its whitespace and line-break checks.
				InnerWords.Add(new Word(s));
			}
		}
	}
}
