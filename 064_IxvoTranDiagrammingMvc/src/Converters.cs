/*
 * Maps diagram, table, style, theme, geometry, font and brush objects to and from the name/value
 * dictionaries that JavaScriptSerializer writes and reads as JSON. Serialize builds a flat
 * dictionary, and nested values such as brushes, fonts and styles are left to the serializer,
 * which passes them to the converter registered for their type. Where Deserialize is implemented,
 * it reaches nested converters by serializing a sub-dictionary back to JSON text and deserializing
 * that as the wanted type. The style and font converters convert sizes against a measure unit
 * given at construction, and the point-collection and brush converters register helper converters
 * on the serializer in the middle of their own calls.
 */
using System;
using System.Collections.Generic;
using System.Web.Script.Serialization;
using IxvoTran.Drawing;
using IxvoTran.Diagramming;
using System.Drawing;
using System.Text.RegularExpressions;

namespace IxvoTran.Diagramming.Mvc
{
    internal static partial class ConverterUtils
    {
        /// <summary>
        /// Converts the font's Size from the font's own Unit into targetUnit, so callers get one
        /// agreed unit whatever unit the font was built with.
        /// </summary>
        public static float ConvertSize(Font font, GraphicsUnit targetUnit)
        {
            return InternalUtils.ConvertUnits(font.Size, font.Unit, targetUnit);
        }

        /// <summary>
        /// Turns a loosely typed size (a number or numeric text from JSON) expressed in srcUnit
        /// into points. A null value, or text that Single.TryParse rejects under the current
        /// culture, yields the default of 9 instead of throwing. For example, "abc" gives 9 with no
        /// unit conversion.
        /// </summary>
        public static float ConvertSize(object size, GraphicsUnit srcUnit)
        {
            float fSize;
            if (size == null || !Single.TryParse(size.ToString(), out fSize))
                return 9f;
            else
                return InternalUtils.ConvertUnits(fSize, srcUnit, GraphicsUnit.Point);
        }

        /// <summary>
        /// Uses ColorTranslator.ToHtml, which gives a known color's name or a #RRGGBB string and
        /// drops alpha. A null pen yields null, so the JSON value becomes null.
        /// </summary>
        public static string ResolvePenColor(IxvoTran.Drawing.Pen pen)
        {
            if (pen == null)
                return null;
            else
                return System.Drawing.ColorTranslator.ToHtml(pen.Color);
        }

        /// <summary>
        /// Replaces each line break with the two characters backslash and n, so multi-line text
        /// travels as one escaped line. The first alternative takes CR with an optional LF, so both
        /// a CR LF pair and a lone CR become a single escape, and a lone LF is caught by the second
        /// alternative. text must not be null, because Regex.Replace throws on null input.
        /// </summary>
        public static string EscapeText(string text)
        {
            return Regex.Replace(text, @"\r\n?|\n", @"\n");
        }
    }

    /// <summary>
    /// Writes a node list view's width, height, icon size, default node size, padding, items and
    /// captions as one JSON object.
    /// </summary>
    internal class NodeListViewConverter : JavaScriptConverter
    {
        public override IEnumerable<Type> SupportedTypes
        {
            get
            {
                return new List<Type>(new Type[] { typeof(NodeListView) });
            }
        }

        public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
        {
            return null;
        }

        public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
        {
            IDictionary<string, object> jsonDictionary = new Dictionary<string, object>();
            NodeListView nodeListView = (NodeListView)obj;

            // The keys are the JSON member names. Items and Captions are passed whole, so the
            // serializer writes their elements with whatever converters are registered for their
            // types.
            jsonDictionary.Add("width", nodeListView.Width);
            jsonDictionary.Add("height", nodeListView.Height);
            jsonDictionary.Add("iconSize", nodeListView.NodeSize);
            jsonDictionary.Add("defaultNodeSize", nodeListView.DefaultNodeSize);
            jsonDictionary.Add("padding", nodeListView.BoxPadding);
            jsonDictionary.Add("items", nodeListView.Items);
            jsonDictionary.Add("captions", nodeListView.Captions);

            return jsonDictionary;
        }
    }

    /// <summary>
    /// Writes an overview's size, its DiagramView and its two colors as one JSON object.
    /// </summary>
    internal class OverviewConverter : JavaScriptConverter
    {
        public override IEnumerable<Type> SupportedTypes
        {
            get
            {
                return new List<Type>(new Type[] { typeof(Overview) });
            }
        }

        public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
        {
            return null;
        }

