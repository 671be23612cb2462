/*
 * Header or footer node: the constructor stores it in the parent's header or footer slot rather
 * than among the parent's children. It takes the parent's width and its measured height, and GP
 * builds a fresh item copy for each page instance so every page gets its own header and footer; CM
 * lays out its subtree once the page has given it bounds.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using IxvoTran.Charting.Wpf;
using IxvoTran.Reporting.Wpf;

namespace A
{
	internal class SOP : EIP
	{
		private bool isHeaderNode;

		public SOP(ReportItem item,EIP parent,bool isHeader) : base(item,parent,isHeader,!isHeader)
		{
			isHeaderNode=isHeader;
		}

		public override string ToString()
		{
			if (isHeaderNode)
			{
				return LOP.W(2018);
			}
			return LOP.W(2031);
		}

		public override void BP(RenderTargetOptions target)
		{
			(Item as ReportItem).QP(Bounds,target);
		}

		public override void ZP(Size size,VIP renderContext)
		{
			ReportItem source=Item as ReportItem;
			Rect measured = source.AP(size);
			Rect parentBounds = ParentNode.DesignBounds;
			// Spans the parent horizontally, at the item's own vertical position, with the
			// measured height.
			Rect design=new Rect(parentBounds.X,source.Location.Y,parentBounds.Width,measured.Height);
			DesignBounds=design;
			base.ZP(FAP.P(DesignBounds),renderContext);
		}

		/// <summary>
		/// Lays out the descendants within Bounds, then positions each at its design offset from
		/// its parent's bounds; the pre-order walk places each parent before its children.
		/// </summary>
		public void CM(VIP renderContext)
		{
			base.ZP(FAP.P(Bounds),renderContext);
			this.QM(new FIP<object>(PositionChild),null,true);
		}

		/// <summary>
		/// Copies the item inside a scope set up with the source's report, measure unit, data
		/// context and font values, then sets the same attached values on the copy.
		/// </summary>
		public override EIP GP(PaginationState context,EIP parent)
		{
			ReportItem source=Item as ReportItem;
			CIP scope=new CIP(source.Report);
			scope.V();
			scope.MeasureUnit=Report.GetMeasureUnit(source);
			scope.DataContext=source.DataContext;
			scope.FontFamily=Report.GetFontFamily(source);
			scope.FontSize=Report.GetFontSize(source);
			scope.FontStyle=Report.GetFontStyle(source);
			scope.FontWeight=Report.GetFontWeight(source);
			ReportItem itemCopy = source.DP(scope);
			scope.J();
			Report.SetReport(itemCopy,Report.GetReport(source));
			Report.SetFontFamily(itemCopy,Report.GetFontFamily(source));
			Report.SetFontSize(itemCopy,Report.GetFontSize(source));
			Report.SetFontWeight(itemCopy,Report.GetFontWeight(source));
			Report.SetFontStyle(itemCopy,Report.GetFontStyle(source));
			Report.SetMeasureUnit(itemCopy,Report.GetMeasureUnit(source));
			itemCopy.DataContext=source.DataContext;
			SOP copy=new SOP(itemCopy,parent,isHeaderNode);
			itemCopy.VP(copy);
			copy.DesignBounds=DesignBounds;
			return copy;
		}

		public override double RequiredHead=> 0.0;

		public override double RequiredTail=> 0.0;

		public bool IsHeader
		{
			get
			{
				return isHeaderNode;
			}
		}

		private bool PositionChild(EIP node,object state)
		{
			// The node itself keeps the bounds the page assigned.
			if (node==this)
			{
				return true;
			}
			Rect childBounds=node.DesignBounds;
			childBounds.X+=node.ParentNode.Bounds.X;
			childBounds.Y+=node.ParentNode.Bounds.Y;
			node.Bounds=childBounds;
			return true;
		}
	}
}
