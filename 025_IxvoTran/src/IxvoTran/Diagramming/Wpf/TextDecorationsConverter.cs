/*
 * Maps the four standard WPF text decoration collections to their names and back.
 */
using System.Windows;

namespace IxvoTran.Diagramming.Wpf
{
	internal class TextDecorationsConverter
	{
		public static string ConvertToString(TextDecorationCollection textDecorationCollection)
		{
			// The comparison is by reference to the shared TextDecorations instances, so null, a
			// combination, or an equal but separately built collection maps to "None".
			if (textDecorationCollection == TextDecorations.Underline)
				return "Underline";
			else if (textDecorationCollection == TextDecorations.Baseline)
				return "Baseline";
			else if (textDecorationCollection == TextDecorations.Strikethrough)
				return "Strikethrough";
			else if (textDecorationCollection == TextDecorations.OverLine)
				return "OverLine";
			else
				return "None";
		}
		
		/// <summary>
		/// Matching is case-sensitive. "None", any unknown name and null all give null.
		/// </summary>
		public static TextDecorationCollection ConvertFromString(string stringVal)
		{
			if (stringVal == "Underline")
				return TextDecorations.Underline;
			else if (stringVal == "Baseline")
				return TextDecorations.Baseline;
			else if (stringVal == "Strikethrough")
				return TextDecorations.Strikethrough;
			else if (stringVal == "OverLine")
				return TextDecorations.OverLine;
			else 
				return null;
		}
	}
}
