using System.Collections.Generic;
using DevExpress.Xpf.Docking;

namespace BellaLin
{
	/// <summary>
	/// Recursively flattens a docking layout tree into its leaf panels, in depth-first order.
	/// </summary>
	public static class ExtensionesDeBaseLayoutItem
	{
		public static IEnumerable<LayoutPanel> Terminals(BaseLayoutItem item)
		{
			if (item is LayoutGroup)
			{
				var group = (LayoutGroup)item;
				foreach (var i in group.Items)
				{
					foreach (var j in Terminals(i))
					{
						yield return j;
					}
				}
			}
			else
			{
				// Any item that is not a group must be a LayoutPanel, or this cast throws.
				yield return (LayoutPanel)item;
			}
		}
	}
}
