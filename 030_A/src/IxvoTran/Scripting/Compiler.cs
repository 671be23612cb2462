using System;

namespace IxvoTran.Scripting
{
    /// <summary>
    /// Compiles scripting expressions into byte code.
    /// </summary>
    public static class Compiler
    {
        /// <summary>
        /// Compiles the specified script expression.
        /// </summary>
        /// <param name="source">Scripting expression to be compiled.</param>
        /// <returns>Compile expression.</returns>
        public static ByteCode Compile(String source)
        {
            // Same as Compile(source, true), so the one-argument overload always normalizes.
            return Compile(source, true);
        }

        /// <summary>
        /// Compiles the specified script expression.
        /// </summary>
        /// <param name="source">Scripting expression to be compiled.</param>
        /// <param name="normalize">Specifies whether to normalize the specified script expression before compiling it.
        /// Normalization will enclose the expression in square brackets if they are not present.</param>
        /// <returns>Compile expression.</returns>
        public static ByteCode Compile(String source, bool normalize)
        {
            return Compile(source, new CompileOptions { Normalize = normalize });
        }

        /// <summary>
        /// Compiles the specified script expression using the specified options.
        /// </summary>
        /// <param name="source">Scripting expression to be compiled.</param>
        /// <param name="options">Various aspects to customize code generation.</param>
        /// <returns>Compile expression.</returns>
        public static ByteCode Compile(String source, CompileOptions options)
        {
            // Normalization runs before tokenizing, so the tokenizer sees the bracketed text; the
            // options go to the tokenizer as well.
            Tokenizer tokenizer = new Tokenizer(
				options.Normalize ? Normalize(source) : source, options);
            Parser parser = new Parser(tokenizer.Tokens);

            return new ByteCode(parser.Document());
        }

		/// <summary>
		/// Trims and adds only the missing bracket on each side: " a+b " becomes "[a+b]" and "[a+b"
		/// becomes "[a+b]". Null or empty input gives "" with no brackets.
		/// </summary>
		private static String Normalize(String expr)
		{
            if (String.IsNullOrEmpty(expr))
                return "";

			// Trimming comes first so outer whitespace cannot hide a bracket that is already
			// there.
			String normExpr = expr.Trim();

            if (normExpr.Length == 0)
                return "";

            if (normExpr[0] != '[')
                normExpr = "[" + normExpr;

            if (normExpr[normExpr.Length - 1] != ']')
                normExpr += ']';

            return normExpr;
		}
    }
}
