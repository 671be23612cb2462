/*
 * Edits a query column's data-input settings: an input mode picked from every ColumnDataInputType
 * value, and an optional SQL query that supplies the input values. The constructor loads both from
 * the column, and the query text lives in a dependency property. Validation parses that text into
 * ValuesSql and shows a message on failure. The values-preview command and CanSaveChanges both run
 * that validation. SaveChanges copies ValuesSql rather than the text, so it depends on
 * CanSaveChanges having run first to bring ValuesSql in line with the edited text.
 */
using ValmeZo;
using Sydadex.Sql;
using DorsaVel;
using DorsaVel.Paneles;
using DorsaVel.Reports;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Data;

namespace BellaLin.View
{
    public partial class PanelColumnDataInputModule : PanelColumnModuleBase
    {
        private VistasPropiedadesColumna _LinkedView = VistasPropiedadesColumna.DataInput;
        public override VistasPropiedadesColumna LinkedView { get { return _LinkedView; } }

        private ISydadexConsulta _ValuesSql;
        private readonly QueryColumn Column;
        private Comando _VerValoresPersonalizadosDataInputCommand;

        /// <summary>
        /// Registered as a dependency property so the query text can take part in WPF bindings.
        /// </summary>
        public static readonly System.Windows.DependencyProperty SydadexSqlDataInputProperty = System.Windows.DependencyProperty.Register("SydadexSqlDataInput", typeof(string), typeof(PanelColumnDataInputModule));
        public string SydadexSqlDataInput
        {
            get
            {
                return Conversions.ToString(GetValue(SydadexSqlDataInputProperty));
            }
            set
            {
                SetValue(SydadexSqlDataInputProperty, value);
            }
        }
        public ColumnDataInputType DataInputType
        {
            get
            {
                // Converts through an integer, so the combo's selected value must be convertible
                // to the enum's numeric value.
                return (ColumnDataInputType)Conversions.ToInteger(dataInputMode.SelectedValue);
            }
            set
            {
                dataInputMode.SelectedValue = value;
            }
        }
        public ISydadexConsulta ValuesSql
        {
            get
            {
                return _ValuesSql;
            }
            set
            {
                _ValuesSql = value;
                // A null query leaves SydadexSqlDataInput holding its previous text, so the editor
                // text and ValuesSql can differ.
                if (value is object)
                {
                    this.SydadexSqlDataInput = value.SydadexSql();
                }
            }
        }

        /// <summary>
        /// False when the column has no panel; the binding in the constructor uses this to hide the
        /// ribbon button.
        /// </summary>
        public bool PanelAllowDataInput { get { return Column.Panel() is object && Column.Panel().DashboardAllowDataInput; } }

        public PanelColumnDataInputModule(QueryColumn col)
        {
            // Created before InitializeComponent, so the command already exists when the
            // component's bindings are first read.
            VerValoresPersonalizadosDataInputCommand = new Comando(a => VerValoresPersonalizadosDataInput());

            InitializeComponent();
            Column = col;
            RibbonButton.SetBinding(DevExpress.Xpf.Bars.BarItem.IsVisibleProperty, new Binding(nameof(PanelAllowDataInput)) { Source = this });
            // Lists every enum value as an item labelled with its description attribute, for
            // example one item per member in declaration order.
            dataInputMode.ItemsSource = Enum.GetValues(typeof(ColumnDataInputType)).Cast<object>().Select(e => Conversions.ToInteger(e)).Cast<ColumnDataInputType>().Select(e => new EnumItem<ColumnDataInputType>(e, e.DescriptionAttribute()));
            // Runs after ItemsSource is filled, so the column's mode can match an existing item.
            this.DataInputType = col.DataInputType;
            this.ValuesSql = col.ValuesSql;
        }

        public Comando VerValoresPersonalizadosDataInputCommand { get => _VerValoresPersonalizadosDataInputCommand; set => _VerValoresPersonalizadosDataInputCommand = value; }
        private void VerValoresPersonalizadosDataInput()
        {
            if (ComprobarSqlValoresDataInput())
            {
                // Uses the ValuesSql that the check just reparsed from the current text.
                PanelValores.Mostrar(Column.Query.Catalog.ActiveDataSource(), ValuesSql.SQL());
            }
        }

        /// <summary>
        /// comprueba que la consulta de valores es válida y actualiza ValuesSql
        /// </summary>
        /// <returns></returns>
        private bool ComprobarSqlValoresDataInput()
        {
            var function = default(bool);
            try
            {
                // On success the setter also rewrites the text from the parsed query; on failure
                // ValuesSql keeps its previous value.
                ValuesSql = SydadexSqlDataInput.ParseSingleSelect(Column.Catalog);
                function = true;
            }
            catch (Exception ex)
            {
                // Keeps the Visual Basic error state set only while the message is shown.
                ProjectData.SetProjectError(ex);
                UserInteraction.Box(string.Format(ValmeZo.Language.Literals.TheQueryOfDatainputValuesIsNotCorrectParameter, ex.Message));
                function = false;
                ProjectData.ClearProjectError();
            }
            return function;
        }

        public override void SaveChanges()
        {
            // Writes ValuesSql, not the raw text, so unvalidated edits are not saved.
            Column.DataInputType = DataInputType;
            Column.ValuesSql = ValuesSql;
        }

        public override bool CanSaveChanges()
        {
            var function = default(bool);
            // Empty query text clears the values query and allows saving. A column with no panel,
            // whose data-input tab is hidden, skips validation.
            if (SydadexSqlDataInput.IsNullOrEmpty())
            {
                ValuesSql = null;
            }
            else if (Column.Panel() is object)
            {
                if (!ComprobarSqlValoresDataInput())
                {
                    function = false;
                    return function;
                }
            }
            function = true;
            return function;
        }
    }

}
