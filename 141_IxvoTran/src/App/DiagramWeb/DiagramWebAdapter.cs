/*
 * Renders a diagram view, its overview thumbnail, a shape list and a node list as WebForms HTML,
 * and turns posted form data back into diagram edits. Render cuts the diagram into image tiles,
 * stores each tile's encoded bytes in Session under a per-tile key and writes image tags and image
 * maps that carry that key. RegisterScripts registers the hidden fields and submit statements that
 * the client fills, and LoadPostData reads those fields on postback. LoadPostData applies a JSON
 * snapshot of item state, restores selection, and dispatches one AJAX action to a private handler.
 * It then reads the scroll position and the clicked item. GetInstance hands out one shared
 * adapter.
 */
namespace App.DiagramWeb {
    internal class DiagramWebAdapter : DiagramViewAdapter {
        /// <summary>
        /// Shared adapter, created on the first GetInstance call and returned by every later call.
        /// </summary>
        private static DiagramWebAdapter instance;

        /// <summary>
        /// Protected, so outside code reaches the adapter through GetInstance or a subclass instead
        /// of constructing its own.
        /// </summary>
        protected DiagramWebAdapter() { }

        /// <summary>
        /// Lazily creates the single instance on first use. Every call after that returns the same
        /// object.
        /// </summary>
        public static DiagramWebAdapter GetInstance() {
            if (instance == null)
                instance = new DiagramWebAdapter();
            return instance;
        }

        /// <summary>
        /// Wraps the base control state in a Pair with the diagram serialized to a compressed XML
        /// string. A reader of this state gets the incoming state as First and the diagram string
        /// as Second.
        /// </summary>
        public override object SaveControlState(global::IxvoTran.Diagramming.WebForms.DiagramView view, object state) {
            object diagramState = view.SaveDiagramToStringOptions(global::IxvoTran.Diagramming.SaveToStringFormat.CompressedXml, false, false);
            return new System.Web.UI.Pair(state, diagramState);
        }

        /// <summary>
        /// Returns true for every control type, so this adapter accepts any control it is offered.
        /// </summary>
        public override bool SupportsControlType(global::System.Type controlType) {
            return true;
        }

        /// <summary>
        /// Scaled overload, used by CreateImageHtml for the overview thumbnail. It first renders
        /// the region at the view's zoom. It then stretches that bitmap into a width by height
        /// bitmap with bicubic interpolation and encodes the result. The aspect ratio is not
        /// preserved. For example, an 800 by 600 pixel diagram drawn into 200 by 200 is shrunk four
        /// times horizontally and three times vertically.
        /// </summary>
        private byte[] CreateImageBytes(global::IxvoTran.Diagramming.WebForms.DiagramView view, global::System.Drawing.RectangleF docBounds, global::System.Drawing.Rectangle clientBounds, int width, int height) {
            // GetCodec throws ArgumentException when no installed encoder has the view's
            // ImageFormat as its MIME type. That happens before anything is rendered.
            global::System.Drawing.Imaging.ImageCodecInfo codec = GetCodec(view.ImageFormat);
            global::System.Drawing.Imaging.EncoderParameters ep = new global::System.Drawing.Imaging.EncoderParameters(1);
            // The cast to long selects the EncoderParameter constructor that takes a long value
            // for the Quality parameter.
            ep.Param[0] = new global::System.Drawing.Imaging.EncoderParameter(System.Drawing.Imaging.Encoder.Quality, (long)view.ImageQuality);

            global::System.IO.MemoryStream ms = new global::System.IO.MemoryStream();
            // Full-size render of the document region into a bitmap sized like clientBounds.
            global::System.Drawing.Bitmap img = view.Diagram.CreateImage(docBounds, clientBounds, view.ZoomFactor, view.CreateRendererParams());

            // The finally block disposes the full-size bitmap even when resizing or encoding
            // throws.
            try {
                global::System.Drawing.Bitmap resizedImg = new global::System.Drawing.Bitmap(width, height);
                global::System.Drawing.Graphics g = global::System.Drawing.Graphics.FromImage(resizedImg);
                g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                // The destination rectangle is the whole target bitmap, so the source image is
                // stretched to exactly width by height pixels.
                g.DrawImage(img, 0, 0, width, height);
                resizedImg.Save(ms, codec, ep);

                g.Dispose();
                resizedImg.Dispose();
            } finally {
                if (img != null)
                    img.Dispose();
            }

            // ToArray copies the whole buffer regardless of the stream position, so no rewind is
            // needed after Save.
            byte[] imgBytes = ms.ToArray();
            ms.Close();
            return imgBytes;
        }

        /// <summary>
        /// Unscaled overload, used once per tile by Render. It refreshes the background image from
        /// disk, renders the document region at the view's zoom, and encodes it with the view's
        /// format and quality.
        /// </summary>
        private byte[] CreateImageBytes(global::IxvoTran.Diagramming.WebForms.DiagramView view, global::System.Drawing.RectangleF docBounds, global::System.Drawing.Rectangle clientBounds) {
            global::System.Drawing.Imaging.ImageCodecInfo codec = GetCodec(view.ImageFormat);
            global::System.Drawing.Imaging.EncoderParameters ep = new global::System.Drawing.Imaging.EncoderParameters(1);
            ep.Param[0] = new global::System.Drawing.Imaging.EncoderParameter(System.Drawing.Imaging.Encoder.Quality, (long)view.ImageQuality);

            global::System.IO.MemoryStream ms = new global::System.IO.MemoryStream();

            // When a background URL is set, the file is read into memory through Page.MapPath. It
            // replaces the diagram's background image before rendering. Because this runs for each
            // tile, the file is read once per tile. Any failure, such as a missing file or bytes
            // that are not an image, is swallowed and the previous background stays.
            if (!string.IsNullOrEmpty(view.Diagram.BackgroundImageUrl)) {
                try {
                    global::System.Drawing.Image oldImage = view.Diagram.BackgroundImage;
                    // Image.FromStream needs its stream to stay open for the image's lifetime. The
                    // MemoryStream here is left open and holds the file bytes, so the file itself
                    // is not kept open.
                    view.Diagram.BackgroundImage = global::System.Drawing.Image.FromStream(new global::System.IO.MemoryStream(global::System.IO.File.ReadAllBytes(view.Page.MapPath(view.Diagram.BackgroundImageUrl))));
                    // The old image is disposed only after the new one is assigned. If loading
                    // throws, execution never reaches here and the old image stays in use.
                    if (oldImage != null)
                        oldImage.Dispose();
                } catch (System.Exception) { }
            }

            // Renders the tile's document rectangle into a bitmap the size of clientBounds at the
            // view's zoom.
            global::System.Drawing.Bitmap img = view.Diagram.CreateImage(docBounds, clientBounds, view.ZoomFactor, view.CreateRendererParams());

            try {
                img.Save(ms, codec, ep);
            } finally {
                if (img != null)
                    img.Dispose();
            }

            byte[] imgBytes = ms.ToArray();
            ms.Close();
            return imgBytes;
        }

        /// <summary>
        /// Linear search over the installed GDI+ encoders, using an exact, case-sensitive
        /// comparison of the MIME type string. The first match wins. With no match it throws
        /// ArgumentException whose message and parameter name come from ResourceStrings.
        /// </summary>
        private static System.Drawing.Imaging.ImageCodecInfo GetCodec(string mimeType) {
            int i;
            System.Drawing.Imaging.ImageCodecInfo[] cArr = System.Drawing.Imaging.ImageCodecInfo.GetImageEncoders();
            for (i = 0; i < cArr.Length; i++)
                if (cArr[i].MimeType == mimeType) {
                    return cArr[i];
                }
            throw new global::System.ArgumentException(string.Format(ResourceStrings.GetString(23213), mimeType), ResourceStrings.GetString(23268));
        }

