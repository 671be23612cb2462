/*
 * Hosts one Sheet as a docking tab whose panels are built lazily: the constructor builds the view
 * and loads panels only if the sheet is already visible, and CargarContenidoSiDebe loads them at
 * most once. Once loaded, the dock layout is the live source for panel order; dock and reorder
 * handlers write it back into Sheet.Layout and then refresh Sheet's panels from it. Panel-wide
 * notifications reach each PanelView found in the layout's visual tree through its PanelViewModel.
 * Dispose must be called to detach from the sheet's and the static catalog events.
 */
using ValmeZo;
using Sydadex.Sql;
using DorsaVel;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Docking.Base;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace BellaLin.View
{
    public partial class SheetView : DorsaVel.Controls.SydadexTabItem
    {
        #region Model
        private string _Nombre;
        [ModelProperty]
        public string Nombre
        {
            get { return _Nombre; }
            set { _Nombre = value; }
        }

        private bool _EsVisible;
        [ModelProperty]
        public bool EsVisible
        {
            get { return _EsVisible; }
            set { _EsVisible = value; }
        }

        private PropagationMode _PropagationMode;
        [ModelProperty]
        public PropagationMode PropagationMode
        {
            get { return _PropagationMode; }
            set { _PropagationMode = value; }
        }
        #endregion

        private readonly Sheet _Sheet;
        public Sheet Sheet
        {
            get { return _Sheet; }
        }

        /// <summary>
        /// Evaluates to "New SheetView"; it names the work passed to SessionInformation.Add.
        /// </summary>
        internal static readonly string NewSheetLogName = $"New {typeof(SheetView).Name}";
        public SheetView(Sheet sheet)
        {
            // Clear selection is enabled only while at least one panel of the sheet reports a
            // selection; copy is disabled while the dashboard is read-only.
            _ClearSelectionCommand = new Comando(a => ClearSelection(), a => TieneSeleccion());
            CopiarPanelCommand = new Comando(p => CopiarPanel((PanelViewModel)p), a => CanExecuteCopyPanel());

            _Sheet = sheet;
            SessionInformation.Add(NewSheetLogName, () =>
            {
                this.InitializeComponent();

                DataContext = new TwoWayViewModelClon<Sheet>(sheet, this);

                // A hidden sheet stays empty here; its panels are built later through
                // CargarContenidoSiDebe.
                if(Sheet.EsVisible)
                    CargarContenidoSiDebe();

            } );

            Sheet.IsVisibleChanged += OnIsVisibleChanged;
            // The event is static, so this subscription keeps the view reachable until Dispose
            // removes it.
            ExtensionesDeCatalogos.CatalogSelectedLanguageChanged += OnCatalogLanguageChanged;
        }

        #region ContenidoSiDebe
        public bool IsContentLoaded { get; private set; }

        /// <summary>
        /// Evaluates to "Load SheetView content".
        /// </summary>
        internal static readonly string LoadSheetContentLogName = $"Load {typeof(SheetView).Name} content";
        public void CargarContenidoSiDebe()
        {
            if (IsContentLoaded)
                return;

            SessionInformation.Add(LoadSheetContentLogName, () =>
            {
                // Rebuilds the dock items from the stored layout, wrapping each stored panel in a
                // new PanelView; the flag is set only after this succeeds, so a failed load can be
                // retried.
                ExtensionesDeBaseLayoutItem.LoadLayout(DockLayout, Sheet.Layout, panel => new PanelView((DataPanel)panel));
                this.IsContentLoaded = true;
            });
        }
        #endregion

        /// <summary>
        /// Null when no item is active; a non-PanelView active item makes the cast throw.
        /// </summary>
        public PanelView PanelViewSeleccionado
            => (PanelView)DockLayout.ActiveDockItem;

        private readonly Comando _ClearSelectionCommand;
        public Comando ClearSelectionCommand
        {
            get { return _ClearSelectionCommand; }
        }

        private Comando _CopiarPanelCommand;
        public Comando CopiarPanelCommand
        {
            get { return _CopiarPanelCommand; }
            set { _CopiarPanelCommand = value; }
        }

        public void CopiarPanel(PanelViewModel panelViewModel)
        {
            var panel = panelViewModel.DuplicarPanel();
            NuevoPanel(panel);
        }


        public void MinimizarPaneles()
        {
            // Acts only with exactly one floating group, and Single throws unless that group holds
            // exactly one item.
            if (DockLayout.FloatGroups.Count == 1)
            {
                ((PanelView)((LayoutGroup)DockLayout.FloatGroups.Single()).Items.Single()).MaximizeMinimize();
            }
        }

        public void RenombrarPanel(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            // The clicked menu link carries the panel's view model as its DataContext.
            var panelViewModel = (PanelViewModel)((System.Windows.FrameworkContentElement)e.Link).DataContext;
            DockLayout.Rename(panelViewModel.Vista);
        }
        public void NuevoPanel()
        {
            var panel = Sheet.NuevoPanel();
            NuevoPanel(panel);
        }
        public void NuevoPanel(DataPanel p)
        {
            var panelView = new PanelView(p);
            tabControl.Add(panelView);
            // Activating the new item makes it the selected panel right away.
            DockLayout.ActiveDockItem = panelView;
        }

        internal IEnumerable<PanelView> PanelViews()
        {
            return DockLayout.LayoutRoot.VisualTreeDescendants<PanelView>();
        }

        public void NotifyReportUpdateRequested()
        {
            foreach (PanelView panelView in PanelViews())
                ((PanelViewModel)panelView.DataContext).NotifyReportUpdateRequested();
        }

        public void NotifyPropertiesLinkedToReportMayHaveChanged()
        {
            foreach (PanelView panelView in PanelViews())
                ((PanelViewModel)panelView.DataContext).NotifyPropertiesLinkedToReportMayHaveChanged();
        }

        public void OnReorder(object sender, DockOperationCompletedEventArgs e)
        {
            // Fires for any reorder, but for a dock only when the moved item is a PanelView; both
            // sides of the non-short-circuit | are evaluated.
            if (e.DockOperation == DockOperation.Reorder | (e.DockOperation == DockOperation.Dock && e.Item is PanelView))
            {
                // Restores what OnBeforeReorder saved before the layout is persisted, so the saved
                // state includes the moved panel's own layout.
                e.Item.Cast<PanelView>().RestoreLayout();

                GuardarLayout();
                // Must follow GuardarLayout because the panels are refreshed from the layout just
                // written.
                Sheet.UpdatePanelsFromLayout();
            }
        }

        public void OnBeforeReorder(object sender, DockOperationStartingEventArgs e)
        {
            if (e.DockOperation == DockOperation.Reorder | (e.DockOperation == DockOperation.Dock && e.Item is PanelView))
            {
                e.Item.Cast<PanelView>().SaveLayout();
            }
        }

        private void OnIsVisibleChanged()
        {
            // Becoming visible selects this tab; becoming hidden leaves selection unchanged.
            if (Sheet.EsVisible && !IsSelected)
                IsSelected = true;
        }

        public void ClearSelection()
        {
            Sheet.ClearSelection();

            foreach (PanelView panelView in PanelViews())
                ((PanelViewModel)panelView.DataContext).OnSheetClearedSelection();

            // Makes the command re-query TieneSeleccion, which is now false for the cleared
            // panels.
            ClearSelectionCommand.RaiseCanExecuteChanged();
        }

        private bool TieneSeleccion()
        {
            return Sheet.Paneles.Any(p => p.TieneSeleccion);
        }

        public void GuardarLayout()
        {
            // Skipped while content isn't loaded, so an unloaded sheet keeps its stored layout
            // instead of capturing an empty tab control.
            if (IsContentLoaded)
            {
                Sheet.Layout.Load(tabControl);

                foreach (var panel in tabControl.Terminals())
                {
                    if (panel is PanelView panelView)
                        panelView.SaveLayout();
                }
            }
        }

        private void OnCatalogLanguageChanged(ICommonCatalog cat, Languages newSelectedLanguage)
        {
            if (IsContentLoaded)
                return;
            // Only the catalog of this sheet's dashboard matters; with no dashboard the left side
            // is null.
            if (cat == Sheet.Dashboard?.Catalogo)
            {
                foreach (var panel in Sheet.Paneles)
                {
                    // Panels without a query have no columns to reset.
                    if (panel.Consulta != null)
                    {
                        foreach (QueryColumn column in panel.Consulta.Columns)
                        {
                            column.ForgetNombreAutomatico();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Unhooks both events before releasing panel resources, so no handler runs on a disposed
        /// view.
        /// </summary>
        internal void Dispose()
        {
            Sheet.IsVisibleChanged -= OnIsVisibleChanged;
            ExtensionesDeCatalogos.CatalogSelectedLanguageChanged -= OnCatalogLanguageChanged;

            foreach (PanelView panelView in PanelViews())
            {
                panelView.ClearResources();
            }
        }

        private bool CanExecuteCopyPanel()
        {
            // Dashboard is dereferenced without a null check here.
            return !Sheet.Dashboard.IsReadOnly;
        }
    }
}
