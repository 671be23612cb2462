using System;
using System.Collections.Generic;
using System.Windows;

namespace         A
{
    /// <summary>
    /// A recursive descent parser that builds <see cref="ZIP">syntactic trees</see> from a token stream.
    /// </summary>
    internal class SyntaxParser
    {
        /// <summary>
        /// Token buffer taken from the source once in the constructor; the position indexes into it
        /// and is reset by each parse call.
        /// </summary>
        private SIP.PIP tokens;
        private int position;

        /// <summary>
        /// Initializes the parser.
        /// </summary>
        public SyntaxParser(SIP tokens)
        {
            this.tokens = tokens.YP();
        }

        /// <summary>
        /// Parses from the first token and returns the root, or null when no expression can be read
        /// at the start. Trailing tokens are left unread; callers check Done.
        /// </summary>
        public ZIP U()
        {
            position = 0;
            return ParseExpression();
        }

        /// <summary>
        /// Entry point of the precedence ladder, lowest binding first: relation, comparison,
        /// concatenation, additive, multiplicative, power, postfix, term.
        /// </summary>
        private ZIP ParseExpression()
        {
            // Every parse method restores the position on failure so the caller can try another
            // alternative from the same token.
            int oldPosition = position;
            ZIP result = null;
            if ((result = ParseRelation()) == null)
            {
                position = oldPosition;
                return null;
            }
            return result;
        }

        private ZIP ParseRelation()
        {
            int oldPosition = position;
            ZIP result = null;
            if ((result = ParseComparison()) == null)
            {
                position = oldPosition;
                return null;
            }

            // Operators of one level fold to the left: "a op b op c" becomes ((a op b) op c), with
            // the operator token as the parent node.
            while (CurrentType == QIP.KN || CurrentType == QIP.CN)
            {
                ZIP node = new ZIP(CurrentToken);
                // The loop condition already guarantees one of these reads succeeds; the failure
                // branch only keeps the position rule.
                if (ReadFirstRelation() == null && ReadSecondRelation() == null)
                {
                    // A dangling operator with no right operand fails the whole level, not just
                    // the loop, so "1 op" yields null.
                    position = oldPosition;
                    return null;
                }

                ZIP right = null;
                if ((right = ParseComparison()) == null)
                {
                    position = oldPosition;
                    return null;
                }
                node.Children.Add(result);
                node.Children.Add(right);
                result = node;
            }
            return result;
        }

        private ZIP ParseComparison()
        {
            int oldPosition = position;
            ZIP result = null;
            if ((result = ParseConcatenation()) == null)
            {
                position = oldPosition;
                return null;
            }

            while (CurrentType == QIP.BN || CurrentType == QIP.JN || CurrentType == QIP.EN || CurrentType == QIP.VN)
            {
                ZIP node = new ZIP(CurrentToken);
                if (ReadFirstComparison() == null &&
                    ReadSecondComparison() == null &&
                    ReadThirdComparison() == null &&
                    ReadFourthComparison() == null)
                {
                    position = oldPosition;
                    return null;
                }

                ZIP right = null;
                if ((right = ParseConcatenation()) == null)
                {
                    position = oldPosition;
                    return null;
                }
                node.Children.Add(result);
                node.Children.Add(right);
                result = node;
            }
            return result;
        }

        private ZIP ParseConcatenation()
        {
            int oldPosition = position;
            ZIP result = null;
            if ((result = ParseAdditive()) == null)
            {
                position = oldPosition;
                return null;
            }

            while (CurrentType == QIP.LN)
            {
                ZIP node = new ZIP(CurrentToken);
                if (ReadConcatenation() == null)
                {
                    position = oldPosition;
                    return null;
                }

                ZIP right = null;
                if ((right = ParseAdditive()) == null)
                {
                    position = oldPosition;
                    return null;
                }
                node.Children.Add(result);
                node.Children.Add(right);
                result = node;
            }
            return result;
        }

        private ZIP ParseAdditive()
        {
            int oldPosition = position;
            ZIP result = null;
            if ((result = ParseMultiplicative()) == null)
            {
                position = oldPosition;
                return null;
            }

            while (CurrentType == QIP.HN || CurrentType == QIP.XN)
            {
                ZIP node = new ZIP(CurrentToken);
                if (ReadFirstAdditive() == null && ReadSecondAdditive() == null)
                {
                    position = oldPosition;
                    return null;
                }

                ZIP right = null;
                if ((right = ParseMultiplicative()) == null)
                {
                    position = oldPosition;
                    return null;
                }
                node.Children.Add(result);
                node.Children.Add(right);
                result = node;
            }
            return result;
        }

