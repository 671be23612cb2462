using System;
using System.Windows;
using System.Windows.Media.Imaging;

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
    }
}
