using IxvoTran.Json;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;

namespace IxvoTran.Scheduling
{
    /// <summary>
    /// Represents a context for serializing a scheduling component.
    /// </summary>
    /// <include file='Doc/Common.xml' path='Common/docs/JsonSerializationContext/class/*'/>
    public class JsonSerializationContext : JsonContext
    {
        #region Properties

        /// <summary>
        /// Gets the schedule being serialized.
        /// </summary>
        /// <include file='Doc/Common.xml' path='Common/docs/JsonSerializationContext/Schedule/*'/>
        public Schedule Schedule
        {
            get { return schedule; }
        }

        /// <summary>
        /// Gets or sets the file version being loaded.
        /// </summary>
        /// <include file='Doc/Common.xml' path='Common/docs/JsonSerializationContext/FileVersion/*'/>
        public int FileVersion
        {
            get { return fileVersion; }
            internal set { fileVersion = value; }
        }

        internal bool InplaceImages
        {
            get { return inplaceImages; }
            set { inplaceImages = value; }
        }

        internal static Dictionary<string, string> TypeMap
        {
            get { return types; }
        }

        #endregion

        #region Methods

        /// <include file='Doc/Common.xml' path='Common/docs/JsonSerializationContext/Ctor/*'/>
        public JsonSerializationContext(Schedule schedule, int fileVersion)
        {
            inplaceImages = false;

            this.schedule = schedule;
            this.fileVersion = fileVersion;
        }

        internal Item CreateItem(string classId)
        {
            Item item = null;
            string className = null;
            // TypeMap maps class name to type key, so finding the class from a key is a linear
            // reverse lookup, and the first entry with a matching value wins if two names share a
            // key.
            foreach (KeyValuePair<string, string> pair in TypeMap)
            {
                if (pair.Value == classId)
                {
                    className = pair.Key;
                    break;
                }
            }

            if (string.IsNullOrEmpty(className))
                throw new InvalidOperationException(classId + " is not a known Item class");

            // A registered type without a public parameterless constructor, or one that is not an
            // Item, leaves item null and falls through to the schedule's factory.
            if (Schedule.itemTypes.ContainsKey(className))
            {
                var constructor = Schedule.itemTypes[className].ClassType.GetConstructor(Type.EmptyTypes);
                if (constructor != null)
                    item = constructor.Invoke(new object[] { }) as Item;
            }

            // User provided item types are created using the schedule factory
            if (item == null)
                item = schedule.CreateUserItem(className);

            // Both the built-in constructor and the user factory failed, so no Item instance can
            // be produced for a known key.
            if (item == null)
                throw new InvalidOperationException(string.Format("{0} is not a concrete item class.", className));
            return item;
        }

        internal Resource CreateResource(string classId)
        {
            Resource resource = null;
            string className = null;
            // Same reverse lookup as CreateItem; resource types are looked up in the same
            // itemTypes registry as items.
            foreach (KeyValuePair<string, string> pair in TypeMap)
            {
                if (pair.Value == classId)
                {
                    className = pair.Key;
                    break;
                }
            }

            if (string.IsNullOrEmpty(className))
                throw new InvalidOperationException(classId + " is not a known Resource class");

            // A registered type that is not a Resource or lacks a parameterless constructor falls
            // through to the schedule's factory.
            if (Schedule.itemTypes.ContainsKey(className))
            {
                var constructor = Schedule.itemTypes[className].ClassType.GetConstructor(Type.EmptyTypes);
                if (constructor != null)
                    resource = constructor.Invoke(new object[] { }) as Resource;
            }

            // User provided item types are created using the schedule factory
            if (resource == null)
                resource = schedule.CreateUserResource(className);

            if (resource == null)
                throw new InvalidOperationException(string.Format("{0} is not a concrete resource class.", className));
            return resource;
        }

