/*
 * Shows query results in a grid, either as a flat table or as a tree built from a Hierarchy over
 * the underlying DataTable. Dependency properties expose the edit, insert and delete flags and the
 * accept and discard commands, and AllowInsertRow drives the read-only NewRowPosition. Actualizar
 * rebuilds the tree. It uses a visible hierarchical dimension as the only level if there is one.
 * Otherwise it merges every column usable as a level into one combined leading column, published
 * through CustomColumns, whose property changes call Actualizar again. Selection is translated
 * between data rows and hierarchy items both ways, and BeginUpdate/EndUpdate nest through a depth
 * counter so only the outermost pair reaches the grid.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Data;
using System.ComponentModel;
using System.Collections;
using System.Runtime.CompilerServices;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.TreeList;
using DevExpress.XtraPrinting;
using DevExpress.Data;
using DevExpress.Data.Summary;
using DevExpress.Xpf.Printing;
using DorsaVel.Reports;
using System;
using ValmeZo;
using ValmeZo.Model;
using Sydadex.Sql;
using DorsaVel;

namespace BellaLin.View
{
	public class DataGridView : SydadexDataGridView, IPanelContentView, IPanelViewWithStorableLayout
	{
		// ------------------------------------------------------------------------
		public DataGridView() : base()
		{
			// The backing field is only exposed through the get-only UpdateOnActivateView, and
			// nothing in this class changes it after construction.
			_UpdateOnActivateView = false;
		}
		// ------------------------------------------------------------------------
		static DataGridView()
		{
			// Both commands default to the shared Comando.ComandoDeshabilitado instance, so
			// bindings receive that value until a command is assigned.
			AcceptChangesCommandProperty = DependencyProperty.Register("AcceptChangesCommand", typeof(ICommand), typeof(DataGridView), new FrameworkPropertyMetadata(Comando.ComandoDeshabilitado));
			DiscardChangesCommandProperty = DependencyProperty.Register("DiscardChangesCommand", typeof(ICommand), typeof(DataGridView), new FrameworkPropertyMetadata(Comando.ComandoDeshabilitado));

			AllowEditProperty = DependencyProperty.Register("AllowEdit", typeof(Boolean), typeof(DataGridView));
			// NewRowPosition is registered read-only with a key, so only the protected setter can
			// change it; it starts at None.
			NewRowPositionPropertyKey = DependencyProperty.RegisterReadOnly("NewRowPosition", typeof(NewItemRowPosition), typeof(DataGridView), new FrameworkPropertyMetadata(NewItemRowPosition.None));
			NewRowPositionProperty = NewRowPositionPropertyKey.DependencyProperty;
			// AllowInsertRow has no explicit default, so it starts false; its change callback
			// keeps NewRowPosition in step.
			AllowInsertRowProperty = DependencyProperty.Register("AllowInsertRow", typeof(Boolean), typeof(DataGridView), new FrameworkPropertyMetadata(new PropertyChangedCallback(AllowInsertRow_Changed)));
			AllowDeleteRowProperty = DependencyProperty.Register("AllowDeleteRow", typeof(Boolean), typeof(DataGridView));

			HierarchyProperty = DependencyProperty.Register("Hierarchy", typeof(Hierarchy), typeof(DataGridView));

			UseCustomColumnsPropertyKey = DependencyProperty.RegisterReadOnly("UseCustomColumns", typeof(Boolean), typeof(DataGridView), new FrameworkPropertyMetadata(false));
			UseCustomColumnsProperty = UseCustomColumnsPropertyKey.DependencyProperty;
			// The callback casts the owner to DataGridView so the property-changed handlers can be
			// moved from the old column collection to the new one.
			CustomColumnsPropertyKey = DependencyProperty.RegisterReadOnly("CustomColumns", typeof(IEnumerable<QueryColumnViewModel>), typeof(DataGridView), new FrameworkPropertyMetadata(null, (a0, a1) => OnCustomColumnsPropertyChanged((DataGridView)a0, a1)));
			CustomColumnsProperty = CustomColumnsPropertyKey.DependencyProperty;

			// Asignación del estilo por defecto
			ResourceDictionary rd = new ResourceDictionary() { Source = new Uri("pack://application:,,,/BellaLin;component/View/Themes/DataGridViewTemplate.xaml", UriKind.Absolute) };
			// The default template is looked up by type in a dictionary loaded here, so the pack
			// URI must resolve the first time the type is used or the static constructor throws.
			TemplateProperty.OverrideMetadata(typeof(DataGridView), new FrameworkPropertyMetadata(rd[typeof(DataGridView)]));
		}
		// ------------------------------------------------------------------------
		#region Propiedades
		private Boolean _UpdateOnActivateView;

		public Boolean UpdateOnActivateView
		{
			get { return _UpdateOnActivateView; }
		}
		// ------------------------------------------------------------------------
		public static readonly DependencyProperty AcceptChangesCommandProperty;
		public ICommand AcceptChangesCommand
		{
			get { return (ICommand)GetValue(AcceptChangesCommandProperty); }
			set { SetValue(AcceptChangesCommandProperty, value); }
		}

		public static readonly DependencyProperty DiscardChangesCommandProperty;
		public ICommand DiscardChangesCommand
		{
			get { return (ICommand)GetValue(DiscardChangesCommandProperty); }
			set { SetValue(DiscardChangesCommandProperty, value); }
		}
		// ------------------------------------------------------------------------
		public static readonly DependencyProperty AllowEditProperty;
		public Boolean AllowEdit
		{
			get { return (Boolean)GetValue(AllowEditProperty); }
			set { SetValue(AllowEditProperty, value); }
		}

		private static readonly DependencyPropertyKey NewRowPositionPropertyKey;
		public static readonly DependencyProperty NewRowPositionProperty;
		public NewItemRowPosition NewRowPosition
		{
			get { return (NewItemRowPosition)GetValue(NewRowPositionProperty); }
			protected set { SetValue(NewRowPositionPropertyKey, value); }
		}

		public static readonly DependencyProperty AllowInsertRowProperty;
		public Boolean AllowInsertRow
		{
			get { return (Boolean)GetValue(AllowInsertRowProperty); }
			set { SetValue(AllowInsertRowProperty, value); }
		}
		/// <summary>
		/// Maps AllowInsertRow onto the grid's new-item row: true gives Top, false gives None.
		/// </summary>
		private static void AllowInsertRow_Changed(DependencyObject obj, DependencyPropertyChangedEventArgs e)
		{
			DataGridView dgv = (DataGridView)obj;

			if (dgv.AllowInsertRow)
				dgv.NewRowPosition = NewItemRowPosition.Top;
			else
				dgv.NewRowPosition = NewItemRowPosition.None;
		}

		public static readonly DependencyProperty AllowDeleteRowProperty;
		public Boolean AllowDeleteRow
		{
			get { return (Boolean)GetValue(AllowDeleteRowProperty); }
			set { SetValue(AllowDeleteRowProperty, value); }
		}
		// ------------------------------------------------------------------------
		public static readonly DependencyProperty HierarchyProperty;
		public Hierarchy Hierarchy
		{
			get { return (Hierarchy)GetValue(HierarchyProperty); }
			set { SetValue(HierarchyProperty, value); }
		}
		// ------------------------------------------------------------------------
		private static readonly DependencyPropertyKey UseCustomColumnsPropertyKey;
		public static readonly DependencyProperty UseCustomColumnsProperty;
		public Boolean UseCustomColumns
		{
			get { return (Boolean)GetValue(UseCustomColumnsProperty); }
			protected set { SetValue(UseCustomColumnsPropertyKey, value); }
		}

		private static readonly DependencyPropertyKey CustomColumnsPropertyKey;
		public static readonly DependencyProperty CustomColumnsProperty;
		public IEnumerable<QueryColumnViewModel> CustomColumns
		{
			get { return (IEnumerable<QueryColumnViewModel>)GetValue(CustomColumnsProperty); }
			protected set { SetValue(CustomColumnsPropertyKey, value); }
		}

		/// <summary>
		/// Handlers are detached from every column of the old collection, including the inner
		/// columns of a combination column, before attaching to the new one; otherwise replaced
		/// columns would keep calling Actualizar on this view. Only the items present when the
		/// property is set are subscribed.
		/// </summary>
		private static void OnCustomColumnsPropertyChanged(DataGridView dgv, DependencyPropertyChangedEventArgs e)
		{
			if (e.OldValue != null)
				foreach (QueryColumnViewModel col in (IEnumerable<QueryColumnViewModel>)e.OldValue)
				{
					if (col is HierarchicalColumnCombinationViewModel)
						foreach (QueryColumnViewModel c2 in col.Cast<HierarchicalColumnCombinationViewModel>().ColumnsViewModels)
							c2.PropertyChanged -= dgv.OnCustomColumnPropertyChanged;

					col.PropertyChanged -= dgv.OnCustomColumnPropertyChanged;
				}

			if (e.NewValue != null)
				foreach (QueryColumnViewModel col in (IEnumerable<QueryColumnViewModel>)e.NewValue)
				{
					if (col is HierarchicalColumnCombinationViewModel)
						foreach (QueryColumnViewModel c2 in col.Cast<HierarchicalColumnCombinationViewModel>().ColumnsViewModels)
							c2.PropertyChanged += dgv.OnCustomColumnPropertyChanged;

					col.PropertyChanged += dgv.OnCustomColumnPropertyChanged;
				}
		}

		private void OnCustomColumnPropertyChanged(Object sender, PropertyChangedEventArgs e)
		{
			// Only Visible, IsHierarchyLevel, or a null or empty name (meaning all properties) can
			// change which columns form hierarchy levels.
			string[] dependantPropertyNames = { nameof(QueryColumnViewModel.Visible), nameof(QueryColumnViewModel.IsHierarchyLevel) };

			if (e.PropertyName.IsNullOrEmpty() || dependantPropertyNames.Contains(e.PropertyName))
			{
				if (CustomColumns != null)
				{
					var qc = (QueryColumnViewModel)sender;
					// Refreshes when a column's level eligibility disagrees with where it sits.
					// Example: column B is listed on its own in CustomColumns and becomes eligible
					// (true, contained), or column A sits inside the combination, not directly in
					// CustomColumns, and stops being eligible (false, not contained). An eligible
					// inner column or an ineligible separate column needs no rebuild.
					if (qc.CanUseItAsHierarchyLevel && CustomColumns.Contains(qc))
						Actualizar();
					else if (!qc.CanUseItAsHierarchyLevel && !CustomColumns.Contains(qc))
						Actualizar();
				}
			}
		}
		// ------------------------------------------------------------------------
		public override IEnumerable<DataRow> FilasSeleccionadas
		{
			get
			{
				IEnumerable<DataRow> fs;
				// When the selection holds hierarchy items, selected rows are every table row that
				// at least one selected item reports through SelectsRow; a null table yields an
				// empty list. The filter is deferred, so it reads the grid selection when
				// enumerated.
				if (DataGrid.SelectedItems.FirstOrDefaultOfType<HierarchyItem>() != null)
				{
					var rows = (_DataTable?.Rows).EmptyIfNull().ToList<DataRow>();
					var selectedItems = DataGrid.SelectedItems.Cast<HierarchyItem>();
					fs = rows.Where(row => selectedItems.Any(i => i.SelectsRow(row)));
				}
				else
					fs = base.FilasSeleccionadas;

				return fs;
			}
		}

        // ------------------------------------------------------------------------
		// Se sobreprograma el datatable del padre para suscribir el evento de cambiodefila al nuevo datatable.
		// el evento de desuscribe al dataTable Anterior.
		protected override DataTable _DataTable
		{
			get { return base._DataTable; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				// Removing a freshly created handler works because delegates compare equal by
				// target and method, so the handlers attached to the previous table are detached
				// before the new one is hooked.
				DataRowChangeEventHandler onRowChanged = new DataRowChangeEventHandler(OnRowChange);
				DataRowChangeEventHandler onRowDeleted = new DataRowChangeEventHandler(OnRowChange);

				var dataTable = base._DataTable;
				if (dataTable != null)
				{
					dataTable.RowChanged -=  onRowChanged;
					dataTable.RowDeleted -= onRowDeleted;
				}
				base._DataTable = value;
				dataTable = base._DataTable;
				if (dataTable != null)
				{
					dataTable.RowChanged += onRowChanged;
					dataTable.RowDeleted += onRowDeleted;
				}
			}
		}

		private Comando _DeleteRowCommand;
		public Comando DeleteRowCommand
		{
			get { return _DeleteRowCommand; }
		}

		#endregion

		#region Funciones

		protected override void Initialize()
		{
			// Deleting needs the grid to exist and exactly one selected row, which also keeps
			// Single in EliminarFilaSeleccionada from throwing.
			_DeleteRowCommand = new Comando(a0 => EliminarFilaSeleccionada(), a0 => this._PuedeEliminarFila());
			base.Initialize();
		}
		// ------------------------------------------------------------------------
		/// <summary>
		/// Actualiza la fuente dependiendo si se muestra como jerarquia o no
		/// </summary>
		protected override void SetGridItemsSource()
		{
			// In hierarchical mode ItemsSource is bound to this view's Hierarchy property, so each
			// assignment in Actualizar swaps the tree the grid shows.
			if (ViewKind == SydadexDataGridViewKinds.Hierarchical)
				DataGrid.SetBinding(DataControlBase.ItemsSourceProperty, new Binding("Hierarchy") { Source = this });
			else
				base.SetGridItemsSource();
		}
		// ------------------------------------------------------------------------
		protected override void OnViewKindChanged(DependencyPropertyChangedEventArgs e)
		{
			// The whole switch runs inside one update pair; the nested Actualizar opens its own
			// pair, which the depth counter turns into a no-op so the grid refreshes once at the
			// end.
			BeginUpdate();

			// Usar o no
			if (ViewKind != SydadexDataGridViewKinds.Hierarchical)
				UseCustomColumns = false;
			else
				UseCustomColumns = CustomColumns != null;

			// Le setea las columnas al grid con el columnssource
			base.OnViewKindChanged(e);

			// Actualiza la vista
			if (ViewKind == SydadexDataGridViewKinds.Hierarchical)
				Actualizar();

			// Reapplies the current selection so it is expressed in terms of whatever items the
			// new view kind displays.
			SetSeleccion(FilasSeleccionadas.DataRowViews());

			EndUpdate();
		}
		// ------------------------------------------------------------------------
		private void EliminarFilaSeleccionada()
		{
			FilasSeleccionadas.Single().Delete();
		}
		// ------------------------------------------------------------------------
		public DataPanel Panel { get; set; }
		// ------------------------------------------------------------------------
		public void SaveLayout(DataPanel p)
		{
			// The layout is stored on the panel's TablaFormato; RestoreLayout passes null when no
			// panel is given.
			p.TablaFormato = CurrentLayout();
		}
		// ------------------------------------------------------------------------
		public void RestoreLayout(DataPanel p)
		{
			base.RestoreLayout(p?.TablaFormato);
		}
		// ------------------------------------------------------------------------
		protected override void OnDataGridSelectionChanged(GridSelectionChangedEventArgs e)
		{
			base.OnDataGridSelectionChanged(e);
			// Selection changes alter the row count that DeleteRowCommand's can-execute check
			// depends on.
			DeleteRowCommand.RaiseCanExecuteChanged();
		}
		private void OnRowChange(object sender, DataRowChangeEventArgs e)
		{
			// Both RowChanged and RowDeleted route here so each touched row's state is recomputed
			// by RowStateHelper.
			RowStateHelper.UpdateRowDataState(e.Row);
		}
		// ------------------------------------------------------------------------
		protected override void TreeListView_CustomSort(object sender, TreeListCustomColumnSortEventArgs e)
		{
			// The combined hierarchy column sorts by node Id instead of by value, e.g. nodes with
			// Ids 3 and 7 compare negative, so 3 comes first.
			if (e.Column?.DataContext is HierarchicalColumnCombinationViewModel)
			{
				var firstItem = (HierarchyItem)e.Node1.Content;
				var secondItem = (HierarchyItem)e.Node2.Content;

				e.Result = Comparer<int>.Default.Compare(e.Node1.Id, e.Node2.Id);
				e.Handled = true;
			}
			else
				base.TreeListView_CustomSort(sender, e);
		}
		// ------------------------------------------------------------------------
		private Boolean CanShowData()
		{
			// Before the control is loaded, or while the table or column source is missing,
			// Actualizar and unbound column data do nothing.
			return IsLoaded && _DataTable != null && ColumnsSource != null;
		}
		// ------------------------------------------------------------------------
		private int _UpdateDepth = 0;
		/// <summary>
		/// The depth keeps begin and end calls paired, so nested calls, as from OnViewKindChanged
		/// into Actualizar, open the grid update at the outermost begin and close it at the
		/// outermost end.
		/// </summary>
		private void BeginUpdate()
		{
			if (_UpdateDepth++ == 0)
			{
				DataGrid.BeginDataUpdate();
			}
		}
		private void EndUpdate()
		{
			// The grid update ends only when the outermost call unwinds. Example: Begin (0→1,
			// begins), Begin (1→2), End (2→1), End (at 1, ends, →0). An End at depth 0 is ignored.
			if (_UpdateDepth == 1)
			{
				DataGrid.EndDataUpdate();
			}
			if (_UpdateDepth > 0)
			{
				_UpdateDepth--;
			}
		}
		// ------------------------------------------------------------------------
		public void Actualizar()
		{
			if (CanShowData())
			{
				BeginUpdate();

				// The selection is captured as a list before Hierarchy is cleared, since the lazy
				// FilasSeleccionadas would otherwise read the grid's selection after the tree
				// changes.
				var rows = FilasSeleccionadas.ToList();

				// Se regenera la jerarquía si se muestra como Hierarchy.

				Hierarchy = null;

				EnsureSortExists();
				if (ViewKind == SydadexDataGridViewKinds.Hierarchical)
				{
					// In hierarchical mode ColumnsSource is cast to
					// QueryColumnViewModelCollection; with no columns the Hierarchy stays null.
					var qcVMs = (QueryColumnViewModelCollection)ColumnsSource;
					if (qcVMs.Count > 0)
					{
						// Primero mr fijo si hay alguna dimensión de jerarquía presente en la query
						var col = qcVMs.FirstOrDefault(col => col.Column.Visible && col.Column.IsHierarchicalDimension)?.Column;
						// Only the first visible hierarchical dimension is used; any further ones
						// are ignored.
						if (col != null)
						{
							// Si se encontró una dimensión, será la base de la jerarquía. 
							CustomColumns = null;
							UseCustomColumns = false;
							// No business item holds levels of its own: the dimension is its hierarchy's one level.
							var h = new Hierarchy(_DataTable, new List<QueryColumn> { col });
							Hierarchy = h;
							SetSeleccion(rows.DataRowViews().ToList());
						}
						else if (qcVMs.Where(col => col.CanUseItAsHierarchyLevel).Count() > 0)
						{
							// Si no se encontró una dimensión, pero se encuentra más de una dimensión en la query para poder usarla
							// como Hierarchy Level, entonces se generará un conjunto con dichas columnas y se regenerarán las columnas del grid,
							// de modo que se emulará las columnas tradicionales de una tabla dinámica.
							var customList = qcVMs.Where(col => col.CanUseItAsHierarchyLevel).ToList();
							// The combination column goes first and the remaining columns follow
							// in source order. Example: A, B, C with A and C eligible gives
							// [combination(A, C), B], and the hierarchy levels are A then C.
							var columns = new List<QueryColumnViewModel>();
							columns.Add(new HierarchicalColumnCombinationViewModel(this, customList));
							columns.AddRange(qcVMs.Except(customList));
							// Setting CustomColumns fires its change callback, which subscribes to
							// these columns so later Visible or IsHierarchyLevel changes rebuild
							// the tree.
							CustomColumns = columns;
							UseCustomColumns = true;
							Hierarchy = new Hierarchy(_DataTable, customList.Select(col => col.Column).ToList());
							SetSeleccion(rows.DataRowViews().ToList());
						}
						else
						{
							// Si de peores, no se encuentran dimensiones en la query (se asume que sería imposible obtener métricas basadas en cardinalidades: por definición de diccionario),
							// el grid quedaría sin la posibilidad de armar una jerarquía válida. Sería una pena, pero el grid le mostrará la tabla plana.
							UseCustomColumns = false;
							// With no usable level the Hierarchy stays null and the grid falls
							// back to the flat table.
							Hierarchy = null;
						}
					}
				}
				else
				{
					// Si la vista no es Hierarchy, controlo que haya un TotalSummary para cada columna.
					foreach (QueryColumnViewModel col in ColumnsSource)
						if (col.ActualAggregationFunction != AggregationTypes.None)
							DataGrid.AddDefaultTotalSummaryIfNotExists(col);
				}

				// Closes this call's update pair; when nested inside OnViewKindChanged the grid
				// refresh waits for the outer EndUpdate.
				EndUpdate();
			}
		}
		// ------------------------------------------------------------------------
		protected override void OnTreeListViewCustomUnboundColumnData(Object sender, TreeListUnboundColumnDataEventArgs e)
		{
			// Unbound cells are filled only in hierarchical mode with data available; e.Column's
			// DataContext is expected to be a QueryColumnViewModel.
			if (CanShowData() && ViewKind == SydadexDataGridViewKinds.Hierarchical && e.Column != null)
			{
				var qcVM = (QueryColumnViewModel)e.Column.DataContext;
				var c = qcVM.Column;

				// The node's name goes in a hierarchical dimension column or in the leading
				// combined column; every other column shows the node's total computed by
				// EvaluateTotal for that column.
				Boolean showName = c.IsHierarchicalDimension || (UseCustomColumns && CustomColumns.FirstOrDefault() == qcVM);
				var i = (HierarchyItem)e.Node.Content;

				if (showName)
					e.Value = i.Name;
				else
					e.Value = i.EvaluateTotal(c);
			}
		}
		// ------------------------------------------------------------------------
		public override void SetSeleccion(IEnumerable<DataRowView> rowViews)
		{
			// Rows are mapped to hierarchy items only while the grid is actually bound to this
			// same Hierarchy instance; otherwise the row views go to the base selection unchanged.
			if (Hierarchy != null && Hierarchy == DataGrid.ItemsSource)
			{
				var rows = rowViews.Select(rowView => rowView.Row).ToList();
				var items = Hierarchy.GetAffectedItemsBy(rows).ToList();
				base.SetSelectedItems(items);
			}
			else
				base.SetSeleccion(rowViews.ToList());
		}
        private Boolean _PuedeEliminarFila()
        {
            // Requires exactly one selected row, matching the Single call that performs the
            // delete.
            return DataGrid != null && FilasSeleccionadas.Count() == 1;
        }

        #endregion
    }
}
