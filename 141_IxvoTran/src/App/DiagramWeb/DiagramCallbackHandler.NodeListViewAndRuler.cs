/*
 * Converts two web controls, a NodeListView and a Ruler, to and from JSON with
 * JavaScriptSerializer so their state can pass between server and browser. Each serialize path
 * builds a serializer with DiagramView's length and recursion limits plus a set of
 * JavaScriptConverter instances. The node-list path also creates a throwaway DiagramView in pixel
 * units, whose client-side mode the node converters receive. Each deserialize path parses the JSON
 * into a string-keyed dictionary, with keys looked up from resource strings. For the ruler,
 * RegisterScripts embeds SerializeToJson's output in a startup script and wires a submit statement
 * to a hidden field, RenderHeader opens the ruler's div, and LoadPostData reads that field back
 * through DeserializeFromJson on postback.
 */
using System;
using System.Collections.Generic;
using System.Text;

using System.Globalization;

using System.Web;

using System.Web.UI;

using System.Web.UI.HtmlControls;

using System.Web.Script.Serialization;

using System.Collections;

using System.Collections.Specialized;

using System.Drawing;


using IxvoTran.Common.WebForms;

using IxvoTran.Diagramming;

using IxvoTran.Diagramming.WebForms;

namespace App.DiagramWeb
{
    internal partial class DiagramCallbackHandler : DiagramViewAdapter
    {
        #region NodeListView
        #region Methods
        /// <summary> 
        /// Gets node list view's string by serialization.
        /// </summary> 
        /// <param name="nodeListView">
        /// The node list view instance.
        /// Injects the ownership in order to resolve the ClientSideMode.
        /// </param>
        /// <returns>
        /// The json string of the control.
        /// </returns> 
        public static string SerializeToJson(NodeListView nodeListView)
        {
            // Resolve client side mode.

            var diagramView = new DiagramView();
            // The DiagramView exists only to carry settings into the converters below: it takes
            // the node list view's ClientSideMode, so node converters constructed with it see the
            // same mode as the control.
            diagramView.ClientSideMode = nodeListView.ClientSideMode;

            // NodeListView's serializer uses Pixel.
            diagramView.Diagram.MeasureUnit = MeasureUnit.Pixel;

            // Types resolving.
            ItemTypeResolver r = ItemTypeResolver.GetResolver(nodeListView.Page);

            // Serialization.
            var serializer = new JavaScriptSerializer(r);
            // Special JavaScript Serializer config
            serializer.MaxJsonLength = DiagramView.MaxJsonLength;
            // Both limits come from DiagramView's shared constants, so the node list view accepts
            // and produces JSON of the same maximum size and nesting depth as the diagram view.
            serializer.RecursionLimit = DiagramView.RecursionLimit;

            // We need to process NodeListView's Items collection.
            serializer.RegisterConverters(new JavaScriptConverter[] { new NodeListViewConverter() });

            // Every node converter receives the same throwaway DiagramView, so they all share its
            // client-side mode and its pixel unit.
            serializer.RegisterConverters(new JavaScriptConverter[] { new ShapeNodeConverter(diagramView) });
            serializer.RegisterConverters(new JavaScriptConverter[] { new TableNodeConverter(diagramView) });
            serializer.RegisterConverters(new JavaScriptConverter[] { new ContainerNodeConverter(diagramView) });
            serializer.RegisterConverters(new JavaScriptConverter[] { new SvgNodeConverter(diagramView) });
            serializer.RegisterConverters(new JavaScriptConverter[] { new FreeFormNodeConverter(diagramView) });
            serializer.RegisterConverters(new JavaScriptConverter[] { new CompositeNodeConverter(diagramView) });
            serializer.RegisterConverters(new JavaScriptConverter[] { new ControlNodeConverter(diagramView) });
            serializer.RegisterConverters(new JavaScriptConverter[] { new VideoNodeConverter(diagramView) });
            serializer.RegisterConverters(new JavaScriptConverter[] { new TreeViewNodeConverter(diagramView) });

            serializer.RegisterConverters(new JavaScriptConverter[] { new BoundsConverter() });
            serializer.RegisterConverters(new JavaScriptConverter[] { new SizeFConverter() });
            serializer.RegisterConverters(new JavaScriptConverter[] { new BrushConverter() });
            serializer.RegisterConverters(new JavaScriptConverter[] { new ThicknessConverter() });
            // The unit is read when the FontConverter is constructed, so MeasureUnit must already
            // be set to Pixel above; moving that assignment below this line would hand the
            // converter whatever unit the new DiagramView started with.
            serializer.RegisterConverters(new JavaScriptConverter[] { new FontConverter(diagramView.Diagram.MeasureUnit) });

            // Should be the last one
            if (r.Converters != null)
            {
                // Converters from the page's ItemTypeResolver are added only when it exposes a
                // non-null list; a null list leaves just the converters registered above.
                serializer.RegisterConverters(r.Converters);
            }

            // The whole control, including its Items collection, is written by a single Serialize
            // call using every converter registered above.
            string nodeListViewJson = serializer.Serialize(nodeListView);

            return nodeListViewJson;
        }

