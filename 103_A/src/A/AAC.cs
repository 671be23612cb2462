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
	internal abstract class Node
	{
		/// <summary>
		/// Default visit for every node kind descends into the children, so subclasses override
		/// only the kinds they handle and call base to keep walking.
		/// </summary>
		protected Node()
		{
		}

		/// <summary>
		/// Visits the children of the specified node.
		/// </summary>
		/// <param name="visitor">The node.</param>
		protected virtual void DoAccept(Term visitor)
		{
			visitor.AcceptChildren(this);
		}

		/// <summary>
		/// Accepts a visitor into a free cell reference node.
		/// </summary>
		/// <param name="visitor">The visitor.</param>
		public virtual void Visit(FreeRef visitor)
		{
			DoAccept(visitor);
		}

		/// <summary>
		/// Accepts a visitor into a literal node.
		/// </summary>
		/// <param name="visitor">The visitor.</param>
		public virtual void Visit(Literal visitor)
		{
			DoAccept(visitor);
		}

		/// <summary>
		/// Accepts a visitor into an identifier node.
		/// </summary>
		/// <param name="visitor">The visitor.</param>
		public virtual void Visit(Identifier visitor)
		{
			DoAccept(visitor);
		}

		/// <summary>
		/// Accepts a visitor into an array node.
		/// </summary>
		/// <param name="visitor">The visitor.</param>
		public virtual void Visit(ArrayExpr visitor)
		{
			DoAccept(visitor);
		}

		/// <summary>
		/// Accepts a visitor into a binary operation node.
		/// </summary>
		/// <param name="visitor">The visitor.</param>
		public virtual void Visit(BinaryOperation visitor)
		{
			DoAccept(visitor);
		}

		/// <summary>
		/// Accepts a visitor into a unary operation node.
		/// </summary>
		/// <param name="visitor">The visitor.</param>
		public virtual void Visit(UnaryOperation visitor)
		{
			DoAccept(visitor);
		}

		/// <summary>
		/// Accepts a visitor into a solid cell reference node.
		/// </summary>
		/// <param name="visitor">The visitor.</param>
		public virtual void Visit(SolidRef visitor)
		{
			DoAccept(visitor);
		}

		/// <summary>
		/// Accepts a visitor into a function call node.
		/// </summary>
		/// <param name="visitor">The visitor.</param>
		public virtual void Visit(FunctionCall visitor)
		{
			DoAccept(visitor);
		}
	}

	/// <summary>
	/// Serializes a formula syntax tree into a string using the specified culture settings.
	/// </summary>
	internal class Writer : Node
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
		/// <param name="visitor">The visitor.</param>
		public override void Visit(FreeRef visitor)
		{
			// Enclosed nodes are wrapped in parentheses so that the grouping of the parsed formula
			// survives being written back out.
			WriteEnclosedOpen(visitor);

			builder.Append(visitor.CellRef.ToString());

			WriteEnclosedClose(visitor);
		}

		/// <summary>
		/// Accepts a visitor into a literal node.
		/// </summary>
		/// <param name="visitor">The visitor.</param>
		public override void Visit(Literal visitor)
		{
			WriteEnclosedOpen(visitor);

			if (visitor.Value is Text)
				builder.AppendFormat("\"");

			// Values are formatted with the writer's culture, so numbers use that culture's
			// decimal separator. Only Text values are wrapped in double quotes.
			builder.AppendFormat(culture, "{0}", visitor.Value);

			if (visitor.Value is Text)
				builder.AppendFormat(@"""");

			WriteEnclosedClose(visitor);
		}

		/// <summary>
		/// Accepts a visitor into an identifier node.
		/// </summary>
		/// <param name="visitor">The visitor.</param>
		public override void Visit(Identifier visitor)
		{
			WriteEnclosedOpen(visitor);

			builder.Append(visitor.Identifier);

			WriteEnclosedClose(visitor);
		}

		/// <summary>
		/// Accepts a visitor into an array node.
		/// </summary>
		/// <param name="visitor">The visitor.</param>
		public override void Visit(ArrayExpr visitor)
		{
			WriteEnclosedOpen(visitor);
			builder.Append("{");
			for (int index = 0; index < visitor.Children.Count; index++)
			{
				visitor.Children[index].Accept(this);

				if (index != visitor.Children.Count - 1)
				{
					// Children are stored row by row. After every Columns items a row separator ";
					// " is written instead of ",". For example, with 2 columns and 4 items the
					// output is {a,b; c,d}.
					if ((index + 1) % visitor.Columns == 0)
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
			WriteEnclosedClose(visitor);
		}

		/// <summary>
		/// Accepts a visitor into a binary operation node.
		/// </summary>
		/// <param name="visitor">The visitor.</param>
		public override void Visit(BinaryOperation visitor)
		{
			WriteEnclosedOpen(visitor);

			// A binary node is expected to have exactly two children, the left and right operands.
			// Operators without a case here write nothing between them.
			visitor.Children[0].Accept(this);

			switch (visitor.Op)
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

			visitor.Children[1].Accept(this);

			WriteEnclosedClose(visitor);
		}

		/// <summary>
		/// Accepts a visitor into a unary operation node.
		/// </summary>
		/// <param name="visitor">The visitor.</param>
		public override void Visit(UnaryOperation visitor)
		{
			WriteEnclosedOpen(visitor);

			// Postfix operators such as percent are written after their operand, and prefix ones
			// such as negate before it.
			if (visitor.IsPostfix)
			{
				visitor.AcceptChildren(this);
			}

			switch (visitor.Op)
			{
				case UnOp.Exponent: builder.Append('^'); break;
				case UnOp.Percent: builder.Append('%'); break;
				case UnOp.Negate: builder.Append('-'); break;
			}

			if (!visitor.IsPostfix)
			{
				visitor.AcceptChildren(this);
			}

			WriteEnclosedClose(visitor);
		}

		/// <summary>
		/// Accepts a visitor into a solid cell reference node.
		/// </summary>
		/// <param name="visitor">The visitor.</param>
		public override void Visit(SolidRef visitor)
		{
		}

		/// <summary>
		/// Accepts a visitor into a function call node.
		/// </summary>
		/// <param name="visitor">The visitor.</param>
		public override void Visit(FunctionCall visitor)
		{
			WriteEnclosedOpen(visitor);

			// OriginalName is passed through ArchAssist.ExprName before it is written.
			builder.Append(ArchAssist.ExprName(visitor.OriginalName));

			builder.Append('(');

			// Separators go only between arguments, so a call with no arguments is written as
			// "name()".
			for (int index = 0; index < visitor.Children.Count; index++)
			{
				visitor.Children[index].Accept(this);

				if (index != visitor.Children.Count - 1)
				{
					builder.Append(argSep);
				}
			}

			builder.Append(')');

			WriteEnclosedClose(visitor);
		}

		private void WriteEnclosedOpen(Term visitor)
		{
			if (visitor.Enclosed)
			{
				builder.Append('(');
			}
		}

		private void WriteEnclosedClose(Term visitor)
		{
			if (visitor.Enclosed)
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
