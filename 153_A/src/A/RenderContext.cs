namespace A
{
using IxvoTran.Reporting.Wpf;

/// <summary>
/// A helper class that points to the owner band 
/// (or any other element) during visual tree building.
/// </summary>
class RenderContext
{
    private bool designMode, drawChildren;
    private IRenderTarget renderTarget;

    /// <summary>
    /// Starts outside design mode with children drawn. The render target has no setter and stays
    /// fixed for the life of the context.
    /// </summary>
    public RenderContext(IRenderTarget renderTarget)
    {
        this.designMode = false;
        this.drawChildren = true;
        this.renderTarget = renderTarget;
    }

    internal bool DesignMode
    {
        get { return this.designMode; }
        set { this.designMode = value; }
    }

    internal bool DrawChildren
    {
        get { return this.drawChildren; }
        set { this.drawChildren = value; }
    }

    public IRenderTarget RenderTarget
    {
        get { return this.renderTarget; }
    }
}
}
