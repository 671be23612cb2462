using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Xml;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.IO.Compression;

using IxvoTran.Diagramming;

#if !MAUI
using Brush = IxvoTran.Drawing.Brush;
using Pen = IxvoTran.Drawing.Pen;
using SolidBrush = IxvoTran.Drawing.SolidBrush;
using LinearGradientBrush = IxvoTran.Drawing.LinearGradientBrush;
using TextureBrush = IxvoTran.Drawing.TextureBrush;
using HatchBrush = IxvoTran.Drawing.HatchBrush;
using PathGradientBrush = IxvoTran.Drawing.PathGradientBrush;
#endif

/// <summary>
/// Reads diagrams from the legacy XML format.
/// </summary>
[System.Runtime.InteropServices.ComVisible(true)]
internal class DiagramLoader
{
	/// <summary>
	/// The diagram being loaded.
	/// </summary>
	private Diagram diagram;

	/// <summary>
	/// Stores the version of the file currently being parsed.
	/// </summary>
	private int PersistVersion;

	/// <summary>
	/// Translates legacy property and value names to current ones.
	/// </summary>
	private Hashtable itemLookup;

	/// <summary>
	/// Stores anchor patterns read from the file, by index.
	/// </summary>
	private SortedList PatternLookup;

	/// <summary>
	/// Initializes a new instance of the DiagramLoader class.
	/// </summary>
	/// <param name="diagram">Diagram to load into.</param>
	public DiagramLoader(Diagram diagram)
	{
		this.diagram = diagram;

		itemLookup = new Hashtable();

		Hashtable lookups = null;

		// translation from old names to new style names
		// for compatibility with files saved with older version
		itemLookup.Add(StringDecoder.Lookup(16860), StringDecoder.Lookup(16818));
		itemLookup.Add(StringDecoder.Lookup(16807), StringDecoder.Lookup(16796));
		itemLookup.Add(StringDecoder.Lookup(16698), StringDecoder.Lookup(18051));
		itemLookup.Add(StringDecoder.Lookup(18033), StringDecoder.Lookup(18019));
		itemLookup.Add(StringDecoder.Lookup(18001), StringDecoder.Lookup(17984));
		itemLookup.Add(StringDecoder.Lookup(17971), StringDecoder.Lookup(17967));
		itemLookup.Add(StringDecoder.Lookup(17950), StringDecoder.Lookup(17928));
		itemLookup.Add(StringDecoder.Lookup(18425), StringDecoder.Lookup(18408));
		itemLookup.Add(StringDecoder.Lookup(18394), StringDecoder.Lookup(18376));
		itemLookup.Add(StringDecoder.Lookup(18361), StringDecoder.Lookup(18347));
		itemLookup.Add(StringDecoder.Lookup(18328), StringDecoder.Lookup(18316));
		itemLookup.Add(StringDecoder.Lookup(18291), StringDecoder.Lookup(18273));
		itemLookup.Add(StringDecoder.Lookup(18248), StringDecoder.Lookup(18245));
		itemLookup.Add(StringDecoder.Lookup(18212), StringDecoder.Lookup(18197));
		itemLookup.Add(StringDecoder.Lookup(18181), StringDecoder.Lookup(17661));
		itemLookup.Add(StringDecoder.Lookup(17655), StringDecoder.Lookup(17634));
		itemLookup.Add(StringDecoder.Lookup(17625), StringDecoder.Lookup(17608));
		itemLookup.Add(StringDecoder.Lookup(17604), StringDecoder.Lookup(17591));
		itemLookup.Add(StringDecoder.Lookup(17566), StringDecoder.Lookup(17545));
		itemLookup.Add(StringDecoder.Lookup(17531), StringDecoder.Lookup(17512));
		itemLookup.Add(StringDecoder.Lookup(17501), StringDecoder.Lookup(17486));
		itemLookup.Add(StringDecoder.Lookup(17459), StringDecoder.Lookup(17453));
		itemLookup.Add(StringDecoder.Lookup(17438), StringDecoder.Lookup(17410));
		itemLookup.Add(StringDecoder.Lookup(17905), StringDecoder.Lookup(17901));
		itemLookup.Add(StringDecoder.Lookup(17866), StringDecoder.Lookup(17860));
		itemLookup.Add(StringDecoder.Lookup(17838), StringDecoder.Lookup(17816));
		itemLookup.Add(StringDecoder.Lookup(17803), StringDecoder.Lookup(17789));
		itemLookup.Add(StringDecoder.Lookup(17766), StringDecoder.Lookup(17751));
		itemLookup.Add(StringDecoder.Lookup(17735), StringDecoder.Lookup(17715));
		itemLookup.Add(StringDecoder.Lookup(17710), StringDecoder.Lookup(17689));
		itemLookup.Add(StringDecoder.Lookup(17667), StringDecoder.Lookup(19187));
		itemLookup.Add(StringDecoder.Lookup(19170), StringDecoder.Lookup(19154));
		itemLookup.Add(StringDecoder.Lookup(19128), StringDecoder.Lookup(19113));
		itemLookup.Add(StringDecoder.Lookup(19097), StringDecoder.Lookup(19083));
		itemLookup.Add(StringDecoder.Lookup(19076), StringDecoder.Lookup(19048));
		itemLookup.Add(StringDecoder.Lookup(19039), StringDecoder.Lookup(19018));
		itemLookup.Add(StringDecoder.Lookup(19008), StringDecoder.Lookup(19006));
		itemLookup.Add(StringDecoder.Lookup(18999), StringDecoder.Lookup(18982));
		itemLookup.Add(StringDecoder.Lookup(18960), StringDecoder.Lookup(18946));
		itemLookup.Add(StringDecoder.Lookup(19442), StringDecoder.Lookup(19426));
		itemLookup.Add(StringDecoder.Lookup(19410), StringDecoder.Lookup(19402));
		itemLookup.Add(StringDecoder.Lookup(19392), StringDecoder.Lookup(19378));
		itemLookup.Add(StringDecoder.Lookup(19375), StringDecoder.Lookup(19358));
		itemLookup.Add(StringDecoder.Lookup(19330), StringDecoder.Lookup(19326));
		itemLookup.Add(StringDecoder.Lookup(19317), StringDecoder.Lookup(19303));
		itemLookup.Add(StringDecoder.Lookup(19284), StringDecoder.Lookup(19267));
		itemLookup.Add(StringDecoder.Lookup(19258), StringDecoder.Lookup(19246));
		itemLookup.Add(StringDecoder.Lookup(19229), StringDecoder.Lookup(19201));

		// Translations that depend on the type of the deserialized object
		lookups = new Hashtable();
		lookups.Add(typeof(Diagram), StringDecoder.Lookup(18676));
		lookups.Add(typeof(DiagramLink), StringDecoder.Lookup(18662));
		itemLookup.Add(StringDecoder.Lookup(18652), lookups);

		lookups = new Hashtable();
		lookups.Add(typeof(Diagram), StringDecoder.Lookup(18634));
		lookups.Add(typeof(DiagramLink), StringDecoder.Lookup(18616));
		itemLookup.Add(StringDecoder.Lookup(18590), lookups);

		lookups = new Hashtable();
		lookups.Add(typeof(Diagram), StringDecoder.Lookup(18568));
		lookups.Add(typeof(DiagramLink), StringDecoder.Lookup(18537));
		itemLookup.Add(StringDecoder.Lookup(18505), lookups);

		lookups = new Hashtable();
		lookups.Add(typeof(Diagram), StringDecoder.Lookup(18503));
		lookups.Add(typeof(DiagramLink), StringDecoder.Lookup(18457));
		itemLookup.Add(StringDecoder.Lookup(18436), lookups);

		itemLookup.Add(StringDecoder.Lookup(18934), StringDecoder.Lookup(19267));
		itemLookup.Add(StringDecoder.Lookup(18915), StringDecoder.Lookup(18910));

		lookups = new Hashtable();
		lookups.Add(typeof(Diagram), StringDecoder.Lookup(18886));
		lookups.Add(typeof(DiagramLink), StringDecoder.Lookup(22159));
		itemLookup.Add(StringDecoder.Lookup(22141), lookups);

		itemLookup.Add(StringDecoder.Lookup(22125), StringDecoder.Lookup(22102));
		itemLookup.Add(StringDecoder.Lookup(22034), StringDecoder.Lookup(22025));
		itemLookup.Add(StringDecoder.Lookup(22522), StringDecoder.Lookup(22516));
	}


