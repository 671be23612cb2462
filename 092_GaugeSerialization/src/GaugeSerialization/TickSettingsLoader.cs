/*
 * Applies settings from JavaScriptSerializer dictionaries onto gauge objects that already exist,
 * changing them in place. A key is applied only when it is present and non-null, so any setting
 * the input leaves out keeps the target's current value. Nested values are serialized back to JSON
 * and deserialized as the property's type, so the serializer's own mapping builds them.
 * LoadBaseScale applies the visual-element keys, then the scale keys, then passes each of its
 * three tick settings objects to LoadTickSettings, and finally appends ranges and pointers to the
 * scale's collections.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Web.Script.Serialization;
using IxvoTran;
using IxvoTran.Drawing;
using IxvoTran.Gauges;
using Alignment = IxvoTran.Gauges.Alignment;

namespace GaugeSerialization
{
	internal static class TickSettingsLoader
	{
		/// <summary>
		/// Changes the given tick object rather than building a new one, so values the input omits
		/// stay as they were. Keys are looked up exactly as written, with no case folding done
		/// here.
		/// </summary>
		public static void LoadTickSettings(IxvoTran.Gauges.TickSettings tick, IDictionary<string, object> dict, JavaScriptSerializer serializer)
		{
			if (dict.ContainsKey("count"))
			{
				if (dict["count"] != null)
				{
					// Going through IConvertible accepts a boxed int, a decimal or a numeric
					// string, read with the invariant culture. A fractional value is rounded to
					// the nearest even integer, so 2.5 gives 2 and 3.5 gives 4.
					tick.Count = ((IConvertible)dict["count"]).ToInt32(CultureInfo.InvariantCulture);
				}
			}

			if (dict.ContainsKey("step"))
			{
				if (dict["step"] != null)
				{
					tick.Step = ((IConvertible)dict["step"]).ToSingle(CultureInfo.InvariantCulture);
				}
			}

			if (dict.ContainsKey("tickwidth"))
			{
				if (dict["tickwidth"] != null)
				{
					// The nested value is a plain dictionary, not a Length, so it is turned back
					// into JSON text and parsed again as a Length; the same pattern is used for
					// every structured property below.
					tick.TickWidth = serializer.Deserialize<Length>(serializer.Serialize(dict["tickwidth"]));
				}
			}

			if (dict.ContainsKey("tickheight"))
			{
				if (dict["tickheight"] != null)
				{
					tick.TickHeight = serializer.Deserialize<Length>(serializer.Serialize(dict["tickheight"]));
				}
			}

			if (dict.ContainsKey("fill"))
			{
				if (dict["fill"] != null)
				{
					tick.Fill = serializer.Deserialize<Brush>(serializer.Serialize(dict["fill"]));
				}
			}

			if (dict.ContainsKey("stroke"))
			{
				if (dict["stroke"] != null)
				{
					tick.Stroke = serializer.Deserialize<Pen>(serializer.Serialize(dict["stroke"]));
				}
			}

			if (dict.ContainsKey("showticks"))
			{
				if (dict["showticks"] != null)
				{
					// This is a direct unboxing cast, so the value must already be a boxed bool; a
					// string such as "true" throws InvalidCastException.
					tick.ShowTicks = (bool)(dict["showticks"]);
				}
			}

			if (dict.ContainsKey("showlabels"))
			{
				if (dict["showlabels"] != null)
				{
					tick.ShowLabels = (bool)(dict["showlabels"]);
				}
			}

			if (dict.ContainsKey("labeloffset"))
			{
				if (dict["labeloffset"] != null)
				{
					tick.LabelOffset = serializer.Deserialize<Length>(serializer.Serialize(dict["labeloffset"]));
				}
			}

			if (dict.ContainsKey("tickoffset"))
			{
				if (dict["tickoffset"] != null)
				{
					tick.TickOffset = serializer.Deserialize<Length>(serializer.Serialize(dict["tickoffset"]));
				}
			}

			if (dict.ContainsKey("labelrotation"))
			{
				if (dict["labelrotation"] != null)
				{
					// Unboxing straight to the enum needs a boxed integer of the enum's underlying
					// type; an enum name given as a string throws InvalidCastException instead of
					// being parsed.
					tick.LabelRotation = (LabelRotation)(dict["labelrotation"]);
				}
			}

			if (dict.ContainsKey("fontfamily"))
			{
				if (dict["fontfamily"] != null)
				{
					tick.FontFamily = dict["fontfamily"].ToString();
				}
			}

			if (dict.ContainsKey("fontsize"))
			{
				if (dict["fontsize"] != null)
				{
					tick.FontSize = serializer.Deserialize<Length>(serializer.Serialize(dict["fontsize"]));
				}
			}

			if (dict.ContainsKey("fontstyle"))
			{
				if (dict["fontstyle"] != null)
				{
					// Starting from Regular means any value that is neither numeric nor one of the
					// three names resets the style rather than keeping the tick's earlier one.
					var fontStyle = System.Drawing.FontStyle.Regular;
					int styleValue;

					// For example "Italic" fails this parse, so the style stays Regular, and the
					// check for "Italic" below then adds Italic; "3" parses and becomes Bold plus
					// Italic.
					if (int.TryParse(dict["fontstyle"].ToString(), NumberStyles.Integer, CultureInfo.InvariantCulture, out styleValue))
					{
						fontStyle = (System.Drawing.FontStyle)styleValue;
					}

					// Only one style name is recognised per value: Bold, Italic or Underline.
					// A numeric value, including a combined one such as "3", is taken as the
					// whole style.
					if (dict["fontstyle"].ToString() == "Bold")
					{
						// The name comparisons are ordinal and case-sensitive, so "bold" matches
						// nothing and leaves Regular.
						fontStyle |= System.Drawing.FontStyle.Bold;
					}

					if (dict["fontstyle"].ToString() == "Italic")
					{
						fontStyle |= System.Drawing.FontStyle.Italic;
					}

					if (dict["fontstyle"].ToString() == "Underline")
					{
						fontStyle |= System.Drawing.FontStyle.Underline;
					}

					tick.FontStyle = fontStyle;
				}
			}

			if (dict.ContainsKey("labelforeground"))
			{
				if (dict["labelforeground"] != null)
				{
					// The value is turned into a string before parsing, so a number or a string
					// both reach ParseColor as text.
					tick.LabelForeground = ColorStrings.ParseColor(dict["labelforeground"].ToString());
				}
			}

			if (dict.ContainsKey("labelalignment"))
			{
				if (dict["labelalignment"] != null)
				{
					tick.LabelAlignment = (Alignment)(dict["labelalignment"]);
				}
			}

			if (dict.ContainsKey("tickalignment"))
			{
				if (dict["tickalignment"] != null)
				{
					tick.TickAlignment = (Alignment)(dict["tickalignment"]);
				}
			}

			if (dict.ContainsKey("tickshape"))
			{
				if (dict["tickshape"] != null)
				{
					tick.TickShape = (TickShape)(dict["tickshape"]);
				}
			}

			if (dict.ContainsKey("showmaxvaluetick"))
			{
				if (dict["showmaxvaluetick"] != null)
				{
					// Same unboxing rule as the other enums: the input must be a boxed integer.
					tick.ShowMaxValueTick = (DisplayType)(dict["showmaxvaluetick"]);
				}
			}

			if (dict.ContainsKey("customintervals"))
			{
				if (dict["customintervals"] != null)
				{
					// The value must be an ArrayList, the type the serializer produces for a JSON
					// array; any other type throws here.
					var intervals = ((ArrayList)dict["customintervals"]).ToArray();

					for (int i = 0, len = intervals.Length; i < len; i++)
					{
						var interval = serializer.Deserialize<CustomInterval>(serializer.Serialize(intervals[i]));

						// Intervals are appended to the existing collection, so loading the same
						// input twice adds every interval twice.
						tick.CustomIntervals.Add(interval);
					}
				}
			}
		}

		/// <summary>
		/// Holds the keys shared by visual elements; LoadBaseScale calls it first so a scale picks
		/// them up before its own keys.
		/// </summary>
		public static void LoadVisualElement(IxvoTran.Gauges.VisualElement element, IDictionary<string, object> dict, JavaScriptSerializer serializer)
		{
			if (dict.ContainsKey("fill"))
			{
				if (dict["fill"] != null)
				{
					element.Fill = serializer.Deserialize<Brush>(serializer.Serialize(dict["fill"]));
				}
			}

			if (dict.ContainsKey("stroke"))
			{
				if (dict["stroke"] != null)
				{
					element.Stroke = serializer.Deserialize<Pen>(serializer.Serialize(dict["stroke"]));
				}
			}

			if (dict.ContainsKey("name"))
			{
				if (dict["name"] != null)
				{
					element.Name = dict["name"].ToString();
				}
			}

			if (dict.ContainsKey("x"))
			{
				if (dict["x"] != null)
				{
					// Coordinates are read as float with the invariant culture, so numeric strings
					// use a dot as decimal separator.
					element.X = ((IConvertible)dict["x"]).ToSingle(CultureInfo.InvariantCulture);
				}
			}

			if (dict.ContainsKey("y"))
			{
				if (dict["y"] != null)
				{
					element.Y = ((IConvertible)dict["y"]).ToSingle(CultureInfo.InvariantCulture);
				}
			}

			if (dict.ContainsKey("height"))
			{
				if (dict["height"] != null)
				{
					element.Height = ((IConvertible)dict["height"]).ToSingle(CultureInfo.InvariantCulture);
				}
			}

			if (dict.ContainsKey("margin"))
			{
				if (dict["margin"] != null)
				{
					element.Margin = serializer.Deserialize<Thickness>(serializer.Serialize(dict["margin"]));
				}
			}

			if (dict.ContainsKey("relativecoordinates"))
			{
				if (dict["relativecoordinates"] != null)
				{
					element.RelativeCoordinates = (bool)(dict["relativecoordinates"]);
				}
			}
		}

		public static void LoadBaseScale(IxvoTran.Gauges.BaseScale scale, IDictionary<string, object> dict, JavaScriptSerializer serializer)
		{
			// Runs first, so the fill, stroke, name, position and margin keys are taken from the
			// same dictionary as the scale's own keys.
			TickSettingsLoader.LoadVisualElement(scale, dict, serializer);

			if (dict.ContainsKey("minvalue"))
			{
				if (dict["minvalue"] != null)
				{
					scale.MinValue = ((IConvertible)dict["minvalue"]).ToSingle(CultureInfo.InvariantCulture);
				}
			}

			if (dict.ContainsKey("maxvalue"))
			{
				if (dict["maxvalue"] != null)
				{
					scale.MaxValue = ((IConvertible)dict["maxvalue"]).ToSingle(CultureInfo.InvariantCulture);
				}
			}

			if (dict.ContainsKey("startwidth"))
			{
				if (dict["startwidth"] != null)
				{
					scale.StartWidth = serializer.Deserialize<Length>(serializer.Serialize(dict["startwidth"]));
				}
			}

			if (dict.ContainsKey("endwidth"))
			{
				if (dict["endwidth"] != null)
				{
					scale.EndWidth = serializer.Deserialize<Length>(serializer.Serialize(dict["endwidth"]));
				}
			}

			if (dict.ContainsKey("logarithmbase"))
			{
				if (dict["logarithmbase"] != null)
				{
					scale.LogarithmBase = ((IConvertible)dict["logarithmbase"]).ToSingle(CultureInfo.InvariantCulture);
				}
			}

			if (dict.ContainsKey("functiontype"))
			{
				if (dict["functiontype"] != null)
				{
					scale.FunctionType = (FunctionType)(dict["functiontype"]);
				}
			}

			if (dict.ContainsKey("functionargument"))
			{
				if (dict["functionargument"] != null)
				{
					scale.FunctionArgument = ((IConvertible)dict["functionargument"]).ToSingle(CultureInfo.InvariantCulture);
				}
			}

			if (dict.ContainsKey("majortickssettings"))
			{
				if (dict["majortickssettings"] != null)
				{
					// The nested settings are re-parsed into a Dictionary so LoadTickSettings can
					// read them, and they are applied to the scale's existing tick settings
					// object, keeping any values the nested input omits.
					LoadTickSettings(scale.MajorTickSettings, serializer.Deserialize<Dictionary<string, object>>(serializer.Serialize(dict["majortickssettings"])), serializer);
				}
			}

			if (dict.ContainsKey("middletickssettings"))
			{
				if (dict["middletickssettings"] != null)
				{
					LoadTickSettings(scale.MiddleTickSettings, serializer.Deserialize<Dictionary<string, object>>(serializer.Serialize(dict["middletickssettings"])), serializer);
				}
			}

			if (dict.ContainsKey("minortickssettings"))
			{
				if (dict["minortickssettings"] != null)
				{
					LoadTickSettings(scale.MinorTickSettings, serializer.Deserialize<Dictionary<string, object>>(serializer.Serialize(dict["minortickssettings"])), serializer);
				}
			}

			if (dict.ContainsKey("ranges"))
			{
				if (dict["ranges"] != null)
				{
					var ranges = ((ArrayList)dict["ranges"]).ToArray();

					for (int i = 0, len = ranges.Length; i < len; i++)
					{
						// Each item is rebuilt as a Range through the JSON round trip; a failure
						// on any item stops the loop after the earlier items have been added.
						var range = serializer.Deserialize<Range>(serializer.Serialize(ranges[i]));

						// Ranges are appended and never cleared first, so existing ranges on the
						// scale stay in place.
						scale.Ranges.Add(range);
					}
				}
			}

			if (dict.ContainsKey("pointers"))
			{
				if (dict["pointers"] != null)
				{
					var pointers = ((ArrayList)dict["pointers"]).ToArray();

					for (int i = 0, len = pointers.Length; i < len; i++)
					{
						var pointer = serializer.Deserialize<Pointer>(serializer.Serialize(pointers[i]));

						// Pointers are appended the same way, after ranges; an input without a
						// pointers key leaves the collection untouched.
						scale.Pointers.Add(pointer);
					}
				}
			}
		}

	}
}
