using System.Collections.Generic;
using IxvoTran.Spreadsheet.Wpf.Expressions;
using CellRef = IxvoTran.Spreadsheet.Wpf.CellRef;
using CellIndex = IxvoTran.Spreadsheet.Wpf.CellIndex;

namespace A {
	internal abstract class IIK {
		private bool enclosed;
		private List<IIK> children;
		public abstract void PE(QIK visitor);
		public abstract object BE(WDK evaluator);
		protected IIK() { this.children = new List<IIK>(); }
		protected abstract IIK KE();
		/// <summary>
		/// Deep copy. KE builds a new node carrying only the subclass's own fields, with the empty
		/// child list from the constructor. This method must therefore copy Enclosed and clone
		/// every child recursively, in order, or the copy would lose its subtree.
		/// </summary>
		public virtual IIK EE() {
			IIK copy = this.KE();
			copy.Enclosed = this.Enclosed;
			using (List<IIK>.Enumerator enumerator = this.children.
				GetEnumerator()) {
				while (enumerator.MoveNext()) {
					IIK current
					 = enumerator.Current;
					copy.children.Add(
					 current.EE());
				}
			}
			return copy;
		}
		/// <summary>
		/// Visits only the direct children, each through its own PE so the matching visitor
		/// overload runs. Descending further is left to the visitor.
		/// </summary>
		public void OE(QIK visitor) {
			using (List<IIK>.Enumerator enumerator = this.children.
					GetEnumerator()) {
				while (enumerator.MoveNext()) {
					IIK current =
						enumerator.Current;
					current.PE(visitor);
				}
			}
		}
		public List<IIK> Children {
			get {
				return this.children;
			}
		}
		public bool Enclosed {
			get {
				return this.enclosed;
			}
			set {
				this.enclosed = value;
			}
		}
	}