        /// <summary> 
        /// Fills the node list view as specified by the JSON represantation.
        /// </summary> 
        /// <param name="nodeListView">The node list view instance. Injects the ownership in order to resolve the ClientSideMode.</param>
        /// <param name="itemsJson">The control's json string.</param>
        public static void DeserializeFromJson(NodeListView nodeListView, string itemsJson)
        {
            // An empty string leaves the node list view untouched; any other text is parsed, so
            // malformed JSON surfaces as the serializer's exception.
            if (itemsJson != "")
            {
                // Resolve client side mode.

                var diagramView = new DiagramView();
                // Set up the same way as in SerializeToJson, so nodes are read back with the same
                // client-side mode and pixel unit they were written with.
                diagramView.ClientSideMode = nodeListView.ClientSideMode;

                // NodeListView's serializer uses Pixel.
                diagramView.Diagram.MeasureUnit = MeasureUnit.Pixel;

                // Types resolving.
                ItemTypeResolver r = ItemTypeResolver.GetResolver(nodeListView.Page);

                // Serialization.
                var serializer = new JavaScriptSerializer(r);
                // Special JavaScript Serializer config
                serializer.MaxJsonLength = DiagramView.MaxJsonLength;
                serializer.RecursionLimit = DiagramView.RecursionLimit;

                // Unlike the serialize path, this set adds NodeEffectConverter and the theme and
                // style converters and omits SizeFConverter and NodeListViewConverter; each
                // unit-aware converter is given the pixel unit.
                serializer.RegisterConverters(new JavaScriptConverter[] { new BoundsConverter(), new BrushConverter(), new ThicknessConverter(), new NodeEffectConverter() });
                serializer.RegisterConverters(new JavaScriptConverter[] { new FontConverter(diagramView.Diagram.MeasureUnit) });
                serializer.RegisterConverters(new JavaScriptConverter[] { new ThemeConverter(diagramView.Diagram.MeasureUnit) });
                serializer.RegisterConverters(new JavaScriptConverter[] { new DiagramStyleConverter(diagramView.Diagram.MeasureUnit) });
                serializer.RegisterConverters(new JavaScriptConverter[] { new DiagramItemStyleConverter(diagramView.Diagram.MeasureUnit) });

                // The generic DiagramItemConverter and DiagramNodeConverter are registered in one
                // array together with the specific node converters, all sharing the throwaway
                // DiagramView.
                serializer.RegisterConverters(new JavaScriptConverter[] { new IxvoTran.Diagramming.WebForms.DiagramItemConverter(diagramView), new DiagramNodeConverter(diagramView), new ShapeNodeConverter(diagramView), new TableNodeConverter(diagramView), new ContainerNodeConverter(diagramView), new SvgNodeConverter(diagramView), new FreeFormNodeConverter(diagramView), new CompositeNodeConverter(diagramView), new ControlNodeConverter(diagramView), new VideoNodeConverter(diagramView), new TreeViewNodeConverter(diagramView) });

                // Should be the last one
                if (r.Converters != null)
                {
                    serializer.RegisterConverters(r.Converters);
                }

                // Each property below is copied only when its key is present and its value is
                // non-null; a missing or null entry leaves the control's current value in place.
                var imageView = serializer.Deserialize<Dictionary<string, object>>(itemsJson);

                if (imageView.ContainsKey(ResourceStrings.GetString(5268)))
                {
                    if (imageView[ResourceStrings.GetString(5268)] != null)
                    {
                        // A JSON boolean comes back boxed as bool, whose ToString gives True or
                        // False, which bool.Parse accepts; any other text throws FormatException.
                        nodeListView.Enabled = bool.Parse(imageView[ResourceStrings.GetString(5268)].ToString());
                    }
                }

                if (imageView.ContainsKey(ResourceStrings.GetString(10420)))
                {
                    if (imageView[ResourceStrings.GetString(10420)] != null)
                    {
                        // The value from the first pass is a loosely typed object, so it is
                        // serialized back to JSON and deserialized again as SizeF to obtain a
                        // typed size.
                        nodeListView.NodeSize = serializer.Deserialize<SizeF>(serializer.Serialize(imageView[ResourceStrings.GetString(10420)]));
                    }
                }

                if (imageView.ContainsKey(ResourceStrings.GetString(10437)))
                {
                    if (imageView[ResourceStrings.GetString(10437)] != null)
                    {
                        nodeListView.DefaultNodeSize = serializer.Deserialize<SizeF>(serializer.Serialize(imageView[ResourceStrings.GetString(10437)]));
                    }
                }

                if (imageView.ContainsKey(ResourceStrings.GetString(10468)))
                {
                    if (imageView[ResourceStrings.GetString(10468)] != null)
                    {
                        // Convert.ToInt32 rounds rather than truncates a fractional JSON number,
                        // sending halves to the even neighbour: 4.5 becomes 4 and 5.5 becomes 6.
                        nodeListView.Padding = Convert.ToInt32(imageView[ResourceStrings.GetString(10468)], CultureInfo.InvariantCulture);
                    }
                }

                if (imageView.ContainsKey(ResourceStrings.GetString(10483)))
                {
                    if (imageView[ResourceStrings.GetString(10483)] != null)
                    {
                        // The integer is cast straight to Orientation, so any integer is accepted,
                        // including one that matches no named member.
                        nodeListView.Orientation = (Orientation)Convert.ToInt32(imageView[ResourceStrings.GetString(10483)], CultureInfo.InvariantCulture);
                    }
                }

                if (imageView.ContainsKey(ResourceStrings.GetString(7984)))
                {
                    if (imageView[ResourceStrings.GetString(7984)] != null)
                    {
                        // The invariant culture means a value that arrives as a string is parsed
                        // with a dot as decimal separator, whatever the server's locale.
                        nodeListView.MinVisibleFontSize = Convert.ToSingle(imageView[ResourceStrings.GetString(7984)], CultureInfo.InvariantCulture);
                    }
                }

                // Captions deserialization.
                if (imageView.ContainsKey(ResourceStrings.GetString(10506)))
                {
                    if (imageView[ResourceStrings.GetString(10506)] != null)
                    {
                        // The value must be a JSON array, which the serializer yields as an
                        // ArrayList; any other shape makes this cast throw InvalidCastException.
                        var captions = ((ArrayList)imageView[ResourceStrings.GetString(10506)]).ToArray();

                        foreach (var caption in captions)
                        {
                            // Captions are appended as text, so existing entries stay, and calling
                            // this twice with the same JSON adds each caption twice.
                            nodeListView.Captions.Add(caption.ToString());
                        }
                    }
                }

                // Items
                imageView = serializer.Deserialize<Dictionary<string, object>>(itemsJson);

                // Unlike the properties above, the items key is read without a ContainsKey check,
                // so JSON lacking it throws KeyNotFoundException, and a null value makes the
                // foreach below throw.
                var items = (System.Collections.ArrayList)imageView[ResourceStrings.GetString(5085)];
                // The foreach casts each element to DiagramItem and throws for any other type; the
                // as cast then yields null for an item that is not a DiagramNode, and that null is
                // what gets added.
                foreach (DiagramItem item in items)
                {                    
                    nodeListView.Items.Add(item as DiagramNode);
                }
            }
        }
        #endregion
        #endregion

