/*
 * Page break: the first pass marks it processed but returns false with newPage set, which ends the
 * current page; the next pass returns true and moves on.
 */
using System.Windows;
using System.Windows.Controls;
using IxvoTran.Reporting.Wpf;

namespace A
{
	internal class YOP : ZIP
	{
		public YOP(PageBreak item,EIP parent) : base(item,parent)
		{
		}

		public override EIP GP(PaginationState context,EIP parent)
		{
			YOP copy=new YOP(Item as PageBreak,parent);
			copy.VM(this);
			return copy;
		}

		public override bool XM(PaginationState context,ref bool newPage)
		{
			if (Processed)
			{
				return true;
			}
			bool complete=base.XM(context,ref newPage);
			if (complete)
			{
				newPage=true;
				return false;
			}
			return complete;
		}
	}
}
