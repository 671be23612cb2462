/*
 * A stateless context object that layout calls accept and pass along.
 */
using System.Windows;

namespace ReportLayout2
{
    internal sealed class LayoutContext
	{
		public LayoutContext()
		{
		}
	}
}
