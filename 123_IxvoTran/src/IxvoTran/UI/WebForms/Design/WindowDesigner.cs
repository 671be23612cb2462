namespace IxvoTran.UI.WebForms.Design
{
    /// <summary>
    /// Designer of the Window control, with the base designer's preview and smart-tag panel.
    /// </summary>
    public class WindowDesigner : BaseDesigner
    {
    }
}
