/*
 * Grid table view that holds a DataPanel in a dependency property and uses AnalysisGridViewHelper
 * as its helper. Before each layout refresh it queues a call that hooks RowStateHelper to the
 * panel and the current root rows container.
 */
using System;
using System.Windows;
using System.Windows.Threading;
using ValmeZo;
using ValmeZo.Language;
using DorsaVel;
using DorsaVel.Reports;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Core.Native;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.LookUp;

namespace BellaLin.View
{
    public class AnalysisTableView : TableViewExtendido, IAnalysisGridView
    {
        /// <summary>
        /// Read when the queued subscription runs, not when the refresh starts, so a Panel change
        /// in between is what gets subscribed.
        /// </summary>
        public static readonly DependencyProperty PanelProperty = DependencyProperty.Register(nameof(Panel), typeof(DataPanel), typeof(AnalysisTableView));

        public AnalysisTableView()
        {
        }

        public DataPanel Panel
        {
            get => (DataPanel)GetValue(PanelProperty);
            set => SetValue(PanelProperty, value);
        }

        protected override GridViewHelperBase CreateHelper() => new AnalysisGridViewHelper(this);

        protected override void RaiseBeforeLayoutRefresh(CancelRoutedEventArgs e)
        {
            base.RaiseBeforeLayoutRefresh(e);
            // Render priority runs this after the refresh is processed, so it sees the rows
            // container as it stands then. Calling it here directly would act on the container
            // from before the refresh.
            Dispatcher.BeginInvoke(new Action(() => RowStateHelper.SubscribeRowsData(Panel, base.RootRowsContainer)), DispatcherPriority.Render);
        }
    }
}
