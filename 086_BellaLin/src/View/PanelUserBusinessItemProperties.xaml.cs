/*
 * A dialog panel for editing the SQL definition of a user business item within a dashboard's
 * catalog. EditUserBusinessItem is the only way to build it, and it shows the panel in a window.
 * Setting SQL also parses it into a cached Expression against the dashboard catalog. VerifyCommand
 * and GuardarCambios both check Name and SQL through the catalog. Saving goes on to check the
 * expression's parameters, writes the definition back with GUIDs and then hands over to the base
 * save. The IExpressionReceiver methods insert names, expressions or function calls into the
 * txtFormula editor and give it focus again.
 */
using System;
using System.Windows;
using System.Windows.Threading;
using Alternet.Editor.Wpf;
using ValmeZo;
using Sydadex.Sql;
using DorsaVel;
using DorsaVel.Controls;
using DorsaVel.Paneles;
using DorsaVel.Reports;
using DevExpress.Xpf.LayoutControl;
using DevExpress.Xpf.Ribbon;

namespace BellaLin.View
{
    public partial class PanelUserBusinessItemProperties : PanelBase, IExpressionReceiver
    {
        private ViewsPanelUserBusinessItemProperties _SelectedView;
        public ViewsPanelUserBusinessItemProperties SelectedView
        {
            get
            {
                return _SelectedView;
            }

            set
            {
                _SelectedView = value;
            }
        }

        private string _Name;
        [ModelProperty]
        public string Name
        {
            get
            {
                return _Name;
            }

            set
            {
                _Name = value;
            }
        }

        /// <summary>
        /// Like Name, this carries ModelProperty. SQL does not, and the constructor fills it by
        /// hand from the item's definition.
        /// </summary>
        private IColumnFormatWeb _Format;
        [ModelProperty]
        public IColumnFormatWeb Format
        {
            get
            {
                return _Format;
            }

            set
            {
                _Format = value;
            }
        }

        /// <summary>
        /// The last parse of SQL. GuardarCambios checks and saves this value, not the raw text.
        /// </summary>
        private IExpression Expression;
        private string _SQL;
        public string SQL
        {
            get
            {
                return _SQL;
            }

            set
            {
                _SQL = value;
                // Parsing needs Catalog, which reads Dashboard, so SQL can only be set once
                // Dashboard is assigned.
                Expression = value.TryToExpression((ICatalog)Catalog);
            }
        }

        /// <summary>
        /// Has no setter, and the constructor fixes it to false.
        /// </summary>
        private bool _AllowFolders;
        public bool AllowFolders
        {
            get
            {
                return _AllowFolders;
            }
        }

        private readonly Dashboard Dashboard;
        private readonly UserBusinessItem UserBusinessItem;

        private PanelUserBusinessItemProperties(UserBusinessItem userBusinessItem, Dashboard dashboard) : base(ValmeZo.Language.Literals.ItemProperties)

        {
            _AllowFolders = false;
            VerifyCommand = new Comando(a =>
            {
                Verify();
            });

            InitializeComponent();
            UserBusinessItem = userBusinessItem;
            // Dashboard must be set before the next line, because the SQL setter reaches Catalog
            // through it.
            Dashboard = dashboard;
            // The editor shows the definition without unneeded GUIDs. GuardarCambios puts them
            // back when it saves.
            SQL = userBusinessItem?.Definition.SydadexSqlWithoutUnnecessaryGuids();
            StartSize = new Size(830, 480);
            AcceptIconVisible = false;
            EstablecerViewModel(userBusinessItem, false);
        }

        public ICommonCatalog Catalog
        {
            get
            {
                return Dashboard.Catalogo;
            }
        }

        private Comando _VerifyCommand;
        public Comando VerifyCommand
        {
            get
            {
                return _VerifyCommand;
            }

            set
            {
                _VerifyCommand = value;
            }
        }
        private void Verify()
        {
            // The outcome of the check is always shown in a box, whether it reports a problem or
            // not.
            VerificarFormula().Box();
        }

        public ExecutionResult VerificarFormula()
        {
            // Checks the current name and SQL text together, so a change to either one changes the
            // result.
            return Catalog.VerifyObjectNameAndSql(Name, SQL);
        }

        public override bool GuardarCambios()
        {
            bool Resultado;
            try
            {
                ExecutionResult Res;
                Res = VerificarFormula();
                // Any result type other than NonEspecified is treated as a problem to report.
                // Saving stops before the item is touched.
                if (Res.ResultType != ExecutionResultType.NonEspecified)
                {
                    Res.Box();
                    Resultado = false;
                    return Resultado;
                }

                // When the parameter check fails, the method returns false without a message box
                // of its own here.
                if (!Expression.CheckExpressionParameters(Dashboard, Catalog))
                {
                    return false;
                }

                // The definition is replaced only after both checks pass, and it is rebuilt from
                // the cached Expression with GUIDs added back.
                UserBusinessItem.Definition = Expression.SydadexSqlWithGuids().ToExpression((ICatalog)Catalog);
                Resultado = base.GuardarCambios();
            }

            catch (Exception ex)
            {
                // Any exception thrown during verification or saving is shown with a generic error
                // literal and makes the save return false.
                ValmeZo.Language.Literals.ThereWasAnErrorDuringObjectVerification.Box(ex);
                Resultado = false;
            }

            return Resultado;
        }

        public void RecibirObjeto(ICommonBusinessItem o)
        {
            // The item being edited is skipped, so its own name is never inserted into its
            // formula.
            if (o != UserBusinessItem)
            {
                string Nombre;
                Nombre = o.UsableName();
                InsertText(Nombre);
            }
        }

        public void RecibirExpresion(IExpression exp)
        {
            InsertText(exp.SydadexSql());
        }

        public void ReceiveFunction(ICommonBusinessItem bi, CustomSqlFunctions op)
        {
            string Sql = null;
            if (op == CustomSqlFunctions.countdistinct)
            {
                // Only countdistinct fills two placeholders, and it passes the same usable name to
                // both. The other patterns take one name.
                Sql = string.Format(op.GetEnumAttribute<PatternAttribute>().Pattern, bi.UsableName(), bi.UsableName());
            }
            else
            {
                Sql = string.Format(op.GetEnumAttribute<PatternAttribute>().Pattern, bi.UsableName());
            }

            txtFormula.Source.Insert(Sql, false);
            // BeginInvoke queues the focus call at Render priority rather than running it at once,
            // so the editor takes focus after the current event has been handled.
            this.Dispatcher.BeginInvoke((Action)delegate { txtFormula.Focus(); }, DispatcherPriority.Render);
        }
        private void InsertText(string text)
        {
            txtFormula.Source.Insert(text, false);
            this.Dispatcher.BeginInvoke((Action)delegate { txtFormula.Focus(); }, DispatcherPriority.Render);
        }
        public static object EditUserBusinessItem(UserBusinessItem bi, Dashboard dashboard)
        {
            // Returns whatever VentanaBase.MostrarVentana returns for the shown panel.
            return VentanaBase.MostrarVentana(new PanelUserBusinessItemProperties(bi, dashboard));
        }
    }
}
