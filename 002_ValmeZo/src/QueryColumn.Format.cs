namespace ValmeZo
{
    /// <summary>
    /// The name a column's values have in a query's result, and the format it is shown with.
    /// </summary>
    public partial class QueryColumn
    {
        public string AliasInterno => string.IsNullOrEmpty(Alias) ? BusinessItem?.Name : Alias;

        /// <summary>
        /// The column's own format; null keeps its business item's.
        /// </summary>
        public IColumnFormatWeb Format { get; set; }

        public IColumnFormatWeb GetCurrentFormat() => Format ?? BusinessItem?.Format;

        /// <summary>
        /// The .NET format string of the current format: "N2" (or "F2" without thousands
        /// separator), "P0", a currency's digits and symbol, the date's pattern; none for text.
        /// </summary>
        public string StringFormat
        {
            get
            {
                var format = GetCurrentFormat();
                switch (format?.ColumnFormatType)
                {
                    case ColumnFormatType.Number: return (format.ShowThousandsSeparator ? "N" : "F") + format.NumberDecimalDigits;
                    case ColumnFormatType.Percentage: return "P" + format.NumberDecimalDigits;
                    case ColumnFormatType.Currency: return (format.ShowThousandsSeparator ? "#,##0" : "0") + (format.NumberDecimalDigits > 0 ? "." + new string('0', format.NumberDecimalDigits) : "") + " '" + format.CurrencySymbol + "'";
                    case ColumnFormatType.Date: return format.DateFormat;
                    default: return null;
                }
            }
        }
    }
}
