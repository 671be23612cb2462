using System.Collections.ObjectModel;

namespace IxvoTran.Reporting.Silverlight
{
	/// <summary>
	/// Represents a page collection of Reporting engine.
	/// </summary>
	public class PageCollection : ObservableCollection<Page>
	{
	}
}
