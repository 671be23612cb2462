using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// A list box that shows shapes: each item draws its shape's outline filled with ShapeBrush
	/// at ShapeSize, beside the shape's name. Written from its caller (the ShapeView sample, which
	/// gives it Shape.Shapes as ItemsSource) and its WinForms twin (054's ShapeListBox).
	/// </summary>
	public class ShapeListBox : ListBox
	{
		/// <summary>Identifies the ShapeBrush dependency property.</summary>
		public static readonly DependencyProperty ShapeBrushProperty = DependencyProperty.Register(
			"ShapeBrush", typeof(Brush), typeof(ShapeListBox), new PropertyMetadata(Brushes.LightBlue, OnShapeLookChanged));

		/// <summary>Identifies the ShapeSize dependency property.</summary>
		public static readonly DependencyProperty ShapeSizeProperty = DependencyProperty.Register(
			"ShapeSize", typeof(double), typeof(ShapeListBox), new PropertyMetadata(32.0, OnShapeLookChanged));

		/// <summary>Gets or sets the brush the shapes are filled with.</summary>
		public Brush ShapeBrush
		{
			get { return (Brush)GetValue(ShapeBrushProperty); }
			set { SetValue(ShapeBrushProperty, value); }
		}

		/// <summary>Gets or sets the width and height the shapes are drawn at.</summary>
		public double ShapeSize
		{
			get { return (double)GetValue(ShapeSizeProperty); }
			set { SetValue(ShapeSizeProperty, value); }
		}

		private static void OnShapeLookChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			ShapeListBox list = (ShapeListBox)d;
			foreach (object item in list.Items)
			{
				ListBoxItem container = list.ItemContainerGenerator.ContainerFromItem(item) as ListBoxItem;
				if (container != null)
					container.Content = list.CreateItemContent(item as Shape);
			}
		}

		/// <inheritdoc/>
		protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
		{
			base.PrepareContainerForItemOverride(element, item);
			Shape shape = item as Shape;
			if (shape != null)
				((ListBoxItem)element).Content = CreateItemContent(shape);
		}

		private object CreateItemContent(Shape shape)
		{
			if (shape == null)
				return null;
			double size = ShapeSize;
			System.Windows.Shapes.Path outline = new System.Windows.Shapes.Path();
			outline.Data = shape.CreateGeometry(new Rect(0, 0, size, size), 0);
			outline.Fill = ShapeBrush;
			outline.Stroke = Brushes.Black;
			outline.Width = size;
			outline.Height = size;
			outline.Margin = new Thickness(4);

			StackPanel panel = new StackPanel();
			panel.Orientation = System.Windows.Controls.Orientation.Horizontal;
			panel.Children.Add(outline);
			panel.Children.Add(new TextBlock { Text = shape.DisplayName, VerticalAlignment = VerticalAlignment.Center });
			return panel;
		}
	}
}