	/// <summary>
	/// Deserializes a diagram from an XML string, which may be compressed and base64-encoded.
	/// </summary>
	/// <param name="fileBody">XML string to deserialize.</param>
	public void LoadFromString(string fileBody)
	{
		// Check whether file is XML or compressed data
		if(fileBody[0] != '<')
		{
			MemoryStream msCompressed;

			msCompressed = new MemoryStream(Convert.FromBase64String(fileBody));

			// Decompress data to XML file
			using (StreamReader reader = new StreamReader(
				new GZipStream(msCompressed, CompressionMode.Decompress)))
			{
				fileBody = reader.ReadToEnd();
			}
		}

		MemoryStream ms = new MemoryStream();

		StreamWriter writer = new StreamWriter(ms);
		writer.Write(fileBody);
		writer.Flush();

		ms.Seek(0, SeekOrigin.Begin);

		LoadFromStream(ms);
	}

	/// <summary>
	/// Deserializes a diagram from a stream containing an XML document.
	/// </summary>
	/// <param name="input">Stream containing the XML document to deserialize.</param>
	public void LoadFromStream(Stream input)
	{
		XmlTextReader reader = new XmlTextReader(input);
		reader.WhitespaceHandling = WhitespaceHandling.None;
		reader.XmlResolver = null;

		ReadDiagram(reader);

		reader.Close();
	}


	/// <summary>
	/// Deserializes a diagram from an XML file.
	/// </summary>
	/// <param name="fileName">Path to the file to open and deserialize.</param>
	public void LoadFromFile(string fileName)
	{
		Stream stream = File.OpenRead(fileName);
		try
		{
			LoadFromStream(stream);
		}
		finally
		{
			stream.Close();
		}
	}

