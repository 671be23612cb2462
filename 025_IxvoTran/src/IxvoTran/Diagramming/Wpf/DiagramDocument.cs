using System.Collections.ObjectModel;
using System.Windows.Markup;

namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// Represents a collection of pages. Ported from 139's DiagramDocument (the Silverlight copy)
	/// with the members its WPF callers use (the exporters read its pages).
	/// </summary>
	[ContentProperty("Pages")]
	public class DiagramDocument : DiagramBase
	{
		/// <summary>
		/// Initializes a new instance of the DiagramDocument class.
		/// </summary>
		public DiagramDocument()
		{
			Pages = new ObservableCollection<DiagramPage>();
		}

		/// <summary>
		/// Gets or sets the collection of pages.
		/// </summary>
		public ObservableCollection<DiagramPage> Pages { get; set; }
	}
}
