using System.Windows;

namespace CustomTimetableHeader
{
	public partial class App : Application
	{
	}
}
