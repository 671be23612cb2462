/*
 * Returns a fixed 16 for both scroll bar height and width.
 */
using System.Windows.Controls;

namespace IxvoTran.Scheduling.Silverlight
{
	internal static class SystemParameters
	{
		public static double ScrollHeight
		{
			get
			{
				return 16;
			}
		}

		public static double ScrollWidth
		{
			get
			{
				return 16;
			}
		}
	}
}
