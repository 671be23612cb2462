/*
 * Builds a tree of TokenNode objects from a flat token list by recursive descent. Document is the
 * entry point: it reads the tokens as a run of Text tokens and square-bracketed blocks, and each
 * block holds one or more separated expressions, each optionally formatted and each possibly an
 * assignment. Expression parsing goes through one method per precedence level, from conditional-or
 * down to unary, and each level calls the next tighter one for its operands. Every Parse method
 * shares the position cursor: it saves the cursor on entry and restores it before returning null,
 * so a caller can try another alternative on the same tokens. Reading past the last token throws,
 * and Document turns that into a null result.
 */
using System;
using System.Collections.Generic;

namespace App.VisualBasic
{
    /// <summary>
    /// Holds one token list and one cursor, so an instance parses one list at a time; Document can
    /// be called again because it resets the cursor.
    /// </summary>
    internal class ExpressionParser
    {
        /// <summary>
        /// Kept by reference from the constructor; the parser indexes it but never adds or removes
        /// entries.
        /// </summary>
        private List<Token> tokens;
        /// <summary>
        /// Index of the next unconsumed token. Only Match moves it forward, by one per matched
        /// token; Parse methods move it back to a saved value when they fail.
        /// </summary>
        private int position;
        private Token CurrentToken
        {
            get
            {
                // The List indexer throws ArgumentOutOfRangeException when position equals
                // tokens.Count, which is how running off the end shows up; Document catches it.
                return tokens[position];
            }
        }
        
        public ExpressionParser(List<Token> tokens)
        {
            this.tokens = tokens;
        }
        
        public TokenNode Document()
        {
            // Resetting the cursor here lets the same parser run over its list again.
            position = 0;
            try
            {
                // A failed parse also yields null, from ParseDocument itself, so callers can't
                // tell a syntax error from running out of tokens.
                return ParseDocument();
            }
            catch (ArgumentOutOfRangeException)
            {
                return null;
            }
        }
        
        /// <summary>
        /// The root is a TokenNode with no token whose children are, in order, the inner node of
        /// each [ ] block and each Text token. Example: Text, Osb, Identifier x, Csb gives a root
        /// with the two children Text and x.
        /// </summary>
        private TokenNode ParseDocument()
        {
            int savedPosition = position;
            TokenNode document = new TokenNode();
            TokenNode child = null;
            // Checking the count here keeps the top-level loop from peeking past the end; the
            // methods below do peek and may throw.
            while (position < tokens.Count)
            {
                // Blocks are tried before text; a token that starts neither fails the whole
                // document, not just that item.
                if ((child = ParseBlock()) != null)
                {
                    document.Children.Add(child);
                }
                else if ((child = MatchText()) != null)
                {
                    document.Children.Add(child);
                }
                else
                {
                    // savedPosition is the start of the document, so one bad item discards
                    // everything parsed so far.
                    position = savedPosition;
                    return null;
                }
            }
            return document;       
        }
        
        /// <summary>
        /// The brackets are consumed but not kept: the result is the node of the expression
        /// sequence between them, and the closing Csb must follow it directly.
        /// </summary>
        private TokenNode ParseBlock()
        {
            int savedPosition = position;
            if (MatchOpenSquareBracket() == null)
            {
                position = savedPosition;
                return null;
            }       
            
            TokenNode node = null;
            if ((node = ParseExpressionSequence()) == null)     
            {
                position = savedPosition;
                return null;
            }   

            if (MatchCloseSquareBracket() == null)
            {
                position = savedPosition;
                return null;
            }
            
            return node;
        }
        
