using IxvoTran.Reporting.Wpf;
using System.Windows;

namespace A
{
	internal class PageBreakNode : ItemNode
	{
		public PageBreakNode(PageBreak item, LayoutNode parent) : base(item, parent)
		{
		}

		public override LayoutNode CreateInstance(GEY context, LayoutNode parent)
		{
			PageBreakNode instance = new PageBreakNode(this.Item as PageBreak, parent);
			instance.CopyBounds(this);
			return instance;
		}

		/// <summary>
		/// Once the break is placed, it reports pageFull and false, so the enclosing nodes stop and
		/// start a new page. On the next pass Processed is set, and it returns true.
		/// </summary>
		public override bool Paginate(GEY context, ref bool pageFull)
		{
			bool result;
			if (base.Processed)
			{
				result = true;
			}
			else
			{
				bool placed = base.Paginate(context, ref pageFull);
				if (placed)
				{
					pageFull = true;
					result = false;
				}
				else
				{
					result = placed;
				}
			}
			return result;
		}
	}
}
