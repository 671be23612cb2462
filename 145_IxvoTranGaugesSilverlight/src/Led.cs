using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Effects;

#if SILVERLIGHT
namespace IxvoTran.Gauges.Silverlight {
#else
namespace IxvoTran.Gauges.Wpf {
#endif
	/// <summary>
	/// Represents a LED with customizable glow color.
	/// </summary>
	public class Led : Control
	{
		private static readonly Type s_defaultStyleKey = typeof(Led);

		private DropShadowEffect _glowEffect;


		#region Dependency properties

		/// <summary>
		/// Identifies the GlowColor dependency property.
		/// </summary>
		public static readonly DependencyProperty GlowColorProperty =
				DependencyProperty.Register("GlowColor", typeof(Color), s_defaultStyleKey,
				new PropertyMetadata(Color.FromArgb(0, 0, 0, 0), OnGlowColorChanged));


		/// <summary>
		/// Gets or sets the glow color of the LED.
		/// </summary>
		public Color GlowColor
		{
			get { return (Color)GetValue(GlowColorProperty); }
			set { SetValue(GlowColorProperty, value); }
		}


		/// <summary>
		/// The default glow color has alpha 0, so the glow is invisible until GlowColor is set.
		/// </summary>
		private static void OnGlowColorChanged(DependencyObject s, DependencyPropertyChangedEventArgs e)
		{
			Led me = s as Led;
			me.OnGlowColorChanged((Color)e.OldValue, (Color)e.NewValue);
		}


		/// <summary>
		/// Acts only once a template has supplied the effect. Before that, OnApplyTemplate copies
		/// the current color instead.
		/// </summary>
		private void OnGlowColorChanged(Color oldValue, Color newValue)
		{
			if (_glowEffect != null)
				_glowEffect.Color = newValue;
		}

		#endregion

		#region Construction

		/// <summary>
		/// Initializes a new instance of the <see cref="Led">Led</see> class.
		/// </summary>
		public Led()
		{
			this.DefaultStyleKey = s_defaultStyleKey;
		}

		/// <summary>
		/// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call <see cref="M:System.Windows.Controls.Control.ApplyTemplate"/>. In simplest terms, this means the method is called just before a UI element displays in an application. For more information, see Remarks.
		/// </summary>
		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			// The template may lack PART_GlowEffect. Then GlowColor is kept only in the property
			// and drives nothing visible. Copying the color here covers values set before the
			// template was applied, because the change callback skips them while _glowEffect is
			// null.
			_glowEffect = GetTemplateChild("PART_GlowEffect") as DropShadowEffect;
			if (_glowEffect != null)
				_glowEffect.Color = this.GlowColor;
		}

		#endregion
	}
}
