using System.Linq;
using System.Windows;
using System.ComponentModel;
using ReportLayout2;

namespace IxvoTran.Reporting.Silverlight
{
	/// <summary>
	/// A single line across the whole width of a page,
	/// which indicates a page break at that location.
	/// </summary>
	[Description("A single line across the whole width of " +
		"a page, which indicates a page break at that location.")]
	public class PageBreak : ReportItem
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="PageBreak"/> class.
		/// </summary>
		public PageBreak()
			: base()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PageBreak"/> class
		/// from an existing instance.
		/// </summary>
		/// <param name="prototype">The prototype to operate with.</param>
		internal PageBreak(PageBreak prototype)
			: base(prototype)
		{
		}

		#endregion

		#region Methods

		/// <summary>
		/// Renders the page break.
		/// </summary>
		internal override void RenderBreak(Rect bounds, RenderState context)
		{
		}

		/// <summary>
		/// Clones the page break.
		/// </summary>
		internal override ReportItem CloneFor(FrameStack context)
		{
			// The clone has its properties evaluated against the current frame stack before use.
			PageBreak textBox = new PageBreak(this);
			textBox.EvaluateProperties(context);
			return textBox;
		}

		/// <summary>
		/// Creates corresponding render node.
		/// </summary>
		internal override LayoutNode CreateLayoutNode(LayoutNode prototype)
		{
			// A collapsed page break produces no layout node and so causes no break.
			if (this.Visibility == Visibility.Collapsed)
				return null;

			return new BreakNode(this, prototype);
		}
		#endregion
	}
}
