// Stand-in for the WPF Toolkit's DatePicker (the package is not served): the framework's
// DatePicker, which the toolkit's control became in WPF 4.
namespace Microsoft.Windows.Controls
{
	public class DatePicker : System.Windows.Controls.DatePicker
	{
	}
}
