/*
 * Turns a DiagramView and its lane grid into nested string-keyed dictionaries that
 * JavaScriptSerializer writes as JSON for the client, using short keys in place of property names.
 * DiagramViewConverter.Serialize registers the lane grid, geometry and color converters on the
 * serializer it receives, so values it adds are converted by them when the serializer later walks
 * the dictionary. LaneGridConverter in turn registers the header and style converters before
 * emitting headers and cells. Image and SVG payloads are collected once per distinct item, using
 * lists kept on the view. Only LaneHeaderConverter can read data back; the other Deserialize
 * methods return null.
 */
using System;
using System.Collections.Generic;
using System.Web.Script.Serialization;
using System.Collections;
using System.Drawing;
using System.Globalization;
using IxvoTran.Diagramming.Lanes;

namespace IxvoTran.Diagramming.Mvc
{
    /// <summary>
    /// Converts a DiagramView to its client-side representation.
    /// </summary>
    public class DiagramViewConverter : JavaScriptConverter
    {
        /// <summary>
        /// Limits this converter to DiagramView; the serializer consults this list to decide which
        /// converter handles an object.
        /// </summary>
        public override IEnumerable<Type> SupportedTypes
        {
            get { return new List<Type>(new Type[] { typeof(DiagramView) }); }
        }

        /// <summary>
        /// Only serialization is supported; asking the serializer to build a DiagramView from JSON
        /// through this converter yields null.
        /// </summary>
        public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
        {
            return null;
        }

