using System.Linq;
using ValmeZo;

namespace QuanoRex
{
    using Excel = Microsoft.Office.Interop.Excel;

    /// <summary>
    /// Cells of a range, and its number format read as a column format (and back).
    /// </summary>
    internal static class ExtensionesDeRange
    {
        /// <summary>
        /// The cell at a row and column counted from 1 within the range.
        /// </summary>
        public static Excel.Range Cell(this Excel.Range range, int row, int column)
        {
            return range.Cells[row, column];
        }

        public static object ValueAt(this Excel.Range range, int row, int column)
        {
            return range.Cell(row, column).Value;
        }

        public static Excel.Range PrimeraCelda(this Excel.Range range)
        {
            return range.Cell(1, 1);
        }

        public static string FullAddressWithoutWorkbookName(this Excel.Range range)
        {
            return "'" + range.Worksheet.Name + "'!" + range.Address;
        }

        public static bool HasTextFormat(this Excel.Range range)
        {
            return range.NumberFormat as string == "@";
        }

        public static bool HasNumericFormat(this Excel.Range range)
        {
            var type = range.GetSydadexFormat()?.ColumnFormatType;
            return type == ColumnFormatType.Number || type == ColumnFormatType.Currency || type == ColumnFormatType.Percentage;
        }

        /// <summary>
        /// The column format an Excel number format stands for; null for "General" or mixed formats.
        /// </summary>
        public static IColumnFormatWeb GetSydadexFormat(this Excel.Range range)
        {
            var format = range.NumberFormat as string;
            if (string.IsNullOrEmpty(format) || format == "General")
                return null;
            if (format == "@")
                return new ColumnFormatWeb { ColumnFormatType = ColumnFormatType.Text };
            if (!format.Contains("0") && !format.Contains("#"))
                return new ColumnFormatWeb { ColumnFormatType = ColumnFormatType.Date, DateFormat = format };
            int point = format.IndexOf('.');
            var result = new ColumnFormatWeb
            {
                ColumnFormatType = format.EndsWith("%") ? ColumnFormatType.Percentage : format.Contains("\"") ? ColumnFormatType.Currency : ColumnFormatType.Number,
                ShowThousandsSeparator = format.Contains(","),
                NumberDecimalDigits = point < 0 ? 0 : format.Skip(point + 1).TakeWhile(c => c == '0').Count(),
            };
            if (result.ColumnFormatType == ColumnFormatType.Currency)
                result.CurrencySymbol = format.Split('"')[1];
            return result;
        }

        /// <summary>
        /// The Excel number format of a column format; null where Excel's "General" fits.
        /// </summary>
        public static string ToExcelFormat(this IColumnFormatWeb format)
        {
            string number = (format.ShowThousandsSeparator ? "#,##0" : "0") + (format.NumberDecimalDigits > 0 ? "." + new string('0', format.NumberDecimalDigits) : "");
            switch (format.ColumnFormatType)
            {
                case ColumnFormatType.Text: return "@";
                case ColumnFormatType.Number: return number;
                case ColumnFormatType.Currency: return number + " \"" + format.CurrencySymbol + "\"";
                case ColumnFormatType.Percentage: return number + "%";
                case ColumnFormatType.Date: return format.DateFormat;
                default: return null;
            }
        }
    }
}