	internal class FIK : IIK {
		/// <summary>
		/// BE hands back this Reference object itself, not a cell value. The setter swaps in a new
		/// Reference instead of changing the existing one.
		/// </summary>
		private Reference reference;
		public FIK(CellRef cellRef) {
			this.reference = new Reference(cellRef);
		}
		protected override IIK KE() {
			return new FIK(this.CellRef);
		}
		public override void PE(QIK visitor) {
			visitor.BE(this);
		}
		public override object BE(WDK evaluator) {
			return this.reference;
		}
		public CellRef CellRef {
			get {
				return this.reference.Value;
			}
			set {
				this.reference = new Reference(value);
			}
		}
	}
	internal class CIK : IIK {
		private Base value;
		public CIK(Base value) {
			this.value = value;
		}
		protected override IIK KE() {
			// The copy refers to the same Base object; it does not duplicate it.
			return new CIK(this.value);
		}
		public override void PE(QIK visitor) {
			visitor.OE(this);
		}
		public override object BE(WDK evaluator) {
			return this.value;
		}
		public Base Value {
			get {
				return this.value;
			}
		}
	}
	internal class TIK : IIK {
		private string identifier;
		public TIK(string identifier) {
			this.identifier = identifier;
		}
		protected override IIK KE() {
			return new TIK(this.identifier);
		}
		public override void PE(QIK visitor) {
			visitor.XE(this);
		}
		public override object BE(WDK evaluator) {
			// The identifier is resolved only at evaluation time, by the evaluator, which also
			// receives itself as the first argument.
			return evaluator.EvaluateIdentifier(
				evaluator, this.identifier
			);
		}
		public string Identifier {
			get {
				return this.identifier;
			}
		}
	}
	internal class LIK : IIK {
		private int columns;
		private int rows;
		public LIK(int columns, int rows) {
			this.columns = columns;
			this.rows = rows;
		}
		protected override IIK KE() {
			return new LIK(this.columns, this.rows);
		}
		public override void PE(QIK visitor) {
			visitor.ME(this);
		}
		public override object BE(WDK evaluator) {
			// Children are stored row by row into a [column, row] array. With 3 columns, child 5
			// goes to column 5 % 3 = 2, row 5 / 3 = 1. Slots past the last child stay null.
			Base[,] items = new Base[this.columns, this.rows];
			int index = 0; while (index < this.Children.Count) {
				items[index % this.columns, index / this.columns] =
						evaluator.WE<Base>(this.Children[index]);
				index++;
			}
			return new RFK(
				items
			);
		}
		public int Columns {
			get {
				return this.columns;
			}
		}
		public int Rows {
			get {
				return this.rows;
			}
		}
	}
	internal class HIK : IIK {
		private SIK op;
		public HIK(SIK op) {
			this.op = op;
		}
		protected override IIK KE() {
			return new HIK(this.op);
		}
		public override void PE(QIK visitor) {
			visitor.VE(this);
		}
		public override object BE(WDK evaluator) {
			// Both operands are evaluated, left then right, before they are combined, so children
			// 0 and 1 must exist.
			object left = evaluator.SE(this.Children[0]);
			object right = evaluator.SE(this.Children[1]);
			// An OverflowException from the operation becomes an error value that is returned
			// rather than thrown.
			try {
				return CDK.P(
					left, right, this.op, evaluator
				);
			} catch (System.OverflowException) {
				return Error.ME.WP(
					PTK.P(49530)
				);
			}
		}
		public SIK Op {
			get {
				return this.op;
			}
		}
	}
	internal class GIK : IIK {
		private RIK op;
		public GIK(RIK op) {
			this.op = op;
		}
		protected override IIK KE() {
			return new GIK(this.op);
		}
		public override void PE(QIK visitor) {
			visitor.DE(this);
		}
		public override object BE(WDK evaluator) {
			object operand = evaluator.SE(this.Children[0]);
			try {
				return CDK.P(
					operand, this.op, evaluator
				);
			} catch (System.OverflowException) {
				return Error.ME.WP(
					PTK.P(49530)
				);
			}
		}
		public RIK Op {
			get {
				return this.op;
			}
		}
		/// <summary>
		/// Only RIK.O counts as postfix. JIK creates it for LFK.HE elements, while FE and CE with
		/// one child give RIK.K and RIK.P.
		/// </summary>
		public bool IsPostfix {
			get {
				return this.op == RIK.O;
			}
		}
	}
	internal class WIK : IIK {
		protected override IIK KE() {
			return new WIK();
		}
		public override void PE(QIK visitor) {
			visitor.IE(this);
		}
		public override object BE(WDK evaluator) {
			// JIK creates this node for a null parse element, and it evaluates to null.
			return null;
		}
	}
	internal class UIK : IIK {
		private string originalName;
		private string name;
		public UIK(string name) {
			// The name is upper-cased with the invariant culture, so the VIK checks and
			// InvokeFunction always see an upper-case name. The text as written is kept in
			// originalName.
			this.originalName = name; this.name = name.ToUpperInvariant();
		}
		protected override IIK KE() {
			return new UIK(this.name);
		}
		public override void PE(QIK visitor) {
			visitor.FE(this);
		}
		public override object BE(WDK evaluator) {
			// When XE holds, CE runs before the call and TE runs in the finally block, so the two
			// stay paired even if InvokeFunction throws.
			if (this.XE()) {
				evaluator.CE();
			}
			try {
				// Children are passed as nodes, not values, so their evaluation is left to the
				// callee.
				return evaluator.InvokeFunction(
					evaluator, this.name,
					this.Children
				);
			} finally {
				if (this.XE()) {
					evaluator.TE();
				}
			}
		}
		public bool XE() {
			return VIK.YE(this.name);
		}
		public bool ME() {
			return VIK.NK(this.name);
		}
		public bool VE() {
			return VIK.EK(this.name);
		}
		public bool DE() {
			return VIK.KK(this.name);
		}
		public string OriginalName {
			get {
				return this.originalName;
			}
		}
		public string Name {
			get {
				return this.name;
			}
		}
	}
	internal class JIK : SFK<CFK> {
		private Stack<IIK> parents;
		private IIK current; private System.IFormatProvider formatProvider;
		public JIK(System.IFormatProvider formatProvider) {
			this.parents = new Stack<IIK>();
			this.formatProvider = formatProvider;
		}
		/// <summary>
		/// Maps one parse element to a node and makes that node current. Numeric text is parsed
		/// with formatProvider, and double.Parse throws on malformed text. Returns false for a null
		/// element and for QE and ZE elements, whose children are already folded into the node.
		/// Also returns false for any unlisted type, which yields no node and leaves current and
		/// the stack untouched. Otherwise returns true.
		/// </summary>
		public override bool I(CFK element) {
			IIK token = null; bool skipChildren = false; bool reuseCurrent = false;
			if (element == null) {
				token = new WIK(); skipChildren = true;
			} else {
				switch (element.Token.Type) {
				case LFK.OE:
					token = new UIK(element.Token.Text);
					break;
				case LFK.PE:
					token = new FIK(new CellRef
					(element.Token.Text));
					break;
				case LFK.QE:
					token = new FIK(new CellRef(new CellIndex(element.Children[0]
					.Token.Text), new CellIndex(element.Children[1].Token.
					Text)));
					skipChildren = true;
					break;
				// Sheet-qualified reference: child 0 holds the sheet name and child 1 the target.
				// The target becomes a range on that sheet, an identifier node (dropping the sheet
				// text), or a single cell on that sheet.
				case LFK.ZE:
				{
					CFK sheet = element.Children[0];
					CFK reference = element.Children[1];
					if (reference.Token.Type == LFK.QE) {
						token = new FIK(new CellRef(new CellIndex(
							reference.Children[0].Token.
							Text), new CellIndex(reference.Children[1].
						Token.Text), sheet.Token.Text));
					} else {
						if (reference.Token.Type == LFK.EE) {
							token = new TIK(reference.
							Token.Text);
						} else {
							token = new FIK(new CellRef(new CellIndex(
								reference.Token
							.Text), sheet.Token.Text));
						}
					}
					skipChildren = true;
					break;
				}
				case LFK.XE:
					token = new CIK(new Number(double.
					Parse(element.Token.Text, this.formatProvider)));
					break;
				case LFK.ME:
					token = new CIK(new
					Number(double.Parse(
						element.Token.Text, this.formatProvider)));
					break;
				case LFK.VE:
					token = new CIK(new
					 Text(element.Token.Text));
					break;
				case LFK.EE:
					token = new TIK(element.Token.Text);
					break;
				case LFK.KE:
					token = new TIK(element.Token.Text);
					break;
				case LFK.LE:
					token = new HIK(SIK.K);
					break;
				case LFK.AE:
					token = new HIK(SIK.P);
					break;
				case LFK.RE:
					token = new HIK(SIK.O);
					break;
				case LFK.GE:
					token = new HIK(SIK.V);
					break;
				case LFK.JE:
					token = new HIK(SIK.I);
					break;
				case LFK.SE:
					token = new HIK(SIK.W);
					break;
				case LFK.UE:
					token = new HIK(SIK.U);
					break;
				case LFK.TE:
					token = new HIK(SIK.J);
					break;
				case LFK.WE:
					token = new HIK(SIK.NE);
					break;
				case LFK.DE:
					token = new HIK(SIK.PE);
					break;
				case LFK.IE:
					token = new HIK(SIK.BE);
					break;
				case LFK.FE:
					// With exactly one child the element becomes a unary GIK; otherwise it becomes
					// a binary HIK. CE follows the same rule.
					if (element.Children.Count == 1) {
						token = new GIK(RIK.K);
					} else {
						token = new HIK(SIK.EE);
					}
					break;
				case LFK.CE:
					if (element.Children.Count == 1) {
						token = new GIK(RIK.P);
					} else {
						token = new HIK(SIK.KE);
					}
					break;
				case LFK.HE:
					token = new GIK(RIK.O);
					break;
				case LFK.J:
				{
					// Rows are the element's children, and the column count is taken from the
					// first row only. An empty array gives a 0 by 0 LIK.
					int rows = element.Children.Count;
					int columns = 0;
					if (rows > 0) {
						columns = element.Children[0].Children.Count;
					}
					token = new LIK(columns, rows);
					break;
				}
				// NE adds no node. Current stays current and is not appended again, but it is
				// still pushed, so the Pop in W for this element returns to the same node and the
				// stack stays balanced.
				case LFK.NE:
					token = this.current;
					reuseCurrent = true;
					break;
				}
				if (token == null) {
					return false;
				}
				if (element != null) {
					if (element.Enclosed) {
						token.Enclosed = true;
					}
				}
			}
			// The first node has no parent and is never pushed. W therefore never pops past it,
			// and Tree returns the root once the traversal ends.
			if (this.current != null) {
				if (!reuseCurrent) {
					this.current.Children.Add(token);
				}
				this.parents.Push(this.current);
			}
			this.current = token;
			return !skipChildren;
		}
		public override void W(CFK element) {
			if (this.parents.Count > 0) {
				this.current =
				 this.parents.Pop();
			}
		}
		public IIK Tree {
			get {
				return this.current;
			}
		}
	}
}