        /// <summary>
        /// Registers everything the client needs before the page renders. This covers the script
        /// include, six empty hidden fields, two submit statements that copy the scroll offsets,
        /// and the overflow style. LoadPostData reads these hidden fields back on postback.
        /// </summary>
        public override void RegisterScripts(global::IxvoTran.Diagramming.WebForms.DiagramView view) {
            // register client side scripts
            string scriptName = ResourceStrings.GetString(1);
            // Both the registration key and the resource URL use the DiagramView type. The script
            // therefore comes from DiagramView's assembly and is included once per page, even when
            // the page has several views.
            view.Page.ClientScript.RegisterClientScriptInclude(typeof(global::IxvoTran.Diagramming.WebForms.DiagramView),
                scriptName, view.Page.ClientScript.GetWebResourceUrl(
                typeof(global::IxvoTran.Diagramming.WebForms.DiagramView), scriptName));

            // add necessary hidden fields
            view.Page.ClientScript.RegisterHiddenField(view.ClickedItemFieldId, "");
            // The clicked-item field receives a colon-separated click description, and the button
            // field a number, where 2 means the right button. LoadPostData parses both.
            view.Page.ClientScript.RegisterHiddenField(view.ClickedButtonFieldId, "");
            // The scroll fields start empty. The submit statements below fill them, and
            // LoadPostData parses them as invariant-culture floats.
            view.Page.ClientScript.RegisterHiddenField(view.ScrollLeftFieldId, "");
            view.Page.ClientScript.RegisterHiddenField(view.ScrollTopFieldId, "");
            // The AJAX field carries a JSON action object and the JS field carries the JSON
            // item-state snapshot. LoadPostData decodes both as HTML before deserializing them.
            view.Page.ClientScript.RegisterHiddenField(view.AjaxField, "");
            view.Page.ClientScript.RegisterHiddenField(view.JSField, "");

            // save scroll position when submitting the form
            string viewCheck = ResourceStrings.GetString(21617) + view.ClientID + ResourceStrings.GetString(21668);
            // viewCheck is a script fragment built around this view's ClientID. It is used both as
            // a guard and inside the value expression written into the scroll-left field. Keys
            // made from UniqueID plus a suffix let each view on a page register its own statement.
            string submitScript = ResourceStrings.GetString(23285) + viewCheck + ResourceStrings.GetString(23294)
                + string.Format(ScriptTemplates.AssignValueScript, view.ScrollLeftFieldId, viewCheck + ResourceStrings.GetString(23299));
            view.Page.ClientScript.RegisterOnSubmitStatement(view.GetType(),
                view.UniqueID + ResourceStrings.GetString(23322), submitScript);

            // Same construction as the left offset, but it targets the scroll-top field under a
            // different key, so the two statements do not overwrite each other.
            submitScript = ResourceStrings.GetString(23285) + viewCheck + ResourceStrings.GetString(23294)
                + string.Format(ScriptTemplates.AssignValueScript, view.ScrollTopFieldId, viewCheck + ResourceStrings.GetString(23357));
            view.Page.ClientScript.RegisterOnSubmitStatement(view.GetType(),
                view.UniqueID + ResourceStrings.GetString(23378), submitScript);

            // One of two overflow values from ResourceStrings is chosen by ShowScrollbars. They
            // are the same two values RenderFooter uses for the list controls.
            view.Style.Add(System.Web.UI.HtmlTextWriterStyle.Overflow, view.ShowScrollbars ? ResourceStrings.GetString(2812) : ResourceStrings.GetString(2799));
        }

        /// <summary>
        /// Writes the diagram as a grid of image tiles, each with its own image map. The tile bytes
        /// go to Session and the view's startup scripts are registered. Everything runs inside one
        /// try block. Any exception is written to Trace and the rest of the output is skipped, so
        /// part of the HTML may already have been written.
        /// </summary>
        public override void Render(global::IxvoTran.Diagramming.WebForms.DiagramView view, global::System.Web.UI.HtmlTextWriter writer) {
            try {
                // The postback reference is appended after each click script, so the clicked-item
                // field is assigned before the form posts.
                string postBackReference = view.Page.ClientScript.GetPostBackEventReference(view, view.ClickedItemFieldId);

                // The expand, scroll-up and scroll-down links differ only in the digit 0, 1 or 2
                // placed between the same two ResourceStrings fragments. That value goes into the
                // clicked-item field.
                string clickScript = string.Format(ScriptTemplates.AssignValueScript, view.ClickedItemFieldId, ResourceStrings.GetString(23411) + 0 + ResourceStrings.GetString(19882));
                string expandLink = ResourceStrings.GetString(23434) + clickScript + postBackReference
                    + ResourceStrings.GetString(20052);
                clickScript = string.Format(ScriptTemplates.AssignValueScript, view.ClickedItemFieldId, ResourceStrings.GetString(23411) + 1 + ResourceStrings.GetString(19882));
                string scrollUpLink = ResourceStrings.GetString(23434) + clickScript + postBackReference
                    + ResourceStrings.GetString(20052);
                clickScript = string.Format(ScriptTemplates.AssignValueScript, view.ClickedItemFieldId, ResourceStrings.GetString(23411) + 2 + ResourceStrings.GetString(19882));
                string scrollDownLink = ResourceStrings.GetString(23434) + clickScript + postBackReference
                    + ResourceStrings.GetString(20052);

                // A new HtmlBuilder is created for each render. Scale is set to ZoomFactor so the
                // map area coordinates match the zoomed image pixels. Areas are also produced for
                // table cells and tree view items. The CreatingArea subscription lives only as
                // long as this builder, so handlers do not pile up across renders.
                global::IxvoTran.Diagramming.HtmlBuilder hb = new global::IxvoTran.Diagramming.HtmlBuilder(view.Diagram);
                hb.LinkTarget = view.LinkTarget;
                hb.AreasForTableCells = true;
                hb.AreasForTreeViewItems = true;
                hb.ExpandBtnHyperLink = expandLink;
                hb.ScrollUpHyperLink = scrollUpLink;
                hb.ScrollDownHyperLink = scrollDownLink;
                hb.Scale = view.ZoomFactor;
                hb.CreatingArea += new System.EventHandler<global::IxvoTran.Diagramming.AreaEventArgs>(view.OnCreatingArea);

                string mapId = view.ImageMapId;
                // With no MaxImageSize the whole diagram is one tile. Otherwise the maximum pixel
                // size is converted to document units, so the tile count can be computed against
                // the document bounds.
                global::System.Drawing.SizeF tileDocSize = view.MaxImageSize.IsEmpty ? view.Diagram.Bounds.Size : view.ClientToDoc(new global::System.Drawing.Rectangle(new global::System.Drawing.Point(), view.MaxImageSize)).Size;
                // Ceiling keeps a partial tile for any remainder. For example, a diagram 250
                // document units wide with tiles 100 units wide gives 3 columns, the last one
                // covering only 50 units.
                int columns = (int)global::System.Math.Ceiling(view.Diagram.Bounds.Width / tileDocSize.Width);
                int rows = (int)global::System.Math.Ceiling(view.Diagram.Bounds.Height / tileDocSize.Height);
                // finalDiagSize and tileSize are both in client pixels, while the row and column
                // counts above were computed in document units.
                global::System.Drawing.Size finalDiagSize = view.DocToClient(view.Diagram.Bounds).Size;
                global::System.Drawing.Size tileSize = view.MaxImageSize.IsEmpty ? finalDiagSize : view.MaxImageSize;
                global::System.Drawing.Rectangle tileRect;
                tileRect = new global::System.Drawing.Rectangle();
                // diagBounds spans the whole diagram in pixels and is used to clip the edge tiles.
                global::System.Drawing.Rectangle diagBounds = new global::System.Drawing.Rectangle(new global::System.Drawing.Point(), finalDiagSize);

                string imageBytesId = view.ImageBytesId;

                writer.Write(ResourceStrings.GetString(23457));
                // Writes the opening markup, filled with the total pixel width, the total pixel
                // height and the column count.
                writer.WriteLine(ResourceStrings.GetString(23536), finalDiagSize.Width, finalDiagSize.Height, columns);

                for (int i = 0; i < rows; i++) {
                    tileRect.Y = i * tileSize.Height;
                    tileRect.Height = tileSize.Height;
                    // Every row except the last gets the full tile height. The last row gets the
                    // remainder. For example, a 550-pixel-high diagram with 200-pixel tiles has 3
                    // rows, and the last is 550 - 2 * 200 = 150 pixels high.
                    writer.Write(ResourceStrings.GetString(23635),
                        (i < rows - 1) ? tileSize.Height : (finalDiagSize.Height - (rows - 1) * tileSize.Height));

                    for (int j = 0; j < columns; j++) {
                        // tileRect is reused, and Intersect shrinks it in place. X and Width must
                        // therefore be reset for every column, and Y and Height for every row,
                        // before clipping again.
                        tileRect.X = j * tileSize.Width;
                        tileRect.Width = tileSize.Width;
                        // Clipping narrows the last column and shortens the last row to the
                        // diagram's actual pixel size.
                        tileRect.Intersect(diagBounds);

                        // The tile key and the map id both add the row and then the column,
                        // separated by the same ResourceStrings separator. They are unique per
                        // tile within this view and cannot clash with the overview key, which has
                        // no suffix.
                        string tileBytesId = imageBytesId + ResourceStrings.GetString(21878) + i + ResourceStrings.GetString(21878) + j;
                        string tileMapId = mapId + ResourceStrings.GetString(21878) + i + ResourceStrings.GetString(21878) + j;
                        // The clipped pixel rectangle is converted back to document units. The
                        // same rectangle drives both the rendered tile and its image map, so the
                        // two stay aligned.
                        global::System.Drawing.RectangleF tileDocRect = view.ClientToDoc(tileRect);
                        // Each render overwrites the Session entry for the tile key. Only the key,
                        // not the bytes, reaches the page, through the image tag.
                        view.Page.Session[tileBytesId] = CreateImageBytes(view, tileDocRect, tileRect);
                        writer.Write(hb.CreateImageMap(tileMapId, tileDocRect));
                        writer.Write(ResourceStrings.GetString(23674));
                        // Both formats take the map id, image format, tile key and resolved
                        // image-generation URL. When ImageGenArguments is anything other than the
                        // empty string, including null, the second format is used and the
                        // arguments are added.
                        string imgTag = string.Format(ResourceStrings.GetString(23683), new object[] { tileMapId, view.ImageFormat, tileBytesId, view.ResolveUrl(view.ImageGenLocation) });
                        if (view.ImageGenArguments != "")
                            imgTag = string.Format(ResourceStrings.GetString(23861), new object[] { tileMapId, view.ImageFormat, tileBytesId, view.ResolveUrl(view.ImageGenLocation), view.ImageGenArguments });
                        writer.Write(imgTag);
                        writer.Write(ResourceStrings.GetString(24047));
                    }
                    writer.Write(ResourceStrings.GetString(24058));
                }
                writer.WriteLine(ResourceStrings.GetString(24069));

                // The stored scroll offsets are converted to client pixels. The startup script
                // assigns them to the element with the view's ClientID twice, wrapped in further
                // ResourceStrings fragments. Its key is UniqueID plus a suffix, so each view
                // registers its own script.
                string scrollX = view.ScrollToClient(view.ScrollX).ToString();
                string scrollY = view.ScrollToClient(view.ScrollY).ToString();
                string assignScrollX = string.Format(ScriptTemplates.AssignPropertyScript, view.ClientID, ResourceStrings.GetString(5283), scrollX);
                string assignScrollY = string.Format(ScriptTemplates.AssignPropertyScript, view.ClientID, ResourceStrings.GetString(5304), scrollY);
                ScriptRegistrar.RegisterStartupScript(view, view.UniqueID + ResourceStrings.GetString(24102),
                    string.Format(ResourceStrings.GetString(24117), view.ClientID)
                    + assignScrollX + assignScrollY
                    + string.Format(ResourceStrings.GetString(24210), scrollX, scrollY)
                    + ResourceStrings.GetString(24335)
                    + assignScrollX + assignScrollY + ResourceStrings.GetString(24388));

                // A second startup script, built around the clicked-item field's id, is registered
                // under its own per-view key.
                string clickedItemScript = string.Format(ResourceStrings.GetString(24409), view.ClickedItemFieldId);
                ScriptRegistrar.RegisterStartupScript(view, view.UniqueID + ResourceStrings.GetString(24585), clickedItemScript);
            } catch (System.Exception exc) { System.Diagnostics.Trace.WriteLine(exc.Message); }
        }