        private ZIP ParseMultiplicative()
        {
            int oldPosition = position;
            ZIP result = null;
            if ((result = ParsePower()) == null)
            {
                position = oldPosition;
                return null;
            }

            while (CurrentType == QIP.TN || CurrentType == QIP.FN)
            {
                ZIP node = new ZIP(CurrentToken);
                if (ReadFirstMultiplicative() == null && ReadSecondMultiplicative() == null)
                {
                    position = oldPosition;
                    return null;
                }

                ZIP right = null;
                if ((right = ParsePower()) == null)
                {
                    position = oldPosition;
                    return null;
                }
                node.Children.Add(result);
                node.Children.Add(right);
                result = node;
            }
            return result;
        }

        private ZIP ParsePower()
        {
            int oldPosition = position;
            ZIP result = null;
            if ((result = ParsePostfix()) == null)
            {
                position = oldPosition;
                return null;
            }

            // Power also folds to the left here, so a chain of two power operators groups its
            // first pair first.
            while (CurrentType == QIP.ON)
            {
                ZIP node = new ZIP(CurrentToken);
                if (ReadPower() == null)
                {
                    position = oldPosition;
                    return null;
                }

                ZIP right = null;
                if ((right = ParsePostfix()) == null)
                {
                    position = oldPosition;
                    return null;
                }
                node.Children.Add(result);
                node.Children.Add(right);
                result = node;
            }
            return result;
        }

        /// <summary>
        /// Only a single postfix operator is taken; the operand becomes its only child.
        /// </summary>
        private ZIP ParsePostfix()
        {
            int oldPosition = position;
            ZIP result = null;
            if ((result = ParseTerm()) == null)
            {
                position = oldPosition;
                return null;
            }

            ZIP postfix = null;
            if ((postfix = ReadPostfix()) != null)
            {
                postfix.Children.Add(result);
                return postfix;
            }
            return result;
        }

        /// <summary>
        /// Order matters: sheet references and ranges are tried before a lone cell, because a cell
        /// token also starts both of them.
        /// </summary>
        private ZIP ParseTerm()
        {
            int oldPosition = position;
            ZIP result = null;
            if ((result = ReadFirstLiteral()) != null)
                return result;
            if ((result = ReadSecondLiteral()) != null)
                return result;
            if ((result = ReadString()) != null)
                return result;
            if ((result = ParseSheetReference()) != null)
                return result;
            if ((result = ParseCellRange()) != null)
                return result;
            if ((result = ReadCell()) != null)
                return result;
            if ((result = ReadThirdLiteral()) != null)
                return result;
            if ((result = ReadFourthLiteral()) != null)
                return result;

            // A function node holds its arguments as children in order; a missing argument is kept
            // as a null child.
            if ((result = ReadFunctionName()) != null)
            {
                if (ReadLeftParenthesis() == null)
                {
                    position = oldPosition;
                    return null;
                }

                List<ZIP> arguments;
                if ((arguments = ParseArguments()) == null)
                {
                    position = oldPosition;
                    return null;
                }

                foreach (ZIP argument in arguments)
                    result.Children.Add(argument);

                if (ReadRightParenthesis() == null)
                {
                    position = oldPosition;
                    return null;
                }
                return result;
            }

            // Unary sign: the operand is a term, so it binds tighter than every binary operator,
            // including power.
            if (CurrentType == QIP.XN)
            {
                if ((result = ReadSecondAdditive()) == null)
                {
                    position = oldPosition;
                    return null;
                }

                ZIP operand = null;
                if ((operand = ParseTerm()) == null)
                {
                    position = oldPosition;
                    return null;
                }
                result.Children.Add(operand);
                return result;
            }

            if (CurrentType == QIP.HN)
            {
                if ((result = ReadFirstAdditive()) == null)
                {
                    position = oldPosition;
                    return null;
                }

                ZIP operand = null;
                if ((operand = ParseTerm()) == null)
                {
                    position = oldPosition;
                    return null;
                }
                result.Children.Add(operand);
                return result;
            }

            if (CurrentType == QIP.O)
            {
                // The array node gets a synthetic token with empty text, placed at the index of
                // the opening token.
                result = new ZIP(new LexerToken("", QIP.V, CurrentToken.Index));
                if (ReadArrayStart() == null)
                {
                    position = oldPosition;
                    return null;
                }

                List<List<ZIP>> rows = null;
                if ((rows = ParseArrayRows()) == null)
                {
                    position = oldPosition;
                    return null;
                }

                // Array literals must be rectangular; a row with a different item count rejects
                // the whole literal.
                if (rows.Count > 0)
                {
                    int columns = rows[0].Count;
                    for (int i = 1; i < rows.Count; i++)
                    {
                        if (rows[i].Count != columns)
                        {
                            position = oldPosition;
                            return null;
                        }
                    }
                }

                foreach (List<ZIP> row in rows)
                {
                    // Row nodes also get synthetic tokens; an empty row would take index 0, though
                    // row parsing never yields one.
                    ZIP rowNode = new ZIP(new LexerToken("", QIP.WN, row.Count > 0 ? row[0].Token.Index : 0));
                    foreach (ZIP item in row)
                        rowNode.Children.Add(item);
                    result.Children.Add(rowNode);
                }
                return result;
            }

            if (CurrentType == QIP.U)
            {
                if (ReadLeftParenthesis() == null)
                {
                    position = oldPosition;
                    return null;
                }

                if ((result = ParseExpression()) == null)
                {
                    position = oldPosition;
                    return null;
                }

                if (ReadRightParenthesis() == null)
                {
                    position = oldPosition;
                    return null;
                }
                // Marks the node so the parentheses are kept as part of the tree instead of as a
                // node of their own.
                result.Enclosed = true;
                return result;
            }

            position = oldPosition;
            return null;
        }

