namespace IxvoTran.UI.WebForms
{
    /// <summary>
    /// Specifies the action that a TabControl or Accordion event reports.
    /// </summary>
    public enum TabControlAction
    {
        Selected,
        Deselected
    }
}
