/*
 * Items control that wraps every AxesSeries item in a generated container instead of using the
 * item itself.
 */
using System.Windows;
using System.Windows.Controls;

namespace IxvoTran.Charting.Wpf
{
	public class CrossHairControl : ItemsControl
	{
		protected override bool IsItemItsOwnContainerOverride(object item)
		{
			if (item is AxesSeries)
			{
				return false;
			}
			return base.IsItemItsOwnContainerOverride(item);
		}
	}
}
