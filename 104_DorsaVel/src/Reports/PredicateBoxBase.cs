namespace DorsaVel.Reports
{
    /// <summary>
    /// The box that shows and edits a filter.
    /// </summary>
    public abstract class PredicateBoxBase : System.Windows.Controls.ContentControl
    {
    }
}
