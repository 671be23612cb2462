using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace IxvoTran.Diagramming.Lanes
{
	/// <summary>
	/// A <see cref="ContentControl"/> that introduces border styles in SL.
	/// </summary>
	public class FourSidedBorder : ContentControl
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="FourSidedBorder"/> class.
		/// </summary>
		public FourSidedBorder()
		{
			// Sets the default style key to this type so the control picks up its template from
			// the theme resources defined for FourSidedBorder.
			this.DefaultStyleKey = typeof(FourSidedBorder);
		}

		/// <summary>
		/// Gets or sets the border appearance.
		/// </summary>
		public Style BorderStyle
		{
			// BorderStyle is stored as a dependency property so templates and styles can bind to
			// it; it defaults to null.
			get { return (Style)GetValue(BorderStyleProperty); }
			set { SetValue(BorderStyleProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="BorderStyle"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty BorderStyleProperty =
			DependencyProperty.Register("BorderStyle", typeof(Style), typeof(FourSidedBorder), new PropertyMetadata(null));
	}
}
