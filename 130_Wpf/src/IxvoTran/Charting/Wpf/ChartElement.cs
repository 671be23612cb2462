using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Shapes;

namespace IxvoTran.Charting.Wpf
{
	/// <summary>
	/// Base of the elements a chart draws for its data (bars, lines, markers, bubbles, slices): the
	/// brush and pen settings copied from the series, and the shape made from them.
	/// </summary>
	public abstract class ChartElement
	{
		internal Brush _fill;
		internal Brush _stroke;
		internal double _strokeThickness = 1;
		internal DoubleCollection _strokeDashArray;
		internal PenLineCap _strokeDashCap;
		internal double _strokeDashOffset;
		internal PenLineCap _strokeEndLineCap;
		internal PenLineCap _strokeStartLineCap;
		internal PenLineJoin _strokeLineJoin;
		internal double _strokeMiterLimit = 10;

		/// <summary>
		/// Creates the shape that draws this element; null for elements drawn otherwise.
		/// </summary>
		public virtual Shape CreateShape()
		{
			return null;
		}

		/// <summary>
		/// Gets the shape last made by <see cref="CreateShape"/>.
		/// </summary>
		public Shape Shape { get; internal set; }

		public Brush Fill { get => _fill; set => _fill = value; }

		public Brush Stroke { get => _stroke; set => _stroke = value; }

		public double StrokeThickness { get => _strokeThickness; set => _strokeThickness = value; }

		public DoubleCollection StrokeDashArray { get => _strokeDashArray; set => _strokeDashArray = value; }

		public PenLineCap StrokeDashCap { get => _strokeDashCap; set => _strokeDashCap = value; }

		public double StrokeDashOffset { get => _strokeDashOffset; set => _strokeDashOffset = value; }

		public PenLineCap StrokeEndLineCap { get => _strokeEndLineCap; set => _strokeEndLineCap = value; }

		public PenLineCap StrokeStartLineCap { get => _strokeStartLineCap; set => _strokeStartLineCap = value; }

		public PenLineJoin StrokeLineJoin { get => _strokeLineJoin; set => _strokeLineJoin = value; }

		public double StrokeMiterLimit { get => _strokeMiterLimit; set => _strokeMiterLimit = value; }

		/// <summary>
		/// Gets or sets the effect of the series the element belongs to.
		/// </summary>
		public Effect Effect { get; set; }

		/// <summary>
		/// Applies the element's brushes and pen to a shape made for it.
		/// </summary>
		internal Shape ApplyAppearance(Shape shape)
		{
			shape.Fill = _fill;
			shape.Stroke = _stroke;
			shape.StrokeThickness = _strokeThickness;
			shape.StrokeDashArray = _strokeDashArray;
			shape.StrokeDashCap = _strokeDashCap;
			shape.StrokeDashOffset = _strokeDashOffset;
			shape.StrokeEndLineCap = _strokeEndLineCap;
			shape.StrokeStartLineCap = _strokeStartLineCap;
			shape.StrokeLineJoin = _strokeLineJoin;
			shape.StrokeMiterLimit = _strokeMiterLimit;
			shape.Effect = Effect;
			shape.Tag = this;
			Shape = shape;
			return shape;
		}
	}
}