	/// <summary>
	/// Deserializes a diagram using an XmlReader instance.
	/// </summary>
	/// <param name="reader">XML reader to use.</param>
	public void ReadDiagram(System.Xml.XmlReader reader)
	{
		diagram.DontRouteForAwhile = true;
		diagram.ClearAll();

		// Find opening document tag
		while(reader.Read())
		{
			if(reader.Name == StringDecoder.Lookup(22462))
				break;
		}

		if(reader.Name != StringDecoder.Lookup(22462))
			throw new Exception(StringDecoder.Lookup(22440));

		// Read file version
		PersistVersion = 1;

		if(reader.HasAttributes)
			PersistVersion = Converter.ToInt32(reader.GetAttribute(StringDecoder.Lookup(22376)));

		if(PersistVersion > 11)
			throw new Exception(StringDecoder.Lookup(22368));


		// Read brushes
		SortedList brushes = new SortedList();
		Brush b;
		int depth;

		XmlReadChildDocument(reader, StringDecoder.Lookup(22324), StringDecoder.Lookup(22316));
		int count = Converter.ToInt32(reader.GetAttribute(StringDecoder.Lookup(22275)));
		int index = 0;

		for (int pp = 0; pp < count; pp++)
		{
			XmlReadChildDocument(reader, StringDecoder.Lookup(22277), StringDecoder.Lookup(21759));

			index = Converter.ToInt32(reader.GetAttribute(StringDecoder.Lookup(21732)));
			string type = reader.GetAttribute(StringDecoder.Lookup(21723));

			b = null;

			if(type == StringDecoder.Lookup(21724))
			{
				depth = reader.Depth;
				while(true)
				{
					reader.Read();
					if(reader.Depth == depth)
						break;

					string propName = reader.Name;
					reader.Read();
					if(propName == StringDecoder.Lookup(21969))
						b = new SolidBrush(Converter.ToColor(reader.Value));
					reader.Read();
				}
			}
			else if(type == StringDecoder.Lookup(21704))
			{
				depth = reader.Depth;

				float angle = 0.0f;
				Blend blend = null;
				Color col1 = Color.Black;
				Color col2 = Color.White;

				ColorBlend colors = null;

				while(true)
				{
					reader.Read();
					if(reader.Depth == depth)
						break;

					string propName = reader.Name;

					if(propName == StringDecoder.Lookup(21963))
					{
						reader.Read();
						angle = Converter.ToSingle(reader.Value);
					}
					else if(propName == StringDecoder.Lookup(21965))
					{
						reader.Read();
						float[] positions = XmlReadArray(reader);
						reader.Read();
						float[] factors = XmlReadArray(reader);

						if(positions.Length != factors.Length)
							throw new Exception(StringDecoder.Lookup(21932));

						blend = new Blend();
						blend.Positions = positions;
						blend.Factors = factors;
					}
					else if(propName == StringDecoder.Lookup(21959))
					{
						reader.Read();
						col1 = Converter.ToColor(reader.Value);
					}
					else if(propName == StringDecoder.Lookup(21950))
					{
						reader.Read();
						col2 = Converter.ToColor(reader.Value);
					}
					else if(propName == StringDecoder.Lookup(21937))
					{
						reader.Read();
						float[] positions = XmlReadArray(reader);
						reader.Read();
						Color[] blendColors = XmlReadColorArray(reader);

						colors = new ColorBlend();
						colors.Positions = positions;
						colors.Colors = blendColors;
					}

					reader.Read();
				}
				b = new LinearGradientBrush(col1, col2);
				((LinearGradientBrush)b).Angle = angle;
				((LinearGradientBrush)b).Blend = blend;
				((LinearGradientBrush)b).InterpolationColors = colors;
			}
			else if(type == StringDecoder.Lookup(21994))
			{
				depth = reader.Depth;

				WrapMode mode = default(WrapMode);
				Image image = null;

				while(true)
				{
					reader.Read();
					if(reader.Depth == depth)
						break;

					string propName = reader.Name;
					reader.Read();

					if(propName == StringDecoder.Lookup(21869))
						mode = (WrapMode)Converter.ToEnum(typeof(WrapMode), reader.Value);
					else if(propName == StringDecoder.Lookup(21850))
						image = (PersistVersion < 4 || PersistVersion >= 11) ? Converter.ToImage(reader.Value) : Converter.ToImageV4(reader.Value);

					reader.Read();
				}

				if(image != null)
					b = new TextureBrush(image, mode);
			}
			else if(type == StringDecoder.Lookup(21986))
			{
				depth = reader.Depth;

				Color c1 = Color.Black, c2 = Color.White;
				HatchStyle old = HatchStyle.ForwardDiagonal;
				while(true)
				{
					reader.Read();
					if(reader.Depth == depth)
						break;

					string propName = reader.Name;
					reader.Read();

					if (propName == StringDecoder.Lookup(21852))
						c1 = Converter.ToColor(reader.Value);
					else if(propName == StringDecoder.Lookup(21834))
						c2 = Converter.ToColor(reader.Value);
					else if (propName == StringDecoder.Lookup(21824))
						old = (HatchStyle)Converter.ToEnum(typeof(HatchStyle), reader.Value);

					reader.Read();
					b = new HatchBrush(old, c1, c2);
				}
			}
			else if(type == StringDecoder.Lookup(21988))
			{
				depth = reader.Depth;

				PointF center = PointF.Empty;
				Color c1 = Color.Black, c2 = Color.Black;
				ColorBlend colors = null;

				while(true)
				{
					reader.Read();
					if(reader.Depth == depth)
						break;

					string propName = reader.Name;
					if (propName == StringDecoder.Lookup(21818))
					{
						float x = Converter.ToSingle(reader.GetAttribute(StringDecoder.Lookup(23279)));
						float y = Converter.ToSingle(reader.GetAttribute(StringDecoder.Lookup(23277)));
						center = new PointF(x, y);
					}
					else if (propName == StringDecoder.Lookup(21794))
					{
						reader.Read();
						c1 = Converter.ToColor(reader.Value);
						reader.Read();
					}
					else if (propName == StringDecoder.Lookup(23294))
					{
						reader.Read();
						c2 = Converter.ToColor(reader.Value);
						reader.Read();
					}
					else if (propName == StringDecoder.Lookup(21937))
					{
						reader.Read();
						float[] positions = XmlReadArray(reader);
						reader.Read();
						Color[] blendColors = XmlReadColorArray(reader);

						colors = new ColorBlend();
						colors.Positions = positions;
						colors.Colors = blendColors;
						reader.Read();
					}
				}
				b = new PathGradientBrush(c1, c2);
				if(center != PointF.Empty)
#if XAMARIN
					((PathGradientBrush)b).CenterPoint = center.ToXamarin();
#else
					((PathGradientBrush)b).CenterPoint = center;
#endif
				((PathGradientBrush)b).InterpolationColors = colors;
			}

			if(!brushes.Contains(index) && b != null)
				brushes.Add(index, b);
		}

		if(count > 0)
			reader.Read();


		PatternLookup = new SortedList();
		if (PersistVersion >= 11)
		{
			// Read anchor patterns
			XmlReadChildDocument(reader, StringDecoder.Lookup(23267), StringDecoder.Lookup(23250));
			count = Converter.ToInt32(reader.GetAttribute(StringDecoder.Lookup(22275)));

			for (int pp = 0; pp < count; pp++)
			{
				XmlReadChildDocument(reader, StringDecoder.Lookup(23208), StringDecoder.Lookup(21759));

				int patternIndex = Converter.ToInt32(reader.GetAttribute(StringDecoder.Lookup(21732)));
				string id = "";

				reader.Read();
				if (!reader.IsEmptyElement)
				{
					reader.Read(); id = reader.Value;
					reader.Read();
				}

				AnchorPattern pattern = XmlReadAnchorPattern(reader);

				// if there is an Id, built-in pattern is being referenced
				if (id != "")
				{
					AnchorPattern found = AnchorPattern.FromId(id);

					// if there is a built-in pattern, use it
					if (found != null)
					{
						found.CopyFrom(pattern);
						pattern = found;
					}
					else
					{
						// if not, copy Id to anchor pattern, so that
						// it can be eventually resolved at a later stage
						pattern.SetPatternId(id);
					}
				}

				PatternLookup.Add(patternIndex, pattern);
			}

			reader.Read();
		}

		XmlReadChildDocument(reader, StringDecoder.Lookup(23194), StringDecoder.Lookup(23190));

		XmlReadChildDocument(reader, StringDecoder.Lookup(23145), StringDecoder.Lookup(23140));
		if (!XmlReadObject(reader, diagram, reader.Depth + 1))
			throw new Exception(StringDecoder.Lookup(23102));

		XmlReadChildDocument(reader, StringDecoder.Lookup(23063), StringDecoder.Lookup(23053));
		if (!XmlReadObject(reader, diagram, reader.Depth + 1))
			throw new Exception(StringDecoder.Lookup(23526));

		XmlReadChildDocument(reader, StringDecoder.Lookup(23486), StringDecoder.Lookup(23479));
		if (!XmlReadObject(reader, diagram, reader.Depth + 1))
			throw new Exception(StringDecoder.Lookup(23435));

		// read shared brushes and pens
		XmlReadChildDocument(reader, StringDecoder.Lookup(23394), StringDecoder.Lookup(23390));

		depth = reader.Depth;

		while (true)
		{
			reader.Read();
			if (reader.Depth == depth)
				break;

			string brushName = reader.Name;
			if (brushName == StringDecoder.Lookup(23341))
			{
				index = Converter.ToInt32(reader.GetAttribute(StringDecoder.Lookup(21732)));
				diagram.ShapeBrush = brushes[index] as Brush;
			}
			else if (brushName == StringDecoder.Lookup(22632))
			{
				index = Converter.ToInt32(reader.GetAttribute(StringDecoder.Lookup(21732)));
				diagram.TableBrush = brushes[index] as Brush;
			}
			else if (brushName == StringDecoder.Lookup(22587))
			{
				index = Converter.ToInt32(reader.GetAttribute(StringDecoder.Lookup(21732)));
				diagram.LinkBrush = brushes[index] as Brush;
			}
			else if (brushName == StringDecoder.Lookup(22582))
			{
				index = Converter.ToInt32(reader.GetAttribute(StringDecoder.Lookup(21732)));
				diagram.BackBrush = brushes[index] as Brush;
			}
			else if (brushName == StringDecoder.Lookup(22572))
			{
				index = Converter.ToInt32(reader.GetAttribute(StringDecoder.Lookup(21732)));
				if(index == -1)
					diagram.ExteriorBrush = null;
				else
					diagram.ExteriorBrush = brushes[index] as Brush;
			}
			else if (brushName == StringDecoder.Lookup(22558))
			{
				diagram.ShapePen.Brush = null; // Make sure just read data are used
				diagram.ShapePen = XmlReadPen(reader, brushes);
			}
			else if (brushName == StringDecoder.Lookup(23313))
			{
				diagram.TablePen.Brush = null; // Make sure just read data are used
				diagram.TablePen = XmlReadPen(reader, brushes);
			}
			else if (brushName == StringDecoder.Lookup(22649))
			{
				diagram.LinkPen.Brush = null; // Make sure just read data are used
				diagram.LinkPen = XmlReadPen(reader, brushes);
			}
		}

		XmlReadChildDocument(reader, StringDecoder.Lookup(22545), StringDecoder.Lookup(22981));

		if(!XmlReadObject(reader, diagram, reader.Depth + 1))
			throw new Exception(StringDecoder.Lookup(22943));

		if (PersistVersion < 11)
		{
			// Adjust the offset to the standard one
			diagram.GridOffsetX = diagram.GridSizeX / 2f;
			diagram.GridOffsetY = diagram.GridSizeY / 2f;
		}


		XmlReadChildDocument(reader, StringDecoder.Lookup(22898), StringDecoder.Lookup(22901));

		if(!XmlReadObject(reader, diagram, reader.Depth + 1))
			throw new Exception(StringDecoder.Lookup(22859));

		XmlReadChildDocument(reader, StringDecoder.Lookup(22828), StringDecoder.Lookup(25482));
		if(!XmlReadObject(reader, diagram, reader.Depth + 1))
			throw new Exception(StringDecoder.Lookup(25443));

		reader.Read();

		PointCollection cpArray = new PointCollection(0);

		// items by their index in the file and by their z-order
		SortedList hItems = new SortedList();
		SortedList items = new SortedList();

		index = 0;
		XmlReadChildDocument(reader, StringDecoder.Lookup(25392), StringDecoder.Lookup(24597));
		count = Converter.ToInt32(reader.GetAttribute(StringDecoder.Lookup(22275)));

		int graphIndex = -1;
		Pen defaultPen = null;

		for (int pp = 0; pp < count; pp++)
		{
			XmlReadChildDocument(reader, StringDecoder.Lookup(25049), StringDecoder.Lookup(24918));

			index = Converter.ToInt32(reader.GetAttribute(StringDecoder.Lookup(21732)));
			int z = Converter.ToInt32(reader.GetAttribute(StringDecoder.Lookup(24877)));

			ShapeNode node = new ShapeNode(diagram);
			diagram.InnerAddNoActionDiag(node, false);

			hItems.Add(index, node);
			items.Add(z, node);

			reader.Read();
			string shapeId;
			if (!reader.IsEmptyElement)
			{
				reader.Read();
				shapeId = reader.Value;
				reader.Read();
			}
			else
				shapeId = StringDecoder.Lookup(24860);

			Phase shapeType = Phase.Other;
			if(shapeId == StringDecoder.Lookup(24834))
				shapeType = Phase.Label;
			else
				shapeType = Phase.Basic;

			if(shapeType == Phase.Basic)
				node.Shape = Shape.FromId(shapeId);

			reader.Read();
			if(reader.GetAttribute(StringDecoder.Lookup(21732)) != null)
			{
				graphIndex = Converter.ToInt32(reader.GetAttribute(StringDecoder.Lookup(21732)));
			}
			else
				graphIndex = -1;

			reader.Read();
			defaultPen = XmlReadPen(reader, brushes);

			if (!XmlReadObject(reader, node, reader.Depth))
			{
				throw new Exception(StringDecoder.Lookup(26365) + pp.ToString());
			}
			else
			{
				if(graphIndex != -1)
				{
					node.Brush = (Brush)brushes[graphIndex];
				}

				if(defaultPen != null)
				{
					node.Pen = defaultPen;
				}
			}
		}

		if(count > 0)
			reader.Read();

		if(PersistVersion >= 3)
		{
			XmlReadChildDocument(reader, StringDecoder.Lookup(26309), StringDecoder.Lookup(26281));
			count = Converter.ToInt32(reader.GetAttribute(StringDecoder.Lookup(22275)));

			for (int pp = 0; pp < count; pp++)
			{
				XmlReadChildDocument(reader, StringDecoder.Lookup(26237), StringDecoder.Lookup(26213));

				DiagramItem customItem = null;

				// we do not have to read the ordinal, because it is allowed
				// to create a custom item only at InstantiateItem,
				// therefore we always know the item that must be created
				InstantiateItemEventArgs a = new InstantiateItemEventArgs(StringDecoder.Lookup(26152));
				diagram.OnInstantiateItem(a);

				if(a.Item != null)
					customItem = a.Item;

				if(customItem == null)
					throw new System.IO.FileLoadException(StringDecoder.Lookup(26127));

				diagram.InnerAdd(customItem);

				index = Converter.ToInt32(reader.GetAttribute(StringDecoder.Lookup(21732)));
				int z = Converter.ToInt32(reader.GetAttribute(StringDecoder.Lookup(24877)));
				hItems.Add(index, customItem);
				items.Add(z, customItem);

				customItem.LoadObsolete(reader, brushes, this);
			}

			if(count > 0)
				reader.Read();

		}

		// read tables
		XmlReadChildDocument(reader, StringDecoder.Lookup(26540), StringDecoder.Lookup(26516));
		count = Converter.ToInt32(reader.GetAttribute(StringDecoder.Lookup(22275)));

		for (int pp = 0; pp < count; pp++)
		{
			XmlReadChildDocument(reader, StringDecoder.Lookup(26469), StringDecoder.Lookup(26449));

			index = Converter.ToInt32(reader.GetAttribute(StringDecoder.Lookup(21732)));
			int z = Converter.ToInt32(reader.GetAttribute(StringDecoder.Lookup(24877)));

			TableNode node = new TableNode(diagram);
			diagram.InnerAddNoActionDiag(node, false);

			hItems.Add(index, node);
			items.Add(z, node);

			node.RowCount = Converter.ToInt32(reader.GetAttribute(StringDecoder.Lookup(26421)));
			node.ColumnCount = Converter.ToInt32(reader.GetAttribute(StringDecoder.Lookup(26404)));

			// read cells
			XmlReadChildDocument(reader, StringDecoder.Lookup(26378), StringDecoder.Lookup(26375));
				depth = reader.Depth;

				int row = 0;
				int col = 0;

			if(!reader.IsEmptyElement)
			{
				while(true)
				{
					reader.Read();
					if(depth == reader.Depth)
						break;

					if(PersistVersion >= 5)
					{
						reader.Read();
						int cbRef = -1;
						if(reader.GetAttribute(StringDecoder.Lookup(21732)) != null)
							cbRef = Converter.ToInt32(reader.GetAttribute(StringDecoder.Lookup(21732)));
						if(cbRef != -1)
							node[col, row].Brush =
								(Brush)brushes[cbRef];
						else
							node[col, row].Brush = null;
						XmlReadObject(reader, node[col, row], reader.Depth);
					}
					else
						XmlReadObject(reader, node[col, row], reader.Depth + 1);

					col++;
					if(col >= node.ColumnCount)
					{
						col = 0;
						row++;
					}
				}
			}

			// read rows
			XmlReadChildDocument(reader, StringDecoder.Lookup(26421), StringDecoder.Lookup(25831));
				depth = reader.Depth;

				row = 0;

			if(!reader.IsEmptyElement)
			{
				while(true)
				{
					reader.Read();
					if(depth == reader.Depth)
						break;

					XmlReadObject(reader, node.Rows[row], reader.Depth + 1);
					row++;
				}
			}

			// read columns
			XmlReadChildDocument(reader, StringDecoder.Lookup(26404), StringDecoder.Lookup(25799));
				depth = reader.Depth;

				col = 0;

			if(!reader.IsEmptyElement)
			{
				while(true)
				{
					reader.Read();
					if(depth == reader.Depth)
						break;

					XmlReadObject(reader, node.Columns[col], reader.Depth + 1);
					col++;
				}
			}

			reader.Read();
			if(reader.GetAttribute(StringDecoder.Lookup(21732)) != null)
			{
				graphIndex = Converter.ToInt32(reader.GetAttribute(StringDecoder.Lookup(21732)));
			}
			else
				graphIndex = -1;

			int captionGraphIndex = -1;
			if(PersistVersion >= 10)
			{
				reader.Read();
				if(reader.GetAttribute(StringDecoder.Lookup(21732)) != null)
				{
					captionGraphIndex = Converter.ToInt32(reader.GetAttribute(StringDecoder.Lookup(21732)));
				}
				else
					captionGraphIndex = -1;
			}

			reader.Read();
			defaultPen = XmlReadPen(reader, brushes);

			if (!XmlReadObject(reader, node, reader.Depth))
				throw new Exception(StringDecoder.Lookup(25746) + pp.ToString());
			else
			{
				if(graphIndex != -1)
					node.Brush = (Brush)brushes[graphIndex];

				if(captionGraphIndex != -1)
					node.CaptionBackBrush = (Brush)brushes[captionGraphIndex];

				if(defaultPen != null)
					node.Pen = defaultPen;
			}
		}

		if(count > 0)
			reader.Read();


		if(PersistVersion >= 7)
		{
			XmlReadChildDocument(reader, StringDecoder.Lookup(25681), StringDecoder.Lookup(25656));

			if(Converter.ToInt32(reader.GetAttribute(StringDecoder.Lookup(22275))) > 0)
			{
				// skip the contents of this section
				int skipDepth = reader.Depth;
				do reader.Read(); while(reader.Depth != skipDepth);
			}
		}

		// read links
		XmlReadChildDocument(reader, StringDecoder.Lookup(25618), StringDecoder.Lookup(25621));
		count = Converter.ToInt32(reader.GetAttribute(StringDecoder.Lookup(22275)));

		for (int pp = 0; pp < count; pp++)
		{
			XmlReadChildDocument(reader, StringDecoder.Lookup(26078), StringDecoder.Lookup(26064));

			int originIndex = Converter.ToInt32(reader.GetAttribute(StringDecoder.Lookup(26028)));
			int destIndex = Converter.ToInt32(reader.GetAttribute(StringDecoder.Lookup(25872)));
			index = Converter.ToInt32(reader.GetAttribute(StringDecoder.Lookup(21732)));
			int z = Converter.ToInt32(reader.GetAttribute(StringDecoder.Lookup(24877)));
			int oIndex = Converter.ToInt32(reader.GetAttribute(StringDecoder.Lookup(27379)), -1);
			int dIndex = Converter.ToInt32(reader.GetAttribute(StringDecoder.Lookup(27367)), -1);

			DiagramLink link = null;

			// if neither node is specified, create link with no
			// origin and destination
			if(destIndex == -1 || originIndex == -1)
			{
				if (destIndex == -1 && originIndex != -1)
				{
					DiagramNode origin = (DiagramNode)hItems[originIndex];

					bool shi = origin.AllowIncomingLinks;
					bool sho = origin.AllowOutgoingLinks;
					origin.AllowIncomingLinks = true;
					origin.AllowOutgoingLinks = true;

					link = new DiagramLink(
						diagram, origin, PointF.Empty);
					diagram.InnerAddNoActionDiag(link, false);

					// restore node's settings
					origin.AllowIncomingLinks = shi;
					origin.AllowOutgoingLinks = sho;
				}
				else if (destIndex != -1 && originIndex == -1)
				{
					object w = hItems[destIndex];
					DiagramNode dest = (DiagramNode)w;
					bool shi = dest.AllowIncomingLinks;
					bool sho = dest.AllowOutgoingLinks;
					dest.AllowIncomingLinks = true;
					dest.AllowOutgoingLinks = true;

					link = new DiagramLink(
						diagram, PointF.Empty, dest);
					diagram.InnerAddNoActionDiag(link, false);
					dest.AllowIncomingLinks = shi;
					dest.AllowOutgoingLinks = sho;
				}
				else
				{
					link = new DiagramLink(diagram, PointF.Empty, PointF.Empty);
					diagram.InnerAddNoActionDiag(link, false);
				}
			}
			// if both nodes specified, create a link with
			// the specified nodes
			else
			{
				Object originItem;

				originItem = hItems[originIndex];
				object destinationItem = hItems[destIndex];

				DiagramNode origin = (DiagramNode)originItem;
				DiagramNode dest = (DiagramNode)destinationItem;

				bool shi = origin.AllowIncomingLinks;
				bool sho = origin.AllowOutgoingLinks;
				bool ohi = dest.AllowIncomingLinks;
				bool oho = dest.AllowOutgoingLinks;

				origin.AllowIncomingLinks = true;
				origin.AllowOutgoingLinks = true;
				dest.AllowIncomingLinks = true;
				dest.AllowOutgoingLinks = true;

				if(oIndex == -1 && dIndex == -1)
				{
					link = new DiagramLink(diagram, origin, dest);
					diagram.InnerAddNoActionDiag(link, false);
				}
				else if(oIndex != -1 && dIndex == -1)
				{
					link = new DiagramLink(diagram, origin, dest);
					diagram.InnerAddNoActionDiag(link, false);
					link.OriginIndex = oIndex;
				}
				else if(oIndex == -1 && dIndex != -1)
				{
					link = new DiagramLink(diagram, origin, dest);
					diagram.InnerAddNoActionDiag(link, false);
					link.DestinationIndex = dIndex;
				}
				else
				{
					link = new DiagramLink(diagram, origin, dest);
					diagram.InnerAddNoActionDiag(link, false);
					link.OriginIndex = oIndex;
					link.DestinationIndex = dIndex;
				}

				// restore nodes settings
				origin.AllowIncomingLinks = shi;
				origin.AllowOutgoingLinks = sho;
				dest.AllowIncomingLinks = ohi;
				dest.AllowOutgoingLinks = oho;
			}

			if(link.Origin is TableNode && link.OriginIndex != oIndex)
				link.OriginIndex = oIndex;

			if(link.Destination is TableNode && link.DestinationIndex != dIndex)
				link.DestinationIndex = dIndex;

			// read control points
			XmlReadChildDocument(reader, StringDecoder.Lookup(26378), StringDecoder.Lookup(26375));

				depth = reader.Depth;
			cpArray.Clear();

			while(true)
			{
				reader.Read();
				if(depth == reader.Depth)
					break;
				float x = Converter.ToSingle(reader.GetAttribute(StringDecoder.Lookup(23279)));
				float y = Converter.ToSingle(reader.GetAttribute(StringDecoder.Lookup(23277)));
				cpArray.Add(new PointF(x, y));
			}

			reader.Read();
			if(reader.GetAttribute(StringDecoder.Lookup(21732)) != null)
			{
				graphIndex = Converter.ToInt32(reader.GetAttribute(StringDecoder.Lookup(21732)));
			}
			else
				graphIndex = -1;

			reader.Read();
			defaultPen = XmlReadPen(reader, brushes);

			Pen headPen = null;

			if(PersistVersion > 1)
			{
				reader.Read();
				headPen = XmlReadPen(reader, brushes);
			}

			if(!XmlReadObject(reader, link, reader.Depth))
			{
				throw new Exception(StringDecoder.Lookup(27327) + pp.ToString());
			}
			else
			{
				if (link.Shape == LinkShape.Bezier)
					link.InternalSegmentCount = (short)((cpArray.Count - 1) / 3);
				else
					link.InternalSegmentCount = (short)(cpArray.Count - 1);
				for (var i = 0; i < cpArray.Count; i++)
					link.ControlPoints[i] = cpArray[i];
				link.UpdateFromPoints();

				if(graphIndex != -1)
					link.Brush = brushes[graphIndex] as Brush;

				if(defaultPen != null)
					link.Pen = defaultPen;

				if(headPen != null)
					link.HeadPen = headPen;
			}

			hItems.Add(index, link);
			items.Add(z, link);
		}

		if(count > 0)
			reader.Read();

		for (int i = 0; i < items.Count; i++)
		{
			((DiagramItem)items.GetByIndex(i)).ZIndex = (int)items.GetKey(i);
		}

		// read groups
		XmlReadChildDocument(reader, StringDecoder.Lookup(27265), StringDecoder.Lookup(27615));
		count = Converter.ToInt32(reader.GetAttribute(StringDecoder.Lookup(22275)));

		for (int pp = 0; pp < count; pp++)
		{
			XmlReadChildDocument(reader, StringDecoder.Lookup(27571), StringDecoder.Lookup(27573));

			reader.Read();
			index = Converter.ToInt32(reader.GetAttribute(StringDecoder.Lookup(21732)));

			Group group = diagram.Factory.CreateGroup((DiagramItem)hItems[index]);

			reader.Read();

			reader.Read();
			group.Visible = Converter.ToBoolean(reader.Value.ToLower());


			reader.Read();

			if(PersistVersion >= 7)
			{
				reader.Read();
				reader.Read();
				group.AutoDeleteItems = Converter.ToBoolean(reader.Value.ToLower());
				reader.Read();
			}

			if(PersistVersion >= 8)
			{
				reader.Read();
				reader.Read();
				group.Expandable = Converter.ToBoolean(reader.Value.ToLower());
				reader.Read();
			}

			if(PersistVersion >= 9)
			{
				reader.Read();
				reader.Read();
				group.FollowMasterRotation = Converter.ToBoolean(reader.Value.ToLower()) ?
					GroupRotation.WhenMasterMoves : GroupRotation.Never;
				reader.Read();
			}

			reader.Read();

			if(reader.Name == StringDecoder.Lookup(27538))
			{
				object value = null;

				XmlDocument xmlDoc = new XmlDocument();

				XmlPersistContext xc = new XmlPersistContext(diagram, xmlDoc, 11);
				xmlDoc.LoadXml(reader.ReadOuterXml());

				if (diagram.LoadCustomData(group, ref value, StringDecoder.Lookup(27538), xmlDoc.FirstChild as XmlElement, xc))
					group.Tag = value;
			}

			int attCount = Converter.ToInt32(reader.GetAttribute(StringDecoder.Lookup(22275)));
			for (int pp1 = 0; pp1 < attCount; pp1++)
			{
				reader.Read();
				reader.Read();

				reader.Read();
				int itemIndex = Converter.ToInt32(reader.Value);

				reader.Read();
				reader.Read();

				reader.Read();
				DiagramNode node = hItems[Converter.ToInt32(reader.Value)] as DiagramNode;

				reader.Read();
				reader.Read();

				float px = Converter.ToSingle(reader.GetAttribute(StringDecoder.Lookup(27540)));
				float py = Converter.ToSingle(reader.GetAttribute(StringDecoder.Lookup(27535)));
				float dx = Converter.ToSingle(reader.GetAttribute(StringDecoder.Lookup(27521)));
				float dy = Converter.ToSingle(reader.GetAttribute(StringDecoder.Lookup(27515)));

				reader.Read();
				reader.Read();
				AttachTo attype = (AttachTo)Converter.ToEnum(typeof(AttachTo), reader.Value);
				reader.Read();

				switch(attype)
				{
					case AttachTo.LinkPoint:
						group.AttachToLinkPoint(node, itemIndex);
						break;
					case AttachTo.LinkSegment:
						group.AttachToLinkSegment(node, itemIndex);
						break;
					case AttachTo.FixedCorner:
						group.AttachToCorner(node, itemIndex);
						break;
					case AttachTo.Proportional:
						group.AttachProportional(node, px, py, dx, dy);
						break;
					case AttachTo.LongestHSegment:
						group.AttachToLongestHSegment(node);
						break;
					case AttachTo.SideMiddle:
						group.AttachToSideMiddle(node, itemIndex);
						break;
				}

				reader.Read();
			}
			if(attCount > 0)
				reader.Read();

			reader.Read();
		}

		reader.Read();

		reader.Read();

		foreach (DiagramItem item in diagram.Items)
			item.OnLoad();

		diagram.DontRouteForAwhile = false;
		diagram.InvalidateZOrder();
		diagram.Dirty = false;
	}