        /// <summary>
        /// Right-recursive, so three separated expressions a, b, c nest as OpExpressionSeparator(a,
        /// OpExpressionSeparator(b, c)).
        /// </summary>
        private TokenNode ParseExpressionSequence()
        {
            int savedPosition = position;       
            
            TokenNode node = null;
            if ((node = ParseFormattedExpression()) == null)     
            {
                position = savedPosition;
                return null;
            }   
            
            // CurrentToken indexes the list directly, so every such peek assumes a token remains
            // after the expression; reading past the end throws, and Document returns null for it.
            if (CurrentToken.Type == TokenType.OpExpressionSeparator)
            {
                // Built while CurrentToken still points at the separator, since the Match call
                // below advances past it.
                TokenNode separator = new TokenNode(CurrentToken);
                if (MatchExpressionSeparator() == null)   
                {
                    position = savedPosition;
                    return null;
                }
                
                // If nothing parses after the separator, the first expression is returned on its
                // own without a separator node.
                TokenNode next = ParseExpressionSequence();
                if (next != null)
                {
                    separator.Children.Add(node);
                    separator.Children.Add(next);
                    node = separator;
                }
            }
            return node;
        }

        /// <summary>
        /// Returns either the assignment-level node unchanged or an OpFormat node whose children
        /// are the expression, then the Format or Discard token, then, only after a Format, an
        /// optional Culture token.
        /// </summary>
        private TokenNode ParseFormattedExpression()
        {
            int savedPosition = position;       
            
            TokenNode node = null;
            if ((node = ParseAssignment()) == null)     
            {
                position = savedPosition;
                return null;
            }   
            
            if (CurrentToken.Type == TokenType.OpFormat)
            {
                TokenNode formatNode = new TokenNode(CurrentToken);
                if (MatchFormatOperator() == null)   
                {
                    position = savedPosition;
                    return null;
                }
                
                bool discarded = false;
                TokenNode format = null;
                // A Discard token can stand where a Format is expected, and choosing it rules out
                // the culture part below.
                if ((format = MatchFormat()) == null)
                {
                    discarded = true;
                    if ((format = MatchDiscard()) == null)
                    {
                        position = savedPosition;
                        return null;
                    }
                }
                formatNode.Children.Add(node);
                formatNode.Children.Add(format);
                
                if (!discarded)
                {
                    // The culture operator is optional, but once it is matched a Culture token
                    // must follow or the whole formatted expression fails.
                    if (MatchCultureOperator() != null)
                    {
                        TokenNode culture = null;
                        if ((culture = MatchCulture()) == null)
                        {
                            position = savedPosition;
                            return null;
                        }
                        
                        formatNode.Children.Add(culture);
                    }
                }
                
                node = formatNode;
            }
            return node;
        }

        /// <summary>
        /// Returns an empty list when no first argument parses, but null, with the cursor restored,
        /// when a comma is not followed by an argument. Each argument is parsed at assignment
        /// level, so x, y OpAssign 1 gives two entries, the second an OpAssign node.
        /// </summary>
        private List<TokenNode> ParseArgumentList()
        {
            int savedPosition = position;
            List<TokenNode> arguments = new List<TokenNode>();
            
            TokenNode argument = null;
            if ((argument = ParseAssignment()) == null)
            {
                return arguments;
            }

            arguments.Add(argument);
            
            while (CurrentToken.Type == TokenType.Comma)
            {
                if (MatchComma() == null)    
                {
                    position = savedPosition;
                    return null;
                }   
                
                if ((argument = ParseAssignment()) == null)
                {
                    position = savedPosition;
                    return null;
                }   
                    
                arguments.Add(argument);      
            }

            return arguments;
        }   
        
