namespace IxvoTran.UI.WebForms.Design
{
    /// <summary>
    /// Designer of the TabControl control: previews it as a host whose children are edited as templates.
    /// </summary>
    public class TabControlDesigner : BaseHostDesigner
    {
    }
}
