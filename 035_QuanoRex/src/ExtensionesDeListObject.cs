using System;
using System.Data;
using ValmeZo;
using Language = ValmeZo.Language;
using Sydadex.Sql;
using DorsaVel.Reports;

namespace QuanoRex
{
    using Excel = Microsoft.Office.Interop.Excel;

    /// <summary>
    ///  Modulo de extensiones de los ListObject
    /// </summary>
    internal static class ExtensionesDeListObject
    {

        /// <summary>
        /// Devuelve el SelectStm del map de la tabla
        /// </summary>
        /// <param name="tabla">Tabla</param>
        /// <returns>SelectStm</returns>
        public static Sydadex.Sql.SelectStm SelectStm(this Excel.ListObject tabla)
        {
            return tabla.XmlMap.SelectStm();
        }

        /// <summary>
        /// Returns the CatalogLocation of the Cxml of the ListObject xmlmap.
        /// </summary>
        /// <returns>IReadableFileLocation</returns>
        public static IReadableFileLocation CatalogLocation(this Excel.ListObject tabla)
        {
            if (tabla == null) return null;
            Excel.XmlMap map = tabla.XmlMap;
            if (map == null) return null;
            return map.CatalogLocation();
        }

        /// <summary>
        /// Devuelve la consulta en base a la tabla
        /// </summary>
        /// <param name="tabla">tabla</param>
        /// <returns>Consulta</returns>
        public static Query SydadexConsulta(this Excel.ListObject tabla)
        {
            Sydadex.Sql.SelectStm select1 = tabla.SelectStm();
            if (select1 != null)
            {
                // This returns null when the map has no query; the caller must handle that.
                CatalogWithLocation catalogWithLocation = QuanoRexController.GetOrAddCatalogWithLocation(tabla.CatalogLocation());
                if (catalogWithLocation != null)
                {
                    Query query = new Query(catalogWithLocation.Catalog, select1.SydadexSql());
                    foreach (Excel.ListColumn c in tabla.ListColumns)
                    {
                        QueryColumn qc = query.GetColumnByAlias(c.Name);
                        // The current column formats are carried into the query, so that editing
                        // or refreshing keeps the user's number formats.
                        if (qc != null) qc.Format = c.Range.EntireColumn.GetSydadexFormat();
                    }
                    return query;
                }
            }
            return null;
        }

        /// <summary>
        /// Indica si la tabla tiene un Cxml
        /// </summary>
        /// <param name="tabla">Tabla</param>
        /// <returns>Si o no</returns>
        public static bool EsSydadexConsulta(this Excel.ListObject tabla)
        {
            return tabla.XmlMap != null && tabla.XmlMap.EsSydadexConsulta();
        }

        /// <summary>
        /// Devuelve la nueva columna tras añadirla.
        /// Se tiene que encargar de realizar el mapeo correcto.
        /// </summary>
        /// <param name="tabla">Tabla</param>
        /// <param name="columna">Consulta</param>
        /// <param name="index">Posicion</param>
        internal static void NuevaColumna(this Excel.ListObject tabla, QueryColumn columna, int index)
        {
            // index is 0-based; the interop API takes 1-based positions.
            tabla.ListColumns.Add(index + 1).Name = columna.AliasInterno;
        }

        /// <summary>
        /// Editar la consulta de la tabla
        /// </summary>
        /// <param name="table">Tabla</param>
        public static void EditQuery(this Excel.ListObject table)
        {
            string msg = Language.Literals.ItIsNotPosibleToEditThisQuery;
            try
            {
                Query query = SydadexConsulta(table);
                if (query != null)
                {
                    CatalogWithLocation catalog = QuanoRexController.GetCatalogWithLocation(query.Catalog);
                    if (catalog == null)
                    {
                        UserInteraction.Box(Language.Literals.UnexpectedErrorTheCatalogOfTheQueryHasNotBeenLocated);
                    }
                    else
                    {
                        catalog.ReloadCatalogIfNeeded();
                        PanelQueryPropertiesOptions panelOptions = new PanelQueryPropertiesOptions(query, catalog.Catalog, catalog.Location) { CatalogGuid = catalog.CatalogGuid };
                        PanelQueryProperties panel = new PanelQueryProperties(panelOptions);
                        // The table is updated only if the dialog is accepted.
                        if (DorsaVel.Paneles.VentanaBase.MostrarVentana(panel))
                        {
                            QuanoRexController.UpdateLastReport(panel);
                            QuanoRexController.UpdateTable(table, panel.Query);
                        }
                    }
                }
                else
                {
                    UserInteraction.Box(msg);
                }
            }
            catch (Exception ex)
            {
                UserInteraction.Box(msg, ex);
            }
        }

        /// <summary>
        /// Actualiza la tabla.
        /// </summary>
        /// <param name="table">Tabla</param>
        /// <param name="engine">Engine</param>
        public static void UpdateTable(this Excel.ListObject table, EngineContext engine = null)
        {
            if (table.EsSydadexConsulta())
            {
                Query query = table.SydadexConsulta();
                if (query == null) return;
                // When the catalog is not registered, one is built from the map's stored location.
                CatalogWithLocation catalog = QuanoRexController.GetCatalogWithLocation(query.Catalog);
                if (catalog == null)
                {
                    catalog = new CatalogWithLocation(table.CatalogLocation());
                }
                table.UpdateTable(query, catalog, engine);
            }
        }