        /// <summary>
        /// The left side is tried as a reference, a member access or a bare identifier only to see
        /// whether OpAssign follows. When it does, the result is OpAssign(left, right) with right
        /// parsed at conditional-or level, so a second OpAssign after the right side is left for
        /// the caller and does not chain.
        /// </summary>
        private TokenNode ParseAssignment()
        {
            int savedPosition = position;
            TokenNode node = null;
            if ((node = ParseReference()) != null || 
                (node = ParseMemberAccess()) != null || 
                (node = MatchIdentifier()) != null)
            {
                if (CurrentToken.Type == TokenType.OpAssign)
                {
                    TokenNode operatorNode = new TokenNode(CurrentToken);       
                    
                    if (MatchAssign() == null) 
                    {
                        position = savedPosition;
                        return null;
                    }
                        
                    TokenNode right = null;
                    if ((right = ParseConditionalOr()) == null) 
                    {
                        position = savedPosition;
                        return null;
                    }
                    
                    operatorNode.Children.Add(node);
                    operatorNode.Children.Add(right);  
                    node = operatorNode;
                }
                else
                {
                    // Not an assignment: the left side found above is thrown away and the same
                    // tokens are parsed again from their start as a full expression, since a
                    // reference or identifier may just be the first operand of a larger one.
                    position = savedPosition;   
                    if ((node = ParseConditionalOr()) == null)
                    {
                        position = savedPosition;
                        return null;
                    }
                }
            
                return node;       
            }
            
            // Nothing assignable starts here, for example a number or an opening bracket, so the
            // tokens are parsed as an expression directly.
            if ((node = ParseConditionalOr()) == null)
            {
                position = savedPosition;
                return null;
            }
            
            return node;            
        }   
        
        /// <summary>
        /// Each binary level below follows one pattern: parse an operand at the next tighter level,
        /// then, while the current token is this level's operator, make the tree so far the left
        /// child and the next operand the right. Operators therefore group from the left: a
        /// OpConditionalOr b OpConditionalOr c gives OpConditionalOr(OpConditionalOr(a, b), c).
        /// </summary>
        private TokenNode ParseConditionalOr()
        {
            int savedPosition = position;

            TokenNode left = null;       
            if ((left = ParseConditionalAnd()) == null) 
            {
                position = savedPosition;
                return null;
            }
      
            while (CurrentToken.Type == TokenType.OpConditionalOr)
            {
                // The operator node takes the token before Match moves past it.
                TokenNode co = new TokenNode(CurrentToken);
                if (MatchConditionalOr() == null) 
                {
                    // A failure anywhere in the loop rewinds to before the first operand, so a
                    // trailing operator with no operand fails this whole level, not just the loop.
                    position = savedPosition;
                    return null;
                }
                    
                TokenNode right = null;
                if ((right = ParseConditionalAnd()) == null) 
                {
                    position = savedPosition;
                    return null;
                }
                
                co.Children.Add(left);
                co.Children.Add(right);  
                left = co;
            }

            return left;
        }       

        /// <summary>
        /// Binds tighter than conditional-or: a OpConditionalOr b OpConditionalAnd c gives
        /// OpConditionalOr(a, OpConditionalAnd(b, c)).
        /// </summary>
        private TokenNode ParseConditionalAnd()
        {
            int savedPosition = position;

            TokenNode left = null;       
            if ((left = ParseOr()) == null) 
            {
                position = savedPosition;
                return null;
            }
      
            while (CurrentToken.Type == TokenType.OpConditionalAnd)
            {
                TokenNode co = new TokenNode(CurrentToken);
                    
                if (MatchConditionalAnd() == null) 
                {
                    position = savedPosition;
                    return null;
                }
                    
                TokenNode right = null;
                if ((right = ParseOr()) == null) 
                {
                    position = savedPosition;
                    return null;
                }
                
                co.Children.Add(left);
                co.Children.Add(right);  
                left = co;
            }

            return left;
        }   
    
        /// <summary>
        /// OpOr sits between conditional-and and OpXor in precedence, so OpXor operands are grouped
        /// before OpOr joins them.
        /// </summary>
        private TokenNode ParseOr()
        {
            int savedPosition = position;

            TokenNode left = null;       
            if ((left = ParseXor()) == null) 
            {
                position = savedPosition;
                return null;
            }
      
            while (CurrentToken.Type == TokenType.OpOr)
            {
                TokenNode co = new TokenNode(CurrentToken);
                    
                if (MatchOr() == null) 
                {
                    position = savedPosition;
                    return null;
                }
                    
                TokenNode right = null;
                if ((right = ParseXor()) == null) 
                {
                    position = savedPosition;
                    return null;
                }
                
                co.Children.Add(left);
                co.Children.Add(right);  
                left = co;
            }

            return left;
        }   
    