        internal JsonObject SerializeResource(Resource resource)
        {
            if (this.schedule == null)
                throw new InvalidOperationException("Serialization schedule is unexpectedly null.");

            JsonObject value = new JsonObject();

            // The dictionary indexer throws KeyNotFoundException for an unregistered type, so the
            // else branch only runs when a null ClassInfo was registered.
            ClassInfo classId = Schedule.itemTypeMap[resource.GetType()];
            if (classId != null)
            {
                // The type key and version are written before SaveTo so readers can choose the
                // class and format before reading the remaining fields.
                value.Add("classTypeKey", TypeMap[classId.ClassId].ToString());
                value.Add("version", classId.ClassVersion);

                resource.SaveTo(value, this);
            }
            else
            {
                throw new InvalidOperationException(resource.ToString() + "is not registered.");
            }

            return value;
        }

        internal JsonObject SerializeItem(Item item)
        {
            if (this.schedule == null)
                throw new InvalidOperationException("Serialization schedule is unexpectedly null.");

            JsonObject value = new JsonObject();

            // The dictionary indexer throws for an unregistered type before the null check is
            // reached.
            ClassInfo classId = Schedule.itemTypeMap[item.GetType()];
            if (classId != null)
            {
                // The type key must be present for DeserializeItem to pick a class other than the
                // caller's default.
                value.Add("classTypeKey", TypeMap[classId.ClassId].ToString());
                value.Add("version", classId.ClassVersion);

                item.SaveTo(value, this);
            }
            else
            {
                throw new InvalidOperationException(item.ToString() + "is not registered.");
            }

            return value;
        }

        #region Value HelperMethods

#if !XAMARIN
        /// <include file='Doc/Common.xml' path='Common/docs/JsonSerializationContext/WriteColor/*'/>
        public override JsonValue WriteColor(Color color)
        {
            // An empty colour is written as JSON null rather than as a colour string.
            if (color.IsEmpty)
                return new JsonValue(null);
            return StringValueConverter.ColorToString(color);
        }
#endif

        #endregion

        #region Danger! Magic

        /// <include file='Doc/Common.xml' path='Common/docs/JsonSerializationContext/WriteTag/*'/>
        public JsonValue WriteTag(object item, object tagValue, string propertyName)
        {
            if (tagValue == null)
                return new JsonValue(null);

            var value = new JsonObject();
            bool serialized = false;
            // Without a schedule, or when the schedule does not handle the tag, the generic object
            // writer is used instead.
            if (schedule != null)
                serialized = schedule.SerializeTag(item, tagValue, ref value, this);
            // The object passed by reference is returned only when the schedule reports the tag as
            // handled.
            return serialized ? value : WriteObject(tagValue);
        }

#if !XAMARIN
        /// <summary>
        /// Serializes a CustomBrushes instance.
        /// </summary>
        /// <param name="customBrushes">The CustomBrushes instance to serialize.</param>
        /// <returns>A JsonObject representing the CustomBrushes instance.</returns>
        public JsonObject WriteCustomBrushes(CustomBrushes customBrushes)
        {
            JsonObject value = new JsonObject();
            value.Add("primaryBrush", WriteBrush(customBrushes.PrimaryBrush));
            value.Add("secondaryBrush", WriteBrush(customBrushes.SecondaryBrush));

            return value;
        }