        public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
        {
            IDictionary<string, object> jsonDictionary = new Dictionary<string, object>();
            Overview overview = (Overview)obj;

            jsonDictionary.Add("width", overview.Width);
            jsonDictionary.Add("height", overview.Height);
            // The view and both colors are nested objects, so the serializer converts them
            // separately with their own registered converters.
            jsonDictionary.Add("diagramView", overview.DiagramView);
            jsonDictionary.Add("backColor", overview.BackColor);
            jsonDictionary.Add("dimColor", overview.DimColor);

            return jsonDictionary;
        }
    }

    /// <summary>
    /// Writes a table row as an object holding only its height.
    /// </summary>
    internal class TableRowConverter : JavaScriptConverter
    {
        public override IEnumerable<Type> SupportedTypes
        {
            get
            {
                return new List<Type>(new Type[] { typeof(TableNode.Row), typeof(IDictionary<string, object>) });
            }
        }

        public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
        {
            return null;
        }

        public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
        {
            IDictionary<string, object> jsonDictionary = new Dictionary<string, object>();
            TableNode.Row tableRow = (TableNode.Row)obj;

            jsonDictionary.Add("height", tableRow.Height);

            return jsonDictionary;
        }
    }

    /// <summary>
    /// Writes a table column's width and its ColumnStyle value.
    /// </summary>
    internal class TableColumnConverter : JavaScriptConverter
    {
        public override IEnumerable<Type> SupportedTypes
        {
            get
            {
                return new List<Type>(new Type[] { typeof(TableNode.Column), typeof(IDictionary<string, object>) });
            }
        }

        public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
        {
            return null;
        }

        public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
        {
            IDictionary<string, object> jsonDictionary = new Dictionary<string, object>();
            TableNode.Column tableColumn = (TableNode.Column)obj;

            jsonDictionary.Add("width", tableColumn.Width);
            jsonDictionary.Add("columnStyle", tableColumn.ColumnStyle);

            return jsonDictionary;
        }
    }

    /// <summary>
    /// Writes one table cell's tag, text, alignment, image, brushes, spans and font as one JSON
    /// object.
    /// </summary>
    internal class TableCellConverter : JavaScriptConverter
    {
        public override IEnumerable<Type> SupportedTypes
        {
            get
            {
                return new List<Type>(new Type[] { typeof(TableNode.Cell) });
            }
        }

        public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
        {
            return null;
        }

        public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
        {
            IDictionary<string, object> jsonDictionary = new Dictionary<string, object>();
            TableNode.Cell tableCell = (TableNode.Cell)obj;

            jsonDictionary.Add("tag", tableCell.Tag);
            // Text goes through EscapeText, so embedded line breaks become \n escapes. A null Text
            // makes EscapeText throw.
            jsonDictionary.Add("text", ConverterUtils.EscapeText(tableCell.Text));
            jsonDictionary.Add("textAlignment", tableCell.TextFormat.Alignment);
            jsonDictionary.Add("lineAlignment", tableCell.TextFormat.LineAlignment);
            jsonDictionary.Add("imageLocation", tableCell.ImageUrl);
            jsonDictionary.Add("imageAlign", tableCell.ImageAlign);
            jsonDictionary.Add("brush", tableCell.Brush);
            // The text brush goes through ConverterUtils.ResolveBrushColor, while Brush on the
            // line above is left as a nested object for the serializer.
            jsonDictionary.Add("textColor", ConverterUtils.ResolveBrushColor(tableCell.TextBrush));
            jsonDictionary.Add("columnSpan", tableCell.ColumnSpan);
            jsonDictionary.Add("rowSpan", tableCell.RowSpan);
            // The font is a nested object, which the serializer hands to the converter registered
            // for Font, such as FontConverter.
            jsonDictionary.Add("font", tableCell.Font);

            return jsonDictionary;
        }
    }

    /// <summary>
    /// Converts a DiagramStyle to and from JSON. In the JSON, font size is expressed in the measure
    /// unit and stroke thickness in pixels, while on the style the font size is stored in points
    /// and the thickness in the measure unit.
    /// </summary>
    internal class DiagramStyleConverter : JavaScriptConverter
    {
        /// <summary>
        /// Fixed for the converter's lifetime. It sets the unit of JSON font sizes and the unit
        /// that stroke thickness is stored in on the style.
        /// </summary>
        private GraphicsUnit measureUnit;

        public DiagramStyleConverter(GraphicsUnit measureUnit)
        {
            this.measureUnit = measureUnit;
        }