        /// <summary>
        /// OpXor binds looser than OpAnd: a OpXor b OpAnd c gives OpXor(a, OpAnd(b, c)).
        /// </summary>
        private TokenNode ParseXor()
        {
            int savedPosition = position;

            TokenNode left = null;       
            if ((left = ParseAnd()) == null) 
            {
                position = savedPosition;
                return null;
            }
      
            while (CurrentToken.Type == TokenType.OpXor)
            {
                TokenNode co = new TokenNode(CurrentToken);
                    
                if (MatchXor() == null) 
                {
                    position = savedPosition;
                    return null;
                }
                    
                TokenNode right = null;
                if ((right = ParseAnd()) == null) 
                {
                    position = savedPosition;
                    return null;
                }
                
                co.Children.Add(left);
                co.Children.Add(right);  
                left = co;
            }

            return left;
        }   
        
        /// <summary>
        /// OpAnd binds tighter than OpXor and OpOr but looser than the comparisons, so an equality
        /// test on either side of OpAnd is grouped first.
        /// </summary>
        private TokenNode ParseAnd()
        {
            int savedPosition = position;
            
            TokenNode left = null;       
            if ((left = ParseEquality()) == null) 
            {
                position = savedPosition;
                return null;
            }
      
            while (CurrentToken.Type == TokenType.OpAnd)
            {
                TokenNode co = new TokenNode(CurrentToken);
                    
                if (MatchAnd() == null) 
                {
                    position = savedPosition;
                    return null;
                }
                    
                TokenNode right = null;
                if ((right = ParseEquality()) == null) 
                {
                    position = savedPosition;
                    return null;
                }
                
                co.Children.Add(left);
                co.Children.Add(right);  
                left = co;
            }

            return left;
        }
        
        /// <summary>
        /// OpEqual and OpNotEqual share one level and group from the left: a OpEqual b OpNotEqual c
        /// gives OpNotEqual(OpEqual(a, b), c).
        /// </summary>
        private TokenNode ParseEquality()
        {
            int savedPosition = position;
            
            TokenNode left = null;       
            if ((left = ParseRelational()) == null) 
            {
                position = savedPosition;
                return null;
            }
        
            while (CurrentToken.Type == TokenType.OpEqual || 
                   CurrentToken.Type == TokenType.OpNotEqual)
            {
                TokenNode co = new TokenNode(CurrentToken);
                
                // The loop condition has already seen one of the two types, so one of these
                // matches consumes it; co already holds whichever token it was.
                if (MatchEqual() == null)
                {
                    if (MatchNotEqual() == null)
                    {
                        position = savedPosition;
                        return null;
                    }
                }
                    
                TokenNode right = null;
                if ((right = ParseRelational()) == null) 
                {
                    position = savedPosition;
                    return null;
                }
                
                co.Children.Add(left);
                co.Children.Add(right);  
                left = co;
            }

            return left;
        }   
            
        /// <summary>
        /// The four ordering comparisons share one level, so a OpLess b OpLess c gives
        /// OpLess(OpLess(a, b), c).
        /// </summary>
        private TokenNode ParseRelational()
        {
            int savedPosition = position;
            
            TokenNode left = null;       
            if ((left = ParseAdditive()) == null) 
            {
                position = savedPosition;
                return null;
            }
      
            while (CurrentToken.Type == TokenType.OpLess || 
                   CurrentToken.Type == TokenType.OpLessOrEqual || 
                   CurrentToken.Type == TokenType.OpGreater || 
                   CurrentToken.Type == TokenType.OpGreaterOrEqual)
            {
                TokenNode co = new TokenNode(CurrentToken);
                    
                // Tried one after another; the loop condition guarantees one of the four consumes
                // the operator that co already holds.
                if (MatchLess() == null)
                {
                    if (MatchLessOrEqual() == null)
                    {
                        if (MatchGreater() == null)
                        {
                            if (MatchGreaterOrEqual() == null)
                            {
                                position = savedPosition;
                                return null;
                            }
                        }
                    }
                }
                    
                TokenNode right = null;
                if ((right = ParseAdditive()) == null) 
                {
                    position = savedPosition;
                    return null;
                }
                
                co.Children.Add(left);
                co.Children.Add(right);  
                left = co;
            }

            return left;
        }
        
