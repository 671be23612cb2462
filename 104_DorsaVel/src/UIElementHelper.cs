using System.Windows;
using System.Windows.Controls;

namespace DorsaVel
{
    public static class UIElementHelper
    {
        /// <summary>
        /// The text an element shows in the user's language: a column's or a headered control's
        /// header, else a control's content.
        /// </summary>
        public static readonly DependencyProperty WindowsLanguageDescriptionProperty = DependencyProperty.RegisterAttached("WindowsLanguageDescription", typeof(string), typeof(UIElementHelper),
            new PropertyMetadata((d, e) =>
            {
                if (d is GridViewColumn column)
                    column.Header = e.NewValue;
                else if (d is HeaderedContentControl headered)
                    headered.Header = e.NewValue;
                else if (d is ContentControl control)
                    control.Content = e.NewValue;
            }));

        public static string GetWindowsLanguageDescription(DependencyObject obj) => (string)obj.GetValue(WindowsLanguageDescriptionProperty);
        public static void SetWindowsLanguageDescription(DependencyObject obj, string value) => obj.SetValue(WindowsLanguageDescriptionProperty, value);
    }
}
