namespace IxvoTran.Spreadsheet.Wpf
{
	/// <summary>
	/// The messages that only the WPF lexer, expression nodes and cell storage read by name; the
	/// others stand in 037's Strings.cs, built here as its WPF twin.
	/// </summary>
	internal static partial class Strings
	{
		internal const string UnrecognizedLexemeFormat = "Unexpected '{0}' at position {1} of ({2}).";
		internal const string TransformerShouldNotReturnTheSameTokenObject = "Can't return token being transformed.";
		internal const string MathematicalOverflow = "The number is too big.";
		internal const string InvalidFormula = "Invalid formula.";
	}
}