        /// <summary>
        /// Write the style into JSON value.
        /// </summary>
        /// <param name="style">The style to save. Can be null.</param>
        /// <returns>The style as JSON value.</returns>
        public JsonObject WriteStyle(Style style)
        {
            JsonObject value = new JsonObject();

            // A null style yields an empty object, which ReadStyle does not accept, because it
            // indexes every key without checking.
            if (style != null)
            {
                value.Add("borderBottomColor", WriteColor(style.BorderBottomColor));
                value.Add("borderBottomWidth", style.BorderBottomWidth);
                value.Add("borderLeftColor", WriteColor(style.BorderLeftColor));
                // The key's lowercase "w" must stay matched with the key read in ReadStyle, or the
                // left border width will not round-trip.
                value.Add("borderLeftwidth", style.BorderLeftWidth);
                value.Add("borderRightColor", WriteColor(style.BorderRightColor));
                value.Add("borderRightWidth", style.BorderRightWidth);
                value.Add("borderTopColor", WriteColor(style.BorderTopColor));
                value.Add("borderTopWidth", style.BorderTopWidth);
                value.Add("brush", WriteBrush(style.Brush));
                value.Add("fillColor", WriteColor(style.FillColor));
                value.Add("font", WriteFont(style.Font));
                value.Add("headerBorderBottomColor", WriteColor(style.HeaderBorderBottomColor));
                value.Add("headerBorderBottomWidth", style.HeaderBorderBottomWidth);
                value.Add("headerBorderLeftColor", WriteColor(style.HeaderBorderLeftColor));
                value.Add("headerBorderLeftWidth", style.HeaderBorderLeftWidth);
                value.Add("headerBorderRightColor", WriteColor(style.HeaderBorderRightColor));
                value.Add("headerBorderRightWidth", style.HeaderBorderRightWidth);
                value.Add("headerBorderTopColor", WriteColor(style.HeaderBorderTopColor));
                value.Add("headerBorderTopWidth", style.HeaderBorderTopWidth);
                value.Add("headerBrush", WriteBrush(style.HeaderBrush));
                value.Add("headerFont", WriteFont(style.HeaderFont));
                value.Add("headerTextAlignment", WriteEnum(style.HeaderTextAlignment));
                value.Add("headerTextColor", WriteColor(style.HeaderTextColor));
                value.Add("headerTextBottomMargin", style.HeaderTextBottomMargin);
                value.Add("headerTextLeftMargin", style.HeaderTextLeftMargin);
                value.Add("headerTextRightMargin", style.HeaderTextRightMargin);
                value.Add("headerTextTopMargin", style.HeaderTextTopMargin);
                value.Add("headerTextShadowColor", WriteColor(style.HeaderTextShadowColor));
                value.Add("headerTextShadowOffset", style.HeaderTextShadowOffset);
                value.Add("headerTextShadowStyle", WriteEnum(style.HeaderTextShadowStyle));
                value.Add("image", WriteImage(style.Image));
                value.Add("imageAlignment", WriteEnum(style.ImageAlignment));
                value.Add("imageIndex", style.ImageIndex);
                value.Add("imageTransparency", style.ImageTransparency);
                value.Add("lineColor", WriteColor(style.LineColor));
                value.Add("textAlignment", WriteEnum(style.TextAlignment));
                value.Add("textColor", WriteColor(style.TextColor));
                value.Add("textBottomMargin", style.TextBottomMargin);
                value.Add("textRightMargin", style.TextRightMargin);
                value.Add("textLeftMargin", style.TextLeftMargin);
                value.Add("textTopMargin", style.TextTopMargin);
                value.Add("textShadowColor", WriteColor(style.TextShadowColor));
                value.Add("textShadowOffset", style.TextShadowOffset);
                value.Add("textShadowStyle", WriteEnum(style.TextShadowStyle));
                // Written only when set, so ReadStyle treats a missing key as leaving the style's
                // own default.
                if (style.fixedPixelSize.HasValue)
                    value.Add("fixedPixelSize", style.fixedPixelSize.Value);
            }

            return value;
        }
#endif

        internal Resource DeserializeResource(JsonObject value, string resourceClassName)
        {
            string className = resourceClassName;
            // A stored type key overrides the caller's default class name; the default is used
            // only for objects written without one.
            if (value.ContainsKey("classTypeKey"))
                className = (string)value["classTypeKey"];

            var resource = CreateResource(className);
            resource.LoadFrom(value, this);
            return resource;
        }

        internal Item DeserializeItem(JsonObject value, string itemClassName)
        {
            string className = itemClassName;
            if (value.ContainsKey("classTypeKey"))
                className = (string)value["classTypeKey"];

            var item = CreateItem(className);
            item.LoadFrom(value, this);
            return item;
        }

        #endregion

        #endregion

        #region Private Implementation + Helper Methods

        /// <summary>
        /// Ticks from 1 January 0001 to 1 January 1970; adding it turns a Unix-based tick count
        /// into a DateTime tick count.
        /// </summary>
        const long UnixEpochTicks = 621355968000000000L;
        
        /// <summary>
        /// Public and mutable, so any code can change which format number is treated as the latest.
        /// </summary>
        public static int LatestFormat = 1;