        /// <summary>
        /// Builds the dictionary the serializer writes for a DiagramView. Every key is added with
        /// Dictionary.Add, which throws on a repeated key, so each key must stay unique within this
        /// dictionary. Entries are written in order; keys under an if are omitted, not set to null.
        /// </summary>
        public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
        {
            // The serializer only calls this converter for types in SupportedTypes, so the cast
            // holds for DiagramView instances.
            DiagramView view = (DiagramView)obj;
            // Registration must come before the values below are serialized. The serializer
            // converts nested values such as Bounds, LaneGrid and colors only after this method
            // returns the dictionary, using the converters registered at that point. The point,
            // size and rectangle converters are built with this diagram's measure unit.
            serializer.RegisterConverters(new JavaScriptConverter[] { new LaneGridConverter(view), new PointConverter(view.Diagram.MeasureUnit), new SizeConverter(view.Diagram.MeasureUnit), new RectangleConverter(view.Diagram.MeasureUnit), new ColorConverter() });

            // Holds the client options; later blocks add more entries to this same dictionary
            // before it is returned.
            IDictionary<string, object> serialized = new Dictionary<String, object>();
            /* Version */ serialized.Add("A", 2);

            /* Id */ serialized.Add("U4", view.Id);
            /* Bounds */ serialized.Add("I0", view.Diagram.Bounds);
            /* Enabled */ serialized.Add("U5", view.Enabled);
            /* MeasureUnit */ serialized.Add("U8", view.Diagram.MeasureUnit.Id);
            /* AllowInplaceEdit */ serialized.Add("X", view.AllowInplaceEdit);
            /* Scripting */ serialized.Add("U1M", view.scriptingMode);

            // Nodes & links
            /* DefaultNodeShape */ serialized.Add("U1N", view.Diagram.DefaultShape.Id);
            /* DefaultLinkShape */ serialized.Add("U1O", view.Diagram.LinkShape);
            /* DelKeyAction */ serialized.Add("U1P", view.DelKeyAction);
            /* BackBrush */ serialized.Add("U1J", view.Diagram.BackBrush);
            /* LinkBaseShape */ if (view.Diagram.LinkBaseShape != ArrowHeads.None) serialized.Add("T", view.Diagram.LinkBaseShape.Id);
            /* LinkHeadShape */ if (view.Diagram.LinkHeadShape != ArrowHeads.None) serialized.Add("S", view.Diagram.LinkHeadShape.Id);
            /* LinkBaseShapeSize */ serialized.Add("T3", view.Diagram.LinkBaseShapeSize);
            /* LinkHeadShapeSize */ serialized.Add("U2", view.Diagram.LinkHeadShapeSize);
            /* LinkHitDistance */ serialized.Add("T4", view.Diagram.LinkHitDistance);
            /* LinkSegments */ serialized.Add("U3", view.Diagram.LinkSegments);
            /* DynamicLinks */ serialized.Add("T5", view.Diagram.DynamicLinks);
            /* RoundedLinks */ serialized.Add("U1H", view.Diagram.RoundedLinks);
            /* RoundedLinksRadius */ serialized.Add("U7", view.Diagram.RoundedLinksRadius);
            /* EnableLinkCrossings */ serialized.Add("U14", view.Diagram.LinkCrossings);
            /* CrossingRadius */ serialized.Add("U2I", view.Diagram.CrossingRadius);
            /* AllowSelfLoops */ serialized.Add("T1E", view.Diagram.AllowSelfLoops);
            /* ShowDisabledHandles */ serialized.Add("Af", view.Diagram.ShowDisabledHandles);
            /* HandlesStyle */ serialized.Add("AM", view.Diagram.AdjustmentHandlesSize);
            /* SelectionHandleStyle */ serialized.Add("BY", view.Diagram.SelectedItemHandlesStyle);
            /* ActiveHandleStyle */ serialized.Add("BW", view.Diagram.ActiveItemHandlesStyle);
            /* DisabledHandleStyle */ serialized.Add("Bw", view.Diagram.DisabledHandlesStyle);

            // Events
            /* ControlColorsChanged */ serialized.Add("g", view.controlColorsChangedHandler);
            /* SelectionChanged */ serialized.Add("h", view.selectionChangedHandler);
            /* ItemCreated */ serialized.Add("l", view.itemCreatedHandler);
            /* ItemDropped */ serialized.Add("n", view.itemDroppedHandler);
            /* TextChanged */ serialized.Add("o", view.textChangedHandler);
            /* BehaviorChanged */ serialized.Add("p", view.behaviorChangedHandler);
            /* LinkAttachedToNode */ serialized.Add("q", view.linkAttachedToNodeHandler);
            /* BeforeItemDeleted */ serialized.Add("r", view.beforeItemDeletedHandler);
            /* ItemDeleted */ serialized.Add("s", view.itemDeletedHandler);
            /* DoubleClick */ serialized.Add("A0", view.doubleClickHandler);
            /* ItemRightClicked */ serialized.Add("B", view.itemRightClickedHandler);
            /* MouseOverItemChanged */ serialized.Add("C", view.mouseOverItemChangedHandler);
            /* MouseDown */ serialized.Add("x", view.mouseDownHandler);
            /* MouseUp */ serialized.Add("y", view.mouseUpHandler);
            /* MouseMove */ serialized.Add("13", view.mouseMoveHandler);
            /* MouseEnter */ serialized.Add("10", view.mouseEnterHandler);
            /* MouseLeave */ serialized.Add("z", view.mouseLeaveHandler);
            /* BeforeModify */ serialized.Add("12", view.beforeModifyHandler);
            /* FullMouseClick */ serialized.Add("16", view.fullMouseClickHandler);
            /* ActiveItemChanged */ serialized.Add("17", view.activeItemChangedHandler);
            /* FullMouseDblClick */ serialized.Add("18", view.fullMouseDblClickHandler);
            /* ItemGotFocus */ serialized.Add("19", view.itemGotFocusHandler);
            /* ItemLostFocus */ serialized.Add("@*", view.itemLostFocusHandler);
            /* FullMouseDown */ serialized.Add("14", view.fullMouseDownHandler);
            /* FullMouseUp */ serialized.Add("15", view.fullMouseUpHandler);
            /* FullMouseRightClick */ serialized.Add("$", view.fullMouseRightClickHandler);
            /* Scroll */ serialized.Add("%", view.scrollHandler);
            /* SelectionChanging */ serialized.Add("&", view.selectionChangingHandler);
            /* GroupCollapsed */ serialized.Add("4", view.groupCollapsedHandler);
            /* GroupExpanded */ serialized.Add("5", view.groupExpandedHandler);
            /* ContainerCollapsed */ serialized.Add("6", view.containerCollapsedHandler);
            /* ContainerExpanded */ serialized.Add("7", view.containerExpandedHandler);
            /* ChildNodeAdded */ serialized.Add("v", view.childNodeAddedHandler);
            /* ChildNodeRemoved */ serialized.Add("w", view.childNodeRemovedHandler);
            /* SizeChanging */ serialized.Add("D", view.sizeChangingHandler);
            /* SizeChanged */ serialized.Add("E", view.sizeChangedHandler);
            /* PointChanging */ serialized.Add("F", view.pointChangingHandler);
            /* PointChanged */ serialized.Add("G", view.pointChangedHandler);
            /* ValidatingConnection */ serialized.Add("H", view.validatingConnectionHandler);
            /* ValidatedConnection */ serialized.Add("I", view.validatedConnectionHandler);
            /* ValidatingSource */ serialized.Add("J", view.validatingSourceHandler);
            /* ValidatedSource */ serialized.Add("K", view.validatedSourceHandler);
            /* ValidatingTarget */ serialized.Add("L", view.validatingTargetHandler);
            /* ValidatedTarget */ serialized.Add("M", view.validatedTargetHandler);
            /* ItemMoving */ serialized.Add("N", view.itemMovingHandler);
            /* ItemModifying */ serialized.Add("O", view.itemModifyingHandler);
            /* ItemModified */ serialized.Add("P", view.itemModifiedHandler);
            /* CustomDrawItem */ serialized.Add("K0", view.customDrawItemHandler);
            /* SvgTransformed */ serialized.Add("K1", view.svgTransformedHandler);
            /* ItemExpanding */ serialized.Add("Q", view.itemExpandingHandler);
            /* ItemExpanded */ serialized.Add("R", view.itemExpandedHandler);
            /* SelectionChildChanged */ serialized.Add("C0", view.selectionChildChangedHandler);
            /* SelectionChildChanging */ serialized.Add("AC", view.selectionChildChangingHandler);
            /* LinkCreating */ serialized.Add("E0", view.linkCreatingHandler);
            /* NodeCreating */ serialized.Add("E1", view.nodeCreatingHandler);
            /* LinkTextEditing */ serialized.Add("E2", view.linkTextEditingHandler);
            /* NodeTextEditing */ serialized.Add("E3", view.nodeTextEditingHandler);
            /* LinkTextEdited */ serialized.Add("E4", view.linkTextEditedHandler);
            /* NodeTextEdited */ serialized.Add("E5", view.nodeTextEditedHandler);
            /* CellClicked */ serialized.Add("E6", view.cellClickedHandler);
            /* CellDoubleClicked */ serialized.Add("E7", view.cellDoubleClickedHandler);
            /* CellTextEditing */ serialized.Add("E8", view.cellTextEditingHandler);
            /* CellTextEdited */ serialized.Add("E9", view.cellTextEditedHandler);
            /* HeaderClicked */ serialized.Add("F0", view.headerClickedHandler);
            /* HeaderResized */ serialized.Add("F1", view.headerResizedHandler);
            /* ZoomChanged */ serialized.Add("F2", view.zoomChangedHandler);
            /* Undone */ serialized.Add("F3", view.undoneHandler);
            /* Redone */ serialized.Add("F4", view.redoneHandler);
            /* ClipboardCopied */ serialized.Add("F5", view.clipboardCopiedHandler);
            /* ClipboardPasted */ serialized.Add("F6", view.clipboardPastedHandler);

            /* Scripting */ serialized.Add("B8", view.clientScript);

            /* ScrollLeft */ serialized.Add("B9", view.ScrollLeft);
            /* ScrollTop */ serialized.Add("B7", view.ScrollTop);

            // routing / rendering / validation
            /* RouteLinks */ serialized.Add("B1", view.Diagram.RouteLinks);
            /* ShowAnchorPoints */ serialized.Add("CZ", view.Diagram.ShowAnchors);
            /* AllowUnconnectedLinks */ serialized.Add("B0", view.Diagram.AllowUnconnectedLinks);
            /* LinkTextStyle */ serialized.Add("B3", view.Diagram.LinkTextStyle);

            /* ShowGrid */ serialized.Add("A5", view.Diagram.ShowGrid);
            /* GridStyle */ serialized.Add("At", view.Diagram.GridStyle);
            /* GridColor */ serialized.Add("Ao", ConversionUtils.ColorToString(view.Diagram.GridColor));
            /* GridSizeX */ serialized.Add("As", view.Diagram.GridSizeX);
            /* GridSizeY */ serialized.Add("AI", view.Diagram.GridSizeY);
            /* GridOffsetX */ serialized.Add("AK", float.IsNaN(view.Diagram.GridOffsetX) ? 0.0f : view.Diagram.GridOffsetX);
            /* GridOffsetY */ serialized.Add("AH", float.IsNaN(view.Diagram.GridOffsetY) ? 0.0f : view.Diagram.GridOffsetY);
            /* AlignToGrid */ serialized.Add("AJ", view.Diagram.AlignToGrid);

            /* AutoArrangeAvoidLinks */ serialized.Add("A7", view.Diagram.AutoArrangeAvoidSegments);
            /* AutoArrangeAvoidContainers */ serialized.Add("I9", view.Diagram.AutoArrangeAvoidContainers);

            /* ZoomFactor */ serialized.Add("Im", view.ZoomFactor);
            /* VirtualScroll */ serialized.Add("Jg", view.VirtualScroll);
            /* TooltipDelay */ serialized.Add("Jb", view.TooltipDelay);

            // background
            /* BackgroundImageUrl */ serialized.Add("Jq", view.Diagram.BackgroundImageUrl);
            /* BackgroundImageAlign */ serialized.Add("J0", view.Diagram.BackgroundImageAlign);

            /* ModificationStart */ serialized.Add("JC", view.ModificationStart);
            /* AutoScroll */ serialized.Add("JO", view.AutoScroll);
            /* AllowMultipleResize */ serialized.Add("JD", view.Diagram.AllowMultipleResize);

            /* AutoResize */ serialized.Add("Ia", view.Diagram.AutoResize);
            /* UndoEnabled */ serialized.Add("Ib", view.Diagram.UndoManager.UndoEnabled);
            /* EnableMagnifier */ serialized.Add("I3", view.MagnifierEnabled);
            /* MagnifierFactor */ serialized.Add("I6", view.MagnifierFactor);
            /* MagnifierFrameColor */ serialized.Add("I2", ConversionUtils.ColorToString(view.MagnifierFrameColor));
            /* MagnifierFrameThickness */ serialized.Add("I1", view.MagnifierFrameThickness);
            /* TrialNotice */ serialized.Add("I8", view.active ? null : new byte[] { 0x20, 0x66, 0x6f, 0x72, 0x20, 0x41, 0x53, 0x50, 0x2e, 0x4e, 0x45, 0x54, 0x20, 0x4d, 0x56, 0x43, 0x2c, 0x20, 0x74, 0x72, 0x69, 0x61, 0x6c, 0x20, 0x76, 0x65, 0x72, 0x73, 0x69, 0x6f, 0x6e });
            /* MagnifierHeight */ serialized.Add("I7", view.ClientToDoc(view.MagnifierHeight));
            /* MagnifierSecondaryColor */ serialized.Add("I5", ConversionUtils.ColorToString(view.MagnifierSecondaryFrameColor));
            /* MagnifierShade */ serialized.Add("54", view.MagnifierShading);
            /* MagnifierShape */ serialized.Add("50", view.MagnifierShape.Id);
            /* MagnifierWidth */ serialized.Add("48", view.ClientToDoc(view.MagnifierWidth));
            /* EnableLanes */ serialized.Add("52", view.Diagram.EnableLanes);
            /* LaneGrid */ serialized.Add("53", view.Diagram.LaneGrid);

            // nodes
            /* Behavior */ serialized.Add("55", view.Behavior);
            /* ExpandOnIncoming */ serialized.Add("56", view.Diagram.ExpandOnIncoming);
            /* ExpandOn */ serialized.Add("57", view.Diagram.ExpandButtonAction);
            /* Tag */ serialized.Add("5:", view.Diagram.Tag);

            // The resolver is picked by the view's script framework and supplies the ItemTypes
            // lookup and the AutoClasses data used below.
            ItemTypeResolver itemResolver = ItemTypeResolver.GetResolver(view.scriptFramework);
            /* CustomNodeType */
            if (view.CustomNodeType != null && itemResolver.ItemTypes.ContainsKey(view.CustomNodeType))
            {
                // Sent only when the view names a custom node type and the resolver knows it.
                // Otherwise the "5;" key is left out rather than sent empty.
                serialized.Add("5;", itemResolver.ItemTypes[view.CustomNodeType].ToString());
            }
            // CustomLinkType
            if (view.CustomLinkType != null && itemResolver.ItemTypes.ContainsKey(view.CustomLinkType))
            {
                // Same rule as the custom node type: an unknown or null CustomLinkType simply
                // omits "51".
                serialized.Add("51", itemResolver.ItemTypes[view.CustomLinkType].ToString());
            }

            /* AutoClasses */
            if (!itemResolver.autoClassesSent)
            {
                // AutoClasses are written once per resolver instance. The flag is set right after,
                // so any later Serialize that gets this same resolver leaves "=0" out.
                serialized.Add("=0", itemResolver.AutoClasses);
                itemResolver.autoClassesSent = true;
            }

            // Style and theme are passed as objects; the serializer converts them after return.
            serialized.Add("=1", view.Diagram.Style);
            serialized.Add("=2", view.Diagram.Theme);

            // Copies the node effects into a plain ArrayList so the serializer writes them as a
            // JSON array; an empty collection gives an empty array.
            ArrayList nodeEffects = new ArrayList();
            foreach (NodeEffect eff in view.Diagram.NodeEffects)
            {
                nodeEffects.Add(eff);
            }
            serialized.Add("=3", nodeEffects);

            // background
            ArrayList backImageBytes = new ArrayList();
            // Collects the UTF bytes of inline SVG markup, one entry per distinct markup string,
            // sent under "94".
            ArrayList gammaImageHashes = new ArrayList();
            // The background image is added first, so it always sits at index 0 of "92". "91"
            // records that index and is present only when a background image exists. Example: a
            // background plus two distinct node images gives three entries, with the background at
            // 0.
            if (view.Diagram.BackgroundImage != null)
            {
                // Registers the background on the view's resourceImages, so a node showing the
                // same image is not added a second time in the loop below.
                view.resourceImages.Add(view.Diagram.BackgroundImage);
                backImageBytes.Add(ConversionUtils.ImageToByteArray(view.Diagram.BackgroundImage));
                serialized.Add("91", 0);
            }

            // Shadow offsets are converted from the diagram's measure unit to pixels before
            // sending.
            serialized.Add("93", InternalUtils.ConvertUnits(view.Diagram.ShadowOffsetX, view.Diagram.MeasureUnit, MeasureUnit.Pixel));
            serialized.Add("9;", InternalUtils.ConvertUnits(view.Diagram.ShadowOffsetY, view.Diagram.MeasureUnit, MeasureUnit.Pixel));
            // Shadow style is passed as is.
            serialized.Add("95", view.Diagram.ShadowsStyle);

            // shape library/design time
            if (!string.IsNullOrEmpty(view.ShapeLibraryLocation))
                serialized.Add("90", view.ShapeLibraryLocation);

            /* images in nodes */
            foreach (DiagramNode nc in view.Diagram.Nodes)
            {
                // Handles a shape node only when it has an image; otherwise the chain goes on to
                // the table and SVG checks.
                if (nc is ShapeNode && ((ShapeNode)nc).Image != null)
                {
                    Image im = ((ShapeNode)nc).Image;
                    // Dedupes against the view's resourceImages, so an image shared by several
                    // nodes, or equal to the background, is sent once.
                    if (!view.resourceImages.Contains(im))
                    {
                        view.resourceImages.Add(im);
                        backImageBytes.Add(ConversionUtils.ImageToByteArray(im));
                    }
                }
                else if (nc is TableNode)
                {
                    // Walks every cell of a table node, rows outer and columns inner, and uses the
                    // indexer as [column, row].
                    for (int row = 0; row < ((TableNode)nc).Rows.Count; row++)
                    {
                        for (int col = 0; col < ((TableNode)nc).Columns.Count; col++)
                        {
                            Image im = ((TableNode)nc)[col, row].Image;
                            // Empty cells (null Image) are skipped, and so are images already
                            // registered on the view.
                            if (im != null && !view.resourceImages.Contains(im))
                            {
                                view.resourceImages.Add(im);
                                backImageBytes.Add(ConversionUtils.ImageToByteArray(im));
                            }
                        }
                    }
                }
                else if (nc is SvgNode)
                {
                    // For SVG nodes, only inline content is collected. A node with an SvgUrl, or
                    // with no Content, adds nothing.
                    SvgNode svgNode = (SvgNode)nc;
                    if (string.IsNullOrEmpty(svgNode.SvgUrl) && svgNode.Content != null)
                    {
                        // The full outer XML of the SVG element serves as the dedupe key, so two
                        // nodes with identical markup produce one entry.
                        string key = ((SvgNode)nc).Content.SvgElement.OuterXml;
                        if (!view.resourceSvgImages.Contains(key))
                        {
                            view.resourceSvgImages.Add(key);
                            // Sends the markup itself as bytes and keeps the string key on the
                            // view's resourceSvgImages.
                            gammaImageHashes.Add(ConversionUtils.StringToUnicodeByteArray(key));
                        }
                    }
                }
            }
            // Both byte arrays are always sent, even when empty, so the client can rely on "92"
            // and "94" being present.
            serialized.Add("92", backImageBytes.ToArray());
            serialized.Add("94", gammaImageHashes.ToArray());

            // AutoCloseDistance is nullable here. A null value leaves "97" out, and any other
            // value is sent as a float.
            if (view.Diagram.AutoCloseDistance != null)
                serialized.Add("97", (float)view.Diagram.AutoCloseDistance);

            /* FreeFormAttractDistance */
            serialized.Add("I4", view.Diagram.FreeFormAttractDistance);

            /* FreeFormRestrictions */
            ArrayList freeFormRestrictions = new ArrayList();
            // Free-form targets are reduced to their shape Ids; no targets gives an empty list.
            foreach (Shape shape in view.Diagram.FreeFormTargets)
                freeFormRestrictions.Add(shape.Id);
            serialized.Add("N8", freeFormRestrictions);

            // The active item is written through the view's own WriteActiveItem, and only when one
            // exists.
            if (view.Diagram.ActiveItem != null)
                serialized.Add("N2", view.WriteActiveItem(view.Diagram.ActiveItem));
            serialized.Add("Nv", view.MinVisibleFontSize);

            // Touch settings follow; each is copied straight from the view.
            serialized.Add("J8", view.DefaultControlTemplate);

            serialized.Add("H9", view.MultiTouchZoom);
            serialized.Add("IH", view.MultiTouchModify);
            serialized.Add("IJ", view.EnableMultiTouch);
            serialized.Add("N0", view.MultiTouchDraw);
            serialized.Add("8<", view.HandleTouchHitDistance);

            /* MouseWheelAction */ serialized.Add("11", view.MouseWheelAction);

            // The serializer converts every nested value in this dictionary with the converters
            // registered above.
            return serialized;
        }
    }

