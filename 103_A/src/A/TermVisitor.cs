using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Linq;
using System.Globalization;
using System.IO.Packaging;
using System.Windows.Xps;
using System.Windows.Xps.Packaging;
using System.Windows.Documents.Serialization;
using System.Windows.Threading;
using System.Runtime.CompilerServices;
using IxvoTran.Spreadsheet.Wpf.Expressions;
using IxvoTran.Spreadsheet.Wpf;

namespace A
{
	/// <summary>
	/// Represents a base class for syntax tree visitors.
	/// </summary>
	internal abstract class TermVisitor
	{
		/// <summary>
		/// Default visit for every node kind descends into the children, so subclasses override
		/// only the kinds they handle and call base to keep walking.
		/// </summary>
		protected TermVisitor()
		{
		}

		/// <summary>
		/// Visits the children of the specified node.
		/// </summary>
		/// <param name="term">The node.</param>
		protected virtual void DoAccept(Term term)
		{
			term.AcceptChildren(this);
		}

		/// <summary>
		/// Accepts a visitor into a free cell reference node.
		/// </summary>
		/// <param name="term">The node.</param>
		public virtual void Visit(FreeRef term)
		{
			DoAccept(term);
		}

		/// <summary>
		/// Accepts a visitor into a literal node.
		/// </summary>
		/// <param name="term">The node.</param>
		public virtual void Visit(Literal term)
		{
			DoAccept(term);
		}

		/// <summary>
		/// Accepts a visitor into an identifier node.
		/// </summary>
		/// <param name="term">The node.</param>
		public virtual void Visit(Identifier term)
		{
			DoAccept(term);
		}

		/// <summary>
		/// Accepts a visitor into an array node.
		/// </summary>
		/// <param name="term">The node.</param>
		public virtual void Visit(ArrayExpr term)
		{
			DoAccept(term);
		}

		/// <summary>
		/// Accepts a visitor into a binary operation node.
		/// </summary>
		/// <param name="term">The node.</param>
		public virtual void Visit(BinaryOperation term)
		{
			DoAccept(term);
		}

		/// <summary>
		/// Accepts a visitor into a unary operation node.
		/// </summary>
		/// <param name="term">The node.</param>
		public virtual void Visit(UnaryOperation term)
		{
			DoAccept(term);
		}

		/// <summary>
		/// Accepts a visitor into a solid cell reference node.
		/// </summary>
		/// <param name="term">The node.</param>
		public virtual void Visit(SolidRef term)
		{
			DoAccept(term);
		}

		/// <summary>
		/// Accepts a visitor into a function call node.
		/// </summary>
		/// <param name="term">The node.</param>
		public virtual void Visit(FunctionCall term)
		{
			DoAccept(term);
		}
	}

	/// <summary>
	/// Serializes a formula syntax tree into a string using the specified culture settings.
	/// </summary>
	internal class Writer : TermVisitor
	{
		private StringBuilder builder;
		private IFormatProvider culture;
		private string argSep;

		/// <summary>
		/// Initializes a new instance of this class.
		/// </summary>
		/// <param name="culture">The culture to use when writing the formula.</param>
		public Writer(IFormatProvider culture)
		{
			this.culture = culture;
			this.builder = new StringBuilder();

			// The argument separator must differ from the decimal separator, or "1,5" could not be
			// told apart from two arguments. A culture using "." for decimals gets "," between
			// arguments, and any other culture gets ".".
			if (((NumberFormatInfo)culture.GetFormat(typeof(NumberFormatInfo))).NumberDecimalSeparator == ".")
				this.argSep = ",";
			else
				this.argSep = ".";
		}

		/// <summary>
		/// Accepts a visitor into a free cell reference node.
		/// </summary>
		/// <param name="term">The node.</param>
		public override void Visit(FreeRef term)
		{
			// Enclosed nodes are wrapped in parentheses so that the grouping of the parsed formula
			// survives being written back out.
			WriteEnclosedOpen(term);

			builder.Append(term.CellRef.ToString());

			WriteEnclosedClose(term);
		}

