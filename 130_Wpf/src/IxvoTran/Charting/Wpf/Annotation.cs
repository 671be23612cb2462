using System.Windows.Media;

namespace IxvoTran.Charting.Wpf
{
	/// <summary>
	/// A mark with an optional label drawn at a value on one bar of a <see cref="BarSeries"/>.
	/// </summary>
	public class Annotation
	{
		/// <summary>
		/// Gets or sets the index of the bar the annotation belongs to.
		/// </summary>
		public int Index { get; set; }

		/// <summary>
		/// Gets or sets the value at which the annotation is drawn.
		/// </summary>
		public double Value { get; set; }

		public AnnotationType AnnotationType { get; set; } = AnnotationType.Point;
		public string Label { get; set; } = string.Empty;
		public double Size { get; set; } = 8;
		public Brush Fill { get; set; } = Brushes.White;
		public Brush Stroke { get; set; } = Brushes.Black;
		public double StrokeThickness { get; set; } = 1;
	}
}
