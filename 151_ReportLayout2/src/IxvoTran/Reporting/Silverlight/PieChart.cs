using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.ComponentModel;
using System.Globalization;
using ReportLayout2;

namespace IxvoTran.Reporting.Silverlight
{
	/// <summary>
	/// An element, which can render data as pie chart.
	/// </summary>
	[Description("An element, which can render data as pie chart.")]
	public class PieChart : Chart
	{
		#region Fields

		private static readonly Type type = typeof(PieChart);

		public static readonly DependencyProperty TargetMemberProperty =
			DependencyProperty.Register("TargetMember", typeof(string), type,
				new PropertyMetadata(null));

		public static readonly DependencyProperty TitleMemberProperty =
			DependencyProperty.Register("TitleMember", typeof(string), type,
				new PropertyMetadata(null));

		public static readonly DependencyProperty HoleSizeProperty =
			DependencyProperty.Register("HoleSize", typeof(double), type,
				new PropertyMetadata(0.1));

		public static readonly DependencyProperty PaddingProperty =
			DependencyProperty.Register("Padding", typeof(Thickness), type,
				new PropertyMetadata(new Thickness()));

		public static readonly DependencyProperty TooltipFormatProperty =
			DependencyProperty.Register("TooltipFormat", typeof(string), type,
				new PropertyMetadata("{0}: {1}"));

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="PieChart"/> class.
		/// </summary>
		public PieChart()
			: base()
		{
		}

