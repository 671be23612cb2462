/*
 * Describes an image anchored between two cells, with point offsets inside each cell, plus name,
 * description, visibility, rotation, and lock and print flags, and serializes it as a pic element
 * inside a drawing anchor. ToXml writes the from and to markers, then non-visual properties whose
 * id comes from the serialization context. It then writes a blip fill that embeds the image
 * through a relationship already present on the owning drawing's package part, followed by shape
 * properties and client data. The image and the drawing are looked up in the context and package,
 * so both are expected to be registered before serialization.
 */
namespace IxvoTran.Excel
{
    public class Picture
    {
		public System.Drawing.Image Source 
		{
			get { return source; }
			set { source = value; }
		}

		private System.Drawing.Image source;

		public int FromColumn
		{
			get { return fromColumn; }
			set { fromColumn = value; }
		}

		private int fromColumn;

		public int FromRow
		{
			get { return fromRow; }
			set { fromRow = value; }
		}

		private int fromRow;

		public int ToColumn
		{
			get { return toColumn; }
			set { toColumn = value; }
		}

		private int toColumn;

		public int ToRow
		{
			get { return toRow; }
			set { toRow = value; }
		}

		private int toRow;

		public double FromColumnOffset
		{
			get { return fromColumnOffset; }
			set { fromColumnOffset = value; }
		}

		private double fromColumnOffset;

		public double FromRowOffset
		{
			get { return fromRowOffset; }
			set { fromRowOffset = value; }
		}

		private double fromRowOffset;

		public double ToColumnOffset
		{
			get { return toColumnOffset; }
			set { toColumnOffset = value; }
		}

		private double toColumnOffset;

		public double ToRowOffset
		{
			get { return toRowOffset; }
			set { toRowOffset = value; }
		}

		private double toRowOffset;

		internal AnchorType EditAs
		{
			get { return editAs; }
			set { editAs = value; }
		}

		private AnchorType editAs;

		internal bool? LocksWithSheet 
		{
			get { return locksWithSheet; }
			set { locksWithSheet = value; }
		}

		private bool? locksWithSheet;

		internal bool? PrintsWithSheet
		{
			get { return printsWithSheet; }
			set { printsWithSheet = value; }
		}

		private bool? printsWithSheet;

		public string Description
		{
			get { return description; }
			set { description = value; }
		}

		private string description;

		public bool? Hidden
		{
			get { return hidden; }
			set { hidden = value; }
		}

		private bool? hidden;

		public string Name
		{
			get { return name; }
			set { name = value; }
		}

		private string name;

		public double? RotationAngle
		{
			get { return rotationAngle; }
			set { rotationAngle = value; }
		}

		private double? rotationAngle;

		/// <summary>
		/// Owning drawing, set at construction; ToXml uses it to find the drawing's package part,
		/// whose relationships reference the image.
		/// </summary>
		private Drawing drawing;

		internal Picture(Drawing drawing)
		{
			this.drawing = drawing;
			// New pictures default to two-cell anchoring, so editAs is written with that value
			// unless EditAs is changed.
			EditAs = AnchorType.TwoCell;
		}

		internal System.Xml.Linq.XElement ToXml(System.Xml.Linq.XElement twoCellAnchor, SerializationContext xmlns)
		{
			return ToXml(twoCellAnchor, XmlNamespaces.Drawing + "pic", xmlns);
		}

