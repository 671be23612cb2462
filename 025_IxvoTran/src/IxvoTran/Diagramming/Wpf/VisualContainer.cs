using System.Windows.Media;

namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// Hosts visual elements.
	/// </summary>
	public interface VisualContainer
	{
		/// <summary>
		/// Takes any WPF Visual, not only UIElement, so drawing visuals can be passed too.
		/// </summary>
		void AddElement(Visual element);

		void RemoveElement(Visual element);
	}
}
