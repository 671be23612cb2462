using Sydadex.Sql;
using ValmeZo;
using ValmeZo.Ext;
using Microsoft.AspNetCore.Http;
namespace ValmeZo
{   
    /// <summary>
    /// Represents the format that a column shows in a web page.
    /// </summary>
    [SDL("COLUMN FORMAT", SerializationModes.SimpleValue)]
    public interface IColumnFormatWeb
    {
        /// <summary>
        /// The column format
        /// </summary>
        ColumnFormatType ColumnFormatType { get; set; }

        /// <summary>
        /// The number of decimal characters
        /// </summary>
        int NumberDecimalDigits { get; set; }

        /// <summary>
        /// Show thousands separator
        /// </summary>
        bool ShowThousandsSeparator { get; set; }

        /// <summary>
        /// The format date used in a date column format type.
        /// </summary>
        string DateFormat { get; set; }

        /// <summary>
        /// Symbol for the Currency format type, shown alongside NumberDecimalDigits.
        /// </summary>
        string CurrencySymbol { get; set; }
    }

    /// <summary>
    /// Encapsulates the name and order that a column must have when executes a query.
    /// </summary>
    [SDL("COLUMN ORDER", SerializationModes.SimpleValue)]
    public interface IColumnOrder
    {
        /// <summary>
        /// The column name.
        /// </summary>
        string ColumnName { get;set; }
        /// <summary>
        /// The order kind.
        /// </summary>
        OrderMode OrderMode { get; set; }
    }
}
