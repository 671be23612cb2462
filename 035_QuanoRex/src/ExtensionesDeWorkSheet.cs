/*
 * Puts a query's result onto an Excel worksheet as a list object bound to an XML map. SetNewQuery
 * picks the target cell, and ImportNewDataTable runs the query through the catalog and imports the
 * rows. The link between the map and the query and catalog location is then recorded in the
 * workbook configuration, which SetNewQuery saves as its last step.
 */
using System;
using System.Data;
using System.Linq;
using System.Reflection;
using Microsoft.Office.Interop.Excel;
using Microsoft.VisualBasic.CompilerServices;
using ValmeZo;
using ValmeZo.Language;
using Sydadex.Sql;


namespace QuanoRex
{
    public static class ExtensionesDeWorkSheet
    {
        public static void SetNewQuery(this Worksheet sheet, Query query, CatalogWithLocation cl)
        {
            // The default target is A1. A range selection replaces it, and a multi-cell selection
            // is reduced with PrimeraCelda so the table starts at a single cell.
            var firstCell = sheet.Range["A1", Missing.Value];

            if (ThisAddIn.Excel.Selection is Range)
            {

                firstCell = (Range)ThisAddIn.Excel.Selection;

                if (firstCell.Count > 1)
                {
                    firstCell = firstCell.PrimeraCelda();
                }
            }

            ImportNewDataTable(sheet, firstCell, query, cl);
            ExtensionesDeWorkBook.SaveConfiguration(sheet.Workbook());
        }
        public static void ImportNewDataTable(Worksheet sheet, Range range, Query c, CatalogWithLocation cl)
        {
            var wb = sheet.Workbook();
            var dt = cl.ExecuteSelect(c.SydadexSqlSinGuids());
            sheet.ImportDataTable(wb, dt, range, c);

            // The query is stored against a map only when the range now lies in a list object, so
            // later lookups through that map can find the query and its catalog location.
            if (range.ListObject != null)
            {
                range.ListObject.XmlMap.ActualizarBinding(c, cl.Location);
            }
        }

        public static Workbook Workbook(this Worksheet sheet)
        {
            // Scans every open workbook for one whose sheets contain this sheet, and yields null
            // if none does.
            return sheet.Application.Workbooks.Cast<object>().Select(wb => (Workbook)wb).Where(wb => wb.Sheets.Contains(sheet)).FirstOrDefault();
        }
        public static ExecutionResult ImportDataTable(this Worksheet sheet, Workbook wb, System.Data.DataTable dt, Range range, Query query)
        {
            ExtensionesDeDataTable.MakeExcelSerializable(dt);
            ExecutionResult returnValue;
            // The table is serialized twice: once without schema, as the data to import, and once
            // with schema, to define the map's structure.
            var xmlData = dt.ToXmlString(SchemaMode.IgnoreSchema);
            var xmlMap = dt.ToXmlString(SchemaMode.WriteSchema);
            var map = wb.XmlMaps.Add(xmlMap);
            // The range is passed as both source and destination, and Excel guesses whether it has
            // a header row.
            var listObj = sheet.ListObjects.AddEx(XlListObjectSourceType.xlSrcRange, range, Missing.Value, XlYesNoGuess.xlGuess, range);
            var errors = new System.Text.StringBuilder();
            var result = listObj.GenerateMapedColumns(map, dt, query);

            if (result.ResultType == ExecutionResultType.Error)
            {
                errors.AppendLine(result.Message);
            }

            try
            {
                // Passing false asks Excel to append rather than overwrite mapped data. A failure
                // here is not rethrown; it is only added to the error text.
                map.ImportXml(xmlData, false);
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                errors.AppendLine("\t" + Literals.FailedToImportData);
                ProjectData.ClearProjectError();
            }

            // The mapping result and any import failure decide between success and warning; the
            // collected error text appears only in the warning.
            if (result.ResultType == ExecutionResultType.Success && errors.Length == 0)
                returnValue = new ExecutionResult(string.Format(Literals.SheetParameterBetweenQuotesCreatedCorrectly, sheet.Name), ExecutionResultType.Success);
            else
                returnValue = new ExecutionResult(string.Format(Literals.SheetParameterBetweenQuotesCreatedWithTheFollowingErrorsColonParameter, sheet.Name, errors.ToString()), ExecutionResultType.Warning);
            return returnValue;
        }
    }
}
