/*
 * Abstract report tree node that holds the report item it stands for, shows the report's name as
 * its text, and marks itself droppable for reorganizing.
 */
using ValmeZo;
using DorsaVel;
using System.Windows;

namespace BellaLin.View
{
    public abstract class NodeReportBase : NodeBaseForReports, INodeReorganizable<IReportBase>
    {
        private IReportBase _ReportBase;
        public IReportBase Item => _ReportBase;

        public NodeReportBase(IReportBase @base, Dashboard dashboard, BellaLin.View.WindowContent wc, bool changeSelected) : base(dashboard, wc, changeSelected)
        {
            this.Dashboard = dashboard;
            this.WindowContent = wc;
            _ReportBase = @base;
            this.Dropable = true;
            // @base must not be null, because its Name is read here.
            this.Texto = @base.Name;
        }
    }
}
