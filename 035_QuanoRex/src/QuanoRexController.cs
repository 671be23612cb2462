/*
 * Keeps a static cache of catalogs keyed by location localizator, remembers the catalog last used
 * for a report, and routes the add-in's query, update and load commands to dialogs and to one
 * shared EngineContext. Init must run before any caching happens. Until then,
 * GetOrAddCatalogWithLocation builds a new uncached entry on every call and CatalogsWithLocation
 * returns an empty collection. DefaultCatalog resolves the active workbook's configured location
 * through the cache. When the cached entry now holds another location, it writes that location
 * back into the workbook configuration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using Microsoft.Office.Interop.Excel;
using ValmeZo;
using ValmeZo.Language;
using DorsaVel;
using DorsaVel.Paneles;
using DorsaVel.Reports;
using QuanoRex.Model;
using Sydadex.Sql;
using System.Windows.Forms;

namespace QuanoRex
{
    //Administra todo el comportamiento relacionado con QuanoRex
    public class QuanoRexController
    {
        static bool IsInitialized = false;
        /// <summary>
        /// Keyed by the localizator under which each entry was first added. The access-failure
        /// handler can later replace an entry's Location without changing its key.
        /// </summary>
        static Dictionary<string, CatalogWithLocation> Catalogs;
        /// <summary>
        /// Idempotent. The flag ensures the static ImposibleAccederCatalogo event gets only one
        /// handler, however often Init is called.
        /// </summary>
        public static void Init()
        {
            if (!IsInitialized)
            {
                Catalogs = new Dictionary<string, CatalogWithLocation>();
                CatalogWithLocation.ImposibleAccederCatalogo += OnImposibleAccederACatalogoDeInforme;
                IsInitialized = true;
            }
        }
        private QuanoRexController() { }

        /// <summary>
        /// Shared by every update and execute command, so CalledActions accumulates across all of
        /// them and ShowLastAction reads the most recent one.
        /// </summary>
        static EngineContext Engine = new EngineContext();

        static CatalogWithLocation DefaultCatalog
        {
            get
            {
                // Returns null when the active workbook has no default catalog location.
                var dsl = ThisAddIn.Excel.ActiveWorkbook.DefaultCatalogLocation();
                if (dsl != null)
                {
                    var catalogWithLocation = GetOrAddCatalogWithLocation(dsl);
                    // The cached entry can hold a different location than the workbook stores, for
                    // example after OnImposibleAccederACatalogoDeInforme replaced it. The workbook
                    // is then re-pointed at the cached location.
                    if (catalogWithLocation.Location != dsl)
                    {
                        var ce = ThisAddIn.Excel.ActiveWorkbook.ExcelConfiguration();
                        ce.DefaultCatalog = catalogWithLocation.Location;
                        ThisAddIn.Excel.ActiveWorkbook.SaveConfiguration(ce);
                    }
                    return catalogWithLocation;
                }
                return null;
            }
        }
        /// <summary>
        /// Set by SelectCatalog and UpdateLastReport. It stays null until one of them runs, and
        /// UpdateTable passes it as is.
        /// </summary>
        static CatalogWithLocation _LastReport;
        static CatalogWithLocation LastReport
        {
            get
            {
                return _LastReport;
            }
            set
            {
                _LastReport = value;
            }
        }

        /// <summary>
        /// Before Init, returns a fresh uncached entry each time. After Init, a hit returns the
        /// cached entry, and a miss builds one, checks its named data source and caches it.
        /// </summary>
        public static CatalogWithLocation GetOrAddCatalogWithLocation(IReadableFileLocation location)
        {
            if (!IsInitialized)
            {
                return new CatalogWithLocation(location);
            }

            if (Catalogs.ContainsKey(location.Localizator))
            {
                return Catalogs[location.Localizator];
            }
            else
            {
                var catalogWithLocation = new CatalogWithLocation(location);
                catalogWithLocation.CurrentDataSource.CheckNamedDataSourceExists();

                AddCatalogIfNeeded(catalogWithLocation);
                // Reads back under the new entry's own localizator. AddCatalogIfNeeded keeps any
                // entry already stored there, so that existing entry wins over the one just built.
                if (IsInitialized && Catalogs.ContainsKey(catalogWithLocation.Location.Localizator))
                {
                    return Catalogs[catalogWithLocation.Location.Localizator];
                }
                else
                {
                    return catalogWithLocation;
                }
            }
        }

        public static CatalogWithLocation GetCatalogWithLocation(ICommonCatalog cat)
        {
            // Linear scan comparing catalogs with ==. Yields null when no entry matches or Init
            // has not run.
            return CatalogsWithLocation().Where(cl => cl.Catalog == cat).FirstOrDefault();
        }

        //Devuelve la colección pues aunque no esté inicializado no se debe lanzar una 
        //excepción
        static Dictionary<string, CatalogWithLocation>.ValueCollection CatalogsWithLocation()
        {
            if (!IsInitialized)
            {
                return (new Dictionary<string, CatalogWithLocation>()).Values;
            }
            else
            {
                return Catalogs.Values;
            }
        }
        internal static void AddCatalogIfNeeded(ICommonCatalog catalog, IReadableFileLocation catLocation)
        {
            AddCatalogIfNeeded(new CatalogWithLocation(catalog, catLocation));
        }
        /// <summary>
        /// First add wins. A second entry with the same localizator is ignored and does not touch
        /// the recent-catalog list.
        /// </summary>
        private static void AddCatalogIfNeeded(CatalogWithLocation cl)
        {
            if (IsInitialized && !Catalogs.ContainsKey(cl.Location.Localizator))
            {
                Catalogs.Add(cl.Location.Localizator, cl);
                RecentCatalog.UpdateRecentCatalog(cl.Location, cl.CatalogGuid);
            }
        }

        /// <summary>
        /// On confirmation, mutates the cached entry in place with the newly selected location and
        /// catalog. Its dictionary key keeps the old localizator.
        /// </summary>
        private static void OnImposibleAccederACatalogoDeInforme(CatalogWithLocation cl, string eventMessage)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(eventMessage.AddFinalPointIfMissing().AddCrLf());
            sb.AppendLine(Literals.AskWantToSelectANewPath);
            if (UserInteraction.Question(sb.ToString()))
            {
                var psc = new PanelSeleccionCatalogo(cl.Location, cl.CatalogGuid);
                if (VentanaBase.MostrarVentana(psc))
                {
                    cl.Location = psc.SelectedCatalogLocation;
                    cl.Catalog = psc.Catalog;
                }
            }
        }

        internal static void UpdateLastReport(PanelQueryProperties p)
        {
            var lr = LastReport;
            // LastReport changes only when none is set yet or the panel used a different catalog
            // object.
            if (lr == null || p.Catalogo != lr.Catalog)
            {
                //Añado el informe a la lista de informes recientes si es necesario.
                AddCatalogIfNeeded(p.Catalogo, p.CatalogLocation);
                // Indexes the cache directly, so Init must have run. If an entry already existed
                // under this localizator, LastReport becomes that entry, not one wrapping
                // p.Catalogo.
                LastReport = Catalogs[p.CatalogLocation.Localizator];
            }
        }

        static void NewQuery()
        {
            var dc = DefaultCatalog;
            // With no default catalog, the user is offered a selection once. SelectCatalog stores
            // it as the workbook default, so the second read can succeed. Cancelling leaves dc
            // null and nothing happens.
            if (dc == null)
            {
                SelectCatalog();
                dc = DefaultCatalog;
                if (dc == null) return;
            }
            PanelQueryPropertiesOptions options = new PanelQueryPropertiesOptions(new Query(dc.Catalog), dc.Catalog, dc.Location);
            options.CatalogGuid = dc.CatalogGuid;
            var p = new PanelQueryProperties(options);
            if (VentanaBase.MostrarVentana(p))
            {
                //Añado el informe a la lista de informes recientes si es necesario.
                UpdateLastReport(p);
                ThisAddIn.ActiveSheet.SetNewQuery(p.Query, LastReport);
            }
        }

        public static void EditCurrentQuery()
        {
            // A selection inside a query table edits that query. A selection inside any other
            // table only shows a message. Anything else, including a non-Range selection, starts a
            // new query.
            var r = ThisAddIn.Excel.Selection as Range;
            if (r != null && r.ListObject != null)
            {
                var lo = r.ListObject;
                if (lo.EsSydadexConsulta())
                {
                    lo.EditQuery();
                }
                else
                {
                    UserInteraction.Box(Literals.CannotEditTheCurrentTableBecauseItWasNotGeneratedWithQuanoRex);
                }
            }
            else
            {
                NewQuery();
            }
        }

        internal static void SelectCatalog()
        {
            PanelSeleccionCatalogo panel = new PanelSeleccionCatalogo();
            if (VentanaBase.MostrarVentana(panel))
            {
                // Adding with the panel's own catalog first means the following
                // GetOrAddCatalogWithLocation finds it cached and does not build a second instance
                // for the same location.
                AddCatalogIfNeeded(panel.Catalog, panel.SelectedCatalogLocation);
                LastReport = GetOrAddCatalogWithLocation(panel.SelectedCatalogLocation);
                var ce = ThisAddIn.Excel.ActiveWorkbook.ExcelConfiguration();
                ce.DefaultCatalog = panel.SelectedCatalogLocation;
                ThisAddIn.Excel.ActiveWorkbook.SaveConfiguration(ce);
            }
        }

        internal static void UpdateAll()
        {
            ThisAddIn.Excel.ActiveWorkbook.UpdateAll(Engine);
        }

        internal static void UpdateCurrentQuery()
        {
            // Nothing is updated if the selection is not a Range, or if ListObject is null because the
            // selection is outside a table.
            var r = ThisAddIn.Excel.Selection as Range;
            var lo = r != null ? r.ListObject : null;
            if (lo != null && lo.EsSydadexConsulta())
            {
                lo.UpdateTable(Engine);
            }
        }

        internal static void UpdateTable(ListObject table, Query query)
        {
            // LastReport may still be null if no catalog has been selected or queried in this
            // session.
            table.UpdateTable(query, LastReport, Engine);
        }

        internal static void ShowLastAction()
        {
            // Does nothing when the shared engine has not run any action yet.
            EngineAction ea = Engine.CalledActions.LastOrDefault();
            if (ea != null)
            {
                PanelActionLog.Show(ea);
            }
        }

        internal static void ExecuteLoad(Model.Load u, Workbook wb)
        {
            // A single load is wrapped in a one-element array so it goes through the same
            // ExecuteLoadsAction path as a batch.
            ExecuteLoads(new Model.Load[] { u }, wb);
        }
        internal static void ExecuteLoads(IEnumerable<Model.Load> list, Workbook wb)
        {
            var eala = new ExecuteLoadsAction(list, wb);
            ExecuteAction(eala);
        }

        internal static void ExecuteLoads(Workbook wb)
        {
            ExecuteLoads(wb.Loads(), wb);
        }

        internal static void ExecuteAction(EngineAction action)
        {
            // Every load or action runs in the modal execution dialog against the shared Engine.
            PanelEjecucion.ShowDialog(action, Engine);
        }
    }
}
