/*
 * Turns a DiagramView server control into the name/value dictionary that JavaScriptSerializer
 * writes out as JSON for the client-side diagram. It only converts one way: Serialize does all the
 * work and Deserialize builds nothing. Serialize branches on the view's ClientSideMode. In Canvas
 * mode it first registers helper converters on the same serializer, then adds a long series of
 * settings, event script names, lookups from the page's ItemTypeResolver, and Base64 image and SVG
 * payloads. In Control mode it adds only the items, the bounds and a few brushes and pens. Every
 * key comes from ResourceStrings.GetString, so each key must resolve to a distinct string because
 * Dictionary.Add throws on a duplicate.
 */
using System;
using System.Linq;
using System.Text;
using System.Web.Script.Serialization;
using System.Collections.Generic;
using System.Collections;
using IxvoTran.Diagramming;
using IxvoTran.Drawing;
using System.Drawing.Design;
using System.Web.UI;
using App.DiagramWeb;

namespace IxvoTran.Diagramming.WebForms
{
    /// <summary>
    /// Represents a JavaScript converter of the DiagramView
    /// </summary>
    public class DiagramViewConverter : JavaScriptConverter
    {
        /// <summary>
        /// Gets the types of custom objects that are supported by the converter.
        /// </summary>
        public override IEnumerable<Type> SupportedTypes
        {
            get
            {
                // A new list is built on each read, and it holds only the DiagramView type, so
                // this is the only type the serializer hands to Serialize.
                IEnumerable<Type> supp = new List<Type>(new Type[] { typeof(DiagramView) });
                return supp;
            }
        }

        /// <summary>
        /// Deserializes the object. (Not Implemented)
        /// </summary>
        /// <param name="dictionary"></param>
        /// <param name="type"></param>
        /// <param name="serializer"></param>
        /// <returns></returns>
        public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
        {
            return null;
        }

