/*
 * A content control whose template is looked up by its own type and which exposes a Style through
 * a dependency property.
 */
using Windows.Foundation;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml;

namespace IxvoTran.Diagramming.Lanes
{
	public class FourSidedBorder
		: ContentControl
	{
		public FourSidedBorder()
		{
			DefaultStyleKey = typeof(FourSidedBorder);
		}

		public Style BorderStyle
		{
			get => (Style)GetValue(BorderStyleProperty);
			set => SetValue(BorderStyleProperty, value);
		}

		/// <summary>
		/// Registered with a null default value.
		/// </summary>
		public static readonly DependencyProperty BorderStyleProperty =
			DependencyProperty.Register("BorderStyle", typeof(Style), typeof(FourSidedBorder), new PropertyMetadata(null));
	}
}
