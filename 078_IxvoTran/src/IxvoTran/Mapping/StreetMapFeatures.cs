using System.Collections.Generic;

namespace IxvoTran.Mapping
{
	/// <summary>
	/// The pens and brushes of street map features, shared by all street map layers; the values
	/// are platform pen and brush objects.
	/// </summary>
	public static partial class StreetMapFeatures
	{
		public static Dictionary<MapFeature, object> StreetMapPens;

		public static Dictionary<MapFeature, object> StreetMapBrushes;

		/// <summary>
		/// True for a missing feature or one without a key.
		/// </summary>
		public static bool KeyIsNull(MapFeature feature)
		{
			return feature == null || feature.Key == null;
		}
	}
}