        /// <summary>
        /// Takes a DiagramView instance and serializes it in a dictionary.
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="serializer"></param>
        /// <returns></returns>
        public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
        {
            // The result starts empty and gets entries only in the Canvas or Control branch, so a
            // view in any other ClientSideMode serializes to an empty object.
            var res = new Dictionary<string, object>();
            // A direct cast, so an object that is not a DiagramView throws InvalidCastException
            // here rather than producing a null.
            var view = (DiagramView)obj;
            
            if (view.ClientSideMode == ClientSideMode.Canvas)
            {
                // The converters are registered before any value is added, because the serializer
                // walks the returned dictionary afterwards and needs them for nested values such
                // as the lane grid, styles, themes and node effects. The style and theme
                // converters get the diagram's measure unit so they can convert lengths.
                serializer.RegisterConverters(new JavaScriptConverter[] { 
                    new LaneGridConverter(view),
                    new DiagramStyleConverter(view.Diagram.MeasureUnit),
                    new DiagramItemStyleConverter(view.Diagram.MeasureUnit), 
                    new ThemeConverter(view.Diagram.MeasureUnit), 
                    new NodeEffectConverter()
                });

                // Adds a fixed integer 2 under this key, whatever the state of the view.
                res.Add(ResourceStrings.GetString(5253), 2);

                // UniqueID is the ASP.NET control's page-wide identifier, which lets the client
                // tie this data back to the server control.
                res.Add(ResourceStrings.GetString(5115), view.UniqueID);
                res.Add(ResourceStrings.GetString(8622), view.Diagram.Bounds);
                res.Add(ResourceStrings.GetString(5268), view.Enabled);    

                //diagram settings
                res.Add(ResourceStrings.GetString(5230), view.Diagram.MeasureUnit.Id);

                res.Add(ResourceStrings.GetString(5323), view.AllowInplaceEdit);

                // The whole items collection is added as one value, so how each node and link
                // looks in the output depends on whatever converters the serializer has for those
                // types.
                res.Add(ResourceStrings.GetString(5085), view.Diagram.Items);
                // Only the Id of the default shape is sent, which keeps the shape definition out
                // of the payload.
                res.Add(ResourceStrings.GetString(7297), view.Diagram.DefaultShape.Id);
                res.Add(ResourceStrings.GetString(7322), view.Diagram.LinkShape);
                res.Add(ResourceStrings.GetString(5377), view.DelKeyAction);

                // BackBrush is added as an object, so its JSON form depends on the converters
                // registered for brush types.
                res.Add(ResourceStrings.GetString(7341), view.Diagram.BackBrush);

                //base and head arrows
                if (view.Diagram.LinkBaseShape != ArrowHeads.None)
                {
                    // The base arrow key is left out entirely when the shape is ArrowHeads.None,
                    // rather than being sent with an empty value.
                    res.Add(ResourceStrings.GetString(7360), view.Diagram.LinkBaseShape.Id);
                }
                if (view.Diagram.LinkHeadShape != ArrowHeads.None)
                {
                    // The head arrow follows the same rule as the base arrow: its key is absent
                    // when the shape is None.
                    res.Add(ResourceStrings.GetString(7387), view.Diagram.LinkHeadShape.Id);
                }
                // The arrow sizes are sent in both cases, even when the matching shape key was
                // left out above.
                res.Add(ResourceStrings.GetString(7414), view.Diagram.LinkBaseShapeSize);
                res.Add(ResourceStrings.GetString(7449), view.Diagram.LinkHeadShapeSize);

                // LinkHitDistance is copied as is, in the diagram's own measure unit.
                res.Add(ResourceStrings.GetString(5641), view.Diagram.LinkHitDistance);             

                // The link geometry settings (segment count, dynamic routing, rounding and radius)
                // are copied directly from the diagram.
                res.Add(ResourceStrings.GetString(7484), view.Diagram.LinkSegments);
                res.Add(ResourceStrings.GetString(5672), view.Diagram.DynamicLinks);
                res.Add(ResourceStrings.GetString(5697), view.Diagram.RoundedLinks);
                res.Add(ResourceStrings.GetString(5722), view.Diagram.RoundedLinksRadius);

                // The link crossing mode and its radius go together, so the radius is only
                // meaningful for the crossing mode sent with it.
                res.Add(ResourceStrings.GetString(5759), view.Diagram.LinkCrossings);
                res.Add(ResourceStrings.GetString(5786), view.Diagram.CrossingRadius);

                // The handle visibility, size and style settings that follow are copied directly
                // from the diagram.
                res.Add(ResourceStrings.GetString(5844), view.Diagram.ShowDisabledHandles);
                res.Add(ResourceStrings.GetString(5883), view.Diagram.AdjustmentHandlesSize);

                res.Add(ResourceStrings.GetString(5815), view.Diagram.AllowSelfLoops);

                // The handle style values for selected, active and disabled items are added as
                // enum or object values without conversion.
                res.Add(ResourceStrings.GetString(5926), view.Diagram.SelectedItemHandlesStyle);

                res.Add(ResourceStrings.GetString(5975), view.Diagram.ActiveItemHandlesStyle);

                res.Add(ResourceStrings.GetString(6020), view.Diagram.DisabledHandlesStyle);

                //Events
                res.Add(ResourceStrings.GetString(11307), view.NodeSelectedScript);
                // Each event value from here on is taken directly from the matching ...Script
                // property of the view, with one key per event.
                res.Add(ResourceStrings.GetString(11344), view.LinkSelectedScript);
                res.Add(ResourceStrings.GetString(11381), view.NodeDeselectedScript);
                res.Add(ResourceStrings.GetString(11422), view.LinkDeselectedScript);
                res.Add(ResourceStrings.GetString(11463), view.NodeCreatedScript);
                res.Add(ResourceStrings.GetString(11498), view.NodeCreatingScript);
                res.Add(ResourceStrings.GetString(11535), view.LinkCreatedScript);
                res.Add(ResourceStrings.GetString(11570), view.LinkCreatingScript);
                res.Add(ResourceStrings.GetString(11607), view.NodeModifiedScript);
                res.Add(ResourceStrings.GetString(11644), view.NodeModifyingScript);
                res.Add(ResourceStrings.GetString(11683), view.LinkModifiedScript);
                res.Add(ResourceStrings.GetString(11720), view.LinkModifyingScript);
                res.Add(ResourceStrings.GetString(11759), view.NodeDeletedScript);
                res.Add(ResourceStrings.GetString(11794), view.NodeDeletingScript);
                res.Add(ResourceStrings.GetString(11831), view.LinkDeletedScript);
                res.Add(ResourceStrings.GetString(11866), view.LinkDeletingScript);
                res.Add(ResourceStrings.GetString(11903), view.NodeClickedScript);
                res.Add(ResourceStrings.GetString(11938), view.LinkClickedScript);
                res.Add(ResourceStrings.GetString(11973), view.NodeDoubleClickedScript);
                res.Add(ResourceStrings.GetString(12020), view.LinkDoubleClickedScript);
                res.Add(ResourceStrings.GetString(12067), view.NodeTextEditedScript);
                res.Add(ResourceStrings.GetString(12108), view.LinkTextEditedScript);
                res.Add(ResourceStrings.GetString(12149), view.CellTextEditedScript);
                // Unlike the entries around them, these two keys get constant values that do not
                // depend on the view.
                res.Add(ResourceStrings.GetString(12190), "");
                res.Add(ResourceStrings.GetString(12217), "");
                // SelectionModifyingScript and the handlers after it follow the same pattern of
                // one key per view property.
                res.Add(ResourceStrings.GetString(12252), view.SelectionModifyingScript);
                res.Add(ResourceStrings.GetString(12301), view.InitializeNodeScript);
                res.Add(ResourceStrings.GetString(12342), view.InitializeLinkScript);
                res.Add(ResourceStrings.GetString(12383), view.TreeExpandedScript);
                res.Add(ResourceStrings.GetString(12420), view.TreeCollapsedScript);
                res.Add(ResourceStrings.GetString(12459), view.ControlLoadedScript);
                res.Add(ResourceStrings.GetString(12498), view.ContainerFoldedScript);
                res.Add(ResourceStrings.GetString(12541), view.ContainerUnfoldedScript);
                res.Add(ResourceStrings.GetString(12588), view.ContainerChildAddedScript);
                res.Add(ResourceStrings.GetString(12639), view.ContainerChildRemovedScript);
                res.Add(ResourceStrings.GetString(12694), view.ContainerChildAddingScript);
                res.Add(ResourceStrings.GetString(12747), view.ContainerChildRemovingScript);
                res.Add(ResourceStrings.GetString(12804), view.DrawAdjustmentHandlesScript);
                res.Add(ResourceStrings.GetString(12859), view.HitTestAdjustmentHandlesScript);
                // ClickedScript is the handler for the control as a whole, as opposed to the node
                // and link click handlers above.
                res.Add(ResourceStrings.GetString(12920), view.ClickedScript);
                res.Add(ResourceStrings.GetString(12947), view.EnterInplaceEditScript);
                res.Add(ResourceStrings.GetString(12992), view.LeaveInplaceEditScript);
                res.Add(ResourceStrings.GetString(13037), view.CreateEditControlScript);
                res.Add(ResourceStrings.GetString(13084), view.TableColumnResizingScript);
                res.Add(ResourceStrings.GetString(13135), view.TableRowResizingScript);
                res.Add(ResourceStrings.GetString(13180), view.TableColumnResizedScript);
                res.Add(ResourceStrings.GetString(13229), view.TableRowResizedScript);
                res.Add(ResourceStrings.GetString(13272), view.HeaderStartResizingScript);
                res.Add(ResourceStrings.GetString(13323), view.HeaderResizedScript);
                res.Add(ResourceStrings.GetString(13362), view.NodePastedScript);
                res.Add(ResourceStrings.GetString(13395), view.LinkPastedScript);
                res.Add(ResourceStrings.GetString(13428), view.ItemAddedScript);
                res.Add(ResourceStrings.GetString(13459), view.ItemRemovedScript);
                res.Add(ResourceStrings.GetString(13494), view.NodeMouseEnterScript);
                res.Add(ResourceStrings.GetString(13529), view.LinkMouseEnterScript);
                res.Add(ResourceStrings.GetString(13564), view.LaneGridCellTextEditedScript);
                // The serialize and deserialize tag handlers are sent to the client alongside the
                // Tag value that is added further down.
                res.Add(ResourceStrings.GetString(13621), view.SerializeTagScript);
                res.Add(ResourceStrings.GetString(13658), view.DeserializeTagScript);
                res.Add(ResourceStrings.GetString(13699), view.AnimatedLayoutCompletedScript);
                res.Add(ResourceStrings.GetString(13758), view.HyperlinkClickedScript);
                res.Add(ResourceStrings.GetString(13803), view.NodeDomCreatedScript);
                res.Add(ResourceStrings.GetString(13844), view.NodeTextEditingScript);
                res.Add(ResourceStrings.GetString(13887), view.LinkTextEditingScript);
                res.Add(ResourceStrings.GetString(13930), view.CellTextEditingScript);
                res.Add(ResourceStrings.GetString(13973), view.TreeItemTextEditingScript);
                res.Add(ResourceStrings.GetString(14024), view.TreeItemTextEditedScript);
                res.Add(ResourceStrings.GetString(14073), view.NodeSelectingScript);
                res.Add(ResourceStrings.GetString(14112), view.LinkSelectingScript);
                res.Add(ResourceStrings.GetString(14151), view.SelectionChangedScript);
                res.Add(ResourceStrings.GetString(14196), view.DataLoadedScript);
                // MouseWheelScript is the last event handler. The entries after it return to view
                // and diagram settings.
                res.Add(ResourceStrings.GetString(14229), view.MouseWheelScript);

                // The scroll position comes from the view, not the diagram, so it reflects the
                // control's current viewport.
                res.Add(ResourceStrings.GetString(5283), view.ScrollX);
                res.Add(ResourceStrings.GetString(5304), view.ScrollY);
                res.Add(ResourceStrings.GetString(5527), view.Diagram.RouteLinks);
                // The extra key, whose value is another resource string, is added only when the
                // router is a GridRouter or derives from it. Any other router leaves the key out.
                if (view.Diagram.LinkRouter is GridRouter)
                {
                    res.Add(ResourceStrings.GetString(14262), ResourceStrings.GetString(14283));
                }
                res.Add(ResourceStrings.GetString(5548), view.Diagram.ShowAnchors);
                res.Add(ResourceStrings.GetString(6493), view.Diagram.AllowUnconnectedLinks);
                res.Add(ResourceStrings.GetString(6536), view.Diagram.LinkTextStyle);

                res.Add(ResourceStrings.GetString(6415), view.Diagram.BackgroundImageUrl);
                res.Add(ResourceStrings.GetString(6452), view.Diagram.BackgroundImageAlign);

                res.Add(ResourceStrings.GetString(6068), view.Diagram.ShowGrid);
                res.Add(ResourceStrings.GetString(6108), view.Diagram.GridStyle);
                // Colors are turned into strings through ConverterUtils.ColorToString instead of
                // being added as raw Color values. The magnifier colors below get the same
                // treatment.
                res.Add(ResourceStrings.GetString(6127), ConverterUtils.ColorToString(view.Diagram.GridColor));
                res.Add(ResourceStrings.GetString(6146), view.Diagram.GridSizeX);
                res.Add(ResourceStrings.GetString(6165), view.Diagram.GridSizeY);
                // A NaN offset becomes 0. Because the other branch is cast to float, the
                // conditional's type is float, so a NaN gives 0f and an offset of 2.5 gives 2.5f.
                res.Add(ResourceStrings.GetString(6184), (Double.IsNaN(view.Diagram.GridOffsetX)) ? 0 : (float)view.Diagram.GridOffsetX);
                // The Y offset uses the same NaN-to-zero rule as the X offset.
                res.Add(ResourceStrings.GetString(6207), (Double.IsNaN(view.Diagram.GridOffsetY)) ? 0 : (float)view.Diagram.GridOffsetY);

                // The alignment and auto-arrange settings are copied directly from the diagram.
                res.Add(ResourceStrings.GetString(6085), view.Diagram.AlignToGrid);
                res.Add(ResourceStrings.GetString(6230), view.Diagram.AutoArrangeAvoidSegments);
                res.Add(ResourceStrings.GetString(6279), view.Diagram.AutoArrangeAvoidContainers);

                // The zoom factor and scrolling options come from the view, not the diagram.
                res.Add(ResourceStrings.GetString(5356), view.ZoomFactor);
                res.Add(ResourceStrings.GetString(5419), view.CanvasVirtualScroll);
                res.Add(ResourceStrings.GetString(5502), view.TooltipDelay);
                res.Add(ResourceStrings.GetString(5446), view.ModificationStart);
                res.Add(ResourceStrings.GetString(5481), view.AutoScroll);

                res.Add(ResourceStrings.GetString(6332), view.Diagram.AutoResize);
                // Only the UndoEnabled flag of the undo manager is sent, not its history.
                res.Add(ResourceStrings.GetString(6353), view.Diagram.UndoManager.UndoEnabled);

                res.Add(ResourceStrings.GetString(6376), view.Diagram.AllowMultipleResize);
                // The magnifier settings come from the view. Its frame colors are turned into
                // strings like the grid color.
                res.Add(ResourceStrings.GetString(6563), view.MagnifierEnabled);
                res.Add(ResourceStrings.GetString(6596), view.MagnifierFactor);
                res.Add(ResourceStrings.GetString(6627), ConverterUtils.ColorToString(view.MagnifierFrameColor));
                res.Add(ResourceStrings.GetString(6666), view.MagnifierFrameThickness);

                // The key is always present. Its value is null when the view reports itself as
                // licensed, and otherwise it holds the ASCII bytes of the literal text.
                res.Add(ResourceStrings.GetString(14304), !view.IsLicensed ? Encoding.ASCII.GetBytes(" for ASP.NET, trial version") : null);

                // The magnifier height and width are passed through view.ClientToDoc, which
                // converts from client to document coordinates, so the client receives them in
                // document units.
                res.Add(ResourceStrings.GetString(6713), view.ClientToDoc(view.MagnifierHeight));
                res.Add(ResourceStrings.GetString(6744), ConverterUtils.ColorToString(view.MagnifierSecondaryFrameColor));
                res.Add(ResourceStrings.GetString(6801), view.MagnifierShading);
                // The magnifier shape is sent by Id, as the default shape is.
                res.Add(ResourceStrings.GetString(6834), view.MagnifierShape.Id);
                res.Add(ResourceStrings.GetString(6863), view.ClientToDoc(view.MagnifierWidth));
                res.Add(ResourceStrings.GetString(6892), view.Diagram.EnableLanes);
                // LaneGrid is serialized through the LaneGridConverter registered above, which was
                // built with this view.
                res.Add(ResourceStrings.GetString(6917), view.Diagram.LaneGrid);

                res.Add(ResourceStrings.GetString(5402), view.Behavior);

                res.Add(ResourceStrings.GetString(5571), view.Diagram.ExpandOnIncoming);
                res.Add(ResourceStrings.GetString(5604), view.Diagram.ExpandButtonAction);

                // Tag is added as is, so its JSON form depends on its runtime type and any
                // converters registered for it.
                res.Add(ResourceStrings.GetString(6061), view.Diagram.Tag);

                // Get the custom node types
                ItemTypeResolver resolver = ItemTypeResolver.GetResolver(view.Page);

                // node
                if (view.CustomNodeType != null)
                {
                    // The custom node type is sent only when the resolver has registered that
                    // type. An unregistered type is left out without any error.
                    if (resolver.ItemTypes.ContainsKey(view.CustomNodeType))
                    {
                        // The resolver's value is sent as a string via ToString, not as the
                        // registered object.
                        res.Add(ResourceStrings.GetString(14351), resolver.ItemTypes[view.CustomNodeType].ToString());
                    }
                }
                // link
                if (view.CustomLinkType != null)
                {
                    // The custom link type follows the same rule: it is sent only if the resolver
                    // knows it.
                    if (resolver.ItemTypes.ContainsKey(view.CustomLinkType))
                    {
                        res.Add(ResourceStrings.GetString(14380), resolver.ItemTypes[view.CustomLinkType].ToString());
                    }
                }

                // automatic custom classes
                if (!resolver.StylisticClassesSent)
                {
                    // Auto classes are sent only while StylisticClassesSent is false, and the flag
                    // is set right after. So for a given resolver, only the first view serialized
                    // carries them and later views leave the key out.
                    res.Add(ResourceStrings.GetString(14409), resolver.AutoClasses);
                    // The flag is set after the Add, so an exception thrown by Add would leave it
                    // unset.
                    resolver.StylisticClassesSent = true;
                }

                // Style and Theme are serialized through the DiagramStyleConverter and
                // ThemeConverter registered above.
                res.Add(ResourceStrings.GetString(4905), view.Diagram.Style);
                res.Add(ResourceStrings.GetString(7509), view.Diagram.Theme);

                // The node effects are copied into an ArrayList so the serializer sees a plain
                // list, and each element goes through the registered NodeEffectConverter.
                ArrayList nodeEffects = new ArrayList();
                foreach (NodeEffect ne in view.Diagram.NodeEffects)
                {
                    nodeEffects.Add(ne);
                }
                res.Add(ResourceStrings.GetString(7561), nodeEffects);

                // The two lists gather Base64 image payloads and Base64 SVG markup in the order
                // they are first met. The view's Images and Svgs collections are what prevent
                // duplicates.
                ArrayList bitmaps = new ArrayList();
                ArrayList svgs = new ArrayList();

                //DiagramMarkup properties

                if (view.Diagram.BackgroundImage != null)
                {
                    // The background image is added to view.Images without a Contains check, so a
                    // node that uses the same image later finds it there and does not add it to
                    // bitmaps a second time.
                    view.Images.Add(view.Diagram.BackgroundImage);
                    var bgImgIdx = bitmaps.Add(ConverterUtils.ImageToBase64(view.Diagram.BackgroundImage));
                    // The literal 0 matches the index the background image just received, because
                    // bitmaps was empty before the Add above.
                    res.Add(ResourceStrings.GetString(7751), 0);
                }
                // The shadow offsets are converted from the diagram's measure unit to pixels. For
                // example, one millimeter becomes about 3.78 pixels at 96 DPI.
                res.Add(ResourceStrings.GetString(7792), InternalUtils.ConvertUnits(view.Diagram.ShadowOffsetX, view.Diagram.MeasureUnit, MeasureUnit.Pixel));
                res.Add(ResourceStrings.GetString(7819), InternalUtils.ConvertUnits(view.Diagram.ShadowOffsetY, view.Diagram.MeasureUnit, MeasureUnit.Pixel));
                // ShadowsStyle is copied without conversion.
                res.Add(ResourceStrings.GetString(7846), view.Diagram.ShadowsStyle);

                if (!string.IsNullOrEmpty(view.ShapeLibraryLocation))
                {
                    // The location is passed through Control.ResolveUrl, which rewrites an
                    // application-relative path such as "~/lib" into one the browser can use. An
                    // empty or null location leaves the key out.
                    res.Add(ResourceStrings.GetString(7520), view.ResolveUrl(view.ShapeLibraryLocation));
                }

                // Each node adds at most its own images or SVG. Dedupe is checked against the
                // view's collections, so an image already in view.Images is never encoded again.
                foreach (var item in view.Diagram.Nodes)
                {
                    // The ShapeNode check comes first, so a ShapeNode without an image falls
                    // through to the TableNode and SvgNode checks.
                    if (item is ShapeNode && ((ShapeNode)item).Image != null)
                    {
                        var image = ((ShapeNode)item).Image;
                        if (!view.Images.Contains(image))
                        {
                            view.Images.Add(image);
                            var idx = bitmaps.Add(ConverterUtils.ImageToBase64(image));
                        }
                    }
                    else if (item is TableNode)
                    {
                        // Every cell of a table is visited row by row, and each cell image not yet
                        // seen is added once.
                        for (int i = 0; i < ((TableNode)item).Rows.Count; i++)
                        {
                            for (int j = 0; j < ((TableNode)item).Columns.Count; j++)
                            {
                                // The indexer takes the column index first and the row index
                                // second, which is why j comes before i.
                                var image = ((TableNode)item)[j, i].Image;
                                if (image != null)
                                {
                                    if (!view.Images.Contains(image))
                                    {
                                        view.Images.Add(image);
                                        var idx = bitmaps.Add(ConverterUtils.ImageToBase64(image));
                                    }
                                }
                            }
                        }
                    }
                    else if (item is SvgNode)
                    {
                        // An SvgNode is embedded only when it has no SvgUrl. A node with a URL is
                        // expected to load its SVG from there, so its content is skipped.
                        if (String.IsNullOrEmpty(((SvgNode)item).SvgUrl))
                        {
                            // Content and its SvgElement are each null-checked, so an SvgNode with
                            // no loaded document adds nothing.
                            if (((SvgNode)item).Content != null)
                            {
                                if (((SvgNode)item).Content.SvgElement != null)
                                {
                                    // Dedupe is done by the exact OuterXml string, so two
                                    // documents that differ only in whitespace are both sent.
                                    var content = ((SvgNode)item).Content.SvgElement.OuterXml;
                                    if (!view.Svgs.Contains(content))
                                    {
                                        view.Svgs.Add(content);
                                        // The SVG markup is stored Base64-encoded, in the same way
                                        // the bitmaps are.
                                        var idx = svgs.Add(ConverterUtils.Base64Encode(content));
                                    }
                                }
                            }
                        }
                    }
                }
                // Both arrays are always added, even when they are empty.
                res.Add(ResourceStrings.GetString(7729), bitmaps.ToArray());
                res.Add(ResourceStrings.GetString(7742), svgs.ToArray());

                // AutoCloseDistance is added only when it is not null. Otherwise the key is
                // absent.
                if (view.Diagram.AutoCloseDistance != null)
                {
                    res.Add(ResourceStrings.GetString(7871), view.Diagram.AutoCloseDistance);
                }

                // FreeFormAttractDistance is copied without unit conversion.
                res.Add(ResourceStrings.GetString(7906), view.Diagram.FreeFormAttractDistance);

                ArrayList targets = new ArrayList();
                foreach (var shape in view.Diagram.FreeFormTargets)
                {
                    // Only the Id of each free-form target shape is collected.
                    var idx = targets.Add(shape.Id);
                }
                // The list of target Ids is always added, and it is empty when the diagram has no
                // targets.
                res.Add(ResourceStrings.GetString(7953), targets);

                if (view.Diagram.ActiveItem != null)
                {
                    // The active item is mapped through view.ClientSideItem instead of being
                    // serialized directly. The key is omitted when there is no active item.
                    res.Add(ResourceStrings.GetString(8601), view.ClientSideItem(view.Diagram.ActiveItem));
                }

                // The remaining entries are view-level display and input settings, copied as they
                // are.
                res.Add(ResourceStrings.GetString(7984), view.MinVisibleFontSize);

                res.Add(ResourceStrings.GetString(8021), view.DefaultControlTemplate);

                // The multi-touch settings and the touch hit distance for handles come from the
                // view.
                res.Add(ResourceStrings.GetString(8066), view.MultiTouchZoom);
                res.Add(ResourceStrings.GetString(8095), view.MultiTouchModify);
                res.Add(ResourceStrings.GetString(8128), view.EnableMultiTouch);
                res.Add(ResourceStrings.GetString(8161), view.MultiTouchDraw);
                res.Add(ResourceStrings.GetString(8190), view.HandleTouchHitDistance);
                // MouseWheelAction is the last Canvas-mode entry.
                res.Add(ResourceStrings.GetString(8235), view.MouseWheelAction);
            }
            else if (view.ClientSideMode == ClientSideMode.Control)
            {
                // Items
                res.Add(ResourceStrings.GetString(5085), view.Diagram.Items);

                //DiagramView properties

                // bounds
                res.Add(ResourceStrings.GetString(14432), view.Diagram.Bounds);

                // page
                res.Add(ResourceStrings.GetString(14445), view.Diagram.ShapeBrush);
                // The shape and table brushes come from the diagram, while the two brushes after
                // them are new white brushes created on each call.
                res.Add(ResourceStrings.GetString(14466), view.Diagram.TableBrush);
                res.Add(ResourceStrings.GetString(14487), new SolidBrush(System.Drawing.Color.White));
                res.Add(ResourceStrings.GetString(14516), new SolidBrush(System.Drawing.Color.White));

                // The pens follow the same pattern: shape and table pens come from the diagram,
                // and two new black brushes are added alongside them.
                res.Add(ResourceStrings.GetString(14543), view.Diagram.ShapePen);
                res.Add(ResourceStrings.GetString(14560), view.Diagram.TablePen);
                res.Add(ResourceStrings.GetString(14577), new SolidBrush(System.Drawing.Color.Black));
                res.Add(ResourceStrings.GetString(14602), new SolidBrush(System.Drawing.Color.Black));
            }

            // The dictionary is returned unfinished as far as nested values go, because the
            // serializer converts those values afterwards using the converters registered above.
            return res;
        }
    }
}