        /// <summary>
        /// Example: 1 OpSubtract 2 OpAdd 3 gives OpAdd(OpSubtract(1, 2), 3).
        /// </summary>
        private TokenNode ParseAdditive()    // "additive"
        {
            int savedPosition = position;
            
            TokenNode left = null;       
            if ((left = ParseMultiplicative()) == null) 
            {
                position = savedPosition;
                return null;
            }
      
            while (CurrentToken.Type == TokenType.OpAdd || 
                   CurrentToken.Type == TokenType.OpSubtract)
            {
                TokenNode co = new TokenNode(CurrentToken);
                    
                if (MatchAdd() == null)
                {
                    if (MatchSubtract() == null)
                    {
                        position = savedPosition;
                        return null;
                    }
                }
                    
                TokenNode right = null;
                if ((right = ParseMultiplicative()) == null) 
                {
                    position = savedPosition;
                    return null;
                }
                
                co.Children.Add(left);
                co.Children.Add(right);  
                left = co;
            }

            return left;
        }       
            
        /// <summary>
        /// Operands come from ParseUnary, so prefix minus and OpNot bind tighter than any operator
        /// here.
        /// </summary>
        private TokenNode ParseMultiplicative()    // "multiplicative"
        {
            int savedPosition = position;
            
            TokenNode left = null;       
            if ((left = ParseUnary()) == null) 
            {
                position = savedPosition;
                return null;
            }
      
            // OpPower is handled at this level alongside multiply, divide and mod.
            while (CurrentToken.Type == TokenType.OpMultiply || 
                   CurrentToken.Type == TokenType.OpDivide || 
                   CurrentToken.Type == TokenType.OpMod || 
                   CurrentToken.Type == TokenType.OpPower)
            {
                // Sharing one level means these group from the left together: 2 OpMultiply 3
                // OpPower 2 gives OpPower(OpMultiply(2, 3), 2).
                TokenNode co = new TokenNode(CurrentToken);
                
                if (MatchMultiply() == null)
                {
                    if (MatchDivide() == null)
                    {
                        if (MatchMod() == null)
                        {
                            // OpPower has no named helper and is matched through Match directly.
                            if (Match(TokenType.OpPower) == null)
                            {
                                position = savedPosition;
                                return null;
                            }
                        }
                    }
                }
                    
                TokenNode right = null;
                if ((right = ParseUnary()) == null) 
                {
                    position = savedPosition;
                    return null;
                }
                
                co.Children.Add(left);
                co.Children.Add(right);  
                left = co;
            }

            return left;
        }
        
        /// <summary>
        /// Needs at least one OpDot after the first identifier, otherwise it rewinds and fails so
        /// callers can try a bare identifier. The whole chain becomes one OpDot node with the
        /// identifiers as flat children: a.b.c gives OpDot(a, b, c), not nested dots.
        /// </summary>
        private TokenNode ParseMemberAccess()
        {
            int savedPosition = position;

            TokenNode left = null;
            if ((left = MatchIdentifier()) == null)
            {
                position = savedPosition;
                return null;
            }

            if (CurrentToken.Type != TokenType.OpDot)
            {
                position = savedPosition;
                return null;
            }

            // The node takes the first dot token; later dots are consumed but only their
            // identifiers are kept.
            TokenNode operatorNode = new TokenNode(CurrentToken);
            operatorNode.Children.Add(left);

            while (CurrentToken.Type == TokenType.OpDot)
            {
                if (MatchDot() == null) 
                {
                    position = savedPosition;
                    return null;
                }
                
                TokenNode right = null;
                if ((right = MatchIdentifier()) == null) 
                {
                    position = savedPosition;
                    return null;
                }
                
                operatorNode.Children.Add(right);
            }

            return operatorNode;
        }   
        
