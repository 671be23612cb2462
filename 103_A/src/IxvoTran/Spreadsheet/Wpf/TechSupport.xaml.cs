/*
 * Holds a pair of strings as two dependency properties on a DependencyObject.
 */
using System.Windows;
using System.Windows.Controls;

namespace IxvoTran.Spreadsheet.Wpf
{
	internal class KeyValueLP : DependencyObject
	{
		public static readonly DependencyProperty KeyProperty = DependencyProperty.Register("Key", typeof(string), typeof(KeyValueLP));
		public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(string), typeof(KeyValueLP));

		/// <summary>
		/// Title and Message wrap the properties registered as Key and Value, so any lookup by
		/// registered name must use those names.
		/// </summary>
		public string Title
		{
			get { return (string)GetValue(KeyProperty); }
			set { SetValue(KeyProperty, value); }
		}

		public string Message
		{
			get { return (string)GetValue(ValueProperty); }
			set { SetValue(ValueProperty, value); }
		}
	}
}
