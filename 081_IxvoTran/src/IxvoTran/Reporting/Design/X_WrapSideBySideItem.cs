using System;
using System.ComponentModel;
using System.Text;
using System.Drawing;
using IxvoTran.Drawing;
using IxvoTran.Reporting;

// need to have a different class as SBS is to be positioned differently than any other report item.
internal class ReportItemNode2 : ReportItemNode
{
	/// <summary>
	/// Cursor position at BeginArrange. It is restored for non-left items so every column starts at
	/// the same point.
	/// </summary>
	private PointF startOffset;
	private bool isLeft;
	private Margins copiedPadding;

	public ReportItemNode2(ReportItem reportItem, LayoutNode parent, bool left)
		: base(reportItem, parent)
	{
		isLeft = left;
	}

	public override string ToString()
	{
		return StringTable.GetString(11439);
	}

	public override void Draw(IGraphics graphics, DrawContext context)
	{
	}

	protected override void BeginArrange(LayoutCursor context)
	{
		base.BeginArrange(context);
		startOffset = context.Offset;
	}

	protected override void EndArrange(LayoutCursor context)
	{
		base.EndArrange(context);

		PointF off = context.Offset;
		// Advance by the height without padding: a height of 100 with 5 top and 5 bottom moves the
		// cursor by 90.
		off.Y += (DesignBounds.Height - (Padding.Bottom + Padding.Top));
		context.Offset = off;

		// Track the furthest X and Y across all items, which ContinuousNode.EndArrange then
		// resumes from.
		context.MaxOffset = new PointF(
			Math.Max(context.MaxOffset.X, context.Offset.X),
			Math.Max(context.MaxOffset.Y, context.Offset.Y));

		// so each SBS item has the same local Offset
		if (isLeft == false)
			context.Offset = startOffset;

		FitToChildren(false);
	}

	public override LayoutNode CreateNode(LayoutContext context,
		LayoutNode parent)
	{
		ReportItemNode2 copy = new ReportItemNode2(Item as ReportItem, parent, isLeft);
		copy.CopyStateFrom(this);

		// Copies report the padding their source had when copied instead of computing their own,
		// which keeps columns aligned across pages.
		copy.copiedPadding = Padding;
		
		return copy;
	}

	public override bool CanSplit {get {return true;}}
	public override bool WrapChildren {get {return true;}}

	public override Margins Padding
	{
		get {
			// This is null on a node not made by CreateNode, which then falls back to the base
			// padding.
			if (copiedPadding != null)
				return copiedPadding;
			else return base.Padding;
		}
	}
}

namespace IxvoTran.Reporting.Design
{
	/// <summary>
	/// The OperatorSymbolAttribute class can be used to add additional operators to the expression editor.
	/// The methods must be attributed.
	/// </summary>
	/// <example>
	///	<code>
	///		[OperatorSymbol("∫")]
	///		public static double Integral(double from, double to, double integer)
	///		{
	///			// ...
	///		}
	///		[OperatorSymbol("/\\")]
	///		public static double MyAdd(double args1, double args2)
	///		{
	///			// ...
	///		}
	///	</code>
	/// </example>
	[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never), AttributeUsage(AttributeTargets.Method)]
	public class OperatorSymbolAttribute : Attribute
	{
		private string symbol;

		/// <summary>
		/// Creates a new instance of the class.
		/// </summary>
		/// <param name="symbol">The symbol for the operator.</param>
		public OperatorSymbolAttribute(string symbol)
		{
			this.symbol = symbol;
		}

		/// <summary>
		/// Gets or sets the symbol for the operator.
		/// </summary>
		public string Symbol
		{
			get {return symbol;}
			set {symbol = value;}
		}
	}

	/// <summary>
	/// The OperatorExampleAttribute class can be used to add additional operator examples to the expression editor.
	/// The methods must be attributed.
	/// </summary>
	/// <example>
	///	<code>
	///		[OperatorExample("{Margin} = Length∠Angle = Length*(cos(Angle) + i * sin(Angle))")]
	///		public static double Margin(double length, double angle)
	///		{
	///			// ...
	///		}
	///	</code>
	/// </example>
	[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never), AttributeUsage(AttributeTargets.Method)]
	public class OperatorExampleAttribute : Attribute
	{
		private string example;

		/// <summary>
		/// Creates a new instance of the class.
		/// </summary>
		/// <param name="example">The example of the operator usage.</param>
		public OperatorExampleAttribute(string example)
		{
			this.example = example;
		}

		/// <summary>
		/// Gets or sets the example of the operator usage.
		/// </summary>
		public string Example
		{
			get {return example;}
			set {example = value;}
		}
	}
}
