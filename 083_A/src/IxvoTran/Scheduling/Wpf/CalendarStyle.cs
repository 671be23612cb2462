using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Effects;

namespace IxvoTran.Scheduling.Wpf
{
	/// <summary>
	/// The appearance of a calendar element (cell, header, item): brushes, borders, font, text
	/// alignment and margins. Themes fill it through a Style of this type (its Style property);
	/// presenters bind their parts to it.
	/// </summary>
	public class CalendarStyle : Control
	{
		/// <summary>
		/// Identifies the TextAlignment dependency property.
		/// </summary>
		public static readonly DependencyProperty TextAlignmentProperty =
			TextBlock.TextAlignmentProperty.AddOwner(typeof(CalendarStyle));

		/// <summary>
		/// Identifies the ContentMargin dependency property.
		/// </summary>
		public static readonly DependencyProperty ContentMarginProperty =
			DependencyProperty.Register("ContentMargin", typeof(Thickness), typeof(CalendarStyle),
				new PropertyMetadata(new Thickness(0)));

		/// <summary>
		/// Identifies the FillBrush dependency property.
		/// </summary>
		public static readonly DependencyProperty FillBrushProperty =
			DependencyProperty.Register("FillBrush", typeof(Brush), typeof(CalendarStyle),
				new PropertyMetadata(null));

		/// <summary>
		/// Identifies the LineBrush dependency property.
		/// </summary>
		public static readonly DependencyProperty LineBrushProperty =
			DependencyProperty.Register("LineBrush", typeof(Brush), typeof(CalendarStyle),
				new PropertyMetadata(null));

		/// <summary>
		/// Identifies the LeftBorderBrush dependency property.
		/// </summary>
		public static readonly DependencyProperty LeftBorderBrushProperty =
			DependencyProperty.Register("LeftBorderBrush", typeof(Brush), typeof(CalendarStyle),
				new PropertyMetadata(null));

		/// <summary>
		/// Identifies the TopBorderBrush dependency property.
		/// </summary>
		public static readonly DependencyProperty TopBorderBrushProperty =
			DependencyProperty.Register("TopBorderBrush", typeof(Brush), typeof(CalendarStyle),
				new PropertyMetadata(null));

		/// <summary>
		/// Identifies the RightBorderBrush dependency property.
		/// </summary>
		public static readonly DependencyProperty RightBorderBrushProperty =
			DependencyProperty.Register("RightBorderBrush", typeof(Brush), typeof(CalendarStyle),
				new PropertyMetadata(null));

		/// <summary>
		/// Identifies the BottomBorderBrush dependency property.
		/// </summary>
		public static readonly DependencyProperty BottomBorderBrushProperty =
			DependencyProperty.Register("BottomBorderBrush", typeof(Brush), typeof(CalendarStyle),
				new PropertyMetadata(null));

		/// <summary>
		/// Identifies the ForegroundEffect dependency property.
		/// </summary>
		public static readonly DependencyProperty ForegroundEffectProperty =
			DependencyProperty.Register("ForegroundEffect", typeof(Effect), typeof(CalendarStyle),
				new PropertyMetadata(null));

		/// <summary>
		/// Gets or sets the effect applied to the element's text.
		/// </summary>
		public Effect ForegroundEffect
		{
			get { return (Effect)GetValue(ForegroundEffectProperty); }
			set { SetValue(ForegroundEffectProperty, value); }
		}

		/// <summary>
		/// Gets or sets the alignment of the element's text.
		/// </summary>
		public TextAlignment TextAlignment
		{
			get { return (TextAlignment)GetValue(TextAlignmentProperty); }
			set { SetValue(TextAlignmentProperty, value); }
		}

		/// <summary>
		/// Gets or sets the space between the element's border and its content.
		/// </summary>
		public Thickness ContentMargin
		{
			get { return (Thickness)GetValue(ContentMarginProperty); }
			set { SetValue(ContentMarginProperty, value); }
		}

		/// <summary>
		/// Gets or sets the brush that fills shapes drawn inside the element.
		/// </summary>
		public Brush FillBrush
		{
			get { return (Brush)GetValue(FillBrushProperty); }
			set { SetValue(FillBrushProperty, value); }
		}

		/// <summary>
		/// Gets or sets the brush of the lines drawn inside the element.
		/// </summary>
		public Brush LineBrush
		{
			get { return (Brush)GetValue(LineBrushProperty); }
			set { SetValue(LineBrushProperty, value); }
		}

		/// <summary>
		/// Gets or sets the brush of the element's left border.
		/// </summary>
		public Brush LeftBorderBrush
		{
			get { return (Brush)GetValue(LeftBorderBrushProperty); }
			set { SetValue(LeftBorderBrushProperty, value); }
		}

		/// <summary>
		/// Gets or sets the brush of the element's top border.
		/// </summary>
		public Brush TopBorderBrush
		{
			get { return (Brush)GetValue(TopBorderBrushProperty); }
			set { SetValue(TopBorderBrushProperty, value); }
		}

		/// <summary>
		/// Gets or sets the brush of the element's right border.
		/// </summary>
		public Brush RightBorderBrush
		{
			get { return (Brush)GetValue(RightBorderBrushProperty); }
			set { SetValue(RightBorderBrushProperty, value); }
		}

		/// <summary>
		/// Gets or sets the brush of the element's bottom border.
		/// </summary>
		public Brush BottomBorderBrush
		{
			get { return (Brush)GetValue(BottomBorderBrushProperty); }
			set { SetValue(BottomBorderBrushProperty, value); }
		}
	}
}
