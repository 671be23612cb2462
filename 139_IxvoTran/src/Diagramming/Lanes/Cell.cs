/*
 * Holds one lane cell's style and its laid-out position and size, and raises PropertyChanged
 * whenever a property's value actually changes. Persistence writes and reads only the style, as a
 * single "Style" child element, so the four Actual values are never saved and start at zero after
 * LoadFromXml. A Cell is created with a fresh Style, and the Style setter refuses null, so Style
 * is never null.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Xml.Linq;

namespace IxvoTran.Diagramming.Lanes
{
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public class Cell : 
        IxvoTran.Diagramming.Lanes.ICell, INotifyPropertyChanged
    {
        #region  Constructors 
		
		public Cell()
		{
            this.style = new Style();
		}
		
		#endregion

        #region  Persistence 
		
		/// <summary>
		/// Pairs with LoadFromXml: the child name "Style" must match on both sides for a round trip
		/// to work.
		/// </summary>
		internal void SaveToXml(XElement element, XmlPersistContext context)
		{		
            XElement el = context.AddChildElement("Style", element);
            this.style.SaveToXml(el, context);
		}
		
		internal void LoadFromXml(XElement element, XmlPersistContext context)
		{
            XElement el = element.SelectSingleNode("Style");
            this.style.LoadFromXml(el, context);
		}

		#endregion

		#region  Notifications 
		
		private void RaisePropertyChanged(string propertyName)
		{
			OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
		}
		
		#endregion

		#region  Properties 
		
		public Style Style
		{
			get { return this.style; }
			// Assigning the same instance returns before raising, so listeners see one
			// notification per real change.
			set
			{
				if (value == null) throw new ArgumentNullException("The style of a cell cannot be null.");
				
				if (object.ReferenceEquals(this.style, value)) return;
				
				this.style = value;
				
				RaisePropertyChanged("Style");
			}
		}

		public double ActualX
		{
			get { return this.actualX; }
			set
			{
				// This is an exact double comparison, and the same holds for the other Actual
				// setters; a NaN value never equals itself, so setting NaN raises the event every
				// time.
				if (this.actualX == value) return;
				
				this.actualX = value;
				
				RaisePropertyChanged("ActualX");
			}
		}

		public double ActualY
		{
			get { return this.actualY; }
			set
			{
				if (this.actualY == value) return;
				
				this.actualY = value;
				
				RaisePropertyChanged("ActualY");
			}
		}

		public double ActualWidth
		{
			get { return this.actualWidth; }
			set
			{
				if (this.actualWidth == value) return;
				
				this.actualWidth = value;
				
				RaisePropertyChanged("ActualWidth");
			}
		}

		public double ActualHeight
		{
			get { return this.actualHeight; }
			set
			{
				if (this.actualHeight == value) return;
				
				this.actualHeight = value;
				
				RaisePropertyChanged("ActualHeight");
			}
		}
		
		#endregion

        #region  Events 
		
	    public event PropertyChangedEventHandler PropertyChanged;

		private void OnPropertyChanged(PropertyChangedEventArgs e)
		{
			// The handler is copied to a local so that an unsubscribe between the null check and
			// the call cannot leave a null delegate.
			PropertyChangedEventHandler handlers = this.PropertyChanged;
			if (handlers != null) handlers(this, e);
		}
		
		#endregion
		
        #region  Members 
				
		private Style style;
		private double actualX;
		private double actualY;
		private double actualWidth;
		private double actualHeight;
		#endregion
    }
}
