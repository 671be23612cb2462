/*
 * Models spreadsheet formulas as trees of expression nodes and provides visitors that walk those
 * trees to collect dependencies, rewrite cell references in place, or turn a tree back into
 * formula text. Each node's Accept calls the matching Visit method, and the base visitor's
 * defaults recurse into children in order, so a subclass overrides only the node kinds it needs.
 * Text fragments such as operators, separators and regex patterns come from a byte table loaded
 * once from an embedded resource and read by byte offset. Alongside the trees sit a date parsing
 * helper, a linear undo/redo history that can group commands into a composite, and a
 * reflection-based property undo action.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using IxvoTran.Spreadsheet.Wpf;
using IxvoTran.Spreadsheet.Wpf.Expressions;

namespace A
{
	/// <summary>
	/// Holds a byte table read once from an embedded manifest resource; Get pulls a length-prefixed
	/// string out of it at a given byte offset.
	/// </summary>
	internal class ResourceStrings
	{
		/// <summary>
		/// Filled by the static constructor and shared by every Get call.
		/// </summary>
		internal static readonly byte[] Data;

		static ResourceStrings()
		{
			if (ResourceStrings.Data == null)
			{
				// The resource name is kept as Base64 and decoded as UTF-8 before the lookup.
				string text = "TWluZEZ1c2lvbi5TcHJlYWRzaGVldC5XcGYk";
				byte[] bytes = Convert.FromBase64String(text);
				text = Encoding.UTF8.GetString(bytes, 0, bytes.Length);
				Stream manifestResourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(text);
				ResourceStrings.Data = VSH.EE(97L, manifestResourceStream);
			}
		}

		public ResourceStrings()
		{
		}

		/// <summary>
		/// The argument is a byte offset into Data, not a string index. The length prefix has three
		/// forms: top bit clear gives a one-byte length of 0 to 127; top bits 10 give a 14-bit
		/// length over two bytes; top bits 11 give a 30-bit length over four bytes. For example,
		/// bytes 0x81 0x04 give (0x01 &lt;&lt; 8) | 0x04 = 260 bytes, which is 130 UTF-16
		/// characters starting at offset + 2.
		/// </summary>
		internal static string Get(int num)
		{
			int num2 = 0;
			if ((ResourceStrings.Data[num] & 128) == 0)
			{
				num2 = (int)ResourceStrings.Data[num];
				num++;
			}
			else if ((ResourceStrings.Data[num] & 64) == 0)
			{
				num2 = ((int)(ResourceStrings.Data[num] & 63) << 8);
				num2 |= (int)ResourceStrings.Data[num + 1];
				num += 2;
			}
			else
			{
				num2 = ((int)(ResourceStrings.Data[num] & 63) << 24);
				num2 |= (int)ResourceStrings.Data[num + 1] << 16;
				num2 |= (int)ResourceStrings.Data[num + 2] << 8;
				num2 |= (int)ResourceStrings.Data[num + 3];
				num += 4;
			}
			// The masked prefix can never be negative, so only a zero length reaches this branch,
			// and no bytes are read.
			if (num2 < 1)
			{
				return string.Empty;
			}
			// The length counts bytes, so the decoded string has half that many characters, read
			// as little-endian UTF-16.
			string @string = Encoding.Unicode.GetString(ResourceStrings.Data, num, num2);
			// Interning means equal strings share one instance across all calls.
			return string.Intern(@string);
		}
	}
}
namespace A
{
	internal abstract class ExpressionVisitor
	{
		protected ExpressionVisitor()
		{
		}

		/// <summary>
		/// Every default descent goes through this one method, which lets a subclass observe entry
		/// into and exit from each node.
		/// </summary>
		protected virtual void VisitChildren(ExpressionNode node)
		{
			node.AcceptChildren(this);
		}

		public virtual void VisitReference(ReferenceNode node)
		{
			this.VisitChildren(node);
		}

		public virtual void VisitConstant(XDE node)
		{
			this.VisitChildren(node);
		}

		public virtual void VisitIdentifier(IdentifierNode node)
		{
			this.VisitChildren(node);
		}

		public virtual void VisitArray(ArrayNode node)
		{
			this.VisitChildren(node);
		}

		public virtual void VisitBinary(BinaryNode node)
		{
			this.VisitChildren(node);
		}

		public virtual void VisitUnary(UnaryNode node)
		{
			this.VisitChildren(node);
		}

		public virtual void VisitEmpty(EmptyNode node)
		{
			this.VisitChildren(node);
		}

		public virtual void VisitFunction(FunctionNode node)
		{
			this.VisitChildren(node);
		}
	}
}
namespace A
{
	/// <summary>
	/// Walks a tree once and gathers cell references, identifier names and three flags set by
	/// function nodes. Nothing is ever cleared, so reusing one instance on several trees merges
	/// their results.
	/// </summary>
	internal class DependencyCollector : ExpressionVisitor
	{
		/// <summary>
		/// Holds the ancestor chain of the node being visited; the top is the nearest parent.
		/// </summary>
		private Stack<ExpressionNode> nodeStack;

		private HashSet<CellRef> dependencies;

		private HashSet<string> identifiers;

		private bool isVolatile;

		private bool isDynamic;

		private bool isCustom;

		public DependencyCollector()
		{
			this.nodeStack = new Stack<ExpressionNode>();
			this.dependencies = new HashSet<CellRef>();
			this.identifiers = new HashSet<string>();
			this.isVolatile = false;
			this.isDynamic = false;
			this.isCustom = false;
		}

		/// <summary>
		/// Pushing before the descent and popping after it means that, while a child is visited,
		/// the stack holds exactly that child's ancestors.
		/// </summary>
		protected override void VisitChildren(ExpressionNode node)
		{
			this.nodeStack.Push(node);
			base.VisitChildren(node);
			this.nodeStack.Pop();
		}

		public override void VisitReference(ReferenceNode node)
		{
			// The base call pushes and then pops this node, so the loop below sees only its
			// ancestors, not the node itself.
			base.VisitReference(node);
			using (Stack<ExpressionNode>.Enumerator enumerator = this.nodeStack.GetEnumerator())
			{
				// Any enclosing function whose IsReferenceFunction is true, however far up, keeps
				// the reference out of the dependencies, not only a direct parent.
				while (enumerator.MoveNext())
				{
					ExpressionNode current = enumerator.Current;
					FunctionNode function = current as FunctionNode;
					if (function != null && function.IsReferenceFunction())
					{
						return;
					}
				}
			}
			// The set drops duplicates according to CellRef equality.
			this.dependencies.Add(node.CellRef);
		}

		public override void VisitIdentifier(IdentifierNode node)
		{
			base.VisitIdentifier(node);
			this.identifiers.Add(node.Identifier);
		}

		/// <summary>
		/// Children are visited first, so nested functions are flagged before their parent. Each
		/// flag stays true once any function in the tree sets it.
		/// </summary>
		public override void VisitFunction(FunctionNode node)
		{
			base.VisitFunction(node);
			if (node.IsVolatileFunction())
			{
				this.isVolatile = true;
			}
			if (node.IsDynamicFunction())
			{
				this.isDynamic = true;
			}
			if (node.IsCustomFunction())
			{
				this.isCustom = true;
			}
		}

		public IEnumerable<CellRef> Dependencies
		{
			get
			{
				return this.dependencies;
			}
		}

		public IEnumerable<string> Identifiers
		{
			get
			{
				return this.identifiers;
			}
		}

		public bool IsVolatile
		{
			get
			{
				return this.isVolatile;
			}
		}

		public bool IsDynamic
		{
			get
			{
				return this.isDynamic;
			}
		}

		public bool IsCustom
		{
			get
			{
				return this.isCustom;
			}
		}
	}
}
namespace A
{
	/// <summary>
	/// Applies the transform to every reference node, changing the tree in place, and records the
	/// resulting references and whether any of them changed.
	/// </summary>
	internal class ReferenceRewriter : ExpressionVisitor
	{
		private Func<CellRef, CellRef> transform;

		private HashSet<CellRef> dependencies;

		private bool causedChanges;

		public ReferenceRewriter(Func<CellRef, CellRef> transform)
		{
			this.transform = transform;
			this.dependencies = new HashSet<CellRef>();
		}

		public override void VisitReference(ReferenceNode node)
		{
			base.VisitReference(node);
			CellRef other = node.CellRef;
			// The transform runs once per reference node, and the setter wraps the result in a new
			// Reference.
			node.CellRef = this.transform.Invoke(node.CellRef);
			// object.Equals is used, so a transform that returns an equal but different instance
			// does not count as a change.
			if (!object.Equals(other, node.CellRef))
			{
				this.causedChanges = true;
			}
			// The new value is recorded, not the old one. Unlike DependencyCollector, references
			// under reference functions are included as well.
			this.dependencies.Add(node.CellRef);
		}

		public IEnumerable<CellRef> Dependencies
		{
			get
			{
				return this.dependencies;
			}
		}

		public bool CausedChanges
		{
			get
			{
				return this.causedChanges;
			}
		}
	}
}
namespace A
{
	/// <summary>
	/// Rebuilds formula text by appending each node to one shared builder; Text returns everything
	/// appended so far, so each tree needs a fresh instance.
	/// </summary>
	internal class ExpressionFormatter : ExpressionVisitor
	{
		private StringBuilder builder;

		private IFormatProvider formatProvider;

		private string argumentSeparator;

		public ExpressionFormatter(IFormatProvider formatProvider)
		{
			this.formatProvider = formatProvider;
			this.builder = new StringBuilder();
			NumberFormatInfo numberFormatInfo = (NumberFormatInfo)formatProvider.GetFormat(typeof(NumberFormatInfo));
			// When the culture's decimal separator equals string 1596, arguments are separated
			// with string 1536; otherwise string 1596 itself is used.
			if (numberFormatInfo.NumberDecimalSeparator == ResourceStrings.Get(1596))
			{
				this.argumentSeparator = ResourceStrings.Get(1536);
				return;
			}
			this.argumentSeparator = ResourceStrings.Get(1596);
		}

		public override void VisitReference(ReferenceNode node)
		{
			this.OpenParenthesis(node);
			this.builder.Append(node.CellRef.ToString());
			this.CloseParenthesis(node);
		}

		public override void VisitConstant(XDE node)
		{
			this.OpenParenthesis(node);
			// Text values get string 1520 written before and after them; other values are written
			// without it.
			if (node.Value is Text)
			{
				this.builder.AppendFormat(ResourceStrings.Get(1520), new object[0]);
			}
			// Formatting goes through the supplied provider, so numbers follow its culture.
			this.builder.AppendFormat(this.formatProvider, ResourceStrings.Get(1523), new object[]
			{
				node.Value
			});
			if (node.Value is Text)
			{
				this.builder.AppendFormat(ResourceStrings.Get(1520), new object[0]);
			}
			this.CloseParenthesis(node);
		}

		public override void VisitIdentifier(IdentifierNode node)
		{
			this.OpenParenthesis(node);
			this.builder.Append(node.Identifier);
			this.CloseParenthesis(node);
		}

		/// <summary>
		/// Children are laid out row by row. After every Columns-th child string 1533 is written,
		/// otherwise 1536, and nothing after the last. With Columns = 3 and six children, 1536
		/// follows indices 0, 1, 3 and 4, and 1533 follows index 2. Columns must be non-zero once
		/// there are two or more children, because of the modulo.
		/// </summary>
		public override void VisitArray(ArrayNode node)
		{
			this.OpenParenthesis(node);
			this.builder.Append(ResourceStrings.Get(1530));
			for (int i = 0; i < node.Children.Count; i++)
			{
				node.Children[i].Accept(this);
				if (i != node.Children.Count - 1)
				{
					if ((i + 1) % node.Columns == 0)
					{
						this.builder.Append(ResourceStrings.Get(1533));
					}
					else
					{
						this.builder.Append(ResourceStrings.Get(1536));
					}
				}
			}
			this.builder.Append(ResourceStrings.Get(1539));
			this.CloseParenthesis(node);
		}

		/// <summary>
		/// Writes the left child, then the operator text, then the right child, so Children[0] and
		/// Children[1] must both exist. An operator missing from the switch leaves the two operands
		/// side by side with nothing between them.
		/// </summary>
		public override void VisitBinary(BinaryNode node)
		{
			this.OpenParenthesis(node);
			node.Children[0].Accept(this);
			switch (node.Op)
			{
			case EUE.EE:
				this.builder.Append(ResourceStrings.Get(1542));
				break;
			case EUE.CE:
				this.builder.Append(ResourceStrings.Get(1545));
				break;
			case EUE.J:
				this.builder.Append(ResourceStrings.Get(1548));
				break;
			case EUE.I:
				this.builder.Append(ResourceStrings.Get(1551));
				break;
			case EUE.K:
				this.builder.Append(ResourceStrings.Get(1554));
				break;
			case EUE.JE:
				this.builder.Append(ResourceStrings.Get(1557));
				break;
			case EUE.V:
				this.builder.Append(ResourceStrings.Get(1560));
				break;
			case EUE.W:
				this.builder.Append(ResourceStrings.Get(1563));
				break;
			case EUE.O:
				this.builder.Append(ResourceStrings.Get(1568));
				break;
			case EUE.U:
				this.builder.Append(ResourceStrings.Get(1571));
				break;
			case EUE.P:
				this.builder.Append(ResourceStrings.Get(1576));
				break;
			case EUE.FE:
				this.builder.Append(ResourceStrings.Get(1579));
				break;
			case EUE.HE:
				this.builder.Append(ResourceStrings.Get(1584));
				break;
			}
			node.Children[1].Accept(this);
			this.CloseParenthesis(node);
		}

		public override void VisitUnary(UnaryNode node)
		{
			this.OpenParenthesis(node);
			// Only the postfix operator writes its operand first; all others write the operator
			// and then the operand.
			if (node.IsPostfix)
			{
				node.AcceptChildren(this);
			}
			switch (node.Op)
			{
			case CUE.I:
				this.builder.Append(ResourceStrings.Get(1584));
				break;
			case CUE.K:
				this.builder.Append(ResourceStrings.Get(1587));
				break;
			case CUE.J:
				this.builder.Append(ResourceStrings.Get(1542));
				break;
			}
			if (!node.IsPostfix)
			{
				node.AcceptChildren(this);
			}
			this.CloseParenthesis(node);
		}

		/// <summary>
		/// Writes nothing, not even parentheses, even when Enclosed is set.
		/// </summary>
		public override void VisitEmpty(EmptyNode node)
		{
		}

		public override void VisitFunction(FunctionNode node)
		{
			this.OpenParenthesis(node);
			// Built from OriginalName rather than the upper-cased Name.
			this.builder.Append(LLH.HE(node.OriginalName));
			this.builder.Append(ResourceStrings.Get(1590));
			for (int i = 0; i < node.Children.Count; i++)
			{
				node.Children[i].Accept(this);
				// Separators go only between arguments, so an empty argument shows up as two
				// separators next to each other.
				if (i != node.Children.Count - 1)
				{
					this.builder.Append(this.argumentSeparator);
				}
			}
			this.builder.Append(ResourceStrings.Get(1593));
			this.CloseParenthesis(node);
		}

		/// <summary>
		/// Enclosed wraps a node in strings 1590 and 1593, the same pair a function writes around
		/// its argument list.
		/// </summary>
		private void OpenParenthesis(ExpressionNode node)
		{
			if (node.Enclosed)
			{
				this.builder.Append(ResourceStrings.Get(1590));
			}
		}

		private void CloseParenthesis(ExpressionNode node)
		{
			if (node.Enclosed)
			{
				this.builder.Append(ResourceStrings.Get(1593));
			}
		}

		public string Text
		{
			get
			{
				return this.builder.ToString();
			}
		}
	}
}
namespace A
{
	/// <summary>
	/// Base of every tree node: each node owns its child list and an Enclosed flag, and subclasses
	/// add their own payload, visitor dispatch and evaluation.
	/// </summary>
	internal abstract class ExpressionNode
	{
		private List<ExpressionNode> children;

		private bool enclosed;

		protected abstract ExpressionNode CreateCopy();

		public abstract void Accept(ExpressionVisitor visitor);

		public abstract object Evaluate(YJH evaluator);

		protected ExpressionNode()
		{
			this.children = new List<ExpressionNode>();
		}

		/// <summary>
		/// Makes a deep copy. CreateCopy rebuilds only the subclass payload, and this method then
		/// copies Enclosed and attaches recursive clones of every child.
		/// </summary>
		public virtual ExpressionNode Clone()
		{
			ExpressionNode node = this.CreateCopy();
			node.enclosed = this.enclosed;
			foreach (ExpressionNode current in this.children)
			{
				node.children.Add(current.Clone());
			}
			return node;
		}

		public void AcceptChildren(ExpressionVisitor visitor)
		{
			foreach (ExpressionNode current in this.children)
			{
				current.Accept(visitor);
			}
		}

		/// <summary>
		/// Returns the live list, so a caller that adds or removes items changes the tree directly.
		/// </summary>
		public List<ExpressionNode> Children
		{
			get
			{
				return this.children;
			}
		}

		public bool Enclosed
		{
			get
			{
				return this.enclosed;
			}
			set
			{
				this.enclosed = value;
			}
		}
	}
}
namespace A
{
	internal class ReferenceNode : ExpressionNode
	{
		private Reference reference;

		/// <summary>
		/// The CellRef is kept inside a Reference wrapper, and Evaluate hands back that wrapper
		/// itself instead of the contents of a cell.
		/// </summary>
		public ReferenceNode(CellRef cellRef)
		{
			this.reference = new Reference(cellRef);
		}

		protected override ExpressionNode CreateCopy()
		{
			return new ReferenceNode(this.CellRef);
		}

		public override void Accept(ExpressionVisitor visitor)
		{
			visitor.VisitReference(this);
		}

		public override object Evaluate(YJH evaluator)
		{
			return this.reference;
		}

		public CellRef CellRef
		{
			get
			{
				return this.reference.Value;
			}
			// The setter replaces the wrapper instead of changing it, so a Reference already
			// returned by Evaluate is left untouched here.
			set
			{
				this.reference = new Reference(value);
			}
		}
	}
}
namespace A
{
	internal class IdentifierNode : ExpressionNode
	{
		private string identifier;

		public IdentifierNode(string identifier)
		{
			this.identifier = identifier;
		}

		protected override ExpressionNode CreateCopy()
		{
			return new IdentifierNode(this.identifier);
		}

		public override void Accept(ExpressionVisitor visitor)
		{
			visitor.VisitIdentifier(this);
		}

		/// <summary>
		/// Lookup of the name is left to the evaluator, which receives itself as the first
		/// argument.
		/// </summary>
		public override object Evaluate(YJH evaluator)
		{
			return evaluator.EvaluateIdentifier(evaluator, this.identifier);
		}

		public string Identifier
		{
			get
			{
				return this.identifier;
			}
		}
	}
}
namespace A
{
	internal class ArrayNode : ExpressionNode
	{
		private int columns;

		private int rows;

		public ArrayNode(int columns, int rows)
		{
			this.columns = columns;
			this.rows = rows;
		}

		protected override ExpressionNode CreateCopy()
		{
			return new ArrayNode(this.columns, this.rows);
		}

		public override void Accept(ExpressionVisitor visitor)
		{
			visitor.VisitArray(this);
		}

		/// <summary>
		/// The result is indexed [column, row], and child i goes to column i % columns, row i /
		/// columns. With columns = 2, child 3 lands at [1, 1]. The child count must not exceed
		/// columns × rows; with fewer children the trailing cells stay null.
		/// </summary>
		public override object Evaluate(YJH evaluator)
		{
			Base[,] array = new Base[this.columns, this.rows];
			for (int i = 0; i < base.Children.Count; i++)
			{
				array[i % this.columns, i / this.columns] = evaluator.YH<Base>(base.Children[i]);
			}
			return new MLH(array);
		}

		public int Columns
		{
			get
			{
				return this.columns;
			}
		}

		public int Rows
		{
			get
			{
				return this.rows;
			}
		}
	}
}
namespace A
{
	internal class BinaryNode : ExpressionNode
	{
		private EUE op;

		public BinaryNode(EUE op)
		{
			this.op = op;
		}

		protected override ExpressionNode CreateCopy()
		{
			return new BinaryNode(this.op);
		}

		public override void Accept(ExpressionVisitor visitor)
		{
			visitor.VisitBinary(this);
		}

		/// <summary>
		/// Both operands are evaluated left to right before the operator runs, with no
		/// short-circuit. An OverflowException becomes an error value, while any other exception
		/// propagates.
		/// </summary>
		public override object Evaluate(YJH evaluator)
		{
			object obj = evaluator.UH(base.Children[0]);
			object obj2 = evaluator.UH(base.Children[1]);
			object result;
			try
			{
				result = HCH.I(obj, obj2, this.op, evaluator);
			}
			catch (OverflowException)
			{
				result = Error.SE.OC(ResourceStrings.Get(1599));
			}
			return result;
		}

		public EUE Op
		{
			get
			{
				return this.op;
			}
		}
	}
}
namespace A
{
	internal class UnaryNode : ExpressionNode
	{
		private CUE op;

		public UnaryNode(CUE op)
		{
			this.op = op;
		}

		protected override ExpressionNode CreateCopy()
		{
			return new UnaryNode(this.op);
		}

		public override void Accept(ExpressionVisitor visitor)
		{
			visitor.VisitUnary(this);
		}

		/// <summary>
		/// Overflow is caught and turned into the same error value as in BinaryNode.
		/// </summary>
		public override object Evaluate(YJH evaluator)
		{
			object obj = evaluator.UH(base.Children[0]);
			object result;
			try
			{
				result = HCH.I(obj, this.op, evaluator);
			}
			catch (OverflowException)
			{
				result = Error.SE.OC(ResourceStrings.Get(1599));
			}
			return result;
		}

		public CUE Op
		{
			get
			{
				return this.op;
			}
		}

		public bool IsPostfix
		{
			get
			{
				// Only CUE.K counts as postfix, and the formatter relies on this to order the
				// operand and the operator.
				return this.op == CUE.K;
			}
		}
	}
}
namespace A
{
	internal class EmptyNode : ExpressionNode
	{
		public EmptyNode()
		{
		}

		protected override ExpressionNode CreateCopy()
		{
			return new EmptyNode();
		}

		public override void Accept(ExpressionVisitor visitor)
		{
			visitor.VisitEmpty(this);
		}

		/// <summary>
		/// Has no children and evaluates to null.
		/// </summary>
		public override object Evaluate(YJH evaluator)
		{
			return null;
		}
	}
}
namespace A
{
	internal class FunctionNode : ExpressionNode
	{
		private string originalName;

		private string name;

		/// <summary>
		/// The upper-cased invariant name drives evaluation and the classification queries, so
		/// those are case-insensitive. The original spelling is kept for formatting and cloning.
		/// </summary>
		public FunctionNode(string name)
		{
			this.originalName = name;
			this.name = name.ToUpperInvariant();
		}

		protected override ExpressionNode CreateCopy()
		{
			return new FunctionNode(this.originalName);
		}

		public override void Accept(ExpressionVisitor visitor)
		{
			visitor.VisitFunction(this);
		}

		/// <summary>
		/// Children are passed unevaluated, so the invoked function decides how to evaluate its
		/// arguments.
		/// </summary>
		public override object Evaluate(YJH evaluator)
		{
			// For reference functions, OH runs before the call and BH runs in the finally block,
			// so the two stay paired even if the call throws.
			if (this.IsReferenceFunction())
			{
				evaluator.OH();
			}
			object result;
			try
			{
				result = evaluator.InvokeFunction(evaluator, this.name, base.Children);
			}
			finally
			{
				if (this.IsReferenceFunction())
				{
					evaluator.BH();
				}
			}
			return result;
		}

		public bool IsReferenceFunction()
		{
			return XXE.UE(this.name);
		}

		public bool IsVolatileFunction()
		{
			return XXE.PE(this.name);
		}

		public bool IsDynamicFunction()
		{
			return XXE.XE(this.name);
		}

		public bool IsCustomFunction()
		{
			return XXE.YE(this.name);
		}

		public string OriginalName
		{
			get
			{
				return this.originalName;
			}
		}

		public string Name
		{
			get
			{
				return this.name;
			}
		}
	}
}
namespace A
{
	internal static class DateTimeHelper
	{
		private static Regex rejectedPattern;

		private static Regex separatorPattern;

		static DateTimeHelper()
		{
			DateTimeHelper.rejectedPattern = new Regex(ResourceStrings.Get(1616), RegexOptions.Compiled);
			DateTimeHelper.separatorPattern = new Regex(ResourceStrings.Get(1657), RegexOptions.Compiled);
		}

		/// <summary>
		/// The out value is set by DateTime.TryParse even when IsAcceptedDate then rejects the
		/// text, so callers must check the return value.
		/// </summary>
		public static bool TryParse(string text, DateTimeStyles styles, IFormatProvider provider, out DateTime result)
		{
			return DateTime.TryParse(text, provider, styles, out result) && DateTimeHelper.IsAcceptedDate(text, provider);
		}

		/// <summary>
		/// A pattern rejects the text only if it matches the entire string. The second pattern
		/// applies only when the provider is a CultureInfo whose date separator differs from string
		/// 1551; any other provider skips it.
		/// </summary>
		private static bool IsAcceptedDate(string text, IFormatProvider provider)
		{
			Match match = DateTimeHelper.rejectedPattern.Match(text);
			if (match.Success && match.Length == text.Length)
			{
				return false;
			}
			CultureInfo cultureInfo = provider as CultureInfo;
			if (cultureInfo != null && cultureInfo.DateTimeFormat.DateSeparator != ResourceStrings.Get(1551))
			{
				match = DateTimeHelper.separatorPattern.Match(text);
				if (match.Success && match.Length == text.Length)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Saturday and Sunday count as the weekend whatever the culture.
		/// </summary>
		public static bool IsWeekend(this DateTime date)
		{
			return date.DayOfWeek == DayOfWeek.Saturday || date.DayOfWeek == DayOfWeek.Sunday;
		}

		public static bool IsWeekday(this DateTime date)
		{
			return date.DayOfWeek != DayOfWeek.Saturday && date.DayOfWeek != DayOfWeek.Sunday;
		}
	}
}
namespace A
{
	/// <summary>
	/// Keeps a linear history in which currentIndex points at the last applied command, with -1
	/// meaning none. Commands after the cursor form the redo tail.
	/// </summary>
	internal class UndoManager
	{
		private Workbook workbook;

		private List<Command> commands;

		private CompositeCommand compositeCommand;

		private int currentIndex;

		private int compositeDepth;

		public UndoManager(Workbook workbook)
		{
			this.workbook = workbook;
			this.commands = new List<Command>();
			this.currentIndex = -1;
		}

		/// <summary>
		/// The command runs at once, and one whose Execute returns false is dropped. While a
		/// composite is open, it joins the composite instead of the history.
		/// </summary>
		public void Execute(Command command)
		{
			if (!command.Execute())
			{
				return;
			}
			if (this.compositeCommand == null)
			{
				this.Record(command);
				return;
			}
			this.compositeCommand.Commands.Add(command);
		}

		/// <summary>
		/// Commands without effect are skipped. Recording discards the redo tail: with five
		/// commands and the cursor at 2, indices 3 and 4 are removed and the new command becomes
		/// index 3.
		/// </summary>
		private void Record(Command command)
		{
			if (!command.HasEffect)
			{
				return;
			}
			if (this.currentIndex < this.commands.Count - 1)
			{
				this.commands.RemoveRange(this.currentIndex + 1, this.commands.Count - this.currentIndex - 1);
			}
			this.commands.Add(command);
			this.currentIndex++;
			this.workbook.PO();
		}

		/// <summary>
		/// Nested calls share one composite, and the depth counts nesting so that only the
		/// outermost EndComposite closes it.
		/// </summary>
		public CompositeCommand BeginComposite()
		{
			if (this.compositeCommand == null)
			{
				this.compositeCommand = new CompositeCommand(this.workbook);
			}
			this.compositeDepth++;
			return this.compositeCommand;
		}

		public void EndComposite()
		{
			this.EndComposite(true);
		}

		/// <summary>
		/// Calling this without a matching BeginComposite throws. Only the call that brings the
		/// depth back to zero uses its commit flag: on commit the composite is recorded and marked
		/// Executed, otherwise it is cancelled. Either way it is then released.
		/// </summary>
		public void EndComposite(bool commit)
		{
			if (this.compositeDepth == 0)
			{
				throw new InvalidOperationException(ResourceStrings.Get(3419));
			}
			this.compositeDepth--;
			if (this.compositeDepth == 0)
			{
				if (commit)
				{
					this.Record(this.compositeCommand);
					this.compositeCommand.Executed = true;
				}
				else
				{
					this.compositeCommand.Cancel();
				}
				this.compositeCommand = null;
			}
		}

		public void Undo()
		{
			if (this.CanUndo)
			{
				Command command = this.commands[this.currentIndex];
				// Undo runs before the cursor moves back, and Redo moves the cursor forward before
				// it runs, so the cursor always points at the last applied command.
				command.Undo();
				this.currentIndex--;
				this.workbook.YO(command);
				this.workbook.PO();
			}
		}

		public void Redo()
		{
			if (this.CanRedo)
			{
				this.currentIndex++;
				Command command = this.commands[this.currentIndex];
				command.Redo();
				this.workbook.XO(command);
				this.workbook.PO();
			}
		}

		internal bool CanUndo
		{
			get
			{
				return this.currentIndex >= 0;
			}
		}

		internal bool CanRedo
		{
			get
			{
				return this.currentIndex < this.commands.Count - 1;
			}
		}
	}
}
namespace A
{
	internal abstract class UndoAction
	{
		public abstract void Redo();

		public abstract void Undo();

		protected UndoAction()
		{
		}
	}
}
namespace A
{
	/// <summary>
	/// Finds a property by name on the target's runtime type, public or not, and sets the stored
	/// old or new value. Neither method reads the current value, and a property that cannot be
	/// written is silently left alone.
	/// </summary>
	internal class PropertyChangeAction : UndoAction
	{
		private object target;

		private string propertyName;

		private object oldValue;

		private object newValue;

		public PropertyChangeAction(object target, string propertyName, object oldValue, object newValue)
		{
			this.target = target;
			this.propertyName = propertyName;
			this.oldValue = oldValue;
			this.newValue = newValue;
		}

		public override void Redo()
		{
			PropertyInfo property = this.target.GetType().GetProperty(this.propertyName, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
			if (property.CanWrite)
			{
				property.SetValue(this.target, this.newValue, null);
			}
		}

		public override void Undo()
		{
			PropertyInfo property = this.target.GetType().GetProperty(this.propertyName, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
			if (property.CanWrite)
			{
				property.SetValue(this.target, this.oldValue, null);
			}
		}
	}
}
