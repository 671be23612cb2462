namespace ValmeZo
{
    /// <summary>
    /// A column's format as kept with a query column.
    /// </summary>
    public class ColumnFormatWeb : IColumnFormatWeb
    {
        public ColumnFormatType ColumnFormatType { get; set; }
        public int NumberDecimalDigits { get; set; }
        public bool ShowThousandsSeparator { get; set; }
        public string DateFormat { get; set; }
        public string CurrencySymbol { get; set; }
    }
}