        /// <summary>
        /// Parses a left side, an OpReference token and a target, where each side is a
        /// member-access chain or a bare identifier, and returns an OpDot node whose first child is
        /// the OpReference node.
        /// </summary>
        private TokenNode ParseReference()
        {
            int savedPosition = position;

            TokenNode node = null;
            // The longer member-access form is tried first; matching the identifier first would
            // stop before the first dot and the OpReference check would then fail.
            if ((node = ParseMemberAccess()) == null) 
            {
                if ((node = MatchIdentifier()) == null)
                {
                    position = savedPosition;
                    return null;
                }
            }

            // Without OpReference these tokens are not a reference, so everything is undone and
            // ParseMemberAccess or MatchIdentifier can take them instead.
            if (CurrentToken.Type != TokenType.OpReference)
            {
                position = savedPosition;
                return null;
            }

            TokenNode operatorNode = new TokenNode(CurrentToken);

            // A left side with children, that is a member-access chain, contributes its
            // identifiers directly, so x.y OpReference gives OpReference(x, y) rather than a
            // nested dot; otherwise the node itself becomes the single child.
            if (node.Children.Count > 0)
            {
                operatorNode.Children.AddRange(node.Children);
            }
            else
            {
                operatorNode.Children.Add(node);
            }

            if (MatchReference() == null) 
            {
                position = savedPosition;
                return null;
            }
                
            TokenNode target = null;
            if ((target = ParseMemberAccess()) == null) 
            {
                if ((target = MatchIdentifier()) == null) 
                {
                    position = savedPosition;
                    return null;
                }
            }

            // When the target is a chain, the reference node is put in front of its identifiers:
            // x.y OpReference z.w gives OpDot(OpReference(x, y), z, w).
            if (target.Children.Count > 0)
            {
                target.Children.Insert(0, operatorNode);
                node = target;
            }
            else
            {
				// A target without children gets a new OpDot node so both branches have the same
				// shape: a OpReference b gives OpDot(OpReference(a), b).
				node = new TokenNode(new Token((Messages.c2b662e40c8e87fdcf0f61e1cf73977ce((175 + 214))), TokenType.OpDot));
                node.Children.Add(operatorNode);
                node.Children.Add(target);
            }

            return node;
        }       
        