		/// <summary>
		/// Initializes a new instance of the PieChart class from existing instance.
		/// </summary>
		internal PieChart(PieChart prototype)
			: base(prototype)
		{
			TargetMember = prototype.TargetMember;
			TitleMember = prototype.TitleMember;
			Padding = prototype.Padding;
			HoleSize = prototype.HoleSize;
			TooltipFormat = prototype.TooltipFormat;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the name of the property or member of the bound
		/// object, that will be plotted.
		/// </summary>
		[Category("Data")]
		[Description("The name of the property or " +
			"member of the bound object, that will be plotted.")]
		public string TargetMember
		{
			get { return (string)GetValue(TargetMemberProperty); }
			set { SetValue(TargetMemberProperty, value); }
		}

		/// <summary>
		/// Gets or sets the name of the property or member of the
		/// bound object, that contains a title for the plotted value.
		/// </summary>
		[Category("Data")]
		[Description("The name of the property or " +
			"member of the bound object, that contains a title for the plotted value.")]
		public string TitleMember
		{
			get { return (string)GetValue(TitleMemberProperty); }
			set { SetValue(TitleMemberProperty, value); }
		}

		/// <summary>
		/// Gets or sets the relative size of the hole in the centre of circle (in range [0, 1]).
		/// </summary>
		[Category("Appearance")]
		[Description("The size of the hole in the centre of circle (as a percentage).")]
		public double HoleSize
		{
			get { return (double)GetValue(HoleSizeProperty); }
			set { SetValue(HoleSizeProperty, value); }
		}

		/// <summary>
		/// Gets or sets the distance between the chart's content and the chart bounds.
		/// </summary>
		[Category("Appearance")]
		[Description("The distance between the chart's contents and the chart bounds.")]
		public Thickness Padding
		{
			get { return (Thickness)GetValue(PaddingProperty); }
			set { SetValue(PaddingProperty, value); }
		}

		/// <summary>
		/// Gets or sets the format of the displayed tooltip.
		/// </summary>
		[Category("Appearance")]
		[Description("The format of the displayed tooltip.")]
		public string TooltipFormat
		{
			get { return (string)GetValue(TooltipFormatProperty); }
			set { SetValue(TooltipFormatProperty, value); }
		}

		#endregion

		#region Methods

		/// <summary>
		/// Renders the piechart.
		/// </summary>
		internal override void RenderPie(Rect bounds, RenderState context)
		{
			Border border = new Border();
			border.Width = bounds.Width;
			border.Height = bounds.Height;
			border.Background = this.Background;
			border.BorderBrush = this.BorderBrush;
			border.BorderThickness = this.BorderThickness;

			// Retrieve all elements
			List<object> source = null;
			IEnumerable items = this.DataContext as IEnumerable;
			if (items != null)
			{
				source = new List<object>();
				IEnumerator enumerator = items.GetEnumerator();
				while (enumerator.MoveNext())
					source.Add(enumerator.Current);
			}

			// A data context that is not enumerable draws nothing at all, not even the border.
			if (source == null)
				return;

			// Calculate radius and limit the radius if needed
			double width = bounds.Width - (this.Padding.Left + this.Padding.Right);
			double height = bounds.Height - (this.Padding.Top + this.Padding.Bottom);
			double radius = Math.Min(width, height) / 2;
			// HoleSize is a fraction of the outer radius, so a radius of 50 and HoleSize 0.1 give
			// a hole of radius 5.
			double innerRadius = radius * HoleSize;
			// A negative radius means the padding is wider or taller than the bounds; the chart is
			// then skipped. An empty sequence still gets this far and draws only the border.
			if (radius < 0)
				return;

			// Calculate the sum of the target values
			CultureInfo culture = RenderContext != null ? RenderContext.CultureInfo : null;
			double sum = 0;
			// The total is taken before any wedge is drawn so each wedge gets its share of 360
			// degrees; with values 1, 1 and 2 the wedges are 90, 90 and 180 degrees.
			foreach (object obj in source)
				sum += GetTargetValue(obj, culture);

			Canvas canvas = new Canvas();
			canvas.Width = bounds.Width;
			canvas.Height = bounds.Height;

			// Render the pie pieces
			double rotationAngle = 0;
			foreach (object obj in source)
			{
				// When every value is zero the sum is zero, so every wedge angle is zero.
				double pieceValue = GetTargetValue(obj, culture);
				double wedgeAngle = sum != 0 ? (pieceValue * 360) / sum : 0;
				string title = GetTargetTitle(obj);


				PieSlice shape = new PieSlice();
				shape.Radius = radius;
				shape.InnerRadius = innerRadius;
				shape.CenterX = this.Padding.Left +
					(bounds.Width - (this.Padding.Left + this.Padding.Right)) / 2;
				shape.CenterY = this.Padding.Top +
					(bounds.Height - (this.Padding.Top + this.Padding.Bottom)) / 2;
				shape.WedgeAngle = wedgeAngle;
				shape.PieceValue = pieceValue;
				shape.RotationAngle = rotationAngle;
				// IndexOf returns the first equal item, so duplicate items in the data share the
				// brush of the first occurrence.
				shape.Fill = this.GetBrush(obj, source.IndexOf(obj));
				shape.Stroke = this.ChartStroke;
				shape.StrokeThickness = this.ChartStrokeThickness;

				ToolTipService.SetToolTip(shape,
					string.Format(this.TooltipFormat, title, pieceValue));

				canvas.Children.Add(shape);

				// Angles accumulate so each wedge starts where the previous one ended.
				rotationAngle += wedgeAngle;
			}

			border.Child = canvas;

			// Render the image
			bool shouldRender = true;
			UIElement element = border;

			if (RenderContext != null)
			{
				// The render context may replace the element or veto drawing; element is
				// overwritten through the out parameter.
				shouldRender = RenderContext.RenderElement(
					this, element, BoundsCalculator.Size(bounds), out element);
			}

			if (shouldRender)
			{
				context.RenderTarget.Render(
					element, bounds.Left, bounds.Top);
			}
		}

		/// <summary>
		/// Clones the pie chart.
		/// </summary>
		internal override Chart Clone()
		{
			return new PieChart(this);
		}

		/// <summary>
		/// Returns target value of the object.
		/// </summary>
		/// <param name="obj">The object to operate with.</param>
		/// <returns>Target value of the object.</returns>
		private double GetTargetValue(object obj, CultureInfo culture)
		{
			if (obj == null)
				return 0;

			// Items that are null, have no such member, or when TargetMember is unset, count as
			// zero.
			if (!String.IsNullOrEmpty(this.TargetMember))
			{
				IPropertyAccessor propertyContainer = ObjectProperties.WithProperties(obj);

				if (propertyContainer.HasProperty(TargetMember))
				{
					// Conversion uses the render culture, so textual numbers are parsed with that
					// culture's separators.
					return Convert.ToDouble(
						propertyContainer.GetPropertyValue(this.TargetMember),
						culture);
				}
			}
			return 0;
		}

		/// <summary>
		/// Returns target title of the object.
		/// </summary>
		/// <param name="obj">The object to operate with.</param>
		/// <returns>Target title of the object.</returns>
		private string GetTargetTitle(object obj)
		{
			if (obj == null)
				return "";

			if (!String.IsNullOrEmpty(this.TitleMember))
			{
				IPropertyAccessor propertyContainer = ObjectProperties.WithProperties(obj);

				if (propertyContainer.HasProperty(TitleMember))
				{
					return Convert.ToString(
						propertyContainer.GetPropertyValue(this.TitleMember));
				}
			}
			return "";
		}

		/// <summary>
		/// Determines which brush to use.
		/// </summary>
		/// <param name="obj">The data object.</param>
		/// <param name="index">The index of the data object within the data context.</param>
		/// <returns>The brush object.</returns>
		private Brush GetBrush(object obj, int index)
		{
			// Items past the end of Brushes, or when Brushes is null, fall back to ChartBrush.
			if (index >= 0 && this.Brushes != null &&
				index < this.Brushes.Count)
			{
				return this.Brushes[index];
			}
			return this.ChartBrush;
		}

		#endregion
	}
}
