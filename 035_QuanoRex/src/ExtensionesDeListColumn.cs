using System;
using ValmeZo;
using Sydadex.Sql;
using Language = ValmeZo.Language;

namespace QuanoRex
{
    using Excel = Microsoft.Office.Interop.Excel;

    /// <summary>
    /// Modulo de Extensiones de listcolumn
    /// </summary>
    internal static class ExtensionesDeListColumn
    {

        /// <summary>
        /// Mueve la columna a la posición dada
        /// </summary>
        /// <param name="lc">ListColumn</param>
        /// <param name="posicion">Posicion de 0 a n</param>
        public static void MoverA(this Excel.ListColumn lc, int posicion)
        {
            // The target column is added first at the 1-based position (posicion + 1). Insertion
            // can shift lc, so lc is used only through its live reference.
            Excel.ListColumn newLc = lc.ListObject().ListColumns.Add(posicion + 1);
            Excel.XmlMap map = lc.XPath.Map;
            string value = lc.XPath.Value;
            bool repeating = lc.XPath.Repeating;
            Excel.Filter filter = lc.Filtro();

            // The old binding is cleared before the cut, so the mapping can be reapplied to the
            // new column and is not duplicated.
            lc.XPath.Clear();
            lc.Range.Cut(newLc.Range.PrimeraCelda());

            newLc.XPath.SetValue(map, value, Type.Missing, repeating);
            newLc.ReestablecerFiltro(filter);

            // The emptied original column is removed, so the column count is the same as before
            // the move.
            lc.Delete();
        }

        /// <summary>
        /// Devuelve el filtro de la columna, nulo si tiene error, no tiene filtro, etc...
        /// </summary>
        /// <param name="lc">Lc</param>
        /// <returns>Filtro o nulo</returns>
        public static Excel.Filter Filtro(this Excel.ListColumn lc)
        {
            try
            {
                // Filters is indexed by the 1-based column index. It throws when the table has no
                // AutoFilter.
                return lc.ListObject().AutoFilter.Filters[lc.Index];
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// Devuelve la ListObject
        /// </summary>
        /// <param name="lc">Lc</param>
        /// <returns>ListObject</returns>
        public static Excel.ListObject ListObject(this Excel.ListColumn lc)
        {
            return lc.Range.ListObject;
        }

        /// <summary>
        /// Reestablece el filtro en una columna dada
        /// </summary>
        /// <param name="lc">ListColumn</param>
        /// <param name="f">Filtro anterior</param>
        public static void ReestablecerFiltro(this Excel.ListColumn lc, Excel.Filter f)
        {
            if (f != null)
            {
                try
                {
                    object criteria1;
                    try
                    {
                        criteria1 = f.Criteria1;
                        // A single criterion read as "=value" is passed back as a one-element
                        // value array without the "=", to suit the xlFilterValues operator.
                        if (criteria1 is string && criteria1.ToString().StartsWith("="))
                        {
                            criteria1 = new string[] { criteria1.ToString().Substring(1) };
                        }
                    }
                    catch (Exception ex)
                    {
                        criteria1 = null;
                    }

                    object criteria2;
                    try
                    {
                        criteria2 = f.Criteria2;
                    }
                    catch (Exception ex)
                    {
                        criteria2 = null;
                    }

                    Excel.XlAutoFilterOperator op;
                    try
                    {
                        op = f.Operator;
                        // An operator of 0 means none was reported; xlFilterValues is assumed so
                        // that value lists reapply.
                        if (op == 0)
                        {
                            op = Excel.XlAutoFilterOperator.xlFilterValues;
                        }
                    }
                    catch (Exception ex)
                    {
                        // Without an operator the filter cannot be rebuilt, so nothing is
                        // reapplied and no warning is shown.
                        return;
                    }

                    lc.Range.AutoFilter(lc.Index, criteria1, op, criteria2, true);
                }
                catch (Exception ex)
                {
                    //No ha sido posible reestablecer el filtro que había en la columna
                    UserInteraction.BoxWarning(string.Format(Language.Literals.CouldNotReestablishTheFilterThatThereWasInTheCoulumnParameter, lc.Name));
                }
            }
        }

        /// <summary>
        /// Intenta setear el formato a la columna en cuestion en base a la query, se supone que el orden de las columnas es el mismo, siempre
        /// </summary>
        /// <param name="lc">ListColumn</param>
        /// <param name="col">Columna</param>
        public static void TrySetFormat(this Excel.ListColumn lc, QueryColumn col)
        {
            try
            {
                // The first non-null entry wins, so the column falls back to "General" when the
                // query column has no format or the format does not convert.
                lc.Range.EntireColumn.NumberFormat = new string[]
                {
                    col.GetCurrentFormat()?.ToExcelFormat(),
                    "General",
                }.FirstNotNull<string>();
            }
            catch (Exception ex)
            {
                ex.ExcepcionSilenciosa();
                lc.Range.EntireColumn.NumberFormat = "General";
            }
        }

    }
}