        /// <summary>
        /// Tries the operand forms in a fixed order and returns the first that matches: numbers,
        /// null, string, color, reference, member access, identifier or function call, then prefix
        /// OpNot, prefix minus and a bracketed expression. Order matters where forms share a start:
        /// reference comes before member access and both before a bare identifier, because each
        /// later form matches the beginning of the earlier ones.
        /// </summary>
        private TokenNode ParseUnary()
        {
            int savedPosition = position;

            TokenNode node = null;
            
            if ((node = MatchFloatNumber()) != null)
            {
                // An identifier right after a number is attached as the number's child, so
                // FloatNumber followed by Identifier gives FloatNumber(Identifier).
                if (CurrentToken.Type == TokenType.Identifier)
                {
                    node.Children.Add(MatchIdentifier());
                }
                return node;
            }
            if ((node = MatchIntNumber()) != null)
            {
                if (CurrentToken.Type == TokenType.Identifier)
                {
                    node.Children.Add(MatchIdentifier());
                }
                return node;
            }
            if ((node = MatchNull()) != null)
            {
                return node;
            }
            if ((node = MatchString()) != null)
            {
                return node;
            }
            if ((node = MatchColor()) != null)
            {
                return node;
            }
            if ((node = ParseReference()) != null)
            {
                return node;
            }
            if ((node = ParseMemberAccess()) != null)
            {
                return node;
            }
            // A bare identifier becomes a function call only when an opening bracket follows it.
            if ((node = MatchIdentifier()) != null)
            {
                if (CurrentToken.Type == TokenType.Ob)
                {
                    if (MatchOpenBracket() == null)
                    {
                        position = savedPosition;
                        return null;
                    }
                        
                    List<TokenNode> arguments = new List<TokenNode>();;
                    // ParseArguments returns an empty list when the closing bracket comes first,
                    // so a call without arguments is a node with no children.
                    if ((arguments = ParseArguments()) == null)
                    {
                        position = savedPosition;
                        return null;
                    }
                    
                    // Arguments become the call node's children in source order.
                    foreach (TokenNode ch in arguments)
                    {
                        node.Children.Add(ch);  
                    }
                        
                    if (MatchCloseBracket() == null)
                    {
                        position = savedPosition;
                        return null;
                    }
  
                    // Retyping the node's token is what marks a call in the tree; the children
                    // alone can't, since a call with no arguments has none.
                    node.Token.Type = TokenType.FunctionCall;
                    
                    return node;
                }
            
                return node;
            }
            
            // Prefix OpNot takes a whole unary operand, so repeated prefixes nest: two OpNot
            // tokens before a give OpNot(OpNot(a)).
            if (CurrentToken.Type == TokenType.OpNot)
            {
                if ((node = MatchNot()) == null)
                {
                    position = savedPosition;
                    return null;
                }
                
                TokenNode operand = null;
                if ((operand = ParseUnary()) == null)
                {
                    position = savedPosition;
                    return null;
                }

                node.Children.Add(operand);
                return node;
            }       

            // Unary minus is an OpSubtract node with one child, whereas the binary form built in
            // ParseAdditive has two.
            if (CurrentToken.Type == TokenType.OpSubtract)
            {
                if ((node = MatchSubtract()) == null)
                {
                    position = savedPosition;
                    return null;
                }
                
                TokenNode operand = null;
                if ((operand = ParseUnary()) == null)
                {
                    position = savedPosition;
                    return null;
                }

                node.Children.Add(operand);
                return node;
            }           
            
            // Inside round brackets the grammar restarts at conditional-or, not assignment, so an
            // OpAssign inside brackets does not parse; the brackets leave no node of their own.
            if (CurrentToken.Type == TokenType.Ob)
            {
                if (MatchOpenBracket() == null)
                {
                    position = savedPosition;
                    return null;
                }
                
                if ((node = ParseConditionalOr()) == null)
                {
                    position = savedPosition;
                    return null;
                }
                
                if (MatchCloseBracket() == null)
                {
                    position = savedPosition;
                    return null;
                }
                
                return node;   
            }
            
            // Nothing here starts an operand, for example a closing bracket or a binary operator,
            // so the caller gets null.
            position = savedPosition;
            return null;
        }   
        
        /// <summary>
        /// A closing bracket straight after the opening one means no arguments; it is left in place
        /// for the caller to consume.
        /// </summary>
        private List<TokenNode> ParseArguments()
        {
            int savedPosition = position;

            if (CurrentToken.Type == TokenType.Cb)
            {
                return new List<TokenNode>();
            }   
                
            List<TokenNode> result = null;
            if ((result = ParseArgumentList()) == null)
            {
                position = savedPosition;
                return null;
            }
                
            return result;
        }
        
        /// <summary>
        /// The only place that consumes tokens: on a type match it wraps the current token in a new
        /// node and advances by one; otherwise it returns null and leaves position unchanged. At
        /// the end of the list the type check itself throws.
        /// </summary>
        private TokenNode Match(TokenType type)
        {
            if (CurrentToken.Type == type)
            {
                TokenNode node = new TokenNode(CurrentToken);
                position++;
                return node;
            }
            return null;
        }

        /// <summary>
        /// Each helper from here on names one token type for Match and adds no logic of its own.
        /// </summary>
        private TokenNode MatchText()
        {
            return Match(TokenType.Text);
        }

        private TokenNode MatchOpenSquareBracket()
        {
            return Match(TokenType.Osb);
        }
        