    /// <summary>
    /// Writes a lane Grid as headers, cell texts and styles, plus one fixed outer style.
    /// </summary>
    public class LaneGridConverter : JavaScriptConverter
    {
        protected DiagramView view;

        /// <summary>
        /// Stores the view that the DiagramView converter passes in when it registers this
        /// converter.
        /// </summary>
        public LaneGridConverter(DiagramView view)
        {
            this.view = view;
        }

        /// <summary>
        /// Handles only Grid; header collections and headers inside it go to whatever converters
        /// the serializer has registered.
        /// </summary>
        public override IEnumerable<Type> SupportedTypes
        {
            get { return new List<Type>(new Type[] { typeof(Grid) }); }
        }

        /// <summary>
        /// Grids are not rebuilt from JSON; this returns null.
        /// </summary>
        public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
        {
            return null;
        }

        /// <summary>
        /// Builds the grid dictionary. The header and style converters are registered first, so the
        /// headers and styles added here are converted when the serializer walks the result.
        /// </summary>
        public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
        {
            IDictionary<String, object> serialized = new Dictionary<String, object>();
            Grid grid = (Grid)obj;
            serializer.RegisterConverters(new JavaScriptConverter[] { new LaneHeaderConverter(), new LaneStyleConverter() });
            /* LeftMargin        */ serialized.Add("UJ", grid.LeftMargin);
            /* TopMargin         */ serialized.Add("V4", grid.TopMargin);
            /* MinHeadersSize    */ serialized.Add("Wu", grid.MinHeaderSize);
            /* TopLeftAreaText   */ serialized.Add("W3", grid.TopLeftAreaText);
            /* HookHeaders       */ serialized.Add("XP", grid.HookHeaders);
            /* HeadersOnTop      */ serialized.Add("XI", grid.HeadersOnTop);
            /* RowHeaderWidth    */ serialized.Add("U6", grid.RowHeadersWidths);
            /* ColumnHeaderHeight*/ serialized.Add("U3", grid.ColumnHeadersHeights);
            /* AllowResizeHeaders*/ serialized.Add("Va", grid.AllowResizeHeaders);
            // CHeaders, RHeaders
            IDictionary<String, object> rowHeaders = new Dictionary<String, object>();
            // The first sub-dictionary describes the column side: flag false plus the column
            // header collection, stored under "Ws".
            rowHeaders.Add("M2", false);
            rowHeaders.Add("Xt", grid.ColumnHeaders);
            serialized.Add("Ws", rowHeaders);

            // The variable is reused for a new dictionary. The row side uses flag true with the
            // row headers and is stored under top-level "M2", which holds no other value in this
            // dictionary.
            rowHeaders = new Dictionary<String, object>();
            rowHeaders.Add("M2", true);
            rowHeaders.Add("Xt", grid.RowHeaders);
            serialized.Add("M2", rowHeaders);

            // The third dictionary holds the cell block: row count "Uv", column count "UL", and
            // the cells under "Vj".
            rowHeaders = new Dictionary<String, object>();
            rowHeaders.Add("Uv", grid.RowCount);
            rowHeaders.Add("UL", grid.ColumnCount);
            ArrayList cells = new ArrayList();
            // Cells are taken in column-major order, columns outer and rows inner. Example: 2
            // columns and 3 rows give (0,0),(0,1),(0,2),(1,0),(1,1),(1,2), and the client must
            // read them in that same order with the counts above. Zero columns or rows gives an
            // empty "Vj".
            for (int col = 0; col < grid.ColumnCount; col++)
            {
                for (int row = 0; row < grid.RowCount; row++)
                {
                    cells.Add(grid[col, row]);
                }
            }
            // Reduces each cell to just its text ("U2") and style ("U5"); no other cell data is
            // sent.
            ArrayList celss = new ArrayList();
            foreach (ICell cel in cells)
            {
                IDictionary<String, object> celss2 = new Dictionary<String, object>();
                celss2.Add("U2", cel.Text);
                celss2.Add("U5", cel.Style);
                celss.Add(celss2);
            }
            // Sent as an array, keeping the column-major order built above.
            rowHeaders.Add("Vj", celss.ToArray());
            serialized.Add("V5", rowHeaders);

            // The outer style is a fresh default Style with all four border pens set to width 1.
            // It is not read from the grid.
            Lanes.Style gridStyle = new Lanes.Style();
            gridStyle.LeftBorderPen.Width = 1f; gridStyle.RightBorderPen.Width = 1f; gridStyle.TopBorderPen.Width = 1f; gridStyle.BottomBorderPen.Width = 1f;
            serialized.Add("U5", gridStyle);

            return (serialized);
        }
    }

