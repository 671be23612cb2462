/*
 * Builds a FormulaNode tree from a token sequence by recursive descent, with one method per
 * precedence level: equality, relational, concatenation, additive, multiplicative, power, postfix
 * percent, then ParsePrimary. The parse methods save the shared position on entry and restore it
 * before returning null, so a failed attempt consumes nothing and the caller can try another rule.
 * Binary levels loop to build left-associative chains whose operator nodes hold the two operands
 * as children. Only Match and ParseList move the position forward, one token per step.
 */
using System;
using System.Collections.Generic;

namespace A
{
	internal class FormulaParser
	{
		private NIP.GIP tokens;
		private int position;

		public FormulaParser(NIP source)
		{
			this.tokens = source.YD();
		}

		/// <summary>
		/// Resetting the position lets Parse run again on the same tokens; it stops once the
		/// expression ends even if tokens remain, and Done can be read afterwards to see whether
		/// any token is left.
		/// </summary>
		public FormulaNode Parse()
		{
			position = 0;
			return ParseExpression();
		}

		/// <summary>
		/// Entry rule for a full expression, used by Parse, by parenthesized groups and by every
		/// list item; it starts at the lowest precedence level.
		/// </summary>
		private FormulaNode ParseExpression()
		{
			int start = position;
			FormulaNode result = null;
			result = ParseEquality();
			if(result == null)
			{
				position = start;
				return null;
			}
			return result;
		}

		private FormulaNode ParseEquality()
		{
			int start = position;
			FormulaNode left = null;
			left = ParseRelational();
			if(left == null)
			{
				position = start;
				return null;
			}
			// Each pass makes the new operator node the left operand, so tokens x VY y ZY z give
			// ZY(VY(x, y), z).
			while(CurrentType == FIP.VY ||
				CurrentType == FIP.ZY)
			{
				FormulaNode op = new FormulaNode(CurrentToken);
				if(MatchEqual() == null &&
					MatchNotEqual() == null)
				{
					position = start;
					return null;
				}
				FormulaNode right = null;
				right = ParseRelational();
				if(right == null)
				{
					// Any failure after the first operand resets to the start of the whole chain,
					// so a trailing operator without a right operand makes this level return null
					// instead of the part parsed so far.
					position = start;
					return null;
				}
				op.Children.Add(left);
				op.Children.Add(right);
				left = op;
			}
			return left;
		}

		private FormulaNode ParseRelational()
		{
			int start = position;
			FormulaNode left = null;
			left = ParseConcatenation();
			if(left == null)
			{
				position = start;
				return null;
			}
			// Same left-associative loop over four operator types; operands come from
			// ParseConcatenation, so concatenation binds tighter than these.
			while(CurrentType == FIP.WY ||
				CurrentType == FIP.EY ||
				CurrentType == FIP.TY ||
				CurrentType == FIP.QP)
			{
				FormulaNode op = new FormulaNode(CurrentToken);
				if(MatchLess() == null &&
					MatchGreater() == null &&
					MatchLessOrEqual() == null &&
					MatchGreaterOrEqual() == null)
				{
					position = start;
					return null;
				}
				FormulaNode right = null;
				right = ParseConcatenation();
				if(right == null)
				{
					position = start;
					return null;
				}
				op.Children.Add(left);
				op.Children.Add(right);
				left = op;
			}
			return left;
		}

		private FormulaNode ParseConcatenation()
		{
			int start = position;
			FormulaNode left = null;
			left = ParseAdditive();
			if(left == null)
			{
				position = start;
				return null;
			}
			while(CurrentType == FIP.AY)
			{
				FormulaNode op = new FormulaNode(CurrentToken);
				if(MatchConcatenate() == null)
				{
					position = start;
					return null;
				}
				FormulaNode right = null;
				right = ParseAdditive();
				if(right == null)
				{
					position = start;
					return null;
				}
				op.Children.Add(left);
				op.Children.Add(right);
				left = op;
			}
			return left;
		}