        #region Ruler
        #region Methods
        /// <summary>
        /// Registers the ruler's hidden field, scripts and initialization code on the page.
        /// </summary>
        /// <param name="ruler">The ruler control.</param>
        public override void RegisterScripts(Ruler ruler)
        {
            // The hidden field starts empty; the submit statement registered below fills it, and
            // LoadPostData reads it back under the same PostDataFieldId.
            ruler.Page.ClientScript.RegisterHiddenField(ruler.PostDataFieldId, "");

            ClientManager manager = new ClientManager();
            // The client manager's scripts are added to the page before any ruler-specific script
            // is registered.
            manager.AddScriptsToPage(ruler.Page);
            // The only variable part of this script is the resolved URL of the DiagramView's
            // JsLibraryLocation.
            string script = ResourceStrings.GetString(99) + ruler.DiagramView.ResolveUrl(ruler.DiagramView.JsLibraryLocation) + ResourceStrings.GetString(172);
            // The key is the same for every ruler, so when HasRegisteredStartupScript reports it,
            // the library script is not registered a second time.
            if (!HasRegisteredStartupScript(ruler, ResourceStrings.GetString(195)))
            {
                ruler.Page.ClientScript.RegisterStartupScript(ruler.GetType(), ResourceStrings.GetString(195), script);
            }

            // Register the client side initialization script.
            StringBuilder sb = new StringBuilder(ResourceStrings.GetString(224));
            // The init script begins with the client manager's load script, then inserts the
            // ruler's ClientID twice and its JSON state once, so the browser-side ruler starts
            // from the server's current property values.
            sb.Append(manager.GetLoadScript());
            sb.Append(ResourceStrings.GetString(10523) + ruler.ClientID + ResourceStrings.GetString(10618));
            sb.Append(ResourceStrings.GetString(10667) + ruler.ClientID + ResourceStrings.GetString(744));
            sb.Append(ResourceStrings.GetString(10815) + SerializeToJson(ruler) + ResourceStrings.GetString(9010));
            sb.Append(ResourceStrings.GetString(1125));
            // Keying by UniqueID gives each ruler on the page its own init script;
            // ClientScriptManager ignores a second registration with the same type and key.
            ruler.Page.ClientScript.RegisterStartupScript(ruler.GetType(), ruler.UniqueID + ResourceStrings.GetString(1144), sb.ToString());

            // Register the code for handling the OnSubmit event.
            script = ResourceStrings.GetString(10848) + ruler.ClientID + ResourceStrings.GetString(2704) + ruler.PostDataFieldId + ResourceStrings.GetString(2767);
            // The submit statement combines the ruler's ClientID with the hidden field id and is
            // also keyed per ruler by UniqueID, completing the round trip that LoadPostData reads
            // on the next postback.
            ruler.Page.ClientScript.RegisterOnSubmitStatement(ruler.GetType(), ruler.UniqueID + ResourceStrings.GetString(2776), script);
        }

