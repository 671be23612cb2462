namespace DorsaVel
{
    /// <summary>
    /// The animated images (the loading gif is not in the part: its blank placeholder).
    /// </summary>
    public static class ImagenesAnimadas
    {
        public static System.Windows.Media.Imaging.BitmapImage LoadingAnimado => Recursos.BitmapImage("/Resources/img/loading.gif");
    }
}
