using System.Linq;

namespace ValmeZo
{
    /// <summary>
    /// Define the format types from a result sql command.
    /// </summary>
    public enum BasicFormatTypes
    {
        /// <summary>
        /// Shows the data with the default page format representation.
        /// </summary>
        Default,
        /// <summary>
        /// Shows the data without special format, just text.
        /// </summary>
        TextWithoutFormat,
        /// <summary>
        /// Shows the data as a hyperlink.
        /// </summary>
        Hyperlink
    }
}