        /// <summary>
        /// Renders the ruler's begin tag.
        /// </summary>
        /// <param name="ruler">The ruler control.</param>
        /// <param name="writer">The rendered HtmlTextWriter.</param>
        public override void RenderHeader(Ruler ruler, HtmlTextWriter writer)
        {
            // Only a non-empty style attribute is rewritten: two resource-string substrings are
            // removed before it is added to the div, and with no style no style attribute is
            // written here.
            string style = ruler.Attributes[ResourceStrings.GetString(4905)];
            if (!String.IsNullOrEmpty(style))
            {
                style = style.Replace(ResourceStrings.GetString(4916), "");
                style = style.Replace(ResourceStrings.GetString(4919), "");
                writer.AddAttribute(ResourceStrings.GetString(4905), style);
            }            
            writer.AddAttribute(HtmlTextWriterAttribute.Id, ruler.ClientID);
            // The div is left open; this method writes no end tag.
            writer.RenderBeginTag(HtmlTextWriterTag.Div);
        }

        /// <summary>
        /// Updates the control on post data changes.
        /// </summary>
        /// <param name="ruler">The ruler control.</param>
        /// <param name="postDataKey">Ignored.</param>
        /// <param name="postCollection">The posted key-value collection.</param>
        /// <returns>
        /// Always false.
        /// </returns>
        public override bool LoadPostData(Ruler ruler, string postDataKey, NameValueCollection postCollection)
        {
            // The posted field is HTML-decoded before parsing; an empty field leaves the ruler
            // unchanged, because DeserializeFromJson skips empty strings.
            string rulerValue = HttpUtility.HtmlDecode(postCollection[ruler.PostDataFieldId]);
            DeserializeFromJson(ruler, rulerValue);
            // Returning false tells ASP.NET to raise no post-data-changed event, however many
            // properties were updated.
            return false;
        }
        #endregion

