/*
 * A token's text, type and start index in the formula. Length counts two extra characters for
 * string tokens. Equals is not overridden, so two tokens compare by reference even when their hash
 * codes match.
 */
namespace A
{
	class FormulaToken : System.ICloneable
	{
		public FormulaToken(string text, KOC type)
		{
			this.text = text;
			this.type = type;
		}
		public FormulaToken(string text, KOC type, int index)
		{
			this.text = text;
			this.type = type;
			this.index = index;
		}
		public override string ToString()
		{
			return string.Format(MLC.W(51714), text, type);
		}
		public override int GetHashCode()
		{
			return text.GetHashCode() ^ type.GetHashCode();
		}
		public object Clone()
		{
			return new FormulaToken(text, type, index);
		}
		public string Text
		{
			get
			{
				return text;
			}
			set
			{
				text = value;
			}
		}
		public KOC Type
		{
			get
			{
				return type;
			}
		}
		public int Index
		{
			get
			{
				return index;
			}
			set
			{
				index = value;
			}
		}
		public int Length
		{
			get
			{
				// For a string token with Text ab, Length is 4.
				int length = text.Length;
				if (type == KOC.BV)
					length += 2;

				return length;
			}
		}
		private string text;
		private KOC type;
		private int index;
	}
}
