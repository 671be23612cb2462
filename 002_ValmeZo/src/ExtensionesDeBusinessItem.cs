using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using Sydadex.Sql;
using Sydadex.Sql.Lambda;

namespace ValmeZo
{
    /// <summary>
    /// What a business item is (folder, filter, dimension), the type and text of its values, and
    /// its list of values: the distinct values its definition takes in its catalog's database,
    /// read once and kept until forgotten.
    /// </summary>
    public static class ExtensionesDeBusinessItem
    {
        static readonly ConditionalWeakTable<IBusinessItem, List<object>> Listas = new ConditionalWeakTable<IBusinessItem, List<object>>();

        static readonly string[] Comparaciones = { "=", "<>", "!=", "<", ">", "<=", ">=", "AND", "OR", "LIKE", "IN", "IS", "NOT", "BETWEEN" };

        /// <summary>
        /// A folder groups items and has no definition of its own.
        /// </summary>
        public static bool EsCarpeta(this IBusinessItem item) => item.Definition == null && item.Items != null;

        /// <summary>
        /// A filter's definition is a condition (a comparison or a logical operation).
        /// </summary>
        public static bool EsFiltro(this IBusinessItem item) => EsCondicion(item.Definition);

        static bool EsCondicion(IExpression e) =>
            e is ParenthesisExpression p ? EsCondicion(p.Inner) : e is BinaryExpression b && Comparaciones.Contains(b.Operator.ToUpperInvariant());

        /// <summary>
        /// Whether the item takes a list of values: a plain dimension (no folder, filter or aggregate).
        /// </summary>
        public static bool HasListOfValues(this ICommonBusinessItem item) =>
            item.Definition != null && !item.EsFiltro() && !item.Definition.IsAggregate();

        /// <summary>
        /// The distinct values of the item in its catalog's database, in order.
        /// </summary>
        public static List<object> ListOfValues(this ICommonBusinessItem item)
        {
            if (Listas.TryGetValue(item, out var lista)) return lista;
            var catalog = (ICommonCatalog)item.Catalog;
            var select = new SelectStm { Joins = catalog.Joins ?? new List<IJoin>() };
            select.Columns.Add(new SydadexColumn(item.Definition, "Value"));
            var sql = "SELECT DISTINCT " + select.ToString().Substring("SELECT ".Length) + " ORDER BY 1";
            lista = catalog.EngineContext().ExecuteQuery(sql).Select(r => r.Values.FirstOrDefault()).ToList();
            Listas.Remove(item);
            Listas.Add(item, lista);
            return lista;
        }

        /// <summary>
        /// The list of values; null when the item has none or it can't be read.
        /// </summary>
        public static List<object> TryListOfValues(this ICommonBusinessItem item)
        {
            if (item == null || !item.HasListOfValues() || item.Catalog == null) return null;
            try { return item.ListOfValues(); }
            catch (Exception ex) when (!(ex is OutOfMemoryException)) { return null; }
        }

        public static void ForgetListOfValues(this ICommonBusinessItem item) => Listas.Remove(item);

        /// <summary>
        /// The type of the item's values, by its format.
        /// </summary>
        public static Type GetDataType(this ICommonBusinessItem item)
        {
            switch (item.Format?.ColumnFormatType)
            {
                case ColumnFormatType.Number:
                case ColumnFormatType.Currency:
                case ColumnFormatType.Percentage:
                    return item.Format.NumberDecimalDigits == 0 && item.Format.ColumnFormatType == ColumnFormatType.Number ? typeof(long) : typeof(decimal);
                case ColumnFormatType.Date:
                    return typeof(DateTime);
                default:
                    return typeof(string);
            }
        }

        /// <summary>
        /// Whether every parameter the formula reads (@Name) is one of the catalog's or the
        /// dashboard's; the user is told of those that are none.
        /// </summary>
        public static bool CheckExpressionParameters(this IExpression expression, Dashboard dashboard, ICommonCatalog catalog)
        {
            var known = (catalog?.Parameters).EmptyIfNull().Concat((dashboard?.Parameters).EmptyIfNull()).Select(p => p.Name).ToList();
            var unknown = expression.ParameterNames().Where(n => !known.Any(n.EsIgualA)).ToList();
            if (unknown.Count > 0) UserInteraction.BoxError(string.Format(Language.Literals.UnknownParametersParameter, string.Join(", ", unknown.Select(n => "@" + n))));
            return unknown.Count == 0;
        }

        /// <summary>
        /// The item's name as a formula reads it (bracketed when it is no plain identifier).
        /// </summary>
        public static string UsableName(this ICommonBusinessItem item) => item.Name.EncorchetaSiToca();

        /// <summary>
        /// A value as the item's format shows it.
        /// </summary>
        public static string FormatValue(this ICommonBusinessItem item, object value)
        {
            var f = item.Format;
            if (value == null || value is DBNull) return string.Empty;
            if (f == null) return Convert.ToString(value, CultureInfo.CurrentCulture);
            switch (f.ColumnFormatType)
            {
                case ColumnFormatType.Date when value is DateTime d:
                    return f.DateFormat.IsNullOrEmpty() ? d.ToShortDateString() : d.ToString(f.DateFormat, CultureInfo.CurrentCulture);
                case ColumnFormatType.Number when value is IConvertible:
                    return Convert.ToDecimal(value).ToString((f.ShowThousandsSeparator ? "N" : "F") + f.NumberDecimalDigits, CultureInfo.CurrentCulture);
                case ColumnFormatType.Currency when value is IConvertible:
                    return Convert.ToDecimal(value).ToString((f.ShowThousandsSeparator ? "N" : "F") + f.NumberDecimalDigits, CultureInfo.CurrentCulture) + " " + f.CurrencySymbol;
                case ColumnFormatType.Percentage when value is IConvertible:
                    return (Convert.ToDecimal(value) * 100).ToString("F" + f.NumberDecimalDigits, CultureInfo.CurrentCulture) + " %";
                default:
                    return Convert.ToString(value, CultureInfo.CurrentCulture);
            }
        }
    }
}
