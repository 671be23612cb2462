using System.ComponentModel;
using System.Drawing;

namespace IxvoTran.Reporting
{
	/// <summary>
	/// Represents a logical page separation within the report.
	/// </summary>
	[ToolboxItem(false)]
	[ToolboxBitmap(typeof(PageBreak), "PageBreak")]
	[Description("Forces a page break within the report.")]
    [Designer("IxvoTran.Reporting.Design.PageBreakDesigner, IxvoTran.Reporting.Design")]
	[ToolboxItemFilter("IxvoTran.Reporting.Design", ToolboxItemFilterType.Require)]
	public class PageBreak : ReportItem
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="PageBreak"/> class.
		/// </summary>
		public PageBreak()
		{
		}

		internal PageBreak(PageBreak other)
			: base(other)
		{
		}

		#region Internal and Private

		/// <summary>
		/// Nothing is drawn; a page break only affects layout.
		/// </summary>
		internal override void DrawCore(IxvoTran.Drawing.IGraphics g, RectangleF screenRect, DrawContext context)
		{
		}

		internal override ReportItem Run(Report parent)
		{
			return new PageBreak(this);
		}

		internal override LayoutNode CreateVisibleWrapper(LayoutNode context)
		{
			// A hidden page break produces no layout node, so it does not cause a break.
			if (!this.Visible)
				return null;

			return new PageBreakNode(this, context);
		}

		#endregion

		#region ReportItem members blocking
		// block all these properties
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override Dimension? Size
		{
			get { return base.Size; }
			// The assigned value is ignored; the size is always set to zero.
			set { base.Size = new Dimension(0, 0); }
		}

		#endregion

        /// <summary>
        /// Gets or sets specified location of the element in its container.
        /// </summary>
        [Description("The vertical position of the page break.")]
        public override Location Location
        {
            get
            {
                return base.Location;
            }
            set
            {
                // X is always forced to 0, and only the vertical position and both units are kept,
                // because a break spans the whole page width.
                base.Location = new Location(0, value.XUnit, value.Y, value.YUnit);
            }
        }
	}
}