		private FormulaNode ParseAdditive()
		{
			int start = position;
			FormulaNode left = null;
			left = ParseMultiplicative();
			if(left == null)
			{
				position = start;
				return null;
			}
			// Operands come from ParseMultiplicative, so number tokens 1 SY 2 GY 3 give SY(1,
			// GY(2, 3)).
			while(CurrentType == FIP.SY || CurrentType == FIP.UY)
			{
				FormulaNode op = new FormulaNode(CurrentToken);
				if(MatchPlus() == null &&
					MatchMinus() == null)
				{
					position = start;
					return null;
				}
				FormulaNode right = null;
				right = ParseMultiplicative();
				if(right == null)
				{
					position = start;
					return null;
				}
				op.Children.Add(left);
				op.Children.Add(right);
				left = op;
			}
			return left;
		}

		private FormulaNode ParseMultiplicative()
		{
			int start = position;
			FormulaNode left = null;
			left = ParsePower();
			if(left == null)
			{
				position = start;
				return null;
			}
			while(CurrentType == FIP.GY ||
				CurrentType == FIP.NY)
			{
				FormulaNode op = new FormulaNode(CurrentToken);
				if(MatchMultiply() == null &&
					MatchDivide() == null)
				{
					position = start;
					return null;
				}
				FormulaNode right = null;
				right = ParsePower();
				if(right == null)
				{
					position = start;
					return null;
				}
				op.Children.Add(left);
				op.Children.Add(right);
				left = op;
			}
			return left;
		}

		private FormulaNode ParsePower()
		{
			int start = position;
			FormulaNode left = null;
			left = ParsePercent();
			if(left == null)
			{
				position = start;
				return null;
			}
			// Power is left-associative too: number tokens 2 MY 3 MY 2 give MY(MY(2, 3), 2).
			while(CurrentType == FIP.MY)
			{
				FormulaNode op = new FormulaNode(CurrentToken);
				if(MatchPower() == null)
				{
					position = start;
					return null;
				}
				FormulaNode right = null;
				right = ParsePercent();
				if(right == null)
				{
					position = start;
					return null;
				}
				op.Children.Add(left);
				op.Children.Add(right);
				left = op;
			}
			return left;
		}

		/// <summary>
		/// At most one percent token is consumed, becoming the parent of the operand; a second one
		/// in a row is left unconsumed.
		/// </summary>
		private FormulaNode ParsePercent()
		{
			int start = position;
			FormulaNode operand = null;
			operand = ParsePrimary();
			if(operand == null)
			{
				position = start;
				return null;
			}
			FormulaNode percent = null;
			percent = MatchPercent();
			if(percent != null)
			{
				percent.Children.Add(operand);
				return percent;
			}
			return operand;
		}

