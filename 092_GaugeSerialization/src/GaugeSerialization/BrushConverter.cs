/*
 * Converts brushes to and from the plain dictionaries that JavaScriptSerializer works with. It
 * picks a solid, linear gradient or path gradient form from a discriminator entry read with pool
 * key 2873. Serialize flattens a brush into colors, an angle or center point, and an optional list
 * of ColorStop objects. Deserialize reads those fields back and fills in defaults for any that are
 * absent. Both methods first register ColorStopConverter on the serializer they are given, because
 * gradient stop lists pass through that serializer as nested ColorStop values.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Runtime.CompilerServices;
using System.Globalization;
using System.Linq;
using System.Web.Script.Serialization;
using System.Collections;
using System.Drawing;
using IxvoTran.Drawing;
using IxvoTran.Common.WebForms;
using System.Drawing.Drawing2D;
using Brush = IxvoTran.Drawing.Brush;
using SolidBrush = IxvoTran.Drawing.SolidBrush;
using LinearGradientBrush = IxvoTran.Drawing.LinearGradientBrush;
using PathGradientBrush = IxvoTran.Drawing.PathGradientBrush;
using ColorBlend = System.Drawing.Drawing2D.ColorBlend;

namespace GaugeSerialization
{
    class BrushConverter : JavaScriptConverter
    {
        public override IEnumerable<Type> SupportedTypes
        {
            get { return new List<Type>(new Type[] { typeof(Brush) }); }
        }

        /// <summary>
        /// Only the discriminator is required: it is read without a ContainsKey check, so a
        /// dictionary lacking it fails at the indexer. A discriminator that matches none of the
        /// three forms falls through to a null result.
        /// </summary>
        public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
        {
            // This registration must be in place before the stop list below is converted into
            // ColorStop values.
            serializer.RegisterConverters(new JavaScriptConverter[] { new ColorStopConverter() });

            if (dictionary[StringPool.GetString(2873)].ToString() == StringPool.GetString(2882))
            {
                // A solid brush needs only the color entry, which is also read without a check, so
                // a missing color fails here.
                return new SolidBrush(ColorStrings.ParseColor(dictionary[StringPool.GetString(2903)].ToString()));
            }
            else if (dictionary[StringPool.GetString(2873)].ToString() == StringPool.GetString(2914))
            {
                // Each optional field keeps these defaults when its key is absent or holds null:
                // both colors transparent and an angle of 0.
                Color linearColor1 = Color.Transparent;
                Color linearColor2 = Color.Transparent;
                float angle = 0;

                if (dictionary.ContainsKey(StringPool.GetString(2953)))
                    if (dictionary[StringPool.GetString(2953)] != null)
                        linearColor1 = ColorStrings.ParseColor(dictionary[StringPool.GetString(2953)].ToString());

                if (dictionary.ContainsKey(StringPool.GetString(2966)))
                    if (dictionary[StringPool.GetString(2966)] != null)
                        linearColor2 = ColorStrings.ParseColor(dictionary[StringPool.GetString(2966)].ToString());

                // Convert.ToSingle accepts whatever numeric type the JSON parser produced, and
                // InvariantCulture makes a string such as "0.5" parse the same way under any
                // server locale.
                if (dictionary.ContainsKey(StringPool.GetString(2979)))
                    if (dictionary[StringPool.GetString(2979)] != null)
                        angle = Convert.ToSingle(dictionary[StringPool.GetString(2979)], CultureInfo.InvariantCulture);

                var linearGradientBrush = new LinearGradientBrush(linearColor1, linearColor2, angle);

                if (dictionary.ContainsKey(StringPool.GetString(2990)))
                    if (dictionary[StringPool.GetString(2990)] != null)
                    {
                        // The stop list arrives as already-parsed untyped objects, so writing it
                        // back to JSON and reading it as List<ColorStop> routes each element
                        // through the registered ColorStopConverter.
                        var positionArray = serializer.Deserialize<List<ColorStop>>(serializer.Serialize(dictionary[StringPool.GetString(2990)]));

                        // An empty list leaves InterpolationColors unset, so the brush blends only
                        // the two colors passed to its constructor.
                        if (positionArray.Count > 0)
                        {
                            var positions = new float[positionArray.Count];
                            var colors = new Color[positionArray.Count];

                            // Splits the stops into parallel arrays in list order: stops (0, A)
                            // and (1, B) give positions [0, 1] and colors [A, B].
                            for (int i = 0; i < positionArray.Count; i++)
                            {
                                positions[i] = positionArray[i].Position;
                                colors[i] = positionArray[i].Color;
                            }

                            ColorBlend blend = new ColorBlend();

                            blend.Positions = positions;
                            blend.Colors = colors;

                            linearGradientBrush.InterpolationColors = blend;
                        }
                    }

                return linearGradientBrush;
            }
            else if (dictionary[StringPool.GetString(2873)].ToString() == StringPool.GetString(3011))
            {
                // These use the same defaults as the linear case; a path gradient has no angle but
                // does have a center point.
                Color pathColor1 = Color.Transparent;
                Color pathColor2 = Color.Transparent;

                if (dictionary.ContainsKey(StringPool.GetString(2953)))
                    if (dictionary[StringPool.GetString(2953)] != null)
                        pathColor1 = ColorStrings.ParseColor(dictionary[StringPool.GetString(2953)].ToString());

                if (dictionary.ContainsKey(StringPool.GetString(2966)))
                    if (dictionary[StringPool.GetString(2966)] != null)
                        pathColor2 = ColorStrings.ParseColor(dictionary[StringPool.GetString(2966)].ToString());

                var pathGradientBrush = new PathGradientBrush(pathColor1, pathColor2);
                // The center starts at (0, 0), and each coordinate is overwritten only when its
                // key holds a value, so a missing X with a present Y gives (0, Y).
                PointF centerPoint = new PointF();

                if (dictionary.ContainsKey(StringPool.GetString(3050)))
                    if (dictionary[StringPool.GetString(3050)] != null)
                        centerPoint.X = Convert.ToSingle(dictionary[StringPool.GetString(3050)], CultureInfo.InvariantCulture);

                if (dictionary.ContainsKey(StringPool.GetString(3055)))
                    if (dictionary[StringPool.GetString(3055)] != null)
                        centerPoint.Y = Convert.ToSingle(dictionary[StringPool.GetString(3055)], CultureInfo.InvariantCulture);

                pathGradientBrush.CenterPoint = centerPoint;

                if (dictionary.ContainsKey(StringPool.GetString(2990)))
                    if (dictionary[StringPool.GetString(2990)] != null)
                    {
                        // This is the same stop-list handling as in the linear branch, applied to
                        // the path brush.
                        var positionArray = serializer.Deserialize<List<ColorStop>>(serializer.Serialize(dictionary[StringPool.GetString(2990)]));

                        if (positionArray.Count > 0)
                        {
                            var positions = new float[positionArray.Count];
                            var colors = new Color[positionArray.Count];

                            for (int i = 0; i < positionArray.Count; i++)
                            {
                                positions[i] = positionArray[i].Position;
                                colors[i] = positionArray[i].Color;
                            }

                            ColorBlend blend = new ColorBlend();

                            blend.Positions = positions;
                            blend.Colors = colors;

                            pathGradientBrush.InterpolationColors = blend;
                        }
                    }

                return pathGradientBrush;
            }

            return null;
        }

        /// <summary>
        /// The three type checks are independent ifs, and a brush of none of these types yields an
        /// empty dictionary.
        /// </summary>
        public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
        {
            // Registered before the stop arrays are built, so the serializer writes each ColorStop
            // through ColorStopConverter.
            serializer.RegisterConverters(new JavaScriptConverter[] { new ColorStopConverter() });
            IDictionary<string, object> result = new Dictionary<string, object>();

            var brush = (Brush)obj;

            if (brush is SolidBrush)
            {
                result.Add(StringPool.GetString(2873), StringPool.GetString(2882));
                result.Add(StringPool.GetString(2903), ColorStrings.FormatColor(((SolidBrush)brush).Color));
            }
            if (brush is LinearGradientBrush)
            {
                var linear = (LinearGradientBrush)brush;
                result.Add(StringPool.GetString(2873), StringPool.GetString(2914));
                // LinearColors is read as the start and end colors at indexes 0 and 1, matching
                // the two colors Deserialize passes to the constructor.
                result.Add(StringPool.GetString(2953), ColorStrings.FormatColor(linear.LinearColors[0]));
                result.Add(StringPool.GetString(2966), ColorStrings.FormatColor(linear.LinearColors[1]));
                result.Add(StringPool.GetString(2979), linear.Angle);

                if (linear.InterpolationColors != null)
                {
                    ArrayList list = new ArrayList();

                    // Colors is indexed by the Positions count, so both arrays are expected to
                    // have the same length; each position and color pair becomes one ColorStop.
                    for (int i = 0; i < linear.InterpolationColors.Positions.Length; i++)
                        list.Add(new ColorStop(linear.InterpolationColors.Positions[i], linear.InterpolationColors.Colors[i]));

                    // ToArray yields an object array of ColorStop values, which the serializer
                    // writes using the converter registered above.
                    result.Add(StringPool.GetString(2990), list.ToArray());
                }
            }
            if (brush is PathGradientBrush)
            {
                var path = (PathGradientBrush)brush;
                result.Add(StringPool.GetString(2873), StringPool.GetString(3011));
                // The center and surrounding colors go under the same keys as the linear start and
                // end colors, so Deserialize reads both forms the same way.
                result.Add(StringPool.GetString(2953), ColorStrings.FormatColor(path.CenterColor));
                result.Add(StringPool.GetString(2966), ColorStrings.FormatColor(path.SurroundingColor));

                // PointF.IsEmpty is true only at (0, 0), so that center is not written;
                // Deserialize then keeps its default of (0, 0) and gives the same point back.
                if (!path.CenterPoint.IsEmpty)
                {
                    result.Add(StringPool.GetString(3050), path.CenterPoint.X);
                    result.Add(StringPool.GetString(3055), path.CenterPoint.Y);
                    // The coordinates are also written under pool keys 3060 and 3065, but
                    // Deserialize reads only the first pair.
                    result.Add(StringPool.GetString(3060), path.CenterPoint.X);
                    result.Add(StringPool.GetString(3065), path.CenterPoint.Y);
                }

                if (path.InterpolationColors != null)
                {
                    ArrayList list = new ArrayList();

                    for (int i = 0; i < path.InterpolationColors.Positions.Length; i++)
                        list.Add(new ColorStop(path.InterpolationColors.Positions[i], path.InterpolationColors.Colors[i]));

                    result.Add(StringPool.GetString(2990), list.ToArray());
                }
            }
            return result;
        }
    }
}
