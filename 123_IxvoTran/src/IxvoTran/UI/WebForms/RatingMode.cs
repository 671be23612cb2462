namespace IxvoTran.UI.WebForms
{
    /// <summary>
    /// Specifies how a Rating control shows its value.
    /// </summary>
    public enum RatingMode
    {
        Item
    }
}
