/*
 * Bundles an IRenderTarget, fixed at construction with no setter, with two switches that callers
 * may change: DesignMode starts false and DrawChildren starts true.
 */
namespace A
{
    using IxvoTran.Reporting.Wpf;

    internal class RenderTargetOptions
    {
        private bool designMode;
        private bool drawChildren;
        private IRenderTarget renderTarget;

        public RenderTargetOptions(IRenderTarget target)
        {
            this.designMode = false;
            this.drawChildren = true;
            this.renderTarget = target;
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
