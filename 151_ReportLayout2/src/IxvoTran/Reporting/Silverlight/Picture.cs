using System;

using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Controls;

using IxvoTran.Barcodes.Silverlight;
using ReportLayout2;
using System.ComponentModel;

namespace IxvoTran.Reporting.Silverlight
{
	/// <summary>
	/// Represents a report element that displays image data.
	/// </summary>
	[Description("a report element that displays an image.")]
	public class Picture : ReportItem
	{
		public Picture()
		{
		}

		internal Picture(Picture pic)
			: base(pic)
		{
			// The copy shares the same image source reference rather than duplicating the image.
			Image = pic.Image;
		}

		#region Image Dependency Property
		/// <summary>
		/// Dependency property support.
		/// </summary>
		static readonly Type TypeofSelf =
			typeof(Picture);

		/// <summary>
		/// Identifies the Image dependency property.
		/// </summary>
		public static readonly DependencyProperty ImageProperty =
			DependencyProperty.Register("Image",
			typeof(ImageSource), TypeofSelf, new PropertyMetadata(
			(ImageSource)null));
		
		/// <summary>
		/// Gets or sets the image displayed by this item.
		/// </summary>
		[Description("The image displayed by this item.")]
		[Category("Appearance")]
		public ImageSource Image
		{
			get { return GetValue(ImageProperty) as ImageSource; }
			set { SetValue(ImageProperty, value); }
		}
		#endregion

		internal override void RenderItem(
			Rect location, RenderState document)
		{
			// The border and image share the layout size so the image fills the item's bounds, and
			// transforms pivot around the centre of the item.
			Border cnt = new Border()
			{
				Background = Background,
				BorderBrush = BorderBrush,
				BorderThickness = BorderThickness,
				Width = location.Width,
				Height = location.Height,
				RenderTransform = this.RenderTransform,
				RenderTransformOrigin = new Point(0.5, 0.5),
				Effect = this.Effect,

				Child = new Image()
				{
					Source = Image,						
					HorizontalAlignment = HorizontalAlignment,
					VerticalAlignment = VerticalAlignment, 
					Width = location.Width,
					Height = location.Height
				}
			};

			// Call the user event
			bool renderItem = true;
			// The visual starts as the bordered image; a Printing handler may hand back a
			// replacement through the out parameter, and that replacement is what gets drawn.
			UIElement visual = cnt; 
			// Without a Printing handler the item is always rendered as built; with one, a false
			// result skips drawing it on this page.
			if (Printing != null)
				renderItem = Printing.Raise(this, visual, BoundsCalculator.Size(
					location), out visual);

			if (renderItem)
				document.RenderTarget.Render(visual, location.Left, location.Top);
		}

		internal override ReportItem CreateRuntimeItem(FrameStack textMeasurer)
		{
			// The runtime copy inherits the data context of the frame stack when none was set on
			// the template item.
			// Runtime items are copies, so the template item keeps its own state across repeated
			// data rows.
			Picture pic = new Picture(this);
			if (DataContext == null)
				pic.DataContext = textMeasurer.DataContext;

			pic.InitNodeTemplate(textMeasurer);

			return pic;
		}

		internal override LayoutNode ApplyFilter(LayoutNode node)
		{
			return base.ApplyFilter(node);
		}
	}
}
