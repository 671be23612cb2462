/*
 * Turns the significant tokens of an ExpressionGrammar into a tree of ParseNode objects by
 * recursive descent. A single cursor, index, walks the lazily filled token view; each rule records
 * where it started and moves the cursor back there when it fails, so a caller can try another
 * alternative from the same spot. Binary operators become their operator token's node with the
 * left and right operands as children, built left-associatively. Parse does not require every
 * token to be consumed; Done tells whether anything remains.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IxvoTran.Spreadsheet.Wpf;

namespace A
{
    /// <summary>
    /// A recursive descent parser for the expression grammar.
    /// </summary>
    /// <remarks>
    /// Implements the following grammar
    /// 
    ///    expr::=eq
    ///    eq::=cmp ((EqualOperator | NotEqualOperator) cmp)*
    ///    cmp::=concat ((LessOperator | LessEqualOperator | MoreOperator | MoreEqualOperator) concat)*
    ///    concat::=add (AndOperator add)*
    ///    add::=mul ((PlusOperator | MinusOperator) mul)*
    ///    mul::=power ((MultiplicationOperator | DivisionOperator) power)*
    ///    power::=percent (PowerOperator percent)*
    ///    percent::=factor ModOperator?
    ///    factor::=long | double | string | sheetref | range | cell | boolean | id | func
    ///           | MinusOperator factor | PlusOperator factor | ary | ParenthesisOpen expr ParenthesisClose
    ///    sheetref::=SheetName ExclamationSign (range | cell)
    ///    range::=cell ColonOperator cell
    ///    func::=Function ParenthesisOpen args ParenthesisClose
    ///    args::=expr? ((Comma | Semicolon) expr?)*
    ///    ary::=CurlyOpen CurlyClose | CurlyOpen row (PipeOperator row)* CurlyClose
    ///    row::=expr (Semicolon expr)*
    /// </remarks>
    internal class ExpressionParser
    {
        /// <summary>
        /// All the tokens to parse from.
        /// </summary>
        private ExpressionGrammar.TokensEnumerable tokens;

        /// <summary>
        /// Current index in the tokens collection.
        /// </summary>
        private int index;

        public ExpressionParser(ExpressionGrammar grammar)
        {
            // Only a lazy view is taken here; tokenizing happens as the parser reads Token at
            // increasing indices.
            this.tokens = grammar.Tokens();
        }

        /// <summary>
        /// Resets the cursor so Parse can be called again on the same tokens. Returns null when no
        /// expression can be read from the first token, and stops silently at the first token it
        /// cannot use, e.g. the ")" in "1)".
        /// </summary>
        public ParseNode Parse()
        {
            index = 0;
            return ParseExpr();
        }

        ParseNode ParseExpr()
        {
            int start = index;
            ParseNode expr = null;
            if ((expr = ParseEquality()) == null)
            {
                index = start;
                return null;
            }

            return expr;
        }

        /// <summary>
        /// Left-associative chain: "a=b&lt;&gt;c" yields NotEqual(Equal(a,b),c). If any right
        /// operand fails, the cursor goes back to the start of the whole chain and the entire chain
        /// is rejected, not just the last operator.
        /// </summary>
        ParseNode ParseEquality()
        {
            int start = index;
            ParseNode temp = null;
            if ((temp = ParseComparison()) == null)
            {
                index = start;
                return null;
            }

            while (TokenType == TokenKind.Equal || TokenType == TokenKind.NotEqual)
            {
                // The node is built from the current token before it is consumed, so it carries
                // the operator's own kind and index.
                ParseNode op = new ParseNode(Token);
                if (EqualOperator() == null && NotEqualOperator() == null)
                {
                    index = start;
                    return null;
                }

                ParseNode add = null;
                if ((add = ParseComparison()) == null)
                {
                    index = start;
                    return null;
                }

                op.Children.Add(temp);
                op.Children.Add(add);
                temp = op;
            }

            return temp;
        }

        /// <summary>
        /// Same shape as equality, one level tighter; "1&lt;2&lt;3" yields Less(Less(1,2),3).
        /// </summary>
        ParseNode ParseComparison()
        {
            int start = index;
            ParseNode temp = null;
            if ((temp = ParseConcatenation()) == null)
            {
                index = start;
                return null;
            }

            while (TokenType == TokenKind.Less || TokenType == TokenKind.LessEqual || TokenType == TokenKind.More || TokenType == TokenKind.MoreEqual)
            {
                ParseNode op = new ParseNode(Token);
                if (LessOperator() == null && LessEqualOperator() == null && MoreOperator() == null && MoreEqualOperator() == null)
                {
                    index = start;
                    return null;
                }

                ParseNode add = null;
                if ((add = ParseConcatenation()) == null)
                {
                    index = start;
                    return null;
                }

                op.Children.Add(temp);
                op.Children.Add(add);
                temp = op;
            }

            return temp;
        }

        /// <summary>
        /// Concatenation with '&amp;' binds tighter than comparisons and looser than '+' and '-'.
        /// </summary>
        ParseNode ParseConcatenation()
        {
            int start = index;
            ParseNode temp = null;
            if ((temp = ParseAdditive()) == null)
            {
                index = start;
                return null;
            }

            while (TokenType == TokenKind.Ampersand)
            {
                ParseNode op = new ParseNode(Token);
                if (AndOperator() == null)
                {
                    index = start;
                    return null;
                }

                ParseNode add = null;
                if ((add = ParseAdditive()) == null)
                {
                    index = start;
                    return null;
                }

                op.Children.Add(temp);
                op.Children.Add(add);
                temp = op;
            }

            return temp;
        }

        /// <summary>
        /// Left-associative: "1-2+3" yields Plus(Minus(1,2),3), which evaluates to 2, not -4.
        /// </summary>
        ParseNode ParseAdditive()
        {
            int start = index;
            ParseNode temp = null;
            if ((temp = ParseMultiplicative()) == null)
            {
                index = start;
                return null;
            }

            while (TokenType == TokenKind.Plus || TokenType == TokenKind.Minus)
            {
                ParseNode op = new ParseNode(Token);
                if (PlusOperator() == null && MinusOperator() == null)
                {
                    index = start;
                    return null;
                }

                ParseNode add = null;
                if ((add = ParseMultiplicative()) == null)
                {
                    index = start;
                    return null;
                }

                op.Children.Add(temp);
                op.Children.Add(add);
                temp = op;
            }

            return temp;
        }

        /// <summary>
        /// Multiplication and division sit between additive operators and '^'.
        /// </summary>
        ParseNode ParseMultiplicative()
        {
            int start = index;
            ParseNode temp = null;
            if ((temp = ParsePower()) == null)
            {
                index = start;
                return null;
            }

            while (TokenType == TokenKind.Multiplication || TokenType == TokenKind.Division)
            {
                ParseNode op = new ParseNode(Token);
                if (MultiplicationOperator() == null && DivisionOperator() == null)
                {
                    index = start;
                    return null;
                }

                ParseNode add = null;
                if ((add = ParsePower()) == null)
                {
                    index = start;
                    return null;
                }

                op.Children.Add(temp);
                op.Children.Add(add);
                temp = op;
            }

            return temp;
        }

        /// <summary>
        /// '^' is also left-associative here: "2^3^2" yields Hat(Hat(2,3),2), i.e. 64 rather than
        /// 512.
        /// </summary>
        ParseNode ParsePower()
        {
            int start = index;
            ParseNode temp = null;
            if ((temp = ParsePercent()) == null)
            {
                index = start;
                return null;
            }

            while (TokenType == TokenKind.Hat)
            {
                ParseNode op = new ParseNode(Token);
                if (PowerOperator() == null)
                {
                    index = start;
                    return null;
                }

                ParseNode add = null;
                if ((add = ParsePercent()) == null)
                {
                    index = start;
                    return null;
                }

                op.Children.Add(temp);
                op.Children.Add(add);
                temp = op;
            }

            return temp;
        }

        /// <summary>
        /// A trailing '%' wraps the factor in a Mod node with a single child, e.g. "5%" gives
        /// Mod(5). Only one '%' is taken, so in "5%%" the second is left for the caller.
        /// </summary>
        ParseNode ParsePercent()
        {
            int start = index;
            ParseNode temp = null;
            if ((temp = ParseFactor()) == null)
            {
                index = start;
                return null;
            }

            ParseNode percent = null;
            if ((percent = ModOperator()) != null)
            {
                percent.Children.Add(temp);
                return percent;
            }

            return temp;
        }

        /// <summary>
        /// Alternatives are tried in order and the first that succeeds wins. The sheet reference
        /// and the range come before the plain cell, because both begin with tokens a shorter match
        /// would take, e.g. "a1:b2" must be a range, not the cell "a1" followed by a stray colon.
        /// </summary>
        ParseNode ParseFactor()
        {
            int start = index;
            ParseNode temp = null;
            if ((temp = Long()) != null)
            {
                return temp;
            }

            if ((temp = Double()) != null)
            {
                return temp;
            }

            if ((temp = String()) != null)
            {
                return temp;
            }

            if ((temp = ParseSheetReference()) != null)
            {
                return temp;
            }

            if ((temp = ParseRange()) != null)
            {
                return temp;
            }

            if ((temp = CellReference()) != null)
            {
                return temp;
            }

            if ((temp = Boolean()) != null)
            {
                return temp;
            }

            if ((temp = Id()) != null)
            {
                return temp;
            }

            // A function call keeps its name token as the node and its arguments as children in
            // order; empty arguments appear as null children.
            if ((temp = Function()) != null)
            {
                if (ParenthesisOpen() == null)
                {
                    index = start;
                    return null;
                }

                var args = new List<ParseNode>();
                if ((args = ParseFuncArguments()) == null)
                {
                    index = start;
                    return null;
                }

                foreach (var arg in args)
                {
                    temp.Children.Add(arg);
                }

                if (ParenthesisClose() == null)
                {
                    index = start;
                    return null;
                }

                return temp;
            }

            // Unary minus takes a factor, not a power, so it binds tighter than '^': "-2^2" yields
            // Hat(Minus(2),2).
            if (TokenType == TokenKind.Minus)
            {
                if ((temp = MinusOperator()) == null)
                {
                    index = start;
                    return null;
                }

                ParseNode param = null;
                if ((param = ParseFactor()) == null)
                {
                    index = start;
                    return null;
                }

                temp.Children.Add(param);

                return temp;
            }

            if (TokenType == TokenKind.Plus)
            {
                if ((temp = PlusOperator()) == null)
                {
                    index = start;
                    return null;
                }

                ParseNode param = null;
                if ((param = ParseFactor()) == null)
                {
                    index = start;
                    return null;
                }

                temp.Children.Add(param);

                return temp;
            }

            if (TokenType == TokenKind.CurlyOpen)
            {
                // An Ary node with empty text, positioned at the '{' that is the current token
                // here.
                temp = new ParseNode(new ExpressionToken("", TokenKind.Ary, Token.Index));
                if ((CurlyOpen()) == null)
                {
                    index = start;
                    return null;
                }

                // Array recognized.
                List<List<ParseNode>> rows = null;
                if ((rows = ParseAryRows()) == null)
                {
                    index = start;
                    return null;
                }

                // Validate rows.
                if (rows.Count > 0)
                {
                    // Every row must have as many entries as the first, so "{1;2|3}" fails and the
                    // cursor moves back to '{'.
                    int rowCount = rows[0].Count;
                    for (int rowIndex = 1; rowIndex < rows.Count; ++rowIndex)
                    {
                        if (rows[rowIndex].Count != rowCount)
                        {
                            index = start;
                            return null;
                        }
                    }
                }

                // Create the row nodes.
                foreach (var row in rows)
                {
                    string token = "";
                    // Each row becomes a Row node positioned at its first element; the entries are
                    // its children.
                    ParseNode rowNode = new ParseNode(new ExpressionToken(token, TokenKind.Row, (row.Count > 0) ? (row[0]).Token.Index : 0));
                    foreach (var col in row)
                    {
                        rowNode.Children.Add(col);
                    }

                    temp.Children.Add(rowNode);
                }

                return temp;
            }

            if (TokenType == TokenKind.ParenthesisOpen)
            {
                if ((ParenthesisOpen()) == null)
                {
                    index = start;
                    return null;
                }

                if ((temp = ParseExpr()) == null)
                {
                    index = start;
                    return null;
                }

                if ((ParenthesisClose()) == null)
                {
                    index = start;
                    return null;
                }

                // No node is created for the parentheses; the flag on the inner tree records them
                // instead.
                temp.Enclosed = true;
                return temp;
            }

            index = start;
            return null;
        }

        /// <summary>
        /// Produces an Exclamation node with the sheet name and the reference as its two children,
        /// e.g. a sheet name, '!', then "a1:b2" gives Exclamation(sheet, Colon(a1,b2)).
        /// </summary>
        ParseNode ParseSheetReference()
        {
            int start = index;
            ParseNode sheet = null;
            if ((sheet = SheetName()) == null)
            {
                index = start;
                return null;
            }

            ParseNode op = null;
            if ((op = ExclamationSign()) == null)
            {
                index = start;
                return null;
            }

            ParseNode reference = null;
            // The range is tried first; when it fails it resets the cursor, so the single cell is
            // tried from the same token.
            if ((reference = ParseRange()) == null)
            {
                reference = CellReference();
            }

            if (reference == null)
            {
                index = start;
                return null;
            }

            op.Children.Add(sheet);
            op.Children.Add(reference);
            return op;
        }

        /// <summary>
        /// A range is exactly two cell references joined by ':'; the Colon node holds both as
        /// children.
        /// </summary>
        ParseNode ParseRange()
        {
            int start = index;
            ParseNode id = null;
            if ((id = CellReference()) == null)
            {
                index = start;
                return null;
            }

            ParseNode op = null;
            if ((op = ColonOperator()) == null)
            {
                index = start;
                return null;
            }

            ParseNode id2 = null;
            if ((id2 = CellReference()) == null)
            {
                index = start;
                return null;
            }

            op.Children.Add(id);
            op.Children.Add(id2);
            return op;
        }

        /// <summary>
        /// "f()" yields an empty list. Otherwise commas and semicolons both separate arguments, ')'
        /// ends the list, and empty slots are allowed: "f(1,,2)" gives [1, null, 2] and "f(1,)"
        /// gives [1, null].
        /// </summary>
        List<ParseNode> ParseFuncArguments()
        {
            if (TokenType == TokenKind.ParenthesisClose)
                return new List<ParseNode>();   // No arguments.

            var seperators = new[]
            {
                TokenKind.ParenthesisClose
            };

            var allSeperators = new[]
            {
                TokenKind.Comma,
                TokenKind.Semicolon
            };

            return ParseArgumentList(seperators, allSeperators, true);
        }

        List<List<ParseNode>> ParseAryRows()
        {
            // "{}" is a valid empty array with no rows.
            if (CurlyClose() != null)
                return new List<List<ParseNode>>();   // No rows.

            return ParseRows();
        }

        /// <summary>
        /// Rows are separated by '|' and entries inside a row by ';'. Empty entries are not
        /// allowed, and a row must have at least one entry: "{1|}" fails because the second row is
        /// empty. The closing '}' is consumed here.
        /// </summary>
        List<List<ParseNode>> ParseRows()
        {
            int start = index;
            List<List<ParseNode>> rows = new List<List<ParseNode>>();

            List<ParseNode> row = null;
            while (true)
            {
                var seperators = new[]
                {
                    TokenKind.Pipe,
                    TokenKind.CurlyClose
                };
                row = ParseArgumentList(seperators, new[]
                {
                    TokenKind.Semicolon
                }, false);

                if (row == null)
                {
                    index = start;
                    return null;
                }

                // Validate the new row.
                if (row.Count == 0)
                {
                    index = start;
                    return null;
                }

                // Add the new row.
                rows.Add(row);

                // Done?
                if (CurlyClose() != null)
                    break;

                // Expect a row separator.
                if (PipeOperator() == null)
                {
                    index = start;
                    return null;
                }
            }

            return rows;
        }

        /// <summary>
        /// seperators holds the kinds that end the list, which are left unconsumed; allSeperators
        /// holds the kinds between entries. With acceptEmpty, a missing entry is recorded as null
        /// instead of failing the whole list.
        /// </summary>
        List<ParseNode> ParseArgumentList(TokenKind[] seperators, TokenKind[] allSeperators, bool acceptEmpty)
        {
            int start = index;
            var result = new List<ParseNode>();

            // A list that begins at a terminator is empty, not a list with one null entry.
            if (Array.IndexOf(seperators, TokenType) != -1)
            {
                // This means that the list is empty.
                return result;
            }

            // Parse the first argument.
            ParseNode current = ParseExpr();
            // With acceptEmpty true, a first entry that fails to parse is kept as null, e.g.
            // "f(,1)" gives [null, 1].
            if (!acceptEmpty && current == null)
            {
                index = start;
                return null;
            }

            result.Add(current);

            // Parse all subsequent arguments.
            while (Array.IndexOf(allSeperators, TokenType) != -1)
            {
                // The separator token is stepped over without creating a node, so the tree does
                // not show whether a comma or a semicolon was used.
                index++;

                // Parse the next argument.
                current = ParseExpr();
                if (current == null)
                {
                    // An empty slot is accepted only when the next token is a terminator or
                    // another separator; anything else, e.g. a stray ')' inside an array row,
                    // fails the whole list.
                    if (Array.IndexOf(seperators, TokenType) != -1 || Array.IndexOf(allSeperators, TokenType) != -1)
                    {
                        if (acceptEmpty)
                        {
                            result.Add(null);
                        }
                        else
                        {
                            index = start;
                            return null;
                        }
                    }
                    else
                    {
                        index = start;
                        return null;
                    }
                }
                else
                {
                    result.Add(current);
                }
            }

            return result;
        }

        /// <summary>
        /// Take a token if it's of the expected specific type.
        /// </summary>
        /// <param name="type">
        /// Expected type of token.
        /// </param>
        /// <returns>
        /// The next token if it's of the expected type; <c>null</c> otherwise.
        /// </returns>
        ParseNode TokenNoWS(TokenKind type)
        {
            // The grammar keeps whitespace and newline tokens out of the indexed list, so the
            // current token can be compared directly.
            if (TokenType == type)
            {
                ParseNode temp = new ParseNode(Token);
                index++;
                return temp;
            }

            return null;
        }

        ParseNode ParenthesisOpen()
        {
            return TokenNoWS(TokenKind.ParenthesisOpen);
        }

        ParseNode ParenthesisClose()
        {
            return TokenNoWS(TokenKind.ParenthesisClose);
        }

        ParseNode CurlyOpen()
        {
            return TokenNoWS(TokenKind.CurlyOpen);
        }

        ParseNode CurlyClose()
        {
            return TokenNoWS(TokenKind.CurlyClose);
        }

        ParseNode AndOperator()
        {
            return TokenNoWS(TokenKind.Ampersand);
        }

        ParseNode PlusOperator()
        {
            return TokenNoWS(TokenKind.Plus);
        }

        ParseNode MinusOperator()
        {
            return TokenNoWS(TokenKind.Minus);
        }

        ParseNode MultiplicationOperator()
        {
            return TokenNoWS(TokenKind.Multiplication);
        }

        ParseNode DivisionOperator()
        {
            return TokenNoWS(TokenKind.Division);
        }

        ParseNode ModOperator()
        {
            return TokenNoWS(TokenKind.Mod);
        }

        ParseNode PowerOperator()
        {
            return TokenNoWS(TokenKind.Hat);
        }

        ParseNode LessOperator()
        {
            return TokenNoWS(TokenKind.Less);
        }

        ParseNode MoreOperator()
        {
            return TokenNoWS(TokenKind.More);
        }

        ParseNode EqualOperator()
        {
            return TokenNoWS(TokenKind.Equal);
        }

        ParseNode NotEqualOperator()
        {
            return TokenNoWS(TokenKind.NotEqual);
        }

        ParseNode MoreEqualOperator()
        {
            return TokenNoWS(TokenKind.MoreEqual);
        }

        ParseNode LessEqualOperator()
        {
            return TokenNoWS(TokenKind.LessEqual);
        }

        /// <summary>
        /// Recognize the ":" operator in the language.
        /// </summary>
        /// <returns>
        /// A node that represents the matched token sequence; <c>null</c> otherwise.
        /// </returns>
        ParseNode ColonOperator()
        {
            return TokenNoWS(TokenKind.Colon);
        }

        ParseNode PipeOperator()
        {
            return TokenNoWS(TokenKind.Pipe);
        }

        ParseNode ExclamationSign()
        {
            return TokenNoWS(TokenKind.Exclamation);
        }

        /// <summary>
        /// Recognize a sheet name in the language.
        /// </summary>
        /// <returns>
        /// A node that represents the matched token sequence; <c>null</c> otherwise.
        /// </returns>
        ParseNode SheetName()
        {
            return TokenNoWS(TokenKind.SheetName);
        }

        ParseNode Long()
        {
            return TokenNoWS(TokenKind.Long);
        }

        ParseNode Double()
        {
            return TokenNoWS(TokenKind.Double);
        }

        ParseNode Id()
        {
            return TokenNoWS(TokenKind.Id);
        }

        ParseNode String()
        {
            return TokenNoWS(TokenKind.String);
        }

        ParseNode Boolean()
        {
            return TokenNoWS(TokenKind.Boolean);
        }

        /// <summary>
        /// Recognize a cell reference in the language.
        /// </summary>
        /// <returns>
        /// A node that represents the matched token sequence; <c>null</c> otherwise.
        /// </returns>
        ParseNode CellReference()
        {
            return TokenNoWS(TokenKind.CellReference);
        }

        ParseNode Function()
        {
            return TokenNoWS(TokenKind.Function);
        }

        /// <summary>
        /// Indicates whether all tokens of the expression have been consumed.
        /// </summary>
        public bool Done
        {
            get
            {
                // True only when the grammar has nothing left to scan and the cursor sits past the
                // last significant token, i.e. the parse consumed all input.
                if (tokens.Done)
                {
                    return this.Token == null;
                }

                return false;
            }
        }

        ExpressionToken Token
        {
            get
            {
                // Reading this can make the grammar tokenize further, and it throws
                // ExpressionException on bad input; past the end it is null.
                return this.tokens[index];
            }
        }

        /// <summary>
        /// Type of the current token being analyzed.
        /// </summary>
        TokenKind TokenType
        {
            get
            {
                var x = this.Token;
                if (x == null)
                {
                    // Past the last token a cast of -1 is returned instead of dereferencing null,
                    // so callers can compare kinds without checking for end of input.
                    return (TokenKind)(-1);
                }
                return x.Type;
            }
        }
    }
}
