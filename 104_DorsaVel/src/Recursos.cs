using System;
using System.Windows;
using System.Windows.Media.Imaging;
using Sydadex.Sql;
using ValmeZo;

namespace DorsaVel
{
    /// <summary>
    /// DorsaVel's images, by their path under the assembly (/Resources/img/...). The part ships
    /// none of its icons: every path gets the blank placeholder (Resources/img/blank.png).
    /// </summary>
    public static class Recursos
    {
        const string Placeholder = "/Resources/img/blank.png";

        public static BitmapImage BitmapImage(string path)
        {
            var uri = new Uri("pack://application:,,,/DorsaVel;component" + path, UriKind.Absolute);
            try
            {
                Application.GetResourceStream(uri)?.Stream.Dispose();
            }
            catch (System.IO.IOException)
            {
                uri = new Uri("pack://application:,,,/DorsaVel;component" + Placeholder, UriKind.Absolute);
            }
            return new BitmapImage(uri);
        }

        /// <summary>
        /// The icon of a business item: a folder, a filter, else its definition's.
        /// </summary>
        public static BitmapImage Icono(this ICommonBusinessItem item) =>
            item.EsCarpeta() ? BitmapImage("/Resources/img/16x16/folder.png")
            : item.EsFiltro() ? BitmapImage("/Resources/img/16x16/funnel.png")
            : item.Definition.Icon();

        /// <summary>
        /// The icon of an expression: a sum for an aggregate, text for any other.
        /// </summary>
        public static BitmapImage Icon(this IExpression expression) =>
            BitmapImage(expression?.IsAggregate() == true ? "/Resources/img/16x16/sum.png" : "/Resources/img/16x16/text.png");
    }
}