	void XmlReadChild(System.Xml.XmlReader reader, XmlNodeType nodeType, string errString)
	{
		if (!reader.Read())
			throw new Exception(errString);
		if (reader.NodeType != nodeType)
			throw new Exception(errString);
	}

	void XmlReadChildDocument(System.Xml.XmlReader reader, string elemName, string errString)
	{
		if (!reader.Read())
			throw new Exception(errString);
		if (reader.Name != elemName)
			throw new Exception(errString);
	}

	/// <summary>
	/// Deserializes a Font object.
	/// </summary>
	/// <param name="reader">XML reader.</param>
	/// <returns>The deserialized font.</returns>
	Font XmlReadFont(System.Xml.XmlReader reader)
	{
		Font font = null;
		bool fontRead = false;
		string fontName = StringDecoder.Lookup(27460);
		float size = 8.0f;
		GraphicsUnit unit = GraphicsUnit.Pixel;

		bool bold = false;
		bool italic = false;
		bool underline = false;
		bool strikeout = false;
		byte charSet = 1;

		int depth = reader.Depth;

		while(true)
		{
			reader.Read();
			if(reader.Depth == depth)
				break;

			fontRead = true;
			string font_prop = reader.Name;
			reader.Read();

			if (font_prop == StringDecoder.Lookup(27454))
				fontName = reader.Value;
			else if (font_prop == StringDecoder.Lookup(27443))
				size = Converter.ToSingle(reader.Value);
			else if (font_prop == StringDecoder.Lookup(27444))
				unit = (GraphicsUnit)Converter.ToEnum(typeof(GraphicsUnit), reader.Value);
			else if (font_prop == StringDecoder.Lookup(27433))
				bold = Converter.ToBoolean(reader.Value.ToLower());
			else if (font_prop == StringDecoder.Lookup(27426))
				italic = Converter.ToBoolean(reader.Value.ToLower());
			else if (font_prop == StringDecoder.Lookup(27429))
				underline = Converter.ToBoolean(reader.Value.ToLower());
			else if (font_prop == StringDecoder.Lookup(27411))
				strikeout = Converter.ToBoolean(reader.Value.ToLower());
			else if (font_prop == StringDecoder.Lookup(27401))
				charSet = (byte)Converter.ToInt32(reader.Value);

			reader.Read();
		}

		if(fontRead)
		{
			if(charSet != 1)
				font = new Font(fontName,
					size,
					(bold ? FontStyle.Bold : FontStyle.Regular) |
					(italic ? FontStyle.Italic : FontStyle.Regular) |
					(underline ? FontStyle.Underline : FontStyle.Regular) |
					(strikeout ? FontStyle.Strikeout : FontStyle.Regular),
#if MAUI
					unit);
#else
					unit,
					charSet);
#endif
			else
				font = new Font(fontName,
					size,
					(bold ? FontStyle.Bold : FontStyle.Regular) |
					(italic ? FontStyle.Italic : FontStyle.Regular) |
					(underline ? FontStyle.Underline : FontStyle.Regular) |
					(strikeout ? FontStyle.Strikeout : FontStyle.Regular),
					unit);
		}
		return font;
	}

	/// <summary>
	/// Deserializes an array of floats.
	/// </summary>
	/// <param name="reader">XML reader.</param>
	/// <returns>The deserialized array.</returns>
	float[] XmlReadArray(System.Xml.XmlReader reader)
	{
		List<float> values = new List<float>();

		int count = Converter.ToInt32(reader.GetAttribute(StringDecoder.Lookup(27396)));

		for (int pp = 0; pp < count; pp++)
		{
			reader.Read();
			reader.Read();

			values.Add(Converter.ToSingle(reader.Value));

			reader.Read();
		}

		reader.Read();

		return values.ToArray();
	}

	/// <summary>
	/// Deserializes an array of colors.
	/// </summary>
	/// <param name="reader">XML reader.</param>
	/// <returns>The deserialized array.</returns>
	Color[] XmlReadColorArray(System.Xml.XmlReader reader)
	{
		List<Color> colors = new List<Color>();

		int count = Converter.ToInt32(reader.GetAttribute(StringDecoder.Lookup(26878)));

		for (int pp = 0; pp < count; pp++)
		{
			reader.Read();
			reader.Read();

			colors.Add(Converter.ToColor(reader.Value));

			reader.Read();
		}

		reader.Read();

		return colors.ToArray();
	}

	/// <summary>
	/// Deserializes a Pen object.
	/// </summary>
	/// <param name="reader">XML reader.</param>
	/// <param name="refTable">The brushes read from the file, by index.</param>
	/// <returns>The deserialized Pen object.</returns>
	Pen XmlReadPen(System.Xml.XmlReader reader, SortedList refTable)
	{
		int depth;
		Pen pen = new Pen(Color.Black);

		if(reader.IsEmptyElement)
			return pen;

		depth = reader.Depth;

		while(true)
		{
			reader.Read();
			if (reader.Depth == depth)
				break;

			string prop = reader.Name;
			if (prop == StringDecoder.Lookup(26864))
			{
				pen.Brush = (Brush)refTable[Converter.ToInt32(reader.GetAttribute(StringDecoder.Lookup(26778)))];
			}
			else if (prop == StringDecoder.Lookup(26858))
			{
				reader.Read();
				pen.Color = Converter.ToColor(reader.Value);
				reader.Read();
			}
			else if (prop == StringDecoder.Lookup(26854))
			{
				pen.CompoundArray = XmlReadArray(reader);
			}
			else if (prop == StringDecoder.Lookup(26832))
			{
				reader.Read();
				pen.DashOffset = Converter.ToSingle(reader.Value);
				reader.Read();
			}
			else if (prop == StringDecoder.Lookup(26810))
			{
#if MAUI
				pen.DashPattern = System.Array.ConvertAll(XmlReadArray(reader), v => (double)v);
#else
				pen.DashPattern = XmlReadArray(reader);
#endif
			}
			else if (prop == StringDecoder.Lookup(26806))
			{
				reader.Read();
				pen.DashStyle = (DashStyle)Converter.ToEnum(typeof(DashStyle), reader.Value);
				reader.Read();
			}
			else if (prop == StringDecoder.Lookup(26796))
			{
				reader.Read();
				pen.LineJoin = (LineJoin)Converter.ToEnum(typeof(LineJoin), reader.Value);
				reader.Read();
			}
			else if (prop == StringDecoder.Lookup(26831))
			{
				reader.Read();
				pen.MiterLimit = Converter.ToSingle(reader.Value);
				reader.Read();
			}
			else if (prop == StringDecoder.Lookup(26860))
			{
				reader.Read();
				pen.Width = Converter.ToSingle(reader.Value);
				reader.Read();
			}
		}

		return pen;
	}


	/// <summary>
	/// Deserializes an anchoring specification from an XML file.
	/// </summary>
	/// <param name="reader">XML reader.</param>
	/// <returns>The deserialized anchoring specification.</returns>
	AnchorPattern XmlReadAnchorPattern(System.Xml.XmlReader reader)
	{
		AnchorPointCollection apcol = new AnchorPointCollection();

		reader.Read();

		int count = Converter.ToInt32(reader.GetAttribute(StringDecoder.Lookup(26777)));
		for (int pp = 0; pp < count; pp++)
		{
			AnchorPoint ap = new AnchorPoint(0, 0);
			reader.Read();
			XmlReadObject(reader, ap, reader.Depth + 1);
			apcol.Add(ap);
		}

		if(count > 0)
			reader.Read();

		reader.Read();

		return new AnchorPattern(apcol);
	}

	/// <summary>
	/// Deserializes an anchoring specification, either a standard one or one stored in the file.
	/// </summary>
	/// <param name="reader">XML reader.</param>
	/// <returns>The deserialized anchoring specification.</returns>
	AnchorPattern XmlReadPattern(System.Xml.XmlReader reader)
	{
		int standardPatternId = Converter.ToInt32(reader.GetAttribute(StringDecoder.Lookup(26771)));
		AnchorPattern pattern = null;
		if (standardPatternId == Constants.NoAnchorPattern)
			pattern = null;

		if (standardPatternId != -1)
			pattern = AnchorPattern.BuildStandardPattern(standardPatternId);

		if(standardPatternId == -1)
			pattern = XmlReadAnchorPattern(reader);

		return pattern;
	}


	void XmlReadBehavior(System.Xml.XmlReader reader, DiagramNode node)
	{
		int count = Converter.ToInt32(reader.GetAttribute(StringDecoder.Lookup(26760)));

		NodeConstraints c = node.Constraints;
		for (int pp = 0; pp < count; pp++)
		{
			reader.Read();
			int ord = Converter.ToInt32(reader.GetAttribute(StringDecoder.Lookup(26754)));
			string name = incompatiblePropNames[ord];
			PropertyInfo prop = c.GetType().GetProperty(name);
			reader.Read();
			reader.Read();
			if (prop.PropertyType.Equals(typeof(DirectionConstraint)))
				prop.SetValue(c, Converter.ToEnum(prop.PropertyType, reader.Value), null);
			else if (prop.PropertyType.Equals(typeof(float)))
				prop.SetValue(c, Converter.ToSingle(reader.Value), null);
			else if (prop.PropertyType.Equals(typeof(bool)))
				prop.SetValue(c, Converter.ToBoolean(reader.Value), null);
			reader.Read();
			reader.Read();
		}
		reader.Read();
	}


	/// <summary>
	/// Changes legacy property names so that they have current naming convention.
	/// </summary>
	/// <param name="propertyName">Legacy property name.</param>
	/// <param name="type">Type of the object whose property is deserialized.</param>
	/// <returns>The property name from the current naming convention.</returns>
	string PatchPropertyName(string propertyName, Type type)
	{
		if(itemLookup.Contains(propertyName))
		{
			object renaming = itemLookup[propertyName];

			if(renaming is String)
				return (String)renaming;
			else if(renaming is Hashtable)
			{
				Hashtable lookup = (Hashtable)renaming;

				if(lookup.Contains(type))
					return (String)lookup[type];
			}
		}

		return propertyName;
	}

	/// <summary>
	/// Deserializes the properties of an object from an XML file.
	/// </summary>
	/// <param name="reader">XML reader.</param>
	/// <param name="subject">Object to deserialize.</param>
	/// <param name="depth">Current deserialization depth.</param>
	/// <returns>true if the object's properties were read up to the end of its element.</returns>
	bool XmlReadObject(System.Xml.XmlReader reader, object subject, int depth)
	{
		Type type = subject.GetType();

		bool noread = false;
		while (noread || reader.Read())
		{
			noread = false;

			if (reader.Depth != depth)
				return true;

			string propertyName = PatchPropertyName(reader.Name, type);
			PropertyInfo prop = type.GetProperty(propertyName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.SetProperty);

			if (prop != null && prop.CanWrite)
			{
				Type proptype = prop.PropertyType;

				if (proptype.Equals(typeof(Color)))
				{
					if (!reader.IsEmptyElement)
					{
						reader.Read();
						prop.SetValue(subject, Converter.ToColor(reader.Value), null);
						reader.Read();
					}
				}
				else if (proptype.Equals(typeof(Font)))
				{
					if(!reader.IsEmptyElement)
					{
						Font font = XmlReadFont(reader);
						prop.SetValue(subject, font, null);
					}
				}
				else if (proptype.Equals(typeof(StringFormat)))
				{
					string hor = reader.GetAttribute(StringDecoder.Lookup(26759));
					string ver = reader.GetAttribute(StringDecoder.Lookup(26749));

					StringAlignment align
						= (StringAlignment)Converter.ToEnum(typeof(StringAlignment), hor);

					StringAlignment vert
						= (StringAlignment)Converter.ToEnum(typeof(StringAlignment), ver);

					StringFormat format = new StringFormat();
					format.Alignment = align;
					format.LineAlignment = vert;

					prop.SetValue(subject, format, null);
				}
				else if (proptype.IsEnum)
				{
					if (!reader.IsEmptyElement)
					{
						reader.Read();
						object enumValue = Converter.ToEnum(proptype, reader.Value);
						if (enumValue != null)
							prop.SetValue(subject, enumValue, null);
						reader.Read();
					}
				}
				else if (proptype.Equals(typeof(Image)))
				{
					if (!reader.IsEmptyElement)
					{
						reader.Read();
						Image image = (PersistVersion < 4 || PersistVersion >= 11) ? Converter.ToImage(reader.Value) : Converter.ToImageV4(reader.Value);
						prop.SetValue(subject, image, null);
						reader.Read();
					}
				}
				else if (proptype.Equals(typeof(bool)))
				{
					if (!reader.IsEmptyElement)
					{
						reader.Read();
						bool boolval = Converter.ToBoolean(reader.Value.ToLower());
						prop.SetValue(subject, boolval, null);
						reader.Read();
					}
				}
				else if (proptype.Equals(typeof(float)))
				{
					if (!reader.IsEmptyElement)
					{
						reader.Read();
						float f = Converter.ToSingle(reader.Value);
						prop.SetValue(subject, f, null);
						reader.Read();
					}
				}
				else if (proptype.Equals(typeof(string)))
				{
					if (reader.IsEmptyElement)
						prop.SetValue(subject, "", null);
					else
					{
						reader.Read();
						prop.SetValue(subject, reader.Value, null);
						if (reader.NodeType != System.Xml.XmlNodeType.EndElement)
							reader.Read();
					}
				}
				else if (proptype.Equals(typeof(short)))
				{
					if (!reader.IsEmptyElement)
					{
						reader.Read();
						short shortval = Converter.ToInt16(reader.Value);
						prop.SetValue(subject, shortval, null);
						reader.Read();
					}
				}
				else if (proptype.Equals(typeof(int)))
				{
					if (!reader.IsEmptyElement)
					{
						reader.Read();
						int inval = Converter.ToInt32(reader.Value);
						prop.SetValue(subject, inval, null);
						reader.Read();
					}
				}
				else if (proptype.Equals(typeof(long)))
				{
					if (!reader.IsEmptyElement)
					{
						reader.Read();
						long longval = Converter.ToInt64(reader.Value);
						prop.SetValue(subject, longval, null);
						reader.Read();
					}
				}
				else if (proptype.Equals(typeof(Shape)))
				{
					if (!reader.IsEmptyElement)
					{
						reader.Read();
						Shape shape = Shape.FromId(reader.Value);
						prop.SetValue(subject, shape, null);
						reader.Read();
					}
				}
				else if (proptype.Equals(typeof(RectangleF)))
				{
					float left = Converter.ToSingle(reader.GetAttribute(StringDecoder.Lookup(26735)));
					float top = Converter.ToSingle(reader.GetAttribute(StringDecoder.Lookup(26720)));
					float right = Converter.ToSingle(reader.GetAttribute(StringDecoder.Lookup(26724)));
					float bottom = Converter.ToSingle(reader.GetAttribute(StringDecoder.Lookup(26718)));

					prop.SetValue(subject, new RectangleF(left, top, right - left, bottom - top), null);
				}
				else if (proptype.Equals(typeof(AnchorPattern)))
				{
					if (PersistVersion < 11)
					{
						AnchorPattern pattern = XmlReadPattern(reader);

						if (pattern != null)
							prop.SetValue(subject, pattern, null);
					}
					else // from version 11 on, patterns are referenced by their index in the pattern table
					{
						int id = Converter.ToInt32(reader.GetAttribute(StringDecoder.Lookup(26705)));
						if (PatternLookup.Contains(id))
							prop.SetValue(subject, PatternLookup[id], null);
					}
				}
				else if (proptype.Equals(typeof(NodeConstraints)))
					XmlReadBehavior(reader, subject as DiagramNode);
				else
				{
					if(!reader.IsEmptyElement)
					{
						if (prop.Name == StringDecoder.Lookup(26708))
						{
							if (subject is DiagramItem || subject is AnchorPoint || subject is Diagram || subject is TableNode.Cell)
							{
								object value = null;

								XmlDocument xmlDoc = new XmlDocument();
								XmlPersistContext xc = new XmlPersistContext(diagram, xmlDoc, 11);

								string outerXml = reader.ReadOuterXml();
								xmlDoc.LoadXml(outerXml);

								noread = true;

								if (diagram.LoadCustomData(subject, ref value, StringDecoder.Lookup(26708), xmlDoc.FirstChild as XmlElement, xc))
									prop.SetValue(subject, value, null);
							}
						}
						else
						{
							reader.Read();
							reader.Read();
						}
					}
				}
			}
			else if (!reader.IsEmptyElement)
			{
				int sd = reader.Depth;
				do reader.Read(); while(sd != reader.Depth);
			}
		}

		return false;
	}

	/// <summary>
	/// Maps the ordinals of obsolete node constraint properties to their names.
	/// </summary>
	private static string[] incompatiblePropNames =
		new string[]
		{
			StringDecoder.Lookup(26696),
			StringDecoder.Lookup(26682),
			StringDecoder.Lookup(26675),
			StringDecoder.Lookup(26665),
			StringDecoder.Lookup(26662),
			StringDecoder.Lookup(26652),
			StringDecoder.Lookup(26637)
		};
}