        public override IEnumerable<Type> SupportedTypes
        {
            get
            {
                return new Type[] { typeof(DiagramStyle) };
            }
        }

        /// <summary>
        /// Every key read here must be in the dictionary, because the indexer throws
        /// KeyNotFoundException for a missing one. Null values are accepted for the three color
        /// keys.
        /// </summary>
        public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
        {
            DiagramStyle autoStyle = new DiagramStyle();
            // Brush values arrive as nested dictionaries. Writing them back to JSON text and
            // deserializing them as the brush type lets the serializer hand them to the converter
            // registered for that type, such as BrushConverter.
            autoStyle.Brush = serializer.Deserialize<IxvoTran.Drawing.Brush>(serializer.Serialize(dictionary["brush"]));
            autoStyle.BackBrush = serializer.Deserialize<IxvoTran.Drawing.Brush>(serializer.Serialize(dictionary["backBrush"]));
            // Stroke, text and shadow colors are single HTML color strings, turned into solid
            // brushes by ColorTranslator.FromHtml. A null value leaves the property null.
            autoStyle.Stroke = dictionary["stroke"] != null                    
                    ? new IxvoTran.Drawing.SolidBrush(System.Drawing.ColorTranslator.FromHtml(dictionary["stroke"].ToString()))
                    : null;
            // The thickness arrives in pixels and is stored in the measure unit, the reverse of
            // the conversion Serialize applies.
            autoStyle.StrokeThickness = this.ConvertStrokeThickness(dictionary["strokeThickness"]);
            autoStyle.TextBrush = dictionary["textColor"] != null
                        ? new IxvoTran.Drawing.SolidBrush(System.Drawing.ColorTranslator.FromHtml(dictionary["textColor"].ToString()))
                        : null;
            autoStyle.ShadowBrush = dictionary["shadowColor"] != null
                        ? new IxvoTran.Drawing.SolidBrush(System.Drawing.ColorTranslator.FromHtml(dictionary["shadowColor"].ToString()))
                        : null;
            // fontName is stored as given. The size goes from the measure unit to points, and 9 is
            // used when the value is missing or unparsable.
            autoStyle.GetProperty("FontFamily").SetValue(dictionary["fontName"]);
            autoStyle.GetProperty("FontSize").SetValue(this.ConvertFontSize(dictionary["fontSize"]));
            return autoStyle;
        }

        /// <summary>
        /// Emits the same eight keys that Deserialize reads, so its output can be fed straight back
        /// in.
        /// </summary>
        public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
        {
            Dictionary<string, object> serialized = new Dictionary<string, object>();
            DiagramStyle diagramStyle = (DiagramStyle)obj;

            serialized.Add("brush", diagramStyle.Brush);
            serialized.Add("backBrush", diagramStyle.BackBrush);
            serialized.Add("stroke", ConverterUtils.ResolveBrushColor(diagramStyle.Stroke));
            serialized.Add("strokeThickness", this.ConvertStrokeThickness(diagramStyle));
            serialized.Add("textColor", ConverterUtils.ResolveBrushColor(diagramStyle.TextBrush));
            serialized.Add("shadowColor", ConverterUtils.ResolveBrushColor(diagramStyle.ShadowBrush));
            serialized.Add("fontName", diagramStyle.GetProperty("FontFamily").GetValue());
            serialized.Add("fontSize", this.ConvertFontSize(diagramStyle));

            return serialized;
        }

        /// <summary>
        /// Parses a JSON font size taken to be in the measure unit and returns it in points. Null
        /// input, or text that Single.TryParse rejects, returns 9 without any unit conversion.
        /// </summary>
        private float ConvertFontSize(object size)
        {
            float fSize;
            if (size == null || !Single.TryParse(size.ToString(), out fSize))
                return 9f;

            return InternalUtils.ConvertUnits(fSize, this.measureUnit, GraphicsUnit.Point);
        }

