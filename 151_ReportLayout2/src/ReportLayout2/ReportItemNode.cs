/*
 * Lays out and renders a report header or footer item as a node of the layout tree. Its design
 * size spans the parent's width at the item's own vertical position. CalculateChildrenBounds turns
 * child design positions into absolute bounds. CreateInstance builds a copy by cloning the item
 * inside a frame seeded with the source's fonts, measure unit and data context.
 */
using System.Windows;

namespace ReportLayout2
{
    internal class ReportItemNode : LayoutNode
	{
		public ReportItemNode(IxvoTran.Reporting.Silverlight.ReportItem item, LayoutNode parentNode, bool header)
			: base(item, parentNode, header, !header)
		{
			isHeader = header;
		}

		public override string ToString()
		{
			return isHeader ? "Header" : "Footer";
		}

		public override void Render(RenderState context)
		{
			IxvoTran.Reporting.Silverlight.ReportItem area = Item as IxvoTran.Reporting.Silverlight.ReportItem;
			area.c9c7f2e868b51239a866144fbc320ddf7(Bounds, context);
		}

		public override void CalculateDesignSize(Size parentSize, LayoutContext context)
		{
			IxvoTran.Reporting.Silverlight.ReportItem area = Item as IxvoTran.Reporting.Silverlight.ReportItem;
			Rect cell = area.c476d6b74321c0f47100ba2c398d0ba55(parentSize);

			Rect parentBounds = ParentNode.DesignBounds;
			// X and width come from the parent, so the band always spans it; Y comes from the
			// item's Location and only the height comes from the item's measured cell.
			Rect bounds = new Rect(parentBounds.X, area.Location.Y, parentBounds.Width, cell.Height);
			DesignBounds = bounds;

			// Children are then sized against this band's size, not the parent's.
			base.CalculateDesignSize(BoundsCalculator.Size(DesignBounds), context);
		}

		public void CalculateChildrenBounds(LayoutContext context)
		{
			// This uses the placed Bounds size rather than DesignBounds, so children are measured
			// against where the band actually ended up.
			base.CalculateDesignSize(BoundsCalculator.Size(Bounds), context);

			Visit(delegate(LayoutNode node, object param)
			{
				if (node == this) return true;

				Rect rect = node.DesignBounds;

				// Design positions are relative to the parent; adding the parent's placed offset
				// makes them absolute, e.g. design (10,5) under a parent at (40,300) becomes
				// (50,305).
				rect.X += node.ParentNode.Bounds.X;
				rect.Y += node.ParentNode.Bounds.Y;

				node.Bounds = rect;

				return true;
			}, null, true);
		}

		public override LayoutNode CreateInstance(PageTracker progress, LayoutNode parentNode)
		{
			IxvoTran.Reporting.Silverlight.ReportItem source = Item as IxvoTran.Reporting.Silverlight.ReportItem;

			FrameStack frame = new FrameStack(source.c2d2e693fb37a710f21c38cffe4554666);

			frame.PushFrame();
			frame.MeasureUnit = IxvoTran.Reporting.Silverlight.Report.GetMeasureUnit(source);
			frame.DataContext = source.DataContext;
			frame.FontFamily = IxvoTran.Reporting.Silverlight.Report.GetFontFamily(source);
			frame.FontSize = IxvoTran.Reporting.Silverlight.Report.GetFontSize(source);
			frame.FontStyle = IxvoTran.Reporting.Silverlight.Report.GetFontStyle(source);
			frame.FontWeight = IxvoTran.Reporting.Silverlight.Report.GetFontWeight(source);

			// The clone is made while the pushed frame is active, so the frame's font, unit and
			// data context values are in effect during cloning.
			IxvoTran.Reporting.Silverlight.ReportItem clone = source.c45608e88c1e283b670a16f5b170782e3(frame);

			frame.PopFrame();

			// The clone gets the same report and font and unit attached values as the source, so
			// later lookups on the clone resolve the same way.
			IxvoTran.Reporting.Silverlight.Report.SetReport(clone,
				IxvoTran.Reporting.Silverlight.Report.GetReport(source));

			IxvoTran.Reporting.Silverlight.Report.SetFontFamily(clone,
				IxvoTran.Reporting.Silverlight.Report.GetFontFamily(source));
			IxvoTran.Reporting.Silverlight.Report.SetFontSize(clone,
				IxvoTran.Reporting.Silverlight.Report.GetFontSize(source));
			IxvoTran.Reporting.Silverlight.Report.SetFontWeight(clone,
				IxvoTran.Reporting.Silverlight.Report.GetFontWeight(source));
			IxvoTran.Reporting.Silverlight.Report.SetFontStyle(clone,
				IxvoTran.Reporting.Silverlight.Report.GetFontStyle(source));
			IxvoTran.Reporting.Silverlight.Report.SetMeasureUnit(clone,
				IxvoTran.Reporting.Silverlight.Report.GetMeasureUnit(source));

			clone.DataContext = source.DataContext;

			ReportItemNode area = new ReportItemNode(
				clone, parentNode, isHeader);

			clone.cf20a15ba3f3c96321bf96d6b5f6ba757(area);
			// The copy starts with the template's design bounds.
			area.DesignBounds = DesignBounds;

			return area;
		}

		public override double RequiredHead
		{
			get
			{
				// A header or footer band asks for no extra space before itself.
				return 0.0;
			}
		}

		public override double RequiredTail
		{
			get
			{
				return 0.0;
			}
		}

		public bool IsHeader
		{
			get
			{
				return isHeader;
			}
		}

		private bool isHeader;
	}
}
