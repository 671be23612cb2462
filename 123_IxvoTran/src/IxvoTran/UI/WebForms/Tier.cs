namespace IxvoTran.UI.WebForms
{
    /// <summary>
    /// Specifies which of the four item images of a Rating is meant: normal, active, selected, or active and selected.
    /// </summary>
    public enum Tier
    {
        One,
        Two,
        Three,
        Four
    }
}
