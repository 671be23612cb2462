#if XAMARIN
namespace IxvoTran.Scheduling
{
    /// <summary>
    /// What a list view setting change invalidates (ListViewSettings.OnVisualInvalidated).
    /// </summary>
    internal enum InvalidationType
    {
        Content,
        Interaction,
        Layout
    }
}
#endif
