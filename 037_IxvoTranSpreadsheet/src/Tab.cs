/*
 * Holds the title, title color, icon and tag of one tab, and raises PropertyChanged when any of
 * those four is set to a different value, so listeners can react. DesiredSize and Bounds hold
 * computed layout and raise no notification.
 */
using System.ComponentModel;
using System.Drawing;

namespace IxvoTran.Spreadsheet
{
	internal class Tab : INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;

		private string _title;
		private Color _titleColor;
		private Image _icon;
		private object _tag;

		public Tab()
		{
			// The title color starts as black rather than the default empty Color.
			_titleColor = Color.Black;
		}

		protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
		{
			// The delegate is copied first so that a handler removed between the null check and
			// the call cannot leave a null to invoke.
			var handler = PropertyChanged;
			if (handler != null)
				handler(this, e);
		}

		public string Title
		{
			get 
			{
				return _title; 
			}
			set
			{
				if (_title != value)
				{
					_title = value;

					// notify listeners
					OnPropertyChanged(new PropertyChangedEventArgs("Title"));
				}
			}
		}

		public Color TitleColor
		{
			get
			{
				return _titleColor;
			}
			set
			{
				if (_titleColor != value)
				{
					_titleColor = value;
					OnPropertyChanged(new PropertyChangedEventArgs("TitleColor"));
				}
			}
		}

		public Image Icon
		{
			get
			{
				return _icon;
			}
			set
			{
				if (_icon != value)
				{
					_icon = value;
					OnPropertyChanged(new PropertyChangedEventArgs("Icon"));
				}
			}
		}

		public object Tag
		{
			get
			{
				return _tag;
			}
			set
			{
				if (_tag != value)
				{
					_tag = value;
					OnPropertyChanged(new PropertyChangedEventArgs("Tag"));
				}
			}
		}

		/// <summary>
		/// Dynamically gets or sets the calculated size.
		/// </summary>
		internal Size DesiredSize { get; set; }

		/// <summary>
		/// Dynamically gets or sets the calculated bounds.
		/// </summary>
		internal Rectangle Bounds { get; set; }
	}
}
