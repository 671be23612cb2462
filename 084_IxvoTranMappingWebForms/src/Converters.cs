/*
 * Converters that let a JavaScriptSerializer turn drawing structs, brushes, geographic
 * coordinates, map layers and the map view into string-keyed dictionaries, and read most of them
 * back. Many keys come from StringTable.GetString, and each reader looks up the same table entries
 * as its writer so the keys match both ways. The layer, rect and map-view converters register
 * further converters on the serializer at the start of Serialize. The values they put into the
 * returned dictionary, such as bounds, points, layers and coordinates, are then serialized by that
 * same serializer. Registering MapViewConverter alone therefore brings in LayerConverter, which in
 * turn brings in RectConverter.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Linq;
using Codec;
using IxvoTran.Mapping;
using IxvoTran.Mapping.WebForms;

namespace IxvoTran.Mapping.WebForms
{
    /// <summary>
    /// Maps both Point and PointF to an object with "x" and "y"; Point keeps integer coordinates
    /// and PointF keeps floats.
    /// </summary>
    public class PointConverter : System.Web.Script.Serialization.JavaScriptConverter
    {
        /// <summary>
        /// The serializer consults this list to decide which values this converter handles; a new
        /// list is built on each call.
        /// </summary>
        public override System.Collections.Generic.IEnumerable<Type> SupportedTypes
        {
            get
            {
                return new System.Collections.Generic.List<Type>(new Type[]
                {
                    typeof(PointF), typeof(Point)
                });
            }
        }

        /// <summary>
        /// Reads coordinates through IConvertible because a JSON number may arrive as an integer or
        /// a decimal; invariant culture keeps the conversion independent of the server culture. A
        /// missing "x" or "y" key makes the dictionary indexer throw.
        /// </summary>
        public override object Deserialize(System.Collections.Generic.IDictionary<string, object> dictionary,
            Type type, System.Web.Script.Serialization.JavaScriptSerializer serializer)
        {
            // Deserialize produces a Point when the target is Point, and a PointF otherwise.
            if (type == typeof(Point))
                return new Point(((IConvertible)dictionary["x"]).ToInt32(CultureInfo.InvariantCulture),
                    ((IConvertible)dictionary["y"]).ToInt32(CultureInfo.InvariantCulture));
            // Every target type other than Point ends up here, so PointF is the fallback.
            PointF p = new PointF();
            p.X = ((IConvertible)dictionary["x"]).ToSingle(CultureInfo.InvariantCulture);
            p.Y = ((IConvertible)dictionary["y"]).ToSingle(CultureInfo.InvariantCulture);
            return p;
        }

        public override System.Collections.Generic.IDictionary<string, object> Serialize(object obj,
            System.Web.Script.Serialization.JavaScriptSerializer serializer)
        {
            System.Collections.Generic.IDictionary<string, object> json =
                new System.Collections.Generic.Dictionary<string, object>();

            // Anything not a Point is cast to PointF, so an object of another type would throw
            // InvalidCastException here.
            if (obj is Point)
            {
                Point p = (Point)obj;
                json.Add("x", p.X);
                json.Add("y", p.Y);
            }
            else
            {
                PointF p = (PointF)obj;
                json.Add("x", p.X);
                json.Add("y", p.Y);
            }

            return json;
        }
    }

    /// <summary>
    /// Writes a Rectangle as x, y, width and height and reads the same four keys back, so a
    /// serialized rectangle round-trips unchanged.
    /// </summary>
    public class BoundsConverter : System.Web.Script.Serialization.JavaScriptConverter
    {
        public override System.Collections.Generic.IEnumerable<Type> SupportedTypes
        {
            get
            {
                return new System.Collections.Generic.List<Type>(new Type[]
                {
                    typeof(Rectangle)
                });
            }
        }

        public override object Deserialize(System.Collections.Generic.IDictionary<string, object> dictionary,
            Type type, System.Web.Script.Serialization.JavaScriptSerializer serializer)
        {
            Rectangle r = new Rectangle();
            // ToInt32 rounds fractional input rather than truncating it, so a value of 3.7 becomes
            // 4.
            r.X = ((IConvertible)dictionary["x"]).ToInt32(CultureInfo.InvariantCulture);
            r.Y = ((IConvertible)dictionary["y"]).ToInt32(CultureInfo.InvariantCulture);
            r.Width = ((IConvertible)dictionary["width"]).ToInt32(CultureInfo.InvariantCulture);
            r.Height = ((IConvertible)dictionary["height"]).ToInt32(CultureInfo.InvariantCulture);
            return r;
        }

        public override System.Collections.Generic.IDictionary<string, object> Serialize(object obj,
            System.Web.Script.Serialization.JavaScriptSerializer serializer)
        {
            System.Collections.Generic.IDictionary<string, object> json =
                new System.Collections.Generic.Dictionary<string, object>();

            Rectangle r = (Rectangle)obj;
            json.Add("x", r.X);
            json.Add("y", r.Y);
            json.Add("width", r.Width);
            json.Add("height", r.Height);
            return json;
        }
    }
}

namespace IxvoTran.Mapping.WebForms
{
    /// <summary>
    /// Handles solid brushes only; the "type" entry tells the reader which kind of brush to
    /// rebuild.
    /// </summary>
    public class BrushConverter : System.Web.Script.Serialization.JavaScriptConverter
    {
        public override System.Collections.Generic.IEnumerable<Type> SupportedTypes
        {
            get
            {
                return new System.Collections.Generic.List<Type>(new Type[]
                {
                    typeof(Brush)
                });
            }
        }

        public override object Deserialize(System.Collections.Generic.IDictionary<string, object> dictionary,
            Type type, System.Web.Script.Serialization.JavaScriptSerializer serializer)
        {

            // The "type" text is compared with the same table entry that Serialize writes, and the
            // color text is parsed with ColorParser, which Serialize pairs with FormatColor. A
            // different "type" yields null, and an input with no "type" key makes the indexer
            // throw.
            if (dictionary["type"].ToString() == StringTable.GetString(778))
                return new SolidBrush(ColorParser.ParseColor(dictionary["color"].ToString()));
            else
                return null;
        }

        public override System.Collections.Generic.IDictionary<string, object> Serialize(object obj,
            System.Web.Script.Serialization.JavaScriptSerializer serializer)
        {
            System.Collections.Generic.IDictionary<string, object> json =
                new System.Collections.Generic.Dictionary<string, object>();

            Brush brush = (Brush)obj;
            // A brush that is not a SolidBrush produces an empty dictionary.
            if (brush is SolidBrush)
            {
                json.Add("type", StringTable.GetString(778));
                json.Add("color", ColorParser.FormatColor(((SolidBrush)brush).Color));
            }

            return json;
        }
    }
}

namespace IxvoTran.Mapping.WebForms
{
    /// <summary>
    /// Writes a LatLong as two float entries and reads the same two keys back into a new LatLong.
    /// </summary>
    public class LatLongConverter : System.Web.Script.Serialization.JavaScriptConverter
    {
        public override System.Collections.Generic.IEnumerable<Type> SupportedTypes
        {
            get
            {
                return new System.Collections.Generic.List<Type>(new Type[]
                {
                    typeof(LatLong)
                });
            }
        }

        public override object Deserialize(System.Collections.Generic.IDictionary<string, object> dictionary,
            Type type, System.Web.Script.Serialization.JavaScriptSerializer serializer)
        {
            // Both keys are looked up in StringTable with the same indices that Serialize uses, so
            // the two directions stay in step.
            float lat = ((IConvertible)dictionary[StringTable.GetString(810)]).ToSingle(CultureInfo.InvariantCulture);
            float lng = ((IConvertible)dictionary[StringTable.GetString(827)]).ToSingle(CultureInfo.InvariantCulture);
            return new LatLong(lat, lng);
        }

        public override System.Collections.Generic.IDictionary<string, object> Serialize(object obj,
            System.Web.Script.Serialization.JavaScriptSerializer serializer)
        {
            System.Collections.Generic.IDictionary<string, object> json =
                new System.Collections.Generic.Dictionary<string, object>();

            LatLong l = (LatLong)obj;
            json.Add(StringTable.GetString(810), l.Latitude);
            json.Add(StringTable.GetString(827), l.Longitude);
            return json;
        }
    }

    /// <summary>
    /// Writes a LatLongRect as its minimum and maximum latitude and longitude under four
    /// table-defined keys.
    /// </summary>
    public class LatLongRectConverter : System.Web.Script.Serialization.JavaScriptConverter
    {
        public override System.Collections.Generic.IEnumerable<Type> SupportedTypes
        {
            get
            {
                return new System.Collections.Generic.List<Type>(new Type[]
                {
                    typeof(LatLongRect)
                });
            }
        }

        public override object Deserialize(System.Collections.Generic.IDictionary<string, object> dictionary,
            Type type, System.Web.Script.Serialization.JavaScriptSerializer serializer)
        {
            float lat1 = ((IConvertible)dictionary[StringTable.GetString(846)]).ToSingle(CultureInfo.InvariantCulture);
            float lng1 = ((IConvertible)dictionary[StringTable.GetString(869)]).ToSingle(CultureInfo.InvariantCulture);
            float lat2 = ((IConvertible)dictionary[StringTable.GetString(894)]).ToSingle(CultureInfo.InvariantCulture);
            float lng2 = ((IConvertible)dictionary[StringTable.GetString(917)]).ToSingle(CultureInfo.InvariantCulture);
            // Arguments go in the order the keys are written: min latitude, min longitude, max
            // latitude, then max longitude.
            return new LatLongRect(lat1, lng1, lat2, lng2);
        }

        public override System.Collections.Generic.IDictionary<string, object> Serialize(object obj,
            System.Web.Script.Serialization.JavaScriptSerializer serializer)
        {
            System.Collections.Generic.IDictionary<string, object> json =
                new System.Collections.Generic.Dictionary<string, object>();

            LatLongRect r = (LatLongRect)obj;
            json.Add(StringTable.GetString(846), r.MinLatitude);
            json.Add(StringTable.GetString(869), r.MinLongitude);
            json.Add(StringTable.GetString(894), r.MaxLatitude);
            json.Add(StringTable.GetString(917), r.MaxLongitude);
            return json;
        }
    }
}

namespace Codec
{
    /// <summary>
    /// Writes a layer's runtime type, bounding box and visibility, plus extra file details for
    /// MapLayer and StreetMapLayer.
    /// </summary>
    internal class LayerConverter : System.Web.Script.Serialization.JavaScriptConverter
    {
        public override System.Collections.Generic.IEnumerable<Type> SupportedTypes
        {
            get
            {
                return new System.Collections.Generic.List<Type>(new Type[]
                {
                    typeof(Layer<Color, GdiPalette>)
                });
            }
        }

        public override object Deserialize(System.Collections.Generic.IDictionary<string, object> dictionary,
            Type type, System.Web.Script.Serialization.JavaScriptSerializer serializer)
        {
            return null;
        }

        public override System.Collections.Generic.IDictionary<string, object> Serialize(object obj,
            System.Web.Script.Serialization.JavaScriptSerializer serializer)
        {
            // BoundingBox and the other values added below are serialized by this same serializer
            // after this method returns, so converters for their types must be registered first.
            serializer.RegisterConverters(new System.Web.Script.Serialization.JavaScriptConverter[]
            {
                new RectConverter(),
                new IxvoTran.Mapping.WebForms.PointConverter(),
                new BoundsConverter()
            });

            System.Collections.Generic.IDictionary<string, object> json =
                new System.Collections.Generic.Dictionary<string, object>();

            Layer<Color, GdiPalette> layer = (Layer<Color, GdiPalette>)obj;
            // Uses the runtime type's full name, so a client can tell MapLayer, StreetMapLayer and
            // other layer subclasses apart.
            json.Add("type", layer.GetType().FullName);
            json.Add(StringTable.GetString(596), layer.BoundingBox);
            json.Add("visible", layer.Visible);

            // Layers that are neither MapLayer nor StreetMapLayer get only the three common
            // entries.
            if (layer is MapLayer)
            {
                MapLayer ml = layer as MapLayer;
                json.Add("fileName", ml.FileName);
                json.Add("loadDatabase", ml.LoadDatabase);
                json.Add("labelField", ml.LabelField);
            }
            else if (layer is StreetMapLayer)
            {
                StreetMapLayer sl = layer as StreetMapLayer;
                json.Add("fileName", sl.FileName);
            }

            return json;
        }
    }

    /// <summary>
    /// Converts a Rect to and from four float entries for its X and Y minimum and maximum.
    /// </summary>
    internal class RectConverter : System.Web.Script.Serialization.JavaScriptConverter
    {
        public override System.Collections.Generic.IEnumerable<Type> SupportedTypes
        {
            get
            {
                return new System.Collections.Generic.List<Type>(new Type[]
                {
                    typeof(Rect)
                });
            }
        }

        public override object Deserialize(System.Collections.Generic.IDictionary<string, object> dictionary,
            Type type, System.Web.Script.Serialization.JavaScriptSerializer serializer)
        {
            // Starts from an all-zero Rect and sets each bound by property name, so the result
            // does not depend on the constructor's argument order.
            Rect r = new Rect(0, 0, 0, 0);
            r.XMin = ((IConvertible)dictionary[StringTable.GetString(697)]).ToSingle(CultureInfo.InvariantCulture);
            r.XMax = ((IConvertible)dictionary[StringTable.GetString(706)]).ToSingle(CultureInfo.InvariantCulture);
            r.YMin = ((IConvertible)dictionary[StringTable.GetString(715)]).ToSingle(CultureInfo.InvariantCulture);
            r.YMax = ((IConvertible)dictionary[StringTable.GetString(724)]).ToSingle(CultureInfo.InvariantCulture);
            return r;
        }

        public override System.Collections.Generic.IDictionary<string, object> Serialize(object obj,
            System.Web.Script.Serialization.JavaScriptSerializer serializer)
        {
            serializer.RegisterConverters(new System.Web.Script.Serialization.JavaScriptConverter[]
            {
                new IxvoTran.Mapping.WebForms.PointConverter(),
                new BoundsConverter()
            });

            System.Collections.Generic.IDictionary<string, object> json =
                new System.Collections.Generic.Dictionary<string, object>();

            Rect r = (Rect)obj;
            json.Add(StringTable.GetString(697), r.XMin);
            json.Add(StringTable.GetString(706), r.XMax);
            json.Add(StringTable.GetString(715), r.YMin);
            json.Add(StringTable.GetString(724), r.YMax);
            return json;
        }
    }

    /// <summary>
    /// Writes a Size as width and height plus an emptiness flag; reading uses only width and
    /// height.
    /// </summary>
    internal class SizeConverter : System.Web.Script.Serialization.JavaScriptConverter
    {
        public override System.Collections.Generic.IEnumerable<Type> SupportedTypes
        {
            get
            {
                return new System.Collections.Generic.List<Type>(new Type[]
                {
                    typeof(Size)
                });
            }
        }

        public override object Deserialize(System.Collections.Generic.IDictionary<string, object> dictionary,
            Type type, System.Web.Script.Serialization.JavaScriptSerializer serializer)
        {
            Size s = new Size();
            s.Width = ((IConvertible)dictionary["width"]).ToInt32(CultureInfo.InvariantCulture);
            s.Height = ((IConvertible)dictionary["height"]).ToInt32(CultureInfo.InvariantCulture);
            return s;
        }

        public override System.Collections.Generic.IDictionary<string, object> Serialize(object obj,
            System.Web.Script.Serialization.JavaScriptSerializer serializer)
        {
            System.Collections.Generic.IDictionary<string, object> json =
                new System.Collections.Generic.Dictionary<string, object>();

            Size s = (Size)obj;
            // The extra flag is ignored by Deserialize; for Size(0, 0) it is true.
            json.Add(StringTable.GetString(763), s.IsEmpty);
            json.Add("width", s.Width);
            json.Add("height", s.Height);
            return json;
        }
    }

    /// <summary>
    /// Writes the state a client-side map script needs, and chooses between image/tile fields and
    /// slippy-map fields based on ClientSideMode.
    /// </summary>
    internal class MapViewConverter : System.Web.Script.Serialization.JavaScriptConverter
    {
        public override System.Collections.Generic.IEnumerable<Type> SupportedTypes
        {
            get
            {
                return new System.Collections.Generic.List<Type>(new Type[]
                {
                    typeof(MapView)
                });
            }
        }

        public override object Deserialize(System.Collections.Generic.IDictionary<string, object> dictionary,
            Type type, System.Web.Script.Serialization.JavaScriptSerializer serializer)
        {
            return null;
        }

        public override System.Collections.Generic.IDictionary<string, object> Serialize(object obj,
            System.Web.Script.Serialization.JavaScriptSerializer serializer)
        {
            // Registered here so the nested layers, points, bounds, coordinates and slippy layers
            // placed in the dictionary below are converted when the serializer walks them.
            serializer.RegisterConverters(new System.Web.Script.Serialization.JavaScriptConverter[]
            {
                new LayerConverter(),
                new IxvoTran.Mapping.WebForms.PointConverter(),
                new BoundsConverter(),
                new LatLongConverter(),
                new LatLongRectConverter(),
                new SlippyLayerConverter(),
                new SlippyDecorationConverter()
            });

            System.Collections.Generic.IDictionary<string, object> json =
                new System.Collections.Generic.Dictionary<string, object>();

            MapView map = (MapView)obj;
            // Written in both modes; every other entry depends on the branch below.
            json.Add("autoPostBack", map.AutoPostBack);

            // Only GdiMap takes this branch; any other ClientSideMode value takes the slippy-map
            // branch.
            if (map.ClientSideMode == ClientSideMode.GdiMap)
            {
                json.Add("serviceLocation", map.ServiceLocation);
                json.Add("imageLocation", map.ImageLocation);
                json.Add("virtualLocation", map.VirtualLocation);
                json.Add(StringTable.GetString(115), map.LayerCount);
                // The int casts drop any fractional part of the width and height, so 300.9 becomes
                // 300.
                json.Add(StringTable.GetString(138), new System.Drawing.Size((int)map.Width.Value, (int)map.Height.Value));
                json.Add(StringTable.GetString(155), map.ViewBounds);
                json.Add("maxImageSize", map.MaxImageSize);
                // Only the size of TileBounds is sent, not its position.
                json.Add(StringTable.GetString(193), map.TileBounds.Size);
                json.Add("zoomFactor", map.ZoomFactor);
                json.Add(StringTable.GetString(231), map.ZoomStep);
                json.Add("minZoomFactor", map.MinZoomFactor);
                json.Add("maxZoomFactor", map.MaxZoomFactor);
                json.Add(StringTable.GetString(302), map.ScrollX);
                json.Add(StringTable.GetString(317), map.ScrollY);
                json.Add("layers", map.Layers);
                // The tile URLs are computed at the moment the view is serialized.
                json.Add(StringTable.GetString(345), map.GetTileUrls());
                json.Add(StringTable.GetString(358), map.TileRows);
                json.Add(StringTable.GetString(367), map.TileColumns);
            }
            else
            {
                // The slippy-map branch sends a center and zoom levels in place of the scroll and
                // tile fields above.
                json.Add("center", map.Center);
                json.Add("zoomLevel", map.ZoomLevel);
                json.Add("minZoomLevel", map.MinZoomLevel);
                json.Add("maxZoomLevel", map.MaxZoomLevel);
                // When MapBounds is empty the "mapBounds" key is left out entirely rather than
                // sent as an empty value.
                if (!map.MapBounds.IsEmpty)
                    json.Add("mapBounds", map.MapBounds);
                // The entry is always present: it holds a fixed byte array when IsLicenseValid is
                // false, and null otherwise.
                json.Add(StringTable.GetString(483), !map.IsLicenseValid ? new byte[] { 32, 102, 111, 114, 32, 65, 83, 80, 46, 78, 69, 84, 44, 32, 116, 114, 105, 97, 108, 32, 118, 101, 114, 115, 105, 111, 110 } : null);

                json.Add(StringTable.GetString(502), map.SlippyMapLayers.ToArray());
                // Only SlippyDecorationLayer instances are kept from SlippyLayers, and they are
                // sent as a separate array.
                json.Add(StringTable.GetString(521), map.SlippyLayers.Where(delegate(SlippyLayer layer)
                {
                    return layer is SlippyDecorationLayer;
                }).ToArray());
                // The active layer is given as its position in SlippyMapLayers, the same sequence
                // sent as an array above, so the client can index that array with it.
                json.Add(StringTable.GetString(554), map.SlippyMapLayers.IndexOf(map.ActiveLayer));
            }

            return json;
        }
    }
}
