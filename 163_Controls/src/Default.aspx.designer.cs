namespace Controls
{
    public partial class Default
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.ScriptManager ScriptManager1;

        protected global::IxvoTran.Diagramming.WebForms.Overview overview;

        protected global::IxvoTran.Diagramming.WebForms.NodeListView nodeList;

        protected global::IxvoTran.Diagramming.WebForms.DiagramView diagramView;

        protected global::IxvoTran.Common.WebForms.ZoomControl zoomer;
    }
}
