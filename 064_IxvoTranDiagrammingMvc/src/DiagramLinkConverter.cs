using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Web.Script.Serialization;

namespace IxvoTran.Diagramming.Mvc
{
	/// <summary>
	/// Converts DiagramLink instances into dictionaries.
	/// </summary>
	public class DiagramLinkConverter : DiagramItemConverter
	{
		private DiagramView diagramView;

		/// <summary>
		/// Initializes a new instance of <see cref="DiagramLinkConverter"/> class.
		/// </summary>
		/// <param name="view"><see cref="DiagramView"/> that owns the diagram that contains the links to serialize.</param>
		public DiagramLinkConverter(DiagramView view)
			: base(view)
		{
			diagramView = view;
		}

		/// <summary>
		/// Gets a collection of supported types.
		/// </summary>
		/// <remarks>
		/// This object is serialized using the following format:
		/// <code>
		/// <![CDATA[
		/// {
		/// "id": <system-wide unique id>,
		/// "origin": <id of the source node>,
		/// "destination": <id of the destination node>,
		/// "originPoint": <coordinates of the origin connection, as a [x,y] string of coordinates relative to the source node's size, optional>,
		/// "destinationPoint": <coordinates of the destination connection, as a [x,y] string of coordinates relative to the destination node's size, optional>,
		/// "originIndex": <index of origin table row or tree view node, optional>,
		/// "destinationIndex": <index of destination table row or tree view node, optional>,
		/// "points": [array of absolute control points, as [x,y] strings],
		/// "originAnchor": <id of origin anchor point>,
		/// "destinationAnchor": <id of destination anchor point>,
		/// "text": <text label,
		/// "textStyle": <textStyle enumeration value,
		/// "textAlignment": <text alignment enumeration value>,
		/// "textLineAlignment": <text line alignment enumeration value>,
		/// "baseShape": <id of base shape>,
		/// "headShape": <id of head shape,
		/// "baseShapeSize": <base shape size in screen pixels>,
		/// "headShapeSize": <head shape size in screen pixels>,
		/// "baseBrush": {
		/// 	"color": <color constant, optional if 'gradient' is defined>,
		/// 	"gradient": {
		///			"color2": <second color constant,
		///			"color2Pos": <position followed by second color,
		///			"color3": <third color constant, optional>,
		///			"color3Pos": <position followed by third color, optional>
		///		},
		///		"angle": <angle of linear gradient from zero to 360>
		///	},
		///	"headBrush": {
		/// 	"color": <color constant, optional if 'gradient' is defined>,
		/// 	"gradient": {
		///			"color2": <second color constant,
		///			"color2Pos": <position followed by second color,
		///			"color3": <third color constant, optional>,
		///			"color3Pos": <position followed by third color, optional>
		///		},
		///		"angle": <angle of linear gradient from zero to 360>
		///	},
		///	"headPen": {
		///		"color": <color constant, optional if "brush" is defined>,
		///		"brush": {
		/// 		"color": <color constant, optional if 'gradient' is defined>,
		/// 		"gradient": {
		///				"color2": <second color constant,
		///				"color2Pos": <position followed by second color,
		///				"color3": <third color constant, optional>,
		///				"color3Pos": <position followed by third color, optional>
		///			},
		///			"angle": <angle of linear gradient from zero to 360>
		///		},
		///		"width": <width of the line>,
		///		"dashStyle": <dashStyle enumeration value, optional>
		///	},
		///	"shape": <basic link shape, enumeration value,
		///	"dynamic": <Boolean value indicating whether link is dynamic,
		///	"autoroute": <Boolean value indicating whether AutoRoute is on,
		///	"CascadeStartHorizontal": <Boolean value indicating whether the start segment is horizontal,
		///	"Labels": <list of serialized labels, see below>
		/// }
		/// ]]>
		/// </code>
		/// The serialized labels list consists of labels with the following properties:
		/// <code>
		/// <![CDATA[
		/// {
		/// "distance": <distation from link origin, from zero to one>,
		/// "offset": <offset from the link, as [x,y] coordinate pair>,
		/// "alignment": <alignment enumeration value,
		/// "parent": <Boolean value indicating whether the parent node's transformation should be applied>,
		/// "text": <label text,
		/// "textAlignment": <text alignment enumeration value>,
		/// "textStyle": <textStyle enumeration value,
		/// "textLineAlignment": <line text alignment enumeration value>,
		/// "brush": {
		/// 	"color": <color constant, optional if 'gradient' is defined>,
		/// 	"gradient": {
		///			"color2": <second color constant,
		///			"color2Pos": <position followed by second color,
		///			"color3": <third color constant, optional>,
		///			"color3Pos": <position followed by third color, optional>
		///		},
		///		"angle": <angle of linear gradient from zero to 360>
		///	},
		///	"pen": {
		///		"color": <color constant, optional if "brush" is defined>,
		///		"brush": {
		/// 		"color": <color constant, optional if 'gradient' is defined>,
		/// 		"gradient": {
		///				"color2": <second color constant,
		///				"color2Pos": <position followed by second color,
		///				"color3": <third color constant, optional>,
		///				"color3Pos": <position followed by third color, optional>
		///			},
		///			"angle": <angle of linear gradient from zero to 360>
		///		},
		///		"width": <width of the line>,
		///		"dashStyle": <dashStyle enumeration value, optional>
		///	}
		/// }
		/// ]]>
		/// </code>
		/// </remarks>
		public override IEnumerable<System.Type> SupportedTypes
		{
			get
			{
				// Only DiagramLink is listed, and the list does not include other types.
				return new List<System.Type>(new System.Type[] { typeof(DiagramLink) });
			}
		}

