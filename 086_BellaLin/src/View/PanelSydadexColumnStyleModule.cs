/*
 * Extends the default column style editor with three flags: filtering on selection, hierarchy
 * level and visibility. The constructor copies them from the column. SaveChanges writes them back
 * after the base class has saved its own settings.
 */
using ValmeZo;
using Sydadex.Sql;
using DorsaVel;
using DorsaVel.Docking;
using DorsaVel.Paneles;
using DorsaVel.Reports;
using System.Windows.Controls;

namespace BellaLin.View
{
    public partial class PanelSydadexColumnStyleModule : PanelColumnStyleDefaultModule
    {
        private bool _IsFilteringWhenSelected;
        private bool _IsHierarchyLevel;
        private bool _IsColumnVisible;
        private bool _IsHierarchyLevelEnabled;

        public bool IsFilteringWhenSelected { get => _IsFilteringWhenSelected; set => _IsFilteringWhenSelected = value; }
        public bool IsHierarchyLevel { get => _IsHierarchyLevel; set => _IsHierarchyLevel = value; }
        public bool IsColumnVisible { get => _IsColumnVisible; set => _IsColumnVisible = value; }
        public bool IsHierarchyLevelEnabled { get => _IsHierarchyLevelEnabled; }
        public PanelSydadexColumnStyleModule(QueryColumn col) : base(col)
        {
            InitializeComponent();
            // Indicator columns get a false enabled flag; IsHierarchyLevel is still loaded and
            // saved whatever this flag is.
            _IsHierarchyLevelEnabled = !col.EsIndicador;
            IsFilteringWhenSelected = col.IsFilteringWhenSelected;
            IsHierarchyLevel = col.IsHierarchyLevel;
            IsColumnVisible = col.Visible;
        }

        public override void SaveChanges()
        {
            // Base settings are saved first, then these three flags are written over the same
            // column.
            base.SaveChanges();
            Column.IsFilteringWhenSelected = IsFilteringWhenSelected;
            Column.IsHierarchyLevel = IsHierarchyLevel;
            Column.Visible = IsColumnVisible;
        }
    }
}