        /// <summary>
        /// Reads the style's font size and returns it in the measure unit. A missing FontSize
        /// property, or one with no value, gives 9. With no FontUnit property, the stored size is
        /// returned unconverted; a FontUnit with no value is treated as points before the
        /// conversion.
        /// </summary>
        private float ConvertFontSize(IxvoTran.Diagramming.Style style)
        {
            IProperty property = style.GetProperty("FontSize");
            if (property == null)
                return 9f;

            // The stored value is unboxed as float, so it must be a boxed float; any other boxed
            // numeric type throws InvalidCastException.
            float size = property.HasValue ? (float)property.GetValue() : 9f;

            IProperty unitProperty = style.GetProperty("FontUnit");
            if (unitProperty == null)
                return size;

            // The unit is unboxed as int and then cast to GraphicsUnit, so the property must hold
            // a value that unboxes as int.
            GraphicsUnit unit = unitProperty.HasValue ? (GraphicsUnit)(int)unitProperty.GetValue() : GraphicsUnit.Point;
            return InternalUtils.ConvertUnits(size, unit, this.measureUnit);
        }

        /// <summary>
        /// Parses a JSON stroke thickness in pixels and returns it in the measure unit. Null or
        /// unparsable input gives 0.
        /// </summary>
        private double ConvertStrokeThickness(object thickness)
        {
            float fThickness;
            if (thickness == null || !Single.TryParse(thickness.ToString(), out fThickness))
                return 0;

            return InternalUtils.ConvertUnits(fThickness, GraphicsUnit.Pixel, this.measureUnit);
        }

        /// <summary>
        /// Reads the stroke thickness, stored in the measure unit, and returns it in pixels; a
        /// missing property or one with no value gives 0. The value must be a boxed double for the
        /// unboxing cast, and it is narrowed to float for the conversion.
        /// </summary>
        private double ConvertStrokeThickness(IxvoTran.Diagramming.Style style)
        {
            IProperty property = style.GetProperty("StrokeThickness");
            if (property == null)
                return 0;

            double thickness = property.HasValue ? (double)property.GetValue() : 0;
            return InternalUtils.ConvertUnits((float)thickness, this.measureUnit, GraphicsUnit.Pixel);
        }
    }

    /// <summary>
    /// Applies the DiagramStyleConverter rules to link, shape, container and table node styles,
    /// with one difference: no backBrush key is read or written.
    /// </summary>
    internal class DiagramItemStyleConverter : JavaScriptConverter
    {
        private GraphicsUnit measureUnit;

        public DiagramItemStyleConverter(GraphicsUnit measureUnit)
        {
            this.measureUnit = measureUnit;
        }

        public override IEnumerable<Type> SupportedTypes
        {
            get
            {
                return new Type[] { typeof(DiagramLinkStyle), typeof(ShapeNodeStyle), typeof(ContainerNodeStyle), typeof(TableNodeStyle) };
            }
        }

        public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
        {
            // The serializer supplies the requested type, so this one converter creates whichever
            // supported style was asked for. That type needs a public parameterless constructor
            // for Activator.CreateInstance, and it must derive from DiagramItemStyle for the cast.
            DiagramItemStyle diagramItemStyle = (DiagramItemStyle)Activator.CreateInstance(type);
            diagramItemStyle.Brush = serializer.Deserialize<IxvoTran.Drawing.Brush>(serializer.Serialize(dictionary["brush"]));
            diagramItemStyle.Stroke = dictionary["stroke"] != null
                    ? new IxvoTran.Drawing.SolidBrush(System.Drawing.ColorTranslator.FromHtml(dictionary["stroke"].ToString()))
                    : null;
            // As in DiagramStyleConverter, the thickness arrives in pixels and is stored in the
            // measure unit, and the color keys must exist but may be null.
            diagramItemStyle.StrokeThickness = this.ConvertStrokeThickness(dictionary["strokeThickness"]);
            diagramItemStyle.TextBrush = dictionary["textColor"] != null
                        ? new IxvoTran.Drawing.SolidBrush(System.Drawing.ColorTranslator.FromHtml(dictionary["textColor"].ToString()))
                        : null;
            diagramItemStyle.ShadowBrush = dictionary["shadowColor"] != null
                        ? new IxvoTran.Drawing.SolidBrush(System.Drawing.ColorTranslator.FromHtml(dictionary["shadowColor"].ToString()))
                        : null;
            diagramItemStyle.GetProperty("FontFamily").SetValue(dictionary["fontName"]);
            diagramItemStyle.GetProperty("FontSize").SetValue(this.ConvertFontSize(dictionary["fontSize"]));
            return diagramItemStyle;
        }