		/// <summary>
		/// Deserializes a <see cref="DiagramLink"/> model from a dictionary.
		/// </summary>
		/// <param name="dictionary">Dictionary to deserialize from.</param>
		/// <param name="type">Type of the object to deserialize.</param>
		/// <param name="serializer">Serializer to use.</param>
		/// <returns>New <see cref="DiagramLink"/> object.</returns>
		public override object Deserialize(IDictionary<string, object> dictionary, System.Type type, JavaScriptSerializer serializer)
		{
			// Registers the p and e converters on every call, so nested values below that are
			// round-tripped through the serializer can be converted. This happens before any such
			// round-trip.
			serializer.RegisterConverters(new JavaScriptConverter[] {
				new p(),
				new e()
			});
			// The link is created from the requested type, so that type must have a constructor
			// taking a Diagram.
			DiagramLink link = (DiagramLink)System.Activator.CreateInstance(type, new object[] { diagramView.Diagram });

			// Gives the new link placeholder connections to a DummyNode before the shared fields
			// are read, so the link is never left without an origin or destination connection. The
			// origin sits at relative (0,0) and the destination at (1,1).
			link.OriginConnection = ((DiagramNode)new DummyNode(diagramView.Diagram)).CreateConnectionPoint(link, new PointF(0, 0), false);
			link.DestinationConnection = ((DiagramNode)new DummyNode(diagramView.Diagram)).CreateConnectionPoint(link, new PointF(1, 1), true);

			ad.cn(link, dictionary, serializer, diagramView);

			// Values stored through the view are applied only when a view exists. Without one they
			// are dropped silently.
			if (diagramView != null)
			{
				if (dictionary.ContainsKey(ai.ow(21039)) &&
					dictionary[ai.ow(21039)] != null)
				{
					// Shape is set here, before the control points are read, so the polyline check
					// further down sees the received shape rather than the default.
					link.Shape = (LinkShape)dictionary[ai.ow(21039)];
					diagramView.ip(link, ai.ow(21039), (LinkShape)dictionary[ai.ow(21039)]);
				}
				if (dictionary.ContainsKey(ai.ow(23916)) && dictionary[ai.ow(23916)] != null)
				{
					diagramView.ip(link, ai.ow(23916), (int)dictionary[ai.ow(23916)]);
				}
				if (dictionary.ContainsKey(ai.ow(23714)) && dictionary[ai.ow(23714)] != null)
				{
					diagramView.ip(link, ai.ow(23714), (int)dictionary[ai.ow(23714)]);
				}
			}

			if (dictionary.ContainsKey(ai.ow(24511)) && dictionary[ai.ow(24511)] != null)
			{
				var list = (ArrayList)dictionary[ai.ow(24511)];
				var arr = list.ToArray();

				// Received points replace the link's existing points instead of being appended to
				// them. An absent or null points entry keeps the points the link already has.
				link.ControlPoints.Clear();
				for (int i = 0, c = arr.Length; i < c; i++)
				{
					// Each entry is serialized and then deserialized again to turn the generic
					// JSON value into a PointF through the registered converters.
					PointF pf = serializer.Deserialize<PointF>(serializer.Serialize(arr[i]));
					link.ControlPoints.Add(pf);
				}
			}

			// A polyline whose point count minus one is not a multiple of three gets one segment
			// per gap. For example, 5 points give 4 segments. 7 points give 6 % 3 == 0, so
			// SegmentCount is left as it is.
			if (link.Shape == LinkShape.Polyline && ((link.ControlPoints.Count - 1) % 3 != 0))
			{
				link.SegmentCount = link.ControlPoints.Count - 1;
			}

			if (diagramView != null)
			{
				if (dictionary.ContainsKey(ai.ow(24475)) &&
					dictionary[ai.ow(24475)] != null)
				{
					diagramView.ip(link, ai.ow(22840), (PointF)serializer.Deserialize<PointF>(serializer.Serialize(dictionary[ai.ow(24475)])));
				}

				if (dictionary.ContainsKey(ai.ow(22706)) &&
					dictionary[ai.ow(22706)] != null)
				{
					diagramView.ip(link, ai.ow(22671), (PointF)serializer.Deserialize<PointF>(serializer.Serialize(dictionary[ai.ow(22706)])));
				}

				if (dictionary.ContainsKey(ai.ow(22762)) &&
					dictionary[ai.ow(22762)] != null)
				{
					diagramView.ip(link, ai.ow(22762), (int)dictionary[ai.ow(22762)]);
				}

				if (dictionary.ContainsKey(ai.ow(17768)) &&
					dictionary[ai.ow(17768)] != null)
				{
					diagramView.ip(link, ai.ow(17768), (int)dictionary[ai.ow(17768)]);
				}
			}

			if (dictionary.ContainsKey(ai.ow(17736)) && dictionary[ai.ow(17736)] != null)
			{
				((DiagramItem)link).Text = dictionary[ai.ow(17736)].ToString();
			}

			if (dictionary.ContainsKey(ai.ow(18370)) && dictionary[ai.ow(18370)] != null)
			{
				link.TextStyle = (LinkTextStyle)dictionary[ai.ow(18370)];
			}

			if (dictionary.ContainsKey(ai.ow(18030)) && dictionary[ai.ow(18030)] != null)
			{
				link.TextAlignment = (StringAlignment)dictionary[ai.ow(18030)];
			}

			if (dictionary.ContainsKey(ai.ow(16531)) && dictionary[ai.ow(16531)] != null)
			{
				((DiagramItem)link).TextFormat.LineAlignment = (StringAlignment)dictionary[ai.ow(16531)];
			}

			if (dictionary.ContainsKey(ai.ow(16614)) && dictionary[ai.ow(16614)] != null)
			{
				link.AutoRoute = (bool)dictionary[ai.ow(16614)];
			}

			if (dictionary.ContainsKey(ai.ow(16577)) && dictionary[ai.ow(16577)] != null)
			{
				var list = (ArrayList)dictionary[ai.ow(16577)];
				var arr = list.ToArray();

				for (int i = 0, c = arr.Length; i < c; i++)
				{
					LinkLabel label = serializer.Deserialize<LinkLabel>(serializer.Serialize(arr[i]));
					// Labels are added in the order received. The link is new, so it ends up with
					// only these labels.
					link.AddLabel(label);
				}
			}

			if (dictionary.ContainsKey(ai.ow(17002)))
			{
				// Unlike most keys, a key that is present with a null value clears the base shape.
				// A missing key leaves the shape unchanged.
				link.BaseShape = dictionary[ai.ow(17002)] != null ? Shape.FromId(dictionary[ai.ow(17002)].ToString()) : null;
			}

			if (dictionary.ContainsKey(ai.ow(19818)))
			{
				// A present key with a null value clears the head shape. A missing key leaves it
				// unchanged.
				link.HeadShape = dictionary[ai.ow(19818)] != null ? Shape.FromId(dictionary[ai.ow(19818)].ToString()) : null;
			}

			if (dictionary.ContainsKey(ai.ow(19617)) && dictionary[ai.ow(19617)] != null)
			{
				// JSON numbers can arrive as int or decimal, so they are converted with the
				// invariant culture to avoid a decimal-separator dependency.
				link.BaseShapeSize = System.Convert.ToSingle(dictionary[ai.ow(19617)], System.Globalization.CultureInfo.InvariantCulture);
			}

			if (dictionary.ContainsKey(ai.ow(19641)) && dictionary[ai.ow(19641)] != null)
			{
				link.HeadShapeSize = System.Convert.ToSingle(dictionary[ai.ow(19641)], System.Globalization.CultureInfo.InvariantCulture);
			}

			if (dictionary.ContainsKey(ai.ow(19600)) && dictionary[ai.ow(19600)] != null)
			{
				link.BaseBrush = ad.cp(serializer, dictionary[ai.ow(19600)]);
			}

			if (dictionary.ContainsKey(ai.ow(19614)) && dictionary[ai.ow(19614)] != null)
			{
				link.HeadBrush = ad.cp(serializer, dictionary[ai.ow(19614)]);
			}

			if (dictionary.ContainsKey(ai.ow(19709)) && dictionary[ai.ow(19709)] != null)
			{
				// HeadPen is created here first, because the width and dash style below are
				// applied only when a pen exists.
				link.HeadPen = new IxvoTran.Drawing.Pen(ad.cp(serializer, dictionary[ai.ow(19709)]));
			}

			// A width that arrives without a usable pen is ignored.
			if (dictionary.ContainsKey(ai.ow(19668)) && dictionary[ai.ow(19668)] != null &&
				link.HeadPen != null)
			{
				link.HeadPen.Width = System.Convert.ToSingle(dictionary[ai.ow(19668)], System.Globalization.CultureInfo.InvariantCulture);
			}

			if (dictionary.ContainsKey(ai.ow(20208)) && dictionary[ai.ow(20208)] != null &&
				link.HeadPen != null)
			{
				link.HeadPen.DashStyle = (DashStyle)dictionary[ai.ow(20208)];
			}

			if (dictionary.ContainsKey(ai.ow(18536)) && dictionary[ai.ow(18536)] != null)
			{
				((DiagramItem)link).Style = (DiagramItemStyle)serializer.Deserialize<DiagramLinkStyle>(serializer.Serialize(dictionary[ai.ow(18536)]));
			}

			if (diagramView != null)
			{
				if (dictionary.ContainsKey(ai.ow(18520)) &&
					dictionary[ai.ow(18520)] != null)
				{
					diagramView.ip(link, ai.ow(18520), (int)dictionary[ai.ow(18520)]);
				}
				if (dictionary.ContainsKey(ai.ow(18569)) && dictionary[ai.ow(18569)] != null)
				{
					diagramView.ip(link, ai.ow(18569), (int)dictionary[ai.ow(18569)]);
				}
			}

			if (dictionary.ContainsKey(ai.ow(19136)) && dictionary[ai.ow(19136)] != null)
			{
				link.Dynamic = (bool)dictionary[ai.ow(19136)];
			}

			return link;
		}