        /// <summary>
        /// Creates the node that matches the current Behavior, sized to the posted rectangle. Each
        /// Draw and Link pair of behaviors yields the same node kind. The shape, container, table,
        /// tree view and SVG branches create nodes through Diagram.Factory and do not call
        /// Nodes.Add here. The free-form and control branches add their nodes explicitly. For any
        /// other behavior nothing is created and false is returned.
        /// </summary>
        private bool OnCreateDiagItem(global::IxvoTran.Diagramming.WebForms.DiagramView view, global::System.Drawing.RectangleF bounds) {
            bool created = false;
            global::IxvoTran.Diagramming.DiagramItem item = null;

            if (view.Behavior == global::IxvoTran.Diagramming.Behavior.DrawShapes || view.Behavior == global::IxvoTran.Diagramming.Behavior.LinkShapes) {
                item = view.Diagram.Factory.CreateShapeNode(bounds);
                view.SetupItemBehavior(item);
                created = true;
            } else if (view.Behavior == global::IxvoTran.Diagramming.Behavior.DrawContainers || view.Behavior == global::IxvoTran.Diagramming.Behavior.LinkContainers) {
                item = view.Diagram.Factory.CreateContainerNode(bounds);
                view.SetupItemBehavior(item);
                created = true;
            } else if (view.Behavior == global::IxvoTran.Diagramming.Behavior.DrawTables || view.Behavior == global::IxvoTran.Diagramming.Behavior.LinkTables) {
                item = view.Diagram.Factory.CreateTableNode(bounds);
                view.SetupItemBehavior(item);
                created = true;
            } else if (view.Behavior == global::IxvoTran.Diagramming.Behavior.DrawTreeViews || view.Behavior == global::IxvoTran.Diagramming.Behavior.LinkTreeViews) {
                item = view.Diagram.Factory.CreateTreeViewNode(bounds);
                view.SetupItemBehavior(item);
                created = true;
            } else if (view.Behavior == global::IxvoTran.Diagramming.Behavior.DrawSvgNodes || view.Behavior == global::IxvoTran.Diagramming.Behavior.LinkSvgNodes) {
                item = view.Diagram.Factory.CreateSvgNode(bounds);
                view.SetupItemBehavior(item);
                created = true;
            } else if (view.Behavior == global::IxvoTran.Diagramming.Behavior.DrawFreeForms || view.Behavior == global::IxvoTran.Diagramming.Behavior.LinkFreeForms
                || view.Behavior == global::IxvoTran.Diagramming.Behavior.DrawFreeShapes || view.Behavior == global::IxvoTran.Diagramming.Behavior.LinkFreeShapes) {
                // The free-form outline is the rectangle's four corners, clockwise from the top
                // left. For example, bounds at (10, 20) with size 30 by 40 give the points (10,
                // 20), (40, 20), (40, 60) and (10, 60). Setting Closed before UpdateFromPoints
                // makes the outline a closed polygon.
                item = new global::IxvoTran.Diagramming.FreeFormNode(view.Diagram);
                global::IxvoTran.Diagramming.FreeFormNode freeFormNode = (global::IxvoTran.Diagramming.FreeFormNode)item;
                freeFormNode.Points.Add(new System.Drawing.PointF(bounds.X, bounds.Y));
                freeFormNode.Points.Add(new System.Drawing.PointF(bounds.Right, bounds.Y));
                freeFormNode.Points.Add(new System.Drawing.PointF(bounds.Right, bounds.Bottom));
                freeFormNode.Points.Add(new System.Drawing.PointF(bounds.X, bounds.Bottom));
                freeFormNode.Closed = true;
                freeFormNode.UpdateFromPoints();

                if (view.Behavior == global::IxvoTran.Diagramming.Behavior.DrawFreeShapes || view.Behavior == global::IxvoTran.Diagramming.Behavior.LinkFreeShapes) {
                    // For the FreeShapes behaviors, the drawn outline is matched against the
                    // diagram's FreeFormTargets, with DefaultShape passed as well. The resulting
                    // shape node is added in place of the free-form node.
                    global::IxvoTran.Diagramming.ShapeNode shapeNode = freeFormNode.MatchShape(view.Diagram.FreeFormTargets, view.Diagram.DefaultShape);
                    view.Diagram.Nodes.Add(shapeNode);
                    view.SetupItemBehavior(shapeNode);
                } else {
                    view.Diagram.Nodes.Add(freeFormNode);
                    view.SetupItemBehavior(freeFormNode);
                }

                created = true;
            } else if (view.Behavior == global::IxvoTran.Diagramming.Behavior.LinkedControls) {
                // CreateControlNode may return null, in which case nothing is added and false is
                // returned. The cast requires the returned item to be a DiagramNode.
                item = view.CreateControlNode();
                if (item != null) {
                    global::IxvoTran.Diagramming.DiagramNode node = (global::IxvoTran.Diagramming.DiagramNode)item;
                    node.Bounds = bounds;
                    view.Diagram.Nodes.Add(node);
                    view.SetupItemBehavior(item);
                    created = true;
                }
            }

            // With SelectAfterCreate on, the new item replaces the whole selection.
            if (view.Diagram.SelectAfterCreate && item != null) {
                view.Diagram.Selection.Clear();
                view.Diagram.Selection.AddItem(item);
            }
            return created;
        }

