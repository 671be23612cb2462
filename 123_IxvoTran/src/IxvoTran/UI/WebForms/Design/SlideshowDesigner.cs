namespace IxvoTran.UI.WebForms.Design
{
    /// <summary>
    /// Designer of the Slideshow control: previews it as a host whose children are edited as templates.
    /// </summary>
    public class SlideshowDesigner : BaseHostDesigner
    {
    }
}