        #region Serialization
        /// <summary> 
        /// Gets ruler's string by serialization.
        /// </summary> 
        /// <returns>
        /// The ruler's json string.
        /// </returns> 
        public static string SerializeToJson(Ruler ruler)
        {
            // No type resolver is passed here, unlike the node list view path, and only three
            // converters are registered: the ruler converter plus the bounds and brush converters.
            var serializer = new JavaScriptSerializer();
            // Special JavaScript Serializer config
            serializer.MaxJsonLength = DiagramView.MaxJsonLength;
            serializer.RecursionLimit = DiagramView.RecursionLimit;

            serializer.RegisterConverters(new JavaScriptConverter[] { new RulerJsonConverter() });
            serializer.RegisterConverters(new JavaScriptConverter[] { new BoundsConverter() });
            serializer.RegisterConverters(new JavaScriptConverter[] { new BrushConverter() });

            string value = serializer.Serialize(ruler);
            
            return value;
        }

        /// <summary> 
        /// Sets the ruler's properties specified by the JSON represantation.
        /// </summary>
        /// <param name="ruler">The ruler to be updated.</param>
        /// <param name="rulerJson">The JSON representation.</param>
        public static void DeserializeFromJson(Ruler ruler, string rulerJson)
        {
            // An empty string, such as the hidden field's initial value, leaves the ruler
            // unchanged.
            if (rulerJson != "")
            {
                // No converters are registered, so values come back as plain dictionaries,
                // strings, numbers and booleans, and each is converted by hand below.
                var serializer = new JavaScriptSerializer();
                // Special JavaScript Serializer config
                serializer.MaxJsonLength = DiagramView.MaxJsonLength;
                serializer.RecursionLimit = DiagramView.RecursionLimit;

                var imageView = serializer.Deserialize<Dictionary<string, object>>(rulerJson);

                // As in the node list path, a key that is absent or null leaves the ruler's
                // current value in place.
                if (imageView.ContainsKey(ResourceStrings.GetString(10919)))
                {
                    if (imageView[ResourceStrings.GetString(10919)] != null)
                    {
                        // The direct (int) cast unboxes, so it succeeds only when the deserializer
                        // produced a boxed int; the result is mapped to a unit with
                        // MeasureUnit.FromId.
                        ruler.Unit = MeasureUnit.FromId((int)imageView[ResourceStrings.GetString(10919)]);
                    }
                }

                if (imageView.ContainsKey(ResourceStrings.GetString(10928)))
                {
                    if (imageView[ResourceStrings.GetString(10928)] != null)
                    {
                        // Colors arrive as strings and are turned into Color values by
                        // ConverterUtils.StringToColor; the same conversion serves every color
                        // property below.
                        ruler.BackColor = ConverterUtils.StringToColor(imageView[ResourceStrings.GetString(10928)].ToString());
                    }
                }

                if (imageView.ContainsKey(ResourceStrings.GetString(10947)))
                {
                    if (imageView[ResourceStrings.GetString(10947)] != null)
                    {
                        ruler.ForeColor = ConverterUtils.StringToColor(imageView[ResourceStrings.GetString(10947)].ToString());
                    }
                }

                if (imageView.ContainsKey(ResourceStrings.GetString(10966)))
                {
                    if (imageView[ResourceStrings.GetString(10966)] != null)
                    {
                        ruler.ProjectionColor = ConverterUtils.StringToColor(imageView[ResourceStrings.GetString(10966)].ToString());
                    }
                }

                if (imageView.ContainsKey(ResourceStrings.GetString(10997)))
                {
                    if (imageView[ResourceStrings.GetString(10997)] != null)
                    {
                        ruler.GuideColor = ConverterUtils.StringToColor(imageView[ResourceStrings.GetString(10997)].ToString());
                    }
                }

                if (imageView.ContainsKey(ResourceStrings.GetString(11018)))
                {
                    if (imageView[ResourceStrings.GetString(11018)] != null)
                    {
                        ruler.TextColor = ConverterUtils.StringToColor(imageView[ResourceStrings.GetString(11018)].ToString());
                    }
                }

                if (imageView.ContainsKey(ResourceStrings.GetString(11037)))
                {
                    if (imageView[ResourceStrings.GetString(11037)] != null)
                    {
                        ruler.PointerColor = ConverterUtils.StringToColor(imageView[ResourceStrings.GetString(11037)].ToString());
                    }
                }

                if (imageView.ContainsKey(ResourceStrings.GetString(11062)))
                {
                    if (imageView[ResourceStrings.GetString(11062)] != null)
                    {
                        // Each flag is parsed with Boolean.Parse on the value's text, so a JSON
                        // true, seen as True, sets the flag, and non-boolean text throws
                        // FormatException.
                        ruler.HorizontalScaleVisible = Boolean.Parse(imageView[ResourceStrings.GetString(11062)].ToString());
                    }
                }

                if (imageView.ContainsKey(ResourceStrings.GetString(11107)))
                {
                    if (imageView[ResourceStrings.GetString(11107)] != null)
                    {
                        ruler.VerticalScaleVisible = Boolean.Parse(imageView[ResourceStrings.GetString(11107)].ToString());
                    }
                }

                if (imageView.ContainsKey(ResourceStrings.GetString(11148)))
                {
                    if (imageView[ResourceStrings.GetString(11148)] != null)
                    {
                        ruler.EnableGuides = Boolean.Parse(imageView[ResourceStrings.GetString(11148)].ToString());
                    }
                }

                if (imageView.ContainsKey(ResourceStrings.GetString(11173)))
                {
                    if (imageView[ResourceStrings.GetString(11173)] != null)
                    {
                        ruler.ProjectRotatedBounds = Boolean.Parse(imageView[ResourceStrings.GetString(11173)].ToString());
                    }
                }

                if (imageView.ContainsKey(ResourceStrings.GetString(11214)))
                {
                    if (imageView[ResourceStrings.GetString(11214)] != null)
                    {
                        // NegatedX and NegatedY follow the same present-and-non-null rule as every
                        // other key, so leaving either key out keeps the ruler's current setting.
                        ruler.NegatedX = Boolean.Parse(imageView[ResourceStrings.GetString(11214)].ToString());
                    }
                }

                if (imageView.ContainsKey(ResourceStrings.GetString(11231)))
                {
                    if (imageView[ResourceStrings.GetString(11231)] != null)
                    {
                        ruler.NegatedY = Boolean.Parse(imageView[ResourceStrings.GetString(11231)].ToString());
                    }
                }
            }
        }
        #endregion
        #endregion
    }
}