    /// <summary>
    /// Flattens a HeaderCollection into a plain list of headers under "Vk".
    /// </summary>
    public class LaneHeaderCollectionConverter : JavaScriptConverter
    {
        /// <summary>
        /// Limits this converter to HeaderCollection.
        /// </summary>
        public override IEnumerable<Type> SupportedTypes
        {
            get { return new List<Type>(new Type[] { typeof(HeaderCollection) }); }
        }

        /// <summary>
        /// Header collections are not rebuilt from JSON; this returns null.
        /// </summary>
        public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
        {
            return null;
        }

        /// <summary>
        /// Copies the collection into an ArrayList so it is written as a JSON array. Each Header in
        /// it is then converted by whatever Header converter is registered.
        /// </summary>
        public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
        {
            IDictionary<String, object> serialized = new Dictionary<String, object>();
            HeaderCollection col = (HeaderCollection)obj;
            ArrayList headers = new ArrayList();
            foreach (Header head in col)
            {
                headers.Add(head);
            }
            serialized.Add("Vk", headers);
            return serialized;
        }
    }

    /// <summary>
    /// Converts single lane headers in both directions; it is the only converter here whose
    /// Deserialize builds an object.
    /// </summary>
    public class LaneHeaderConverter : JavaScriptConverter
    {
        /// <summary>
        /// Limits this converter to Header.
        /// </summary>
        public override IEnumerable<Type> SupportedTypes
        {
            get { return new List<Type>(new Type[] { typeof(Header) }); }
        }

