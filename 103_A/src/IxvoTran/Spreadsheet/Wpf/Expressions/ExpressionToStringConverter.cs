/*
 * Turns an expression tree back into formula text, with each visit method appending its node's
 * text to one shared StringBuilder that Text returns. A node marked Enclosed has its output
 * wrapped in parentheses. Function arguments are separated by a semicolon when the culture's
 * decimal separator is a comma, and by a comma otherwise. A missing parameter writes nothing, so F
 * with a missing middle argument prints as F(1,,2).
 */
using System;
using System.Globalization;
using System.Text;

namespace IxvoTran.Spreadsheet.Wpf.Expressions
{
	internal class ExpressionToStringConverter : ExpressionTreeVisitor
	{
		private StringBuilder builder;
		private IFormatProvider formatProvider;
		private string parameterSeparator;
		
		public ExpressionToStringConverter(IFormatProvider formatProvider)
		{
			this.formatProvider = formatProvider;
			builder = new StringBuilder();

			// With a comma decimal separator, 1,5 is a single number, so a comma cannot also split
			// arguments and ';' is used instead. Matrices below always use ',' and ';'.
			if (((NumberFormatInfo)formatProvider.GetFormat(typeof(NumberFormatInfo))).NumberDecimalSeparator == ",")
			{
				parameterSeparator = ";";
			}
			else
			{
				parameterSeparator = ",";
			}
		}
		
		public override void VisitReferenceNode(ReferenceNode node)
		{
			ListIfEnclosed(node);
			builder.Append(node.CellRef.ToString());
			EndEnclosed(node);
		}
		
		public override void VisitLiteralNode(LiteralNode node)
		{
			ListIfEnclosed(node);
			// Text literals are quoted, with embedded quotes doubled: say "hi" becomes "say
			// ""hi""". Other literals are formatted with the provider, so numbers use the
			// culture's decimal separator.
			if (node.Value is Text) builder.Append("\"").Append(string.Format(formatProvider, "{0}", node.Value).Replace("\"", "\"\"")).Append("\"");
			else builder.AppendFormat(formatProvider, "{0}", node.Value);
			EndEnclosed(node);
		}
		
		public override void VisitIdentifierNode(IdentifierNode node)
		{
			ListIfEnclosed(node);
			builder.Append(node.Identifier);
			EndEnclosed(node);
		}
		
		public override void VisitMatrixNode(MatrixNode node)
		{
			ListIfEnclosed(node);
			
			builder.Append("{");
			for (int i = 0; i < node.Children.Count; ++i)
			{
				node.Children[i].AcceptVisitor(this);
				if (i != node.Children.Count - 1)
				{
					// Children are laid out row by row, with ';' ending each row and ',' between
					// columns. With Columns = 2 and four children the output is {a,b;c,d}.
					if ((i + 1) % node.Columns == 0)
					{
						builder.Append(";");
					}
					else
					{
						builder.Append(",");
					}
				}
			}
			builder.Append("}");
			
			EndEnclosed(node);
		}
		
		public override void VisitBinaryOpNode(BinaryOpNode node)
		{
			ListIfEnclosed(node);
			
			// No parentheses come from operator precedence; only the Enclosed flag on each node
			// decides grouping.
			node.Children[0].AcceptVisitor(this);
			switch (node.Op)
			{
				case BinaryOp.Add : builder.Append("+"); break;
				case BinaryOp.Concat : builder.Append("&"); break;
				case BinaryOp.Divide : builder.Append("/"); break;
				case BinaryOp.Dot : builder.Append("."); break;
				case BinaryOp.Equal : builder.Append("="); break;
				case BinaryOp.Exponent : builder.Append("^"); break;
				case BinaryOp.Greater : builder.Append(">"); break;
				case BinaryOp.GreaterOrEqual : builder.Append(">="); break;
				case BinaryOp.Less : builder.Append("<"); break;
				case BinaryOp.LessOrEqual : builder.Append("<="); break;
				case BinaryOp.Multiply : builder.Append("*"); break;
				case BinaryOp.NotEqual : builder.Append("<>"); break;
				case BinaryOp.Subtract : builder.Append("-"); break;
			}
			node.Children[1].AcceptVisitor(this);
			
			EndEnclosed(node);
		}
		
		public override void VisitUnaryOpNode(UnaryOpNode node)
		{
			ListIfEnclosed(node);
			
			// When IsPostfix is set, the operand comes before the sign, as in 50%; otherwise it
			// comes after, as in -A1.
			if (node.IsPostfix) node.AcceptChildren(this);
			switch (node.Op)
			{
				case UnaryOp.Minus : builder.Append("-"); break;
				case UnaryOp.Percent : builder.Append("%"); break;
				case UnaryOp.Plus : builder.Append("+"); break;
			}
			if (!node.IsPostfix) node.AcceptChildren(this);
			
			EndEnclosed(node);
		}
		
		public override void VisitMissingParamNode(MissingParamNode node)
		{
		}
		
		public override void VisitFunctionCallNode(FunctionCallNode node)
		{
			ListIfEnclosed(node);
			
			// The name written is OriginalName as escaped by Utilities.EscapeFunctionName.
			builder.Append(Utilities.EscapeFunctionName(node.OriginalName));
			builder.Append("(");
			
			for (int i = 0; i < node.Children.Count; ++i)
			{
				node.Children[i].AcceptVisitor(this);
				if (i != node.Children.Count - 1)
				{
					builder.Append(parameterSeparator);
				}
			}
			
			builder.Append(")");
			EndEnclosed(node);
		}
		
		/// <summary>
		/// Every visit method calls this before its own output and EndEnclosed after it, so the
		/// parentheses pair up around that node's text.
		/// </summary>
		private void ListIfEnclosed(ExpressionTreeNode node)
		{
			if (node.Enclosed)
			{
				builder.Append("(");
			}
		}
		
		private void EndEnclosed(ExpressionTreeNode node)
		{
			if (node.Enclosed)
			{
				builder.Append(")");
			}
		}
		
		/// <summary>
		/// Returns everything appended so far, so a second tree visited with the same instance is
		/// appended after the first one's text.
		/// </summary>
		public string Text
		{
			get {return builder.ToString();}
		}
	}
}
