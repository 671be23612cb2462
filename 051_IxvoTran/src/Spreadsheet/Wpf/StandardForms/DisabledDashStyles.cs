/*
 * Exposes Automatic, a static property that yields the solid dash style.
 */
using System.Windows;
using System.Windows.Media;

namespace IxvoTran.Spreadsheet.Wpf.StandardForms
{
	internal class DisabledDashStyles
	{
		public DisabledDashStyles() { }

		public static DashStyle Automatic
		{
			get { return DashStyles.Solid; }
		}
	}
}
