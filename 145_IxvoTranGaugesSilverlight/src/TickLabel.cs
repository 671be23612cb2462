/*
 * Displays one label for a scale tick. It keeps the scale and tick settings given at construction.
 * During measure it asks the scale to resolve the settings' font size into ActualFontSize. During
 * arrange it lets the scale place it, so size is computed before position.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;

namespace IxvoTran.Gauges.Silverlight
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class TickLabel : Control
	{
		BaseScale scale;
		TickSettings settings;


		TickLabel()
		{
			// The public constructor chains here, so every label built with a scale gets this
			// default style key.
			DefaultStyleKey = ClassType;
		}

		public TickLabel(BaseScale scale, TickSettings settings) : this()
		{
			this.scale = scale;
			this.settings = settings;
		}

		private static readonly Type ClassType = typeof(TickLabel);

		public static readonly DependencyProperty ValueProperty =
			DependencyProperty.Register("Value", typeof(object), ClassType,
				new PropertyMetadata(null));

		public static readonly DependencyProperty RawValueProperty =
			DependencyProperty.Register("RawValue", typeof(double), ClassType,
				new PropertyMetadata(0D));

		/// <summary>
		/// This default of 10 stays until a measure pass runs with a scale present.
		/// </summary>
		public static readonly DependencyProperty ActualFontSizeProperty =
			DependencyProperty.Register("ActualFontSize", typeof(double), ClassType,
				new PropertyMetadata(10D));

		protected override Size MeasureOverride(Size constraint)
		{
			if (scale != null)
			{
				// The result is clamped to at least 1, so a resolved size of 0.4 becomes 1.
				ActualFontSize = Math.Max(1, scale.ResolveLength(settings.FontSize));
			}
			return base.MeasureOverride(constraint);
		}

		protected override Size ArrangeOverride(Size arrangeBounds)
		{
			// Without a scale, only the base arrangement runs.
			if (scale != null) scale.ArrangeTickLabel(this);
			return base.ArrangeOverride(arrangeBounds);
		}

		public object Value
		{
			get => GetValue(ValueProperty);
			set => SetValue(ValueProperty, value);
		}

		public double RawValue
		{
			get => (double)GetValue(RawValueProperty);
			set => SetValue(RawValueProperty, value);
		}

		public double ActualFontSize
		{
			get => (double)GetValue(ActualFontSizeProperty);
			set => SetValue(ActualFontSizeProperty, value);
		}

		public TickSettings Settings => settings;
	}
}