        /// <summary>
        /// The separator token becomes the parent, with the sheet name as first child and the range
        /// or cell as second.
        /// </summary>
        private ZIP ParseSheetReference()
        {
            int oldPosition = position;
            ZIP sheet = null;
            if ((sheet = ReadSheetName()) == null)
            {
                position = oldPosition;
                return null;
            }

            ZIP result = null;
            if ((result = ReadSheetSeparator()) == null)
            {
                position = oldPosition;
                return null;
            }

            ZIP target = null;
            // A range is tried first; if it fails its position is restored, so the lone cell read
            // starts at the same token.
            if ((target = ParseCellRange()) == null)
                target = ReadCell();

            if (target == null)
            {
                position = oldPosition;
                return null;
            }
            result.Children.Add(sheet);
            result.Children.Add(target);
            return result;
        }

        /// <summary>
        /// The range operator node has the two corner cells as children, first and second in source
        /// order.
        /// </summary>
        private ZIP ParseCellRange()
        {
            int oldPosition = position;
            ZIP first = null;
            if ((first = ReadCell()) == null)
            {
                position = oldPosition;
                return null;
            }

            ZIP result = null;
            if ((result = ReadRangeOperator()) == null)
            {
                position = oldPosition;
                return null;
            }

            ZIP second = null;
            if ((second = ReadCell()) == null)
            {
                position = oldPosition;
                return null;
            }

            result.Children.Add(first);
            result.Children.Add(second);
            return result;
        }

        /// <summary>
        /// An empty argument list is accepted only when the right parenthesis follows directly.
        /// </summary>
        private List<ZIP> ParseArguments()
        {
            if (CurrentType == QIP.I)
                return new List<ZIP>();
            return ParseList(new QIP[] { QIP.I }, new QIP[] { QIP.WP, QIP.MN }, true);
        }

        private List<List<ZIP>> ParseArrayRows()
        {
            if (ReadArrayEnd() != null)
                return new List<List<ZIP>>();
            return ParseArrayRowList();
        }

        /// <summary>
        /// Rows are read until the closing token; each must hold at least one item, and rows are
        /// split by the row separator.
        /// </summary>
        private List<List<ZIP>> ParseArrayRowList()
        {
            int oldPosition = position;
            List<List<ZIP>> res = new List<List<ZIP>>();
            List<ZIP> line = null;
            while ((line = ParseList(new QIP[] { QIP.J, QIP.K }, new QIP[] { QIP.MN }, false)) != null)
            {
                if (line.Count == 0)
                {
                    position = oldPosition;
                    return null;
                }

                res.Add(line);
                if (ReadArrayEnd() != null)
                    return res;

                if (ReadRowSeparator() == null)
                {
                    position = oldPosition;
                    return null;
                }
            }
            position = oldPosition;
            return null;
        }