		/// <summary>
		/// Tries each primary form in a fixed order and returns the first that parses, restoring
		/// the position when none does.
		/// </summary>
		private FormulaNode ParsePrimary()
		{
			int start = position;
			FormulaNode result = null;
			result = MatchNumber();
			if(result != null)
			{
				return result;
			}
			result = MatchIdentifier();
			if(result != null)
			{
				return result;
			}
			result = MatchString();
			if(result != null)
			{
				return result;
			}
			result = ParseSheetReference();
			if(result != null)
			{
				return result;
			}
			// A range is tried before a lone cell reference so that OY DP OY becomes one range
			// node instead of a cell followed by an unconsumed DP.
			result = ParseRange();
			if(result != null)
			{
				return result;
			}
			result = MatchCellReference();
			if(result != null)
			{
				return result;
			}
			result = MatchBoolean();
			if(result != null)
			{
				return result;
			}
			result = MatchError();
			if(result != null)
			{
				return result;
			}

			// A function name must be followed by an open paren; the arguments, null entries for
			// empty ones included, become its children in order, and a close paren must follow.
			result = MatchFunctionName();
			if(result != null)
			{
				if(MatchOpenParen() == null)
				{
					position = start;
					return null;
				}
				List<FormulaNode> arguments = new List<FormulaNode>();
				arguments = ParseArguments();
				if(arguments == null)
				{
					position = start;
					return null;
				}
				foreach(FormulaNode argument in arguments)
				{
					result.Children.Add(argument);
				}
				if(MatchCloseParen() == null)
				{
					position = start;
					return null;
				}
				return result;
			}

			// Unary minus wraps a ParsePrimary result, not a higher level, so it binds tighter
			// than power and percent: UY 2 MY 2 gives MY(UY(2), 2) and UY 5 HY gives HY(UY(5)).
			if(CurrentType == FIP.UY)
			{
				result = MatchMinus();
				if(result == null)
				{
					position = start;
					return null;
				}
				FormulaNode operand = null;
				operand = ParsePrimary();
				if(operand == null)
				{
					position = start;
					return null;
				}
				result.Children.Add(operand);
				return result;
			}

			if(CurrentType == FIP.SY)
			{
				result = MatchPlus();
				if(result == null)
				{
					position = start;
					return null;
				}
				FormulaNode operand = null;
				operand = ParsePrimary();
				if(operand == null)
				{
					position = start;
					return null;
				}
				result.Children.Add(operand);
				return result;
			}

			// An array literal becomes a node with empty text and type FIP.V at the brace's index,
			// holding one child node per row.
			if(CurrentType == FIP.I)
			{
				result = new FormulaNode(new FormulaToken("", FIP.V, CurrentToken.Index));
				if(MatchOpenBrace() == null)
				{
					position = start;
					return null;
				}
				List<List<FormulaNode>> rows = null;
				rows = ParseArrayRows();
				if(rows == null)
				{
					position = start;
					return null;
				}

				// Every row must have as many items as the first; rows of 2 and 1 items make the
				// whole array fail and restore the position.
				if(rows.Count > 0)
				{
					int columnCount = rows[0].Count;
					for(int i = 1; i < rows.Count; i++)
					{
						if(rows[i].Count != columnCount)
						{
							position = start;
							return null;
						}
					}
				}

				// Each row becomes a node with empty text and type value 8, indexed at its first
				// item's token, so I 1 OP 2 W 3 OP 4 U gives two row nodes of two children each.
				foreach(List<FormulaNode> row in rows)
				{
					string text = "";
					int type = 8;
					int index;
					if(row.Count > 0)
					{
						index = row[0].Token.Index;
					}
					else
					{
						index = 0;
					}
					FormulaNode rowNode = new FormulaNode(new FormulaToken(text, (FIP)type, index));
					foreach(FormulaNode item in row)
					{
						FormulaNode cell = item;

						rowNode.Children.Add(cell);
					}
					result.Children.Add(rowNode);
				}
				return result;
			}
			// Parentheses add no node: the inner expression comes back with Enclosed set, so K 1
			// SY 2 J GY 3 gives GY(SY(1, 2), 3) with the SY node marked.
			if(CurrentType == FIP.K)
			{
				if(MatchOpenParen() == null)
				{
					position = start;
					return null;
				}
				result = ParseExpression();
				if(result == null)
				{
					position = start;
					return null;
				}
				if(MatchCloseParen() == null)
				{
					position = start;
					return null;
				}
				result.Enclosed = true;
				return result;
			}
			position = start;
			return null;
		}

