/*
 * Exposes a static Automatic colour that always returns Colors.Black.
 */
using System.Windows.Media;

namespace IxvoTran.Spreadsheet.Wpf.StandardForms
{
	internal class AutomaticColor
	{
		public AutomaticColor() { }
		
		public static Color Automatic
		{
			get { return Colors.Black; }
		}
	}
}
