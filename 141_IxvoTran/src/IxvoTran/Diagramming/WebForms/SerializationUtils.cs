/*
 * Rebuilds diagram items, nodes, brushes and handle styles from the dictionaries a
 * JavaScriptSerializer makes out of client-side state. DeserializeDiagramNode first runs
 * DeserializeDiagramItem for the shared item properties, then applies node fields. Both methods
 * branch on the view's ClientSideMode: Canvas reads many optional keys, while Raster reads a few
 * and handles units and coordinates differently. Nested values such as fonts, rectangles, padding,
 * effects and labels are rebuilt by serializing the fragment back to JSON and deserializing it as
 * the target type. Most keys are optional, so a missing or null value leaves the property as it
 * was.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Web.Script.Serialization;
using IxvoTran.Drawing;


namespace IxvoTran.Diagramming.WebForms
{
	public static class SerializationUtils
	{

		internal static void DeserializeDiagramItem(DiagramItem item, IDictionary<string, object> dictionary, JavaScriptSerializer serializer, DiagramView orgDiag)
		{
			// "index" is required, so a missing key throws; IConvertible with the invariant
			// culture accepts whichever numeric type the serializer produced, such as int or
			// decimal.
			item.ZIndex = ((IConvertible)dictionary["index"]).ToInt32(CultureInfo.InvariantCulture);

			if (dictionary.ContainsKey("tag"))
				if (dictionary["tag"] != null)
					item.Tag = dictionary["tag"];

			if (dictionary.ContainsKey("vis"))
				if (dictionary["vis"] != null)
					item.Visible = Boolean.Parse(dictionary["vis"].ToString());

			// Without a view, only index, tag and visibility are applied.
			if (orgDiag != null)
			{
				// Unlike the optional check above, "vis" and "stored" must be present and non-null
				// here, or the lookup or ToString throws.
				orgDiag.SetClientProperty(item, "vis", Boolean.Parse(dictionary["vis"].ToString()));
				orgDiag.SetClientProperty(item, "stored", Boolean.Parse(dictionary["stored"].ToString()));

				if (orgDiag.ClientSideMode == ClientSideMode.Canvas)
				{
					if (dictionary.ContainsKey("id"))
						if (dictionary["id"] != null)
							item.Id = dictionary["id"];

					if (dictionary.ContainsKey("brush"))
						if (dictionary["brush"] != null)
							item.Brush = DeserializeBrush(serializer, dictionary["brush"]);

					if (dictionary.ContainsKey("pen_color"))
						if (dictionary["pen_color"] != null)							
							item.Pen = new Pen(ConverterUtils.StringToColor(dictionary["pen_color"].ToString()));

					// Starting from the current pen keeps a colour set from "pen_color"; the black
					// pen is only a fallback when the item has none.
					Pen pen = item.Pen != null ? item.Pen : new Pen(System.Drawing.Color.Black);
					// Records whether any pen key was applied, so that a fallback pen is assigned
					// only when at least one setting was read.
					bool createNewObject = false;

					if (dictionary.ContainsKey("pen_width"))
						if (dictionary["pen_width"] != null)
						{
							pen.Width = ((IConvertible)dictionary["pen_width"]).ToSingle(CultureInfo.InvariantCulture);
							createNewObject = true;
						}

					if (dictionary.ContainsKey("pen_style"))
						if (dictionary["pen_style"] != null)
						{
							// Unboxing straight to the enum needs a boxed int; a value boxed as
							// another numeric type throws InvalidCastException.
							pen.DashStyle = (System.Drawing.Drawing2D.DashStyle)dictionary["pen_style"];
							createNewObject = true;
						}

					if (dictionary.ContainsKey("pen_dashpattern"))
						if (dictionary["pen_dashpattern"] != null)
						{
							// The pattern arrives as an ArrayList of numbers; each entry is
							// converted to float, so [4, 2] becomes {4f, 2f}.
							object[] rawPattern = ((System.Collections.ArrayList)dictionary["pen_dashpattern"]).ToArray();

							float[] floatPattern = new float[rawPattern.Length];
							for (int i = 0, n = rawPattern.Length; i < n; i++)
							{
								floatPattern[i] = ((IConvertible)rawPattern[i]).ToSingle(CultureInfo.InvariantCulture);
							}

							pen.DashPattern = floatPattern;
							createNewObject = true;
						}

					if (dictionary.ContainsKey("pen_dashoffset"))
						if (dictionary["pen_dashoffset"] != null)
						{
							pen.DashOffset = ((IConvertible)dictionary["pen_dashoffset"]).ToSingle(CultureInfo.InvariantCulture);
							createNewObject = true;
						}

					if (createNewObject)
						item.Pen = pen;

					if (dictionary.ContainsKey("txtcolor"))
						if (dictionary["txtcolor"] != null)
							item.TextBrush = new SolidBrush(ConverterUtils.StringToColor(dictionary["txtcolor"].ToString()));

					if (dictionary.ContainsKey("ignore_layout"))
						if (dictionary["ignore_layout"] != null)
							item.IgnoreLayout = (bool)dictionary["ignore_layout"];

					if (dictionary.ContainsKey("locked"))
						if (dictionary["locked"] != null)
							item.Locked = (bool)dictionary["locked"];

					if (dictionary.ContainsKey("tooltip"))
						if (dictionary["tooltip"] != null)
							item.ToolTip = dictionary["tooltip"].ToString();

					if (dictionary.ContainsKey("href"))
						if (dictionary["href"] != null)
							item.HyperLink = dictionary["href"].ToString();

					if (dictionary.ContainsKey("txt_pad"))
						if (dictionary["txt_pad"] != null)
							item.TextPadding = serializer.Deserialize<Thickness>(serializer.Serialize(dictionary["txt_pad"]));

					if (dictionary.ContainsKey("shadow_color"))
						if (dictionary["shadow_color"] != null)
							item.ShadowBrush = new SolidBrush(ConverterUtils.StringToColor(dictionary["shadow_color"].ToString()));

					if (dictionary.ContainsKey("shadow_dx"))
						if (dictionary["shadow_dx"] != null)
						{
							float dx = ((IConvertible)dictionary["shadow_dx"]).ToSingle(CultureInfo.InvariantCulture);
							// Canvas mode sends shadow offsets in pixels, so they are converted
							// into the diagram's measure unit.
							item.ShadowOffsetX = InternalUtils.ConvertUnits(dx, MeasureUnit.Pixel, orgDiag.Diagram.MeasureUnit);
						}

					if (dictionary.ContainsKey("shadow_dy"))
						if (dictionary["shadow_dy"] != null)
						{
							float dy = ((IConvertible)dictionary["shadow_dy"]).ToSingle(CultureInfo.InvariantCulture);
							item.ShadowOffsetY = InternalUtils.ConvertUnits(dy, MeasureUnit.Pixel, orgDiag.Diagram.MeasureUnit);
						}

					if (dictionary.ContainsKey("font"))
						if (dictionary["font"] != null)
							item.Font = serializer.Deserialize<System.Drawing.Font>(serializer.Serialize(dictionary["font"]));

					#region Traits
					if (dictionary.ContainsKey("layout_traits"))
						if (dictionary["layout_traits"] != null)
							foreach (KeyValuePair<string, object> keyValuePair in (IDictionary<string, object>)dictionary["layout_traits"])
							{
								// Each recognised key adds one layout trait with the raw value;
								// unrecognised keys are ignored.
								if (keyValuePair.Key == "tree")
									item.LayoutTraits.Add(IxvoTran.Layout.TreeLayoutTraits.LinkStyle, keyValuePair.Value);

								if (keyValuePair.Key == "spring")
									item.LayoutTraits.Add(IxvoTran.Layout.SpringLayoutTraits.LinkType, keyValuePair.Value);

								if (keyValuePair.Key == "sw_ptype")
									item.LayoutTraits.Add(IxvoTran.Layout.SwimlaneLayoutTraits.PhaseType, keyValuePair.Value);

								if (keyValuePair.Key == "sw_retainbounds")
									item.LayoutTraits.Add(IxvoTran.Layout.SwimlaneLayoutTraits.RetainBounds, keyValuePair.Value);

								if (keyValuePair.Key == "layered")
									item.LayoutTraits.Add(IxvoTran.Layout.LayeredLayoutTraits.LinkStyle, keyValuePair.Value);

								if (keyValuePair.Key == "hier")
									item.LayoutTraits.Add(IxvoTran.Layout.HierarchicalLayoutTraits.LinkStyle, keyValuePair.Value);
							}
					#endregion

					// Returning here keeps the Raster branch from also running.
					return;
				}

				if (orgDiag.ClientSideMode == ClientSideMode.Raster)
				{
					// In Raster mode the offsets are stored as sent, with no unit conversion.
					if (dictionary.ContainsKey("shadow_dx"))
						if (dictionary["shadow_dx"] != null)
							item.ShadowOffsetX = ((IConvertible)dictionary["shadow_dx"]).ToSingle(CultureInfo.InvariantCulture);

					if (dictionary.ContainsKey("shadow_dy"))
						if (dictionary["shadow_dy"] != null)
							item.ShadowOffsetY = ((IConvertible)dictionary["shadow_dy"]).ToSingle(CultureInfo.InvariantCulture);
				}

			}
		}

		internal static void DeserializeDiagramNode(DiagramNode node, IDictionary<string, object> dictionary, JavaScriptSerializer serializer, DiagramView orgDiag)
		{
			// Shared item properties come first; the early return in DeserializeDiagramItem only
			// ends that call, so node fields are still read here.
			DeserializeDiagramItem(node, dictionary, serializer, orgDiag);

			if (orgDiag != null)
			{
				if (orgDiag.ClientSideMode == ClientSideMode.Canvas)
				{
					if (dictionary.ContainsKey("rect"))
						if (dictionary["rect"] != null)
							node.Bounds = serializer.Deserialize<System.Drawing.RectangleF>(serializer.Serialize(dictionary["rect"]));

					if (dictionary.ContainsKey("ahs"))
						if (dictionary["ahs"] != null)
							node.EnabledHandles = (AdjustmentHandles)dictionary["ahs"];
										
					if (dictionary.ContainsKey("hst"))
						if (dictionary["hst"] != null)
							node.HandlesStyle = (HandlesStyle)dictionary["hst"];

					if (dictionary.ContainsKey("expa"))
						if (dictionary["expa"] != null)
							node.Expandable = (bool)dictionary["expa"];

					if (dictionary.ContainsKey("exp"))
						if (dictionary["exp"] != null)
							node.SetExpandedFlag((bool)dictionary["exp"]);

					if (dictionary.ContainsKey("in_links"))
						if (dictionary["in_links"] != null)
							node.AllowIncomingLinks = (bool)dictionary["in_links"];

					if (dictionary.ContainsKey("out_links"))
						if (dictionary["out_links"] != null)
							node.AllowOutgoingLinks = (bool)dictionary["out_links"];

					if (dictionary.ContainsKey("obstacle"))
						if (dictionary["obstacle"] != null)
							node.Obstacle = (bool)dictionary["obstacle"];

					if (dictionary.ContainsKey("angle"))
						if (dictionary["angle"] != null)
							node.RotationAngle = ((IConvertible)dictionary["angle"]).ToSingle(CultureInfo.InvariantCulture);

					if (dictionary.ContainsKey("ancs"))
						if (dictionary["ancs"] != null)
							node.AnchorPattern = serializer.Deserialize<AnchorPattern>(serializer.Serialize(dictionary["ancs"]));

					if (dictionary.ContainsKey("effects"))
						if (dictionary["effects"] != null)
						{
							// Each effect is first read as a plain dictionary to inspect "type": a
							// null entry adds null, "aero" and "glass" become typed effects, and
							// other types are skipped. An entry without "type" throws.
							object[] effects = ((System.Collections.ArrayList)dictionary["effects"]).ToArray();

							for (int i = 0, n = effects.Length; i < n; i++)
							{
								Dictionary<string, object> serializedEffect = serializer.Deserialize<Dictionary<string, object>>(serializer.Serialize(effects[i]));

								if (serializedEffect == null)
									node.Effects.Add(null);
								else if (serializedEffect["type"].ToString() == "aero")
								{
									var effect = serializer.Deserialize<AeroEffect>(serializer.Serialize(effects[i]));
									node.Effects.Add(effect);
								}
								else if (serializedEffect["type"].ToString() == "glass")
								{
									var effect = serializer.Deserialize<GlassEffect>(serializer.Serialize(effects[i]));
									node.Effects.Add(effect);
								}
							}
						}

					if (dictionary.ContainsKey("labels"))
						if (dictionary["labels"] != null)
						{
							// Labels are deserialized one by one and added in the order they
							// arrive.
							object[] labels = ((System.Collections.ArrayList)dictionary["labels"]).ToArray();

							for (int i = 0, n = labels.Length; i < n; i++)
							{
								NodeLabel label = serializer.Deserialize<NodeLabel>(serializer.Serialize(labels[i]));
								node.AddLabel(label);
							}
						}

					return;
				}

				if (orgDiag.ClientSideMode == ClientSideMode.Raster)
				{
					// Raster mode requires "rect", "angle", "ahs" and "hst"; if any is missing,
					// the lookup throws.
					node.Bounds = orgDiag.ClientToDoc(serializer.Deserialize<System.Drawing.RectangleF>(serializer.Serialize(dictionary["rect"])));					
					node.RotationAngle = ((IConvertible)dictionary["angle"]).ToSingle(CultureInfo.InvariantCulture);
					// Enum.Parse reads the value's text, so either a member name or a numeric
					// string such as "3" is accepted.
					node.EnabledHandles = (AdjustmentHandles)System.Enum.Parse(typeof(AdjustmentHandles), dictionary["ahs"].ToString());

					if (dictionary.ContainsKey("brush"))
						if (dictionary["brush"] != null)
							node.Brush = serializer.Deserialize<Brush>(serializer.Serialize(dictionary["brush"]));

					node.HandlesStyle = (HandlesStyle)System.Enum.Parse(typeof(HandlesStyle), dictionary["hst"].ToString());
				}
			}
		}

		/// <summary>
		/// Returns null for null input, a SolidBrush for a colour string, and for any other value a
		/// Brush rebuilt by round-tripping it through the serializer.
		/// </summary>
		public static Brush DeserializeBrush(JavaScriptSerializer serializer, object json)
		{
			if (json != null)
			{
				Brush brush = null;

				// The exact type check sends only real strings to the colour path; every other
				// JSON value goes to the serializer.
				if (json.GetType() == typeof(string))
					brush = new SolidBrush(ConverterUtils.StringToColor(json.ToString()));
				else
					brush = serializer.Deserialize<Brush>(serializer.Serialize(json));

				return brush;
			}
			else
				return null;
		}

		/// <summary>
		/// Every key is optional; all five brushes accept either a colour string or a brush object
		/// through DeserializeBrush.
		/// </summary>
		public static void DeserializeHandlesStyle(HandlesVisualStyle style, IDictionary<string, object> dictionary, JavaScriptSerializer serializer)
		{
			if (dictionary.ContainsKey("hb"))
				if (dictionary["hb"] != null)
					style.HandleBrush = DeserializeBrush(serializer, dictionary["hb"]);

			if (dictionary.ContainsKey("hab"))
				if (dictionary["hab"] != null)
					style.HatchBrush = DeserializeBrush(serializer, dictionary["hab"]);

			if (dictionary.ContainsKey("pb"))
				if (dictionary["pb"] != null)
					style.PatternBrush = DeserializeBrush(serializer, dictionary["pb"]);

			if (dictionary.ContainsKey("cpb"))
				if (dictionary["cpb"] != null)
					style.ControlPointBrush = DeserializeBrush(serializer, dictionary["cpb"]);

			if (dictionary.ContainsKey("rhb"))
				if (dictionary["rhb"] != null)
					style.RotationHandleBrush = DeserializeBrush(serializer, dictionary["rhb"]);

			if (dictionary.ContainsKey("hpen"))
				if (dictionary["hpen"] != null)
					style.HandlePen = new Pen(ConverterUtils.StringToColor(dictionary["hpen"].ToString()));

			// The width is applied only when a pen exists, either one just created from "hpen" or
			// one already on the style. Reading "hpen" first matters, or a new pen would replace
			// the width.
			if (dictionary.ContainsKey("hpenw"))
				if (dictionary["hpenw"] != null)
					if (style.HandlePen != null)
						style.HandlePen.Width = ((IConvertible)dictionary["hpenw"]).ToSingle(CultureInfo.InvariantCulture);

			// A present but null "dpen" leaves the existing dash pen untouched.
			if (dictionary.ContainsKey("dpen"))
				if (dictionary["dpen"] != null)
					style.DashPen = new Pen(ConverterUtils.StringToColor(dictionary["dpen"].ToString()));

			// As with the handle pen, the width applies to whichever dash pen is in place after
			// "dpen" has been read, and is skipped when there is none.
			if (dictionary.ContainsKey("dpw"))
				if (dictionary["dpw"] != null)
					if (style.DashPen != null)
						style.DashPen.Width = ((IConvertible)dictionary["dpw"]).ToSingle(CultureInfo.InvariantCulture);
		}
	}
}
