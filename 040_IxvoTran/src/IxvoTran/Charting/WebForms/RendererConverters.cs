using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Script.Serialization;
using System.Drawing.Drawing2D;
using System.Drawing;
using System.Globalization;

using IxvoTran.Charting;
using BrushSerialization;

namespace IxvoTran.Charting.WebForms
{
        /// <summary>
        /// This class provides method for (de)serialization of <see cref="BarStackRenderer"/> objects to/from JSON.
        /// </summary>
    public class BarStackRendererConverter : Renderer2DConverter
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BarStackRendererConverter"/> class.
        /// </summary>
        /// <param name="chart">The chart object that owns the JSON content being processed.</param>
        public BarStackRendererConverter(Dashboard chart)
            : base(chart)
        {
        }

        /// <summary>
        /// Gets a collection of of all types that are supported by the current converter.
        /// </summary>
        public override IEnumerable<Type> SupportedTypes
        {
            get
            {
                // A new list is returned on each access, so callers cannot change the set of
                // supported types.
                return new List<Type>(new Type[] { typeof(BarStackRenderer) });
            }
        }

        /// <summary>
        /// Deserializes a <see cref="BarStackRenderer"/> object from JSON.
        /// </summary>
        /// <param name="dictionary">The dictionary that represents the object being deserialized.</param>
        /// <param name="type">The expected type of the object being deserialized.</param>
        /// <param name="serializer">The current serializer object.</param>
        /// <returns>The object returned by the base converter.</returns>
        public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
        {
           // No bar-stack keys are read here; barSpacingRatio and horizontalBars written by
           // Serialize are restored only if the base converter handles them.
           return base.Deserialize(dictionary, type, serializer);
        }