        /// <summary>
        /// Shared by every context instance, so type keys registered once apply to all
        /// serializations.
        /// </summary>
        private static Dictionary<string, string> types = new Dictionary<string, string>();

        private Schedule schedule;
        private int fileVersion;

        private void OnCompleted(EventArgs e)
        {
            // Raises Completed for subscribers; with none subscribed nothing happens.
            if (Completed != null)
                Completed(this, e);
        }

        internal void RaiseCompleted()
        {
            OnCompleted(EventArgs.Empty);
        }

        /// <inheritdoc/>
        public DateTime ReadDate(JsonValue value)
        {
            // we used to write these as a long
            if (value.Value is string)
            {
                string str = (string)value;
                long ns = 0;
                if (long.TryParse(str, out ns))
                    return new DateTime(ns * TimeSpan.TicksPerMillisecond + UnixEpochTicks, DateTimeKind.Utc);
            }
            // Non-numeric values must convert to a DateTime; a null conversion throws here rather
            // than returning a default date. The result is shifted to local time, unlike the
            // numeric branch, which stays in UTC.
            return ((DateTime?)value).Value.ToLocalTime();
        }

        /// <include file='Doc/Common.xml' path='Common/docs/JsonSerializationContext/ReadTag/*'/>
        public object ReadTag(object item, JsonValue tagValue, string propertyName)
        {
            // Only a C# null returns null here; a value other than a JSON object (a string or
            // number written by WriteObject) goes to ReadObject without the schedule's handler.
            if (tagValue == null)
                return null;

            object tag = null;
            bool serialized = false;
            if (schedule != null && tagValue is JsonObject)
                serialized = schedule.DeserializeTag(item, ref tag, (JsonObject)tagValue, this);
            // If the schedule does not report the tag as handled, the generic object reader is
            // used.
            return serialized ? tag : ReadObject(tagValue);
        }

        #region Danger! Magic

#if !XAMARIN
        /// <summary>
        /// Deserializes a CustomBrushes instance from a JsonValue.
        /// </summary>
        /// <param name="value">The JsonValue containing the serialized CustomBrushes.</param>
        /// <returns>The deserialized CustomBrushes instance.</returns>
        public CustomBrushes ReadCustomBrushes(JsonValue value)
        {
            if (value == null)
                return null;

            JsonObject jsonObj = (JsonObject)value;

            CustomBrushes customBrushes = new CustomBrushes();
            // Each brush is read only when its key holds a non-null value, so missing brushes keep
            // CustomBrushes' defaults.
            if (jsonObj.GetValue("primaryBrush") != null)
                customBrushes.PrimaryBrush = ReadBrush(jsonObj["primaryBrush"]);
            if (jsonObj.GetValue("secondaryBrush") != null)
                customBrushes.SecondaryBrush = ReadBrush(jsonObj["secondaryBrush"]);

            return customBrushes;
        }

