using System.ComponentModel;
using System.Windows.Media;
using System.Xml.Linq;
using IxvoTran.Diagramming;

namespace IxvoTran.Diagramming.Lanes
{
	/// <summary>
	/// Contains brushes and pens used to draw lanes, phases and grid cells.
	/// </summary>
	public class Style : INotifyPropertyChanged
	{
		#region Initialization

		/// <summary>
		/// By default the background is white and every border is a black pen 1 unit thick.
		/// </summary>
		public Style()
		{
			backgroundBrush = Brushes.White;
			leftBorderPen = new Pen(Brushes.Black, 1);
			topBorderPen = new Pen(Brushes.Black, 1);
			rightBorderPen = new Pen(Brushes.Black, 1);
			bottomBorderPen = new Pen(Brushes.Black, 1);
		}

		#region Persisting

		internal void SaveToXml(XElement element, XmlPersistContext context)
		{
			// Values are written under fixed names, and LoadFromXml reads them back under the same
			// names. Renaming any of them would break files saved earlier.
			context.WriteBrush(backgroundBrush, "BackgroundBrush", element);
			context.WritePen(leftBorderPen, "LeftBorderPen", element);
			context.WritePen(topBorderPen, "TopBorderPen", element);
			context.WritePen(rightBorderPen, "RightBorderPen", element);
			context.WritePen(bottomBorderPen, "BottomBorderPen", element);
		}

		/// <summary>
		/// Loading assigns the fields directly, so no PropertyChanged events are raised for the
		/// loaded values.
		/// </summary>
		internal void LoadFromXml(XElement element, XmlPersistContext context)
		{
			backgroundBrush = context.ReadBrush("BackgroundBrush", element);
			leftBorderPen = context.ReadPen("LeftBorderPen", element);
			topBorderPen = context.ReadPen("TopBorderPen", element);
			rightBorderPen = context.ReadPen("RightBorderPen", element);
			bottomBorderPen = context.ReadPen("BottomBorderPen", element);
		}

		#endregion

		#endregion

		#region Notifications

		private void RaisePropertyChanged(string propertyName)
		{
			OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
		}

		private void OnPropertyChanged(PropertyChangedEventArgs e)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, e);
		}

		#endregion

		#region Event implementation

		public event PropertyChangedEventHandler PropertyChanged;	 

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the brush used to fill the area occupided by the instnace
		/// this style object is used by.
		/// </summary>
		public virtual Brush BackgroundBrush
		{
			get { return backgroundBrush; }
			set
			{
				// no change?
				if (backgroundBrush == value)
					return; 

				backgroundBrush = value;
				RaisePropertyChanged("BackgroundBrush");
			}
		}

		/// <summary>
		/// Gets or sets the pen used to draw the left border of the instance
		/// this style object is used by.
		/// </summary>
		public virtual Pen LeftBorderPen
		{
			get { return leftBorderPen; }
			set
			{
				// no change?
				if (leftBorderPen == value)
					return; 

				leftBorderPen = value;
				RaisePropertyChanged("LeftBorderPen");
			}
		}

		/// <summary>
		/// Gets or sets the pen used to draw the top border of the instance
		/// this style object is used by.
		/// </summary>
		public virtual Pen TopBorderPen
		{
			get { return topBorderPen; }
			set
			{
				// no change?
				if (topBorderPen == value)
					return; 

				topBorderPen = value;
				RaisePropertyChanged("TopBorderPen");
			}
		}

		/// <summary>
		/// Gets or sets the pen used to draw the right border of the instance
		/// this style object is used by.
		/// </summary>
		public virtual Pen RightBorderPen
		{
			get { return rightBorderPen; }
			set
			{
				// no change?
				if (rightBorderPen == value)
					return; 

				rightBorderPen = value;
				RaisePropertyChanged("RightBorderPen");
			}
		}

		/// <summary>
		/// Gets or sets the pen used to draw the bottom border of the instance
		/// this style object is used by.
		/// </summary>
		public virtual Pen BottomBorderPen
		{
			get { return bottomBorderPen; }
			set
			{
				// no change?
				if (bottomBorderPen == value)
					return; 

				bottomBorderPen = value;
				RaisePropertyChanged("BottomBorderPen");
			}
		}

		#endregion

		#region State

		private Brush backgroundBrush;
		private Pen leftBorderPen;
		private Pen topBorderPen;
		private Pen rightBorderPen;
		private Pen bottomBorderPen;

		#endregion
	}
}
