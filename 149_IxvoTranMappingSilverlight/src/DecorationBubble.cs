using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

#if SILVERLIGHT
namespace IxvoTran.Mapping.Silverlight
#else
namespace IxvoTran.Mapping.Wpf
#endif
{
	/// <summary>
	/// Represents a cyrcle decoration.
	/// </summary>
	public class DecorationBubble : Decoration
	{
		private int radius;
		private System.Windows.Media.Color borderColor;
		private System.Windows.Media.Color fillColor;

		public DecorationBubble(
			int radius,
			System.Windows.Media.Color fillColor,
			System.Windows.Media.Color borderColor,
			double latitude,
			double longitude)
			: base(latitude, longitude)
		{
			this.Radius = radius;
			this.FillColor = fillColor;
			this.BorderColor = borderColor;
		}

		/// <summary>
		/// Draws nothing unless the canvas is a LayerPresenter. Radius is in device pixels and is
		/// converted to a world length so the circle keeps its screen size at any zoom.
		/// </summary>
		protected override void Draw(ICanvas canvas)
		{
			LayerPresenter presenter = canvas as LayerPresenter;
			if (presenter == null) return;

			Path path = new Path();
			Canvas.SetLeft(path, this.Longitude);
			Canvas.SetTop(path, this.Latitude);

			double radius = presenter.ToWorldDistance(Radius);
			path.Data = new EllipseGeometry()
			{
				RadiusX = radius,
				RadiusY = radius
			};

			path.Fill = new SolidColorBrush(this.FillColor);
			path.Stroke = new SolidColorBrush(this.BorderColor);
			// Keeps the border one pixel thick at any zoom.
			path.StrokeThickness = presenter.GetPixelSize();

			path.Tag = Radius;

			presenter.AddElement(path);
		}

		protected override void DrawLabel(ICanvas canvas)
		{
			LayerPresenter presenter = canvas as LayerPresenter;
			if (presenter == null) return;

			System.Windows.Point point = presenter.ToViewPoint(
				new IxvoTran.Mapping.Point(this.Longitude, this.Latitude));
			// Places the label 3 pixels below the bottom of the circle; a radius of 10 puts its
			// top 13 pixels below the centre.
			point.Y += Radius + 3;

			canvas.SetTextAlignment(TextAlignment.Center, TextAlignment.Near);
			canvas.DrawString(
				this.Label.Text,
				presenter.ToMapPoint(point),
				null,
				this.Label.FontName,
				this.Label.FontSize);
		}

		/// <summary>
		/// Same circle as Draw, but filled only, with no border.
		/// </summary>
		protected override void Highlight(ICanvas canvas)
		{
			LayerPresenter presenter = canvas as LayerPresenter;
			if (presenter == null) return;

			Path path = new Path();
			Canvas.SetLeft(path, this.Longitude);
			Canvas.SetTop(path, this.Latitude);

			double radius = presenter.ToWorldDistance(Radius);
			path.Data = new EllipseGeometry()
			{
				RadiusX = radius,
				RadiusY = radius
			};

			path.Fill = new SolidColorBrush(this.FillColor);
			path.Tag = Radius;

			presenter.AddElement(path);
		}

		/// <summary>
		/// Compares in device space so the hit area matches the drawn pixel radius; a point exactly
		/// on the edge counts as a hit.
		/// </summary>
		protected override bool HitTest(IxvoTran.Mapping.Point point, ITransform transform)
		{
			IxvoTran.Mapping.Point location = new IxvoTran.Mapping.Point(this.Longitude, this.Latitude);
			location = transform.WorldToDevice(location);
			IxvoTran.Mapping.Point where = transform.WorldToDevice(point);

			return location.Distance(where) <= Radius;
		}

		public int Radius
		{
			get { return radius; }
			set { radius = value; }
		}

		public System.Windows.Media.Color BorderColor
		{
			get { return borderColor; }
			set { borderColor = value; }
		}

		public System.Windows.Media.Color FillColor
		{
			get { return fillColor; }
			set { fillColor = value; }
		}
	}
}
