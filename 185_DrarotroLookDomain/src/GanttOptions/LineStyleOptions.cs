/*
 * Holds the pen settings for one drawn line: thickness, brush, dash pattern and the three cap
 * styles. Each setter stores the value and raises a change notification under the property's name.
 * The dash pattern is stored as space-separated text in DashArray, which is what gets serialized.
 * DashCollection is excluded from XML and parses that text into a new WPF DoubleCollection on
 * every read.
 */
using System.Linq;
using System.Windows.Media;
using System.Xml.Serialization;
using Drarotro.Look.Constants;
using Drarotro.Look.Infrastructure;


namespace Drarotro.Look.Domain.GanttOptions
{
	public class LineStyleOptions : ChildAwareObservableObject
	{
		private double _strokeThickness;
		private Brush _lineColor;
		private string _dashArray;
		private PenLineCap _strokeDashCap;
		private PenLineCap _strokeStartLineCap;
		private PenLineCap _strokeEndLineCap;

		#region Public properties

		public double StrokeThickness
		{
			get { return _strokeThickness; }
			set
			{
				_strokeThickness = value;
				RaisePropertyChanged("StrokeThickness");
			}
		}

		public Brush LineColor
		{
			get { return _lineColor; }
			set
			{
				_lineColor = value;
				RaisePropertyChanged("LineColor");
			}
		}

		public string DashArray
		{
			get { return _dashArray; }
			set
			{
				_dashArray = value;
				RaisePropertyChanged("DashArray");
			}
		}

		[XmlIgnore]
		public DoubleCollection DashCollection
		{
			get
			{
				var aDoubles =
					DashArray.Split(' ')
						.Where(aDouble => !string.IsNullOrEmpty(aDouble))
						.Select(aDouble => System.Convert.ToDouble(aDouble));

				return new DoubleCollection(aDoubles);
			}
		}

		public PenLineCap StrokeDashCap
		{
			get { return _strokeDashCap; }
			set
			{
				_strokeDashCap = value;
				RaisePropertyChanged("StrokeDashCap");
			}
		}

		public PenLineCap StrokeStartLineCap
		{
			get { return _strokeStartLineCap; }
			set
			{
				_strokeStartLineCap = value;
				RaisePropertyChanged("StrokeStartLineCap");
			}
		}

		public PenLineCap StrokeEndLineCap
		{
			get { return _strokeEndLineCap; }
			set
			{
				_strokeEndLineCap = value;
				RaisePropertyChanged("StrokeEndLineCap");
			}
		}

		#endregion

		/// <summary>
		/// The defaults go through the property setters, so each one raises its own notification.
		/// The defaults are thickness 1, black, dash text "1" and flat caps at the dashes and at
		/// both ends.
		/// </summary>
		public LineStyleOptions()
		{
			StrokeThickness = 1;
			LineColor = Brushes.Black;
			DashArray = "1";
			StrokeDashCap = PenLineCap.Flat;
			StrokeStartLineCap = PenLineCap.Flat;
			StrokeEndLineCap = PenLineCap.Flat;
		}
	}
}