		/// <summary>
		/// Accepts a visitor into a literal node.
		/// </summary>
		/// <param name="term">The node.</param>
		public override void Visit(Literal term)
		{
			WriteEnclosedOpen(term);

			if (term.Value is Text)
				builder.AppendFormat("\"");

			// Values are formatted with the writer's culture, so numbers use that culture's
			// decimal separator. Only Text values are wrapped in double quotes.
			builder.AppendFormat(culture, "{0}", term.Value);

			if (term.Value is Text)
				builder.AppendFormat(@"""");

			WriteEnclosedClose(term);
		}

		/// <summary>
		/// Accepts a visitor into an identifier node.
		/// </summary>
		/// <param name="term">The node.</param>
		public override void Visit(Identifier term)
		{
			WriteEnclosedOpen(term);

			builder.Append(term.Identifier);

			WriteEnclosedClose(term);
		}

		/// <summary>
		/// Accepts a visitor into an array node.
		/// </summary>
		/// <param name="term">The node.</param>
		public override void Visit(ArrayExpr term)
		{
			WriteEnclosedOpen(term);
			builder.Append("{");
			for (int index = 0; index < term.Children.Count; index++)
			{
				term.Children[index].Accept(this);

				if (index != term.Children.Count - 1)
				{
					// Children are stored row by row. After every Columns items a row separator ";
					// " is written instead of ",". For example, with 2 columns and 4 items the
					// output is {a,b; c,d}.
					if ((index + 1) % term.Columns == 0)
					{
						builder.Append("; ");
					}
					else
					{
						builder.Append(",");
					}
				}
			}
			builder.Append("}");
			WriteEnclosedClose(term);
		}

		/// <summary>
		/// Accepts a visitor into a binary operation node.
		/// </summary>
		/// <param name="term">The node.</param>
		public override void Visit(BinaryOperation term)
		{
			WriteEnclosedOpen(term);

			// A binary node is expected to have exactly two children, the left and right operands.
			// Operators without a case here write nothing between them.
			term.Children[0].Accept(this);

			switch (term.Op)
			{
				case BinOp.Add: builder.Append(" + "); break;
				case BinOp.Subtract: builder.Append(" - "); break;
				case BinOp.Multiply: builder.Append(" * "); break;
				case BinOp.Divide: builder.Append(" / "); break;
				case BinOp.Equal: builder.Append(" = "); break;
				case BinOp.NotEqual: builder.Append(" != "); break;
				case BinOp.Less: builder.Append(" < "); break;
				case BinOp.LessEqual: builder.Append(" <= "); break;
				case BinOp.Greater: builder.Append(" > "); break;
				case BinOp.GreaterEqual: builder.Append(" >= "); break;
				case BinOp.Concat: builder.Append(" & "); break;
				case BinOp.Range: builder.Append(" : "); break;
				case BinOp.Power: builder.Append("^"); break;
			}

			term.Children[1].Accept(this);

			WriteEnclosedClose(term);
		}

		/// <summary>
		/// Accepts a visitor into a unary operation node.
		/// </summary>
		/// <param name="term">The node.</param>
		public override void Visit(UnaryOperation term)
		{
			WriteEnclosedOpen(term);

			// Postfix operators such as percent are written after their operand, and prefix ones
			// such as negate before it.
			if (term.IsPostfix)
			{
				term.AcceptChildren(this);
			}

			switch (term.Op)
			{
				case UnOp.Exponent: builder.Append('^'); break;
				case UnOp.Percent: builder.Append('%'); break;
				case UnOp.Negate: builder.Append('-'); break;
			}

			if (!term.IsPostfix)
			{
				term.AcceptChildren(this);
			}

			WriteEnclosedClose(term);
		}

		/// <summary>
		/// Accepts a visitor into a solid cell reference node.
		/// </summary>
		/// <param name="term">The node.</param>
		public override void Visit(SolidRef term)
		{
		}

		/// <summary>
		/// Accepts a visitor into a function call node.
		/// </summary>
		/// <param name="term">The node.</param>
		public override void Visit(FunctionCall term)
		{
			WriteEnclosedOpen(term);

			// OriginalName is passed through ArchAssist.ExprName before it is written.
			builder.Append(ArchAssist.ExprName(term.OriginalName));

			builder.Append('(');

			// Separators go only between arguments, so a call with no arguments is written as
			// "name()".
			for (int index = 0; index < term.Children.Count; index++)
			{
				term.Children[index].Accept(this);

				if (index != term.Children.Count - 1)
				{
					builder.Append(argSep);
				}
			}

			builder.Append(')');

			WriteEnclosedClose(term);
		}

		private void WriteEnclosedOpen(Term term)
		{
			if (term.Enclosed)
			{
				builder.Append('(');
			}
		}

		private void WriteEnclosedClose(Term term)
		{
			if (term.Enclosed)
			{
				builder.Append(')');
			}
		}

		/// <summary>
		/// Gets the text written by the visitor.
		/// </summary>
		public string Text
		{
			get { return builder.ToString(); }
		}
	}
}
