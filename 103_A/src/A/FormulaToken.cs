/*
 * Holds one token's text, type and position index; FormulaParser wraps such tokens in FormulaNode
 * objects and creates new ones for array and row nodes.
 */
using System;

namespace A
{
	internal class FormulaToken : ICloneable
	{
		private string text;
		private FIP type;
		private int index;

		public FormulaToken(string text, FIP type)
		{
			this.text = text;
			this.type = type;
		}

		public FormulaToken(string text, FIP type, int index)
		{
			this.text = text;
			this.type = type;
			this.index = index;
		}

		public override string ToString()
		{
			return string.Format("({0}, {1})", text, type);
		}

		/// <summary>
		/// Index is left out, so tokens with equal text and type hash alike at any position.
		/// </summary>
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

		public FIP Type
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

		/// <summary>
		/// Adds 2 for FIP.IY tokens, so IY text of 3 characters gives a Length of 5.
		/// </summary>
		public int Length
		{
			get
			{
				int length = text.Length;
				if(type == FIP.IY)
				{
					length += 2;
				}
				return length;
			}
		}
	}
}
