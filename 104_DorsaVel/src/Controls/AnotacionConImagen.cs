namespace DorsaVel.Controls
{
    /// <summary>
    /// A message with an image beside it.
    /// </summary>
    public class AnotacionConImagen : System.Windows.Controls.ContentControl
    {
    }
}
