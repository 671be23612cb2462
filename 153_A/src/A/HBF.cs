using System.Windows;
using IxvoTran.Reporting.Wpf;

namespace A
{
	/// <summary>
	/// Wrapper that attaches a header or a footer to a node.
	/// </summary>
	class HBF : PBF
	{
		/// <summary>
		/// Whether the wrapper encapsulates a header.
		/// </summary>
		private bool isHeader;

		/// <summary>
		/// Initializes a new instance of the <see cref="HBF"/> class.
		/// </summary>
		/// <param name="item">Represents the header or footer.</param>
		/// <param name="parent">Parent.</param>
		/// <param name="isHeader">Whether the wrapper encapsulates a header.</param>
		public HBF(ReportItem item, PBF parent, bool isHeader) : base(item, parent, isHeader, !isHeader)
		{
			this.isHeader = isHeader;
		}

		/// <summary>
		/// Represents the object as a string.
		/// </summary>
		/// <returns>A string.</returns>
		public override string ToString()
		{
			if (this.isHeader)
				return "PageBuilderNode.Header";

			return "PageBuilderNode.Footer";
		}

		/// <summary>
		/// Transforms any values that belong to report items into absolute.
		/// </summary>
		/// <param name="scale">The scale to use.</param>
		public override void YF(MZF scale)
		{
			(this.Item as ReportItem).EF(this.Bounds, scale);
		}

		/// <summary>
		/// Performs layout preparation by allowing the child nodes 
		/// to resize their contents to fit the available page space, and 
		/// by doing any other required initial arrangement of the report items.
		/// </summary>
		/// <param name="available">Available unclipped size.</param>
		/// <param name="context">Encapsulates page splitting context data.</param>
		public override void AF(Size available, IYF context)
		{
			ReportItem reportItem = this.Item as ReportItem;

			Rect designBounds = reportItem.WF(available);
			// Requires a parent. The header spans the parent's full width at the item's own Y, and
			// only its height comes from measuring.
			Rect parentDesignBounds = this.ParentNode.DesignBounds;
			Rect newDesignBounds = new Rect(parentDesignBounds.X, reportItem.Location.Y, parentDesignBounds.Width, designBounds.Height);
			this.DesignBounds = newDesignBounds;

			base.AF(FYF.P(this.DesignBounds), context);
		}

		/// <summary>
		/// Lays out the contents of the header or footer within its current 
		/// bounds and positions its descendants relative to their parents.
		/// </summary>
		/// <param name="context">Encapsulates allocation data.</param>
		public void IV(IYF context)
		{
			// Calls the base AF, which skips this class's re-measure, so the bounds set by the
			// page are kept.
			base.AF(FYF.P(this.Bounds), context);
            this.EV<object>(this.PlaceRelativeToParent, null, true);
		}

		/// <summary>
		/// Creates a clone of the implementing instance.
		/// </summary>
		/// <param name="page">Page that represents the parent of the new clone.</param>
		/// <param name="parent">Parent to which the clone will be attached.</param>
		/// <returns>A new clone instance.</returns>
		public override PBF NF(LBF page, PBF parent)
		{
            ReportItem item = this.Item as ReportItem;

            // The copy is made through a temporary WYF that carries the item's measure unit, data
            // context and font settings; it is finished with K once the copy exists.
            WYF dummyReport = new WYF(item.Report);
            dummyReport.O();
            dummyReport.MeasureUnit = Report.GetMeasureUnit(item);
            dummyReport.DataContext = item.DataContext;
            dummyReport.FontFamily = Report.GetFontFamily(item);
            dummyReport.FontSize = Report.GetFontSize(item);
            dummyReport.FontStyle = Report.GetFontStyle(item);
            dummyReport.FontWeight = Report.GetFontWeight(item);

            ReportItem newReportItem = item.XF(dummyReport);

            dummyReport.K();

            // Inherited report, font and unit values are copied onto the new item, so its layout
            // matches the original.
            Report.SetReport(newReportItem, Report.GetReport(item));
            Report.SetFontFamily(newReportItem, Report.GetFontFamily(item));
            Report.SetFontSize(newReportItem, Report.GetFontSize(item));
            Report.SetFontWeight(newReportItem, Report.GetFontWeight(item));
            Report.SetFontStyle(newReportItem, Report.GetFontStyle(item));
            Report.SetMeasureUnit(newReportItem, Report.GetMeasureUnit(item));
            newReportItem.DataContext = item.DataContext;

            HBF node = new HBF(newReportItem, parent, this.isHeader);
            newReportItem.OF(node);
            node.DesignBounds = this.DesignBounds;

            return node;
		}

		/// <summary>
		/// Gets the height of the header and top margin and padding together.
		/// </summary>
		public override double RequiredHead
		{
			get { return 0; }
		}

		/// <summary>
		/// Gets the height of the footer and bottom margin and padding together.
		/// </summary>
		/// <returns>
		/// The height of the footer and bottom margin and padding together.
		/// </returns>
		public override double RequiredTail
		{
			get { return 0; }
		}

		/// <summary>
		/// Gets a value indicating whether the node is a header.
		/// </summary>
		public bool IsHeader
		{
			get { return this.isHeader; }
		}

		private bool PlaceRelativeToParent(PBF node, object context)
		{
			if (node == this)
				return true;

			Rect r = node.DesignBounds;
			// Children's design bounds are offset by the parent's actual bounds, so positions
			// follow where the header was placed.
			r.X += node.ParentNode.Bounds.X;
			r.Y += node.ParentNode.Bounds.Y;
			node.Bounds = r;

			return true;
		}
	}
}
