/*
 * Extension methods that read the query configuration a workbook holds for an XML map. Each lookup
 * goes from the map to its parent workbook, then to that workbook's configuration, then to the
 * entry for the map. SelectStm and EsSydadexConsulta pass the stored text through UnZip and check
 * that it is a valid select.
 */
using Microsoft.VisualBasic.CompilerServices;
using ValmeZo;
using Sydadex.Sql;

namespace QuanoRex
{
    using QuanoRex.Model;
    using Excel = Microsoft.Office.Interop.Excel;

    internal static class ExtensionesDeXmlMap
    {
        /// <summary>
        /// Returns null both when no query is stored and when the stored text is not a valid
        /// select.
        /// </summary>
        public static SelectStm SelectStm(this Excel.XmlMap map)
        {
            SelectStm returnValue;
            var strQuer = map.Query();

            if (!string.IsNullOrEmpty(strQuer))
            {
                var selectString = strQuer.UnZip();
                if (selectString.IsValidSelect())
                    returnValue = selectString.ParseSingleSelect();
                else
                    returnValue = null;
                return returnValue;
            }
            returnValue = null;
            return returnValue;
        }
        public static bool EsSydadexConsulta(this Excel.XmlMap map)
        {
            bool returnValue;
            var strQuer = map.Query();
            if (!string.IsNullOrEmpty(strQuer) && strQuer.UnZip().IsValidSelect())
                returnValue = true;
            else
                returnValue = false;
            return returnValue;
        }
        public static string Query(this Excel.XmlMap map)
        {
            // Null when the configuration has no entry for this map.
            return map.ExcelQuery()?.Query;
        }
        public static IReadableFileLocation CatalogLocation(this Excel.XmlMap map)
        {
            return map.ExcelQuery()?.CatalogLocation;
        }
        public static ExcelQuery ExcelQuery(this Excel.XmlMap map)
        {
            return map.WorkBook().ExcelConfiguration().GetQueryOf(map);
        }
        public static QuanoRexConfiguration Configuration(this Excel.XmlMap map)
        {
            return map.WorkBook().ExcelConfiguration();
        }
        public static Excel.Workbook WorkBook(this Excel.XmlMap map)
        {
            return (Excel.Workbook)map.Parent;
        }
        public static void ActualizarBinding(this Excel.XmlMap map, Query c, IReadableFileLocation catLocation)
        {
            // Stores the query and catalog location for this map in the workbook configuration;
            // SetNewQuery saves that configuration afterwards.
            map.Configuration().UpdateQuery(map, c, catLocation);
        }
    }
}
