namespace DorsaVel
{
    /// <summary>
    /// An animated image.
    /// </summary>
    public class GifImage : System.Windows.Controls.Image
    {
    }
}
