using System;

using System.Drawing;
using IxvoTran.Drawing;

namespace IxvoTran.Scheduling.WinForms
{
	/// <summary>
	/// Represents the event arguments sent to the Calendar.CustomDrawHeader, 
	/// Calendar.CustomDrawItem and Calendar.CustomDrawTimetableHeader events.
	/// </summary>
	public sealed class DrawEventArgs : System.EventArgs
	{
		/// <summary>
		/// Creates a new DrawEventArgs object instance.
		/// </summary>
		internal DrawEventArgs(CustomDrawElements element, Style style, Rectangle bounds, 
			string text, IGraphics graphics, int index, 
			DateTime date, TimeSpan startTime, TimeSpan endTime, Item item, 
			Resource[] resources, bool pointed)
			: this (element, style, bounds, text, 
			graphics, index, date, startTime, endTime, item, resources, 
			pointed, false)
		{
		}

		/// <summary>
		/// Creates a new DrawEventArgs object instance.
		/// </summary>
		internal DrawEventArgs(CustomDrawElements element, Style style, Rectangle bounds, 
			string text, IGraphics graphics, int index, 
			DateTime date, TimeSpan startTime, TimeSpan endTime, Item item, 
			Resource[] resources, bool pointed, bool shadow)
		{
			this.element = element;
			this.style = style;
			this.bounds = bounds;
			this.text = text;
			this.g = graphics;
			this.index = index;
			this.date = date;
			this.start = startTime;
			this.end = endTime;
			this.item = item;
			this.resources = resources;
			this.pointed = pointed;
			// Handled starts false, so standard drawing runs unless a handler sets it.
			this.handled = false;
			this.shadow = shadow;
		}

		/// <summary>
		/// Gets the custom element being drawn.
		/// </summary>
		public CustomDrawElements Element
		{
			get
			{
				return element;
			}
		}

		/// <summary>
		/// Gets the calendar style of the selected element.
		/// </summary>
		/// <remarks>
		/// Changing the style properties within the draw event handler
		/// will modify the way the element is drawn. Other drawing parameters
		/// like bounds of brushes are read only.
		/// </remarks>
		public Style Style
		{
			get
			{
				return style;
			}
		}

		/// <summary>
		/// Gets bounds of the custom element being drawn.
		/// </summary>
		public Rectangle Bounds
		{
			get
			{
				return bounds;
			}
		}

		/// <summary>
		/// Gets the text of the custom element being drawn.
		/// </summary>
		/// <remarks>
		/// This is the text related to the item or header element.
		/// </remarks>
		public string Text
		{
			get
			{
				return text;
			}
		}

		/// <summary>
		/// Gets the IGraphics interface instance used for drawing.
		/// </summary>
		public IGraphics Graphics
		{
			get
			{
				return g;
			}
		}

		/// <summary>
		/// Gets the 0-based index of the header element.
		/// </summary>
		/// <remarks>
		/// This parameter is valid only when the Element property is
		/// CustomDrawElements.Header or CustomDrawElements.TimetableHeader.
		/// </remarks>
        public int Index
        {
            get
            {
				  return index;
				}
       }

		/// <summary>
		/// Gets read only date value of the associated header element.
		/// </summary>
		/// <remarks>
		/// Returns default value of DateTime when the associated element is not
		/// in date format like hours or names.
		/// </remarks>
		public DateTime Date
		{
			get
			{
				return date;
			}
		}

		/// <summary>
		/// Gets read only starting time of the custom element being drawn.
		/// </summary>
		public TimeSpan StartTime
		{
			get
			{
				return start;
			}
		}

		/// <summary>
		/// Gets read only ending time of the custom element being drawn.
		/// </summary>
		public TimeSpan EndTime
		{
			get
			{
				return end;
			}
		}

		/// <summary>
		/// Gets the item being drawn.
		/// </summary>
		public Item Item
		{
			get
			{
				return item;
			}
		}

		/// <summary>
		/// Gets a value indicating whether the mouse cursor
		/// is currently over the element being drawn.
		/// </summary>
		public bool Pointed
		{
			get
			{
				return pointed;
			}
		}

		/// <summary>
		/// Gets the innermost resource associated with the current column.
		/// </summary>		
		public Resource Resource
		{
			// The innermost resource is the last array element; a null or empty array gives null.
			get
			{
				if (resources != null)
					if (resources.Length > 0)
						return resources[resources.Length - 1];

				return null;
			}
		}

		/// <summary>
		/// Gets all resources asscoiated with the current column.
		/// </summary>
		public Resource[] Resources
		{
			// Returns the array as stored, so its elements can be changed through this property.
			get
			{
				return resources;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the CustomDraw event was handled.
		/// </summary>
		/// <remarks>
		/// Setting Handled property for this argument to be true will cause the Calendar
		/// control to skip the standard drawing of the element and to draw only the custom
		/// drawing added in the handler process. The Handled property is set to false by default
		/// and the standard drawing is executed after the CustomDraw event returns.
		/// </remarks>
		public bool Handled
		{
			get
			{
				return handled;
			}
			set
			{
				handled = value;
			}
		}

		/// <summary>
		/// Gets a value indicating whether painting item border when moving.
		/// </summary>
		public bool IsShadow
		{
			get
			{
				return shadow;
			}
		}	

		private CustomDrawElements element;
		private Style style;
		private Rectangle bounds;
		private string text;
		private IGraphics g;
		private int index;
		private DateTime date;
		private TimeSpan start;
		private TimeSpan end;
		private Item item;
		private Resource[] resources;
		private bool pointed;
		private bool handled;
		private bool shadow;
	}
}