		/// <summary>
		/// Needs KY, then PP, then a range or single cell reference; the PP node becomes the
		/// parent, so KY PP OY DP OY gives PP(KY, DP(OY, OY)).
		/// </summary>
		private FormulaNode ParseSheetReference()
		{
			int start = position;
			FormulaNode sheet = null;
			sheet = MatchSheetName();
			if(sheet == null)
			{
				position = start;
				return null;
			}
			FormulaNode separator = null;
			separator = MatchSheetSeparator();
			if(separator == null)
			{
				position = start;
				return null;
			}
			FormulaNode reference = null;
			reference = ParseRange();
			if(reference == null)
			{
				reference = MatchCellReference();
			}
			if(reference == null)
			{
				position = start;
				return null;
			}
			separator.Children.Add(sheet);
			separator.Children.Add(reference);
			return separator;
		}

		/// <summary>
		/// A range is exactly two single cell references joined by DP, which becomes their parent
		/// with first and last as children.
		/// </summary>
		private FormulaNode ParseRange()
		{
			int start = position;
			FormulaNode first = null;
			first = MatchCellReference();
			if(first == null)
			{
				position = start;
				return null;
			}
			FormulaNode range = null;
			range = MatchRangeOperator();
			if(range == null)
			{
				position = start;
				return null;
			}
			FormulaNode last = null;
			last = MatchCellReference();
			if(last == null)
			{
				position = start;
				return null;
			}
			range.Children.Add(first);
			range.Children.Add(last);
			return range;
		}

		/// <summary>
		/// A J right away means no arguments and is left for the caller to match; otherwise
		/// arguments are split by KP or OP and may be empty, so 1 KP J gives [1, null].
		/// </summary>
		private List<FormulaNode> ParseArguments()
		{
			if(CurrentType == FIP.J)
			{
				return new List<FormulaNode>();
			}
			return ParseList(new FIP[]{FIP.J}, new FIP[]{FIP.KP, FIP.OP}, true);
		}

		/// <summary>
		/// A close brace right after the open brace gives zero rows, and ParsePrimary then returns
		/// an array node with no children.
		/// </summary>
		private List<List<FormulaNode>> ParseArrayRows()
		{
			if(MatchCloseBrace() != null)
			{
				return new List<List<FormulaNode>>();
			}
			return ParseArrayRowList();
		}

		private List<List<FormulaNode>> ParseArrayRowList()
		{
			int start = position;
			List<List<FormulaNode>> rows = new List<List<FormulaNode>>();
			List<FormulaNode> row = null;
			// Reads rows split by W until U closes the array, consuming that U; an empty row, a
			// missing separator or a failed item fails the whole array.
			while((row = ParseList(new FIP[]{FIP.W, FIP.U}, new FIP[]{FIP.OP}, false)) !=
				null)
			{
				if(row.Count == 0)
				{
					position = start;
					return null;
				}
				rows.Add(row);
				if(MatchCloseBrace() != null)
				{
					return rows;
				}
				if(MatchRowSeparator() == null)
				{
					position = start;
					return null;
				}
			}
			position = start;
			return null;
		}

		/// <summary>
		/// Stops before a terminator without consuming it. With allowEmpty false every item must
		/// parse or the list fails; with it true a missing first item is stored as null, and a
		/// later one only when a separator or terminator follows.
		/// </summary>
		private List<FormulaNode> ParseList(FIP[] terminators, FIP[] separators, bool allowEmpty)
		{
			int start = this.position;
			List<FormulaNode> items = new List<FormulaNode>();
			if(Array.IndexOf(terminators, CurrentType) != -1)
			{
				return items;
			}
			FormulaNode item = ParseExpression();
			if(!allowEmpty)
			{
				if(item == null)
				{
					this.position = start;
					return null;
				}
			}
			items.Add(item);
			while(Array.IndexOf(separators, CurrentType) != -1)
			{
				this.position++;
				item = ParseExpression();
				if(item == null)
				{
					if((Array.IndexOf(terminators, CurrentType) != -1 ||
						Array.IndexOf(separators, CurrentType) != -1) &&
						allowEmpty)
					{
						items.Add((FormulaNode)null);
					}
					else
					{
						this.position = start;
						return null;
					}
				}
				else
				{
					items.Add(item);
				}
			}
			return items;
		}

