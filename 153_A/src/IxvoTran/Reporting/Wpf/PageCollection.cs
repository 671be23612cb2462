using System.Collections.ObjectModel;

namespace IxvoTran.Reporting.Wpf
{
	/// <summary>
	/// A collection of Page objects.
	/// </summary>
	public class PageCollection : ObservableCollection<Page>
	{	
		#region PageCollection()
		/// <summary>
		/// Adds no behaviour beyond ObservableCollection, so changes to the page list raise
		/// collection change notifications.
		/// </summary>
		public PageCollection()
		{
		}
		#endregion
	}
}
