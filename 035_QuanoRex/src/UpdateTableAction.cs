using ValmeZo;
using QuanoRex;
using Sydadex.Sql;
using DorsaVel.Reports;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace QuanoRex
{
    using Excel = Microsoft.Office.Interop.Excel;

    /// <summary>
    /// Accion de actualizar una tabla en un libro de Excel
    /// </summary>
    public class UpdateTableAction : EngineAction
    {

        #region "Atributos"

        /// <summary>
        /// Tabla
        /// </summary>
        Excel.ListObject _Table;

        /// <summary>
        /// Consulta
        /// </summary>
        Query _Consulta;

        /// <summary>
        /// Catalogo con ubicacion
        /// </summary>
        CatalogWithLocation _CatalogWithLocation;

        #endregion

        #region "Propiedades"

        /// <summary>
        /// Tabla
        /// </summary>
        public Excel.ListObject Table
        {
            get { return _Table; }
            set { _Table = value; }
        }

        /// <summary>
        /// Consulta
        /// </summary>
        public Query Consulta
        {
            get { return _Consulta; }
            set { _Consulta = value; }
        }

        /// <summary>
        /// Catalogo con ubicacion
        /// </summary>
        public CatalogWithLocation CatalogWithLocation
        {
            get { return _CatalogWithLocation; }
            set { _CatalogWithLocation = value; }
        }

        /// <summary>
        /// Catalogo
        /// </summary>
        public ICommonCatalog Catalog
        {
            get { return CatalogWithLocation.Catalog; }
        }

        /// <summary>
        /// Ubicacion del catalogo
        /// </summary>
        public IReadableFileLocation CatalogLocation
        {
            get { return CatalogWithLocation.Location; }
        }

        #endregion

        #region "Constructor"

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="t">Tabla</param>
        /// <param name="consulta">Consulta</param>
        /// <param name="cl">Catalogo con ubicación</param>
        public UpdateTableAction(Excel.ListObject t, Query consulta, CatalogWithLocation cl)
        {
            Table = t;
            Consulta = consulta;
            CatalogWithLocation = cl;
        }

        #endregion

        #region "Metodos"

        /// <summary>
        /// Representa la accion de actualizar una tabla.
        /// </summary>
        public override void Invoke(EngineContext engine)
        {
            //Se obtiene el DataTable con los datos de la consulta
            DataTable dt = CatalogWithLocation.ExecuteSelect(Consulta.SydadexSqlSinGuids());

            //Se crea el xml descriptivo de la estructura de la tabla
            Excel.XmlMap xmlMap = Table.Workbook().XmlMaps.Add(dt.ToXmlString(SchemaMode.TableSchemaWithoutResultColumn));

            //Se actualiza la estructura y los mapeos
            ActualizarEstructuraYMapeos(xmlMap);

            //Se importa el xml al Map
            xmlMap.ImportXml(dt.ToXmlString(SchemaMode.TableDataOnly), true);

            //Se crea el cxml de consulta vinculado al mapa
            Table.XmlMap.ActualizarBinding(Consulta, this.CatalogLocation);

            //Pivots
            ActualizarPivotTablesVinculadas();

            //PowerPivots
            ActualizarPowerPivotVinculadas();
        }

        /// <summary>
        /// Re-establece los mapeos de los campos en relacion a la consulta.
        /// Necesita consulta actualizada para funcionar
        /// </summary>
        /// <param name="newMap">Nuevo mapeo</param>
        private void ActualizarEstructuraYMapeos(Excel.XmlMap newMap)
        {
            // Captured before the structure changes, because the old map is removed during
            // remapping and its name is reapplied to the new map at the end.
            Excel.XmlMap oldMap = Table.XmlMap;
            string nombreAntiguo = oldMap.Name;

            //Se realizan los cambios en la tabla.
            List<Excel.ListColumn> columnasPersonalizadas = ActualizarEstructura();

            //Re mapear borrando el mapeo, mapeando columna a columna, ignorando las columnas personalizadas
            ActualizarMapeos(Table, Consulta, oldMap, newMap, columnasPersonalizadas);
            newMap.Name = nombreAntiguo;
        }

        /// <summary>
        /// Actualiza las pivot tables que dependan de esta tabla
        /// </summary>
        private void ActualizarPivotTablesVinculadas()
        {
            //Se obtiene el libro.
            Excel.Workbook wb = Table.Workbook();

            foreach (Excel.PivotTable pt in wb.AllPivotTables())
            {
                //Comprobar si la pivot tiene nombre o ref.
                object sourceData;
                // Reading SourceData throws for pivots whose source is internal, such as the data
                // model. Those are treated as unrelated.
                try
                {
                    sourceData = pt.SourceData;
                }
                catch (Exception ex)
                {
                    //Error while getting the SourceData property value. No tiene ref ni nombre.
                    //En realidad es normal cuando el origen de datos es interno (p.e.: modelo de datos de power pivot)
                    sourceData = null;
                }

                // The match is only by table name, so a pivot whose source is a range address is
                // not refreshed.
                if (Table.Name.Equals(sourceData))
                {
                    pt.RefreshTable();
                }
            }
        }

        /// <summary>
        /// Actualiza las power pivots que dependan de esta tabla
        /// </summary>
        private void ActualizarPowerPivotVinculadas()
        {
            Excel.Workbook wb = Table.Workbook();
            foreach (Excel.WorkbookConnection wc in wb.Connections)
            {
                Excel.ModelTables modelTables;
                // Connections without a data model throw when ModelTables is read; they are
                // skipped.
                try
                {
                    modelTables = wc.ModelTables;
                }
                catch (Exception ex)
                {
                    modelTables = null;
                }

                if (modelTables != null)
                {
                    foreach (Excel.ModelTable mt in modelTables)
                    {
                        if (Table.Name.Equals(mt.Name))
                        {
                            wc.Refresh();
                            // A single refresh per connection is enough, even if several of its
                            // model tables share the name.
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Devuelve el listado de columnas personalizadas y aplica como estan.
        /// </summary>
        /// <returns>Listado de columnas personalizadas</returns>
        private List<Excel.ListColumn> ActualizarEstructura()
        {
            // Two cursors walk in step: i is the 0-based position in the query columns, j the
            // 1-based position in the table. Custom columns advance only j, so the query order is
            // matched while user columns stay where they are.
            int i = 0; //indice de la consulta de la que se obtiene la informacion (a 0)
            List<Excel.ListColumn> personalizadas = new List<Excel.ListColumn>(); //Propiedades personalizadas de la tabla

            for (int j = 1; j <= Table.ListColumns.Count; j++) //indice de la tabla de la que se va a obtener la informacion (a 1)
            {
                Excel.ListColumn currentTableColumn = Table.ListColumns[j]; //Obtenemos la columna correspondiente en la tabla

                // A column with no XPath was added by the user; it is kept and excluded from
                // remapping.
                if (currentTableColumn.XPath.Value == null) //Si no tiene valor es una columna nueva y la introducimos en la lista de personalizadas
                {
                    personalizadas.Add(currentTableColumn); //Añade a la columnas personalizadas
                }
                else
                {
                    // All query columns are already matched, so any further mapped column belongs
                    // to a column removed from the query.
                    if (i >= Consulta.Columns.Count)
                    {
                        //La columna ya no existe
                        currentTableColumn.Delete();
                        // Deleting shifts the next column into position j, so j is stepped back to
                        // visit it.
                        j--;
                        continue;
                    }

                    //Obtenemos la siguiente columna
                    QueryColumn currentQueryColumn = Consulta.Columns[i]; //indice de la consulta, avanza solo si no se borran columnas y las obtiene en orden de creacion

                    if (!currentTableColumn.Name.Equals(currentQueryColumn.AliasInterno))
                    {
                        // A mapped column whose name matches no query alias is treated as renamed
                        // by the user and dropped. The count check keeps a table from losing its
                        // only column.
                        if (Table.ListColumns.Count > 1 && Consulta.Columns.Where(c => c.AliasInterno.Equals(currentTableColumn.Name)).FirstOrDefault() == null)
                        {
                            //Posible cambio de nombre en la columna por el usuario, quedaria sin datos y rompe en la siguiente iteracion del foreach
                            currentTableColumn.Delete();
                            // Both cursors step back because the loop's i++ and j++ still run
                            // after the delete, and the same query column must be matched against
                            // the column that moved into j.
                            i--;
                            j--;
                        }
                        else
                        {
                            //Si no tiene el nombre adecuado realizamos un intercabio con la columna procedente
                            Excel.ListColumn LCProcedente = (from c in Table.ListColumns.Cast<Excel.ListColumn>() where c.Name.Equals(currentQueryColumn.AliasInterno) select c).FirstOrDefault();
                            // If the table has no column with this alias, one is inserted at
                            // position i; otherwise the existing column is moved there, keeping
                            // its filter.
                            if (LCProcedente == null)
                            {
                                Table.NuevaColumna(currentQueryColumn, i);

                            }
                            else
                            {
                                LCProcedente.MoverA(i);
                            }
                        }
                    }
                    i++;
                }
            }

            // Query columns that are still unmatched are appended. The index is offset by the
            // number of custom columns, since those sit among the mapped ones. Example: with 3
            // table columns, 1 of them custom, and 5 query columns, j runs 2..4 and inserts at 3,
            // 4 and 5.
            int fromIndex = Table.ListColumns.Count - personalizadas.Count;
            for (int j = fromIndex; j < Consulta.Columns.Count; j++)
            {
                Table.NuevaColumna(Consulta.Columns[j], j + personalizadas.Count);
            }

            return personalizadas;
        }

        /// <summary>
        /// Actualiza los Mapeos de las columnas.
        /// </summary>
        /// <param name="oldXmlMap">Antiguo mapeo</param>
        /// <param name="newXmlMap">Nuevo mapeo</param>
        /// <param name="columnasPersonalizadas">Columnas personalizadas listado</param>
        private void ActualizarMapeos(Excel.ListObject table, Query consulta, Excel.XmlMap oldXmlMap, Excel.XmlMap newXmlMap, IEnumerable<Excel.ListColumn> columnasPersonalizadas)
        {
            // The old map has to go before the columns are bound to the new one, since a column
            // maps to only one map at a time.
            if (oldXmlMap != null)
            {
                table.Workbook().RemoveXmlMap(oldXmlMap);
            }

            //Recorremos las columnas
            int queryColumnIndex = 0;
            // This assumes that non-custom columns now follow the query's column order exactly, as
            // left by ActualizarEstructura. queryColumnIndex moves forward only for mapped
            // columns.
            foreach (Excel.ListColumn currentListColumn in table.ListColumns)
            {
                QueryColumn currentQueryColumn = null;

                // An exception, including indexing past the end of the query columns, skips that
                // column and carries on with the rest.
                try
                {
                    //Obtenemos la información actual de la consulta, tiene que coincidir en el mismo orden
                    currentQueryColumn = consulta.Columns[queryColumnIndex];

                    //Mientras sea una columna personalizada no hay que hacer nada.
                    if (!columnasPersonalizadas.Contains(currentListColumn))
                    {
                        // Old data and the old binding are cleared first so that ImportXml fills
                        // the column only from the new map.
                        currentListColumn.DataBodyRange.Clear();
                        currentListColumn.XPath.Clear();
                        currentListColumn.Range.PrimeraCelda().Value = currentQueryColumn.AliasInterno;
                        // The element path must match the schema produced with
                        // TableSchemaWithoutResultColumn, whose row element is "result".
                        currentListColumn.XPath.SetValue(newXmlMap, string.Format("/Root/{0}/{1}", "result", currentQueryColumn.AliasInterno.ReplaceSpecialCharsOnXmlMap()), null, true);
                        currentListColumn.TrySetFormat(currentQueryColumn);
                        queryColumnIndex++;
                    }
                }
                catch (Exception ex)
                {
                    //Si da excepcion pasa y continua
                }
            }
        }

        #endregion

    }
}
