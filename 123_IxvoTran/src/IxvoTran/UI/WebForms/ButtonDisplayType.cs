namespace IxvoTran.UI.WebForms
{
    /// <summary>
    /// Specifies how a Button is rendered; the lowercase name is part of its CSS class.
    /// </summary>
    public enum ButtonDisplayType
    {
        Button,
        ImageButton,
        LinkButton
    }
}
