/*
 * Holds a static map from property names to integer indexes, null until assigned.
 */
using System.Collections.Generic;
namespace ReportLayout2
{
	internal class PropertyIndexes
	{
		internal static Dictionary<string, int> indexByName;
	}
}