        /// <summary>
        /// The keys mirror the seven that Deserialize reads, so serialized item styles round-trip
        /// through this converter.
        /// </summary>
        public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
        {
            Dictionary<string, object> serialized = new Dictionary<string, object>();
            DiagramItemStyle itemStyle = (DiagramItemStyle)obj;

            serialized.Add("brush", itemStyle.Brush);
            serialized.Add("stroke", ConverterUtils.ResolveBrushColor(itemStyle.Stroke));
            serialized.Add("strokeThickness", this.ConvertStrokeThickness(itemStyle));
            serialized.Add("textColor", ConverterUtils.ResolveBrushColor(itemStyle.TextBrush));
            serialized.Add("shadowColor", ConverterUtils.ResolveBrushColor(itemStyle.ShadowBrush));
            serialized.Add("fontName", itemStyle.GetProperty("FontFamily").GetValue());
            serialized.Add("fontSize", this.ConvertFontSize(itemStyle));

            return serialized;
        }

        /// <summary>
        /// Null or unparsable text gives 9; otherwise the value goes from the measure unit to
        /// points.
        /// </summary>
        private float ConvertFontSize(object size)
        {
            float fSize;
            if (size == null || !Single.TryParse(size.ToString(), out fSize))
                return 9f;

            return InternalUtils.ConvertUnits(fSize, this.measureUnit, GraphicsUnit.Point);
        }

        /// <summary>
        /// If the FontSize property is missing or unset, the result is 9. If the FontUnit property
        /// is missing, the result is the raw stored size. Otherwise the size is converted from its
        /// unit to the measure unit.
        /// </summary>
        private float ConvertFontSize(IxvoTran.Diagramming.Style style)
        {
            IProperty property = style.GetProperty("FontSize");
            if (property == null)
                return 9f;

            float size = property.HasValue ? (float)property.GetValue() : 9f;

            IProperty unitProperty = style.GetProperty("FontUnit");
            if (unitProperty == null)
                return size;

            GraphicsUnit unit = unitProperty.HasValue ? (GraphicsUnit)(int)unitProperty.GetValue() : GraphicsUnit.Point;
            return InternalUtils.ConvertUnits(size, unit, this.measureUnit);
        }

        /// <summary>
        /// Null or unparsable text gives 0; otherwise the value goes from pixels to the measure
        /// unit.
        /// </summary>
        private double ConvertStrokeThickness(object thickness)
        {
            float fThickness;
            if (thickness == null || !Single.TryParse(thickness.ToString(), out fThickness))
                return 0;

            return InternalUtils.ConvertUnits(fThickness, GraphicsUnit.Pixel, this.measureUnit);
        }

        /// <summary>
        /// The stored value is a boxed double in the measure unit and is returned in pixels; a
        /// missing property or one with no value gives 0.
        /// </summary>
        private double ConvertStrokeThickness(IxvoTran.Diagramming.Style style)
        {
            IProperty property = style.GetProperty("StrokeThickness");
            if (property == null)
                return 0;

            double thickness = property.HasValue ? (double)property.GetValue() : 0;
            return InternalUtils.ConvertUnits((float)thickness, this.measureUnit, GraphicsUnit.Pixel);
        }
    }

    /// <summary>
    /// Converts a Theme to and from an object with one style member per diagram element type:
    /// diagram, link, node, shape, table and container.
    /// </summary>
    internal class ThemeConverter : JavaScriptConverter
    {
        private GraphicsUnit measureUnit;

        public ThemeConverter(GraphicsUnit measureUnit)
        {
            this.measureUnit = measureUnit;
        }

        public override IEnumerable<Type> SupportedTypes
        {
            get
            {
                return new Type[] { typeof(Theme) };
            }
        }

        /// <summary>
        /// All six keys must be present. A null value skips registration, so the theme gets no
        /// style for that element type. Each non-null value is written back to JSON text and
        /// deserialized as its style type, which sends it to the style converter registered on the
        /// same serializer.
        /// </summary>
        public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
        {
            Theme theme = new Theme();

            if (dictionary["diagramStyle"] != null)
                theme.RegisterStyle(typeof(Diagram), serializer.Deserialize<DiagramStyle>(serializer.Serialize(dictionary["diagramStyle"])));

            if (dictionary["linkStyle"] != null)
                theme.RegisterStyle(typeof(DiagramLink), serializer.Deserialize<DiagramLinkStyle>(serializer.Serialize(dictionary["linkStyle"])));

            if (dictionary["nodeStyle"] != null)
                theme.RegisterStyle(typeof(DiagramNode), serializer.Deserialize<DiagramNodeStyle>(serializer.Serialize(dictionary["nodeStyle"])));

            if (dictionary["shapeStyle"] != null)
                theme.RegisterStyle(typeof(ShapeNode), serializer.Deserialize<ShapeNodeStyle>(serializer.Serialize(dictionary["shapeStyle"])));

            if (dictionary["tableStyle"] != null)
                theme.RegisterStyle(typeof(TableNode), serializer.Deserialize<TableNodeStyle>(serializer.Serialize(dictionary["tableStyle"])));

            if (dictionary["containerStyle"] != null)
                theme.RegisterStyle(typeof(ContainerNode), serializer.Deserialize<ContainerNodeStyle>(serializer.Serialize(dictionary["containerStyle"])));

            return theme;
        }