		/// <summary>
		/// Serializes a <see cref="DiagramLink"/> object to a dictionary.
		/// </summary>
		/// <param name="obj"><see cref="DiagramLink"/> object to serialize.</param>
		/// <param name="serializer">Serializer to use.</param>
		/// <returns>Serialization dictionary.</returns>
		public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
		{
			serializer.RegisterConverters(new JavaScriptConverter[] { new p(), new e() });

			var dict = base.Serialize(obj, serializer);
			var link = (DiagramLink)obj;

			// -1 marks ids that cannot be resolved because no view is available. The same rule
			// applies to the origin and destination.
			dict.Add(ai.ow(30352), diagramView != null ? diagramView.im(link) : -1);
			dict.Add(ai.ow(28950), diagramView != null ? diagramView.im(link.Origin) : -1);
			dict.Add(ai.ow(31903), diagramView != null ? diagramView.im(link.Destination) : -1);
			if (link.OriginConnection != null)
				dict.Add(ai.ow(32631), link.OriginConnection.RelativePosition);
			if (link.DestinationConnection != null)
				dict.Add(ai.ow(32580), link.DestinationConnection.RelativePosition);
			// Row or node indexes are written only for table and tree view nodes. Other node types
			// have no such index to send.
			if (link.Origin is TableNode || link.Origin is TreeViewNode)
				dict.Add(ai.ow(30978), link.OriginIndex);
			if (link.Destination is TableNode || link.Destination is TreeViewNode)
				dict.Add(ai.ow(31348), link.DestinationIndex);
			// Points are copied into a plain array so the serializer writes them as a JSON list,
			// in control-point order.
			var points = new ArrayList();
			foreach (PointF p in link.ControlPoints)
				points.Add(p);
			dict.Add(ai.ow(31408), points.ToArray());

			dict.Add(ai.ow(31378), link.OriginAnchor);
			dict.Add(ai.ow(31391), link.DestinationAnchor);
			dict.Add(ai.ow(25881), ((DiagramItem)link).Text);
			dict.Add(ai.ow(24617), link.TextStyle);
			dict.Add(ai.ow(24631), link.TextAlignment);
			dict.Add(ai.ow(24601), ((DiagramItem)link).TextFormat.LineAlignment);
			// A missing arrowhead is written as null, which Deserialize reads back as clearing the
			// shape.
			dict.Add(ai.ow(25393), link.BaseShape != null ? link.BaseShape.Id : null);
			dict.Add(ai.ow(25359), link.HeadShape != null ? link.HeadShape.Id : null);
			dict.Add(ai.ow(25491), link.HeadShapeSize);
			dict.Add(ai.ow(25579), link.BaseShapeSize);
			if (link.BaseBrush != null)
				dict.Add(ai.ow(25098), link.BaseBrush);
			if (link.HeadBrush != null)
				dict.Add(ai.ow(25210), link.HeadBrush);
			// Pen width and dash style are sent only together with the pen itself. This matches
			// Deserialize, which needs the pen before it applies them.
			if (link.HeadPen != null)
			{
				dict.Add(ai.ow(25256), ae.ct(link.HeadPen));
				dict.Add(ai.ow(25223), link.HeadPen.Width);
				dict.Add(ai.ow(25306), link.HeadPen.DashStyle);
			}

			// The shape is sent as its integer value, and Deserialize casts it straight back to
			// LinkShape.
			dict.Add(ai.ow(27956), (int)link.Shape);
			dict.Add(ai.ow(27966), link.Dynamic);
			dict.Add(ai.ow(28063), link.AutoRoute);
			dict.Add(ai.ow(28153), link.CascadeStartHorizontal);

			// The labels entry is omitted entirely when the collection is null.
			if (link.Labels != null)
			{
				var labels = new ArrayList();
				foreach (LinkLabel l in link.Labels)
					labels.Add(l);
				dict.Add(ai.ow(27687), labels.ToArray());
			}

			return dict;
		}
	}
}
