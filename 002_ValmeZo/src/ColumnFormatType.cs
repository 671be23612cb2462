/*
 * Six format kinds; Text is 0, so an unset value is Text.
 */
namespace ValmeZo
{
    public enum ColumnFormatType
    {
        Text,

        Hyperlink,

        Number,

        Date,

        Currency,

        Percentage
    }
}
