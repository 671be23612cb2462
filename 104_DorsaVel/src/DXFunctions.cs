using System.Windows.Media.Imaging;

namespace DorsaVel
{
    /// <summary>
    /// Images of the DevExpress image library, by category and file name ("chart",
    /// "Bar_32x32.png"). That library is part of the third-party suite and isn't had here: each
    /// gets DorsaVel's blank placeholder.
    /// </summary>
    public static class DXFunctions
    {
        public static BitmapImage CargarImagenDevExpress(this string category, string name) => Recursos.BitmapImage("/Resources/img/blank.png");
    }
}