        /// <summary>
        /// Serializes a <see cref="BarStackRenderer"/> object to JSON.
        /// </summary>
        /// <param name="obj">The object being serialized.</param>
        /// <param name="serializer">The current serializer object.</param>
        /// <returns>An object that implements the <see cref="IDictionary&lt;string,object&gt;"/> interface and that can be serialized by the <see cref="JavaScriptSerializer"/> class.</returns>
        public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
        {
            // The base dictionary comes first so the keys added below extend it; a key the base
            // already wrote would make Add throw.
            IDictionary<string, object> renderer = base.Serialize(obj, serializer);
            BarStackRenderer rndr = (BarStackRenderer)obj;

            renderer.Add("barSpacingRatio", rndr.BarSpacingRatio);
            renderer.Add("horizontalBars", rndr.HorizontalBars);
            
            return renderer;
        }
    }

        /// <summary>
        /// This class provides method for (de)serialization of <see cref="BarOverlayRenderer"/> objects to/from JSON.
        /// </summary>
    public class BarOverlayRendererConverter : Renderer2DConverter
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BarOverlayRendererConverter"/> class.
        /// </summary>
        /// <param name="chart">The chart object that owns the JSON content being processed.</param>
        public BarOverlayRendererConverter(Dashboard chart)
            : base(chart)
        {
        }

        /// <summary>
        /// Gets a collection of of all types that are supported by the current converter.
        /// </summary>
        public override IEnumerable<Type> SupportedTypes
        {
            get
            {
                return new List<Type>(new Type[] { typeof(BarOverlayRenderer) });
            }
        }

        /// <summary>
        /// Deserializes a <see cref="BarOverlayRenderer"/> object from JSON.
        /// </summary>
        /// <param name="dictionary">The dictionary that represents the object being deserialized.</param>
        /// <param name="type">The expected type of the object being deserialized.</param>
        /// <param name="serializer">The current serializer object.</param>
        /// <returns>The object returned by the base converter.</returns>
        public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
        {
            // Like the stacked converter, this relies entirely on the base converter for reading
            // the bar keys written by Serialize.
            return base.Deserialize(dictionary, type, serializer);
        }

        /// <summary>
        /// Serializes a <see cref="BarOverlayRenderer"/> object to JSON.
        /// </summary>
        /// <param name="obj">The object being serialized.</param>
        /// <param name="serializer">The current serializer object.</param>
        /// <returns>An object that implements the <see cref="IDictionary&lt;string,object&gt;"/> interface and that can be serialized by the <see cref="JavaScriptSerializer"/> class.</returns>
        public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
        {
            IDictionary<string, object> renderer = base.Serialize(obj, serializer);
            BarOverlayRenderer rndr = (BarOverlayRenderer)obj;

            renderer.Add("barSpacingRatio", rndr.BarSpacingRatio);
            renderer.Add("horizontalBars", rndr.HorizontalBars);

            return renderer;
        }
    }

        /// <summary>
        /// This class provides method for (de)serialization of <see cref="BubbleRenderer"/> objects to/from JSON.
        /// </summary>
    public class BubbleRendererConverter : Renderer2DConverter
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BubbleRendererConverter"/> class.
        /// </summary>
        /// <param name="chart">The chart object that owns the JSON content being processed.</param>
        public BubbleRendererConverter(Dashboard chart)
            : base(chart)
        {
        }

        /// <summary>
        /// Gets a collection of of all types that are supported by the current converter.
        /// </summary>
        public override IEnumerable<Type> SupportedTypes
        {
            get
            {
                return new List<Type>(new Type[] { typeof(BubbleRenderer) });
            }
        }

        /// <summary>
        /// Deserializes a <see cref="BubbleRenderer"/> object from JSON.
        /// </summary>
        /// <param name="dictionary">The dictionary that represents the object being deserialized.</param>
        /// <param name="type">The expected type of the object being deserialized.</param>
        /// <param name="serializer">The current serializer object.</param>
        /// <returns>The object returned by the base converter.</returns>
        public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
        {
            return base.Deserialize(dictionary, type, serializer);
        }

        /// <summary>
        /// Serializes a <see cref="BubbleRenderer"/> object to JSON.
        /// </summary>
        /// <param name="obj">The object being serialized.</param>
        /// <param name="serializer">The current serializer object.</param>
        /// <returns>An object that implements the <see cref="IDictionary&lt;string,object&gt;"/> interface and that can be serialized by the <see cref="JavaScriptSerializer"/> class.</returns>
        public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
        {
            IDictionary<string, object> renderer = base.Serialize(obj, serializer);
            BubbleRenderer rndr = (BubbleRenderer)obj;

            // Written as the enum's numeric value by JavaScriptSerializer.
            renderer.Add("labelAlignment", rndr.LabelAlignment);
            
            return renderer;
        }
    }

        /// <summary>
        /// This class provides method for (de)serialization of <see cref="ScatterRenderer"/> objects to/from JSON.
        /// </summary>
    public class ScatterRendererConverter : Renderer2DConverter
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ScatterRendererConverter"/> class.
        /// </summary>
        /// <param name="chart">The chart object that owns the JSON content being processed.</param>
        public ScatterRendererConverter(Dashboard chart)
            : base(chart)
        {
        }

        /// <summary>
        /// Gets a collection of of all types that are supported by the current converter.
        /// </summary>
        public override IEnumerable<Type> SupportedTypes
        {
            get
            {
                return new List<Type>(new Type[] { typeof(ScatterRenderer) });
            }
        }

        /// <summary>
        /// Deserializes a <see cref="ScatterRenderer"/> object from JSON.
        /// </summary>
        /// <param name="dictionary">The dictionary that represents the object being deserialized.</param>
        /// <param name="type">The expected type of the object being deserialized.</param>
        /// <param name="serializer">The current serializer object.</param>
        /// <returns>The object returned by the base converter.</returns>
        public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
        {
            return base.Deserialize(dictionary, type, serializer);
        }

        /// <summary>
        /// Serializes a <see cref="ScatterRenderer"/> object to JSON.
        /// </summary>
        /// <param name="obj">The object being serialized.</param>
        /// <param name="serializer">The current serializer object.</param>
        /// <returns>An object that implements the <see cref="IDictionary&lt;string,object&gt;"/> interface and that can be serialized by the <see cref="JavaScriptSerializer"/> class.</returns>
        public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
        {
            IDictionary<string, object> renderer = base.Serialize(obj, serializer);
            ScatterRenderer rndr = (ScatterRenderer)obj;

            // Shape is an enum and is written as a number.
            renderer.Add("shape", rndr.Shape);
            renderer.Add("shapeSize", rndr.ShapeSize);

            return renderer;
        }
    }

        /// <summary>
        /// This class provides method for (de)serialization of <see cref="CandlestickRenderer"/> objects to/from JSON.
        /// </summary>
    public class CandlestickRendererConverter : Renderer2DConverter
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CandlestickRendererConverter"/> class.
        /// </summary>
        /// <param name="chart">The chart object that owns the JSON content being processed.</param>
        public CandlestickRendererConverter(Dashboard chart)
            : base(chart)
        {
        }

        /// <summary>
        /// Gets a collection of of all types that are supported by the current converter.
        /// </summary>
        public override IEnumerable<Type> SupportedTypes
        {
            get
            {
                return new List<Type>(new Type[] { typeof(CandlestickRenderer) });
            }
        }

        /// <summary>
        /// Deserializes a <see cref="CandlestickRenderer"/> object from JSON.
        /// </summary>
        /// <param name="dictionary">The dictionary that represents the object being deserialized.</param>
        /// <param name="type">The expected type of the object being deserialized.</param>
        /// <param name="serializer">The current serializer object.</param>
        /// <returns>The object returned by the base converter.</returns>
        public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
        {
            return base.Deserialize(dictionary, type, serializer);
        }

        /// <summary>
        /// Serializes a <see cref="CandlestickRenderer"/> object to JSON.
        /// </summary>
        /// <param name="obj">The object being serialized.</param>
        /// <param name="serializer">The current serializer object.</param>
        /// <returns>An object that implements the <see cref="IDictionary&lt;string,object&gt;"/> interface and that can be serialized by the <see cref="JavaScriptSerializer"/> class.</returns>
        public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
        {
            IDictionary<string, object> renderer = base.Serialize(obj, serializer);
            CandlestickRenderer rndr = (CandlestickRenderer)obj;

            renderer.Add("candlestickWidth", rndr.CandlestickWidth);

            return renderer;
        }
    }

        /// <summary>
        /// This class provides method for (de)serialization of <see cref="PieRenderer"/> objects to/from JSON.
        /// </summary>
    public class PieRendererConverter : SeriesRendererConverter
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PieRendererConverter"/> class.
        /// </summary>
        /// <param name="chart">The chart object that owns the JSON content being processed.</param>
        public PieRendererConverter(Dashboard chart)
            : base(chart)
        {
        }

        /// <summary>
        /// Gets a collection of of all types that are supported by the current converter.
        /// </summary>
        public override IEnumerable<Type> SupportedTypes
        {
            get
            {
                return new List<Type>(new Type[] { typeof(PieRenderer) });
            }
        }

        /// <summary>
        /// Deserializes a <see cref="PieRenderer"/> object from JSON.
        /// </summary>
        /// <param name="dictionary">The dictionary that represents the object being deserialized.</param>
        /// <param name="type">The expected type of the object being deserialized.</param>
        /// <param name="serializer">The current serializer object.</param>
        /// <returns>A PieRenderer object that represents the serialized JSON data.</returns>
        public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
        {
            // Series renderers are built by ComponentLoader instead of the base converter, using
            // the requested type to choose which renderer to create.
            return ComponentLoader.CreateSeriesRenderer(chart, type, dictionary, serializer);
        }

        /// <summary>
        /// Serializes a <see cref="PieRenderer"/> object to JSON.
        /// </summary>
        /// <param name="obj">The object being serialized.</param>
        /// <param name="serializer">The current serializer object.</param>
        /// <returns>An object that implements the <see cref="IDictionary&lt;string,object&gt;"/> interface and that can be serialized by the <see cref="JavaScriptSerializer"/> class.</returns>
        public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
        {
            IDictionary<string, object> renderer = base.Serialize(obj, serializer);
            PieRenderer rndr = (PieRenderer)obj;

            // Series is passed as the object itself, so its JSON shape depends on the converter
            // registered for its runtime type.
            renderer.Add("series", rndr.Series);
            renderer.Add("doughnut", rndr.Doughnut);

            return renderer;
        }
    }

        /// <summary>
        /// This class provides method for (de)serialization of <see cref="RadarRenderer"/> objects to/from JSON.
        /// </summary>
    public class RadarRendererConverter : SeriesRendererConverter
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RadarRendererConverter"/> class.
        /// </summary>
        /// <param name="chart">The chart object that owns the JSON content being processed.</param>
        public RadarRendererConverter(Dashboard chart)
            : base(chart)
        {
        }

        /// <summary>
        /// Gets a collection of of all types that are supported by the current converter.
        /// </summary>
        public override IEnumerable<Type> SupportedTypes
        {
            get
            {
                return new List<Type>(new Type[] { typeof(RadarRenderer) });
            }
        }

        /// <summary>
        /// Deserializes a <see cref="RadarRenderer"/> object from JSON.
        /// </summary>
        /// <param name="dictionary">The dictionary that represents the object being deserialized.</param>
        /// <param name="type">The expected type of the object being deserialized.</param>
        /// <param name="serializer">The current serializer object.</param>
        /// <returns>A RadarRenderer object that represents the serialized JSON data.</returns>
        public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
        {
            // Creation is delegated to ComponentLoader, as for pie renderers.
            return ComponentLoader.CreateSeriesRenderer(chart, type, dictionary, serializer);
        }

        /// <summary>
        /// Serializes a <see cref="RadarRenderer"/> object to JSON.
        /// </summary>
        /// <param name="obj">The object being serialized.</param>
        /// <param name="serializer">The current serializer object.</param>
        /// <returns>An object that implements the <see cref="IDictionary&lt;string,object&gt;"/> interface and that can be serialized by the <see cref="JavaScriptSerializer"/> class.</returns>
        public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
        {
            IDictionary<string, object> renderer = base.Serialize(obj, serializer);
            RadarRenderer rndr = (RadarRenderer)obj;

            // Same series serialization as the pie converter; PieRadarRendererConverter inherits
            // this and adds alignToAxis after it.
            renderer.Add("series", rndr.Series);
            renderer.Add("areaOpacity", rndr.AreaOpacity);

            return renderer;
        }
    }

        /// <summary>
        /// This class provides method for (de)serialization of <see cref="PieRadarRenderer"/> objects to/from JSON.
        /// </summary>
    public class PieRadarRendererConverter : RadarRendererConverter
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PieRadarRendererConverter"/> class.
        /// </summary>
        /// <param name="chart">The chart object that owns the JSON content being processed.</param>
        public PieRadarRendererConverter(Dashboard chart)
            : base(chart)
        {
        }

        /// <summary>
        /// Gets a collection of of all types that are supported by the current converter.
        /// </summary>
        public override IEnumerable<Type> SupportedTypes
        {
            get
            {
                return new List<Type>(new Type[] { typeof(PieRadarRenderer) });
            }
        }

        /// <summary>
        /// Deserializes a <see cref="PieRadarRenderer"/> object from JSON.
        /// </summary>
        /// <param name="dictionary">The dictionary that represents the object being deserialized.</param>
        /// <param name="type">The expected type of the object being deserialized.</param>
        /// <param name="serializer">The current serializer object.</param>
        /// <returns>A PieRadarRenderer object that represents the serialized JSON data.</returns>
        public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
        {
            // Goes through RadarRendererConverter, which creates the renderer through
            // ComponentLoader with the PieRadarRenderer type.
            return base.Deserialize(dictionary, type, serializer);
        }

        /// <summary>
        /// Serializes a <see cref="PieRadarRenderer"/> object to JSON.
        /// </summary>
        /// <param name="obj">The object being serialized.</param>
        /// <param name="serializer">The current serializer object.</param>
        /// <returns>An object that implements the <see cref="IDictionary&lt;string,object&gt;"/> interface and that can be serialized by the <see cref="JavaScriptSerializer"/> class.</returns>
        public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
        {
            // Calls the radar serializer, so the output already holds series and areaOpacity
            // before alignToAxis is added.
            IDictionary<string, object> renderer = base.Serialize(obj, serializer);
            PieRadarRenderer rndr = (PieRadarRenderer)obj;

            renderer.Add("alignToAxis", rndr.AlignToAxis);
            
            return renderer;
        }
    }


    /// <summary>
    /// This class provides method for (de)serialization of <see cref="BarRenderer3D"/> objects to/from JSON.
    /// </summary>
    public class BarRenderer3DConverter : BarRendererConverter
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BarRenderer3DConverter"/> class.
        /// </summary>
        /// <param name="chart">The chart object that owns the JSON content being processed.</param>
        public BarRenderer3DConverter(Dashboard chart)
            : base(chart)
        {
        }

        /// <summary>
        /// Gets a collection of of all types that are supported by the current converter.
        /// </summary>
        public override IEnumerable<Type> SupportedTypes
        {
            get
            {
                return new List<Type>(new Type[] { typeof(BarRenderer3D) });
            }
        }

        /// <summary>
        /// Deserializes a <see cref="BarRenderer3D"/> object from JSON.
        /// </summary>
        /// <param name="dictionary">The dictionary that represents the object being deserialized.</param>
        /// <param name="type">The expected type of the object being deserialized.</param>
        /// <param name="serializer">The current serializer object.</param>
        /// <returns>The object returned by the base converter.</returns>
        public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
        {
            // The 3D variant adds no keys of its own; reading and writing are left entirely to
            // BarRendererConverter.
            return base.Deserialize(dictionary, type, serializer);
        }

        /// <summary>
        /// Serializes a <see cref="BarRenderer3D"/> object to JSON.
        /// </summary>
        /// <param name="obj">The object being serialized.</param>
        /// <param name="serializer">The current serializer object.</param>
        /// <returns>An object that implements the <see cref="IDictionary&lt;string,object&gt;"/> interface and that can be serialized by the <see cref="JavaScriptSerializer"/> class.</returns>
        public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
        {
            // Output is identical to the 2D bar renderer's, so the type alone distinguishes the 3D
            // variant.
            return base.Serialize(obj, serializer);
        }
    }

        /// <summary>
        /// This class provides method for (de)serialization of <see cref="BarStackRenderer3D"/> objects to/from JSON.
        /// </summary>
    public class BarStackRenderer3DConverter : BarStackRendererConverter
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BarStackRenderer3DConverter"/> class.
        /// </summary>
        /// <param name="chart">The chart object that owns the JSON content being processed.</param>
        public BarStackRenderer3DConverter(Dashboard chart)
            : base(chart)
        {
        }

        /// <summary>
        /// Gets a collection of of all types that are supported by the current converter.
        /// </summary>
        public override IEnumerable<Type> SupportedTypes
        {
            get
            {
                return new List<Type>(new Type[] { typeof(BarStackRenderer3D) });
            }
        }

        /// <summary>
        /// Deserializes a <see cref="BarStackRenderer3D"/> object from JSON.
        /// </summary>
        /// <param name="dictionary">The dictionary that represents the object being deserialized.</param>
        /// <param name="type">The expected type of the object being deserialized.</param>
        /// <param name="serializer">The current serializer object.</param>
        /// <returns>The object returned by the base converter.</returns>
        public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
        {
            // No extra keys for the 3D stacked bars; everything comes from
            // BarStackRendererConverter.
            return base.Deserialize(dictionary, type, serializer);
        }

        /// <summary>
        /// Serializes a <see cref="BarStackRenderer3D"/> object to JSON.
        /// </summary>
        /// <param name="obj">The object being serialized.</param>
        /// <param name="serializer">The current serializer object.</param>
        /// <returns>An object that implements the <see cref="IDictionary&lt;string,object&gt;"/> interface and that can be serialized by the <see cref="JavaScriptSerializer"/> class.</returns>
        public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
        {
          // Writes the same barSpacingRatio and horizontalBars keys as the 2D stacked renderer.
          return base.Serialize(obj, serializer);
        }
    }

        /// <summary>
        /// This class provides method for (de)serialization of <see cref="BarOverlayRenderer3D"/> objects to/from JSON.
        /// </summary>
    public class BarOverlayRenderer3DConverter : BarOverlayRendererConverter
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BarOverlayRenderer3DConverter"/> class.
        /// </summary>
        /// <param name="chart">The chart object that owns the JSON content being processed.</param>
        public BarOverlayRenderer3DConverter(Dashboard chart)
            : base(chart)
        {
        }

        /// <summary>
        /// Gets a collection of of all types that are supported by the current converter.
        /// </summary>
        public override IEnumerable<Type> SupportedTypes
        {
            get
            {
                return new List<Type>(new Type[] { typeof(BarOverlayRenderer3D) });
            }
        }

        /// <summary>
        /// Deserializes a <see cref="BarOverlayRenderer3D"/> object from JSON.
        /// </summary>
        /// <param name="dictionary">The dictionary that represents the object being deserialized.</param>
        /// <param name="type">The expected type of the object being deserialized.</param>
        /// <param name="serializer">The current serializer object.</param>
        /// <returns>The object returned by the base converter.</returns>
        public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
        {
            // No extra keys for the 3D overlay bars; everything comes from
            // BarOverlayRendererConverter.
            return base.Deserialize(dictionary, type, serializer);
        }

        /// <summary>
        /// Serializes a <see cref="BarOverlayRenderer3D"/> object to JSON.
        /// </summary>
        /// <param name="obj">The object being serialized.</param>
        /// <param name="serializer">The current serializer object.</param>
        /// <returns>An object that implements the <see cref="IDictionary&lt;string,object&gt;"/> interface and that can be serialized by the <see cref="JavaScriptSerializer"/> class.</returns>
        public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
        {
         // Writes the same keys as the 2D overlay renderer.
         return base.Serialize(obj, serializer);
        }
    }

        /// <summary>
        /// This class provides method for (de)serialization of <see cref="AxisRenderer"/> objects to/from JSON.
        /// </summary>
    public class AxisRendererConverter : ComponentConverter
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AxisRendererConverter"/> class.
        /// </summary>
        /// <param name="chart">The chart object that owns the JSON content being processed.</param>
        public AxisRendererConverter(Dashboard chart)
            : base(chart)
        {
        }

        /// <summary>
        /// Gets a collection of of all types that are supported by the current converter.
        /// </summary>
        public override IEnumerable<Type> SupportedTypes
        {
            get
            {
                return new List<Type>(new Type[] { typeof(AxisRenderer) });
            }
        }

        /// <summary>
        /// Deserializes a <see cref="AxisRenderer"/> object from JSON.
        /// </summary>
        /// <param name="dictionary">The dictionary that represents the object being deserialized.</param>
        /// <param name="type">The expected type of the object being deserialized.</param>
        /// <param name="serializer">The current serializer object.</param>
        /// <returns>The deserialized axis renderer, or <c>null</c> if the type is not an X or Y axis renderer.</returns>
        public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
        {
			// Default axis used when the JSON has no "axis" key or it is null, so the renderer
			// constructors below always receive an Axis instance.
			Axis axis = new Axis();
            if (dictionary.ContainsKey("axis"))
            {
                if (dictionary["axis"] != null)
                {
                    // The "axis" value is a reference token produced by RegisterObjectReference
                    // during serialization, not an inline object; the axis must already be known
                    // to the chart for the lookup to succeed.
                    axis = (Axis)chart.ResolveObjectReference(dictionary["axis"]);
                }
            }

		    AxisRenderer renderer = null;

            // Matching is by simple type name, so only XAxisRenderer and YAxisRenderer are built
            // here; any other AxisRenderer type leaves renderer null and the method returns null
            // without reading the dictionary further.
            switch (type.Name)
            {
                case "XAxisRenderer": renderer = new XAxisRenderer(axis); break;
                case "YAxisRenderer": renderer = new YAxisRenderer(axis); break;
            }

            if (renderer != null)
            {
                // Common component properties are applied first; the axis-specific keys below are
                // read afterwards, so they override anything the general population set for the
                // same properties.
                ComponentLoader.PopulateComponent(chart, renderer, dictionary, serializer);

                // Every optional key follows the same rule: a missing key or an explicit null
                // leaves the renderer's constructor default untouched.
                if (dictionary.ContainsKey("labelsSource"))
                {
                    if (dictionary["labelsSource"] != null)
                    {
                        // Like "axis", "labelsSource" holds a reference token that is resolved
                        // against objects registered on the chart rather than a serialized series
                        // container.
                        renderer.LabelsSource = (SeriesContainer)chart.ResolveObjectReference(dictionary["labelsSource"]);
                    }
                }

                if (dictionary.ContainsKey("axisStroke"))
                {
                    if (dictionary["axisStroke"] != null)
                    {
                        // The raw value is a dictionary from the outer pass; it is re-serialized
                        // to a JSON string and parsed again so the serializer's registered brush
                        // converter builds the typed Brush.
                        renderer.AxisStroke = serializer.Deserialize<IxvoTran.Drawing.Brush>(serializer.Serialize(dictionary["axisStroke"]));
                    }
                }

                if (dictionary.ContainsKey("axisStrokeDashStyle"))
                {
                    if (dictionary["axisStrokeDashStyle"] != null)
                    {
                        // Enum values travel as numbers; IConvertible accepts both int and decimal
                        // inputs from JavaScriptSerializer, and a numeric value outside
                        // DashStyle's defined members is cast without validation.
                        renderer.AxisStrokeDashStyle = (DashStyle)((IConvertible)dictionary["axisStrokeDashStyle"]).ToInt32(CultureInfo.InvariantCulture);
                    }
                }

                if (dictionary.ContainsKey("axisStrokeThickness"))
                {
                    if (dictionary["axisStrokeThickness"] != null)
                    {
                        // Numbers posted back by the page may arrive as int or decimal, so they
                        // are converted through IConvertible with the invariant culture instead of
                        // a direct (float) unboxing cast.
                        renderer.AxisStrokeThickness = ((IConvertible)dictionary["axisStrokeThickness"]).ToSingle(CultureInfo.InvariantCulture);
                    }
                }

                if (dictionary.ContainsKey("labelBrush"))
                {
                    if (dictionary["labelBrush"] != null)
                    {
                        renderer.LabelBrush = serializer.Deserialize<IxvoTran.Drawing.Brush>(serializer.Serialize(dictionary["labelBrush"]));
                    }
                }

                if (dictionary.ContainsKey("labelFontName"))
                {
                    if (dictionary["labelFontName"] != null)
                    {
                        // ToString keeps any non-string JSON value (for example a number) usable
                        // as a font name rather than throwing a cast exception.
                        renderer.LabelFontName = dictionary["labelFontName"].ToString();
                    }
                }

                if (dictionary.ContainsKey("labelFontSize"))
                {
                    if (dictionary["labelFontSize"] != null)
                    {
                        renderer.LabelFontSize = ((IConvertible)dictionary["labelFontSize"]).ToSingle(CultureInfo.InvariantCulture);
                    }
                }

                if (dictionary.ContainsKey("labelFontStyle"))
                {
                    if (dictionary["labelFontStyle"] != null)
                    {
                        // The FontStyle integer is a flag combination, so a value such as 3 is
                        // Bold | Italic.
                        renderer.LabelFontStyle = (FontStyle)((IConvertible)dictionary["labelFontStyle"]).ToInt32(CultureInfo.InvariantCulture);
                    }
                }

                if (dictionary.ContainsKey("showCoordinates"))
                {
                    if (dictionary["showCoordinates"] != null)
                    {
                        // Direct unboxing: a JSON boolean deserializes as bool, but a string such
                        // as "true" or a number here throws InvalidCastException.
                        renderer.ShowCoordinates = (bool)dictionary["showCoordinates"];
                    }
                }

                if (dictionary.ContainsKey("showSeriesLabels"))
                {
                    if (dictionary["showSeriesLabels"] != null)
                    {
                        renderer.ShowSeriesLabels = (bool)dictionary["showSeriesLabels"];
                    }
                }

                if (dictionary.ContainsKey("showTicks"))
                {
                    if (dictionary["showTicks"] != null)
                    {
                        renderer.ShowTicks = (bool)dictionary["showTicks"];
                    }
                }

                if (dictionary.ContainsKey("tickLength"))
                {
                    if (dictionary["tickLength"] != null)
                    {
                        renderer.TickLength = ((IConvertible)dictionary["tickLength"]).ToSingle(CultureInfo.InvariantCulture);
                    }
                }

                if (dictionary.ContainsKey("labelPadding"))
                {
                    if (dictionary["labelPadding"] != null)
                    {
                        renderer.LabelPadding = ((IConvertible)dictionary["labelPadding"]).ToSingle(CultureInfo.InvariantCulture);
                    }
                }

                if (dictionary.ContainsKey("labelRotationAngle"))
                {
                    if (dictionary["labelRotationAngle"] != null)
                    {
                        renderer.LabelRotationAngle = ((IConvertible)dictionary["labelRotationAngle"]).ToSingle(CultureInfo.InvariantCulture);
                    }
                }

                if (dictionary.ContainsKey("pinLabels"))
                {
                    if (dictionary["pinLabels"] != null)
                    {
                        renderer.PinLabels = (bool)dictionary["pinLabels"];
                    }
                }

                if (dictionary.ContainsKey("titleBrush"))
                {
                    if (dictionary["titleBrush"] != null)
                    {
                        renderer.TitleBrush = serializer.Deserialize<IxvoTran.Drawing.Brush>(serializer.Serialize(dictionary["titleBrush"]));
                    }
                }

                if (dictionary.ContainsKey("titleFontName"))
                {
                    if (dictionary["titleFontName"] != null)
                    {
                        renderer.TitleFontName = dictionary["titleFontName"].ToString();
                    }
                }

                if (dictionary.ContainsKey("titleFontSize"))
                {
                    if (dictionary["titleFontSize"] != null)
                    {
                        renderer.TitleFontSize = ((IConvertible)dictionary["titleFontSize"]).ToSingle(CultureInfo.InvariantCulture);
                    }
                }

                if (dictionary.ContainsKey("titleFontStyle"))
                {
                    if (dictionary["titleFontStyle"] != null)
                    {
                        renderer.TitleFontStyle = (FontStyle)((IConvertible)dictionary["titleFontStyle"]).ToInt32(CultureInfo.InvariantCulture);
                    }
                }

                // Exact type comparison rather than "is", so a subclass of XAxisRenderer would not
                // receive plotBottomSide.
                if (typeof(XAxisRenderer) == renderer.GetType())
                {
                    // The intermediate cast to object is needed to convert from the
                    // AxisRenderer-typed variable to the concrete renderer type.
                    var objx = (XAxisRenderer)(object)renderer;

                    if (dictionary.ContainsKey("plotBottomSide"))
                    {
                        if (dictionary["plotBottomSide"] != null)
                        {
                            objx.PlotBottomSide = (bool)dictionary["plotBottomSide"];
                        }
                    }
                }

                // Exact type comparison as above, limiting plotLeftSide to YAxisRenderer itself.
                if (typeof(YAxisRenderer) == renderer.GetType())
                {
                    var objy = (YAxisRenderer)(object)renderer;

                    if (dictionary.ContainsKey("plotLeftSide"))
                    {
                        if (dictionary["plotLeftSide"] != null)
                        {
                            objy.PlotLeftSide = (bool)dictionary["plotLeftSide"];
                        }
                    }
                }
            }

            // Null when the requested type name was neither XAxisRenderer nor YAxisRenderer.
            return renderer;
        }

        /// <summary>
        /// Serializes a <see cref="AxisRenderer"/> object to JSON.
        /// </summary>
        /// <param name="obj">The object being serialized.</param>
        /// <param name="serializer">The current serializer object.</param>
        /// <returns>An object that implements the <see cref="IDictionary&lt;string,object&gt;"/> interface and that can be serialized by the <see cref="JavaScriptSerializer"/> class.</returns>
        public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
        {
            // Keys added below must not already be present in the base dictionary, since
            // IDictionary.Add throws ArgumentException on a duplicate key.
            IDictionary<string, object> ar = base.Serialize(obj, serializer);

            AxisRenderer axRndr = (AxisRenderer)obj;
            
            // Emitted as a reference token so the page and the postback share one axis object;
            // Deserialize resolves it with ResolveObjectReference.
            ar.Add("axis", chart.RegisterObjectReference(axRndr.Axis));
            
            // Brushes are added as objects and converted by whatever converter the serializer has
            // registered for their type; Deserialize expects the same shape back under this key.
            ar.Add("axisStroke", axRndr.AxisStroke);
            // Enums such as DashStyle and FontStyle are written by JavaScriptSerializer as their
            // numeric values, which is what the integer conversions in Deserialize read.
            ar.Add("axisStrokeDashStyle", axRndr.AxisStrokeDashStyle);
            ar.Add("axisStrokeThickness", axRndr.AxisStrokeThickness);

            ar.Add("labelBrush", axRndr.LabelBrush);
            ar.Add("labelFontName", axRndr.LabelFontName);
            ar.Add("labelFontSize", axRndr.LabelFontSize);
            ar.Add("labelFontStyle", axRndr.LabelFontStyle);
            ar.Add("labelPadding", axRndr.LabelPadding);
            ar.Add("labelRotationAngle", axRndr.LabelRotationAngle);
            ar.Add("pinLabels", axRndr.PinLabels);
            ar.Add("showCoordinates", axRndr.ShowCoordinates);
            ar.Add("showSeriesLabels", axRndr.ShowSeriesLabels);
            ar.Add("showTicks", axRndr.ShowTicks);
            ar.Add("tickLength", axRndr.TickLength);

            ar.Add("titleBrush", axRndr.TitleBrush);
            ar.Add("titleFontName", axRndr.TitleFontName);
            ar.Add("titleFontSize", axRndr.TitleFontSize);
            ar.Add("titleFontStyle", axRndr.TitleFontStyle);

            // Omitted rather than written as null when there is no labels source; Deserialize
            // treats a missing key and a null value the same way.
            if (axRndr.LabelsSource != null)
            {
                ar.Add("labelsSource", chart.RegisterObjectReference(axRndr.LabelsSource));
            }

            return ar;
        }
    }

        /// <summary>
        /// This class provides method for (de)serialization of <see cref="XAxisRenderer"/> objects to/from JSON.
        /// </summary>
    public class XAxisRendererConverter : AxisRendererConverter
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="XAxisRendererConverter"/> class.
        /// </summary>
        /// <param name="chart">The chart object that owns the JSON content being processed.</param>
        public XAxisRendererConverter(Dashboard chart)
            : base(chart)
        {
        }

        /// <summary>
        /// Gets a collection of of all types that are supported by the current converter.
        /// </summary>
        public override IEnumerable<Type> SupportedTypes
        {
            get
            {
                return new List<Type>(new Type[] { typeof(XAxisRenderer) });
            }
        }

        /// <summary>
        /// Deserializes a <see cref="XAxisRenderer"/> object from JSON.
        /// </summary>
        /// <param name="dictionary">The dictionary that represents the object being deserialized.</param>
        /// <param name="type">The expected type of the object being deserialized.</param>
        /// <param name="serializer">The current serializer object.</param>
        /// <returns>The deserialized <see cref="XAxisRenderer"/> object.</returns>
        public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
        {
            // The base method chooses the XAxisRenderer constructor from the type name and applies
            // plotBottomSide.
            return base.Deserialize(dictionary, type, serializer);
        }

        /// <summary>
        /// Serializes a <see cref="XAxisRenderer"/> object to JSON.
        /// </summary>
        /// <param name="obj">The object being serialized.</param>
        /// <param name="serializer">The current serializer object.</param>
        /// <returns>An object that implements the <see cref="IDictionary&lt;string,object&gt;"/> interface and that can be serialized by the <see cref="JavaScriptSerializer"/> class.</returns>
        public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
        {
            // The base dictionary already holds the shared axis keys and axis reference; only the
            // X-specific key is added here.
            IDictionary<string, object> iface = base.Serialize(obj, serializer);

            XAxisRenderer renderer = (XAxisRenderer)obj;
            // Only X axis renderers write plotBottomSide; the base Deserialize reads it back only
            // when the rebuilt object is exactly an XAxisRenderer.
            iface.Add("plotBottomSide", renderer.PlotBottomSide);

            return iface;
        }
    }
}