        /// <summary>
        /// Read the style from a JSON value.
        /// </summary>
        /// <param name="value">The value to read the style from.</param>
        /// <returns>The style, or null if the JSON value was null.</returns>
        public Style ReadStyle(JsonValue value)
        {
            if (value == null)
                return null;

            JsonObject jsonObj = (JsonObject)value;

            // Keys without a GetValue check are required; shadow settings and fixedPixelSize are
            // optional so data without them still loads with style defaults.
            Style style = new Style();
            style.BorderBottomColor = ReadColor(jsonObj["borderBottomColor"]);
            style.BorderBottomWidth = jsonObj["borderBottomWidth"];
            style.BorderLeftColor = ReadColor(jsonObj["borderLeftColor"]);
            // Reads the same lowercase-"w" key that WriteStyle writes.
            style.BorderLeftWidth = jsonObj["borderLeftwidth"];
            style.BorderRightColor = ReadColor(jsonObj["borderRightColor"]);
            style.BorderRightWidth = jsonObj["borderRightWidth"];
            style.BorderTopColor = ReadColor(jsonObj["borderTopColor"]);
            style.BorderTopWidth = jsonObj["borderTopWidth"];
            style.Brush = ReadBrush(jsonObj["brush"]);
            style.FillColor = ReadColor(jsonObj["fillColor"]);
            style.Font = ReadFont((JsonObject)jsonObj["font"]);
            style.HeaderBorderBottomColor = ReadColor(jsonObj["headerBorderBottomColor"]);
            style.HeaderBorderBottomWidth = jsonObj["headerBorderBottomWidth"];
            style.HeaderBorderLeftColor = ReadColor(jsonObj["headerBorderLeftColor"]);
            style.HeaderBorderLeftWidth = jsonObj["headerBorderLeftWidth"];
            style.HeaderBorderRightColor = ReadColor(jsonObj["headerBorderRightColor"]);
            style.HeaderBorderRightWidth = jsonObj["headerBorderRightWidth"];
            style.HeaderBorderTopColor = ReadColor(jsonObj["headerBorderTopColor"]);
            style.HeaderBorderTopWidth = jsonObj["headerBorderTopWidth"];
            style.HeaderBrush = ReadBrush(jsonObj["headerBrush"]);
            style.HeaderFont = ReadFont((JsonObject)jsonObj["headerFont"]);
            style.HeaderTextAlignment = (IxvoTran.Drawing.TextAlignment)ReadEnum(jsonObj["headerTextAlignment"]);
            style.HeaderTextBottomMargin = jsonObj["headerTextBottomMargin"];
            style.HeaderTextColor = ReadColor(jsonObj["headerTextColor"]);
            style.HeaderTextLeftMargin = jsonObj["headerTextLeftMargin"];
            style.HeaderTextRightMargin = jsonObj["headerTextRightMargin"];
            style.HeaderTextTopMargin = jsonObj["headerTextTopMargin"];
            if (jsonObj.GetValue("headerTextShadowColor") != null)
                style.HeaderTextShadowColor = ReadColor(jsonObj["headerTextShadowColor"]);
            if (jsonObj.GetValue("headerTextShadowOffset") != null)
                style.HeaderTextShadowOffset = jsonObj["headerTextShadowOffset"];
            if (jsonObj.GetValue("headerTextShadowStyle") != null)
                style.HeaderTextShadowStyle = (ShadowStyle)ReadEnum(jsonObj["headerTextShadowStyle"]);
            style.Image = ReadImage(jsonObj["image"]);
            style.ImageAlignment = (IxvoTran.Drawing.ImageAlignment)ReadEnum(jsonObj["imageAlignment"]);
            style.ImageIndex = jsonObj["imageIndex"];
            style.ImageTransparency = jsonObj["imageTransparency"];
            style.LineColor = ReadColor(jsonObj["lineColor"]);
            style.TextAlignment = (IxvoTran.Drawing.TextAlignment)ReadEnum(jsonObj["textAlignment"]);
            style.TextBottomMargin = jsonObj["textBottomMargin"];
            style.TextColor = ReadColor(jsonObj["textColor"]);
            style.TextLeftMargin = jsonObj["textLeftMargin"];
            style.TextRightMargin = jsonObj["textRightMargin"];
            style.TextTopMargin = jsonObj["textTopMargin"];
            if (jsonObj.GetValue("textShadowColor") != null)
                style.TextShadowColor = ReadColor(jsonObj["textShadowColor"]);
            if (jsonObj.GetValue("textShadowOffset") != null)
                style.TextShadowOffset = jsonObj["textShadowOffset"];
            if (jsonObj.GetValue("textShadowStyle") != null)
                style.TextShadowStyle = (ShadowStyle)ReadEnum(jsonObj["textShadowStyle"]);
            // The double cast unboxes the JSON number to float before wrapping it as a nullable
            // float.
            if (jsonObj.GetValue("fixedPixelSize") != null)
                style.fixedPixelSize = (float?)(float)jsonObj["fixedPixelSize"];

            return style;
        }
#endif
        #endregion

        #endregion

        #region Events

        /// <summary>
        /// Occurs when completion of the deserialization.
        /// </summary>
        /// <include file='Doc/Common.xml' path='Common/docs/JsonSerializationContext/Completed/*'/>
        public event EventHandler Completed;

        #endregion
    }
}
