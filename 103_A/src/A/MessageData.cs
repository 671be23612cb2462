/*
 * Holds a title and a message as dependency properties so that WPF bindings can read and update
 * them.
 */
using System.Windows;

namespace A
{
    internal class MessageData : DependencyObject
    {
        public MessageData()
        {
        }

        /// <summary>
        /// Registered without metadata, so both properties default to null and have no change
        /// callback.
        /// </summary>
        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register(LKR.U(15009),
                                                                                    typeof(string),
                                                                                    typeof(MessageData));

        public static readonly DependencyProperty MessageProperty = DependencyProperty.Register(LKR.U(36487),
                                                                                    typeof(string),
                                                                                    typeof(MessageData));

        /// <summary>
        /// The CLR wrapper only forwards to GetValue and SetValue; bindings and styles set the
        /// dependency property directly.
        /// </summary>
        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        public string Message
        {
            get { return (string)GetValue(MessageProperty); }
            set { SetValue(MessageProperty, value); }
        }
    }
}
