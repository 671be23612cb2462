/*
 * Holds the settings shared during one render pass: the IRenderTarget that items such as Page draw
 * into, fixed at construction, and two mutable flags that start as IgnoreFilter false and Enabled
 * true.
 */
using IxvoTran.Reporting.Silverlight;

namespace ReportLayout2
{
    internal class RenderState
    {
        private bool ignoreFilter;
        private bool enabled;
        private IRenderTarget renderTarget;


        public RenderState(IRenderTarget renderTarget)
        {
            this.ignoreFilter = false;
            this.enabled = true;
            this.renderTarget = renderTarget;
        }


        internal bool IgnoreFilter
        {
            get { return ignoreFilter; }
            set { ignoreFilter = value; }
        }


        internal bool Enabled
        {
            get { return enabled; }
            set { enabled = value; }
        }


        public IRenderTarget RenderTarget
        {
            get { return renderTarget; }
        }
    }
}
