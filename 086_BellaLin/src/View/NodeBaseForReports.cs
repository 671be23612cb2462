/*
 * Base tree node for dashboard reports, with a delete command that asks for confirmation and
 * drag-and-drop limited by the dashboard's read-only state. The constructor wires the command to
 * DeleteExecute and CanDelete. Delete asks the subclass's DeletePrompt question and removes the
 * node from its parent. If the node or one of its report sub-nodes was selected, the window then
 * opens the dashboard's first remaining report.
 */
using ValmeZo;
using ValmeZo.Language;
using DorsaVel;
using DorsaVel.Reports;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace BellaLin.View
{
    public abstract class NodeBaseForReports : Nodo
    {
        protected BellaLin.View.WindowContent WindowContent;
        protected Dashboard Dashboard;

        protected bool ChangeSelected;

        public NodeBaseForReports(Dashboard dashboard, BellaLin.View.WindowContent wc, bool changeSelected)
        {
            this.WindowContent = wc;
            this.Dashboard = dashboard;
            this.ChangeSelected = changeSelected;
            this._DeleteCommand = new DorsaVel.Comando(ValmeZo.Language.Literals.Delete, new Action<object>(DeleteExecute), new Predicate<object>(CanDelete)) { Icono = Recursos.BitmapImage("/Resources/img/16x16/delete2.png") };
        }

        /// <summary>
        /// Subclasses supply the question text shown before the node is removed.
        /// </summary>
        public abstract string DeletePrompt();

        private DorsaVel.Comando _DeleteCommand;
        public DorsaVel.Comando DeleteCommand => _DeleteCommand;

        private void DeleteExecute(object parameter)
        {
            // The node must implement INodeReorganizable<IReportBase>, as NodeReportBase does, or
            // this cast throws.
            Delete((DorsaVel.INodeReorganizable<IReportBase>)this);
        }

        public static void Delete(DorsaVel.INodeReorganizable<IReportBase> nodeReport)
        {
            // The argument must also be a NodeBaseForReports, or the cast throws.
            var nodeBase = (NodeBaseForReports)nodeReport;
            if (ValmeZo.UserInteraction.Question(nodeBase.DeletePrompt()))
            {
                // The window must reopen a report if this node is selected, or if one of its
                // report sub-nodes is selected, and only when a window exists to show it.
                bool amIWindowContent = (nodeBase.IsSelected || nodeBase.SubNodos<NodeReport>().Any(n => n.IsSelected)) && nodeBase.WindowContent != null;

                // Selection is read before removal, while the node and its sub-nodes are still in
                // the tree.
                nodeReport.RemoveFromParent<IReportBase>();
                // OpenReport receives null when the dashboard is null or has no reports left.
                if (amIWindowContent)
                    nodeBase.WindowContent.OpenReport(nodeBase.Dashboard?.ActualReports.FirstOrDefault());
            }
        }

        protected override void NodoPreviewMouseMove(object sender, MouseEventArgs e)
        {

            // A drag starts only when the event comes from this node itself, so mouse moves
            // bubbling up from child nodes do not start one.
            if (ReferenceEquals(e.Source, this))
            {
                PerformNodeDragDrop(e);
            }
        }

        protected override bool CanDoDragDrop()
        {
            return Dropable && !Dashboard.IsReadOnly;
        }

        private bool CanDelete(object parameter)
        {
            // A null dashboard counts as not read-only, so deleting stays enabled.
            return Dashboard?.IsReadOnly != true;
        }
    }
}
