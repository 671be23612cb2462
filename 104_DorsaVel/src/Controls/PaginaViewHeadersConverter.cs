using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace DorsaVel.Controls
{
    /// <summary>
    /// The headers of a PaginaView's pages (their caption, image and the page), for its list of
    /// headers; bound with the pages' count so that it follows their changes.
    /// </summary>
    public class PaginaViewHeadersConverter : IMultiValueConverter
    {
        public class Header
        {
            public string Caption { get; set; }
            public System.Windows.Media.ImageSource Image { get; set; }
            public PaginaViewItem Page { get; set; }
        }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture) =>
            (values[0] as IEnumerable<PaginaViewItem>)?.Select(p => new Header { Caption = p.Caption, Image = p.Image, Page = p }).ToList();

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
