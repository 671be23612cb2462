namespace DorsaVel.Controls
{
    /// <summary>
    /// What a save event tells.
    /// </summary>
    public class SaveEventArgs : System.EventArgs
    {
    }
}
