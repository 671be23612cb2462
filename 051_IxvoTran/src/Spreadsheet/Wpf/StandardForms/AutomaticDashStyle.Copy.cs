/*
 * Exposes a static Automatic dash style that always returns DashStyles.Solid.
 */
using System.Windows.Media;

namespace IxvoTran.Spreadsheet.Wpf.StandardForms
{
	internal class AutomaticDashStyle
	{
		public AutomaticDashStyle() { }
		
		public static DashStyle Automatic
		{
			get { return DashStyles.Solid; }
		}
	}
}