        public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
        {
            Dictionary<string, object> serialized = new Dictionary<string, object>();
            Theme theme = (Theme)obj;

            // Writes the six keys that Deserialize reads. Each style is serialized by the
            // converter registered for its runtime type.
            serialized.Add("diagramStyle", theme.GetStyle(typeof(Diagram)));
            serialized.Add("linkStyle", theme.GetStyle(typeof(DiagramLink)));
            serialized.Add("nodeStyle", theme.GetStyle(typeof(DiagramNode)));
            serialized.Add("shapeStyle", theme.GetStyle(typeof(ShapeNode)));
            serialized.Add("tableStyle", theme.GetStyle(typeof(TableNode)));
            serialized.Add("containerStyle", theme.GetStyle(typeof(ContainerNode)));

            return serialized;
        }
    }

    /// <summary>
    /// Converts a RectangleF to and from an object with x, y, width and height.
    /// </summary>
    internal class BoundsConverter : JavaScriptConverter
    {
        public override System.Collections.Generic.IEnumerable<Type> SupportedTypes
        {
            get
            {
                return new List<Type>(new Type[] { typeof(System.Drawing.RectangleF), typeof(IDictionary<string, object>) });
            }
        }

        /// <summary>
        /// All four keys are required. Each value is turned into text and parsed by float.Parse
        /// under the current culture, so a missing key throws KeyNotFoundException and non-numeric
        /// text throws FormatException. For example, {x:10, y:20, width:100, height:50} gives a 100
        /// by 50 rectangle at (10, 20).
        /// </summary>
        public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
        {
            return new System.Drawing.RectangleF
            {
                X = float.Parse(dictionary["x"].ToString()),
                Y = float.Parse(dictionary["y"].ToString()),
                Width = float.Parse(dictionary["width"].ToString()),
                Height = float.Parse(dictionary["height"].ToString())
            };
        }

        public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
        {
            IDictionary<string, object> jsonDictionary = new Dictionary<string, object>();
            System.Drawing.RectangleF bounds = (System.Drawing.RectangleF)obj;

            jsonDictionary.Add("x", bounds.X);
            jsonDictionary.Add("y", bounds.Y);
            jsonDictionary.Add("width", bounds.Width);
            jsonDictionary.Add("height", bounds.Height);

            return jsonDictionary;
        }
    }

    /// <summary>
    /// Converts a SizeF to and from an object with width and height.
    /// </summary>
    internal class SizeConverter : JavaScriptConverter
    {
        public override System.Collections.Generic.IEnumerable<Type> SupportedTypes
        {
            get
            {
                return new List<Type>(new Type[] { typeof(System.Drawing.SizeF), typeof(IDictionary<string, object>) });
            }
        }

        /// <summary>
        /// width and height are required and parsed like the rectangle fields. For example,
        /// {width:3, height:4} gives a 3 by 4 size.
        /// </summary>
        public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
        {
            return new System.Drawing.SizeF
            {
                Width = float.Parse(dictionary["width"].ToString()),
                Height = float.Parse(dictionary["height"].ToString())
            };
        }

        /// <summary>
        /// isEmpty is true only when width and height are both 0. It is output only, because
        /// Deserialize reads just width and height.
        /// </summary>
        public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
        {
            IDictionary<string, object> jsonDictionary = new Dictionary<string, object>();
            System.Drawing.SizeF size = (System.Drawing.SizeF)obj;

            jsonDictionary.Add("isEmpty", size.IsEmpty);
            jsonDictionary.Add("width", size.Width);
            jsonDictionary.Add("height", size.Height);

            return jsonDictionary;
        }
    }

    /// <summary>
    /// Converts a PointF to and from an object with x and y, both required when reading.
    /// </summary>
    internal class PointConverter : JavaScriptConverter
    {
        public override System.Collections.Generic.IEnumerable<Type> SupportedTypes
        {
            get
            {
                return new List<Type>(new Type[] { typeof(System.Drawing.PointF), typeof(IDictionary<string, object>) });
            }
        }

