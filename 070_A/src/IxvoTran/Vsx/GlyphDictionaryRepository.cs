/*
 * Three static string-to-int maps shared across the program; they stay null until some code
 * assigns them.
 */
using System.Collections.Generic;

namespace IxvoTran.Vsx {
	internal class GlyphDictionaryRepository {
		internal static Dictionary<string, int> classSpaceDictionary;
		internal static Dictionary<string, int> outputFilterDictionary;
		internal static Dictionary<string, int> geometryDictionary;
	} // GlyphDictionaryRepository
}
