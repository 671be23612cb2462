/*
 * Rebuilds a diagram view's whole state from one JSON string produced for it. LoadDiagram parses
 * the text twice: the first pass reads only the measure unit, and the second uses converters built
 * with that unit to turn the remaining keys into settings, styles, lane-grid data, resources and
 * typed diagram items. Optional settings are applied one by one onto the existing view and
 * diagram, so any key left out keeps its current value. Images and SVG markup are decoded into
 * index-addressed lists on the view before nodes, links and the background refer to them by
 * position. Nodes are added first, then patched from view.ItemProperties and restored to their
 * parsed bounds; after that, links are wired to nodes by index, and link routing stays suspended
 * until everything is in place.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Web.Script.Serialization;
using System.Collections;
using System.Xml;
using IxvoTran.Diagramming;
using IxvoTran.Diagramming.WebForms;
using IxvoTran.Drawing;
using IxvoTran.Diagramming.Lanes;
using IxvoTran.Svg;

namespace App.DiagramWeb {
    internal partial class DiagramCallbackHandler : DiagramViewAdapter {
        /// <summary>
        /// Loads the diagram and view settings encoded in json into view. Images and Svgs are
        /// always replaced with new empty lists, even when json is an empty string. In that case
        /// nothing else changes: the diagram keeps its items and the view keeps its properties. The
        /// body depends on a strict order. The measure unit must be known before the unit-bound
        /// converters exist; images and SVGs must be decoded before anything uses their indices;
        /// and nodes must be in Diagram.Nodes before links look them up by position.
        /// </summary>
        public static void LoadDiagram(DiagramView view, string json) {
            // The list is created before the empty-string check, so the images from an earlier
            // load never carry over. Later code indexes into this list for the background image,
            // shape node images, table cell images and tree item icons.
            view.Images = new List<System.Drawing.Image>();
            view.Svgs = new List<string>();
            if (json != "") {
                // Link routing is held off while nodes and links are added and rewired, so routes
                // are not recomputed for each change. The matching ResumeLinkRouter(false) is the
                // last statement of this branch.
                view.Diagram.SuspendLinkRouter();
                // The resolver comes from the page and is shared by both serializer passes. Its
                // optional Converters are added to the second pass further down.
                ItemTypeResolver resolver = ItemTypeResolver.GetResolver(view.Page);
                JavaScriptSerializer serializer = new JavaScriptSerializer(resolver);
                // Both passes use the view's static limits, so one large document is subject to
                // the same length and nesting caps twice.
                serializer.MaxJsonLength = DiagramView.MaxJsonLength;
                serializer.RecursionLimit = DiagramView.RecursionLimit;
                // The first pass registers only a small set of converters, because all it needs is
                // the measure unit key. The rest of this parse result is discarded.
                serializer.RegisterConverters(new JavaScriptConverter[] {
                    new BoundsConverter(),
                    new BrushConverter(),
                    new DiagramItemConverter()
                });
                // If the text is not a JSON object, deserializing into a dictionary throws here,
                // before any property of the view has been changed.
                Dictionary<string, object> data = serializer.Deserialize<Dictionary<string, object>>(json);
                // The measure unit is required. If the key is missing, the dictionary indexer
                // throws KeyNotFoundException. If the value is not a boxed int (for example 2.5 or
                // a string), the unboxing cast throws InvalidCastException. It is set on the
                // diagram before the second serializer is built, because several converters
                // capture it.
                view.Diagram.MeasureUnit = MeasureUnit.FromId((int)data[ResourceStrings.GetString(5230)]);
                // A new serializer is needed because the font, theme, style and item-style
                // converters are constructed with view.Diagram.MeasureUnit, which is only known
                // after the first pass.
                serializer = new JavaScriptSerializer(resolver);
                serializer.MaxJsonLength = DiagramView.MaxJsonLength;
                serializer.RecursionLimit = DiagramView.RecursionLimit;
                serializer.RegisterConverters(new JavaScriptConverter[] {
                    new BoundsConverter(),
                    new BrushConverter(),
                    new ThicknessConverter()
                });
                serializer.RegisterConverters(new JavaScriptConverter[] {
                    new FontConverter(view.Diagram.MeasureUnit)
                });
                serializer.RegisterConverters(new JavaScriptConverter[] {
                    new ThemeConverter(view.Diagram.MeasureUnit)
                });
                serializer.RegisterConverters(new JavaScriptConverter[] {
                    new DiagramStyleConverter(view.Diagram.MeasureUnit)
                });
                serializer.RegisterConverters(new JavaScriptConverter[] {
                    new DiagramItemStyleConverter(view.Diagram.MeasureUnit)
                });
                // The item converters receive the view itself, so converting an item can use the
                // view's state while the second parse runs.
                serializer.RegisterConverters(new JavaScriptConverter[] {
                    new IxvoTran.Diagramming.WebForms.DiagramItemConverter(view),
                    new DiagramLinkConverter(view),
                    new DiagramNodeConverter(view),
                    new ShapeNodeConverter(view),
                    new TableNodeConverter(view),
                    new ContainerNodeConverter(view),
                    new SvgNodeConverter(view),
                    new FreeFormNodeConverter(view),
                    new CompositeNodeConverter(view),
                    new ControlNodeConverter(view),
                    new VideoNodeConverter(view),
                    new TreeViewNodeConverter(view),
                    new NodeLabelConverter()
                });
                // These converters cover anchors, lane headers and lane styles, and node effects.
                // They are needed by the lane-grid and node-effect sections below, which rebuild
                // typed objects through Serialize and Deserialize round trips.
                serializer.RegisterConverters(new JavaScriptConverter[] {
                    new AnchorPatternConverter(),
                    new AnchorPointConverter(),
                    new LaneHeaderConverter(),
                    new LaneStyleConverter(),
                    new NodeEffectConverter()
                });
                // Extra converters supplied by the page resolver are registered last, and only
                // when the resolver exposes any.
                if (resolver.Converters != null) {
                    serializer.RegisterConverters(resolver.Converters);
                }
                data = serializer.Deserialize<Dictionary<string, object>>(json);
                if (data.ContainsKey(ResourceStrings.GetString(5253)) && data[ResourceStrings.GetString(5253)] != null) {
                    ((IConvertible)data[ResourceStrings.GetString(5253)]).ToSingle(CultureInfo.InvariantCulture);
                }
                // Each setting from here on follows one pattern: it is applied only when the key
                // exists and its value is not null, so an omitted or null entry leaves the current
                // property value unchanged.
                if (data.ContainsKey(ResourceStrings.GetString(5268))) {
                    if (data[ResourceStrings.GetString(5268)] != null) {
                        // Booleans go through ToString and bool.Parse. A JSON true arrives as a
                        // boxed bool whose text is "True", which parses; the string "false" also
                        // parses. Any other text, such as "1" or "yes", throws FormatException.
                        view.Enabled = bool.Parse(data[ResourceStrings.GetString(5268)].ToString());
                    }
                }
                if (data.ContainsKey(ResourceStrings.GetString(5283))) {
                    if (data[ResourceStrings.GetString(5283)] != null) {
                        // Numbers are converted with ToSingle under the invariant culture. An int
                        // 120, a double 120.5 or the string "120.5" all become 120.5f or 120f,
                        // whatever the server culture is. A string with a comma decimal separator
                        // would not be read as a fraction.
                        view.ScrollX = ((IConvertible)data[ResourceStrings.GetString(5283)]).ToSingle(CultureInfo.InvariantCulture);
                    }
                }
                if (data.ContainsKey(ResourceStrings.GetString(5304))) {
                    if (data[ResourceStrings.GetString(5304)] != null) {
                        view.ScrollY = ((IConvertible)data[ResourceStrings.GetString(5304)]).ToSingle(CultureInfo.InvariantCulture);
                    }
                }
                if (data.ContainsKey(ResourceStrings.GetString(5323))) {
                    if (data[ResourceStrings.GetString(5323)] != null) {
                        view.AllowInplaceEdit = bool.Parse(data[ResourceStrings.GetString(5323)].ToString());
                    }
                }
                if (data.ContainsKey(ResourceStrings.GetString(5356))) {
                    if (data[ResourceStrings.GetString(5356)] != null) {
                        view.ZoomFactor = ((IConvertible)data[ResourceStrings.GetString(5356)]).ToSingle(CultureInfo.InvariantCulture);
                    }
                }
                if (data.ContainsKey(ResourceStrings.GetString(5377))) {
                    if (data[ResourceStrings.GetString(5377)] != null) {
                        // Enum values are sent as integers and cast directly. C# performs no range
                        // check on such a cast, so any integer is stored as given.
                        view.DelKeyAction = (DelKeyAction)((IConvertible)data[ResourceStrings.GetString(5377)]).ToInt32(CultureInfo.InvariantCulture);
                    }
                }
                if (data.ContainsKey(ResourceStrings.GetString(5402)) && data[ResourceStrings.GetString(5402)] != null) {
                    // This setting has the same meaning as the nested form above; it only writes
                    // the key and null checks as one condition.
                    view.Behavior = (Behavior)((IConvertible)data[ResourceStrings.GetString(5402)]).ToInt32(CultureInfo.InvariantCulture);
                }
                if (data.ContainsKey(ResourceStrings.GetString(5419))) {
                    if (data[ResourceStrings.GetString(5419)] != null) {
                        view.CanvasVirtualScroll = bool.Parse(data[ResourceStrings.GetString(5419)].ToString());
                    }
                }
                if (data.ContainsKey(ResourceStrings.GetString(5446))) {
                    if (data[ResourceStrings.GetString(5446)] != null) {
                        view.ModificationStart = (ModificationStart)((IConvertible)data[ResourceStrings.GetString(5446)]).ToInt32(CultureInfo.InvariantCulture);
                    }
                }
                if (data.ContainsKey(ResourceStrings.GetString(5481))) {
                    if (data[ResourceStrings.GetString(5481)] != null) {
                        view.AutoScroll = bool.Parse(data[ResourceStrings.GetString(5481)].ToString());
                    }
                }
                if (data.ContainsKey(ResourceStrings.GetString(5502))) {
                    if (data[ResourceStrings.GetString(5502)] != null) {
                        // The tooltip delay is converted with ToInt32. A fractional number is
                        // rounded by the IConvertible conversion rather than truncated; for
                        // example 250.6 becomes 251.
                        view.TooltipDelay = ((IConvertible)data[ResourceStrings.GetString(5502)]).ToInt32(CultureInfo.InvariantCulture);
                    }
                }
                if (data.ContainsKey(ResourceStrings.GetString(5527))) {
                    if (data[ResourceStrings.GetString(5527)] != null) {
                        // Link routing settings are written while the router is suspended, so they
                        // take effect when routing resumes at the end.
                        view.Diagram.RouteLinks = bool.Parse(data[ResourceStrings.GetString(5527)].ToString());
                    }
                }
                if (data.ContainsKey(ResourceStrings.GetString(5548))) {
                    if (data[ResourceStrings.GetString(5548)] != null) {
                        view.Diagram.ShowAnchors = (IxvoTran.Diagramming.ShowAnchors)((IConvertible)data[ResourceStrings.GetString(5548)]).ToInt32(CultureInfo.InvariantCulture);
                    }
                }
                if (data.ContainsKey(ResourceStrings.GetString(5571))) {
                    if (data[ResourceStrings.GetString(5571)] != null) {
                        view.Diagram.ExpandOnIncoming = bool.Parse(data[ResourceStrings.GetString(5571)].ToString());
                    }
                }
                if (data.ContainsKey(ResourceStrings.GetString(5604))) {
                    if (data[ResourceStrings.GetString(5604)] != null) {
                        view.Diagram.ExpandButtonAction = (ExpandButtonAction)((IConvertible)data[ResourceStrings.GetString(5604)]).ToInt32(CultureInfo.InvariantCulture);
                    }
                }
                if (data.ContainsKey(ResourceStrings.GetString(5641))) {
                    if (data[ResourceStrings.GetString(5641)] != null) {
                        view.Diagram.LinkHitDistance = ((IConvertible)data[ResourceStrings.GetString(5641)]).ToSingle(CultureInfo.InvariantCulture);
                    }
                }
                if (data.ContainsKey(ResourceStrings.GetString(5672))) {
                    if (data[ResourceStrings.GetString(5672)] != null) {
                        view.Diagram.DynamicLinks = bool.Parse(data[ResourceStrings.GetString(5672)].ToString());
                    }
                }
                if (data.ContainsKey(ResourceStrings.GetString(5697))) {
                    if (data[ResourceStrings.GetString(5697)] != null) {
                        view.Diagram.RoundedLinks = bool.Parse(data[ResourceStrings.GetString(5697)].ToString());
                    }
                }
                if (data.ContainsKey(ResourceStrings.GetString(5722))) {
                    if (data[ResourceStrings.GetString(5722)] != null) {
                        view.Diagram.RoundedLinksRadius = ((IConvertible)data[ResourceStrings.GetString(5722)]).ToSingle(CultureInfo.InvariantCulture);
                    }
                }
                if (data.ContainsKey(ResourceStrings.GetString(5759))) {
                    if (data[ResourceStrings.GetString(5759)] != null) {
                        view.Diagram.LinkCrossings = (LinkCrossings)((IConvertible)data[ResourceStrings.GetString(5759)]).ToInt32(CultureInfo.InvariantCulture);
                    }
                }
                if (data.ContainsKey(ResourceStrings.GetString(5786))) {
                    if (data[ResourceStrings.GetString(5786)] != null) {
                        view.Diagram.CrossingRadius = ((IConvertible)data[ResourceStrings.GetString(5786)]).ToSingle(CultureInfo.InvariantCulture);
                    }
                }
                if (data.ContainsKey(ResourceStrings.GetString(5815))) {
                    if (data[ResourceStrings.GetString(5815)] != null) {
                        view.Diagram.AllowSelfLoops = bool.Parse(data[ResourceStrings.GetString(5815)].ToString());
                    }
                }
                if (data.ContainsKey(ResourceStrings.GetString(5844))) {
                    if (data[ResourceStrings.GetString(5844)] != null) {
                        view.Diagram.ShowDisabledHandles = bool.Parse(data[ResourceStrings.GetString(5844)].ToString());
                    }
                }
                if (data.ContainsKey(ResourceStrings.GetString(5883))) {
                    if (data[ResourceStrings.GetString(5883)] != null) {
                        view.Diagram.AdjustmentHandlesSize = ((IConvertible)data[ResourceStrings.GetString(5883)]).ToSingle(CultureInfo.InvariantCulture);
                    }
                }
                if (data.ContainsKey(ResourceStrings.GetString(5926))) {
                    if (data[ResourceStrings.GetString(5926)] != null) {
                        // Handle styles are not replaced. The existing SelectedItemHandlesStyle
                        // object is passed in and filled from the nested dictionary by
                        // SerializationUtils, using the fully configured serializer.
                        Dictionary<string, object> selectedHandles = data[ResourceStrings.GetString(5926)] as Dictionary<string, object>;
                        SerializationUtils.DeserializeHandlesStyle(view.Diagram.SelectedItemHandlesStyle, selectedHandles, serializer);
                    }
                }
                if (data.ContainsKey(ResourceStrings.GetString(5975))) {
                    if (data[ResourceStrings.GetString(5975)] != null) {
                        Dictionary<string, object> activeHandles = data[ResourceStrings.GetString(5975)] as Dictionary<string, object>;
                        // The same in-place update is used for the active item's handles style.
                        SerializationUtils.DeserializeHandlesStyle(view.Diagram.ActiveItemHandlesStyle, activeHandles, serializer);
                    }
                }
                if (data.ContainsKey(ResourceStrings.GetString(6020))) {
                    if (data[ResourceStrings.GetString(6020)] != null) {
                        Dictionary<string, object> disabledHandles = data[ResourceStrings.GetString(6020)] as Dictionary<string, object>;
                        // The same in-place update is used for the disabled handles style.
                        SerializationUtils.DeserializeHandlesStyle(view.Diagram.DisabledHandlesStyle, disabledHandles, serializer);
                    }
                }
                if (data.ContainsKey(ResourceStrings.GetString(6061))) {
                    // Unlike the other settings, Tag is copied without a null check. A present key
                    // with a null value therefore clears any earlier tag, and the value is stored
                    // exactly as the serializer produced it, such as a string, a number or a
                    // nested dictionary.
                    view.Diagram.Tag = data[ResourceStrings.GetString(6061)];
                }
                if (data.ContainsKey(ResourceStrings.GetString(6068))) {
                    if (data[ResourceStrings.GetString(6068)] != null) {
                        view.Diagram.ShowGrid = bool.Parse(data[ResourceStrings.GetString(6068)].ToString());
                    }
                }
                if (data.ContainsKey(ResourceStrings.GetString(6085))) {
                    if (data[ResourceStrings.GetString(6085)] != null) {
                        view.Diagram.AlignToGrid = bool.Parse(data[ResourceStrings.GetString(6085)].ToString());
                    }
                }
                if (data.ContainsKey(ResourceStrings.GetString(6108))) {
                    if (data[ResourceStrings.GetString(6108)] != null) {
                        view.Diagram.GridStyle = (GridStyle)((IConvertible)data[ResourceStrings.GetString(6108)]).ToInt32(CultureInfo.InvariantCulture);
                    }
                }
                if (data.ContainsKey(ResourceStrings.GetString(6127))) {
                    if (data[ResourceStrings.GetString(6127)] != null) {
                        // Colors arrive as text and are turned into Color values by
                        // ConverterUtils.StringToColor.
                        view.Diagram.GridColor = ConverterUtils.StringToColor(data[ResourceStrings.GetString(6127)].ToString());
                    }
                }
                if (data.ContainsKey(ResourceStrings.GetString(6146))) {
                    if (data[ResourceStrings.GetString(6146)] != null) {
                        view.Diagram.GridSizeX = ((IConvertible)data[ResourceStrings.GetString(6146)]).ToSingle(CultureInfo.InvariantCulture);
                    }
                }
                // This grid setting uses the combined key and null check; its behaviour matches
                // the neighbouring settings.
                if (data.ContainsKey(ResourceStrings.GetString(6165)) && data[ResourceStrings.GetString(6165)] != null) {
                    view.Diagram.GridSizeY = ((IConvertible)data[ResourceStrings.GetString(6165)]).ToSingle(CultureInfo.InvariantCulture);
                }
                if (data.ContainsKey(ResourceStrings.GetString(6184))) {
                    if (data[ResourceStrings.GetString(6184)] != null) {
                        view.Diagram.GridOffsetX = ((IConvertible)data[ResourceStrings.GetString(6184)]).ToSingle(CultureInfo.InvariantCulture);
                    }
                }
                if (data.ContainsKey(ResourceStrings.GetString(6207))) {
                    if (data[ResourceStrings.GetString(6207)] != null) {
                        view.Diagram.GridOffsetY = ((IConvertible)data[ResourceStrings.GetString(6207)]).ToSingle(CultureInfo.InvariantCulture);
                    }
                }
                if (data.ContainsKey(ResourceStrings.GetString(6230))) {
                    if (data[ResourceStrings.GetString(6230)] != null) {
                        view.Diagram.AutoArrangeAvoidSegments = bool.Parse(data[ResourceStrings.GetString(6230)].ToString());
                    }
                }
                if (data.ContainsKey(ResourceStrings.GetString(6279))) {
                    if (data[ResourceStrings.GetString(6279)] != null) {
                        view.Diagram.AutoArrangeAvoidContainers = bool.Parse(data[ResourceStrings.GetString(6279)].ToString());
                    }
                }
                if (data.ContainsKey(ResourceStrings.GetString(6332))) {
                    if (data[ResourceStrings.GetString(6332)] != null) {
                        view.Diagram.AutoResize = (AutoResize)((IConvertible)data[ResourceStrings.GetString(6332)]).ToInt32(CultureInfo.InvariantCulture);
                    }
                }
                if (data.ContainsKey(ResourceStrings.GetString(6353))) {
                    if (data[ResourceStrings.GetString(6353)] != null) {
                        // This flag is set on the diagram's UndoManager rather than on the diagram
                        // itself.
                        view.Diagram.UndoManager.UndoEnabled = bool.Parse(data[ResourceStrings.GetString(6353)].ToString());
                    }
                }
                if (data.ContainsKey(ResourceStrings.GetString(6376))) {
                    if (data[ResourceStrings.GetString(6376)] != null) {
                        view.Diagram.AllowMultipleResize = bool.Parse(data[ResourceStrings.GetString(6376)].ToString());
                    }
                }
                if (data.ContainsKey(ResourceStrings.GetString(6415))) {
                    if (data[ResourceStrings.GetString(6415)] != null) {
                        view.Diagram.BackgroundImageUrl = data[ResourceStrings.GetString(6415)].ToString();
                    }
                }
                if (data.ContainsKey(ResourceStrings.GetString(6452))) {
                    if (data[ResourceStrings.GetString(6452)] != null) {
                        view.Diagram.BackgroundImageAlign = (IxvoTran.Drawing.ImageAlign)((IConvertible)data[ResourceStrings.GetString(6452)]).ToInt32(CultureInfo.InvariantCulture);
                    }
                }
                if (data.ContainsKey(ResourceStrings.GetString(6493))) {
                    if (data[ResourceStrings.GetString(6493)] != null) {
                        view.Diagram.AllowUnconnectedLinks = bool.Parse(data[ResourceStrings.GetString(6493)].ToString());
                    }
                }
                if (data.ContainsKey(ResourceStrings.GetString(6536))) {
                    if (data[ResourceStrings.GetString(6536)] != null) {
                        view.Diagram.LinkTextStyle = (LinkTextStyle)((IConvertible)data[ResourceStrings.GetString(6536)]).ToInt32(CultureInfo.InvariantCulture);
                    }
                }
                if (data.ContainsKey(ResourceStrings.GetString(6563))) {
                    if (data[ResourceStrings.GetString(6563)] != null) {
                        view.MagnifierEnabled = bool.Parse(data[ResourceStrings.GetString(6563)].ToString());
                    }
                }
                if (data.ContainsKey(ResourceStrings.GetString(6596))) {
                    if (data[ResourceStrings.GetString(6596)] != null) {
                        view.MagnifierFactor = ((IConvertible)data[ResourceStrings.GetString(6596)]).ToSingle(CultureInfo.InvariantCulture);
                    }
                }
                if (data.ContainsKey(ResourceStrings.GetString(6627))) {
                    if (data[ResourceStrings.GetString(6627)] != null) {
                        view.MagnifierFrameColor = ConverterUtils.StringToColor(data[ResourceStrings.GetString(6627)].ToString());
                    }
                }
                if (data.ContainsKey(ResourceStrings.GetString(6666))) {
                    if (data[ResourceStrings.GetString(6666)] != null) {
                        view.MagnifierFrameThickness = ((IConvertible)data[ResourceStrings.GetString(6666)]).ToInt32(CultureInfo.InvariantCulture);
                    }
                }
                if (data.ContainsKey(ResourceStrings.GetString(6713))) {
                    if (data[ResourceStrings.GetString(6713)] != null) {
                        view.MagnifierHeight = view.DocToClient(((IConvertible)data[ResourceStrings.GetString(6713)]).ToInt32(CultureInfo.InvariantCulture));
                    }
                }
                if (data.ContainsKey(ResourceStrings.GetString(6744))) {
                    if (data[ResourceStrings.GetString(6744)] != null) {
                        view.MagnifierSecondaryFrameColor = ConverterUtils.StringToColor(data[ResourceStrings.GetString(6744)].ToString());
                    }
                }
                if (data.ContainsKey(ResourceStrings.GetString(6801))) {
                    if (data[ResourceStrings.GetString(6801)] != null) {
                        view.MagnifierShading = bool.Parse(data[ResourceStrings.GetString(6801)].ToString());
                    }
                }
                if (data.ContainsKey(ResourceStrings.GetString(6834))) {
                    if (data[ResourceStrings.GetString(6834)] != null) {
                        // Shapes are referenced by their string id and resolved through
                        // Shape.FromId. The same lookup is used for the default shape, the link
                        // end shapes and the free-form targets.
                        view.MagnifierShape = IxvoTran.Diagramming.Shape.FromId(data[ResourceStrings.GetString(6834)].ToString());
                    }
                }
                if (data.ContainsKey(ResourceStrings.GetString(6863))) {
                    if (data[ResourceStrings.GetString(6863)] != null) {
                        view.MagnifierWidth = view.DocToClient(((IConvertible)data[ResourceStrings.GetString(6863)]).ToInt32(CultureInfo.InvariantCulture));
                    }
                }
                if (data.ContainsKey(ResourceStrings.GetString(6892))) {
                    if (data[ResourceStrings.GetString(6892)] != null) {
                        // EnableLanes is applied before the lane grid is filled. Within the grid,
                        // sub-keys are checked only for presence and not for null.
                        view.Diagram.EnableLanes = bool.Parse(data[ResourceStrings.GetString(6892)].ToString());
                    }
                }
                if (data.ContainsKey(ResourceStrings.GetString(6917))) {
                    if (data[ResourceStrings.GetString(6917)] != null) {
                        Grid laneGrid = view.Diagram.LaneGrid;
                        // The lane grid is configured in place on view.Diagram.LaneGrid. Its
                        // nested keys hold margins, header flags, header size arrays, header trees
                        // and cell data.
                        Dictionary<string, object> gridData = data[ResourceStrings.GetString(6917)] as Dictionary<string, object>;
                        if (gridData.ContainsKey(ResourceStrings.GetString(6934))) {
                            laneGrid.LeftMargin = ((IConvertible)gridData[ResourceStrings.GetString(6934)]).ToSingle(CultureInfo.InvariantCulture);
                        }
                        if (gridData.ContainsKey(ResourceStrings.GetString(6955))) {
                            laneGrid.TopMargin = ((IConvertible)gridData[ResourceStrings.GetString(6955)]).ToSingle(CultureInfo.InvariantCulture);
                        }
                        if (gridData.ContainsKey(ResourceStrings.GetString(6974))) {
                            laneGrid.MinHeaderSize = ((IConvertible)gridData[ResourceStrings.GetString(6974)]).ToSingle(CultureInfo.InvariantCulture);
                        }
                        if (gridData.ContainsKey(ResourceStrings.GetString(7001))) {
                            laneGrid.TopLeftAreaText = gridData[ResourceStrings.GetString(7001)].ToString();
                        }
                        if (gridData.ContainsKey(ResourceStrings.GetString(7032))) {
                            laneGrid.HookHeaders = bool.Parse(gridData[ResourceStrings.GetString(7032)].ToString());
                        }
                        if (gridData.ContainsKey(ResourceStrings.GetString(7055))) {
                            laneGrid.HeadersOnTop = bool.Parse(gridData[ResourceStrings.GetString(7055)].ToString());
                        }
                        if (gridData.ContainsKey(ResourceStrings.GetString(7080))) {
                            laneGrid.AllowResizeHeaders = bool.Parse(gridData[ResourceStrings.GetString(7080)].ToString());
                        }
                        if (gridData.ContainsKey(ResourceStrings.GetString(7117))) {
                            // The header widths array is rebuilt to exactly the length of the
                            // incoming list. For example, [40, 60.5] becomes new float[2] { 40f,
                            // 60.5f }, and an empty list gives a zero-length array.
                            ArrayList rowWidths = (ArrayList)gridData[ResourceStrings.GetString(7117)];
                            laneGrid.RowHeadersWidths = new float[rowWidths.Count];
                            for (int index = 0; index < rowWidths.Count; index++) {
                                laneGrid.RowHeadersWidths[index] = ((IConvertible)rowWidths[index]).ToSingle(CultureInfo.InvariantCulture);
                            }
                        }
                        if (gridData.ContainsKey(ResourceStrings.GetString(7136))) {
                            // Column header heights are rebuilt the same way: one float for each
                            // list entry, in order.
                            ArrayList columnHeights = (ArrayList)gridData[ResourceStrings.GetString(7136)];
                            laneGrid.ColumnHeadersHeights = new float[columnHeights.Count];
                            for (int index = 0; index < columnHeights.Count; index++) {
                                laneGrid.ColumnHeadersHeights[index] = ((IConvertible)columnHeights[index]).ToSingle(CultureInfo.InvariantCulture);
                            }
                        }
                        if (gridData.ContainsKey(ResourceStrings.GetString(7163))) {
                            // The column header data is a dictionary whose child list sits under
                            // the same key that each header also uses for its own children. Each
                            // top-level entry is serialized back to JSON and deserialized as a
                            // Header, so the registered lane converters build it. Headers are
                            // appended to ColumnHeaders and do not replace existing ones.
                            foreach (Dictionary<string, object> headerData in ((ArrayList)(gridData[ResourceStrings.GetString(7163)] as Dictionary<string, object>)[ResourceStrings.GetString(7188)])) {
                                Header header = serializer.Deserialize<Header>(serializer.Serialize(headerData));
                                laneGrid.ColumnHeaders.Add(header);
                                if (headerData.ContainsKey(ResourceStrings.GetString(7188))) {
                                    foreach (Dictionary<string, object> childData in ((ArrayList)headerData[ResourceStrings.GetString(7188)])) {
                                        // Each child dictionary is handed to LoadHeaderTree
                                        // together with the parent header just built and the same
                                        // serializer, so nested headers are created under that
                                        // parent.
                                        LoadHeaderTree(childData, header, serializer);
                                    }
                                }
                            }
                        }
                        if (gridData.ContainsKey(ResourceStrings.GetString(7209))) {
                            // Row headers are built exactly like the column headers above and
                            // appended to RowHeaders.
                            foreach (Dictionary<string, object> headerData in ((ArrayList)(gridData[ResourceStrings.GetString(7209)] as Dictionary<string, object>)[ResourceStrings.GetString(7188)])) {
                                Header header = serializer.Deserialize<Header>(serializer.Serialize(headerData));
                                laneGrid.RowHeaders.Add(header);
                                if (headerData.ContainsKey(ResourceStrings.GetString(7188))) {
                                    foreach (Dictionary<string, object> childData in ((ArrayList)headerData[ResourceStrings.GetString(7188)])) {
                                        LoadHeaderTree(childData, header, serializer);
                                    }
                                }
                            }
                        }
                        if (gridData.ContainsKey(ResourceStrings.GetString(7228))) {
                            Dictionary<string, object> cellsData = gridData[ResourceStrings.GetString(7228)] as Dictionary<string, object>;
                            // The row and column counts are set before any cell is read, so that
                            // laneGrid[column, row] covers the full range the loop will visit.
                            laneGrid.RowCount = ((IConvertible)cellsData[ResourceStrings.GetString(7239)]).ToInt32(CultureInfo.InvariantCulture);
                            laneGrid.ColumnCount = ((IConvertible)cellsData[ResourceStrings.GetString(7256)]).ToInt32(CultureInfo.InvariantCulture);
                            ArrayList cells = (ArrayList)cellsData[ResourceStrings.GetString(7279)];
                            // Cells are stored flat in column-major order, so the entry for
                            // (column, row) is at column * RowCount + row. With 2 columns and 3
                            // rows, cell (1, 0) is entry 3 and cell (0, 2) is entry 2. The list
                            // must hold at least RowCount * ColumnCount entries, or the ArrayList
                            // indexer throws ArgumentOutOfRangeException.
                            int cellIndex = 0;
                            for (int column = 0; column < laneGrid.ColumnCount; column++) {
                                for (int row = 0; row < laneGrid.RowCount; row++) {
                                    Dictionary<string, object> cellData = cells[cellIndex] as Dictionary<string, object>;
                                    ICell cell = laneGrid[column, row];
                                    if (cellData.ContainsKey(ResourceStrings.GetString(7288))) {
                                        if (cellData[ResourceStrings.GetString(7288)] != null) {
                                            cell.Text = cellData[ResourceStrings.GetString(7288)].ToString();
                                        }
                                    }
                                    if (cellData.ContainsKey(ResourceStrings.GetString(4905))) {
                                        if (cellData[ResourceStrings.GetString(4905)] != null) {
                                            cell.Style = serializer.Deserialize<IxvoTran.Diagramming.Lanes.Style>(serializer.Serialize(cellData[ResourceStrings.GetString(4905)]));
                                        }
                                    }
                                    cellIndex++;
                                }
                            }
                        }
                    }
                }
                if (data.ContainsKey(ResourceStrings.GetString(7297))) {
                    if (data[ResourceStrings.GetString(7297)] != null) {
                        view.Diagram.DefaultShape = IxvoTran.Diagramming.Shape.FromId(data[ResourceStrings.GetString(7297)].ToString());
                    }
                }
                if (data.ContainsKey(ResourceStrings.GetString(7322))) {
                    if (data[ResourceStrings.GetString(7322)] != null) {
                        view.Diagram.LinkShape = (LinkShape)((IConvertible)data[ResourceStrings.GetString(7322)]).ToInt32(CultureInfo.InvariantCulture);
                    }
                }
                if (data.ContainsKey(ResourceStrings.GetString(7341)) && data[ResourceStrings.GetString(7341)] != null) {
                    // The background brush is built by SerializationUtils.DeserializeBrush from
                    // the raw value, with the converter-equipped serializer.
                    view.Diagram.BackBrush = SerializationUtils.DeserializeBrush(serializer, data[ResourceStrings.GetString(7341)]);
                }
                if (data.ContainsKey(ResourceStrings.GetString(7360))) {
                    if (data[ResourceStrings.GetString(7360)] != null) {
                        view.Diagram.LinkBaseShape = IxvoTran.Diagramming.Shape.FromId(data[ResourceStrings.GetString(7360)].ToString());
                    }
                }
                if (data.ContainsKey(ResourceStrings.GetString(7387))) {
                    if (data[ResourceStrings.GetString(7387)] != null) {
                        view.Diagram.LinkHeadShape = IxvoTran.Diagramming.Shape.FromId(data[ResourceStrings.GetString(7387)].ToString());
                    }
                }
                if (data.ContainsKey(ResourceStrings.GetString(7414))) {
                    if (data[ResourceStrings.GetString(7414)] != null) {
                        view.Diagram.LinkBaseShapeSize = ((IConvertible)data[ResourceStrings.GetString(7414)]).ToSingle(CultureInfo.InvariantCulture);
                    }
                }
                if (data.ContainsKey(ResourceStrings.GetString(7449))) {
                    if (data[ResourceStrings.GetString(7449)] != null) {
                        view.Diagram.LinkHeadShapeSize = ((IConvertible)data[ResourceStrings.GetString(7449)]).ToSingle(CultureInfo.InvariantCulture);
                    }
                }
                if (data.ContainsKey(ResourceStrings.GetString(7484))) {
                    if (data[ResourceStrings.GetString(7484)] != null) {
                        view.Diagram.LinkSegments = ((IConvertible)data[ResourceStrings.GetString(7484)]).ToInt32(CultureInfo.InvariantCulture);
                    }
                }
                if (data.ContainsKey(ResourceStrings.GetString(4905)) && data[ResourceStrings.GetString(4905)] != null) {
                    // The diagram style goes through a JSON round trip, so DiagramStyleConverter,
                    // which was created with the current measure unit, builds it.
                    view.Diagram.Style = serializer.Deserialize<DiagramStyle>(serializer.Serialize(data[ResourceStrings.GetString(4905)]));
                }
                if (data.ContainsKey(ResourceStrings.GetString(7509))) {
                    if (data[ResourceStrings.GetString(7509)] != null) {
                        // The theme is rebuilt the same way, through ThemeConverter, which was
                        // also constructed with the measure unit.
                        view.Diagram.Theme = serializer.Deserialize<Theme>(serializer.Serialize(data[ResourceStrings.GetString(7509)]));
                    }
                }
                if (data.ContainsKey(ResourceStrings.GetString(7520))) {
                    if (data[ResourceStrings.GetString(7520)] != null) {
                        view.ShapeLibraryLocation = data[ResourceStrings.GetString(7520)].ToString();
                    }
                }
                if (data.ContainsKey(ResourceStrings.GetString(7561))) {
                    if (data[ResourceStrings.GetString(7561)] != null) {
                        // Each effect is first re-read as a plain dictionary only to check its
                        // type field. Only the two recognised type strings produce an AeroEffect
                        // or a GlassEffect; any other type is skipped without error. Matching
                        // effects are appended to NodeEffects, and existing entries are not
                        // cleared.
                        object[] effects = ((ArrayList)data[ResourceStrings.GetString(7561)]).ToArray();
                        for (int index = 0, count = effects.Length; index < count; index++) {
                            Dictionary<string, object> effectData = serializer.Deserialize<Dictionary<string, object>>(serializer.Serialize(effects[index]));
                            if (effectData[ResourceStrings.GetString(7576)].ToString() == ResourceStrings.GetString(7593)) {
                                IxvoTran.Diagramming.AeroEffect aeroEffect = serializer.Deserialize<IxvoTran.Diagramming.AeroEffect>(serializer.Serialize(effects[index]));
                                view.Diagram.NodeEffects.Add(aeroEffect);
                            } else if (effectData[ResourceStrings.GetString(7576)].ToString() == ResourceStrings.GetString(7660)) {
                                GlassEffect glassEffect = serializer.Deserialize<GlassEffect>(serializer.Serialize(effects[index]));
                                view.Diagram.NodeEffects.Add(glassEffect);
                            }
                        }
                    }
                }
                if (data.ContainsKey(ResourceStrings.GetString(7729))) {
                    if (data[ResourceStrings.GetString(7729)] != null) {
                        // Each base64 string is decoded into an image and appended in list order.
                        // That position is the index used for the background image, shape node
                        // images, table cell images and tree view icons.
                        object[] images = ((ArrayList)data[ResourceStrings.GetString(7729)]).ToArray();
                        for (int index = 0, count = images.Length; index < count; index++) {
                            view.Images.Add(IxvoTran.Diagramming.WebForms.ConverterUtils.Base64ToImage(images[index].ToString()));
                        }
                    }
                }
                if (data.ContainsKey(ResourceStrings.GetString(7742))) {
                    if (data[ResourceStrings.GetString(7742)] != null) {
                        object[] svgs = ((ArrayList)data[ResourceStrings.GetString(7742)]).ToArray();
                        for (int index = 0, count = svgs.Length; index < count; index++) {
                            XmlDocument svgDocument = new XmlDocument();
                            // With no resolver, the parser does not fetch external resources that
                            // the markup refers to.
                            svgDocument.XmlResolver = null;
                            svgDocument.LoadXml(IxvoTran.Diagramming.WebForms.ConverterUtils.Base64Decode(svgs[index].ToString()));
                            view.Svgs.Add(svgDocument.OuterXml);
                        }
                    }
                }
                if (data.ContainsKey(ResourceStrings.GetString(7751))) {
                    if (data[ResourceStrings.GetString(7751)] != null) {
                        // This must run after the images are decoded above. The value is treated
                        // as a position in view.Images; for example 0 selects the first image in
                        // the list.
                        view.Diagram.BackgroundImage = view.Images[(int)data[ResourceStrings.GetString(7751)]];
                    }
                }
                if (data.ContainsKey(ResourceStrings.GetString(7792))) {
                    if (data[ResourceStrings.GetString(7792)] != null) {
                        float shadowOffsetX = ((IConvertible)data[ResourceStrings.GetString(7792)]).ToSingle(CultureInfo.InvariantCulture);
                        // Shadow offsets arrive in pixels and are converted into the diagram's
                        // measure unit. With a unit of Pixel the value passes through unchanged;
                        // with a larger unit the same pixel offset becomes a smaller number.
                        view.Diagram.ShadowOffsetX = IxvoTran.Diagramming.InternalUtils.ConvertUnits(shadowOffsetX, IxvoTran.Diagramming.MeasureUnit.Pixel, view.Diagram.MeasureUnit);
                    }
                }
                if (data.ContainsKey(ResourceStrings.GetString(7819))) {
                    if (data[ResourceStrings.GetString(7819)] != null) {
                        float shadowOffsetY = ((IConvertible)data[ResourceStrings.GetString(7819)]).ToSingle(CultureInfo.InvariantCulture);
                        view.Diagram.ShadowOffsetY = IxvoTran.Diagramming.InternalUtils.ConvertUnits(shadowOffsetY, IxvoTran.Diagramming.MeasureUnit.Pixel, view.Diagram.MeasureUnit);
                    }
                }
                if (data.ContainsKey(ResourceStrings.GetString(7846))) {
                    if (data[ResourceStrings.GetString(7846)] != null) {
                        view.Diagram.ShadowsStyle = (IxvoTran.Diagramming.ShadowsStyle)((IConvertible)data[ResourceStrings.GetString(7846)]).ToInt32(CultureInfo.InvariantCulture);
                    }
                }
                if (data.ContainsKey(ResourceStrings.GetString(7871))) {
                    if (data[ResourceStrings.GetString(7871)] != null) {
                        // The auto-close distance is nullable. If the value cannot be converted,
                        // the exception is caught and the distance stays null. An infinite result
                        // is also turned into null. For example, a double of 1e39 is too large for
                        // a float, converts to infinity, and ends up as null. In every case the
                        // result is assigned, so a present, non-null key always overwrites the
                        // earlier setting.
                        float? autoCloseDistance;
                        autoCloseDistance = null;
                        try {
                            autoCloseDistance = new float?(((IConvertible)data[ResourceStrings.GetString(7871)]).ToSingle(CultureInfo.InvariantCulture));
                        } catch {
                        }
                        if (autoCloseDistance.HasValue) {
                            if (float.IsInfinity(autoCloseDistance.Value)) {
                                autoCloseDistance = null;
                            }
                        }
                        view.Diagram.AutoCloseDistance = autoCloseDistance;
                    }
                }
                if (data.ContainsKey(ResourceStrings.GetString(7906))) {
                    if (data[ResourceStrings.GetString(7906)] != null) {
                        view.Diagram.FreeFormAttractDistance = ((IConvertible)data[ResourceStrings.GetString(7906)]).ToSingle(CultureInfo.InvariantCulture);
                    }
                }
                if (data.ContainsKey(ResourceStrings.GetString(7953))) {
                    if (data[ResourceStrings.GetString(7953)] != null) {
                        object[] targets = ((ArrayList)data[ResourceStrings.GetString(7953)]).ToArray();
                        // The free-form targets array is replaced by one sized to the incoming
                        // list, and each slot is filled through Shape.FromId from that entry's
                        // string id.
                        view.Diagram.FreeFormTargets = new IxvoTran.Diagramming.Shape[targets.Length];
                        for (int index = 0, count = targets.Length; index < count; index++) {
                            view.Diagram.FreeFormTargets[index] = IxvoTran.Diagramming.Shape.FromId(targets[index].ToString());
                        }
                    }
                }
                if (data.ContainsKey(ResourceStrings.GetString(7984))) {
                    if (data[ResourceStrings.GetString(7984)] != null) {
                        view.MinVisibleFontSize = ((IConvertible)data[ResourceStrings.GetString(7984)]).ToSingle(CultureInfo.InvariantCulture);
                    }
                }
                if (data.ContainsKey(ResourceStrings.GetString(8021))) {
                    if (data[ResourceStrings.GetString(8021)] != null) {
                        // The default control template is stored as plain text with no validation
                        // at this point.
                        view.DefaultControlTemplate = data[ResourceStrings.GetString(8021)].ToString();
                    }
                }
                if (data.ContainsKey(ResourceStrings.GetString(8066))) {
                    if (data[ResourceStrings.GetString(8066)] != null) {
                        view.MultiTouchZoom = bool.Parse(data[ResourceStrings.GetString(8066)].ToString());
                    }
                }
                if (data.ContainsKey(ResourceStrings.GetString(8095))) {
                    if (data[ResourceStrings.GetString(8095)] != null) {
                        view.MultiTouchModify = bool.Parse(data[ResourceStrings.GetString(8095)].ToString());
                    }
                }
                if (data.ContainsKey(ResourceStrings.GetString(8128))) {
                    if (data[ResourceStrings.GetString(8128)] != null) {
                        view.EnableMultiTouch = bool.Parse(data[ResourceStrings.GetString(8128)].ToString());
                    }
                }
                if (data.ContainsKey(ResourceStrings.GetString(8161))) {
                    if (data[ResourceStrings.GetString(8161)] != null) {
                        view.MultiTouchDraw = bool.Parse(data[ResourceStrings.GetString(8161)].ToString());
                    }
                }
                if (data.ContainsKey(ResourceStrings.GetString(8190))) {
                    if (data[ResourceStrings.GetString(8190)] != null) {
                        view.HandleTouchHitDistance = ((IConvertible)data[ResourceStrings.GetString(8190)]).ToSingle(CultureInfo.InvariantCulture);
                    }
                }
                if (data.ContainsKey(ResourceStrings.GetString(8235))) {
                    if (data[ResourceStrings.GetString(8235)] != null) {
                        view.MouseWheelAction = (MouseWheelAction)((IConvertible)data[ResourceStrings.GetString(8235)]).ToInt32(CultureInfo.InvariantCulture);
                    }
                }
                // The items list is required: if its key is missing, the indexer throws. Every
                // element must already be a DiagramItem produced by the item converters. Every
                // item goes into TempItems in input order, which the active-item index uses later.
                // Only nodes are added to the diagram here; links wait until every node is
                // present, because they refer to nodes by position.
                ArrayList items = (ArrayList)data[ResourceStrings.GetString(5085)];
                foreach (DiagramItem item in items) {
                    view.TempItems.Add(item);
                    if (item is DiagramNode) {
                        view.Diagram.Nodes.Add(item as DiagramNode);
                    }
                }
                Dictionary<DiagramNode, System.Drawing.RectangleF> nodeBounds = new Dictionary<DiagramNode, System.Drawing.RectangleF>();
                foreach (DiagramNode node in view.Diagram.Nodes) {
                    nodeBounds.Add(node, node.Bounds);
                    // ItemProperties holds extra per-item values keyed by the item. A node without
                    // an entry keeps the state its converter gave it.
                    if (view.ItemProperties.ContainsKey(node)) {
                        Dictionary<object, object> properties = view.ItemProperties[node];
                        if (properties.ContainsKey(ResourceStrings.GetString(8268))) {
                            node.Selected = (bool)properties[ResourceStrings.GetString(8268)];
                        }
                        if (properties.ContainsKey(ResourceStrings.GetString(8285))) {
                            // The attach target is given as a position in view.Diagram.Nodes,
                            // which follows the order nodes appear in the items list, skipping
                            // links. For items [nodeA, link, nodeB], position 1 is nodeB.
                            node.AttachTo(view.Diagram.Nodes[(int)properties[ResourceStrings.GetString(8285)]], AttachToNode.TopLeft);
                        }
                        if (properties.ContainsKey(ResourceStrings.GetString(8298))) {
                            node.Visible = (bool)properties[ResourceStrings.GetString(8298)];
                        }
                        if (properties.ContainsKey(ResourceStrings.GetString(8313))) {
                            // The container is looked up by node position and cast to
                            // ContainerNode. Its Folded value is saved before the child is added
                            // and written back afterwards, so adding a child does not change the
                            // stored fold state.
                            ContainerNode container = (ContainerNode)view.Diagram.Nodes[(int)properties[ResourceStrings.GetString(8313)]];
                            bool folded = container.Folded;
                            container.Add(node);
                            container.Folded = folded;
                        }
                        if (node is ShapeNode) {
                            if (properties.ContainsKey(ResourceStrings.GetString(8332))) {
                                // A shape image is assigned only when its index is below
                                // Images.Count. An out-of-range index leaves the node without the
                                // image.
                                if (view.Images != null) {
                                    if (view.Images.Count > (int)properties[ResourceStrings.GetString(8332)]) {
                                        ((ShapeNode)node).Image = view.Images[(int)properties[ResourceStrings.GetString(8332)]];
                                    }
                                }
                            }
                        }
                        if (node is TableNode) {
                            // For table nodes, the properties dictionary also holds TableNode.Cell
                            // objects as keys, each mapped to an image index. Every such entry
                            // gives that cell the image at that position in view.Images.
                            foreach (KeyValuePair<object, object> entry in properties) {
                                if (entry.Key is TableNode.Cell) {
                                    ((TableNode.Cell)entry.Key).Image = view.Images[(int)properties[entry.Key]];
                                }
                            }
                        }
                        if (node is TreeViewNode) {
                            // Tree view nodes use the same scheme: TreeViewItem keys are mapped to
                            // image indices, and each item gets its icon from view.Images.
                            foreach (KeyValuePair<object, object> entry in properties) {
                                if (entry.Key is TreeViewItem) {
                                    ((TreeViewItem)entry.Key).Icon = view.Images[(int)properties[entry.Key]];
                                }
                            }
                        }
                        if (node is SvgNode) {
                            // The SVG index is checked against Svgs.Count. A valid index gives the
                            // node a new SvgContent, parsed from the normalised markup stored
                            // earlier, again with external resolution turned off.
                            if (properties.ContainsKey(ResourceStrings.GetString(8353)) && view.Svgs != null) {
                                if (view.Svgs.Count > (int)properties[ResourceStrings.GetString(8353)]) {
                                    ((SvgNode)node).Content = new SvgContent();
                                    XmlDocument svgDocument = new XmlDocument();
                                    svgDocument.XmlResolver = null;
                                    svgDocument.LoadXml(view.Svgs[(int)properties[ResourceStrings.GetString(8353)]].ToString());
                                    ((SvgNode)node).Content.Parse(svgDocument);
                                }
                            }
                        }
                    }
                }
                foreach (KeyValuePair<DiagramNode, System.Drawing.RectangleF> entry in nodeBounds) {
                    // The recorded rectangles are restored with both SetBounds flags set to false.
                    // Nodes therefore end at the positions and sizes that were parsed, even if
                    // attaching or container membership moved them.
                    entry.Key.SetBounds(entry.Value, false, false);
                }
                foreach (DiagramItem item in items) {
                    if (item is DiagramLink) {
                        DiagramLink link = item as DiagramLink;
                        if (view.ItemProperties.ContainsKey(link)) {
                            Dictionary<object, object> properties = view.ItemProperties[link];
                            PointCollection controlPoints = link.ControlPoints.Clone();
                            if (properties.ContainsKey(ResourceStrings.GetString(8370))) {
                                // Origin and destination are given as node positions. They are
                                // used only when in the range 0 to Nodes.Count - 1. A value of -1
                                // or one past the end leaves the end unchanged, and if it is still
                                // null a placeholder is set just below.
                                if ((int)properties[ResourceStrings.GetString(8370)] > -1) {
                                    if ((int)properties[ResourceStrings.GetString(8370)] < view.Diagram.Nodes.Count) {
                                        link.Origin = view.Diagram.Nodes[(int)properties[ResourceStrings.GetString(8370)]];
                                    }
                                }
                            }
                            if (properties.ContainsKey(ResourceStrings.GetString(8383))) {
                                if ((int)properties[ResourceStrings.GetString(8383)] > -1) {
                                    if ((int)properties[ResourceStrings.GetString(8383)] < view.Diagram.Nodes.Count) {
                                        link.Destination = view.Diagram.Nodes[(int)properties[ResourceStrings.GetString(8383)]];
                                    }
                                }
                            }
                            if (properties.ContainsKey(ResourceStrings.GetString(8406))) {
                                // OriginIndex and DestinationIndex are copied as given, without
                                // range checks.
                                link.OriginIndex = (int)properties[ResourceStrings.GetString(8406)];
                            }
                            if (properties.ContainsKey(ResourceStrings.GetString(8429))) {
                                link.DestinationIndex = (int)properties[ResourceStrings.GetString(8429)];
                            }
                            // A link end with no node gets a DummyNode for this diagram, so both
                            // ends always have a node object before connections and points are
                            // applied.
                            if (link.Origin == null) {
                                link.Origin = new DummyNode(view.Diagram);
                            }
                            if (link.Destination == null) {
                                link.Destination = new DummyNode(view.Diagram);
                            }
                            if (properties.ContainsKey(ResourceStrings.GetString(8462))) {
                                link.OriginConnection.RelativePosition = (PointF)properties[ResourceStrings.GetString(8462)];
                            }
                            if (properties.ContainsKey(ResourceStrings.GetString(8491))) {
                                link.DestinationConnection.RelativePosition = (PointF)properties[ResourceStrings.GetString(8491)];
                            }
                            if (properties.ContainsKey(ResourceStrings.GetString(8530))) {
                                link.OriginAnchor = (int)properties[ResourceStrings.GetString(8530)];
                            }
                            if (properties.ContainsKey(ResourceStrings.GetString(8555))) {
                                link.DestinationAnchor = (int)properties[ResourceStrings.GetString(8555)];
                            }
                            if (properties.ContainsKey(ResourceStrings.GetString(8590))) {
                                // The stored value is unboxed straight to LinkShape, so it must be
                                // a boxed LinkShape and not a plain int.
                                link.Shape = (LinkShape)properties[ResourceStrings.GetString(8590)];
                            }
                            // The original control points replace whatever the end assignments
                            // produced, and UpdateFromPoints(false) then brings the link in line
                            // with those points.
                            link.ControlPoints.Clear();
                            link.ControlPoints.AddRange(controlPoints);
                            link.UpdateFromPoints(false);
                            if (properties.ContainsKey(ResourceStrings.GetString(8462))) {
                                link.OriginConnection.RelativePosition = (PointF)properties[ResourceStrings.GetString(8462)];
                            }
                            if (properties.ContainsKey(ResourceStrings.GetString(8491))) {
                                link.DestinationConnection.RelativePosition = (PointF)properties[ResourceStrings.GetString(8491)];
                            }
                            if (properties.ContainsKey(ResourceStrings.GetString(8268))) {
                                link.Selected = (bool)properties[ResourceStrings.GetString(8268)];
                            }
                            if (properties.ContainsKey(ResourceStrings.GetString(8298))) {
                                link.Visible = (bool)properties[ResourceStrings.GetString(8298)];
                            }
                        }
                        // Every link is added to the diagram, including links without an
                        // ItemProperties entry, which keep their ends and points as converted.
                        view.Diagram.Links.Add(link);
                    }
                }
                // OnLoad is called on every item only after all nodes and links are in the diagram
                // and wired, so each item sees the finished structure.
                foreach (DiagramItem item in view.Diagram.Items) {
                    item.OnLoad();
                }
                if (data.ContainsKey(ResourceStrings.GetString(8601))) {
                    if (data[ResourceStrings.GetString(8601)] != null) {
                        // The active item index refers to TempItems, which keeps input order and
                        // includes links. For [nodeA, link, nodeB], index 1 makes the link active.
                        // A negative or out-of-range index leaves the active item unchanged.
                        int activeIndex = ((IConvertible)data[ResourceStrings.GetString(8601)]).ToInt32(CultureInfo.InvariantCulture);
                        if (activeIndex >= 0 && view.TempItems.Count > activeIndex) {
                            DiagramItem activeItem = view.TempItems[activeIndex];
                            view.Diagram.ActiveItem = activeItem;
                        }
                    }
                }
                // The diagram bounds key is required. It is read through a JSON round trip into a
                // RectangleF after all items are placed, and link routing then resumes with false
                // as its argument.
                view.Diagram.Bounds = serializer.Deserialize<System.Drawing.RectangleF>(serializer.Serialize(data[ResourceStrings.GetString(8622)]));
                view.Diagram.ResumeLinkRouter(false);
            }
        }
    }
}
