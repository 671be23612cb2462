namespace IxvoTran.UI.WebForms.Design
{
    /// <summary>
    /// Designer of the Zoom control, with the base designer's preview and smart-tag panel.
    /// </summary>
    public class ZoomDesigner : BaseDesigner
    {
    }
}
