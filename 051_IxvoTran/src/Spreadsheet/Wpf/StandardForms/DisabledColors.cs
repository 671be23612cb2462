/*
 * Gives black as Automatic, the palette's first and default color entry.
 */
using System.Windows.Media;

namespace IxvoTran.Spreadsheet.Wpf.StandardForms
{
	internal class DisabledColors
	{
		public DisabledColors() { }

		public static Color Automatic
		{
            get { return Colors.Black; }
		}
	}
}
