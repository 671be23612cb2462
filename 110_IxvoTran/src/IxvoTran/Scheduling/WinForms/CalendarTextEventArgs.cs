using System;

using System.Windows.Forms;

namespace IxvoTran.Scheduling.WinForms
{
	/// <summary>
	/// Arguments passed during the <b>TextProvided</b> event, occuring every time some text in the control constructed by SDP control is requested.
	/// </summary>
	public sealed class CalendarTextEventArgs : System.EventArgs
	{
		#region Constructor

		/// <summary>
		/// Passed to TextProvided handlers, which may replace Text; the other values are read-only.
		/// </summary>
		internal CalendarTextEventArgs(CalendarTextElements element, 
			string text, int index, DateTime date, TimeSpan start, TimeSpan end, Resource[] resources)
		{
			_element = element;
			_text = text;
			_index = index;
			_date = date;
			_start = start;
			_end = end;
			_resources = resources;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets the calendar text element that is being requested.
		/// </summary>
		public CalendarTextElements Element
		{
			get { return _element; }
		}

		/// <summary>
		/// Gets or sets the text associated with the element. The property is read-write and can be used to feed customized text into the control.
		/// </summary>
		public string Text
		{
			// Handlers may set this to replace the text shown.
			get { return _text; }
			set { _text = value; }
		}

		/// <summary>
		/// Gets the index of the item, where applicable. In case of an item being rendered as a string. If not index is relevant to the event, i.e. if the event is not raised being an attempt to draw an item, the index is set to -1.
		/// </summary>
		public int Index
		{
			get { return _index; }
		}

		/// <summary>
		/// Gets the date associated with the event. The event depends on the date and should be re-applied as such, rather than from the value of the text parameter.
		/// </summary>
		public DateTime Date
		{
			get { return _date; }
		}

		/// <summary>
		/// Gets the starting time of the calendar element, where applicable. The time is not the start of the element with which it is associated, but its remaining portion after subtraction of the Date portion from its entire start.
		/// </summary>
		public TimeSpan StartTime
		{
			get { return _start; }
		}

		/// <summary>
		/// Gets the ending time of the calendar element, where applicable. The time is not the end of the element with which it is associated, but its remaining portion after subtraction of the Date portion from its entire end.
		/// </summary>
		public TimeSpan EndTime
		{
			get { return _end; }
		}

		/// <summary>
		/// Gets a reference to the single top-most resource that corresponds to the event. The resource could also be accessed from the array of Resources.
		/// </summary>
		/// <seealso cref="Resources">Resources property</seealso>
		public Resource Resource
		{
			get
			{
				if (_resources != null && _resources.Length != 0)
				{
					// The last element of the array is taken as the top-most resource; a null or
					// empty array gives null.
					return _resources[_resources.Length - 1];
				}
				return null;
			}
		}
		
		/// <summary>
		/// Gets a reference to the array of resources that Correspond to the event. Not all elements are associated with resources.
		/// </summary>
		public Resource[] Resources
		{
			get
			{
				return _resources;
			}
		}

		#endregion

		#region Fields

		CalendarTextElements _element;
		string _text;
		int _index;
		DateTime _date;
		/// <summary>
		/// These hold times of day only, with the Date part taken away.
		/// </summary>
		TimeSpan _start;
		TimeSpan _end;
		Resource[] _resources;

		#endregion
	}
}