        /// <summary>
        /// Builds a Header from a client dictionary. Any key that is absent keeps the default from
        /// new Header(), so partial data is accepted.
        /// </summary>
        public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
        {
            Header header = new Header();

            // Reads the width from "Wo". Only the key's presence is checked, so a null value goes
            // to Convert.ToSingle and gives 0. The invariant culture makes "12.5" parse as 12.5
            // whatever the server locale is.
            if (dictionary.ContainsKey("Wo"))
                header.Width = Convert.ToSingle(dictionary["Wo"], CultureInfo.InvariantCulture);

            // Reads the height from "Wq", following the same rule as the width.
            if (dictionary.ContainsKey("Wq"))
                header.Height = Convert.ToSingle(dictionary["Wq"], CultureInfo.InvariantCulture);

            // The resize type arrives as a number and is cast straight to the enum, so values
            // outside it are kept as they are.
            if (dictionary.ContainsKey("Wd") && dictionary["Wd"] != null)
                header.ResizeType = (ResizeType)Convert.ToInt32(dictionary["Wd"], CultureInfo.InvariantCulture);

            // Reads the title from "Ws"; a null value leaves the default title.
            if (dictionary.ContainsKey("Ws") && dictionary["Ws"] != null)
                header.Title = dictionary["Ws"].ToString();

            // bool.Parse accepts a JSON boolean rendered as "True"/"False" or the string
            // "true"/"false"; any other text throws FormatException.
            if (dictionary.ContainsKey("Wk") && dictionary["Wk"] != null)
                header.RotateTitle = bool.Parse(dictionary["Wk"].ToString());

            // "W8" carries the title color as a string, the same key Serialize writes, and is
            // parsed back with StringToColor.
            if (dictionary.ContainsKey("W8") && dictionary["W8"] != null)
                header.TitleColor = ConversionUtils.StringToColor(dictionary["W8"].ToString());

            // The nested style arrives as a loose dictionary. Serializing it back to JSON text and
            // deserializing that as Lanes.Style lets the serializer build the typed style. A null
            // value leaves the default.
            if (dictionary.ContainsKey("Xu"))
                if (dictionary["Xu"] != null)
                    header.Style = serializer.Deserialize<Lanes.Style>(serializer.Serialize(dictionary["Xu"]));

            // Returns the header built from the keys above.
            return (header);
        }

        /// <summary>
        /// Writes a header's size, resize type, title, rotation, color and style. Sub-headers are
        /// added as a nested value, which the serializer converts after return.
        /// </summary>
        public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
        {
            Dictionary<String, object> serialized = new Dictionary<String, object>();
            // The serializer calls this converter only for Header, so the cast holds.
            Header head = (Header)obj;
            /* SubHeaders */
            serialized.Add("WI", head.SubHeaders);
            /* Width */
            serialized.Add("WX", head.Width);
            /* Height */
            serialized.Add("UD", head.Height);
            /* ResizeType */
            serialized.Add("Wd", head.ResizeType);
            /* Title */
            serialized.Add("WT", head.Title);
            /* RotateTitle */
            serialized.Add("Uq", head.RotateTitle);
            /* TitleColor */
            serialized.Add("W8", ConversionUtils.ColorToString(head.TitleColor));
            /* Style */
            serialized.Add("Xu", head.Style);
            // TitleColor is sent as a string, while SubHeaders and Style are left for the
            // registered converters to handle.
            return (serialized);
        }
    }

}
