using System.Windows.Media;
using System.Collections.ObjectModel;

namespace IxvoTran.UI.Wpf
{
	/// <summary>
	/// Implements a collection of additional brushes
	/// that are assigned to a
	/// <see cref="RatingElement"/>.
	/// </summary>
	public class RatingBrushCollection : ObservableCollection<Brush>
	{
		/// <summary>
		/// Initializes a new instance of the
		/// <see cref="RatingBrushCollection"/>
		/// class.
		/// </summary>
		public RatingBrushCollection()
		{
		}
	}
}
