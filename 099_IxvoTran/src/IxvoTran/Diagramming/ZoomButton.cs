/*
 * A button that keeps an inset rectangular clip geometry in a dependency property and exposes glow
 * brushes and a glass-effect visibility as further dependency properties. ComputeClip is the one
 * place the clip is built. Both the size-change handler wired in the constructor and the
 * CornerRadius change callback call it, so the clip stays null until the first size change or
 * radius change. No other property here runs any code when it changes.
 */
using Windows.UI;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Documents;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Shapes;
using Windows.UI.Input;
using Windows.System;

namespace IxvoTran.Diagramming
{
	public class ZoomButton : Windows.UI.Xaml.Controls.Button
	{
		public ZoomButton()
		{
			// SizeChanged fires after layout, once ActualWidth and ActualHeight hold real values,
			// so the clip is first built on this event.
			SizeChanged += OnSizeChanged;
		}

		protected override void OnApplyTemplate()
		{
			base.OnApplyTemplate();
		}

		void ComputeClip()
		{
			RectangleGeometry clip = new RectangleGeometry();
			// Insets the clip by one pixel on each side, so a 30 by 20 button clips to (1, 1, 28,
			// 18). This reads the actual size, and a size below 2 gives an empty clip.
			clip.Rect = new Windows.Foundation.Rect(1, 1, System.Math.Max(0, ActualWidth - 2), System.Math.Max(0, ActualHeight - 2));
			ClipGeometry = clip;
		}

		internal RectangleGeometry ClipGeometry
		{
			get { return (RectangleGeometry)GetValue(ClipGeometryProperty); }
			set { SetValue(ClipGeometryProperty, value); }
		}

		/// <summary>
		/// Null by default, so anything bound to it sees no clip before ComputeClip first runs.
		/// </summary>
		public static readonly DependencyProperty ClipGeometryProperty = 
			DependencyProperty.Register("ClipGeometry", 
				typeof(RectangleGeometry), typeof(ZoomButton), 
				new PropertyMetadata(null));

		public double CornerRadius
		{
			get { return (double)GetValue(CornerRadiusProperty); }
			set { SetValue(CornerRadiusProperty, value); }
		}

		/// <summary>
		/// Runs only when CornerRadius actually changes from its default of 2.0. The rebuilt
		/// rectangle still depends only on the current actual size.
		/// </summary>
		private static void OnCornerRadiusChanged(
			DependencyObject d, 
			DependencyPropertyChangedEventArgs e)
		{
			(d as ZoomButton).ComputeClip();
		}

		public static readonly DependencyProperty CornerRadiusProperty = 
			DependencyProperty.Register("CornerRadius", typeof(double), 
				typeof(ZoomButton), new PropertyMetadata(2.0, 
				OnCornerRadiusChanged));

		public Brush GlowFill
		{
			get { return (Brush)GetValue(GlowFillProperty); }
			set { SetValue(GlowFillProperty, value); }
		}

		public static readonly DependencyProperty GlowFillProperty = 
			DependencyProperty.Register("GlowFill", typeof(Brush), 
				typeof(ZoomButton), new PropertyMetadata(null));

		public Brush GlowStroke
		{
			get { return (Brush)GetValue(GlowStrokeProperty); }
			set { SetValue(GlowStrokeProperty, value); }
		}

		public static readonly DependencyProperty GlowStrokeProperty = 
			DependencyProperty.Register("GlowStroke", typeof(Brush), 
				typeof(ZoomButton), new PropertyMetadata(null));

		public Visibility GlassEffectVisibility
		{
			get { return (Visibility)GetValue(GlassEffectVisibilityProperty); }
			set { SetValue(GlassEffectVisibilityProperty, value); }
		}

		public static readonly DependencyProperty GlassEffectVisibilityProperty = 
			DependencyProperty.Register("GlassEffectVisibility", 
				typeof(Visibility), typeof(ZoomButton), 
				new PropertyMetadata(Visibility.Visible));

		void OnSizeChanged(object sender, SizeChangedEventArgs e)
		{
			ComputeClip();
		}
	}
}