        /// <summary>
        /// Creates a link from the node under org to the node under dest, substituting Dummy where
        /// no node is found. A link with a Dummy end is made only when AllowUnconnectedLinks is
        /// set. A link between real nodes needs AllowSelfLoops when both ends are the same node. It
        /// also needs AllowLinksRepeat, or no existing link between the two nodes. The
        /// LinkedControls behavior uses CreateItemLinkLocked, which may return null and leave the
        /// link uncreated.
        /// </summary>
        private bool OnCreateDiagItem(global::IxvoTran.Diagramming.WebForms.DiagramView view, global::System.Drawing.PointF org, global::System.Drawing.PointF dest) {
            bool created = false;
            global::IxvoTran.Diagramming.DiagramLink link = null;
            global::IxvoTran.Diagramming.DiagramNode originNode = view.Diagram.GetNodeAt(org);
            if (originNode == null)
                originNode = view.Diagram.Dummy;
            global::IxvoTran.Diagramming.DiagramNode destinationNode = view.Diagram.GetNodeAt(dest);
            if (destinationNode == null)
                destinationNode = view.Diagram.Dummy;

            if (originNode == view.Diagram.Dummy || destinationNode == view.Diagram.Dummy) {
                if (view.Diagram.AllowUnconnectedLinks) {
                    // The last argument of CreateConnectionPoint is false for the origin end and
                    // true for the destination end, and org and dest keep the exact points where
                    // the drag started and ended.
                    link = view.Behavior == global::IxvoTran.Diagramming.Behavior.LinkedControls ? view.CreateItemLinkLocked() : new global::IxvoTran.Diagramming.DiagramLink(view.Diagram);

                    if (link != null) {
                        link.SetOrgAndDest(originNode.CreateConnectionPoint(link, org, false),
                            destinationNode.CreateConnectionPoint(link, dest, true));
                        view.Diagram.Links.Add(link);
                    }
                }
            } else if (view.Diagram.AllowSelfLoops || (originNode != destinationNode)) {
                // test for multiple links between the same nodes
                if (view.Diagram.AllowLinksRepeat || (!view.Diagram.AllowLinksRepeat && !view.LinkExists(originNode, destinationNode))) {
                    link = view.Behavior == global::IxvoTran.Diagramming.Behavior.LinkedControls ? view.CreateItemLinkLocked() : new global::IxvoTran.Diagramming.DiagramLink(view.Diagram);
                }

                if (link != null) {
                    link.SetOrgAndDest(originNode.CreateConnectionPoint(link, org, false),
                        destinationNode.CreateConnectionPoint(link, dest, true));
                    view.Diagram.Links.Add(link);
                }
            }

            // Only a link that was actually made gets its behavior set up and counts as created.
            if (link != null) {
                view.SetupItemBehavior(link);
                created = true;
            }

            if (view.Diagram.SelectAfterCreate && link != null) {
                view.Diagram.Selection.Clear();
                view.Diagram.Selection.AddItem(link);
            }

            return created;
        }

        /// <summary>
        /// Replays a node resize or move on the server. The client sends a handle index, and
        /// NodeHandleType values are powers of two. For example, index 3 becomes Math.Pow(2, 3) =
        /// 8, whose string "8" Enum.Parse turns into the value 8. Without selected nodes, nothing
        /// changes and false is returned.
        /// </summary>
        private bool OnAdjustmentStart(global::IxvoTran.Diagramming.WebForms.DiagramView view, global::System.Drawing.PointF org, global::System.Drawing.PointF dest, int handleIndex) {
            bool handled = false;
            global::IxvoTran.Diagramming.NodeAdjustmentHandle handle = new global::IxvoTran.Diagramming.NodeAdjustmentHandle((global::IxvoTran.Diagramming.NodeHandleType)global::System.Enum.Parse(typeof(global::IxvoTran.Diagramming.NodeHandleType), global::System.Math.Pow(2, handleIndex).ToString()));

            if (view.Diagram.Selection.Nodes.Count > 0) {
                if (view.Diagram.Selection.Nodes.Count == 1) {
                    //if only one item is selected adjust it
                    global::IxvoTran.Diagramming.DiagramNode node = view.Diagram.Selection.Nodes[0];
                    // The whole drag, from org to dest, runs as one Start, Update and Complete
                    // sequence on the server.
                    global::IxvoTran.Diagramming.InteractionState state = new global::IxvoTran.Diagramming.InteractionState(node, handle, global::IxvoTran.Diagramming.Action.Modify);
                    state.Start(org, view.Diagram);
                    state.Update(dest, view.Diagram);
                    state.Complete(dest, view.Diagram);

                    // With AutoResize enabled, the diagram is grown to fit the adjusted node after
                    // the change completes.
                    if (view.Diagram.AutoResize != global::IxvoTran.Diagramming.AutoResize.None)
                        view.Diagram.ResizeToFitItem(node);

                    // Records the adjusted node with its final point and handle index in a Triplet
                    // on the view.
                    view.SetAdjustedItems(new global::System.Web.UI.Triplet(node, dest, handleIndex));
                } else {
                    //multiple nodes are selected adjust them together
                    global::IxvoTran.Diagramming.InteractionState state = new global::IxvoTran.Diagramming.InteractionState(view.Diagram.Selection, handle, global::IxvoTran.Diagramming.Action.Modify);
                    state.Start(org, view.Diagram);
                    state.Update(dest, view.Diagram);
                    state.Complete(dest, view.Diagram);

                    for (int i = 0; i < view.Diagram.Selection.Nodes.Count; i++) {
                        global::IxvoTran.Diagramming.DiagramNode node = view.Diagram.Selection.Nodes[i];

                        if (view.Diagram.AutoResize != global::IxvoTran.Diagramming.AutoResize.None)
                            view.Diagram.ResizeToFitItem(node);

                        view.SetAdjustedItems(new global::System.Web.UI.Triplet(node, dest, handleIndex));
                    }
                }

                handled = true;
            }

            return handled;
        }

        /// <summary>
        /// Moves one control point of the most recently selected link to dest. Moving an end point,
        /// index 0 or the last index, re-targets that end to the node under dest. That follows the
        /// same unconnected, self-loop and repeat rules as link creation, and a violation returns
        /// false with no change. Interior points move without checks. An index outside
        /// ControlPoints throws.
        /// </summary>
        private bool OnAdjustLink(global::IxvoTran.Diagramming.WebForms.DiagramView view, global::System.Drawing.PointF dest, int index) {
            bool handled = false;

            if (view.Diagram.Selection.Links.Count > 0) {
                global::IxvoTran.Diagramming.LinkAdjustmentHandle handle = new global::IxvoTran.Diagramming.LinkAdjustmentHandle(index);
                global::IxvoTran.Diagramming.DiagramLink link = view.Diagram.Selection.Links[view.Diagram.Selection.Links.Count - 1];

                System.Drawing.PointF org = link.ControlPoints[index];
                global::IxvoTran.Diagramming.DiagramNode origNode = link.Origin;
                global::IxvoTran.Diagramming.DiagramNode destNode = link.Destination;
                // For example, on a link with four control points, index 0 moves the origin, index
                // 3 moves the destination, and indexes 1 and 2 skip these checks. On a two-point
                // link both indexes are ends.
                if (index == 0 || index == link.ControlPoints.Count - 1) {
                    global::IxvoTran.Diagramming.DiagramNode targetNode = view.Diagram.GetNodeAt(dest);
                    if (targetNode == null)
                        targetNode = view.Diagram.Dummy;

                    if (targetNode == view.Diagram.Dummy && !view.Diagram.AllowUnconnectedLinks)
                        return false;

                    if (index == 0)
                        origNode = targetNode;

                    if (index == link.ControlPoints.Count - 1)
                        destNode = targetNode;

                    if (origNode == destNode) {
                        if (!view.Diagram.AllowSelfLoops)
                            return false;
                    }

                    // LinkExists is asked about the tentative end pair. When it reports a link and
                    // repeats are disallowed, the adjustment is refused.
                    if (view.LinkExists(origNode, destNode)) {
                        if (!view.Diagram.AllowLinksRepeat)
                            return false;
                    }
                }

                // The start point of the interaction is the control point's current position, so
                // the replay covers the exact move from there to dest.
                global::IxvoTran.Diagramming.InteractionState state = new global::IxvoTran.Diagramming.InteractionState(link, handle, global::IxvoTran.Diagramming.Action.Modify);
                state.Start(org, view.Diagram);
                state.Update(dest, view.Diagram);
                state.Complete(dest, view.Diagram);
                view.SetAdjustedItems(new global::System.Web.UI.Triplet(link, dest, index));
                handled = true;
            }

            return handled;
        }