        /// <summary>
        /// Actualiza la tabla
        /// </summary>
        /// <param name="table"></param>
        /// <param name="query"></param>
        /// <param name="cl"></param>
        /// <param name="engine"></param>
        public static void UpdateTable(this Excel.ListObject table, Query query, CatalogWithLocation cl, EngineContext engine = null)
        {
            // The configuration is saved only after the action has run.
            (engine ?? EngineContext.Default()).Execute(new UpdateTableAction(table, query, cl));
            table.Workbook().SaveConfiguration();
        }

        /// <summary>
        /// Devuelve el excel asociado a la tabla
        /// </summary>
        /// <param name="table">tabla</param>
        /// <returns>Excel</returns>
        public static Excel.Workbook Workbook(this Excel.ListObject table)
        {
            // This is the workbook that contains the table's worksheet.
            return (Excel.Workbook)table.Range.Worksheet.Parent;
        }

        /// <summary>
        /// Convierte un listObject en un dataTable
        /// </summary>
        /// <returns>DataTable</returns>
        public static DataTable ToDataTable(this Excel.ListObject lo)
        {
            DataTable dt = new DataTable();

            for (int i = 1; i <= lo.HeaderRowRange.Cells.Count; i++)
            {
                dt.Columns.Add(Convert.ToString(lo.HeaderRowRange.ValueAt(1, i)), lo.GetColumnType(i));
            }

            for (int i = 1; lo.DataBodyRange != null && i <= lo.DataBodyRange.Rows.Count; i++)
            {
                DataRow dr = dt.NewRow();

                // Rows whose cells are all null are left out of the DataTable.
                bool vacio = true;
                for (int j = 1; j <= dt.Columns.Count; j++)
                {
                    object value = lo.DataBodyRange.ValueAt(i, j);
                    if (value != null)
                    {
                        vacio = false;
                        dr[j - 1] = value;
                    }
                }

                if (!vacio)
                {
                    dt.Rows.Add(dr);
                }
            }

            return dt;
        }

        /// <summary>
        /// Devuelve el tipo de la primera celda con cierto contenido, si no hay tipo gral
        /// </summary>
        /// <param name="lo">ListObject</param>
        /// <param name="columnIndex">Indice Columna</param>
        /// <returns>Tipo</returns>
        public static Type GetColumnType(this Excel.ListObject lo, int columnIndex)
        {
            for (int i = 1; lo.DataBodyRange != null && i <= lo.DataBodyRange.Rows.Count; i++)
            {
                object value = lo.DataBodyRange.ValueAt(i, columnIndex);
                // The type comes from the first non-empty cell. Text or numeric cell formats
                // override the runtime value type, and an all-empty column defaults to string.
                if (value != null && value.ToString().IsNotNullOrEmpty())
                {
                    Excel.Range xlinterno = lo.DataBodyRange.Cell(i, columnIndex);
                    if (xlinterno.HasTextFormat())
                    {
                        return typeof(string);
                    }
                    else if (xlinterno.HasNumericFormat())
                    {
                        return typeof(decimal);
                    }
                    else
                    {
                        return value.GetType();
                    }
                }
            }

            return typeof(string);
        }

        /// <summary>
        /// Devuelve la direccion completa de la tabla sin el nombre del libro
        /// </summary>
        /// <param name="lo">Tabla</param>
        /// <returns>Direccion de la tabla</returns>
        public static string FullAddressWithoutWorkbookName(this Excel.ListObject lo)
        {
            return lo.Range.FullAddressWithoutWorkbookName();
        }

        /// <summary>
        /// Genera las nuevas columnas, si hay nuevas columnas se añaden, si hay demasiadas columnas se pueden borrar las de excel
        /// </summary>
        /// <param name="listObject">Tabla</param>
        /// <param name="xmlMap">Mapeo</param>
        /// <param name="dt">Resultado de la consulta</param>
        /// <param name="query">Query</param>
        /// <returns>Resultado de la ejecución</returns>
        public static ExecutionResult GenerateMapedColumns(this Excel.ListObject listObject, Excel.XmlMap xmlMap, DataTable dt, Query query)
        {
            // Without a table name the row element defaults to "result", matching the path used by
            // ActualizarMapeos.
            string nombreDT = dt.TableName.IsNullOrEmpty() ? "result" : dt.TableName;

            int position = 1;

            System.Text.StringBuilder log = new System.Text.StringBuilder();

            foreach (DataColumn c in dt.Columns)
            {

                Excel.ListColumn listColumn;
                // ListColumns.Add inserts at a 1-based position; the table grows when the
                // DataTable has more columns.
                if (listObject.ListColumns.Count < position)
                {
                    listColumn = listObject.ListColumns.Add(position);
                }
                else
                {
                    listColumn = listObject.ListColumns[position];
                }

                QueryColumn QueryColumn = query.GetColumnByAlias(c.ColumnName);
                try
                {
                    listColumn.Name = c.ColumnName;
                    listColumn.TrySetFormat(QueryColumn);
                    listColumn.XPath.Clear();
                    listColumn.XPath.SetValue(xmlMap, string.Format("/Root/{0}/{1}", nombreDT, c.ColumnName.ReplaceSpecialCharsOnXmlMap()), System.Reflection.Missing.Value, true);
                }
                catch (Exception ex)
                {
                    // If binding fails, the column is left unmapped and logged, and the result
                    // becomes a Warning rather than an error.
                    listColumn.XPath.Clear();
                    log.AppendLine("\t" + string.Format(Language.Literals.FailtureHileLinkingColumnParameter, c.ColumnName));
                }

                position += 1;
            }

            return new ExecutionResult(log.ToString(), log.Length == 0 ? ExecutionResultType.Success : ExecutionResultType.Warning);

        }

    }
}
