/*
 * Converts diagram objects to and from the dictionaries that JavaScriptSerializer reads and writes
 * as JSON. The lane style converter works in both directions, storing each border pen's color and
 * width under flat keys. The item, node and shape-node converters form a chain: each Serialize
 * calls its base first and then adds its own keys, so a ShapeNode's output holds item, node and
 * shape fields together. Each of these converters may hold a DiagramView, which supplies the
 * diagram's measure unit, z-indices for cross-references and an image list; with no view they fall
 * back to defaults or leave those keys out. Only the lane style and shape-node converters rebuild
 * objects from JSON; the other two return null.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using IxvoTran.Diagramming;
using IxvoTran.Diagramming.Layout;
using System.Web.Script.Serialization;

namespace IxvoTran.Diagramming.Mvc
{
    #region LaneStyleConverter

    /// <summary>
    /// Represents conversion from Lanes.Style into JSON
    /// </summary>
    public class LaneStyleConverter : JavaScriptConverter
    {
        /// <summary>
        /// Gets the supported types for this converter
        /// </summary>
        public override IEnumerable<Type> SupportedTypes
        {
            // The converter is offered to the serializer for Lanes.Style values only.
            get {return new List<Type>(new Type[]{typeof(IxvoTran.Diagramming.Lanes.Style)});}
        }

        /// <summary>
        /// Deserializes from JSON to this class instance
        /// </summary>
        /// <param name="dictionary">JSON dictionary</param>
        /// <param name="type">Deserialization type</param>
        /// <param name="serializer">The serializer to use</param>
        /// <returns>An object</returns>
        public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
        {
            // The fresh style supplies the defaults; every key below is applied only when it is
            // present and not null, so an empty dictionary yields a default style.
            IxvoTran.Diagramming.Lanes.Style laneStyle = new IxvoTran.Diagramming.Lanes.Style();

            if (dictionary.ContainsKey("BackgroundBrush"))
            {
                if (dictionary["BackgroundBrush"] != null)
                {
                    // The brush is rebuilt with the same serializer, so converters registered on
                    // it take part; Serialize writes the brush as the raw object that this reads
                    // back.
                    laneStyle.BackgroundBrush = JsonTypeDeserializer.DeserializeBrush(serializer, dictionary["BackgroundBrush"]);
                }
            }

            if (dictionary.ContainsKey("LeftBorderPenColor"))
            {
                if (dictionary["LeftBorderPenColor"] != null)
                {
                    // The color string is the form written by JsonUtils.ColorToString in
                    // Serialize, and ColorFromString turns it back into a Color.
                    laneStyle.LeftBorderPen.Color = JsonUtils.ColorFromString(dictionary["LeftBorderPenColor"].ToString());
                }
            }

            if (dictionary.ContainsKey("LeftBorderPenWidth"))
            {
                if (dictionary["LeftBorderPenWidth"] != null)
                {
                    // Convert.ToSingle accepts the value whether it arrives as an integer, a
                    // decimal or a numeric string; the invariant culture only matters for strings,
                    // so "1.5" becomes 1.5 on a server of any culture.
                    laneStyle.LeftBorderPen.Width = Convert.ToSingle(dictionary["LeftBorderPenWidth"]
                        , CultureInfo.InvariantCulture);
                }
            }

            // The top, right and bottom pens follow the same color-then-width pattern as the left
            // pen, each key read on its own.
            if (dictionary.ContainsKey("TopBorderPenColor"))
            {
                if (dictionary["TopBorderPenColor"] != null)
                {
                    laneStyle.TopBorderPen.Color = JsonUtils.ColorFromString(dictionary["TopBorderPenColor"].ToString());
                }
            }

            if (dictionary.ContainsKey("TopBorderPenWidth"))
            {
                if (dictionary["TopBorderPenWidth"] != null)
                {
                    laneStyle.TopBorderPen.Width = Convert.ToSingle(dictionary["TopBorderPenWidth"]
                        , CultureInfo.InvariantCulture);
                }
            }

            if (dictionary.ContainsKey("RightBorderPenColor"))
            {
                if (dictionary["RightBorderPenColor"] != null)
                {
                    laneStyle.RightBorderPen.Color = JsonUtils.ColorFromString(dictionary["RightBorderPenColor"].ToString());
                }
            }

            if (dictionary.ContainsKey("RightBorderPenWidth"))
            {
                if (dictionary["RightBorderPenWidth"] != null)
                {
                    laneStyle.RightBorderPen.Width = Convert.ToSingle(dictionary["RightBorderPenWidth"]
                        , CultureInfo.InvariantCulture);
                }
            }

            if (dictionary.ContainsKey("BottomBorderPenColor"))
            {
                if (dictionary["BottomBorderPenColor"] != null)
                {
                    laneStyle.BottomBorderPen.Color = JsonUtils.ColorFromString(dictionary["BottomBorderPenColor"].ToString());
                }
            }

            if (dictionary.ContainsKey("BottomBorderPenWidth"))
            {
                if (dictionary["BottomBorderPenWidth"] != null)
                {
                    laneStyle.BottomBorderPen.Width = Convert.ToSingle(dictionary["BottomBorderPenWidth"]
                        , CultureInfo.InvariantCulture);
                }
            }

            // Any key the dictionary lacks leaves the matching default in place.
            return laneStyle;
        }

        /// <summary>
        /// Serializes a Lanes.Style object to JSON
        /// </summary>
        /// <param name="obj">The object to serialize</param>
        /// <param name="serializer">The serializer to use</param>
        /// <returns>The JSON representation of the object</returns>
        public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
        {
            // The keys written here are the same ones Deserialize reads, so a style survives a
            // round trip.
            IDictionary<string, object> result = new Dictionary<string, object>();
            IxvoTran.Diagramming.Lanes.Style laneStyle = (IxvoTran.Diagramming.Lanes.Style)obj;

            // The brush goes in as the object itself and is written by the serializer, not by a
            // JsonUtils helper.
            result.Add("BackgroundBrush", laneStyle.BackgroundBrush);

            // When a pen is null its color and width keys are left out, and Deserialize then keeps
            // that pen's default.
            if(laneStyle.LeftBorderPen != null)
            {
                result.Add("LeftBorderPenColor", JsonUtils.ColorToString(laneStyle.LeftBorderPen.Color));
                result.Add("LeftBorderPenWidth", laneStyle.LeftBorderPen.Width);
            }

            if (laneStyle.TopBorderPen != null)
            {
                result.Add("TopBorderPenColor", JsonUtils.ColorToString(laneStyle.TopBorderPen.Color));
                result.Add("TopBorderPenWidth", laneStyle.TopBorderPen.Width);
            }

            if (laneStyle.RightBorderPen != null)
            {
                result.Add("RightBorderPenColor", JsonUtils.ColorToString(laneStyle.RightBorderPen.Color));
                result.Add("RightBorderPenWidth", laneStyle.RightBorderPen.Width);
            }

            if (laneStyle.BottomBorderPen != null)
            {
                result.Add("BottomBorderPenColor", JsonUtils.ColorToString(laneStyle.BottomBorderPen.Color));
                result.Add("BottomBorderPenWidth", laneStyle.BottomBorderPen.Width);
            }

            return result;
        }
    }

    #endregion

    #region DiagramItemConverter

    /// <summary>
    /// Represents serialization from DiagramItem to JSON
    /// </summary>
    public class DiagramItemConverter : JavaScriptConverter
    {
        // used to get units
        private DiagramView view;

        /// <summary>
        /// Initializes a new instance of the DiagramItemConverter class.
        /// </summary>
        /// <param name="view">DiagramView instance</param>
        public DiagramItemConverter(DiagramView view)
        {
            // The view may be null; Serialize then converts shadow offsets from millimeters rather
            // than from the diagram's unit.
            this.view = view;
        }

        /// <summary>
        /// Gets the supported types.
        /// </summary>
        public override IEnumerable<Type> SupportedTypes
        {
            // Only DiagramItem is listed; node and shape-node output reuses these fields by
            // calling base.Serialize.
            get { return new List<Type>(new Type[] { typeof(DiagramItem) }); }
        }

        /// <summary>
        /// Dummy implementation.
        /// </summary>
        /// <param name="dictionary"></param>
        /// <param name="type"></param>
        /// <param name="serializer"></param>
        /// <returns></returns>
        public override object Deserialize(IDictionary<string, object> dictionary, Type type,
          JavaScriptSerializer serializer)
        {
            // Incoming item JSON is not rebuilt here; ShapeNodeConverter is the converter in this
            // chain that builds objects.
            return null;
        }

        /// <summary>
        /// Serializes a DiagramItem object to JSON.
        /// </summary>
        /// <param name="obj">The object instance.</param>
        /// <param name="serializer"></param>
        /// <returns></returns>
        public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
        {
            IDictionary<string, object> result = new Dictionary<string, object>();
            DiagramItem item = (DiagramItem)obj;

            // GetType reports the runtime type, so a ShapeNode serialized through the subclasses
            // is labeled as ShapeNode, not DiagramItem.
            result.Add("type", item.GetType().ToString());
            // This is the item's own ZIndex property; DiagramNodeConverter also adds "zindex" from
            // the view, and the two are separate keys because the dictionary compares keys
            // case-sensitively.
            result.Add("ZIndex", item.ZIndex);
            result.Add("Tag", item.Tag);
            result.Add("id", item.Id);
            result.Add("selected", item.Selected);
            result.Add("visible", item.Visible);
            result.Add("IgnoreLayout", item.IgnoreLayout);
            result.Add("locked", item.Locked);
            result.Add("tooltip", item.ToolTip);
            result.Add("hyperlink", item.HyperLink);
            // Shadow offsets are always sent in pixels, converted from the diagram's measure unit
            // when a view is known and from millimeters otherwise.
            if (view != null)
            {
                result.Add("shadowOffsetX", InternalUtils.ConvertUnits(item.ShadowOffsetX, view.Diagram.MeasureUnit, MeasureUnit.Pixel));
                result.Add("shadowOffsetY", InternalUtils.ConvertUnits(item.ShadowOffsetY, view.Diagram.MeasureUnit, MeasureUnit.Pixel));
            }
            else
            {
                result.Add("shadowOffsetX", InternalUtils.ConvertUnits(item.ShadowOffsetX, MeasureUnit.Millimeter, MeasureUnit.Pixel));
                result.Add("shadowOffsetY", InternalUtils.ConvertUnits(item.ShadowOffsetY, MeasureUnit.Millimeter, MeasureUnit.Pixel));
            }
            result.Add("brush", item.Brush);
            // The pen as a whole goes through JsonUtils.SerializePen, while its width and dash
            // settings are sent as separate keys only when a pen exists.
            result.Add("pen", JsonUtils.SerializePen(item.Pen));
            if (item.Pen != null)
            {
                result.Add("penWidth", item.Pen.Width);
                result.Add("penDashStyle", item.Pen.DashStyle);
                result.Add("penDashPattern", item.Pen.DashPattern);
                result.Add("penDashOffset", item.Pen.DashOffset);
            }
            // Text and shadow brushes go through JsonUtils.SerializeBrush, unlike "brush" above,
            // which is handed to the serializer unchanged.
            result.Add("textBrush", JsonUtils.SerializeBrush(item.TextBrush));
            result.Add("textPadding", item.TextPadding);
            result.Add("shadowBrush", JsonUtils.SerializeBrush(item.ShadowBrush));
            result.Add("font", item.Font);
            result.Add("style", item.Style);

            // The "layoutTraits" key appears only when the item has at least one trait, so readers
            // must allow it to be missing.
            if(item.LayoutTraits.Count > 0)
            {
                IDictionary<string, object> dict = new Dictionary<string, object>();
                // LayoutTraits is enumerated as a non-generic dictionary; entries whose key is
                // none of the five traits types checked below are dropped from the output.
                foreach(System.Collections.DictionaryEntry dicItem in item.LayoutTraits)
                {
                    // The key type is compared exactly, so a key of a derived type matches none of
                    // these checks.
                    if(dicItem.Key.GetType() == typeof(IxvoTran.Layout.TreeLayoutTraits))
                    {
                        // The output key joins a family prefix with the key's text, so a
                        // TreeLayoutTraits key whose ToString gives X is stored as
                        // "treeLayoutTraitsX"; two entries producing the same string would make
                        // Add throw.
                        dict.Add("treeLayoutTraits" + dicItem.Key.ToString(), dicItem.Value);
                    }
                    if (dicItem.Key.GetType() == typeof(IxvoTran.Layout.SpringLayoutTraits))
                    {
                        dict.Add("springLayoutTraits" + dicItem.Key.ToString(), dicItem.Value);
                    }
                    if (dicItem.Key.GetType() == typeof(IxvoTran.Layout.SwimlaneLayoutTraits))
                    {
                        dict.Add("swimlaneLayoutTraits" + dicItem.Key.ToString(), dicItem.Value);
                    }
                    if (dicItem.Key.GetType() == typeof(IxvoTran.Layout.LayeredLayoutTraits))
                    {
                        dict.Add("layeredLayoutTraits" + dicItem.Key.ToString(), dicItem.Value);
                    }
                    if (dicItem.Key.GetType() == typeof(IxvoTran.Layout.HierarchicalLayoutTraits))
                    {
                        dict.Add("hierarchicalLayoutTraits" + dicItem.Key.ToString(), dicItem.Value);
                    }
                    
                }
                result.Add("layoutTraits", dict);
            }
            return result;
        }
    }
    #endregion

    #region DiagramNodeConverter

    /// <summary>
    /// Represents serialization from DiagramNode to JSON
    /// </summary>
    public class DiagramNodeConverter : DiagramItemConverter
    {
        // used to get units
        private DiagramView view;

        /// <summary>
        /// Initializes a new instance of the DiagramNodeConverter class.
        /// </summary>
        /// <param name="view">DiagramView instance</param>
        public DiagramNodeConverter(DiagramView view)
            : base(view)
        {
            // The base class keeps its view private, so this class stores its own copy for the
            // z-index lookups below.
            this.view = view;
        }

        /// <summary>
        /// Gets the supported types.
        /// </summary>
        public override IEnumerable<Type> SupportedTypes
        {
            // Only DiagramNode is listed; the DiagramItem fields come from calling base.Serialize,
            // not from the base converter's registration.
            get { return new Type[] { typeof(DiagramNode) }; }
        }

        /// <summary>
        /// Dummy implementation.
        /// </summary>
        /// <param name="dictionary"></param>
        /// <param name="type"></param>
        /// <param name="serializer"></param>
        /// <returns></returns>
        public override object Deserialize(IDictionary<string, object> dictionary, Type type,
          JavaScriptSerializer serializer)
        {
            return null;
        }

        /// <summary>
        /// Serializes a DiagramNode object to JSON.
        /// </summary>
        /// <param name="obj">The object instance.</param>
        /// <param name="serializer"></param>
        /// <returns></returns>
        public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
        {
            // The label, container and effect converters are registered on the serializer before
            // anything is added, so they are in place when the serializer later writes the nested
            // labels and effects held in this result; this runs on every call.
            serializer.RegisterConverters(new JavaScriptConverter[] { new NodeLabelConverter(), new ContainerNodeConverter(), new NodeEffectConverter() });
            // The base adds the item keys first, so any key added below must not repeat one of
            // them, since Dictionary.Add throws on a duplicate.
            IDictionary<string, object> result = base.Serialize(obj, serializer);
            DiagramNode node = (DiagramNode)obj;

            // The view's z-index is what other nodes use to refer to this one; without a view it
            // is -1.
            result.Add("zindex", view != null ? view.GetZIndex(node) : -1);
            result.Add("bbox", node.Bounds);
            result.Add("angle", node.RotationAngle);
            result.Add("handles", node.EnabledHandles);
            result.Add("handlesStyle", node.HandlesStyle);
            result.Add("anchorPattern", node.AnchorPattern);
            result.Add("expanded", node.Expanded);
            result.Add("expandable", node.Expandable);
            result.Add("allowincoming", node.AllowIncomingLinks);
            result.Add("allowoutgoing", node.AllowOutgoingLinks);
            result.Add("obstacle", node.Obstacle);

            // Parent references are sent as z-indices and only when a view exists; a containing
            // ContainerNode takes precedence, and the master group's main item is used only when
            // there is none.
            if (view != null)
            {
            ContainerNode cContainer = ContainerNode.GetContainer(node);
                if (cContainer != null)
                    result.Add("container", view.GetZIndex(cContainer));
                else if (node.MasterGroup != null)
                    result.Add("masterContainer", view.GetZIndex(node.MasterGroup.MainItem));
            }

            // Effects are copied into an ArrayList so they are written as a JSON array, possibly
            // empty, with each element handed to the serializer and its registered converters.
            System.Collections.ArrayList effectCollection = new System.Collections.ArrayList();
            foreach (NodeEffect effect in node.Effects)
            {
                effectCollection.Add(effect);
            }
            result.Add("effects", effectCollection);

            // Unlike "effects", the "labels" key is left out entirely when Labels is null.
            if (node.Labels != null)
            {
                System.Collections.ArrayList labelCollection = new System.Collections.ArrayList();
                foreach (NodeLabel label in node.Labels)
                {
                    labelCollection.Add(label);
                }
                result.Add("labels", labelCollection.ToArray());
            }

            return result;
        }
    }
    #endregion

    #region ShapeNodeConverter

    /// <summary>
    /// Represents serialization from ShapeNode to JSON
    /// </summary>
    public class ShapeNodeConverter : DiagramNodeConverter
    {
        // used to get units
        private DiagramView view;

        /// <summary>
        /// Initializes a new instance of the ShapeNodeConverter class.
        /// </summary>
        /// <param name="view">DiagramView instance</param>
        public ShapeNodeConverter(DiagramView view)
            : base(view)
        {
            this.view = view;
        }

        /// <summary>
        /// Gets the supported types.
        /// </summary>
        public override IEnumerable<Type> SupportedTypes
        {
            get { return new List<Type>(new Type[] { typeof(ShapeNode) }); }
        }

        /// <summary>
        /// Deserializes from JSON to this class instance.
        /// </summary>
        /// <param name="dictionary"></param>
        /// <param name="type"></param>
        /// <param name="serializer"></param>
        /// <returns></returns>
        public override object Deserialize(IDictionary<string, object> dictionary, Type type,
          JavaScriptSerializer serializer)
        {
            // The instance is created from the requested type, which must be ShapeNode or a
            // subclass of it with a parameterless constructor for the cast to succeed.
            ShapeNode node = (ShapeNode)System.Activator.CreateInstance(type);
            // The shared node properties are applied first; the keys below are applied afterwards,
            // so any property set in both places ends up with the value from below.
            JsonTypeDeserializer.DeserializeNodeProperties(node, dictionary, serializer, view);
            // As in the lane style converter, each key is applied only when it is present and not
            // null, leaving the new node's defaults otherwise.
            if (dictionary.ContainsKey("shape"))
            {
                if (dictionary["shape"] != null)
                {
                    // The shape is looked up by the id that Serialize writes from Shape.Id.
                    node.Shape = Shape.FromId(dictionary["shape"].ToString());
                }
            }
            if (dictionary.ContainsKey("rotateText"))
            {
                if (dictionary["rotateText"] != null)
                {
                    // The cast needs a JSON boolean; any other value type makes it throw.
                    node.RotateText = (bool)dictionary["rotateText"];
                }
            }
            if (dictionary.ContainsKey("text"))
            {
                if (dictionary["text"] != null)
                {
                    node.Text = dictionary["text"].ToString();
                }
            }
            if (dictionary.ContainsKey("transparent"))
            {
                if (dictionary["transparent"] != null)
                {
                    node.Transparent = (bool)dictionary["transparent"];
                }
            }
            if (dictionary.ContainsKey("stext"))
            {
                if (dictionary["stext"] != null)
                {
                    node.EnableStyledText = (bool)dictionary["stext"];
                }
            }
            if (dictionary.ContainsKey("url"))
            {
                if (dictionary["url"] != null)
                {
                    node.ImageUrl = dictionary["url"].ToString();
                }
            }
            if (dictionary.ContainsKey("imageAlign"))
            {
                if (dictionary["imageAlign"] != null)
                {
                    // The cast unboxes the value straight to the enum, so the JSON number must
                    // arrive as an int, which is how Serialize's enum values come back.
                    node.ImageAlign = (IxvoTran.Drawing.ImageAlign)dictionary["imageAlign"];
                }
            }
            if (dictionary.ContainsKey("rotateImage"))
            {
                if (dictionary["rotateImage"] != null)
                {
                    node.RotateImage = (bool)dictionary["rotateImage"];
                }
            }
            if (dictionary.ContainsKey("textAlignment"))
            {
                if (dictionary["textAlignment"] != null)
                {
                    // The text alignments are read back from the integer form that Serialize
                    // writes for the StringAlignment values.
                    node.TextFormat.Alignment = (StringAlignment)dictionary["textAlignment"];
                }
            }
            if (dictionary.ContainsKey("textVerticalAlignment"))
            {
                if (dictionary["textVerticalAlignment"] != null)
                {
                    node.TextFormat.LineAlignment = (StringAlignment)dictionary["textVerticalAlignment"];
                }
            }
            if (dictionary.ContainsKey("style"))
            {
                if (dictionary["style"] != null)
                {
                    // The raw style dictionary is serialized back to a string and deserialized as
                    // ShapeNodeStyle, which turns the untyped dictionary into a typed style
                    // through the same serializer.
                    node.Style = (DiagramItemStyle)serializer.Deserialize<ShapeNodeStyle>(serializer.Serialize(dictionary["style"]));
                }
            }
            // An image index takes precedence over inline image data; when "image_idx" is given
            // but there is no view, the image is not set and "image" is not read.
            if (dictionary.ContainsKey("image_idx") && dictionary["image_idx"] != null)
            {
                if (view != null)
                    view.SetImageIndex(node, "image_idx", (int)dictionary["image_idx"]);
            }
            else if (dictionary.ContainsKey("image"))
            {
                // Inline image data is used only when no image index was sent, matching Serialize,
                // which writes exactly one of the two.
                if (dictionary["image"] != null)
                {
                    node.Image = JsonUtils.ImageFromString(dictionary["image"].ToString());
                }
            }
            if (dictionary.ContainsKey("allowflip"))
            {
                if (dictionary["allowflip"] != null)
                {
                    node.AllowFlip = (bool)dictionary["allowflip"];
                }
            }

            if (dictionary.ContainsKey("flipX"))
            {
                if (dictionary["flipX"] != null)
                {
                    node.FlipX = (bool)dictionary["flipX"];
                }
            }
            if (dictionary.ContainsKey("flipY"))
            {
                if (dictionary["flipY"] != null)
                {
                    node.FlipY = (bool)dictionary["flipY"];
                }
            }

            // Both format keys are applied only with a view, and they are not checked for null, so
            // a present value must unbox as an int.
            if(view != null)
            {
                if (dictionary.ContainsKey("format_idx"))
                {
                    view.SetImageIndex(node, "format_idx", (int)dictionary["format_idx"]);
                }

                if (dictionary.ContainsKey("imageFormat"))
                {
                    view.SetImageIndex(node, "imageFormat", (int)dictionary["imageFormat"]);
                }
            }

            // The node is returned unattached; anything outside the properties set here keeps its
            // defaults.
            return node;
        }

        /// <summary>
        /// Serializes a ShapeNode object to JSON.
        /// </summary>
        /// <param name="obj">The object instance.</param>
        /// <param name="serializer"></param>
        /// <returns></returns>
        public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
        {
            // The base chain adds item and node keys first, so the shape keys below must use names
            // not already present.
            IDictionary<string, object> result = base.Serialize(obj, serializer);
            ShapeNode node = (ShapeNode)obj;

            // The shape is sent as its id, which Deserialize turns back into a Shape with
            // Shape.FromId.
            result.Add("shape", node.Shape.Id);
            result.Add("url", node.ImageUrl);
            result.Add("text", node.Text);
            // StringAlignment and ImageAlign values are written by the serializer as their integer
            // values, which the enum casts in Deserialize expect.
            result.Add("textAlignment", node.TextFormat.Alignment);
            result.Add("textVerticalAlignment", node.TextFormat.LineAlignment);
            result.Add("transparent", node.Transparent);
            result.Add("stext", node.EnableStyledText);
            result.Add("imageAlign", node.ImageAlign);
            result.Add("rotateText", node.RotateText);
            result.Add("rotateImage", node.RotateImage);
            if (node.Image != null)
            {
                // With a view whose image list holds the node's image, the image is sent as its
                // position in that list instead of inline data; otherwise it is sent inline.
                int imageIndex = (view != null && view.Images != null) ? view.Images.IndexOf(node.Image) : -1;
                // A negative index means the image is not in the view's list, or that there is no
                // view at all.
                if (imageIndex >= 0)
                    result.Add("image_idx", imageIndex);
                else
                    result.Add("image", JsonUtils.SerializeImage(node.Image));
            }
            // The flip settings are always written, and Deserialize reads each one back under the
            // same key.
            result.Add("allowflip", node.AllowFlip);
            result.Add("flipX", node.FlipX);
            result.Add("flipY", node.FlipY);

            return result;
        }
    }
    #endregion

}
