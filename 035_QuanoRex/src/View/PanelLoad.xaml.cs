/*
 * Dialog for one Load. The properties tagged ModelProperty carry its fields, and the constructor
 * hands the Load to EstablecerViewModel. GuardarCambios rejects the dialog when only one of the
 * source and destination tables is filled, or when the preprocess or postprocess code fails to
 * parse through ToInstructions. Execute lets the user try the values currently on screen without
 * saving them. It builds a temporary Load and runs it with a fresh EngineContext taken from the
 * configuration's defaults.
 */
using System.Data;
using Microsoft.Office.Interop.Excel;
using Excel = Microsoft.Office.Interop.Excel;
using DorsaVel.Paneles;
using Sydadex.Sql;
using DorsaVel;
using ValmeZo;
using ValmeZo.Language;
using System.Collections.Generic;
using QuanoRex.Model;
using DataTable = System.Data.DataTable;
using System;

namespace QuanoRex.View
{
    public partial class PanelLoad : PanelBase
    {
        private string _Name;
        [ModelProperty]
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        private IDataSource _Connection;
        [ModelProperty]
        public IDataSource Connection
        {
            get { return _Connection; }
            set { _Connection = value; }
        }
        /// <summary>
        /// Falls back to the configuration's default data source when the load names no connection.
        /// </summary>
        public IDataSource AvailableConnection
        {
            get
            {
                if (Connection != null) return Connection;
                return ExcelConfiguration.DefaultDataSource;
            }
        }
        private string _SourceTableName;
        [ModelProperty]
        public string SourceTableName
        {
            get { return _SourceTableName; }
            set { _SourceTableName = value; }
        }

        private string _DestinationTableName;
        [ModelProperty]
        public string DestinationTableName
        {
            get { return _DestinationTableName; }
            set { _DestinationTableName = value; }
        }

        private string _PreprocessCode;
        [ModelProperty]
        public string PreprocessCode
        {
            get { return _PreprocessCode; }
            set { _PreprocessCode = value; }
        }
        private string _PostprocessCode;
        [ModelProperty]
        public string PostprocessCode
        {
            get { return _PostprocessCode; }
            set { _PostprocessCode = value; }
        }

        /// <summary>
        /// Null when no table in the workbook has that name. This also disables the show-data
        /// command.
        /// </summary>
        public ListObject SourceListObject
        {
            get
            {
                return Workbook.FindTableByName(SourceTableName);
            }
        }
        public IEnumerable<ListObject> ListObjects
        {
            get
            {
                return this.Workbook.ListObjects();
            }
        }
        readonly QuanoRexConfiguration ExcelConfiguration;
        public Workbook Workbook { get { return ExcelConfiguration.Workbook; } }

        private PanelLoad(Load u, QuanoRexConfiguration config)
            : base(Literals.Load)
        {
            _ShowDataCommand = new Comando(a => ShowData(), a => SourceListObject != null);
            _ExecuteCommand = new Comando(a => Execute());
            InitializeComponent();
            // Workbook, ListObjects and AvailableConnection all read this field.
            ExcelConfiguration = config;
            // Fixed starting width of 460 at the minimum height. The height cannot be resized.
            StartSize = new System.Windows.Size(460, MinHeight);
            IsHeightSizable = false;
            this.EstablecerViewModel(u);
        }

        private Comando _ShowDataCommand;
        public DorsaVel.Comando ShowDataCommand
        {
            get { return _ShowDataCommand; }
        }
        private Comando _ExecuteCommand;
        public Comando ExecuteCommand
        {
            get { return _ExecuteCommand; }
        }
        private void ShowData()
        {
            PanelDataTable.Show(SourceListObject.ToDataTable());
        }
        public void Execute()
        {
            try
            {
                // Built from the dialog's current values rather than the Load being edited, so a
                // trial run commits nothing.
                var u = new Load() { Name = Name, Connection = Connection, DestinationTableName = DestinationTableName, SourceTableName = SourceTableName, PostprocessCode = PostprocessCode, PreprocessCode = PreprocessCode };
                LoadTableAction lt = new LoadTableAction(u, Workbook);

                // A separate context from QuanoRexController's shared engine, so this run's
                // actions do not show up in ShowLastAction.
                EngineContext ec = new EngineContext();
                ec.Connection = this.ExcelConfiguration.DefaultDataSource;
                // If the default catalog is not an IFileLocation, the cast throws and the catch
                // below shows the error.
                ec.CatalogFile = (IFileLocation)this.ExcelConfiguration.DefaultCatalog;
                PanelEjecucion.ShowDialog(lt,ec);
            }
            catch (Exception ex)
            {
                ValmeZo.UserInteraction.Box(ex);
            }
        }

        /// <summary>
        /// Only parses the code and discards the instructions. The result is Ok with an empty
        /// message, or Error carrying the exception message.
        /// </summary>
        public ExecutionResult CheckSql(string code)
        {
            try
            {
                code.ToInstructions();
                return new ExecutionResult(string.Empty, ExecutionResultType.Ok);
            }
            catch (Exception ex)
            {
                return new ExecutionResult(ex.Message, ExecutionResultType.Error);
            }
        }
        public override bool GuardarCambios()
        {
            // Source and destination must be both filled or both empty. Source "Sales" with an
            // empty destination gives false != true and is rejected. Both empty passes.
            if (SourceTableName.IsNullOrEmpty() != DestinationTableName.IsNullOrEmpty())
            {
                UserInteraction.Box(Literals.TheSourceTableAndDestinationTableFieldsMustBeFilledBothOrEmptyBoth);
                return false;
            }

            // Empty code is skipped. Non-empty code must parse before the base save runs.
            if (PreprocessCode.IsNotNullOrEmpty())
            {
                var er = CheckSql(PreprocessCode);
                if (er.ResultType != ExecutionResultType.Ok)
                {
                    UserInteraction.Box(Literals.ThereIsAProblemWithThePreprocessCode + "\r\n" + er.Message);
                    return false;
                }
            }
            if (PostprocessCode.IsNotNullOrEmpty())
            {
                var er = CheckSql(PostprocessCode);
                if (er.ResultType != ExecutionResultType.Ok)
                {
                    UserInteraction.Box(Literals.ThereIsAProblemWithThePostprocessCode + "\r\n" + er.Message);
                    return false;
                }
            }
            return base.GuardarCambios();
        }

        public static bool Show(Load u, QuanoRexConfiguration config)
        {
            return VentanaBase.MostrarVentana(new PanelLoad(u, config));
        }
    }
}
