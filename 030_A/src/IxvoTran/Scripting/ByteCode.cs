/*
 * Compiles a parse tree into a flat postfix instruction list and runs that list on a value stack
 * against an EvaluationContext. The constructor walks the tree depth-first, emitting each node's
 * children before the node itself, so every operator finds its operands already pushed. Evaluate
 * then reads the list front to back, pushing literals and lazy references (identifiers, member
 * accessors, quantities) and resolving them only when an operator, function call or the final
 * result consumes them. The nested Operations class does the typed arithmetic, comparison and
 * logic: it first widens both operands to a common type from a fixed rank table.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Text;

using IxvoTran;

namespace IxvoTran.Scripting
{
    /// <summary>
    /// Class that represents a script compiled into byte-code. 
    /// </summary>
    public sealed class ByteCode
    {
        /// <summary>
        /// Flat list that interleaves boxed OpCode values with their inline operands (strings,
        /// ints, doubles, RawQuantity objects, argument counts), so "1+2" becomes PushInt, 1,
        /// PushInt, 2, Add: five entries.
        /// </summary>
        private List<object> byteCode;
        /// <summary>
        /// Tokens of the nodes whose children are being emitted, innermost on top; it is used only
        /// while the constructor runs, so that an Identifier can see its direct parent.
        /// </summary>
        private Stack<Token> expressionParents;

        /// <summary>
        /// Creates an empty byte-code object.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public static ByteCode Empty()
        {
            // A null source skips populate, so the list stays empty and Evaluate on it returns
            // null.
            return new ByteCode(null);
        }

        /// <summary>
        /// Builds the instruction list once; the object holds no per-run state afterwards, because
        /// Evaluate keeps its stack in a local variable.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        internal ByteCode(ParseTreeNode source)
        {
            byteCode = new List<object>();
            expressionParents = new Stack<Token>();

            // Without a source tree the list is left empty.
            if (source != null)
                populate(source);
        }

        /// <summary>
        /// Recursive post-order emitter: children first, then this node's own opcode, which yields
        /// reverse Polish order; for "a+b" that is PushIdentifier a, PushIdentifier b, Add.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        private void populate(ParseTreeNode node)
        {
            Token nodeToken = node.Token;

            // Only nodes with children are pushed as parents, and each push is matched by a pop,
            // so after any subtree Peek again gives the caller's parent.
            if (node.Children.Count > 0)
            {
                // A null token can be pushed here, which is why the Identifier case checks
                // parentToken for null.
                expressionParents.Push(nodeToken);

                foreach (ParseTreeNode child in node.Children)
                    populate(child);

                expressionParents.Pop();                
            }

            // Structural nodes without a token emit nothing of their own but still emit their
            // children above.
            if (nodeToken == null) return;
            switch (nodeToken.Type)
            {
                case TokenKind.Name:
                    // A Name emits a plain string, which ResolvePath can treat as a root name for
                    // context.CreateReference.
                    byteCode.Add(OpCode.PushString);
                    byteCode.Add(nodeToken.Text);
                    break;

                case TokenKind.Float:
                    byteCode.Add(OpCode.PushDouble);
                    // Invariant culture fixes '.' as the decimal separator whatever the machine
                    // locale; a parse failure throws here, during construction, not at evaluation.
                    byteCode.Add(double.Parse(
                        nodeToken.Text, NumberStyles.Any, CultureInfo.InvariantCulture));
                    break;

                case TokenKind.Integer:
                    byteCode.Add(OpCode.PushInt);
                    // NumberStyles.Any also accepts group separators, so "1,000" parses to 1000; a
                    // value beyond int range throws OverflowException while compiling.
                    byteCode.Add(int.Parse(
                        nodeToken.Text, NumberStyles.Any, CultureInfo.InvariantCulture));
                    break;

                case TokenKind.String:
                    byteCode.Add(OpCode.PushText);
                    byteCode.Add(nodeToken.Text);
                    break;

                case TokenKind.Null:
                    byteCode.Add(OpCode.PushNull);
                    break;

                case TokenKind.RawQuantity:
                    byteCode.Add(OpCode.PushRaw);
                    // The text is kept raw; it is parsed only at resolve time via
                    // context.ParseObjectValue, so its meaning depends on the context used for
                    // that evaluation.
                    byteCode.Add(CreateRawQuantity(nodeToken.Text));
                    break;

                case TokenKind.Plus:
                    byteCode.Add(OpCode.Add);
                    break;

                case TokenKind.Minus:
                    // The same token serves both forms: with two operands it is subtraction, with
                    // one (as in "-x") it is negation.
                    if (node.Children.Count > 1)
                        byteCode.Add(OpCode.Subtract);
                    else
                        byteCode.Add(OpCode.Negate);
                    break;

                case TokenKind.Star:
                    byteCode.Add(OpCode.Multiply);
                    break;

                case TokenKind.ForwSlash:
                    byteCode.Add(OpCode.Divide);
                    break;

                case TokenKind.Percent:
                    byteCode.Add(OpCode.Modulo);
                    break;

                case TokenKind.Less:
                    byteCode.Add(OpCode.LessThan);
                    break;

                case TokenKind.Greater:
                    byteCode.Add(OpCode.GreaterThan);
                    break;

                case TokenKind.Equal:
                    byteCode.Add(OpCode.Equal);
                    break;

                case TokenKind.NotEquals:
                    byteCode.Add(OpCode.NotEqual);
                    break;

                case TokenKind.LessEqual:
                    byteCode.Add(OpCode.LessOrEqual);
                    break;

                case TokenKind.GreaterEqual:
                    byteCode.Add(OpCode.GreaterOrEqual);
                    break;

                case TokenKind.Exclamation:
                    byteCode.Add(OpCode.Not);
                    break;

                case TokenKind.BitAnd:
                    byteCode.Add(OpCode.BitwiseAnd);
                    break;

                case TokenKind.BitXor:
                    byteCode.Add(OpCode.BitwiseXor);
                    break;

                case TokenKind.Caret:
                    byteCode.Add(OpCode.Power);
                    break;

                case TokenKind.BitOr:
                    byteCode.Add(OpCode.BitwiseOr);
                    break;

                case TokenKind.LogicAnd:
                    byteCode.Add(OpCode.LogicalAnd);
                    break;

                case TokenKind.LogicOr:
                    byteCode.Add(OpCode.LogicalOr);
                    break;

                case TokenKind.Dot:
                    byteCode.Add(OpCode.ResolvePath);
                    // The child count is stored inline so Evaluate knows how many stack entries
                    // form the path; for a.b.c with three children it stores 3.
                    byteCode.Add(node.Children.Count);
                    break;
                case TokenKind.Reference:
                    // Same layout as Dot: the opcode, then the child count read back by the
                    // ResolveReference case.
                    byteCode.Add(OpCode.ResolveReference);
                    byteCode.Add(node.Children.Count);
                    break;

                case TokenKind.Assign:
                    byteCode.Add(OpCode.Assign);
                    break;

                case TokenKind.FormatText:
                    byteCode.Add(OpCode.FormatValue);
                    break;

                case TokenKind.EmptyFormat:
                    byteCode.Add(OpCode.PushEmptyString);
                    break;

                case TokenKind.FormatString:
                    byteCode.Add(OpCode.PushNamedString);
                    // Drops the first and last character of the token text, so a token of length 4
                    // yields its middle 2 characters; the text must be at least 2 characters long,
                    // or Substring throws.
                    byteCode.Add(nodeToken.Text.Substring(1, nodeToken.Text.Length - 2));
                    break;

                case TokenKind.Culture:
                    byteCode.Add(OpCode.ReplaceWithText);
                    // Same trimming as the format string; the trimmed text later replaces the null
                    // placeholder that PushNamedString or PushEmptyString left on the stack.
                    byteCode.Add(nodeToken.Text.Substring(1, nodeToken.Text.Length - 2));
                    break;

                case TokenKind.Identifier:
                    // Peek returns the direct parent because populate pushed it before recursing
                    // into this child.
                    Token parentToken = expressionParents.Peek();

                    // Under Dot or Reference the identifier is a member name, so it is pushed as a
                    // plain string; ResolvePath and ResolveReference cast their popped members to
                    // string, and an Identifier object would fail that cast.
                    if (parentToken != null &&
                        (parentToken.Type == TokenKind.Dot ||
                        parentToken.Type == TokenKind.Reference))
                    {
                        byteCode.Add(OpCode.PushKey);
                    }
                    else
                        if (parentToken != null &&
                        (parentToken.Type == TokenKind.Integer ||
                        parentToken.Type == TokenKind.Float))
                    {
                        // An identifier under a number is taken as its unit; the parent number is
                        // emitted right after it, so "5 m" compiles to PushQuantity, "m", PushInt,
                        // 5 and Evaluate reads both as one quantity.
                        byteCode.Add(OpCode.PushQuantity);
                    }
                    else
                        byteCode.Add(OpCode.PushIdentifier);

                    byteCode.Add(nodeToken.Text);
                    break;

                case TokenKind.Function:
                    // The argument count and the function name follow the opcode, in that order,
                    // and Evaluate reads them back in the same order.
                    byteCode.Add(OpCode.CallFunction);
                    byteCode.Add(node.Children.Count);
                    byteCode.Add(nodeToken.Text);
                    break;

                case TokenKind.Semicolon:
                    // Discard follows the opcodes of both statements, so at run time it sees two
                    // values on the stack.
                    byteCode.Add(OpCode.Discard);
                    break;

                // Bracket and separator tokens only shape the tree; they carry no run-time action.
                case TokenKind.LeftParen:
                case TokenKind.RightParen:
                case TokenKind.LeftSquare:
                case TokenKind.RightSquare:
                case TokenKind.Comma:
                case TokenKind.Hash:
                case TokenKind.Colon:
                case TokenKind.End: // Just ignore these
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Creates a temporary object which represents a raw quantity literal.
        /// </summary>
        /// <param name="text">string - the literal text of the quantity.</param>
        private object CreateRawQuantity(string text)
        {
            // Wraps the literal text unparsed; see resolve for when it becomes a value.
            return new RawQuantity(text);
        }

        /// <summary>
        /// Evaluates the code contained in this object.
        /// </summary>
        /// <param name="context">EvaluationContext - context in which the evaluation will be performed.</param>
        /// <returns>object - the value of the evalauted code.</returns>
        public object Evaluate(EvaluationContext context)
        {
            // The value stack is local, so separate Evaluate calls do not share intermediate
            // values.
            Stack<object> stack = new Stack<object>();

            int i = 0;
            while (i < byteCode.Count)
            {
                // Every opcode consumes its own inline operands by advancing i, so after each case
                // i points at the next opcode; a case that read too few or too many operands would
                // misalign every instruction after it.
                OpCode op = (OpCode)byteCode[i++];

                switch (op)
                {
                    case OpCode.PushDouble:
                        double numValue = (double)byteCode[i++];
                        stack.Push(numValue);
                        break;

                    case OpCode.PushInt:
                        int intValue = (int)byteCode[i++];
                        stack.Push(intValue);
                        break;

                    case OpCode.PushText:
                        string str = (string)byteCode[i++];
                        stack.Push(str);
                        break;

                    case OpCode.PushNull:
                        stack.Push(null);
                        break;

                    case OpCode.PushRaw:
                        RawQuantity raw =
                            (RawQuantity)byteCode[i++];
                        stack.Push(raw);
                        break;

                    case OpCode.PushQuantity:
                        // The unit string comes first because the Identifier child was emitted
                        // before its number parent.
                        string unit = (string)byteCode[i++];
                        OpCode valueOp = (OpCode)byteCode[i++];
                        double quantityValue;
                        // The next opcode belongs to the parent number; its value is read here and
                        // widened to double, so PushInt 5 becomes 5.0.
                        if (valueOp == OpCode.PushInt)
                            quantityValue = (int)byteCode[i];
                        else
                            quantityValue = (double)byteCode[i];
                        // Steps past the number's operand so that the PushInt or PushDouble is not
                        // executed again as a separate push.
                        i++;
                        stack.Push(new Quantity(quantityValue, unit));
                        break;

                    case OpCode.PushNamedString:
                        // Pushes the format text, then a null culture slot; a following
                        // ReplaceWithText fills that slot, and FormatValue expects exactly these
                        // two entries above the value.
                        string formatString = (string)byteCode[i++];
                        stack.Push(formatString);
                        stack.Push(null);
                        break;

                    case OpCode.PushEmptyString:
                        // An empty format with a null culture slot; FormatValue then sees an empty
                        // format.
                        stack.Push("");
                        stack.Push(null);
                        break;

                    case OpCode.ReplaceWithText:
                        string cultureName = (string)byteCode[i++];
                        // Pops the null culture placeholder left by the format push and puts the
                        // culture name in its place, keeping the value, format, culture order.
                        stack.Pop();
                        stack.Push(cultureName);
                        break;

                    // Name strings stay plain strings; resolve leaves strings unchanged.
                    case OpCode.PushString:
                        string memberName = (string)byteCode[i++];
                        stack.Push(memberName);
                        break;

                    case OpCode.PushIdentifier:
                        string evalName = (string)byteCode[i++];
                        stack.Push(new Identifier(evalName));
                        break;

                    case OpCode.PushKey:
                        // Keys are plain member names for path resolution, not looked up on their
                        // own.
                        string key = (string)byteCode[i++];
                        stack.Push(key);
                        break;

                    case OpCode.Add:
                    case OpCode.Subtract:
                    case OpCode.Multiply:
                    case OpCode.Divide:
                    case OpCode.Modulo:
                    case OpCode.Power:
                    case OpCode.LessThan:
                    case OpCode.GreaterThan:
                    case OpCode.Equal:
                    case OpCode.NotEqual:
                    case OpCode.LessOrEqual:
                    case OpCode.GreaterOrEqual:
                    case OpCode.BitwiseAnd:
                    case OpCode.BitwiseXor:
                    case OpCode.BitwiseOr:
                    case OpCode.LogicalAnd:
                    case OpCode.LogicalOr:
                        // The right operand is on top because it was emitted last. Both operands
                        // are resolved before the operation, so LogicalAnd and LogicalOr always
                        // evaluate both sides.
                        object right = resolve(stack.Pop(), context);
                        object left = resolve(stack.Pop(), context);
                        stack.Push(Operations.ApplyBinary(
                            left, right, op, context.RaiseExceptions));
                        break;

                    case OpCode.Negate:
                    case OpCode.Not:
                        // A single operand is popped and resolved before the operation is applied.
                        object single = resolve(stack.Pop(), context);
                        stack.Push(Operations.ApplyUnary(
                            single, op, context.RaiseExceptions));
                        break;

                    case OpCode.ResolvePath:
                        // The count covers the root plus the members, so count − 1 members are
                        // popped; a path node needs at least two children, or accessorMembers[0]
                        // below throws.
                        int objCount = (int)byteCode[i++];

                        List<string> accessorMembers = new List<string>();
                        // Members come off the stack last-first; inserting at index 0 restores
                        // source order, so for a.b.c the pops c then b give [b, c].
                        for (int j = 0; j < objCount - 1; j++)
                            accessorMembers.Insert(0, (string)stack.Pop());

                        object root = stack.Pop();
                        MemberAccessor rootAcc = null;
                        // A string root (a Name or key) is looked up through the context. Any
                        // other root, such as the MemberAccessor left by a nested path, is wrapped
                        // directly.
                        if (root is string)
                            rootAcc = context.CreateReference((string)root, accessorMembers[0]);
                        else
                            rootAcc = new MemberAccessor(root, accessorMembers[0], context);

                        // Each remaining member chains onto the previous accessor; for a.b.c the
                        // first step makes the accessor for a.b, then this loop adds c.
                        for (int j = 1; j < accessorMembers.Count; j++)
                            rootAcc = context.CreateUnitReference(rootAcc, accessorMembers[j]);
                        stack.Push(rootAcc);
                        break;

                    case OpCode.ResolveReference:
                        int objCount2 = (int)byteCode[i++];
                        List<string> accessorMembers2 = new List<string>();

                        for (int j = 0; j < objCount2 - 1; j++)
                            accessorMembers2.Insert(0, (string)stack.Pop());

                        // Unlike ResolvePath, the root must be a string; the context resolves the
                        // whole chain in one call.
                        string arrayRoot = (string)stack.Pop();
                        stack.Push(context.ResolveReference(arrayRoot, accessorMembers2.ToArray()));
                        break;

                    case OpCode.Assign:
                        // Only the value side is resolved; the target stays unresolved so that an
                        // Identifier is assigned to rather than replaced by its current value.
                        object rightValue = resolve(
                            stack.Pop(), context

                            );
                        object target = stack.Pop();

                        // An accessor receives the value directly. The assigned value is pushed
                        // back, so an assignment can be used inside a larger expression.
                        if (target is MemberAccessor)
                        {
                            (target as MemberAccessor).Value = rightValue;
                            stack.Push(rightValue);
                        }
                        else
                            if (target is Identifier)
                        {
                            // A name that the context knows as a property is written through a
                            // reference built from a fixed resource-string root; any other name
                            // becomes or updates a local variable.
                            if (context.HasProperty((target as Identifier).Name))
                                context.CreateReference(ResourceStrings.GetString(18133), (target as Identifier).Name).Value = rightValue;
                            else
                                context.SetLocalVar((target as Identifier).Name, rightValue);
                            stack.Push(rightValue);
                        }
                        else
                            if (context.RaiseExceptions)
                            throw new Exception(ResourceStrings.GetString(17928));
                        // For other targets with exceptions off, both popped entries are dropped
                        // and nothing is pushed.
                        break;

                    case OpCode.FormatValue:
                        // Pops in reverse of the push order: culture, then format, then the value.
                        // For a value v with format "N2" and culture "fr-FR", the stack [v, "N2",
                        // "fr-FR"] yields context.FormatValue(v, "N2", new CultureInfo("fr-FR")).
                        string culture = (string)stack.Pop();
                        string formatText = (string)stack.Pop();
                        object value = resolve(stack.Pop(), context);

                        // An empty culture name passes a null culture to the context, not the
                        // invariant one.
                        if (!string.IsNullOrEmpty(formatText))
                            stack.Push(context.FormatValue(value, formatText,
                                string.IsNullOrEmpty(culture) ? null : new CultureInfo(culture)));
                        break;

                    case OpCode.CallFunction:
                        // The count and the name are read in the order populate wrote them.
                        int argCount = (int)byteCode[i++];
                        string functionName = (string)byteCode[i++];
                        object[] args = new object[argCount];
                        // Arguments are filled from the end, because the last argument is on top;
                        // for f(1, 2) the first pop stores 2 in args[1], the second stores 1 in
                        // args[0].
                        for (int j = 0; j < argCount; j++)
                            args[argCount - j - 1] = resolve(stack.Pop(), context);
                        stack.Push(context.InvokeFunction(functionName, args));
                        break;

                    case OpCode.Discard:
                        {
                            // Resolves the later statement, then resolves the earlier one so that
                            // a lazy entry still gets evaluated, and keeps only the later value;
                            // this needs at least two entries on the stack.
                            object last = resolve(stack.Pop(), context);
                            resolve(stack.Pop(), context);
                            stack.Push(last);
                        }
                        break;
                }
            }

            // An empty program yields null; a single remaining entry is resolved and returned as
            // it is.
            if (stack.Count == 0)
                return null;
            else if (stack.Count == 1)
            {
                return resolve(stack.Pop(), context);
            }
            else
            {
                // Several leftover entries are concatenated as text. Reversing into temp makes the
                // bottom entry, the first one emitted, come out first, so [x, y] becomes x then y.
                Stack<object> temp = new Stack<object>();
                while (stack.Count > 0)
                    temp.Push(stack.Pop());

                StringBuilder builder = new StringBuilder();
                while (temp.Count > 0)
                    builder.Append(resolve(temp.Pop(), context));

                // StringBuilder has no IConvertible implementation, so the culture argument does
                // not change the text already built.
                return Convert.ToString(builder, context.CultureInfo);
            }
        }

        /// <summary>
        /// Resolves a value by trying to calculate its actual value if it is part of a more complex
        /// entity.
        /// </summary>
        /// <param name="token">object - token/variable to see if it needs additional processing.</param>
        /// <param name="context">EvaluationContext - context in which the token might be resolved.</param>
        /// <returns>object - the resolved value.</returns>
        private object resolve(object token, EvaluationContext context)
        {
            // References are kept unresolved on the stack until a consumer needs a value; this is
            // what lets Assign see its target while every other operator sees values.
            if (token is MemberAccessor)
                return (token as MemberAccessor).Value;
            else if (token is Identifier)
                return context.EvaluateIdentifier((token as Identifier).Name);
            else if (token is RawQuantity)
                return context.ParseObjectValue((token as RawQuantity).Representation);
            else
                if (token is Quantity)
            {
                // The quantity's numeric value and unit are handed to the context, which produces
                // the actual result.
                Quantity quantityToken = (Quantity)token;
                return context.EvaluateQuantity(quantityToken.Value, quantityToken.Unit);
            }
            else
                return token;
        }

        /// <summary>
        /// Gets the length of the compiled code in abstract units.
        /// </summary>
        internal int Length
        {
            // Counts opcodes and inline operands together.
            get { return byteCode.Count; }
        }

        /// <summary>
        /// Gives raw access to the flat list, operands included, so index i may hold an operand,
        /// not an opcode.
        /// </summary>
        internal object this[int index]
        {
            get { return byteCode[index]; }
        }

        /// <summary>
        ///  Gets the identifiers within the evaluated expression.
        /// </summary>
        /// <returns>An array of names for all identifiers in the expression.</returns>
        public string[] Identifiers
        {
            get
            {
                List<string> result = new List<string>();
                // Only boxed OpCode entries match the type test, since operands are strings,
                // numbers or RawQuantity objects. ++i skips the operand that names the identifier,
                // and a name used twice is listed twice. Names pushed as keys or units are not
                // included.
                for (int i = 0; i < byteCode.Count; i++)
                    if (byteCode[i] is OpCode && ((OpCode)byteCode[i]) == OpCode.PushIdentifier)
                        result.Add(byteCode[++i] as string);

                return result.ToArray();
            }
        }

        /// <summary>
        /// Implements binary and unary functions.
        /// </summary>
        private static class Operations
        {
            /// <summary>
            /// Rank per operand type; of two operands the higher rank decides the common type both
            /// are converted to, and a type missing from the table is rejected. For int (4) and
            /// double (10), both become double.
            /// </summary>
            private static Dictionary<Type, int> ranges;

            static Operations()
            {
                ranges = new Dictionary<Type, int>();
                // bool has the lowest rank, so bool mixed with any other known type converts the
                // bool: true with int becomes 1 with int.
                ranges[typeof(bool)] = -1;
                ranges[typeof(sbyte)] = 0;
                ranges[typeof(byte)] = 1;
                ranges[typeof(short)] = 2;
                ranges[typeof(ushort)] = 3;
                ranges[typeof(int)] = 4;
                ranges[typeof(uint)] = 5;
                ranges[typeof(long)] = 6;
                ranges[typeof(ulong)] = 7;
                ranges[typeof(decimal)] = 8;
                ranges[typeof(float)] = 9;
                ranges[typeof(double)] = 10;
                ranges[typeof(DateTime)] = 11;
                ranges[typeof(string)] = 12;
            }

            /// <summary>
            /// Casts value to type, if necessary
            /// </summary>
            private static object convert(object value, Type type)
            {
                // Null stays null; ApplyBinary has already returned for null operands, so this
                // only guards direct calls.
                if (value == null)
                {
                    return null;
                }

                // An exact type match is returned unchanged, which skips the conversion cost.
                if (type == value.GetType())
                    return value;

                // Invariant-culture conversion means a double turned into a string uses '.' as its
                // separator. A conversion out of range throws; for example, an int of -1 converted
                // to uint throws OverflowException.
                if (value is IConvertible)
                    return (value as IConvertible).ToType(type, CultureInfo.InvariantCulture);
                else
                    return value;
            }

            /// <summary>
            /// Unary operations implementation.
            /// </summary>
            /// <param name="single">The operand.</param>
            /// <param name="op">The operation.</param>
            /// <param name="raiseExceptions">true to raise exception if the types don't match.</param>
            /// <returns>The result.</returns>
            [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
            public static object ApplyUnary(
                object single, OpCode op, bool raiseExceptions)
            {
                // A null operand yields null for both operations, with no exception.
                if (single == null)
                    return null;

                // Not applies only to bool; a Not on any other type falls through to the error
                // handling at the end.
                if (op == OpCode.Not)
                {
                    if (single is System.Boolean)
                        return !(bool)single;
                }

                if (op == OpCode.Negate)
                {
                    // C# promotes sbyte, byte, short and ushort before negating, so these branches
                    // return int; negating a byte of 200 gives the int -200.
                    if (single is System.SByte)
                        return -(sbyte)single;

                    if (single is System.Byte)
                        return -(byte)single;

                    if (single is System.Int16)
                        return -(Int16)single;

                    if (single is System.UInt16)
                        return -(UInt16)single;

                    if (single is System.Int32)
                        return -(Int32)single;

                    // uint is widened to long first, so 4000000000 becomes -4000000000 with no
                    // wraparound; ulong has no branch and goes to the error handling.
                    if (single is System.UInt32)
                        return -(Int64)(UInt32)single;

                    if (single is System.Int64)
                        return -(Int64)single;

                    if (single is System.Decimal)
                        return -(Decimal)single;

                    if (single is System.Single)
                        return -(float)single;

                    if (single is System.Double)
                        return -(double)single;
                }

                // With exceptions off, the operand comes back unchanged as the result.
                if (raiseExceptions)
                    throw new InvalidOperationException(string.Format(
                        ResourceStrings.GetString(17989), op, single.GetType()));
                else
                    return single;
            }

            /// <summary>
            /// Binary operations implementation.
            /// </summary>
            /// <param name="left">Left operand.</param>
            /// <param name="right">Right operand.</param>
            /// <param name="op">The operation.</param>
            /// <param name="raiseExceptions">true to raise exception if the types don't match.</param>
            /// <returns>The result object</returns>
            [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults")]
            public static object ApplyBinary(
                object left, object right,
                OpCode op, bool raiseExceptions)
            {
                // Only Equal and NotEqual give a result for null, by reference comparison: null
                // with null is equal, and null with 5 is not. Every other operation propagates
                // null.
                if (left == null || right == null)
                {
                    if (op == OpCode.Equal)
                        return left == right;
                    else if (op == OpCode.NotEqual)
                        return !(left == right);
                    else
                        return null;
                }

                Type leftType = left.GetType();
                Type rightType = right.GetType();

                // Both operand types must be ranked; values such as Quantity objects or chars stop
                // here.
                if (!ranges.ContainsKey(leftType) ||
                    !ranges.ContainsKey(rightType))
                {
                    if (raiseExceptions)
                        throw new InvalidOperationException(string.Format(
                            ResourceStrings.GetString(17953), op, leftType, rightType));
                    else

                        return left;
                }

                int leftRange = ranges[leftType];
                int rightRange = ranges[rightType];

                // The higher-ranked type wins; on equal ranks the left type is used, and it is the
                // same type anyway.
                Type convertType = leftType;
                if (rightRange > leftRange)
                    convertType = rightType;

                // Both operands are converted to the chosen type, so int with string becomes a
                // string concatenation: "a" + 5 gives "a5".
                left = convert(left, convertType);
                right = convert(right, convertType);

                // Dispatch is by the common type alone, so each helper receives operands that are
                // already the same type.
                if (convertType == typeof(bool))
                    return performBinaryBoolean((bool)left, (bool)right,
                        op, raiseExceptions);

                if (convertType == typeof(sbyte))
                    return performBinarySByte((sbyte)left, (sbyte)right,
                        op, raiseExceptions);

                if (convertType == typeof(byte))
                    return performBinaryByte((byte)left, (byte)right,
                        op, raiseExceptions);

                if (convertType == typeof(Int16))
                    return performBinaryInt16((Int16)left, (Int16)right,
                        op, raiseExceptions);

                if (convertType == typeof(UInt16))
                    return performBinaryUInt16((UInt16)left, (UInt16)right,
                        op, raiseExceptions);

                if (convertType == typeof(Int32))
                    return performBinaryInt32((Int32)left, (Int32)right,
                        op, raiseExceptions);

                if (convertType == typeof(UInt32))
                    return performBinaryUInt32((UInt32)left, (UInt32)right,
                        op, raiseExceptions);

                if (convertType == typeof(Int64))
                    return performBinaryInt64((Int64)left, (Int64)right,
                        op, raiseExceptions);

                if (convertType == typeof(UInt64))
                    return performBinaryUInt64((UInt64)left, (UInt64)right,
                        op, raiseExceptions);

                if (convertType == typeof(Decimal))
                    return performBinaryDecimal((decimal)left, (decimal)right,
                        op, raiseExceptions);

                if (convertType == typeof(Single))
                    return performBinaryReal((Single)left, (Single)right,
                        op, raiseExceptions);

                if (convertType == typeof(Double))
                    return performBinaryReal((Double)left, (Double)right,
                        op, raiseExceptions);

                if (convertType == typeof(String))
                    return performBinaryString((String)left, (String)right,
                        op, raiseExceptions);

                // Reached when the common type has no helper, as with DateTime, whose rank exists
                // but has no branch above.
                if (raiseExceptions)
                    throw new InvalidOperationException(string.Format(
                        ResourceStrings.GetString(17953), op, left.GetType(), right.GetType()));
                else
                    return left;
            }

            /// <summary>
            /// Compares two arguments. It is used by all additional compare functions.
            /// </summary>
            /// <param name="left">The left operand.</param>
            /// <param name="right">The right operand.</param>
            /// <param name="op">The operation type.</param>
            /// <param name="raiseExceptions">true to raise exception if the types don't match.</param>
            /// <returns>Boolean value - the result of the operation.</returns>
            [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults")]
            private static object performRelationalComparion(
                IComparable left, IComparable right,
                OpCode op, bool raiseExceptions)
            {
                // Boxed value types are never null here; the check only covers other callers.
                if (left == null || right == null)
                    return null;

                switch (op)
                {
                    case OpCode.LessThan:
                        return left.CompareTo(right) < 0;
                    case OpCode.LessOrEqual:
                        return left.CompareTo(right) <= 0;
                    case OpCode.GreaterThan:
                        return left.CompareTo(right) > 0;
                    case OpCode.GreaterOrEqual:
                        return left.CompareTo(right) >= 0;
                    case OpCode.Equal:
                        // Equality goes through CompareTo, not ==, so for doubles NaN counts as
                        // equal to NaN.
                        return left.CompareTo(right) == 0;
                    case OpCode.NotEqual:
                        return left.CompareTo(right) != 0;
                    default:
                        if (raiseExceptions)
                            throw new InvalidOperationException(string.Format(
                                ResourceStrings.GetString(18321), op, left.GetType(), right.GetType()));
                        else
                            return left;
                }
            }

            /// <summary>
            /// Performs binary operations between boolean values.
            /// </summary>
            private static object performBinaryBoolean(
                bool left, bool right, OpCode op, bool raiseExceptions)
            {
                switch (op)
                {
                    // Both sides have already been resolved by Evaluate, so this gives the logical
                    // value without short-circuiting any side effects.
                    case OpCode.LogicalAnd:
                        return left && right;

                    case OpCode.LogicalOr:
                        return left || right;

                    case OpCode.LessThan:
                    case OpCode.GreaterThan:
                    case OpCode.Equal:
                    case OpCode.NotEqual:
                    case OpCode.LessOrEqual:
                    case OpCode.GreaterOrEqual:
                        // bool compares with false below true, so true > false gives true.
                        return performRelationalComparion(left, right, op, raiseExceptions);

                    default:
                        if (raiseExceptions)
                            throw new InvalidOperationException(string.Format(
                                ResourceStrings.GetString(18293), op, left.GetType(), right.GetType()));
                        else
                            return left;
                }
            }

            /// <summary>
            /// Performs binary operations between signed byte values.
            /// </summary>
            private static object performBinarySByte(
                sbyte left, sbyte right, OpCode op, bool raiseExceptions)
            {
                switch (op)
                {
                    case OpCode.Add:
                        // C# evaluates sbyte arithmetic in int, so the result is a boxed int and
                        // cannot overflow sbyte: 100 + 100 gives 200.
                        return left + right;

                    case OpCode.Subtract:
                        return left - right;

                    case OpCode.Multiply:
                        return left * right;

                    case OpCode.Divide:
                        return left / right;

                    case OpCode.Modulo:
                        return left % right;

                    case OpCode.Power:
                        // Math.Pow always returns double, so Power changes the result type even
                        // for integer operands.
                        return Math.Pow(left, right);

                    case OpCode.LessThan:
                    case OpCode.GreaterThan:
                    case OpCode.Equal:
                    case OpCode.NotEqual:
                    case OpCode.LessOrEqual:
                    case OpCode.GreaterOrEqual:
                        return performRelationalComparion(left, right, op, raiseExceptions);

                    case OpCode.BitwiseAnd:
                        // Bitwise results are also int, because of the same promotion.
                        return left & right;

                    case OpCode.BitwiseXor:
                        return left ^ right;

                    case OpCode.BitwiseOr:
                        return left | right;

                    default:
                        if (raiseExceptions)
                            throw new InvalidOperationException(string.Format(
                                ResourceStrings.GetString(17601), op, left.GetType(), right.GetType()));
                        else
                            return left;
                }
            }

            /// <summary>
            /// Performs binary operations between byte values.
            /// </summary>
            private static object performBinaryByte(
                byte left, byte right, OpCode op, bool raiseExceptions)
            {
                switch (op)
                {
                    case OpCode.Add:
                        // byte operands are promoted to int, so the result can fall outside byte
                        // range.
                        return left + right;

                    case OpCode.Subtract:
                        // The int result can be negative: 3 − 5 gives −2, not a wrapped byte.
                        return left - right;

                    case OpCode.Multiply:
                        return left * right;

                    case OpCode.Divide:
                        return left / right;

                    case OpCode.Modulo:
                        return left % right;

                    case OpCode.Power:
                        return Math.Pow(left, right);

                    case OpCode.LessThan:
                    case OpCode.GreaterThan:
                    case OpCode.Equal:
                    case OpCode.NotEqual:
                    case OpCode.LessOrEqual:
                    case OpCode.GreaterOrEqual:
                        return performRelationalComparion(left, right, op, raiseExceptions);

                    case OpCode.BitwiseAnd:
                        return left & right;

                    case OpCode.BitwiseXor:
                        return left ^ right;

                    case OpCode.BitwiseOr:
                        return left | right;

                    default:
                        if (raiseExceptions)
                            throw new InvalidOperationException(string.Format(
                                ResourceStrings.GetString(17557), op, left.GetType(), right.GetType()));
                        else
                            return left;
                }
            }

            /// <summary>
            /// Performs binary operations between short values.
            /// </summary>
            private static object performBinaryInt16(
                Int16 left, Int16 right, OpCode op, bool raiseExceptions)
            {
                switch (op)
                {
                    case OpCode.Add:
                        // short arithmetic is done in int, so 30000 + 30000 gives 60000 with no
                        // overflow.
                        return left + right;

                    case OpCode.Subtract:
                        return left - right;

                    case OpCode.Multiply:
                        return left * right;

                    case OpCode.Divide:
                        return left / right;

                    case OpCode.Modulo:
                        return left % right;

                    case OpCode.Power:
                        return Math.Pow(left, right);

                    case OpCode.LessThan:
                    case OpCode.GreaterThan:
                    case OpCode.Equal:
                    case OpCode.NotEqual:
                    case OpCode.LessOrEqual:
                    case OpCode.GreaterOrEqual:
                        return performRelationalComparion(left, right, op, raiseExceptions);

                    case OpCode.BitwiseAnd:
                        return left & right;

                    case OpCode.BitwiseXor:
                        return left ^ right;

                    case OpCode.BitwiseOr:
                        return left | right;

                    default:
                        if (raiseExceptions)
                            throw new InvalidOperationException(string.Format(
                                ResourceStrings.GetString(17517), op, left.GetType(), right.GetType()));
                        else
                            return left;
                }
            }

            /// <summary>
            /// Performs binary operations between unsigned short values.
            /// </summary>
            private static object performBinaryUInt16(
                UInt16 left, UInt16 right, OpCode op, bool raiseExceptions)
            {
                switch (op)
                {
                    case OpCode.Add:
                        return left + right;

                    case OpCode.Subtract:
                        // ushort subtraction is done in int and can be negative: 1 − 2 gives −1.
                        return left - right;

                    case OpCode.Multiply:
                        return left * right;

                    case OpCode.Divide:
                        return left / right;

                    case OpCode.Modulo:
                        return left % right;

                    case OpCode.Power:
                        return Math.Pow(left, right);

                    case OpCode.LessThan:
                    case OpCode.GreaterThan:
                    case OpCode.Equal:
                    case OpCode.NotEqual:
                    case OpCode.LessOrEqual:
                    case OpCode.GreaterOrEqual:
                        return performRelationalComparion(left, right, op, raiseExceptions);

                    case OpCode.BitwiseAnd:
                        return left & right;

                    case OpCode.BitwiseXor:
                        return left ^ right;

                    case OpCode.BitwiseOr:
                        return left | right;

                    default:
                        if (raiseExceptions)
                            throw new InvalidOperationException(string.Format(
                                ResourceStrings.GetString(17445), op, left.GetType(), right.GetType()));
                        else
                            return left;
                }
            }

            /// <summary>
            /// Performs binary operations between integer values.
            /// </summary>
            private static object performBinaryInt32(
                Int32 left, Int32 right, OpCode op, bool raiseExceptions)
            {
                switch (op)
                {
                    case OpCode.Add:
                        // Int32 arithmetic keeps int; in the default unchecked context
                        // int.MaxValue + 1 wraps to int.MinValue. Integer division by zero throws
                        // DivideByZeroException.
                        return left + right;

                    case OpCode.Subtract:
                        return left - right;

                    case OpCode.Multiply:
                        return left * right;

                    case OpCode.Divide:
                        return left / right;

                    case OpCode.Modulo:
                        return left % right;

                    case OpCode.Power:
                        return Math.Pow(left, right);

                    case OpCode.LessThan:
                    case OpCode.GreaterThan:
                    case OpCode.Equal:
                    case OpCode.NotEqual:
                    case OpCode.LessOrEqual:
                    case OpCode.GreaterOrEqual:
                        return performRelationalComparion(left, right, op, raiseExceptions);

                    case OpCode.BitwiseAnd:
                        return left & right;

                    case OpCode.BitwiseXor:
                        return left ^ right;

                    case OpCode.BitwiseOr:
                        return left | right;

                    default:
                        if (raiseExceptions)
                            throw new InvalidOperationException(string.Format(
                                ResourceStrings.GetString(17917), op, left.GetType(), right.GetType()));
                        else
                            return left;
                }
            }

            /// <summary>
            /// Performs binary operations between unsigned integer values.
            /// </summary>
            private static object performBinaryUInt32(
                UInt32 left, UInt32 right, OpCode op, bool raiseExceptions)
            {
                switch (op)
                {
                    case OpCode.Add:
                        // uint arithmetic stays uint.
                        return left + right;

                    case OpCode.Subtract:
                        // In the default unchecked context, 1 − 2 wraps to 4294967295, not −1.
                        return left - right;

                    case OpCode.Multiply:
                        return left * right;

                    case OpCode.Divide:
                        return left / right;

                    case OpCode.Modulo:
                        return left % right;

                    case OpCode.Power:
                        return Math.Pow(left, right);

                    case OpCode.LessThan:
                    case OpCode.GreaterThan:
                    case OpCode.Equal:
                    case OpCode.NotEqual:
                    case OpCode.LessOrEqual:
                    case OpCode.GreaterOrEqual:
                        return performRelationalComparion(left, right, op, raiseExceptions);

                    case OpCode.BitwiseAnd:
                        return left & right;

                    case OpCode.BitwiseXor:
                        return left ^ right;

                    case OpCode.BitwiseOr:
                        return left | right;

                    default:
                        if (raiseExceptions)
                            throw new InvalidOperationException(string.Format(
                                ResourceStrings.GetString(17841), op, left.GetType(), right.GetType()));
                        else
                            return left;
                }
            }

            /// <summary>
            /// Performs binary operations between long values.
            /// </summary>
            private static object performBinaryInt64(
                Int64 left, Int64 right, OpCode op, bool raiseExceptions)
            {
                switch (op)
                {
                    case OpCode.Add:
                        // long arithmetic stays long, and Divide truncates toward zero: 7 / 2
                        // gives 3.
                        return left + right;

                    case OpCode.Subtract:
                        return left - right;

                    case OpCode.Multiply:
                        return left * right;

                    case OpCode.Divide:
                        // Integer division by zero throws DivideByZeroException whatever the
                        // raiseExceptions flag is.
                        return left / right;

                    case OpCode.Modulo:
                        return left % right;

                    case OpCode.Power:
                        return Math.Pow(left, right);

                    case OpCode.LessThan:
                    case OpCode.GreaterThan:
                    case OpCode.Equal:
                    case OpCode.NotEqual:
                    case OpCode.LessOrEqual:
                    case OpCode.GreaterOrEqual:
                        return performRelationalComparion(left, right, op, raiseExceptions);

                    case OpCode.BitwiseAnd:
                        return left & right;

                    case OpCode.BitwiseXor:
                        return left ^ right;

                    case OpCode.BitwiseOr:
                        return left | right;

                    default:
                        if (raiseExceptions)
                            throw new InvalidOperationException(string.Format(
                                ResourceStrings.GetString(17669), op, left.GetType(), right.GetType()));
                        else
                            return left;
                }
            }

            /// <summary>
            /// Performs binary operations between unsigned long values.
            /// </summary>
            private static object performBinaryUInt64(
                UInt64 left, UInt64 right, OpCode op, bool raiseExceptions)
            {
                switch (op)
                {
                    case OpCode.Add:
                        // A long mixed with a ulong is converted to ulong before this call, so a
                        // negative long throws OverflowException in convert.
                        return left + right;

                    case OpCode.Subtract:
                        return left - right;

                    case OpCode.Multiply:
                        return left * right;

                    case OpCode.Divide:
                        return left / right;

                    case OpCode.Modulo:
                        return left % right;

                    case OpCode.Power:
                        return Math.Pow(left, right);

                    case OpCode.LessThan:
                    case OpCode.GreaterThan:
                    case OpCode.Equal:
                    case OpCode.NotEqual:
                    case OpCode.LessOrEqual:
                    case OpCode.GreaterOrEqual:
                        return performRelationalComparion(left, right, op, raiseExceptions);

                    case OpCode.BitwiseAnd:
                        return left & right;

                    case OpCode.BitwiseXor:
                        return left ^ right;

                    case OpCode.BitwiseOr:
                        return left | right;

                    default:
                        if (raiseExceptions)
                            throw new InvalidOperationException(string.Format(
                                ResourceStrings.GetString(17117), op, left.GetType(), right.GetType()));
                        else
                            return left;
                }
            }

            /// <summary>
            /// Performs binary operations between fixed-precision decimal values.
            /// </summary>
            private static object performBinaryDecimal(
                decimal left, decimal right, OpCode op, bool raiseExceptions)
            {
                switch (op)
                {
                    case OpCode.Add:
                        // Decimal arithmetic throws OverflowException on overflow and
                        // DivideByZeroException on a zero divisor; there are no bitwise cases, so
                        // those operations go to the default branch.
                        return left + right;

                    case OpCode.Subtract:
                        return left - right;

                    case OpCode.Multiply:
                        return left * right;

                    case OpCode.Divide:
                        return left / right;

                    case OpCode.Modulo:
                        return left % right;

                    case OpCode.Power:
                        // decimal has no Pow, so both operands go through double and the result is
                        // a double, with double precision.
                        return Math.Pow((double)left, (double)right);

                    case OpCode.LessThan:
                    case OpCode.GreaterThan:
                    case OpCode.Equal:
                    case OpCode.NotEqual:
                    case OpCode.LessOrEqual:
                    case OpCode.GreaterOrEqual:
                        return performRelationalComparion(left, right, op, raiseExceptions);

                    default:
                        if (raiseExceptions)
                            throw new InvalidOperationException(string.Format(
                                ResourceStrings.GetString(17045), op, left.GetType(), right.GetType()));
                        else
                            return left;
                }
            }

            /// <summary>
            /// Performs binary operations between floating-point values.
            /// </summary>
            private static object performBinaryReal(
                Single left, Single right, OpCode op, bool raiseExceptions)
            {
                switch (op)
                {
                    case OpCode.Add:
                        // Two floats give a float result; a float mixed with a double was already
                        // widened to double and goes to the double overload.
                        return left + right;

                    case OpCode.Subtract:
                        return left - right;

                    case OpCode.Multiply:
                        return left * right;

                    case OpCode.Divide:
                        return left / right;

                    case OpCode.Modulo:
                        return left % right;

                    case OpCode.Power:
                        // The result is double even when both operands are float.
                        return Math.Pow(left, right);

                    case OpCode.LessThan:
                    case OpCode.GreaterThan:
                    case OpCode.Equal:
                    case OpCode.NotEqual:
                    case OpCode.LessOrEqual:
                    case OpCode.GreaterOrEqual:
                        return performRelationalComparion(left, right, op, raiseExceptions);

                    default:
                        if (raiseExceptions)
                            throw new InvalidOperationException(string.Format(
                                ResourceStrings.GetString(17005), op, left.GetType(), right.GetType()));
                        else
                            return left;
                }
            }

            /// <summary>
            /// Performs binary operations between double-precision floating-point values.
            /// </summary>
            private static object performBinaryReal(
                Double left, Double right, OpCode op, bool raiseExceptions)
            {
                switch (op)
                {
                    case OpCode.Add:
                        // Double arithmetic follows IEEE rules, so overflow gives infinity, not an
                        // exception.
                        return left + right;

                    case OpCode.Subtract:
                        return left - right;

                    case OpCode.Multiply:
                        return left * right;

                    case OpCode.Divide:
                        // Division by zero gives infinity or NaN, not an exception; 1.0 / 0 gives
                        // positive infinity.
                        return left / right;

                    case OpCode.Modulo:
                        return left % right;

                    case OpCode.Power:
                        return Math.Pow(left, right);

                    case OpCode.LessThan:
                    case OpCode.GreaterThan:
                    case OpCode.Equal:
                    case OpCode.NotEqual:
                    case OpCode.LessOrEqual:
                    case OpCode.GreaterOrEqual:
                        // Comparison goes through CompareTo, so NaN sorts below every number and
                        // equals itself.
                        return performRelationalComparion(left, right, op, raiseExceptions);

                    default:
                        if (raiseExceptions)
                            throw new InvalidOperationException(string.Format(
                                ResourceStrings.GetString(16933), op, left.GetType(), right.GetType()));
                        else
                            return left;
                }
            }

            /// <summary>
            /// Performs binary operations between string values.
            /// </summary>
            private static object performBinaryString(
                string left, string right, OpCode op, bool raiseExceptions)
            {
                switch (op)
                {
                    case OpCode.Add:
                        {
                            // Any operand that was converted to string joins by plain
                            // concatenation: "x" + 1.5 gives "x1.5", with the invariant separator.
                            return left + right;
                        }

                    case OpCode.LessThan:
                    case OpCode.GreaterThan:
                    case OpCode.Equal:
                    case OpCode.NotEqual:
                    case OpCode.LessOrEqual:
                    case OpCode.GreaterOrEqual:
                        // String.CompareTo compares using the current culture, so the ordering can
                        // differ between locales.
                        return performRelationalComparion(left, right, op, raiseExceptions);

                    default:
                        if (raiseExceptions)
                            throw new InvalidOperationException(string.Format(
                                ResourceStrings.GetString(17405), op, left.GetType(), right.GetType()));
                        else
                            return left;
                }
            }
        }

        /// <summary>
        /// Marks an opcode field with a flag; the parameterless form sets false, and [Unary(true)]
        /// sets true.
        /// </summary>
        [AttributeUsage(AttributeTargets.Field)]
        private class UnaryAttribute : Attribute
        {
            /// <summary>
            /// Initializes new instance of UnaryAttribute class.
            /// </summary>
            public UnaryAttribute()
                : this(false)
            {
            }

            /// <summary>
            /// Initializes new instance of UnaryAttribute class.
            /// </summary>
            public UnaryAttribute(bool unary)
            {
                this.unary = unary;
            }

            /// <summary>
            /// The flag value set by whichever constructor was used, or later through the setter.
            /// </summary>
            private bool unary;

            /// <summary>
            /// Checks whether OpCode is unary operator.
            /// </summary>
            public bool Unary
            {
                get { return unary; }
                set { unary = value; }
            }
        }

        /// <summary>
        /// The opcodes stored in the instruction list. Opcodes that carry inline operands are
        /// PushString, PushDouble, PushInt, PushText, PushRaw, PushQuantity, ResolvePath,
        /// ResolveReference, PushNamedString, ReplaceWithText, CallFunction, PushIdentifier and
        /// PushKey.
        /// </summary>
        private enum OpCode
        {
            PushString,
            PushDouble,
            PushInt,
            PushText,
            PushNull,
            PushRaw,
            PushQuantity,

            [Unary]
            Add,

            [Unary]
            Subtract,

            /// <summary>
            /// Negate and Not are the entries marked with the flag set to true; both take a single
            /// operand in Evaluate.
            /// </summary>
            [Unary(true)]
            Negate,

            [Unary]
            Multiply,

            [Unary]
            Divide,

            [Unary]
            Modulo,

            [Unary]
            Power,

            [Unary]
            LessThan,

            [Unary]
            GreaterThan,

            [Unary]
            Equal,

            [Unary]
            NotEqual,

            [Unary]
            LessOrEqual,

            [Unary]
            GreaterOrEqual,

            [Unary(true)]
            Not,

            [Unary]
            BitwiseAnd,

            [Unary]
            BitwiseXor,

            [Unary]
            BitwiseOr,

            [Unary]
            LogicalAnd,

            [Unary]
            LogicalOr,

            [Unary]
            ResolvePath,

            [Unary]
            ResolveReference,

            [Unary]
            Assign,

            PushNamedString,
            ReplaceWithText,
            FormatValue,
            PushEmptyString,
            CallFunction,
            PushIdentifier,
            PushKey,
            Discard,
        }
    }
}