        private TokenNode MatchCloseSquareBracket()
        {
            return Match(TokenType.Csb);
        }
        
        private TokenNode MatchComma()
        {
            return Match(TokenType.Comma);
        }
        
        private TokenNode MatchOpenBracket()
        {
            return Match(TokenType.Ob);
        }
        
        private TokenNode MatchCloseBracket()
        {
            return Match(TokenType.Cb);
        }

        private TokenNode MatchAdd()
        {
            return Match(TokenType.OpAdd);
        }
        
        private TokenNode MatchSubtract()
        {
            return Match(TokenType.OpSubtract);
        }   
        
        private TokenNode MatchNot()
        {
            return Match(TokenType.OpNot);
        }
        
        private TokenNode MatchMultiply()
        {
            return Match(TokenType.OpMultiply);
        }
        
        private TokenNode MatchDivide()
        {
            return Match(TokenType.OpDivide);
        }
        
        private TokenNode MatchMod()
        {
            return Match(TokenType.OpMod);
        }
        
        private TokenNode MatchLess()
        {
            return Match(TokenType.OpLess);
        }
        
        private TokenNode MatchLessOrEqual()
        {
            return Match(TokenType.OpLessOrEqual);
        }
        
        private TokenNode MatchGreater()
        {
            return Match(TokenType.OpGreater);
        }
        
        private TokenNode MatchGreaterOrEqual()
        {
            return Match(TokenType.OpGreaterOrEqual);
        }
        
        private TokenNode MatchEqual()
        {
            return Match(TokenType.OpEqual);
        }
        
        private TokenNode MatchNotEqual()
        {
            return Match(TokenType.OpNotEqual);
        }
        
        private TokenNode MatchAnd()
        {
            return Match(TokenType.OpAnd);
        }
        
        private TokenNode MatchOr()
        {
            return Match(TokenType.OpOr);
        }
        
        private TokenNode MatchXor()
        {
            return Match(TokenType.OpXor);
        }
        
        private TokenNode MatchConditionalAnd()
        {
            return Match(TokenType.OpConditionalAnd);
        }
        
        private TokenNode MatchConditionalOr()
        {
            return Match(TokenType.OpConditionalOr);
        }
        
        private TokenNode MatchDot()
        {
            return Match(TokenType.OpDot);
        }
        
        private TokenNode MatchReference()
        {
            return Match(TokenType.OpReference);
        }

        private TokenNode MatchAssign()
        {
            return Match(TokenType.OpAssign);
        }
        
        private TokenNode MatchFormatOperator()
        {
            return Match(TokenType.OpFormat);
        }
        
        private TokenNode MatchExpressionSeparator()
        {
            return Match(TokenType.OpExpressionSeparator);
        }
        
        private TokenNode MatchCultureOperator()
        {
            return Match(TokenType.OpCulture);
        }       

        /// <summary>
        /// Format, Discard and Culture arrive as whole tokens; the parser checks only their type,
        /// never their text.
        /// </summary>
        private TokenNode MatchFormat()
        {
            return Match(TokenType.Format);
        }       

        private TokenNode MatchDiscard()
        {
            return Match(TokenType.Discard);
        }       

        private TokenNode MatchCulture()
        {
            return Match(TokenType.Culture);
        }   
        
        private TokenNode MatchIdentifier()
        {
            // A token retyped as FunctionCall by an earlier run still reads as an identifier.
            return Match(TokenType.Identifier) ?? Match(TokenType.FunctionCall);
        }       

        private TokenNode MatchIntNumber()
        {
            return Match(TokenType.IntNumber);
        }       

        private TokenNode MatchString()
        {
            return Match(TokenType.String);
        }       

        private TokenNode MatchNull()
        {
            return Match(TokenType.Null);
        }       

        private TokenNode MatchFloatNumber()
        {
            return Match(TokenType.FloatNumber);
        }       

        private TokenNode MatchColor()
        {
            return Match(TokenType.Color);
        }
    }


}