        public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
        {
            return new System.Drawing.PointF
            {
                X = float.Parse(dictionary["x"].ToString()),
                Y = float.Parse(dictionary["y"].ToString())
            };
        }

        public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
        {
            IDictionary<string, object> jsonDictionary = new Dictionary<string, object>();
            System.Drawing.PointF point = (System.Drawing.PointF)obj;

            jsonDictionary.Add("x", point.X);
            jsonDictionary.Add("y", point.Y);

            return jsonDictionary;
        }
    }

    /// <summary>
    /// Converts a PointCollection to and from an object whose member names are the point indexes
    /// "0", "1" and so on.
    /// </summary>
    internal class PointCollectionConverter : JavaScriptConverter
    {
        public override System.Collections.Generic.IEnumerable<Type> SupportedTypes
        {
            get
            {
                return new List<Type>(new Type[] { typeof(PointCollection) });
            }
        }

        public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
        {
            // PointConverter is registered before any point is parsed, so each point's JSON text
            // can become a PointF.
            serializer.RegisterConverters(new PointConverter[] { new PointConverter() });

            // Capacity is set from the value count, though entries that are skipped leave the
            // collection shorter than that.
            PointCollection points = new PointCollection(dictionary.Values.Count);
            // Each dictionary value must be a string holding one point's JSON text, because the
            // loop casts every value to string. A value whose text is exactly "null" is skipped,
            // and points are added in the dictionary's enumeration order.
            foreach (string pt in dictionary.Values)
            {
                if (pt != "null")
                {
                    System.Drawing.PointF point = serializer.Deserialize<System.Drawing.PointF>(pt);
                    points.Add(point);
                }
            }

            return points;
        }

        public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
        {
            PointCollection points = (PointCollection)obj;
            IDictionary<string, object> jsonDictionary = new Dictionary<string, object>();
            // Registered here because the points are written after this method returns. At that
            // point the serializer needs PointConverter to produce {x, y} objects.
            serializer.RegisterConverters(new PointConverter[] { new PointConverter() });

            // Keys are zero-based positions as strings, so two points become {"0": {x, y}, "1":
            // {x, y}} and keep their order.
            int i = 0;
            foreach (System.Drawing.PointF pt in points)
            {
                jsonDictionary.Add(i.ToString(), pt);
                i++;
            }

            return jsonDictionary;
        }
    }

    /// <summary>
    /// Converts a System.Drawing Font to and from an object with name, size, bold and italic, where
    /// the size is expressed in the measure unit.
    /// </summary>
    internal class FontConverter : JavaScriptConverter
    {
        private GraphicsUnit measureUnit;

        public FontConverter(GraphicsUnit measureUnit)
        {
            this.measureUnit = measureUnit;
        }

        public override System.Collections.Generic.IEnumerable<Type> SupportedTypes
        {
            get
            {
                return new List<Type>(new Type[] { typeof(System.Drawing.Font), typeof(IDictionary<string, object>) });
            }
        }

        /// <summary>
        /// bold and italic are optional; when present they must be JSON booleans for the cast. The
        /// resulting style only ever combines Regular, Bold and Italic.
        /// </summary>
        public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
        {
            FontStyle style = FontStyle.Regular;
            if (dictionary.ContainsKey("bold") && (bool)dictionary["bold"])
                style |= FontStyle.Bold;

            if (dictionary.ContainsKey("italic") && (bool)dictionary["italic"])
                style |= FontStyle.Italic;

            // name and size are required keys. The size goes from the measure unit to points (9 if
            // it is unparsable), and the font is created in points to match.
            Font font = new Font(dictionary["name"].ToString(), ConverterUtils.ConvertSize(dictionary["size"], this.measureUnit), style, System.Drawing.GraphicsUnit.Point);

            return font;
        }

        public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
        {
            IDictionary<string, object> jsonDictionary = new Dictionary<string, object>();
            Font font = (Font)obj;

            jsonDictionary.Add("name", font.FontFamily.Name);
            // The size is converted from the font's own unit into the measure unit, so the JSON
            // never carries the font's unit.
            jsonDictionary.Add("size", ConverterUtils.ConvertSize(font, this.measureUnit));
            jsonDictionary.Add("bold", font.Bold);
            jsonDictionary.Add("italic", font.Italic);

            return jsonDictionary;
        }
    }

