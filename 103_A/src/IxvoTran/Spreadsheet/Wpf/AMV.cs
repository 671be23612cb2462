using System.Globalization;

namespace IxvoTran.Spreadsheet.Wpf
{
	/// <summary>
	/// The decoder of the hidden strings that some classes read by number (<c>AMV.K(n)</c>). Its
	/// table is not part of the sources, so it decodes nothing: it hands back the number as text.
	/// </summary>
	internal static class AMV
	{
		internal static string K(int id)
		{
			return id.ToString(CultureInfo.InvariantCulture);
		}
	}
}
