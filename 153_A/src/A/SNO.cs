/*
 * Lays out a page break item; IO copies it with its state, and CC turns a successful base pass
 * into a page break request instead of completion.
 */
using IxvoTran.Reporting.Wpf;

namespace A
{
	internal class SNO : ONO
	{
		public SNO(PageBreak item, LNO parent)
			: base(item, parent)
		{
		}

		public override LNO IO(RNO context, LNO parent)
		{
			SNO copy = new SNO(base.Item as PageBreak, parent);
			copy.FC(this);
			return copy;
		}

		public override bool CC(RNO context, ref bool pageBreak)
		{
			if (base.Processed)
			{
				return true;
			}
			bool result = base.CC(context, ref pageBreak);
			if (result)
			{
				pageBreak = true;
				return false;
			}
			return result;
		}
	}
}
