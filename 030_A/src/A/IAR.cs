namespace A {
	using System;
	using System.Globalization;
	
	/// <summary>
	/// Hidden string table looked up by number (GAR, ZAR). The table is not part of the sources
	/// and is not made: a lookup decodes nothing and hands back the number as text.
	/// </summary>
	internal static class IAR {
		
		internal static String O(int id) {
			return id.ToString(CultureInfo.InvariantCulture);
		}
	}
}
