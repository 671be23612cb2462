using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace SydadexApp.Controls
{
    /// <summary>
    /// A converter for an element's bindings, chosen by its name in the markup: BoolToVisibility
    /// shows the element for true and collapses it otherwise.
    /// </summary>
    public class UIElementMultiConverter : MarkupExtension, IValueConverter
    {
        public string Mode { get; }

        public UIElementMultiConverter(string mode)
        {
            Mode = mode;
        }

        public override object ProvideValue(IServiceProvider serviceProvider) => this;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (Mode)
            {
                case "BoolToVisibility":
                    return value is true ? Visibility.Visible : Visibility.Collapsed;
                default:
                    throw new NotSupportedException(Mode);
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (Mode)
            {
                case "BoolToVisibility":
                    return value is Visibility.Visible;
                default:
                    throw new NotSupportedException(Mode);
            }
        }
    }
}