		/// <summary>
		/// On a type match it wraps the current token object itself in a new node and moves one
		/// token ahead; otherwise it returns null and leaves the position as it was.
		/// </summary>
		private FormulaNode Match(FIP type)
		{
			if(CurrentType == type)
			{
				FormulaNode node = new FormulaNode(CurrentToken);
				position++;
				return node;
			}
			return null;
		}

		private FormulaNode MatchArgumentSeparator()
		{
			return Match(FIP.KP);
		}

		private FormulaNode MatchListSeparator()
		{
			return Match(FIP.OP);
		}

		private FormulaNode MatchOpenParen()
		{
			return Match(FIP.K);
		}

		private FormulaNode MatchCloseParen()
		{
			return Match(FIP.J);
		}

		private FormulaNode MatchOpenBrace()
		{
			return Match(FIP.I);
		}

		private FormulaNode MatchCloseBrace()
		{
			return Match(FIP.U);
		}

		private FormulaNode MatchRowSeparator()
		{
			return Match(FIP.W);
		}

		private FormulaNode MatchPlus()
		{
			return Match(FIP.SY);
		}

		private FormulaNode MatchMinus()
		{
			return Match(FIP.UY);
		}

		private FormulaNode MatchMultiply()
		{
			return Match(FIP.GY);
		}

		private FormulaNode MatchDivide()
		{
			return Match(FIP.NY);
		}

		private FormulaNode MatchPercent()
		{
			return Match(FIP.HY);
		}

		private FormulaNode MatchConcatenate()
		{
			return Match(FIP.AY);
		}

		private FormulaNode MatchPower()
		{
			return Match(FIP.MY);
		}

		private FormulaNode MatchLess()
		{
			return Match(FIP.WY);
		}

		private FormulaNode MatchGreater()
		{
			return Match(FIP.EY);
		}

		private FormulaNode MatchLessOrEqual()
		{
			return Match(FIP.TY);
		}

		private FormulaNode MatchGreaterOrEqual()
		{
			return Match(FIP.QP);
		}

		private FormulaNode MatchEqual()
		{
			return Match(FIP.VY);
		}

		private FormulaNode MatchNotEqual()
		{
			return Match(FIP.ZY);
		}

		private FormulaNode MatchRangeOperator()
		{
			return Match(FIP.DP);
		}

		private FormulaNode MatchSheetSeparator()
		{
			return Match(FIP.PP);
		}

		private FormulaNode MatchCellReference()
		{
			return Match(FIP.OY);
		}

		private FormulaNode MatchSheetName()
		{
			return Match(FIP.KY);
		}

		private FormulaNode MatchBoolean()
		{
			return Match(FIP.YY);
		}

		private FormulaNode MatchError()
		{
			return Match(FIP.PY);
		}

		private FormulaNode MatchFunctionName()
		{
			return Match(FIP.LY);
		}

		private FormulaNode MatchNumber()
		{
			return Match(FIP.JY);
		}

		private FormulaNode MatchString()
		{
			return Match(FIP.IY);
		}

		private FormulaNode MatchIdentifier()
		{
			return Match(FIP.BY);
		}

		/// <summary>
		/// True only when the source reports done and no token exists at the current position;
		/// while the source is not done it is false whatever the position.
		/// </summary>
		public bool Done
		{
			get
			{
				if(tokens.Done)
				{
					return CurrentToken == null;
				}
				return false;
			}
		}

		private FormulaToken CurrentToken
		{
			get
			{
				return tokens[position];
			}
		}

		/// <summary>
		/// Yields the cast value -1 when there is no current token, so callers compare types
		/// without testing the token for null.
		/// </summary>
		private FIP CurrentType
		{
			get
			{
				FormulaToken token = CurrentToken;
				if(token == null)
				{
					return (FIP)(-1);
				}
				return token.Type;
			}
		}
	}
}
