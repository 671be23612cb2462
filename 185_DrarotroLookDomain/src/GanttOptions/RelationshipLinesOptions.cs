/*
 * Holds the settings for drawing relationship lines: whether to draw them, all or driving only,
 * connector blocks after a page count, and the data date line. It also holds line styles for three
 * relationship categories and for the data date line. Each style is created on first read with its
 * own defaults. The three relationship styles are created with this object as Parent, and their
 * setters set Parent and raise a notification. The data date style gets neither.
 */
using System.Collections.Generic;
using System.Windows.Media;
using System.Xml.Serialization;
using Drarotro.Look.Constants;
using Drarotro.Look.Infrastructure;


namespace Drarotro.Look.Domain.GanttOptions
{
	public class RelationshipLinesOptions : ChildAwareObservableObject
	{
		private bool _drawRelationships = true;
		private DrawRelationship _drawRelationshipsOption;
		private bool _drawConnectorBlocks;
		/// <summary>
		/// Default page count for the connector-block option is 5.
		/// </summary>
		private int _drawConnectorBlockAfterNPages = 5;
		
        private LineStyleOptions _nonDrivingNonCriticalLineOptions;
		private LineStyleOptions _drivingNonCriticalLineOptions;
		private LineStyleOptions _criticalLineOptions;
		private bool _showDataDateLine = true;
		private LineStyleOptions _dataDateLineOptions;

		public bool DrawRelationships
		{
			get { return _drawRelationships; }
			set
			{
				_drawRelationships = value;
				RaisePropertyChanged("DrawRelationships");
			}
		}

		public DrawRelationship DrawRelationshipsOption
		{
			get { return _drawRelationshipsOption; }
			set
			{
				_drawRelationshipsOption = value;
                RaisePropertyChanged("DrawRelationshipsOption");
			}
		}

		/// <summary>
		/// Value and label pairs for choosing between all relationships and driving relationships
		/// only. They are rebuilt on every enumeration and excluded from XML.
		/// </summary>
		[XmlIgnore]
		public IEnumerable<ValueAndText<DrawRelationship>> DrawRelationshipValues
		{
			get
			{
				yield return new ValueAndText<DrawRelationship>(DrawRelationship.All, "All Relationships");
				yield return
					new ValueAndText<DrawRelationship>(DrawRelationship.Driving, "Driving Relationships Only");
			}
		}

		public bool DrawConnectorBlocks
		{
			get { return _drawConnectorBlocks; }
			set
			{
				_drawConnectorBlocks = value;
				RaisePropertyChanged("DrawConnectorBlocks");
			}
		}

		public int DrawConnectorBlockAfterNPages
		{
			get { return _drawConnectorBlockAfterNPages; }
			set
			{
				_drawConnectorBlockAfterNPages = value;
				RaisePropertyChanged("DrawConnectorBlockAfterNPages");
			}
		}

		public LineStyleOptions NonDrivingNonCriticalLineOptions
		{
			get
			{
				if (_nonDrivingNonCriticalLineOptions == null)
				{
					// An empty DashArray gives an empty DoubleCollection, which WPF draws as a
					// solid line. This default is solid black.
					_nonDrivingNonCriticalLineOptions = new LineStyleOptions
					                                    	{
					                                    		DashArray = string.Empty,
					                                    		LineColor = Brushes.Black,
                                                                Parent = this
					                                    	};
				}

				return _nonDrivingNonCriticalLineOptions;
			}
			set
			{
				// The assigned value must be non-null, because Parent is set on it right away.
				_nonDrivingNonCriticalLineOptions = value;
				_nonDrivingNonCriticalLineOptions.Parent = this;
				RaisePropertyChanged("NonDrivingNonCriticalLineOptions");
			}
		}

		public LineStyleOptions DrivingNonCriticalLineOptions
		{
			get
			{
				if (_drivingNonCriticalLineOptions == null)
				{
					// "2 1" parses to {2, 1}: in WPF this is a dash two stroke-thicknesses long
					// and then a gap of one.
					_drivingNonCriticalLineOptions = new LineStyleOptions
					                                 	{
					                                 		DashArray = "2 1",
					                                 		LineColor = Brushes.Black,
                                                            Parent = this
					                                 	};
				}

				return _drivingNonCriticalLineOptions;
			}
			set
			{
				_drivingNonCriticalLineOptions = value;
				_drivingNonCriticalLineOptions.Parent = this;
				RaisePropertyChanged("DrivingNonCriticalLineOptions");
			}
		}

		public LineStyleOptions CriticalLineOptions
		{
			get
			{
				if (_criticalLineOptions == null)
				{
					// Solid red by default, with an empty dash array like the non-driving style.
					_criticalLineOptions = new LineStyleOptions
					                       	{
					                       		DashArray = string.Empty,
					                       		LineColor = Brushes.Red,
                                                Parent = this
					                       	};
				}

				return _criticalLineOptions;
			}
			set
			{
				_criticalLineOptions = value;
				_criticalLineOptions.Parent = this;
				RaisePropertyChanged("CriticalLineOptions");
			}
		}

		public bool ShowDataDateLine
		{
			get { return _showDataDateLine; }
			set
			{
				_showDataDateLine = value;
				RaisePropertyChanged("ShowDataDateLine");
			}
		}

		public LineStyleOptions DataDateLineOptions
		{
			get
			{
				if (_dataDateLineOptions == null)
				{
					// Defaults to blue with dash text "1". Unlike the other three styles, it is
					// created without Parent, and its setter neither sets Parent nor raises a
					// notification.
					_dataDateLineOptions = new LineStyleOptions {DashArray = "1", LineColor = Brushes.Blue};
				}

				return _dataDateLineOptions;
			}
			set { _dataDateLineOptions = value; }
		}
	}
}