        /// <summary>
        /// Replaces the text of the item at index in Diagram.Items and reports the old and new
        /// text. Types are matched exactly with GetType, so an item of any other type, including a
        /// subclass, keeps its text, and oldText stays null. A table cell edit is reported through
        /// SetCellTextChanged and returns early. Every other path ends in SetTextChanged. The
        /// method always returns true.
        /// </summary>
        private bool OnEditText(global::IxvoTran.Diagramming.WebForms.DiagramView view, int index, int row, int column, string newText) {
            string oldText = null;
            global::IxvoTran.Diagramming.DiagramItem item = view.Diagram.Items[index];
            if (item.GetType() == typeof(global::IxvoTran.Diagramming.DiagramLink)) {
                oldText = ((global::IxvoTran.Diagramming.DiagramLink)item).Text;
                ((global::IxvoTran.Diagramming.DiagramLink)item).Text = newText;
            } else if (item.GetType() == typeof(global::IxvoTran.Diagramming.ShapeNode)) {
                oldText = ((global::IxvoTran.Diagramming.ShapeNode)item).Text;
                ((global::IxvoTran.Diagramming.ShapeNode)item).Text = newText;
            } else if (item.GetType() == typeof(global::IxvoTran.Diagramming.SvgNode)) {
                oldText = ((global::IxvoTran.Diagramming.SvgNode)item).Text;
                ((global::IxvoTran.Diagramming.SvgNode)item).Text = newText;
            } else if (item.GetType() == typeof(global::IxvoTran.Diagramming.TableNode)) {
                // Row and column both -1 select the table caption. Any other pair addresses a
                // cell.
                if (row == -1 && column == -1) {
                    oldText = ((global::IxvoTran.Diagramming.TableNode)item).Caption;
                    ((global::IxvoTran.Diagramming.TableNode)item).Caption = newText;
                } else {
                    // The table indexer takes the column first, then the row.
                    global::IxvoTran.Diagramming.TableNode.Cell cell = ((global::IxvoTran.Diagramming.TableNode)item)[column, row];
                    oldText = cell.Text;
                    cell.Text = newText;

                    // The cell's position is reported with its old and new text, and
                    // SetTextChanged is not called for cell edits.
                    CellPosition cellPosition = new CellPosition(cell, column, row);
                    view.SetCellTextChanged(new global::System.Web.UI.Triplet(cellPosition, oldText, newText));

                    return true;
                }
            } else if (item.GetType() == typeof(global::IxvoTran.Diagramming.ContainerNode)) {
                oldText = ((global::IxvoTran.Diagramming.ContainerNode)item).Caption;
                ((global::IxvoTran.Diagramming.ContainerNode)item).Caption = newText;
            } else if (item.GetType() == typeof(global::IxvoTran.Diagramming.TreeViewNode)) {
                // Row -1 selects the tree view caption. Any other row indexes the flattened list
                // from GetAllItems, not just the top-level items.
                if (row == -1) {
                    oldText = ((global::IxvoTran.Diagramming.TreeViewNode)item).Caption;
                    ((global::IxvoTran.Diagramming.TreeViewNode)item).Caption = newText;
                } else {
                    oldText = ((global::IxvoTran.Diagramming.TreeViewNode)item).GetAllItems()[row].Text;
                    ((global::IxvoTran.Diagramming.TreeViewNode)item).GetAllItems()[row].Text = newText;
                }
            } else if (item.GetType() == typeof(global::IxvoTran.Diagramming.FreeFormNode)) {
                oldText = ((global::IxvoTran.Diagramming.FreeFormNode)item).Text;
                ((global::IxvoTran.Diagramming.FreeFormNode)item).Text = newText;
            }

            view.SetTextChanged(new global::System.Web.UI.Triplet(item, oldText, newText));
            return true;
        }

        /// <summary>
        /// Deletes items only when their RuntimeIndex appears in the id list posted by the client.
        /// DeleteActiveItem deletes at most the active item. DeleteSelectedItems deletes each
        /// listed item in the selection. Any other DelKeyAction deletes nothing and returns false.
        /// </summary>
        private bool OnDelKeyPress(global::IxvoTran.Diagramming.WebForms.DiagramView view, global::System.Collections.Generic.List<int> runtimeIds) {
            bool deleted = false;

            if (view.DelKeyAction == global::IxvoTran.Diagramming.WebForms.DelKeyAction.DeleteActiveItem) {
                global::IxvoTran.Diagramming.DiagramItem activeItem = view.Diagram.ActiveItem;
                if (activeItem != null && runtimeIds.Contains(activeItem.RuntimeIndex)) {
                    view.DeleteItem(activeItem);
                    return true;
                }
            }

            if (view.DelKeyAction == global::IxvoTran.Diagramming.WebForms.DelKeyAction.DeleteSelectedItems) {
                // Walking the selection from the end keeps the remaining indexes valid if
                // DeleteItem shrinks the selection.
                for (int i = view.Diagram.Selection.Items.Count - 1; i >= 0; i--) {
                    global::IxvoTran.Diagramming.DiagramItem item = view.Diagram.Selection.Items[i];
                    if (runtimeIds.Contains(item.RuntimeIndex)) {
                        view.DeleteItem(item);
                        deleted = true;
                    }
                }
            }

            return deleted;
        }

        /// <summary>
        /// Rubber-band selection. The selection is always cleared first. Every unlocked item whose
        /// bounds intersect the rectangle is then added, so touching the rectangle is enough and
        /// full containment is not needed. The method returns false when nothing was added, leaving
        /// the selection empty.
        /// </summary>
        private bool OnAreaTest(global::IxvoTran.Diagramming.WebForms.DiagramView view, global::System.Drawing.RectangleF rect) {
            bool selected = false;

            view.Diagram.Selection.Clear();
            global::IxvoTran.Diagramming.DiagramItemCollection items = view.Diagram.Items;
            for (int i = 0; i < items.Count; i++) {
                if (items[i].GetBounds().IntersectsWith(rect)) {
                    if (!items[i].Locked) {
                        view.Diagram.Selection.AddItem(items[i]);
                        selected = true;
                    }
                }
            }

            return selected;
        }

        /// <summary>
        /// Toggles the item under the cursor. Nothing is there: no change. Already selected: it is
        /// removed. Otherwise it is added, after clearing the other items when multiple selection
        /// is off.
        /// </summary>
        private void OnToggleSelection(global::IxvoTran.Diagramming.WebForms.DiagramView view, global::System.Drawing.PointF cursorPos) {
            global::IxvoTran.Diagramming.DiagramItem item = view.Diagram.GetItemAt(cursorPos, false);
            if (item == null)
                return;
            if (item.Selected) {
                view.Diagram.Selection.RemoveItem(item);
                return;
            }
            if (!view.Diagram.Selection.AllowMultipleSelection) {
                view.Diagram.Selection.Clear();
            }
            view.Diagram.Selection.AddItem(item);
        }

        /// <summary>
        /// Creates a shape node of the given size centred on CursorPos and then snaps it to the
        /// grid. For example, a cursor at (100, 50) and size 40 by 20 give bounds (80, 40, 40, 20)
        /// before alignment. An empty shapeId returns false. Any other id returns true.
        /// </summary>
        private bool OnInsertShape(global::IxvoTran.Diagramming.WebForms.DiagramView view, global::System.Drawing.SizeF size, string shapeId) {
            if (shapeId == "")
                return false;

            global::System.Drawing.RectangleF bounds = new System.Drawing.RectangleF(view.CursorPos.X - size.Width / 2, view.CursorPos.Y - size.Height / 2, size.Width, size.Height);
            bounds = AlignRectToGrid(view, bounds);
            global::IxvoTran.Diagramming.ShapeNode node = view.Diagram.Factory.CreateShapeNode(bounds, global::IxvoTran.Diagramming.Shape.FromId(shapeId));
            view.SetupItemBehavior(node);

            if (view.Diagram.SelectAfterCreate) {
                if (node != null) {
                    view.Diagram.Selection.Clear();
                    view.Diagram.Selection.AddItem(node);
                }
            }

            return true;
        }