        /// <summary>
        /// Reads items split by any of the separators. Stops without consuming at a terminator.
        /// With allowEmpty, an empty slot becomes a null entry, as in "f(1,,2)".
        /// </summary>
        private List<ZIP> ParseList(QIP[] terminators, QIP[] separators, bool allowEmpty)
        {
            int oldPosition = this.position;
            List<ZIP> res = new List<ZIP>();
            if (Array.IndexOf(terminators, CurrentType) != -1)
                return res;

            ZIP line = ParseExpression();
            // With allowEmpty a null first item is added as is, so an empty leading argument is
            // kept too.
            if (!allowEmpty && line == null)
            {
                this.position = oldPosition;
                return null;
            }
            res.Add(line);

            while (Array.IndexOf(separators, CurrentType) != -1)
            {
                this.position++;
                if ((line = ParseExpression()) == null)
                {
                    // An empty slot is accepted only when followed by a terminator or another
                    // separator; anything else fails the list.
                    if ((Array.IndexOf(terminators, CurrentType) == -1 && Array.IndexOf(separators, CurrentType) == -1) || !allowEmpty)
                    {
                        this.position = oldPosition;
                        return null;
                    }

                    res.Add(null);
                }
                else
                    res.Add(line);
            }

            return res;
        }

        /// <summary>
        /// Consumes the current token only when it matches the type, and wraps it in a fresh node.
        /// </summary>
        private ZIP Read(QIP type)
        {
            if (CurrentType == type)
            {
                ZIP node = new ZIP(this.CurrentToken);
                this.position++;
                return node;
            }
            return null;
        }

        private ZIP ReadLeftParenthesis()
        {
            return Read(QIP.U);
        }

        private ZIP ReadRightParenthesis()
        {
            return Read(QIP.I);
        }

        private ZIP ReadArrayStart()
        {
            return Read(QIP.O);
        }

        private ZIP ReadArrayEnd()
        {
            return Read(QIP.K);
        }

        private ZIP ReadRowSeparator()
        {
            return Read(QIP.J);
        }

        private ZIP ReadFirstAdditive()
        {
            return Read(QIP.HN);
        }

        private ZIP ReadSecondAdditive()
        {
            return Read(QIP.XN);
        }

        private ZIP ReadFirstMultiplicative()
        {
            return Read(QIP.TN);
        }

        private ZIP ReadSecondMultiplicative()
        {
            return Read(QIP.FN);
        }

        private ZIP ReadPostfix()
        {
            return Read(QIP.AN);
        }

        private ZIP ReadConcatenation()
        {
            return Read(QIP.LN);
        }

        private ZIP ReadPower()
        {
            return Read(QIP.ON);
        }

        private ZIP ReadFirstComparison()
        {
            return Read(QIP.BN);
        }

        private ZIP ReadSecondComparison()
        {
            return Read(QIP.JN);
        }

        private ZIP ReadThirdComparison()
        {
            return Read(QIP.EN);
        }

        private ZIP ReadFourthComparison()
        {
            return Read(QIP.VN);
        }

        private ZIP ReadFirstRelation()
        {
            return Read(QIP.KN);
        }

        private ZIP ReadSecondRelation()
        {
            return Read(QIP.CN);
        }

        private ZIP ReadRangeOperator()
        {
            return Read(QIP.GN);
        }

        private ZIP ReadSheetSeparator()
        {
            return Read(QIP.DN);
        }

        private ZIP ReadCell()
        {
            return Read(QIP.SN);
        }

        private ZIP ReadSheetName()
        {
            return Read(QIP.UN);
        }

        private ZIP ReadThirdLiteral()
        {
            return Read(QIP.NN);
        }

        private ZIP ReadFourthLiteral()
        {
            return Read(QIP.PN);
        }

        private ZIP ReadFunctionName()
        {
            return Read(QIP.ZN);
        }

        private ZIP ReadFirstLiteral()
        {
            return Read(QIP.QN);
        }

        private ZIP ReadString()
        {
            return Read(QIP.IN);
        }

        private ZIP ReadSecondLiteral()
        {
            return Read(QIP.RN);
        }

        /// <summary>
        /// Determines whether the last token has been read.
        /// </summary>
        public bool Done
        {
            // True only once the source has no more tokens and the position is past the last
            // buffered one.
            get 
            {
                return tokens.Done && this.CurrentToken == null;
            }
        }      

        private LexerToken CurrentToken
        {
            get
            {
                return tokens[position];
            }
        }
        
        /// <summary>
        /// Past the end the type is -1, which matches no token type, so every read fails cleanly.
        /// </summary>
        private QIP CurrentType
        {
            get
            {
                LexerToken token = this.CurrentToken;
                return token == null ? (QIP)(-1) : token.Type;
            }
        }
    }        
}
