/*
 * Turns script source text into a ByteCode object in three steps: optional normalization of the
 * text, tokenizing with the compile options, then parsing the tokens into a document that ByteCode
 * wraps. The two shorter Compile overloads both reach the options overload, and normalization is
 * on unless the caller turns it off. Also declares the option flags, the token kinds and a keyword
 * table.
 */
namespace IxvoTran.Scripting {
    using System;

    public static class Compiler {
        public static ByteCode Compile(string source) {
            return Compile(source, true);
        }

        public static ByteCode Compile(string source, bool normalize) {
            CompileOptions cOpts = new CompileOptions();
            cOpts.Normalize = normalize;
            return Compile(source, cOpts);
        }

        public static ByteCode Compile(string source, CompileOptions options) {
            // Normalization runs before tokenizing, so the tokenizer sees the wrapped text; with
            // Normalize false the source reaches the tokenizer unchanged.
            string norm = options.Normalize ? NormalizeSource(source) : source;
            App.VisualBasic.ExpressionTokenizer tokenizer = new App.VisualBasic.ExpressionTokenizer(norm, options);
            App.VisualBasic.ExpressionParser parser = new App.VisualBasic.ExpressionParser(tokenizer.Tokens);
            return new ByteCode(parser.Document());
        }

        private static string NormalizeSource(string src) {
            // Null, empty and whitespace-only input all yield "" rather than a wrapped string; for
            // example "  " trims to "" and returns at the next check.
            if (string.IsNullOrEmpty(src))
                return "";

            string res = src.Trim();
            if (res.Length == 0)
                return "";

            // Each end is checked on its own, so text starting with '[' gets no prefix but still
            // gets the suffix when it does not end with ']'.
            if (res[0] != '[')
                res = App.VisualBasic.Messages.GetString(1842) + res;
            if (res[res.Length - 1] != ']')
                res += App.VisualBasic.Messages.GetString(1845);

            return res;
        }
    }

    public class CompileOptions {
        public CompileOptions() {
            Normalize = true;
            InterpretExclamationAsReference = false;
            InterpretCircumflexAsPower = false;
        }

        public bool Normalize {
            get;
            set;
        }

        public bool InterpretExclamationAsReference {
            get;
            set;
        }

        public bool InterpretCircumflexAsPower {
            get;
            set;
        }
    }
}

namespace App.VisualBasic {
    using System.Collections.Generic;

    internal enum TokenType {
        Text,
        Null,
        Ws,
        Osb,
        Csb,
        Ob,
        Cb,
        Identifier,
        FunctionCall,
        ExpressionList,
        FloatNumber,
        IntNumber,
        String,
        Color,
        OpAdd,
        OpSubtract,
        OpMultiply,
        OpDivide,
        OpMod,
        OpLess,
        OpGreater,
        OpEqual,
        OpNotEqual,
        OpLessOrEqual,
        OpGreaterOrEqual,
        OpNot,
        OpAnd,
        OpXor,
        OpPower,
        OpOr,
        OpConditionalAnd,
        OpConditionalOr,
        OpDot,
        OpReference,
        OpAssign,
        Comma,
        OpFormat,
        Format,
        Discard,
        OpCulture,
        Culture,
        OpExpressionSeparator,
    }

    internal class TokenCodes {
        /// <summary>
        /// Has no initializer, so it stays null until something assigns it.
        /// </summary>
        internal static Dictionary<string, int> Keywords;
    }
}