    internal partial class BrushConverter : JavaScriptConverter
    {
        public override System.Collections.Generic.IEnumerable<Type> SupportedTypes
        {
            get
            {
                return new List<Type>(new Type[] { typeof(IxvoTran.Drawing.Brush), typeof(IDictionary<string, object>) });
            }
        }

        /// <summary>
        /// ColorStopConverter is registered first so that a colorStops list can be deserialized
        /// into ColorStop objects.
        /// </summary>
        public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
        {
            serializer.RegisterConverters(new ColorStopConverter[] { new ColorStopConverter() });

            // The required "type" key selects the brush kind. A solid brush needs only an HTML
            // "color" string.
            if (dictionary["type"].ToString() == "SolidBrush")
            {
                IxvoTran.Drawing.SolidBrush solidBrush = new IxvoTran.Drawing.SolidBrush(System.Drawing.ColorTranslator.FromHtml(dictionary["color"].ToString()));
                return solidBrush;
            }
            else if (dictionary["type"].ToString() == "LinearGradientBrush")
            {
                // A linear gradient runs from color1 to color2 at the given angle. All three keys
                // are required, and the angle is parsed under the current culture.
                LinearGradientBrush linearBrush = new LinearGradientBrush(System.Drawing.ColorTranslator.FromHtml(dictionary["color1"].ToString()),
                    System.Drawing.ColorTranslator.FromHtml(dictionary["color2"].ToString()), float.Parse(dictionary["angle"].ToString()));

                // colorStops is optional. When it is non-empty, its stops are copied into parallel
                // position and color arrays of a ColorBlend: for example, stops at 0 red and 1
                // blue give Positions [0, 1] and Colors [red, blue]. An empty list leaves the
                // plain two-color gradient.
                if (dictionary.ContainsKey("colorStops") && dictionary["colorStops"] != null)
                {
                    List<ColorStop> stops = serializer.Deserialize<List<ColorStop>>(serializer.Serialize(dictionary["colorStops"]));
                    if (stops.Count > 0)
                    {
                        float[] positions = new float[stops.Count];
                        System.Drawing.Color[] colors = new System.Drawing.Color[stops.Count];
                        for (int i = 0; i < stops.Count; i++)
                        {
                            positions[i] = stops[i].Position;
                            colors[i] = stops[i].Color;
                        }

                        System.Drawing.Drawing2D.ColorBlend blend = new System.Drawing.Drawing2D.ColorBlend();
                        blend.Positions = positions;
                        blend.Colors = colors;

                        linearBrush.InterpolationColors = blend;
                    }
                }

                return linearBrush;
            }
            else if (dictionary["type"].ToString() == "RadialGradientBrush")
            {
                // A radial brush is a path gradient between color1 and color2; both keys are
                // required.
                PathGradientBrush radialBrush = new PathGradientBrush(System.Drawing.ColorTranslator.FromHtml(dictionary["color1"].ToString()),
                    System.Drawing.ColorTranslator.FromHtml(dictionary["color2"].ToString()));

                // The center starts at (0, 0), and each coordinate is replaced only when its key
                // exists and is non-null, so {x1: 5} alone gives (5, 0).
                System.Drawing.PointF center = new System.Drawing.PointF();
                if (dictionary.ContainsKey("x1") && dictionary["x1"] != null)
                    center.X = float.Parse(dictionary["x1"].ToString());
                if (dictionary.ContainsKey("y1") && dictionary["y1"] != null)
                    center.Y = float.Parse(dictionary["y1"].ToString());

                radialBrush.CenterPoint = center;

                // The stops are handled as in the linear branch and applied to the radial brush's
                // InterpolationColors.
                if (dictionary.ContainsKey("colorStops") && dictionary["colorStops"] != null)
                {
                    List<ColorStop> stops = serializer.Deserialize<List<ColorStop>>(serializer.Serialize(dictionary["colorStops"]));
                    if (stops.Count > 0)
                    {
                        float[] positions = new float[stops.Count];
                        System.Drawing.Color[] colors = new System.Drawing.Color[stops.Count];
                        for (int i = 0; i < stops.Count; i++)
                        {
                            positions[i] = stops[i].Position;
                            colors[i] = stops[i].Color;
                        }

                        System.Drawing.Drawing2D.ColorBlend blend = new System.Drawing.Drawing2D.ColorBlend();
                        blend.Positions = positions;
                        blend.Colors = colors;

                        radialBrush.InterpolationColors = blend;
                    }
                }

                return radialBrush;
            }

            // Reached for any "type" value other than the three recognized names.
            return null;
        }
    }
}
