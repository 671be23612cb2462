using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace IxvoTran.Mapping
{
	/// <summary>
	/// The shapes of one map with their bounds and attribute table, loaded from an ESRI shapefile
	/// (.shp with its .dbf) or from a street map document.
	/// </summary>
	public class Map : INotifyPropertyChanged
	{
		public Map()
		{
			Shapes = new ObservableCollection<Shape>();
			bounds = new Rect(-180, -90, 180, 90);
		}

		/// <summary>
		/// Creates a map from a shapefile, or from a street map document when the name ends in
		/// .xml.
		/// </summary>
		public static Map FromFile(string fileName)
		{
			Map map = new Map();
			if (string.Equals(Path.GetExtension(fileName), ".xml", StringComparison.OrdinalIgnoreCase))
				map.LoadFromXml(fileName);
			else
				map.LoadFromFile(fileName, false, null);
			return map;
		}

		/// <summary>
		/// Creates a map from a shapefile and, when asked, its attribute table; labelField names
		/// the column that gives each shape its label.
		/// </summary>
		public static Map FromFile(string fileName, bool loadDatabase, string labelField)
		{
			Map map = new Map();
			map.LoadFromFile(fileName, loadDatabase, labelField);
			return map;
		}

		/// <summary>
		/// Creates a map from a street map document (OpenStreetMap XML).
		/// </summary>
		public static Map FromXml(string fileName)
		{
			Map map = new Map();
			map.LoadFromXml(fileName);
			return map;
		}

		/// <summary>
		/// Gets a copy of the map's bounding box; the same as <see cref="Bounds"/>, under the name
		/// the diagram's map node uses.
		/// </summary>
		public Rect BoundingBox
		{
			get { return Bounds; }
		}

		/// <summary>
		/// Gets the shapes in file order.
		/// </summary>
		public ObservableCollection<Shape> Shapes { get; private set; }

		/// <summary>
		/// Gets the shapes in drawing order: by ZIndex, and in file order within one ZIndex.
		/// </summary>
		public List<Shape> ShapeList
		{
			get { return Shapes.OrderBy(s => s.ZIndex).ToList(); }
		}

		/// <summary>
		/// Gets a copy of the map's bounding box.
		/// </summary>
		public Rect Bounds
		{
			get { return bounds.Clone(); }
		}

		/// <summary>
		/// Gets or sets the attribute table; its rows pair with the shapes by index.
		/// </summary>
		public Database Database { get; set; }

		/// <summary>
		/// Loads the shapes of a shapefile (.shp) and, when asked, its attribute table from the .dbf
		/// beside it; labelField names the column that gives each shape its label. Relative paths
		/// are relative to the application's base directory.
		/// </summary>
		public void LoadFromFile(string fileName, bool loadDatabase, string labelField)
		{
			fileName = ResolvePath(fileName);
			OnBeginLoad();

			using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
				ReadShapes(stream);

			Database = loadDatabase ? new Database(Path.ChangeExtension(fileName, ".dbf")) : null;
			if (Database != null)
			{
				int count = Math.Min(Shapes.Count, Database.Rows.Count);
				for (int i = 0; i < count; i++)
				{
					Shapes[i].DatabaseRow = Database.Rows[i];
					if (!string.IsNullOrEmpty(labelField))
						Shapes[i].Label = new Label(Database.Rows[i][labelField]);
				}
			}

			OnPropertyChanged("Shapes");
			OnEndLoad();
		}

		/// <summary>
		/// Loads the shapes of a shapefile (.shp) from a stream.
		/// </summary>
		public void LoadFromStream(Stream stream)
		{
			OnBeginLoad();
			ReadShapes(stream);
			Database = null;
			OnPropertyChanged("Shapes");
			OnEndLoad();
		}

		/// <summary>
		/// Loads a street map document: an OpenStreetMap XML file whose ways and named nodes become
		/// areas, lines and points. A closed way with a tag that has a brush in
		/// StreetMapFeatures becomes an area, another way with a tag that has a pen a line, and a
		/// named node with such a tag a point; the "name" tag gives the label.
		/// </summary>
		public void LoadFromXml(string fileName)
		{
			fileName = ResolvePath(fileName);
			OnBeginLoad();

			XElement root = XDocument.Load(fileName).Root;
			Dictionary<string, Point> nodes = new Dictionary<string, Point>();
			foreach (XElement node in root.Elements("node"))
				nodes[(string)node.Attribute("id")] = new Point(ParseDouble(node.Attribute("lon")), ParseDouble(node.Attribute("lat")));

			Shapes.Clear();
			Database = null;
			int id = 0;
			foreach (XElement way in root.Elements("way"))
			{
				List<string> refs = way.Elements("nd").Select(nd => (string)nd.Attribute("ref")).Where(nodes.ContainsKey).ToList();
				if (refs.Count < 2)
					continue;

				List<MapFeature> tags = GetTags(way);
				StreetShape street = new StreetShape();
				street.Points = refs.Select(r => nodes[r]).ToArray();
				street.Label = GetName(tags);
				street.PenKey = FindFeature(StreetMapFeatures.StreetMapPens, tags);

				bool closed = refs.Count > 3 && refs[0] == refs[refs.Count - 1];
				street.BrushKey = closed ? FindFeature(StreetMapFeatures.StreetMapBrushes, tags) : null;
				if (street.BrushKey != null)
				{
					Shapes.Add(new global::PolygonShape(id++, street));
				}
				else if (street.PenKey != null)
				{
					street.LabelRotate = true;
					Shapes.Add(new global::PolyLineShape(id++, street));
				}
			}

			foreach (XElement node in root.Elements("node"))
			{
				List<MapFeature> tags = GetTags(node);
				string name = GetName(tags);
				MapFeature pen = FindFeature(StreetMapFeatures.StreetMapPens, tags);
				if (string.IsNullOrEmpty(name) || pen == null)
					continue;

				StreetShape street = new StreetShape();
				street.Points = new Point[] { nodes[(string)node.Attribute("id")] };
				street.Label = name;
				street.PenKey = pen;
				Shapes.Add(new Point(id++, street));
			}

			XElement box = root.Element("bounds");
			if (box != null)
			{
				bounds = new Rect(
					ParseDouble(box.Attribute("minlon")), ParseDouble(box.Attribute("minlat")),
					ParseDouble(box.Attribute("maxlon")), ParseDouble(box.Attribute("maxlat")));
			}
			else if (nodes.Count > 0)
			{
				bounds = new Rect(
					nodes.Values.Min(p => p.X), nodes.Values.Min(p => p.Y),
					nodes.Values.Max(p => p.X), nodes.Values.Max(p => p.Y));
			}

			OnPropertyChanged("Shapes");
			OnEndLoad();
		}

		/// <summary>
		/// Draws the shapes whose boxes meet the bounds, in drawing order.
		/// </summary>
		public void Draw(ICanvas canvas, Rect bounds)
		{
			foreach (Shape shape in ShapeList)
				if (bounds.Intersects(shape.GetBoundingBox()))
					shape.Draw(canvas);
		}

		/// <summary>
		/// Draws a street map: areas first, then the outlines of all lines under the lines
		/// themselves, then points.
		/// </summary>
		public void DrawStreetMap(ICanvas canvas, Rect bounds)
		{
			List<Shape> visible = ShapeList.Where(s => bounds.Intersects(s.GetBoundingBox())).ToList();

			foreach (Shape shape in visible)
				if (shape is global::PolygonShape)
					shape.Draw(canvas);

			List<global::PolyLineShape> lines = visible
				.Where(s => s is global::PolyLineShape && !(s is global::PolygonShape))
				.Cast<global::PolyLineShape>().ToList();
			foreach (global::PolyLineShape line in lines)
				line.DrawOutline(canvas);
			foreach (global::PolyLineShape line in lines)
				line.Draw(canvas);

			foreach (Shape shape in visible)
				if (shape is Point)
					shape.Draw(canvas);
		}

		/// <summary>
		/// Finds the topmost shape under the point, or null.
		/// </summary>
		public MapElement HitTest(Point point, ITransform transform)
		{
			List<Shape> shapes = ShapeList;
			for (int i = shapes.Count - 1; i >= 0; i--)
			{
				Shape shape = shapes[i];
				if (shape.GetBoundingBox() != null && shape.HitTest(point, transform))
					return shape;
			}

			return null;
		}

		/// <summary>
		/// Gives the polygons fill color indexes so that polygons sharing a vertex differ, each
		/// time taking the least used color free among the neighbours.
		/// </summary>
		public void AssignColors()
		{
			List<global::PolygonShape> polygons = Shapes.OfType<global::PolygonShape>().ToList();
			int[] usage = new int[FillColorCount];

			for (int i = 0; i < polygons.Count; i++)
			{
				bool[] taken = new bool[FillColorCount];
				for (int j = 0; j < i; j++)
					if (polygons[j].Color < FillColorCount && GeometryHelper.ShapesIntersect(polygons[i], polygons[j]))
						taken[polygons[j].Color] = true;

				int color = 0;
				for (int c = 0; c < FillColorCount; c++)
					if (!taken[c] && (taken[color] || usage[c] < usage[color]))
						color = c;

				polygons[i].Color = color;
				usage[color]++;
			}

			OnPropertyChanged("Shapes");
		}

		/// <summary>
		/// Drops the shapes' cached drawing data, which depends on the pixel size.
		/// </summary>
		public void ClearCache()
		{
			foreach (Shape shape in Shapes)
				shape.ClearCache();
		}

		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Occurs before a load replaces the shapes.
		/// </summary>
		public event EventHandler BeginLoad;

		/// <summary>
		/// Occurs after a load.
		/// </summary>
		public event EventHandler EndLoad;

		protected virtual void OnPropertyChanged(string propertyName)
		{
			PropertyChangedEventHandler handler = PropertyChanged;
			if (handler != null)
				handler(this, new PropertyChangedEventArgs(propertyName));
		}

		protected virtual void OnBeginLoad()
		{
			EventHandler handler = BeginLoad;
			if (handler != null)
				handler(this, EventArgs.Empty);
		}

		protected virtual void OnEndLoad()
		{
			EventHandler handler = EndLoad;
			if (handler != null)
				handler(this, EventArgs.Empty);
		}

		/// <summary>
		/// Reads a .shp stream: a 100-byte header (big-endian file code 9994 and file length in
		/// 16-bit words, then little-endian version, shape type and bounding box), then records
		/// of a big-endian record number and content length followed by the content, which starts
		/// with the record's shape type.
		/// </summary>
		private void ReadShapes(Stream stream)
		{
			BinaryReader reader = new BinaryReader(stream);
			if (ReadBigEndianInt32(reader) != FileCode)
				throw new InvalidDataException("Not a shapefile.");
			reader.ReadBytes(20);
			long fileLength = 2L * ReadBigEndianInt32(reader);
			reader.ReadInt32(); // version
			reader.ReadInt32(); // shape type of the file
			Rect box = new Rect(reader);
			reader.ReadBytes(32); // Z and M ranges

			List<Shape> shapes = new List<Shape>();
			for (long position = HeaderLength; position + 8 <= fileLength; )
			{
				int recordNumber = ReadBigEndianInt32(reader);
				int contentLength = 2 * ReadBigEndianInt32(reader);
				if (contentLength < 4)
					throw new InvalidDataException("Invalid content length of record " + recordNumber + ".");

				byte[] content = reader.ReadBytes(contentLength);
				if (content.Length < contentLength)
					throw new InvalidDataException("Record " + recordNumber + " is cut off.");

				// Each record is read from its own content, so a shape reads no further than its
				// record and a record it reads only in part does not shift the next one.
				using (BinaryReader recordReader = new BinaryReader(new MemoryStream(content)))
					shapes.Add(ReadShape(recordNumber, recordReader));

				position += 8 + contentLength;
			}

			Shapes.Clear();
			Shapes.AddRange(shapes);
			bounds = box;
		}

		private static Shape ReadShape(int id, BinaryReader reader)
		{
			ShapeType type = (ShapeType)reader.ReadInt32();
			switch (type)
			{
				case ShapeType.NullShape: return new NullShape(id);
				case ShapeType.Point: return new Point(id, reader);
				case ShapeType.PolyLine: return new global::PolyLineShape(id, reader);
				case ShapeType.Polygon: return new global::PolygonShape(id, reader);
				case ShapeType.MultiPoint: return new global::MultiPointShape(id, reader);
				case ShapeType.PointZ: return new global::PointZShape(id, reader);
				case ShapeType.PolyLineZ: return new global::PolyLineZShape(id, reader);
				case ShapeType.PolygonZ: return new global::PolygonZShape(id, reader);
				case ShapeType.MultiPointZ: return new global::MultiPointZShape(id, reader);
				case ShapeType.PointM: return new global::PointMShape(id, reader);
				case ShapeType.PolyLineM: return new global::PolyLineMShape(id, reader);
				case ShapeType.PolygonM: return new global::PolygonMShape(id, reader);
				case ShapeType.MultiPointM: return new global::MultiPointMShape(id, reader);
				case ShapeType.MultiPatch: return new global::MultiPatchShape(id, reader);
				default:
					throw new InvalidDataException("Unknown shape type " + (int)type + " in record " + id + ".");
			}
		}

		private static int ReadBigEndianInt32(BinaryReader reader)
		{
			byte[] b = reader.ReadBytes(4);
			if (b.Length < 4)
				throw new EndOfStreamException();
			return (b[0] << 24) | (b[1] << 16) | (b[2] << 8) | b[3];
		}

		private static string ResolvePath(string fileName)
		{
			return Path.IsPathRooted(fileName) ? fileName : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, fileName);
		}

		private static List<MapFeature> GetTags(XElement element)
		{
			return element.Elements("tag").Select(t => new MapFeature((string)t.Attribute("k"), (string)t.Attribute("v"))).ToList();
		}

		private static string GetName(List<MapFeature> tags)
		{
			MapFeature name = tags.FirstOrDefault(t => t.Key == "name");
			return name != null ? name.Value : string.Empty;
		}

		/// <summary>
		/// The first tag that has an entry of its own in the table, else the first tag key that has
		/// an entry for any value.
		/// </summary>
		private static MapFeature FindFeature(Dictionary<MapFeature, object> table, List<MapFeature> tags)
		{
			if (table == null)
				return null;

			foreach (MapFeature tag in tags)
				if (table.ContainsKey(tag))
					return tag;

			foreach (MapFeature tag in tags)
			{
				MapFeature anyValue = new MapFeature(tag.Key, null);
				if (table.ContainsKey(anyValue))
					return anyValue;
			}

			return null;
		}

		private static double ParseDouble(XAttribute attribute)
		{
			return double.Parse((string)attribute, CultureInfo.InvariantCulture);
		}

		const int FileCode = 9994;
		const int HeaderLength = 100;

		/// <summary>
		/// The default palettes hold seven fill colors.
		/// </summary>
		const int FillColorCount = 7;

		private Rect bounds;
	}
}
