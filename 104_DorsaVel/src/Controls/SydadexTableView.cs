/*
 * Declares a DevExpress TableView that also implements IGridView, adding search, developer-option
 * and edit-permission flags. Most behaviour is delegated to a GridViewHelperBase created in the
 * constructor through an overridable factory. The helper handles search-control changes, the grid
 * menu, selection copying and the copy command. The view also exposes the grid's source as a
 * DataTable, whether the grid is bound to a table or to a DataView. It wraps the row double-click
 * command so the bound command receives the clicked row item, and it raises export start and
 * finish events through IGridView.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.Printing;
using DevExpress.Xpf.RichEdit;
using DevExpress.Xpf.Printing;
using System.Windows.Documents;
using DevExpress.Xpf.Bars;
using System.Data;
using System.Windows.Input;
using Microsoft.Win32;
using System.Windows;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors.Settings;
using DevExpress.Xpf.Editors;
using DevExpress.XtraPrinting;
using DevExpress.Xpf.RichEdit.Model;
using DevExpress.Office.Model;
using DevExpress.Xpf.Utils;
using DevExpress.Xpf.Grid.HierarchyPresentation;
using DevExpress.XtraExport;
using DevExpress.XtraPrintingLinks;
using DevExpress.Xpf.LayoutControl;
using DevExpress.Mvvm;
using DevExpress.Mvvm.Xpf;
using System.Windows.Controls.Primitives;
using System.Windows.Controls;
using System.Data.Common;
using System.Data.Sql;
using ufSQL;
using DorsaVel.Controls.Contracts;
using Microsoft.VisualBasic.CompilerServices;
using System.Runtime.CompilerServices;
using DorsaVel.Controles;
using DorsaVel.Comandos;

namespace DorsaVel.Controls
{
    public class SydadexTableView : TableView, IGridView
    {
        /// <summary>
        /// The property is registered under the name "ShowSearchControl", which matches the CLR
        /// wrapper below rather than this field's name. Changes go to the helper's static handler
        /// together with the view.
        /// </summary>
        public static readonly DependencyProperty ShowSearchPanelProperty = DependencyProperty.Register("ShowSearchControl", typeof(bool), typeof(SydadexTableView), new FrameworkPropertyMetadata((d, e) =>
        {
            GridViewHelperBase.OnShowSearchControlChanged((GridDataViewBase)d, e);
        }));

        public static readonly DependencyProperty ShowDeveloperOptionsProperty = DependencyProperty.Register("ShowDeveloperOptions", typeof(bool), typeof(SydadexTableView), new FrameworkPropertyMetadata());

        /// <summary>
        /// Editing is allowed by default; this flag defaults to true while ShowDeveloperOptions
        /// defaults to false.
        /// </summary>
        public static readonly DependencyProperty AllowChangesProperty = DependencyProperty.Register("AllowChanges", typeof(bool), typeof(SydadexTableView), new FrameworkPropertyMetadata(true));

        public bool ShowSearchControl
        {
            get
            {
                // The value is read through the DependencyObject cast and converted with the VB
                // runtime conversion to bool.
                return Conversions.ToBoolean(((DependencyObject)this).GetValue(ShowSearchPanelProperty));
            }
            set
            {
                SetValue(ShowSearchPanelProperty, value);
            }
        }


        public bool ShowDeveloperOptions
        {
            get
            {
                return Conversions.ToBoolean(((DependencyObject)this).GetValue(ShowDeveloperOptionsProperty));
            }
            set
            {
                SetValue(ShowDeveloperOptionsProperty, value);
            }
        }

        public bool AllowChanges
        {
            get
            {
                return Conversions.ToBoolean(((DependencyObject)this).GetValue(AllowChangesProperty));
            }
            set
            {
                SetValue(AllowChangesProperty, value);
            }
        }

        /// <summary>
        /// The helper is created once in the constructor and used by the copy command, the grid
        /// menu handler and the clipboard override.
        /// </summary>
        protected GridViewHelperBase _GridViewHelperBase;

        public Comando CopyResultCommand
        {
            get { return _GridViewHelperBase.CopyResultCommand; }
        }

        /// <summary>
        /// With a DataTable source the table is returned itself. With a DataView source its
        /// underlying Table is returned. Any other source, a null source, or a null Grid gives
        /// null.
        /// </summary>
        public DataTable DataTable
        {
            get
            {
                DataTable DataTable;
                if (Grid?.ItemsSource is DataTable)
                {
                    DataTable = (DataTable)Grid.ItemsSource;
                }
                else if (Grid?.ItemsSource is DataView)
                {
                    DataTable = ((DataView)Grid.ItemsSource).Table;
                }
                else
                {
                    DataTable = null;
                }
                return DataTable;
            }
        }

        public IEnumerable<GridColumnBase> GridColumns
        {
            get
            {
                // Columns is cast to a sequence of GridColumnBase so the column list can be
                // exposed through IGridView.
                return (IEnumerable<GridColumnBase>)Columns;
            }
        }

        static SydadexTableView()
        {
            // The helper applies its own metadata overrides for this view type first; the defaults
            // below are then set for this type.
            GridViewHelperBase.OverrideViewMetadata<SydadexTableView>();

            TableView.AllowGroupSummaryCascadeUpdateProperty.OverrideMetadata(typeof(SydadexTableView), new FrameworkPropertyMetadata(true));
            TableView.AllowConditionalFormattingMenuProperty.OverrideMetadata(typeof(SydadexTableView), new FrameworkPropertyMetadata(true));
            TableView.AllowFixedColumnMenuProperty.OverrideMetadata(typeof(SydadexTableView), new FrameworkPropertyMetadata(true));
            // The group panel is hidden by default. The value is boxed as object for the metadata
            // default.
            GridViewBase.ShowGroupPanelProperty.OverrideMetadata(typeof(SydadexTableView), new FrameworkPropertyMetadata((object)false));

            // The vertical scrollbar shows only when needed.
            TableView.VerticalScrollbarVisibilityProperty.OverrideMetadata(typeof(SydadexTableView), new FrameworkPropertyMetadata(ScrollBarVisibility.Auto));
        }

        public SydadexTableView() : base()
        {
            ShowGridMenu += OnShowGridMenu;
            // CreateHelper is virtual and runs from this constructor, so an override runs before
            // any subclass constructor body and must not rely on fields set there.
            _GridViewHelperBase = CreateHelper();
        }

        /// <summary>
        /// Subclasses can override this to supply a different helper for the view.
        /// </summary>
        protected virtual GridViewHelperBase CreateHelper()
        {
            return new GridViewHelperBase(this);
        }

        protected virtual void OnShowGridMenu(object sender, GridMenuEventArgs e)
        {
            _GridViewHelperBase.OnShowGridMenu(RuntimeHelpers.GetObjectValue(sender), e);
        }


        /// <summary>
        /// Copying goes through the helper only when a DataTable is bound; it then copies with
        /// CopyTypes.All and returns true. With no table it returns false and the helper is not
        /// called.
        /// </summary>
        protected override bool RaiseCopyingToClipboard(CopyingToClipboardEventArgsBase e)
        {
            bool RaiseCopyingToClipboard;
            if (this.DataTable != null)
            {
                _GridViewHelperBase.CopySelection(CopyTypes.All);
                RaiseCopyingToClipboard = true;
            }
            else
            {
                RaiseCopyingToClipboard = false;
            }
            return RaiseCopyingToClipboard;
        }

        #region Row Double Click

        /// <summary>
        /// This hides the base property so the bound command receives the clicked row's item rather
        /// than the RowClickArgs.
        /// </summary>
        public new ICommand RowDoubleClickCommand
        {
            get { return (ICommand)(GetValue(RowDoubleClickCommandProperty)); }
            set { SetValue(RowDoubleClickCommandProperty, value); }
        }


        public static readonly DependencyProperty RowDoubleClickCommandProperty = DependencyProperty.Register(nameof(RowDoubleClickCommand), typeof(ICommand), typeof(SydadexTableView), new FrameworkPropertyMetadata((d, e) =>
        {
            OnRowDoubleClickCommandPropertyChanged((SydadexTableView)d, e);
        }));

        private static void OnRowDoubleClickCommandPropertyChanged(SydadexTableView ctv, DependencyPropertyChangedEventArgs e)
        {
            ctv.OnRowDoubleClickCommandChanged(e);
        }

        private void OnRowDoubleClickCommandChanged(DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue == null)
            {
                // Clearing the outer command also clears the base command, so no wrapper remains.
                base.RowDoubleClickCommand = null;
                return;
            }

            // The wrapper reads RowDoubleClickCommand each time it runs, so it always calls the
            // command currently bound. Both Execute and CanExecute receive args.Item.
            base.RowDoubleClickCommand = new DelegateCommand<RowClickArgs>(args =>
            {
                RowDoubleClickCommand.Execute(RuntimeHelpers.GetObjectValue(args.Item));
            }, args =>
            {
                return RowDoubleClickCommand.CanExecute(RuntimeHelpers.GetObjectValue(args.Item));
            });
        }

        #endregion

        /// <summary>
        /// Both events are raised only through the explicit IGridView methods below, with this view
        /// as sender and null event arguments.
        /// </summary>
        public event EventHandler ExportStartedEvent;
        public event EventHandler ExportFinishedEvent;

        void IGridView.RaiseExportStarted()
        {
            ExportStartedEvent?.Invoke(this, null);
        }

        void IGridView.RaiseExportFinished()
        {
            ExportFinishedEvent?.Invoke(this, null);
        }

        /// <summary>
        /// The column index counts visible columns only. The display text comes from
        /// GetRowCellDisplayText for that row handle.
        /// </summary>
        public string GetCellText(int rowHandle, int visibleColumnIndex)
        {
            return GetRowCellDisplayText(rowHandle, visibleColumnIndex);
        }
    }
}
