/*
 * Holds grid sight-line settings in four groups: horizontal and vertical, each major and minor.
 * Each group has a show flag and a LineStyleOptions created on first read. Every group except
 * horizontal major also has an "every" count. All flags start false and all counts start at 0.
 * Unlike the sibling option classes, none of the setters here raise a change notification. The
 * lazily created styles get no Parent and keep the LineStyleOptions constructor defaults.
 */
using Drarotro.Look.Constants;
using Drarotro.Look.Infrastructure;
using System.Xml.Serialization;


namespace Drarotro.Look.Domain.GanttOptions
{
	public class SightLinesOptions : ChildAwareObservableObject
	{
		private bool _showHorizontalMajorSightLines = false;
		private LineStyleOptions _horizontalMajorSightLineOptions = null;
		private bool _showHorizontalMinorSightLines = false;
		private int _showHorizontalMinorSightLinesEvery = 0;
		private LineStyleOptions _horizontalMinorSightLineOptions = null;
		private bool _showVerticalMajorSightLines = false;
		private int _showVerticalMajorSightLinesEvery = 0;
		private LineStyleOptions _verticalMajorSightLineOptions = null;
		private bool _showVerticalMinorSightLines = false;
		private int _showVerticalMinorSightLinesEvery = 0;
		private LineStyleOptions _verticalMinorSightLineOptions = null;
 
		/// <summary>
		/// Plain store with no RaisePropertyChanged call, so a bound view is not told when this
		/// changes in code.
		/// </summary>
		public bool ShowHorizontalMajorSightLines
		{
			get { return _showHorizontalMajorSightLines; }
			set
			{
				_showHorizontalMajorSightLines = value;
			}
		}

		/// <summary>
		/// A style created here keeps the constructor defaults: thickness 1, black, dash text "1"
		/// and flat caps.
		/// </summary>
		public LineStyleOptions HorizontalMajorSightLineOptions
		{
			get
			{
				if (_horizontalMajorSightLineOptions == null)
				{
					_horizontalMajorSightLineOptions = new LineStyleOptions();
				}

				return _horizontalMajorSightLineOptions;
			}
			set
			{
				_horizontalMajorSightLineOptions = value;
			}

		}

        public bool ShowHorizontalMinorSightLines
		{
			get { return _showHorizontalMinorSightLines; }
			set
			{
                _showHorizontalMinorSightLines = value;
			}
		}

        /// <summary>
        /// Starts at 0. It is a plain integer store with no range check, so any value, including
        /// negative ones, is kept as given.
        /// </summary>
        public int ShowHorizontalMinorSightLinesEvery
		{
			get { return _showHorizontalMinorSightLinesEvery; }
			set
			{
				_showHorizontalMinorSightLinesEvery = value;
			}
		}

		/// <summary>
		/// Created on first read with the same defaults as the major style. A value set here gets
		/// no Parent.
		/// </summary>
		public LineStyleOptions HorizontalMinorSightLineOptions
		{
			get
			{
				if (_horizontalMinorSightLineOptions == null)
				{
					_horizontalMinorSightLineOptions = new LineStyleOptions();
				}

				return _horizontalMinorSightLineOptions;
			}
			set
			{
				_horizontalMinorSightLineOptions = value;
			}

		}

        public bool ShowVerticalMajorSightLines
		{
			get { return _showVerticalMajorSightLines; }
			set
			{
				_showVerticalMajorSightLines = value;
			}
		}

        /// <summary>
        /// Same plain integer store as the horizontal minor count, starting at 0.
        /// </summary>
        public int ShowVerticalMajorSightLinesEvery
		{
			get { return _showVerticalMajorSightLinesEvery; }
			set
			{
				_showVerticalMajorSightLinesEvery = value;
			}
		}

		/// <summary>
		/// Created on first read with the LineStyleOptions defaults. It has no Parent and raises no
		/// notification.
		/// </summary>
		public LineStyleOptions VerticalMajorSightLineOptions
		{
			get
			{
				if (_verticalMajorSightLineOptions == null)
				{
					_verticalMajorSightLineOptions = new LineStyleOptions();
				}

				return _verticalMajorSightLineOptions;
			}
			set
			{
				_verticalMajorSightLineOptions = value;
			}

		}

        public bool ShowVerticalMinorSightLines
		{
			get { return _showVerticalMinorSightLines; }
			set
			{
				_showVerticalMinorSightLines = value;
			}
		}

        /// <summary>
        /// Starts at 0 and is stored without any check.
        /// </summary>
        public int ShowVerticalMinorSightLinesEvery
		{
			get { return _showVerticalMinorSightLinesEvery; }
			set
			{
				_showVerticalMinorSightLinesEvery = value;
			}
		}

		/// <summary>
		/// Same lazy pattern as the other three styles: the default is created on first read and
		/// any assigned instance is kept unchanged.
		/// </summary>
		public LineStyleOptions VerticalMinorSightLineOptions
		{
			get
			{
				if (_verticalMinorSightLineOptions == null)
				{
					_verticalMinorSightLineOptions = new LineStyleOptions();
				}

				return _verticalMinorSightLineOptions;
			}
			set
			{
				_verticalMinorSightLineOptions = value;
			}

		}
	}
}
