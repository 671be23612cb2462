using System;

using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;

namespace IxvoTran.Reporting.Wpf
{
	/// <summary>
	/// a report element that displays an image.
	/// </summary>
	[System.ComponentModel.Description("a report element that displays an image.")]
	public class Picture : ReportItem
	{
		#region Picture()
		public Picture()
		{

		}
		#endregion

		#region Picture(Picture label)
		/// <summary>
		/// Initializes a new instance of Picture class 
		/// with the values of another one.
		/// </summary>
		internal Picture(Picture label)
			: base(label)
		{
			Image = label.Image;
		}
		#endregion

		#region void Render(Rect rect, RenderTargetContext device)
		/// <summary>
		/// Renders the report element on a specified device, within the specified rectangle.
		/// </summary>
		/// <param name="rect">Rectangle, relative to its parent, where the report element is rendered.</param>
		/// <param name="device">Device on which the report element is rendered.</param>
		internal override void Render(Rect rect, RenderTargetContext device)
		{
			Border border = new Border()
			{
				Background = this.Background,
				BorderBrush = this.BorderBrush,
				BorderThickness = this.BorderThickness,
				Width = rect.Width,
				Height = rect.Height
			};

			border.RenderTransform = RenderTransform;
			// The transform pivots on the centre of the element, so rotation or scaling keeps the
			// picture centred in its rectangle.
			border.RenderTransformOrigin = new Point(0.5, 0.5);
			border.Effect = Effect;
			// The image is sized to the full rectangle, so the alignment values have an effect
			// only when the source's stretch leaves spare space.
			border.Child = new Image()
			{
					Source = this.Image,
					HorizontalAlignment = HorizontalAlignment,
					VerticalAlignment = VerticalAlignment,
					Width = rect.Width,
					Height = rect.Height
			};

			bool visible = true;
			UIElement content = border;

			// As with pages, TryPrerender may swap the Border for other content or hide it
			// altogether.
			if (Report != null)
				visible = Report.TryPrerender(this, content,
					RectExtensions.GetSize(rect), out content);
			if (visible)
				device.RenderTarget.Render(content,
					rect.Left, rect.Top);
		}
		#endregion

		#region override ReportItem CopyFor(RenderContext rule)
		/// <summary>
		/// Resets the report element to its initial state.
		/// </summary>
		/// <returns>A report element in its initial state that is not linked to any value sources.</returns>
		internal override ReportItem CopyFor(RenderContext rule)
		{
			// The original item, not only the copy, receives the scope's data context, and only
			// when none was set before; a second copy under another scope keeps the first one.
			if (DataContext == null)
				DataContext = rule.DataContext;
			return new Picture(this);
		}
		#endregion
		
		#region override LayoutNode BeginLayout (LayoutNode prev)
		/// <summary>
		/// Assembles all report elements in the row and breaks them into rows.
		/// </summary>
		/// <param name="prev">Links the row to the previous one in the page.</param>
		/// <returns>An assembly of the current row, linked to the previous one.</returns>
		internal override LayoutNode BeginLayout(LayoutNode prev)
		{
			return base.BeginLayout(prev);
		}
		#endregion

		#region Image

		/// <summary>
		/// The image displayed by this item.
		/// </summary>
		[System.ComponentModel.Category("Appearance")]
		[System.ComponentModel.Description("The image displayed by this item.")]
		public ImageSource Image
		{
			get
			{
				return this.GetValue(ImageProperty) as ImageSource;
			}
			set
			{
				this.SetValue(ImageProperty, value);
			}
		}
		/// <summary>
		/// Declared before ImageProperty so the owner type is already assigned when the static
		/// registration runs.
		/// </summary>
		private static readonly Type _pictureDependencyOwner = typeof(Picture);
		/// <summary>
		/// Identifies the Picture.Image dependency property.
		/// </summary>
		public static readonly DependencyProperty ImageProperty =
			DependencyProperty.Register("Image", typeof(ImageSource),
			_pictureDependencyOwner, new PropertyMetadata(
				null /* default */));
		#endregion
	}
}
