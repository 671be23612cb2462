/*
 * Converts the four standard WPF text decoration collections to and from their names as strings.
 * Any other collection becomes "None", and any unknown string becomes null.
 */
using Windows = System.Windows;
using Media = System.Windows.Media;


class TextDecorationConverter
{
    public static string ToCode(Windows.TextDecorationCollection value)
    {
        if (value == Windows.TextDecorations.Underline)
            return "Underline";
        else if (value == Windows.TextDecorations.Baseline)
            return "Baseline";
        else if (value == Windows.TextDecorations.Strikethrough)
            return "Strikethrough";
        else if (value == Windows.TextDecorations.OverLine)
            return "OverLine";
        else
            return "None";
    }

    public static Windows.TextDecorationCollection FromCode(string value)
    {
        // "None" maps back to null, and ToCode(null) returns "None", so a missing decoration
        // survives a round trip.
        if (value == "Underline")
            return Windows.TextDecorations.Underline;
        else if (value == "Baseline")
            return Windows.TextDecorations.Baseline;
        else if (value == "Strikethrough")
            return Windows.TextDecorations.Strikethrough;
        else if (value == "OverLine")
            return Windows.TextDecorations.OverLine;
        else
            return null;
    }
}
