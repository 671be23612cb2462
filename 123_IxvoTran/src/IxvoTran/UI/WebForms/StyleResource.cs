namespace IxvoTran.Common.WebForms
{
    /// <summary>
    /// A theme's style sheet among the assembly's web resources (the style sheets are absent).
    /// </summary>
    internal sealed class StyleResource
    {
        internal static readonly StyleResource _standard = new StyleResource("IxvoTran.UI.WebForms.Resources.Styles.standard.css");
        internal static readonly StyleResource _dark = new StyleResource("IxvoTran.UI.WebForms.Resources.Styles.dark.css");

        StyleResource(string resourceName)
        {
            ResourceName = resourceName;
        }

        internal string ResourceName { get; private set; }
    }
}
