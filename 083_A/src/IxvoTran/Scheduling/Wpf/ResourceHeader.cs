using System.Windows.Controls;

namespace IxvoTran.Scheduling.Wpf
{
	/// <summary>
	/// The header of a resource in the calendar's resource views.
	/// Written for the designer metadata (IxvoTran.Scheduling.Wpf.Design), which names it; no
	/// view of the calendar built here creates it.
	/// </summary>
	public class ResourceHeader : Control
	{
	}
}
