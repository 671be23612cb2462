/*
 * Holds a tooltip's title and message as two string dependency properties, so both can be set or
 * bound in WPF; neither registers a default value or change callback, so both start as null.
 */
using System.Windows;

namespace IxvoTran.Spreadsheet.Wpf
{
	internal class ToolTipContent : DependencyObject
	{
		public ToolTipContent()
		{
		}

		public static readonly DependencyProperty TitleProperty =
			DependencyProperty.Register(
				"Title", typeof(string), typeof(ToolTipContent));

		public string Title
		{
			get { return (string)GetValue(TitleProperty); }
			set { SetValue(TitleProperty, value); }
		}

		public static readonly DependencyProperty MessageProperty =
			DependencyProperty.Register(
				"Message", typeof(string), typeof(ToolTipContent));

		public string Message
		{
			get { return (string)GetValue(MessageProperty); }
			set { SetValue(MessageProperty, value); }
		}
	}
}
