/*
 * Holds a title and a message string as dependency properties so both can take part in WPF binding
 * and styling; neither property registers a default value or a change callback.
 */
using System.Windows;

namespace IxvoTran.Spreadsheet.Wpf.Presentation
{
	class MessageInfo	: DependencyObject
	{
		public static readonly DependencyProperty TitleProperty =
			DependencyProperty.Register("Title", typeof(string), typeof(MessageInfo));

		public string Title
		{
			get { return (string)GetValue(TitleProperty); }
			set { SetValue(TitleProperty, value); }
		}

		public static readonly DependencyProperty MessageProperty =
			DependencyProperty.Register("Message", typeof(string), typeof(MessageInfo));

		public string Message
		{
			get { return (string)GetValue(MessageProperty); }
			set { SetValue(MessageProperty, value); }
		}
	}
}