        /// <summary>
        /// Places a node deserialized from the AJAX data, centred on the cursor and grid-aligned,
        /// using the same arithmetic as OnInsertShape. A null node is not added and false is
        /// returned.
        /// </summary>
        private bool OnInsertItem(global::IxvoTran.Diagramming.WebForms.DiagramView view, global::System.Drawing.SizeF size, global::IxvoTran.Diagramming.DiagramNode node) {
            global::System.Drawing.RectangleF bounds = new System.Drawing.RectangleF(view.CursorPos.X - size.Width / 2, view.CursorPos.Y - size.Height / 2, size.Width, size.Height);
            bounds = AlignRectToGrid(view, bounds);

            if (node != null) {
                node.SetBounds(bounds, true, true);
                view.Diagram.Nodes.Add(node);
                view.SetupItemBehavior(node);

                if (view.Diagram.SelectAfterCreate && node != null) {
                    view.Diagram.Selection.Clear();
                    view.Diagram.Selection.AddItem(node);
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Turns a postback into diagram changes. The serializer is configured with the page's
        /// ItemTypeResolver, the DiagramView length and recursion limits, converters for every node
        /// kind, links, bounds, points and brushes, and any custom converters the resolver holds.
        /// The JS field is applied first, then selection is restored, then one AJAX action runs.
        /// Scroll offsets are read every time. The clicked item is parsed only when no action was
        /// handled.
        /// </summary>
        public override bool LoadPostData(global::IxvoTran.Diagramming.WebForms.DiagramView view, string eventArgument, global::System.Collections.Specialized.NameValueCollection postData) {
            bool handled = false;
            global::IxvoTran.Diagramming.WebForms.ItemTypeResolver resolver = global::IxvoTran.Diagramming.WebForms.ItemTypeResolver.GetResolver(view.Page);
            global::System.Web.Script.Serialization.JavaScriptSerializer serializer = new global::System.Web.Script.Serialization.JavaScriptSerializer(resolver);
            serializer.MaxJsonLength = global::IxvoTran.Diagramming.WebForms.DiagramView.MaxJsonLength;
            serializer.RecursionLimit = global::IxvoTran.Diagramming.WebForms.DiagramView.RecursionLimit;
            serializer.RegisterConverters(
                new global::System.Web.Script.Serialization.JavaScriptConverter[] {
                    new global::IxvoTran.Diagramming.WebForms.DiagramNodeConverter(view),
                    new global::IxvoTran.Diagramming.WebForms.DiagramLinkConverter(view),
                    new global::IxvoTran.Diagramming.WebForms.ShapeNodeConverter(view),
                    new global::IxvoTran.Diagramming.WebForms.TableNodeConverter(view),
                    new global::IxvoTran.Diagramming.WebForms.ContainerNodeConverter(view),
                    new global::IxvoTran.Diagramming.WebForms.TreeViewNodeConverter(view),
                    new global::IxvoTran.Diagramming.WebForms.SvgNodeConverter(view),
                    new global::IxvoTran.Diagramming.WebForms.FreeFormNodeConverter(view),
                }
            );
            serializer.RegisterConverters(
                new global::System.Web.Script.Serialization.JavaScriptConverter[] {
                    new global::IxvoTran.Diagramming.WebForms.BoundsConverter()
                }
            );
            serializer.RegisterConverters(
                new global::System.Web.Script.Serialization.JavaScriptConverter[] {
                    new global::IxvoTran.Diagramming.WebForms.PointConverter()
                }
            );
            serializer.RegisterConverters(
                new global::System.Web.Script.Serialization.JavaScriptConverter[] {
                    new global::IxvoTran.Diagramming.WebForms.BrushConverter()
                }
            );
            //custom serialization
            if (resolver.Converters != null)
                serializer.RegisterConverters(resolver.Converters);

            // The deserialized object is discarded. The converters were built with this view, and
            // view.ItemProperties is read right after this call.
            string json = System.Web.HttpUtility.HtmlDecode(postData[view.JSField]);
            if (!string.IsNullOrEmpty(json)) {
                serializer.DeserializeObject(json);
            }

            //restore selection
            foreach (global::IxvoTran.Diagramming.DiagramItem item in view.Diagram.Items) {
                if (view.ItemProperties.ContainsKey(item)) {
                    global::System.Collections.Generic.Dictionary<object, object> properties = view.ItemProperties[item];
                    if (properties.ContainsKey(ResourceStrings.GetString(8268)))
                        item.Selected = (bool)properties[ResourceStrings.GetString(8268)];
                }
            }

            //handle ajax callback
            json = System.Web.HttpUtility.HtmlDecode(postData[view.AjaxField]);
            if (!string.IsNullOrEmpty(json)) {
                // The AJAX JSON is expected to be an object. Its values are loosely typed, which
                // is why the calls below serialize each value again and then deserialize it with
                // the registered converters to get a typed struct.
                global::System.Collections.Generic.IDictionary<string, object> data = serializer.DeserializeObject(json) as global::System.Collections.Generic.IDictionary<string, object>;
                if (data.ContainsKey(ResourceStrings.GetString(24598))) {
                    global::System.Drawing.PointF cursorPos = serializer.Deserialize<global::System.Drawing.PointF>(serializer.Serialize(data[ResourceStrings.GetString(24598)]));
                    // The cursor is stored in document coordinates before dispatch, because the
                    // link, adjust, select, toggle and insert handlers read view.CursorPos.
                    view.CursorPos = view.ClientToDoc(cursorPos);
                }

                // The action key must be present. Any non-empty action gives the view client
                // focus.
                string action = data[ResourceStrings.GetString(24611)].ToString();
                if (action != "")
                    view.ClientFocus = true;

                // Actions are compared with ResourceStrings values in order, so the first match
                // runs. An unknown action does nothing, and handled stays false. Rectangle actions
                // convert client pixels to document units and then snap to the grid before the
                // handler runs.
                if (action == ResourceStrings.GetString(24624)) {
                    global::System.Drawing.RectangleF bounds = serializer.Deserialize<global::System.Drawing.RectangleF>(serializer.Serialize(data[ResourceStrings.GetString(14432)]));
                    global::System.Drawing.RectangleF docBounds = AlignRectToGrid(view, view.ClientToDoc(bounds));
                    handled = OnCreateDiagItem(view, docBounds);
                } else if (action == ResourceStrings.GetString(24641)) {
                    global::System.Drawing.PointF origin = serializer.Deserialize<global::System.Drawing.PointF>(serializer.Serialize(data[ResourceStrings.GetString(24658)]));
                    // The link runs from the posted origin to the cursor. Both points are
                    // converted to document coordinates.
                    handled = OnCreateDiagItem(view, view.ClientToDoc(origin), view.CursorPos);
                } else if (action == ResourceStrings.GetString(24679)) {
                    global::System.Drawing.PointF origin = serializer.Deserialize<global::System.Drawing.PointF>(serializer.Serialize(data[ResourceStrings.GetString(24658)]));
                    // The unboxing cast requires the posted handle index to have been deserialized
                    // as an int.
                    handled = OnAdjustmentStart(view, view.ClientToDoc(origin), view.CursorPos, (int)data[ResourceStrings.GetString(24700)]);
                } else if (action == ResourceStrings.GetString(24723)) {
                    handled = OnAdjustLink(view, view.CursorPos, (int)data[ResourceStrings.GetString(24700)]);
                } else if (action == ResourceStrings.GetString(24744)) {
                    global::System.Collections.Generic.List<int> runtimeIds = serializer.Deserialize<global::System.Collections.Generic.List<int>>(serializer.Serialize(data[ResourceStrings.GetString(5085)]));
                    handled = OnDelKeyPress(view, runtimeIds);
                } else if (action == ResourceStrings.GetString(24767)) {
                    global::System.Drawing.SizeF size = serializer.Deserialize<global::System.Drawing.SizeF>(serializer.Serialize(data[ResourceStrings.GetString(18069)]));
                    handled = OnInsertShape(view, size, data[ResourceStrings.GetString(24786)].ToString());
                } else if (action == ResourceStrings.GetString(24801)) {
                    global::System.Drawing.SizeF size = serializer.Deserialize<global::System.Drawing.SizeF>(serializer.Serialize(data[ResourceStrings.GetString(18069)]));
                    // The node value has already been built by the serializer's resolver and
                    // converters. The cast requires a DiagramNode.
                    handled = OnInsertItem(view, size, (global::IxvoTran.Diagramming.DiagramNode)data[ResourceStrings.GetString(24820)]);
                } else if (action == ResourceStrings.GetString(24829)) {
                    view.Diagram.Selection.Clear();
                    // Replaces the selection with the item under the cursor, passing true to
                    // GetItemAt, unlike the toggle path, which passes false.
                    view.Diagram.Selection.AddItem(view.Diagram.GetItemAt(view.CursorPos, true));
                } else if (action == ResourceStrings.GetString(24854)) {
                    view.Diagram.Selection.Clear();
                } else if (action == ResourceStrings.GetString(24883)) {
                    OnToggleSelection(view, view.CursorPos);
                } else if (action == ResourceStrings.GetString(24914)) {
                    global::System.Drawing.RectangleF bounds = serializer.Deserialize<global::System.Drawing.RectangleF>(serializer.Serialize(data[ResourceStrings.GetString(14432)]));
                    global::System.Drawing.RectangleF docBounds = AlignRectToGrid(view, view.ClientToDoc(bounds));
                    handled = OnAreaTest(view, docBounds);
                } else if (action == ResourceStrings.GetString(24937)) {
                    // The item index, row, column and text all come from the AJAX data. The edit
                    // counts as handled whatever OnEditText does.
                    OnEditText(view, (int)data[ResourceStrings.GetString(15028)], (int)data[ResourceStrings.GetString(5210)], (int)data[ResourceStrings.GetString(5223)], data[ResourceStrings.GetString(7288)].ToString());
                    handled = true;
                } else if (action == ResourceStrings.GetString(24952)) {
                    // The clipboard, selection and zoom actions leave handled false, so
                    // clicked-item parsing below still runs for them. Paste passes offsets of 5 on
                    // both axes.
                    view.CopyToClipboard(false, true);
                } else if (action == ResourceStrings.GetString(24961)) {
                    view.PasteFromClipboard(5f, 5f, true);
                } else if (action == ResourceStrings.GetString(24972)) {
                    view.CutToClipboard(false, true);
                } else if (action == ResourceStrings.GetString(24979)) {
                    view.SetZoomLevel((int)data[ResourceStrings.GetString(5356)]);
                }
            }

            // Scroll offsets are read on every postback. The values are parsed as
            // invariant-culture floats, truncated to int, and converted by ScrollFromClient before
            // being stored.
            view.ScrollX = view.ScrollFromClient((int)global::System.Convert.ToSingle(postData[view.ScrollLeftFieldId], global::System.Globalization.CultureInfo.InvariantCulture));
            view.ScrollY = view.ScrollFromClient((int)global::System.Convert.ToSingle(postData[view.ScrollTopFieldId], global::System.Globalization.CultureInfo.InvariantCulture));
            // A handled AJAX action returns true here, so the clicked-item field is ignored for
            // that postback.
            if (handled)
                return true;
            string clickedItem = postData[view.ClickedItemFieldId];
            if (!string.IsNullOrEmpty(clickedItem)) {
                // The value holds four colon-separated parts: z-index, column, row and
                // ClickedPart. For example, "4:1:2:" followed by a part name gives ZIndex 4,
                // Column 1 and Row 2. The last part must parse as a ClickedPart name or number.
                string[] parts = clickedItem.Split(':');
                view.ZIndex = global::System.Convert.ToInt32(parts[0], global::System.Globalization.CultureInfo.InvariantCulture);
                view.Column = global::System.Convert.ToInt32(parts[1], global::System.Globalization.CultureInfo.InvariantCulture);
                view.Row = global::System.Convert.ToInt32(parts[2], global::System.Globalization.CultureInfo.InvariantCulture);
                view.DiagramViewClickedPart = (global::IxvoTran.Diagramming.WebForms.DiagramView.ClickedPart)global::System.Enum.Parse(typeof(global::IxvoTran.Diagramming.WebForms.DiagramView.ClickedPart), parts[3]);

                // get the button
                string clickedButton = postData[view.ClickedButtonFieldId];
                if (!string.IsNullOrEmpty(clickedButton)) {
                    // A posted button value of 2 means the right button. Any other number, or an
                    // empty field, means the left button.
                    view.Button = (global::System.Convert.ToInt32(clickedButton, global::System.Globalization.CultureInfo.InvariantCulture) == 2) ? global::IxvoTran.Diagramming.MouseButton.Right :
                        global::IxvoTran.Diagramming.MouseButton.Left;
                } else {
                    view.Button = global::IxvoTran.Diagramming.MouseButton.Left;
                }
                handled = true;
            }
            return handled;
        }

        /// <summary>
        /// Snaps both corners of the rectangle to the grid independently when AlignToGrid is on, so
        /// position and size both land on grid lines. If both corners of a narrow rectangle snap to
        /// the same line, the zero width or height is replaced with one grid step, so a node is
        /// never created empty.
        /// </summary>
        private System.Drawing.RectangleF AlignRectToGrid(global::IxvoTran.Diagramming.WebForms.DiagramView view, global::System.Drawing.RectangleF bounds) {
            System.Drawing.RectangleF result = bounds;
            if (view.Diagram.AlignToGrid) {
                System.Drawing.PointF topLeft = view.Diagram.AlignPointToGrid(bounds.Location);
                System.Drawing.PointF bottomRight = view.Diagram.AlignPointToGrid(new System.Drawing.PointF(bounds.X + bounds.Width, bounds.Y + bounds.Height));
                result = System.Drawing.RectangleF.FromLTRB(topLeft.X, topLeft.Y, bottomRight.X, bottomRight.Y);

                if (result.Width == 0)
                    result.Width = (float)view.Diagram.GridSizeX;

                if (result.Height == 0)
                    result.Height = (float)view.Diagram.GridSizeY;
            }
            return result;
        }

        /// <summary>
        /// Renders the overview as a one-cell table around a container whose id is the overview's
        /// ClientID plus a suffix. The container holds a thumbnail of the whole diagram at
        /// ImageSize. The three RenderEndTag calls close the cell, the row and the table, in
        /// reverse order of opening.
        /// </summary>
        public override void Render(global::IxvoTran.Diagramming.WebForms.Overview overview, global::System.Web.UI.HtmlTextWriter writer) {
            string imageHtml = CreateImageHtml(overview.DiagramView, overview.ImageSize.Width, overview.ImageSize.Height);
            writer.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Cellpadding, ResourceStrings.GetString(19680));
            writer.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Cellspacing, ResourceStrings.GetString(19680));
            writer.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Border, ResourceStrings.GetString(19680));
            writer.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Height, ResourceStrings.GetString(24988));
            writer.RenderBeginTag(System.Web.UI.HtmlTextWriterTag.Table);
            writer.RenderBeginTag(System.Web.UI.HtmlTextWriterTag.Tr);
            writer.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Align, ResourceStrings.GetString(24997));
            writer.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Valign, ResourceStrings.GetString(25010));
            writer.RenderBeginTag(System.Web.UI.HtmlTextWriterTag.Td);

            string containerId = overview.ClientID + ResourceStrings.GetString(25023);
            string expandScript = ResourceStrings.GetString(25054);
            writer.Write(string.Format(ResourceStrings.GetString(25356),
                new object[] { containerId, overview.ImageSize.Height, overview.ImageSize.Width, expandScript, imageHtml }));
            writer.RenderEndTag();
            writer.RenderEndTag();
            writer.RenderEndTag();
        }

        /// <summary>
        /// Renders the whole diagram, converting its pixel size back to document units, and scales
        /// it to width by height for the overview. The bytes go to Session under the bare
        /// ImageBytesId. Tile keys always add a row and column suffix, so the two never collide.
        /// </summary>
        private string CreateImageHtml(global::IxvoTran.Diagramming.WebForms.DiagramView view, int width, int height) {
            string imageBytesId = view.ImageBytesId;
            global::System.Drawing.Size diagramSize = view.DocToClient(view.Diagram.Bounds).Size;
            global::System.Drawing.Rectangle clientBounds = new global::System.Drawing.Rectangle(0, 0, diagramSize.Width, diagramSize.Height);

            global::System.Drawing.RectangleF docBounds = view.ClientToDoc(clientBounds);
            view.Page.Session[imageBytesId] = CreateImageBytes(view, docBounds, clientBounds, width, height);

            string imgTag = string.Format(ResourceStrings.GetString(25465), view.ImageFormat, imageBytesId, view.ResolveUrl(view.ImageGenLocation));
            // As with the tiles, any ImageGenArguments value other than the empty string selects
            // the longer format that adds the arguments.
            if (view.ImageGenArguments != "")
                imgTag = string.Format(ResourceStrings.GetString(25512), new object[] { view.ImageFormat, imageBytesId, view.ResolveUrl(view.ImageGenLocation), view.ImageGenArguments });

            return imgTag;
        }

        /// <summary>
        /// Renders the shape palette as a table. The cell padding comes from IconMargin.Height. One
        /// codec and quality setting is shared by every icon. With no ShapeLibraryLocation, the
        /// built-in shapes are listed and arrowheads are skipped. Otherwise every shape of the
        /// loaded library is rendered without filtering.
        /// </summary>
        public override void Render(global::IxvoTran.Diagramming.WebForms.ShapeListBox shapeList, global::System.Web.UI.HtmlTextWriter writer) {
            writer.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Cellpadding, shapeList.IconMargin.Height.ToString());
            writer.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Cellspacing, ResourceStrings.GetString(19680));
            writer.RenderBeginTag(System.Web.UI.HtmlTextWriterTag.Table);

            global::System.Drawing.Imaging.ImageCodecInfo codec = GetCodec(shapeList.ImageFormat);
            global::System.Drawing.Imaging.EncoderParameters ep = new System.Drawing.Imaging.EncoderParameters(1);
            ep.Param[0] = new System.Drawing.Imaging.EncoderParameter(System.Drawing.Imaging.Encoder.Quality, (long)shapeList.ImageQuality);

            if (shapeList.ShapeLibraryLocation == "") {
                foreach (global::IxvoTran.Diagramming.Shape shape in global::IxvoTran.Diagramming.Shape.Shapes) {
                    if (shape.IsArrowhead) continue;

                    shapeList.RenderShapeItem(shape, writer, codec, ep);
                }
            } else {
                // The library location is resolved as a URL and loaded on each render.
                global::IxvoTran.Diagramming.ShapeLibrary library = global::IxvoTran.Diagramming.ShapeLibrary.LoadFrom(shapeList.ResolveUrl(shapeList.ShapeLibraryLocation));
                for (int i = 0; i < library.Shapes.Length; i++) {
                    shapeList.RenderShapeItem(library.Shapes[i], writer, codec, ep);
                }
            }

            writer.RenderEndTag();
        }

        /// <summary>
        /// Adds style attributes to the writer for the next tag written. Default width and height
        /// apply only where the control has none. The horizontal and vertical overflow values are
        /// the same two ResourceStrings values used elsewhere.
        /// </summary>
        public override void RenderFooter(global::IxvoTran.Diagramming.WebForms.ShapeListBox shapeList, System.Web.UI.HtmlTextWriter writer) {
            if (shapeList.Height.IsEmpty)
                writer.AddStyleAttribute(System.Web.UI.HtmlTextWriterStyle.Height, ResourceStrings.GetString(9607));
            if (shapeList.Width.IsEmpty)
                writer.AddStyleAttribute(System.Web.UI.HtmlTextWriterStyle.Width, ResourceStrings.GetString(9607));
            writer.AddStyleAttribute(System.Web.UI.HtmlTextWriterStyle.OverflowX, ResourceStrings.GetString(2799));
            writer.AddStyleAttribute(System.Web.UI.HtmlTextWriterStyle.OverflowY, ResourceStrings.GetString(2812));
        }

        /// <summary>
        /// The node list needs only its JSON hidden field, which LoadPostData reads on postback.
        /// </summary>
        public override void RegisterScripts(global::IxvoTran.Diagramming.WebForms.NodeListView nodeList) {
            nodeList.Page.ClientScript.RegisterHiddenField(nodeList.JSFieldId, "");
        }

        /// <summary>
        /// Same default sizing and overflow styles as the shape list footer, applied when the node
        /// list has no height or width.
        /// </summary>
        public override void RenderFooter(global::IxvoTran.Diagramming.WebForms.NodeListView nodeList, System.Web.UI.HtmlTextWriter writer) {
            if (nodeList.Height.IsEmpty)
                writer.AddStyleAttribute(System.Web.UI.HtmlTextWriterStyle.Height, ResourceStrings.GetString(9607));
            if (nodeList.Width.IsEmpty)
                writer.AddStyleAttribute(System.Web.UI.HtmlTextWriterStyle.Width, ResourceStrings.GetString(9607));
            writer.AddStyleAttribute(System.Web.UI.HtmlTextWriterStyle.OverflowX, ResourceStrings.GetString(2799));
            writer.AddStyleAttribute(System.Web.UI.HtmlTextWriterStyle.OverflowY, ResourceStrings.GetString(2812));
        }

        /// <summary>
        /// Renders one image per node list item, in index order, inside a table padded by Padding.
        /// One codec and quality setting is shared by every item.
        /// </summary>
        public override void Render(global::IxvoTran.Diagramming.WebForms.NodeListView nodeList, global::System.Web.UI.HtmlTextWriter writer) {
            writer.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Cellpadding, nodeList.Padding.ToString());
            writer.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Cellspacing, ResourceStrings.GetString(19680));
            writer.RenderBeginTag(System.Web.UI.HtmlTextWriterTag.Table);

            global::System.Drawing.Imaging.ImageCodecInfo codec = GetCodec(nodeList.ImageFormat);
            global::System.Drawing.Imaging.EncoderParameters ep = new System.Drawing.Imaging.EncoderParameters(1);
            ep.Param[0] = new System.Drawing.Imaging.EncoderParameter(System.Drawing.Imaging.Encoder.Quality, (long)nodeList.ImageQuality);
            for (int i = 0; i < nodeList.Items.Count; i++) {
                nodeList.RenderNodeImage(i, writer, codec, ep);
            }
            writer.RenderEndTag();
        }

        /// <summary>
        /// Reloads nodes and captions from the posted JSON. It always returns false, so a node list
        /// postback never reports changed data from here.
        /// </summary>
        public override bool LoadPostData(global::IxvoTran.Diagramming.WebForms.NodeListView nodeList, string eventArgument, global::System.Collections.Specialized.NameValueCollection postData) {
            string json = global::System.Web.HttpUtility.HtmlDecode(postData[nodeList.JSFieldId]);
            LoadNodesFromJson(nodeList, json);
            return false;
        }

        /// <summary>
        /// Rebuilds node list contents from JSON. A temporary DiagramView with the list's
        /// ClientSideMode gives the converters a diagram to create nodes in, and its MeasureUnit
        /// configures FontConverter. Only the empty string skips loading. Nodes and captions are
        /// appended to the existing collections, so loading the same JSON twice adds the entries
        /// twice.
        /// </summary>
        public static void LoadNodesFromJson(global::IxvoTran.Diagramming.WebForms.NodeListView nodeList, string json) {
            if (json != "") {
                global::IxvoTran.Diagramming.WebForms.DiagramView view = new global::IxvoTran.Diagramming.WebForms.DiagramView();
                view.ClientSideMode = nodeList.ClientSideMode;
                global::IxvoTran.Diagramming.WebForms.ItemTypeResolver resolver = global::IxvoTran.Diagramming.WebForms.ItemTypeResolver.GetResolver(nodeList.Page);
                global::System.Web.Script.Serialization.JavaScriptSerializer serializer = new global::System.Web.Script.Serialization.JavaScriptSerializer(resolver);
                serializer.MaxJsonLength = global::IxvoTran.Diagramming.WebForms.DiagramView.MaxJsonLength;
                serializer.RecursionLimit = global::IxvoTran.Diagramming.WebForms.DiagramView.RecursionLimit;

                serializer.RegisterConverters(
                    new global::System.Web.Script.Serialization.JavaScriptConverter[] {
                        new global::IxvoTran.Diagramming.WebForms.BoundsConverter(),
                        new global::IxvoTran.Diagramming.WebForms.BrushConverter()
                    }
                );
                serializer.RegisterConverters(
                    new global::System.Web.Script.Serialization.JavaScriptConverter[] {
                        new FontConverter(view.Diagram.MeasureUnit),
                    }
                );
                serializer.RegisterConverters(
                    new global::System.Web.Script.Serialization.JavaScriptConverter[] {
                        new global::IxvoTran.Diagramming.WebForms.DiagramItemConverter(view),
                        new global::IxvoTran.Diagramming.WebForms.DiagramLinkConverter(view),
                        new global::IxvoTran.Diagramming.WebForms.DiagramNodeConverter(view),
                        new global::IxvoTran.Diagramming.WebForms.ShapeNodeConverter(view),
                        new global::IxvoTran.Diagramming.WebForms.TableNodeConverter(view),
                        new global::IxvoTran.Diagramming.WebForms.ContainerNodeConverter(view),
                        new global::IxvoTran.Diagramming.WebForms.SvgNodeConverter(view),
                        new global::IxvoTran.Diagramming.WebForms.FreeFormNodeConverter(view),
                    }
                );

                if (resolver.Converters != null)
                    serializer.RegisterConverters(resolver.Converters);

                // The top-level object must hold two arrays, the node array and the caption array,
                // under ResourceStrings keys. Each node entry must deserialize to a DiagramNode
                // and each caption to a string, or the foreach casts throw.
                System.Collections.Generic.Dictionary<string, object> data = serializer.Deserialize<System.Collections.Generic.Dictionary<string, object>>(json);
                foreach (global::IxvoTran.Diagramming.DiagramNode node in (global::System.Collections.ArrayList)data[ResourceStrings.GetString(5085)])
                    nodeList.Items.Add(node);
                foreach (string caption in (global::System.Collections.ArrayList)data[ResourceStrings.GetString(10506)])
                    nodeList.Captions.Add(caption);
            }
        }
    }
}
