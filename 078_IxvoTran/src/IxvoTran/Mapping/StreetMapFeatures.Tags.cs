namespace IxvoTran.Mapping
{
	// The tag keys and values of OpenStreetMap documents that street maps style, as the
	// OpenStreetMap XML format spells them; callers (the diagram's MapContent) key the pen and
	// brush tables with them through MapFeature(key, value).
	public static partial class StreetMapFeatures
	{
		/// <summary>The "aeroway" tag key.</summary>
		public const string AEROWAY = "aeroway";
		/// <summary>The "amenity" tag key.</summary>
		public const string AMENITY = "amenity";
		/// <summary>The "barrier" tag key.</summary>
		public const string BARRIER = "barrier";
		/// <summary>The "boundary" tag key.</summary>
		public const string BOUNDARY = "boundary";
		/// <summary>The "building" tag key.</summary>
		public const string BUILDING = "building";
		/// <summary>The "residential" value of the "building" key.</summary>
		public const string BUILDING_RESIDENTIAL = "residential";
		/// <summary>The "yes" value of the "building" key.</summary>
		public const string BUILDING_YES = "yes";
		/// <summary>The "coastline" tag key.</summary>
		public const string COASTLINE = "coastline";
		/// <summary>The "highway" tag key.</summary>
		public const string HIGHWAY = "highway";
		/// <summary>The "bridleway" value of the "highway" key.</summary>
		public const string HIGHWAY_BRIDLEWAY = "bridleway";
		/// <summary>The "bus_stop" value of the "highway" key.</summary>
		public const string HIGHWAY_BUS_STOP = "bus_stop";
		/// <summary>The "construction" value of the "highway" key.</summary>
		public const string HIGHWAY_CONSTRUCTION = "construction";
		/// <summary>The "cycleway" value of the "highway" key.</summary>
		public const string HIGHWAY_CYCLEWAY = "cycleway";
		/// <summary>The "disused" value of the "highway" key.</summary>
		public const string HIGHWAY_DISUSED = "disused";
		/// <summary>The "footway" value of the "highway" key.</summary>
		public const string HIGHWAY_FOOTWAY = "footway";
		/// <summary>The "living_street" value of the "highway" key.</summary>
		public const string HIGHWAY_LIVING_STREET = "living_street";
		/// <summary>The "motorway" value of the "highway" key.</summary>
		public const string HIGHWAY_MOTORWAY = "motorway";
		/// <summary>The "motorway_link" value of the "highway" key.</summary>
		public const string HIGHWAY_MOTORWAY_LINK = "motorway_link";
		/// <summary>The "path" value of the "highway" key.</summary>
		public const string HIGHWAY_PATH = "path";
		/// <summary>The "pedestrian" value of the "highway" key.</summary>
		public const string HIGHWAY_PEDESTRIAN = "pedestrian";
		/// <summary>The "primary" value of the "highway" key.</summary>
		public const string HIGHWAY_PRIMARY = "primary";
		/// <summary>The "primary_link" value of the "highway" key.</summary>
		public const string HIGHWAY_PRIMARY_LINK = "primary_link";
		/// <summary>The "residential" value of the "highway" key.</summary>
		public const string HIGHWAY_RESIDENTIAL = "residential";
		/// <summary>The "road" value of the "highway" key.</summary>
		public const string HIGHWAY_ROAD = "road";
		/// <summary>The "secondary" value of the "highway" key.</summary>
		public const string HIGHWAY_SECONDARY = "secondary";
		/// <summary>The "secondary_link" value of the "highway" key.</summary>
		public const string HIGHWAY_SECONDARY_LINK = "secondary_link";
		/// <summary>The "service" value of the "highway" key.</summary>
		public const string HIGHWAY_SERVICE = "service";
		/// <summary>The "steps" value of the "highway" key.</summary>
		public const string HIGHWAY_STEPS = "steps";
		/// <summary>The "tertiary" value of the "highway" key.</summary>
		public const string HIGHWAY_TERTIARY = "tertiary";
		/// <summary>The "tertiary_link" value of the "highway" key.</summary>
		public const string HIGHWAY_TERTIARY_LINK = "tertiary_link";
		/// <summary>The "track" value of the "highway" key.</summary>
		public const string HIGHWAY_TRACK = "track";
		/// <summary>The "trunk" value of the "highway" key.</summary>
		public const string HIGHWAY_TRUNK = "trunk";
		/// <summary>The "trunk_link" value of the "highway" key.</summary>
		public const string HIGHWAY_TRUNK_LINK = "trunk_link";
		/// <summary>The "unclassified" value of the "highway" key.</summary>
		public const string HIGHWAY_UNCLASSIFIED = "unclassified";
		/// <summary>The "landuse" tag key.</summary>
		public const string LANDUSE = "landuse";
		/// <summary>The "bridge" value of the "landuse" key.</summary>
		public const string LANDUSE_BRIDGE = "bridge";
		/// <summary>The "forest" value of the "landuse" key.</summary>
		public const string LANDUSE_FOREST = "forest";
		/// <summary>The "graveyard" value of the "landuse" key.</summary>
		public const string LANDUSE_GRAVEYARD = "graveyard";
		/// <summary>The "leisure" tag key.</summary>
		public const string LEISURE = "leisure";
		/// <summary>The "man_made" tag key.</summary>
		public const string MAN_MADE = "man_made";
		/// <summary>The "bridge" value of the "man_made" key.</summary>
		public const string MAN_MADE_BRIDGE = "bridge";
		/// <summary>The "tunnel" value of the "man_made" key.</summary>
		public const string MAN_MADE_TUNNEL = "tunnel";
		/// <summary>The "natural" tag key.</summary>
		public const string NATURAL = "natural";
		/// <summary>The "bay" value of the "natural" key.</summary>
		public const string NATURAL_BAY = "bay";
		/// <summary>The "coastline" value of the "natural" key.</summary>
		public const string NATURAL_COASTLINE = "coastline";
		/// <summary>The "field" value of the "natural" key.</summary>
		public const string NATURAL_FIELD = "field";
		/// <summary>The "grassland" value of the "natural" key.</summary>
		public const string NATURAL_GRASSLAND = "grassland";
		/// <summary>The "land" value of the "natural" key.</summary>
		public const string NATURAL_LAND = "land";
		/// <summary>The "sand" value of the "natural" key.</summary>
		public const string NATURAL_SAND = "sand";
		/// <summary>The "water" value of the "natural" key.</summary>
		public const string NATURAL_WATER = "water";
		/// <summary>The "wetland" value of the "natural" key.</summary>
		public const string NATURAL_WETLAND = "wetland";
		/// <summary>The "wood" value of the "natural" key.</summary>
		public const string NATURAL_WOOD = "wood";
		/// <summary>The "place" tag key.</summary>
		public const string PLACE = "place";
		/// <summary>The "power" tag key.</summary>
		public const string POWER = "power";
		/// <summary>The "line" value of the "power" key.</summary>
		public const string POWER_LINE = "line";
		/// <summary>The "railway" tag key.</summary>
		public const string RAILWAY = "railway";
		/// <summary>The "abandoned" value of the "railway" key.</summary>
		public const string RAILWAY_ABANDONED = "abandoned";
		/// <summary>The "construction" value of the "railway" key.</summary>
		public const string RAILWAY_CONSTRUCTION = "construction";
		/// <summary>The "disused" value of the "railway" key.</summary>
		public const string RAILWAY_DISUSED = "disused";
		/// <summary>The "funicular" value of the "railway" key.</summary>
		public const string RAILWAY_FUNICULAR = "funicular";
		/// <summary>The "light_rail" value of the "railway" key.</summary>
		public const string RAILWAY_LIGHT_RAIL = "light_rail";
		/// <summary>The "monorail" value of the "railway" key.</summary>
		public const string RAILWAY_MONORAIL = "monorail";
		/// <summary>The "narrow_gauge" value of the "railway" key.</summary>
		public const string RAILWAY_NARROW_GAUGE = "narrow_gauge";
		/// <summary>The "platform" value of the "railway" key.</summary>
		public const string RAILWAY_PLATFORM = "platform";
		/// <summary>The "preserved" value of the "railway" key.</summary>
		public const string RAILWAY_PRESERVED = "preserved";
		/// <summary>The "rail" value of the "railway" key.</summary>
		public const string RAILWAY_RAIL = "rail";
		/// <summary>The "subway" value of the "railway" key.</summary>
		public const string RAILWAY_SUBWAY = "subway";
		/// <summary>The "tram" value of the "railway" key.</summary>
		public const string RAILWAY_TRAM = "tram";
		/// <summary>The "yard" value of the "railway" key.</summary>
		public const string RAILWAY_YARD = "yard";
		/// <summary>The "riverbank" tag key.</summary>
		public const string RIVERBANK = "riverbank";
		/// <summary>The "route" tag key.</summary>
		public const string ROUTE = "route";
		/// <summary>The "ferry" value of the "route" key.</summary>
		public const string ROUTE_FERRY = "ferry";
		/// <summary>The "waterway" tag key.</summary>
		public const string WATERWAY = "waterway";
		/// <summary>The "canal" value of the "waterway" key.</summary>
		public const string WATERWAY_CANAL = "canal";
		/// <summary>The "drain" value of the "waterway" key.</summary>
		public const string WATERWAY_DRAIN = "drain";
		/// <summary>The "stream" value of the "waterway" key.</summary>
		public const string WATERWAY_STREAM = "stream";
	}
}