		internal System.Xml.Linq.XElement ToXml(System.Xml.Linq.XElement twoCellAnchor, System.Xml.Linq.XName localName, SerializationContext xmlns)
		{
			// The editAs attribute is always written, with its name taken from the AnchorType
			// field through ExcelHelpers.
			System.Xml.Linq.XElement pic = new System.Xml.Linq.XElement(localName,
				new System.Xml.Linq.XAttribute("editAs", ExcelHelpers.GetFieldAttributeName(typeof(AnchorType), EditAs)));

			// pictures use anchors to determine boundaries 

			System.Xml.Linq.XElement from = new System.Xml.Linq.XElement(
				XmlNamespaces.Drawing + "from");
			// Column and row indexes are written as stored, with no +1 adjustment, unlike the
			// one-based r attribute written for rows.
			from.Add(new System.Xml.Linq.XElement(XmlNamespaces.Drawing + "col", 
				FromColumn));
			// Offsets are kept in points and converted to EMUs by PackageUtils.PointsToEmu.
			from.Add(new System.Xml.Linq.XElement(XmlNamespaces.Drawing + "colOff",
				PackageUtils.PointsToEmu(FromColumnOffset)));
			from.Add(new System.Xml.Linq.XElement(XmlNamespaces.Drawing + "row",
				FromRow));
			from.Add(new System.Xml.Linq.XElement(XmlNamespaces.Drawing + "rowOff",
				PackageUtils.PointsToEmu(FromRowOffset)));
			pic.Add(from);

			System.Xml.Linq.XElement to = new System.Xml.Linq.XElement(
				XmlNamespaces.Drawing + "to");
			to.Add(new System.Xml.Linq.XElement(XmlNamespaces.Drawing + "col",
				ToColumn));
			to.Add(new System.Xml.Linq.XElement(XmlNamespaces.Drawing + "colOff",
				PackageUtils.PointsToEmu(ToColumnOffset)));
			to.Add(new System.Xml.Linq.XElement(XmlNamespaces.Drawing + "row",
				ToRow));
			to.Add(new System.Xml.Linq.XElement(XmlNamespaces.Drawing + "rowOff",
				PackageUtils.PointsToEmu(ToRowOffset)));
			pic.Add(to);

			// content of pic element
			System.Xml.Linq.XElement content = new System.Xml.Linq.XElement(
				XmlNamespaces.Drawing + StringResources.Lookup(19221));

			System.Xml.Linq.XElement nvPicPr = new System.Xml.Linq.XElement(
				XmlNamespaces.Drawing + "nvPicPr");

			System.Xml.Linq.XElement cNvPr = new System.Xml.Linq.XElement(
				XmlNamespaces.Drawing + "cNvPr");
			// The id taken from NextRelationId also names unnamed pictures: if Name is null or
			// empty and the id is 3, the name becomes "Picture 3".
			int index = xmlns.NextRelationId();
			cNvPr.Add(new System.Xml.Linq.XAttribute("id", index));
			string name = Name;
			if (string.IsNullOrEmpty(name))
			{
				name = string.Format("Picture {0}", index);
			}
			cNvPr.Add(new System.Xml.Linq.XAttribute("name", name));
			if (!string.IsNullOrEmpty(Description))
			{
				cNvPr.Add(new System.Xml.Linq.XAttribute("descr", Description));
			}
			if (Hidden != null)
			{
				cNvPr.Add(new System.Xml.Linq.XAttribute("hidden", (bool)Hidden));
			}
			nvPicPr.Add(cNvPr);

			nvPicPr.Add(new System.Xml.Linq.XElement(XmlNamespaces.Drawing + "cNvPicPr"));

			content.Add(nvPicPr);

			// The image URI is made relative to the drawing part and used to find the drawing's
			// existing relationship to the image. That relationship's Id becomes the r:embed value
			// that links the blip to the image part.
			System.Uri picSourceUri = xmlns.GetUri(Source);
			OpcPartPackage drawingFile = xmlns.Package.GetPart(xmlns.GetUri(drawing));
			System.Uri relativeUri = PackageUtils.GetRelativeUri(picSourceUri, drawingFile.Uri);
			PackageRelationship pictureFile = drawingFile.FindRelationship(relativeUri);

			System.Xml.Linq.XElement blipFill = new System.Xml.Linq.XElement(
				XmlNamespaces.Drawing + "blipFill");
			System.Xml.Linq.XElement blip = new System.Xml.Linq.XElement(
				XmlNamespaces.DrawingMain + "blip");
			// Declares the r prefix for the relationships namespace on the blip, so the embed
			// attribute is written with that prefix.
			blip.Add(new System.Xml.Linq.XAttribute(
				System.Xml.Linq.XNamespace.Xmlns + "r",
				XmlNamespaces.Relationships));
			blip.Add(new System.Xml.Linq.XAttribute(
				XmlNamespaces.Relationships + "embed",
				pictureFile.Id));
			blipFill.Add(blip);
			blipFill.Add(new System.Xml.Linq.XElement(
				XmlNamespaces.DrawingMain + StringResources.Lookup(17917)));
			// The stretch element with fillRect makes the image fill the whole anchored rectangle.
			blipFill.Add(new System.Xml.Linq.XElement(
				XmlNamespaces.DrawingMain + "stretch",
				new System.Xml.Linq.XElement(
					XmlNamespaces.DrawingMain + "fillRect")));
			content.Add(blipFill);

			System.Xml.Linq.XElement spPr = new System.Xml.Linq.XElement(
				XmlNamespaces.Drawing + "spPr");
			// A transform carrying rot is added only when a rotation is set, converted by
			// PackageUtils.ToAngleUnits; the rectangle preset geometry is always written.
			if (RotationAngle != null)
			{
				spPr.Add(new System.Xml.Linq.XElement(
					XmlNamespaces.DrawingMain + "xfrm",
					new System.Xml.Linq.XAttribute("rot",
						PackageUtils.ToAngleUnits((double)RotationAngle))));
			}
			spPr.Add(new System.Xml.Linq.XElement(
				XmlNamespaces.DrawingMain + "prstGeom",
				new System.Xml.Linq.XAttribute("prst", "rect")));
			content.Add(spPr);
			pic.Add(content);

			System.Xml.Linq.XElement clientData = new System.Xml.Linq.XElement(
				XmlNamespaces.Drawing + "clientData");
			// The lock and print flags are attributes of clientData, and are omitted when null.
			if (LocksWithSheet != null)
			{
				clientData.Add(new System.Xml.Linq.XAttribute("fLocksWithSheet",
					(bool)LocksWithSheet));
			}
			if (PrintsWithSheet != null)
			{
				clientData.Add(new System.Xml.Linq.XAttribute("fPrintsWithSheet",
					(bool)PrintsWithSheet));
			}
			pic.Add(clientData);

			// The pic element is attached to the given anchor before it is returned.
			twoCellAnchor.Add(pic);

			return pic;
		}
	}
}
