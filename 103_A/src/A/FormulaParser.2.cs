/*
 * Builds a FormulaNode tree from a token sequence by recursive descent, with one method per
 * precedence level from equality down to primary expressions. All methods share one cursor,
 * position, into the token sequence. Each method records where it started and puts the cursor back
 * there before returning null, so a caller can try another rule from the same place. Binary
 * operators become nodes whose two children are the left and right operands, folded to the left.
 * Tokens are pulled from the tokenizer only as the cursor reaches them, so parsing and tokenizing
 * interleave.
 */
using System.Collections.Generic;

namespace A
{
	class FormulaParser
	{
		/// <summary>
		/// The sequence stays bound to the tokenizer, so no token is read here; reading happens as
		/// Current indexes into it.
		/// </summary>
		public FormulaParser(FormulaTokenizer tokenizer)
		{
			this.tokens = tokenizer.GetTokens();
		}
		/// <summary>
		/// Resets the cursor and parses one expression, or returns null if none matches at the
		/// start. Tokens left over after the expression are not an error here; Done reports whether
		/// the whole input was used.
		/// </summary>
		public FormulaNode Parse()
		{
			this.position = 0;
			return this.ParseExpression();
		}
		private FormulaNode ParseExpression()
		{
			int start = this.position;
			FormulaNode node;
			if ((node = this.ParseEquality()) == null)
			{
				this.position = start;
				return null;
			}
			return node;
		}
		private FormulaNode ParseEquality()
		{
			int start = this.position;
			FormulaNode node;
			if ((node = this.ParseComparison()) == null)
			{
				this.position = start;
				return null;
			}
			FormulaNode op;
			// The type check runs first, so a level ends quietly at any other token; the Accept
			// calls below then consume the token that op already wraps.
			while (this.CurrentType == KOC.QV || this.CurrentType == KOC.NV)
			{
				op = new FormulaNode(this.Current);
				if (this.AcceptEquals() == null && this.AcceptNotEqual() == null)
				{
					this.position = start;
					return null;
				}
				FormulaNode right;
				if ((right = this.ParseComparison()) == null)
				{
					this.position = start;
					return null;
				}
				op.Children.Add(node);
				op.Children.Add(right);
				node = op;
			}
			return node;
		}
		/// <summary>
		/// Comparison binds tighter than equality but looser than concatenation, because each level
		/// parses its operands with the next level down.
		/// </summary>
		private FormulaNode ParseComparison()
		{
			int start = this.position;
			FormulaNode node;
			if ((node = this.ParseConcatenation()) == null)
			{
				this.position = start;
				return null;
			}
			FormulaNode op;
			while (this.CurrentType == KOC.GV || this.CurrentType == KOC.IV || this.CurrentType == KOC.PV || this.CurrentType == KOC.DV)
			{
				op = new FormulaNode(this.Current);
				if (this.AcceptLess() == null && this.AcceptLessOrEqual() == null && this.AcceptGreater() == null && this.AcceptGreaterOrEqual() == null)
				{
					this.position = start;
					return null;
				}
				FormulaNode right;
				if ((right = this.ParseConcatenation()) == null)
				{
					this.position = start;
					return null;
				}
				op.Children.Add(node);
				op.Children.Add(right);
				node = op;
			}
			return node;
		}
		private FormulaNode ParseConcatenation()
		{
			int start = this.position;
			FormulaNode node;
			if ((node = this.ParseAdditive()) == null)
			{
				this.position = start;
				return null;
			}
			FormulaNode op;
			while (this.CurrentType == KOC.WV)
			{
				op = new FormulaNode(this.Current);
				if (this.AcceptAmpersand() == null)
				{
					this.position = start;
					return null;
				}
				FormulaNode right;
				if ((right = this.ParseAdditive()) == null)
				{
					this.position = start;
					return null;
				}
				op.Children.Add(node);
				op.Children.Add(right);
				node = op;
			}
			return node;
		}
		private FormulaNode ParseAdditive()
		{
			int start = this.position;
			FormulaNode node;
			if ((node = this.ParseMultiplicative()) == null)
			{
				this.position = start;
				return null;
			}
			FormulaNode op;
			// Operators fold to the left. For 1-2+3 the first pass builds a minus node over 1 and
			// 2, and the second pass makes that node the left child of plus.
			while (this.CurrentType == KOC.MV || this.CurrentType == KOC.LV)
			{
				op = new FormulaNode(this.Current);
				if (this.AcceptPlus() == null && this.AcceptMinus() == null)
				{
					this.position = start;
					return null;
				}
				FormulaNode right;
				if ((right = this.ParseMultiplicative()) == null)
				{
					this.position = start;
					return null;
				}
				op.Children.Add(node);
				op.Children.Add(right);
				node = op;
			}
			return node;
		}
		private FormulaNode ParseMultiplicative()
		{
			int start = this.position;
			FormulaNode node;
			if ((node = this.ParsePower()) == null)
			{
				this.position = start;
				return null;
			}
			FormulaNode op;
			while (this.CurrentType == KOC.YV || this.CurrentType == KOC.XV)
			{
				op = new FormulaNode(this.Current);
				if (this.AcceptAsterisk() == null && this.AcceptSlash() == null)
				{
					this.position = start;
					return null;
				}
				FormulaNode right;
				if ((right = this.ParsePower()) == null)
				{
					this.position = start;
					return null;
				}
				op.Children.Add(node);
				op.Children.Add(right);
				node = op;
			}
			return node;
		}
		private FormulaNode ParsePower()
		{
			int start = this.position;
			FormulaNode node;
			if ((node = this.ParsePercent()) == null)
			{
				this.position = start;
				return null;
			}
			FormulaNode op;
			// Power folds to the left like the other levels, so 2^3^2 parses as (2^3)^2.
			while (this.CurrentType == KOC.OV)
			{
				op = new FormulaNode(this.Current);
				if (this.AcceptCaret() == null)
				{
					this.position = start;
					return null;
				}
				FormulaNode right;
				if ((right = this.ParsePercent()) == null)
				{
					this.position = start;
					return null;
				}
				op.Children.Add(node);
				op.Children.Add(right);
				node = op;
			}
			return node;
		}
		/// <summary>
		/// Takes at most one percent token after a primary and makes it the parent of that operand.
		/// Since this sits below power, 2^50% parses as 2^(50%).
		/// </summary>
		private FormulaNode ParsePercent()
		{
			int start = this.position;
			FormulaNode operand;
			if ((operand = this.ParsePrimary()) == null)
			{
				this.position = start;
				return null;
			}
			FormulaNode op;
			if ((op = this.AcceptPercent()) == null)
				return operand;

			op.Children.Add(operand);
			return op;
		}
		/// <summary>
		/// Alternatives are tried in order and the first match wins. ParseSheetReference and
		/// ParseRange come before AcceptReference, so A1:B2 becomes a colon node over A1 and B2
		/// instead of A1 alone with a stray colon.
		/// </summary>
		private FormulaNode ParsePrimary()
		{
			int start = this.position;
			FormulaNode node;
			if ((node = this.AcceptLiteral()) != null)
				return node;

			if ((node = this.AcceptNumber()) != null)
				return node;

			if ((node = this.AcceptString()) != null)
				return node;

			if ((node = this.ParseSheetReference()) != null)
				return node;

			if ((node = this.ParseRange()) != null)
				return node;

			if ((node = this.AcceptReference()) != null)
				return node;

			if ((node = this.AcceptIdentifier()) != null)
				return node;

			if ((node = this.AcceptKeyword()) != null)
				return node;

			// A function name must be followed by parentheses. Its arguments become its children
			// in order, with empty argument slots kept as null children.
			if ((node = this.AcceptFunctionName()) != null)
			{
				if (this.AcceptOpenParen() == null)
				{
					this.position = start;
					return null;
				}
				System.Collections.Generic.List<FormulaNode> arguments;
				if ((arguments = this.ParseArguments()) == null)
				{
					this.position = start;
					return null;
				}
				foreach (FormulaNode argument in arguments)
				{
					node.Children.Add(argument);
				}
				if (this.AcceptCloseParen() == null)
				{
					this.position = start;
					return null;
				}
				return node;
			}
			else
			{
				// A unary sign takes a primary as its operand, not a power. So -2^2 parses as
				// (-2)^2, and -5% parses as a percent node over a minus node over 5.
				if (this.CurrentType == KOC.LV)
				{
					if ((node = this.AcceptMinus()) == null)
					{
						this.position = start;
						return null;
					}
					FormulaNode operand;
					if ((operand = this.ParsePrimary()) == null)
					{
						this.position = start;
						return null;
					}
					node.Children.Add(operand);
					return node;
				}
				if (this.CurrentType == KOC.MV)
				{
					if ((node = this.AcceptPlus()) == null)
					{
						this.position = start;
						return null;
					}
					FormulaNode operand;
					if ((operand = this.ParsePrimary()) == null)
					{
						this.position = start;
						return null;
					}
					node.Children.Add(operand);
					return node;
				}
				else
				{
					// An array constant becomes a node with empty text and type J at the brace's
					// index. Each row is a child of type EV whose children are that row's items.
					if (this.CurrentType == KOC.P)
					{
						node = new FormulaNode(new FormulaToken("", KOC.J, this.Current.Index));
						if (this.AcceptOpenBrace() == null)
						{
							this.position = start;
							return null;
						}
						System.Collections.Generic.List<System.Collections.Generic.List<FormulaNode>> rows;
						if ((rows = this.ParseArray()) == null)
						{
							this.position = start;
							return null;
						}
						// Every row must have as many items as the first. For example, rows of 2
						// and 3 items make the whole array fail.
						if (rows.Count > 0)
						{
							int count = rows[0].Count;
							for (int i = 1; i < rows.Count; i++)
							{
								if (rows[i].Count != count)
								{
									this.position = start;
									return null;
								}
							}
						}
						foreach (List<FormulaNode> row in rows)
						{
							int index;

							if (row.Count > 0)
							{
								index = row[0].Token.Index;
							}
							else
							{
								index = 0;
							}
							FormulaNode rowNode = new FormulaNode(new FormulaToken("", KOC.EV, index));
							using (System.Collections.Generic.List<FormulaNode>.Enumerator enumerator = row.GetEnumerator())
							{
								while (enumerator.MoveNext())
								{
									FormulaNode item = enumerator.Current;
									rowNode.Children.Add(item);
								}
							}
							node.Children.Add(rowNode);
						}
						return node;
					}
					// The only alternative left is a parenthesized expression.
					if (this.CurrentType != KOC.O)
					{
						this.position = start;
						return null;
					}
					if (this.AcceptOpenParen() == null)
					{
						this.position = start;
						return null;
					}
					if ((node = this.ParseExpression()) == null)
					{
						this.position = start;
						return null;
					}
					if (this.AcceptCloseParen() == null)
					{
						this.position = start;
						return null;
					}
					// No node is made for the parentheses themselves; the inner node is flagged
					// Enclosed instead.
					node.Enclosed = true;
					return node;
				}
			}
		}
		/// <summary>
		/// Matches a sheet name, then a sheet separator, then a range or a single reference. The
		/// separator node becomes the parent, with the sheet first and the target second.
		/// </summary>
		private FormulaNode ParseSheetReference()
		{
			int start = this.position;
			FormulaNode sheet;
			if ((sheet = this.AcceptSheetName()) == null)
			{
				this.position = start;
				return null;
			}
			FormulaNode separator;
			if ((separator = this.AcceptSheetSeparator()) == null)
			{
				this.position = start;
				return null;
			}
			FormulaNode target;
			if ((target = this.ParseRange()) == null && (target = this.AcceptReference()) == null)
			{
				this.position = start;
				return null;
			}
			separator.Children.Add(sheet);
			separator.Children.Add(target);
			return separator;
		}
		/// <summary>
		/// Requires exactly reference, colon, reference. The colon node gets the two references as
		/// its children, so A1 alone fails here and is left for AcceptReference.
		/// </summary>
		private FormulaNode ParseRange()
		{
			int start = this.position;
			FormulaNode first;
			if ((first = this.AcceptReference()) == null)
			{
				this.position = start;
				return null;
			}
			FormulaNode colon;
			if ((colon = this.AcceptColon()) == null)
			{
				this.position = start;
				return null;
			}
			FormulaNode last;
			if ((last = this.AcceptReference()) == null)
			{
				this.position = start;
				return null;
			}
			colon.Children.Add(first);
			colon.Children.Add(last);
			return colon;
		}
		/// <summary>
		/// A closing parenthesis right away gives zero arguments. Otherwise items are split by
		/// comma or semicolon up to the closing parenthesis, with empty slots allowed. For example,
		/// f(1,,2) gives children 1, null, 2, and f(1,) gives 1, null.
		/// </summary>
		private System.Collections.Generic.List<FormulaNode> ParseArguments()
		{
			if (this.CurrentType == KOC.U)
			{
				return new System.Collections.Generic.List<FormulaNode>();
			}
			return this.ParseList(new KOC[]
			{
				KOC.U
			}, new KOC[]
			{
				KOC.EC,
				KOC.HV
			}, true);
		}
		/// <summary>
		/// Called after the opening brace is consumed. {} yields an empty row list, which
		/// ParsePrimary turns into an array node with no children.
		/// </summary>
		private System.Collections.Generic.List<System.Collections.Generic.List<FormulaNode>> ParseArray()
		{
			if (this.AcceptCloseBrace() != null)
			{
				return new System.Collections.Generic.List<System.Collections.Generic.List<FormulaNode>>();
			}
			return this.ParseArrayRows();
		}
		/// <summary>
		/// Items are separated by semicolons and rows by pipes, ending at the closing brace. For
		/// example, {1;2|3;4} gives rows [1,2] and [3,4]. Empty items are rejected because
		/// allowEmpty is false.
		/// </summary>
		private System.Collections.Generic.List<System.Collections.Generic.List<FormulaNode>> ParseArrayRows()
		{
			int start = this.position;
			System.Collections.Generic.List<System.Collections.Generic.List<FormulaNode>> rows = new System.Collections.Generic.List<System.Collections.Generic.List<FormulaNode>>();
			System.Collections.Generic.List<FormulaNode> row;
			while ((row = this.ParseList(new KOC[]
			{
				KOC.K,
				KOC.I
			}, new KOC[]
			{
				KOC.HV
			}, false)) != null)
			{
				// A row that starts at a pipe or closing brace is empty, as in {|1}, and fails the
				// whole array.
				if (row.Count == 0)
				{
					this.position = start;
					return null;
				}
				rows.Add(row);
				if (this.AcceptCloseBrace() != null)
				{
					return rows;
				}
				if (this.AcceptPipe() == null)
				{
					this.position = start;
					return null;
				}
			}
			// The loop ends only when ParseList fails, so reaching here means a malformed row.
			this.position = start;
			return null;
		}
		/// <summary>
		/// Parses expressions separated by any of the separators and stops before a terminator,
		/// which is not consumed. Separator tokens are skipped without making nodes. A terminator
		/// at the very start gives an empty list.
		/// </summary>
		private System.Collections.Generic.List<FormulaNode> ParseList(KOC[] terminators, KOC[] separators, bool allowEmpty)
		{
			int start = this.position;
			System.Collections.Generic.List<FormulaNode> list = new System.Collections.Generic.List<FormulaNode>();
			if (System.Array.IndexOf<KOC>(terminators, this.CurrentType) != -1)
			{
				return list;
			}
			FormulaNode item;
			// With allowEmpty, a missing first item is stored as null, as in f(,1), which gives
			// null, 1.
			if ((item = this.ParseExpression()) == null && !allowEmpty)
			{
				this.position = start;
				return null;
			}
			list.Add(item);
			while (System.Array.IndexOf<KOC>(separators, this.CurrentType) != -1)
			{
				this.position++;
				if ((item = this.ParseExpression()) == null)
				{
					// A missing item is allowed only with allowEmpty and only when the next token
					// is a terminator or a separator; anything else fails the whole list.
					if (!((System.Array.IndexOf<KOC>(terminators, this.CurrentType) != -1 || System.Array.IndexOf<KOC>(separators, this.CurrentType) != -1) & allowEmpty))
					{
						this.position = start;
						return null;
					}
					list.Add(null);
				}
				else
				{
					list.Add(item);
				}
			}
			return list;
		}
		/// <summary>
		/// Consumes and wraps the current token only when its type matches. On a mismatch the
		/// cursor is left as it was, so a failed try needs no rollback.
		/// </summary>
		private FormulaNode Accept(KOC type)
		{
			if (this.CurrentType == type)
			{
				FormulaNode result = new FormulaNode(this.Current);
				this.position++;
				return result;
			}
			return null;
		}
		private FormulaNode AcceptComma()
		{
			return this.Accept(KOC.EC);
		}
		private FormulaNode AcceptSemicolon()
		{
			return this.Accept(KOC.HV);
		}
		private FormulaNode AcceptOpenParen()
		{
			return this.Accept(KOC.O);
		}
		private FormulaNode AcceptCloseParen()
		{
			return this.Accept(KOC.U);
		}
		private FormulaNode AcceptOpenBrace()
		{
			return this.Accept(KOC.P);
		}
		private FormulaNode AcceptCloseBrace()
		{
			return this.Accept(KOC.I);
		}
		private FormulaNode AcceptPipe()
		{
			return this.Accept(KOC.K);
		}
		private FormulaNode AcceptPlus()
		{
			return this.Accept(KOC.MV);
		}
		private FormulaNode AcceptMinus()
		{
			return this.Accept(KOC.LV);
		}
		private FormulaNode AcceptAsterisk()
		{
			return this.Accept(KOC.YV);
		}
		private FormulaNode AcceptSlash()
		{
			return this.Accept(KOC.XV);
		}
		private FormulaNode AcceptPercent()
		{
			return this.Accept(KOC.UV);
		}
		private FormulaNode AcceptAmpersand()
		{
			return this.Accept(KOC.WV);
		}
		private FormulaNode AcceptCaret()
		{
			return this.Accept(KOC.OV);
		}
		private FormulaNode AcceptLess()
		{
			return this.Accept(KOC.GV);
		}
		private FormulaNode AcceptLessOrEqual()
		{
			return this.Accept(KOC.IV);
		}
		private FormulaNode AcceptGreater()
		{
			return this.Accept(KOC.PV);
		}
		private FormulaNode AcceptGreaterOrEqual()
		{
			return this.Accept(KOC.DV);
		}
		private FormulaNode AcceptEquals()
		{
			return this.Accept(KOC.QV);
		}
		private FormulaNode AcceptNotEqual()
		{
			return this.Accept(KOC.NV);
		}
		private FormulaNode AcceptColon()
		{
			return this.Accept(KOC.FV);
		}
		private FormulaNode AcceptSheetSeparator()
		{
			return this.Accept(KOC.JV);
		}
		private FormulaNode AcceptReference()
		{
			return this.Accept(KOC.SV);
		}
		private FormulaNode AcceptSheetName()
		{
			return this.Accept(KOC.RV);
		}
		private FormulaNode AcceptIdentifier()
		{
			return this.Accept(KOC.VV);
		}
		private FormulaNode AcceptKeyword()
		{
			return this.Accept(KOC.CV);
		}
		private FormulaNode AcceptFunctionName()
		{
			return this.Accept(KOC.AV);
		}
		private FormulaNode AcceptLiteral()
		{
			return this.Accept(KOC.ZV);
		}
		private FormulaNode AcceptString()
		{
			return this.Accept(KOC.BV);
		}
		private FormulaNode AcceptNumber()
		{
			return this.Accept(KOC.TV);
		}
		public bool Done
		{
			get
			{
				// True only when the tokenizer has reached the end of its text and no token
				// remains at the cursor.
				return this.tokens.Done && this.Current == null;
			}
		}
		private FormulaToken Current
		{
			get
			{
				// Indexing the sequence may read more tokens; past the last token it yields null.
				return this.tokens[this.position];
			}
		}
		private KOC CurrentType
		{
			get
			{
				FormulaToken token = this.Current;
				if (token == null)
				{
					// The value -1 matches no token type, so every operator loop and Accept check
					// stops at the end of input.
					return (KOC)(-1);
				}
				return token.Type;
			}
		}
		private FormulaTokenizer.TokenSequence tokens;

		private int position;
	}
}
