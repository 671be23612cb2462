/*
 * Saves, loads, assembles and copies the contents of a diagram. Saving goes either to JSON,
 * stamped with a format number and built through a persist context, or to XML, which is optionally
 * gzip-compressed and Base64-encoded. Loading tells these apart by the string's leading
 * characters. Items enter through Add, which may refuse links whose end nodes are absent, posts an
 * undo command and requests auto-grow and autosave, while InsertItem and InsertLoadedItem place an
 * item into the caches, spatial index, z-order and logical tree. RemoveItem and ClearAll undo that
 * bookkeeping, and CopySelection and PasteSelection clone a selection, rewire it to the clones
 * through an index map, add it back and shift it by an offset.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using System.Xml;
using IxvoTran.Diagramming.Wpf.Commands;
using IxvoTran.Json.Wpf;
using Point = System.Windows.Point;

namespace IxvoTran.Diagramming.Wpf
{
    public partial class Diagram : DiagramBase, VisualContainer, IItemFactory
    {
        #region Bookmarks

        /// <summary>
        /// Writes a "bookmarks" array only when at least one bookmark exists, so a diagram without
        /// bookmarks has no such key. LoadBookmarks treats a missing key as an empty list. Each
        /// bookmark serializes itself into its own JsonObject.
        /// </summary>
        private void SaveBookmarks(JsonObject jsonDiag, JsonPersistContext context)
        {
            if (bookmarks == null || bookmarks.Count == 0)
                return;

            ArrayList list = new ArrayList();
            foreach (DiagramBookmark bkmk in bookmarks)
            {
                JsonObject node = new JsonObject();
                bkmk.SaveToJson(node, context);
                list.Add(node);
            }

            jsonDiag.Add("bookmarks", new JsonValue(list));
        }

        private void LoadBookmarks(JsonObject jsonDiag, JsonPersistContext context)
        {
            // Clearing first makes loading replace the current bookmarks rather than append to
            // them, even when the JSON has no "bookmarks" key at all.
            bookmarks.Clear();
            if (jsonDiag.GetValue("bookmarks") == null)
                return;

            ArrayList list = jsonDiag["bookmarks"].ToArrayList();
            for (int i = 0; i < list.Count; i++)
            {
                DiagramBookmark bkmk = new DiagramBookmark();
                // Each array entry is wrapped in a JsonValue and cast to JsonObject before the new
                // bookmark reads itself from it.
                bkmk.LoadFromJson((JsonObject)new JsonValue(list[i]), context);
                bookmarks.Add(bkmk);
            }
        }
        #endregion

        #region Saving/loading
        public virtual string SaveToJsonString()
        {
            JsonObject diagram = new JsonObject();

            // The latest format number is used both for the context that drives serialization and
            // as the "format" string property, and it is written before SaveToJson fills in the
            // rest.
            int format = JsonPersistContext.LatestFormat;
            JsonPersistContext context = new JsonPersistContext(this, format);

            diagram.Add("format", format.ToString());
            SaveToJson(diagram, context);
            return context.Serialize(diagram);
        }
        /// <summary>
        /// Repeats the steps of SaveToJsonString. Because it is not virtual and does not call that
        /// method, an override of SaveToJsonString does not change what this method returns.
        /// </summary>
        public async Task<string> SaveToJsonStringAsync()
        {
            JsonObject diagram = new JsonObject();

            int format = JsonPersistContext.LatestFormat;
            JsonPersistContext context = new JsonPersistContext(this, format);

            diagram.Add("format", format.ToString());
            SaveToJson(diagram, context);
            return context.Serialize(diagram);
        }

        public virtual void LoadFromJsonString(string json)
        {
            // A null or empty string leaves the diagram unchanged.
            if (string.IsNullOrEmpty(json))
                return;

            // The context is created with format value 1, not LatestFormat, before parsing the
            // text.
            JsonPersistContext context = new JsonPersistContext(this, 1);
            JsonObject diagram = context.Parse(json);
            LoadFromJson(diagram, context);
        }

        /// <summary>
        /// Mirrors LoadFromJsonString without calling it, so overrides of the virtual synchronous
        /// method are bypassed here.
        /// </summary>
        public async Task LoadFromJsonStringAsync(string json)
        {
            if (string.IsNullOrEmpty(json))
                return;

            JsonPersistContext context = new JsonPersistContext(this, 1);
            JsonObject diagram = context.Parse(json);
            // Parsing and loading both run on the calling thread, which owns the diagram.
            LoadFromJson(diagram, context);
        }

        /// <summary>
        /// Saves diagram contents to a compressed XML string.
        /// </summary>
        /// <returns>A string representation of the diagram contents</returns>
        public string SaveToString()
        {
            // Defaults to the compressed XML format and passes true for clearDirty.
            return SaveToString(SaveToStringFormat.CompressedXml, true);
        }

        /// <summary>
        /// Saves the content of the diagram to a string.
        /// </summary>
        /// <param name="format">A SaveToStringFormat value that specifies the format of the string.</param>
        /// <returns>A string representation of the diagram contents</returns>
        public string SaveToString(SaveToStringFormat format, bool clearDirty)
        {
            // The Json format bypasses XML entirely and returns the JSON text.
            if (format == SaveToStringFormat.Json)
                return SaveToJsonString();

            XmlDocument doc = new System.Xml.XmlDocument();
            SaveToXml(doc);

			// The whole XML document is written into a StringWriter, whose text becomes the
			// uncompressed result.
			StringWriter sw = new StringWriter();
            doc.Save(sw);
            sw.Close();

            string s = sw.GetStringBuilder().ToString();
            if (format == SaveToStringFormat.CompressedXml)
            {
                MemoryStream memCompr = new MemoryStream();
                System.IO.Compression.GZipStream stmCompress;
                // The gzip stream is opened with leaveOpen set to true, so closing it finishes the
                // compressed data while memCompr stays usable for reading.
                stmCompress = new System.IO.Compression.GZipStream(memCompr, System.IO.Compression.CompressionMode.Compress, true);
                StreamWriter writerCompress = new StreamWriter(stmCompress);
                writerCompress.Write(s);
                writerCompress.Flush();
                // The compressed stream must be closed, not just the writer flushed, so that its
                // final block is written before the memory stream's position is read.
                stmCompress.Close();

                // Position marks the end of the written bytes, while GetBuffer returns the whole
                // internal buffer, which can be larger. If 300 bytes were written into a 512-byte
                // buffer, only the first 300 are Base64-encoded.
                int size = (int)memCompr.Position;
                s = Convert.ToBase64String(memCompr.GetBuffer(), 0, size, Base64FormattingOptions.None);
                memCompr.Close();
            }			                       

            return s;
        }

        /// <summary>
        /// Sets the contents of the diagram from the specified string.
        /// </summary>
        /// <param name="str">A string representation of the diagram contents</param>		
        public void LoadFromString(string str)
        {
            // The format is detected by exact prefix. JSON must start with {"diagram": and have no
            // leading whitespace, and plain XML must start with <DiagramModel>. Anything else is
            // decoded as Base64 gzip data of the kind the CompressedXml path produces.
            if (str.StartsWith("{\"diagram\":"))
            {
                LoadFromJsonString(str);
                return;
            }

			string dest;
			if (str.StartsWith("<DiagramModel>"))
			{
				// loading from uncompressed XML
				dest = str;
			}
			else
			{
				// decompress the XML stream
				MemoryStream memCompr = new MemoryStream(Convert.FromBase64String(str));
				// Disposing the StreamReader also disposes the gzip stream, which was not opened
				// with leaveOpen and so closes memCompr as well.
				using (StreamReader decompressed = new StreamReader(
						new System.IO.Compression.GZipStream(memCompr, System.IO.Compression.CompressionMode.Decompress)))
					dest = decompressed.ReadToEnd();
			}

            // load the XML
            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            // Both XML paths end in the same LoadFromXml call, whether or not the text was
            // compressed.
            StringReader reader = new StringReader(dest);
            doc.Load(reader);
            LoadFromXml(doc);
        }            
       #endregion

        #region Adding/removing items

        /// <devdoc>
        /// Adds an item to the diagram.
        /// </devdoc>
        internal void Add(DiagramItem item)
        {
            Add(item, false);
        }

        internal void Add(DiagramItem item, bool clearContext)
        {
            // When connectivity is enforced, an item already in the cache is silently ignored. A
            // link is added only if each end is a diagram item or a DummyNode. A null end also
            // makes it return, so a link from a cached node to a node outside the diagram is
            // dropped without an error.
            if (enforceConnectivity)
            {
                if (itemCache.Contains(item))
                    return;

                if (item is DiagramLink)
                {
                    DiagramLink link = item as DiagramLink;
                    if (!itemCache.Contains(link.Origin))
                        if (link.Origin == null || !(link.Origin is DummyNode))
                            return;

                    if (!itemCache.Contains(link.Destination))
                        if (link.Destination == null || !(link.Destination is DummyNode))
                            return;
                }
            }

            item.AddToDiagram(this);
            item.SetIsAdded(true);

            // The add is recorded on the undo manager, but the command's new state is captured
            // only while undo is enabled.
            AddItemCmd cmd = new AddItemCmd(item);
            undoManager.PostCommand(cmd);
            if (undoManager.UndoEnabled)
                cmd.SetNewState();

            // Auto-grow and autosave are requested only after the item has been attached and
            // marked as added.
            RequestAutoGrow();
            RequestAutosave();
        }

        /// <summary>
        /// Group adds set the parent and post an AddGroupCmd carrying the cloned flag. Unlike item
        /// adds, there is no connectivity check and no auto-grow request.
        /// </summary>
        internal void Add(Group group, bool cloned)
        {
            group.Parent = this;
            AddGroupCmd cmd = new AddGroupCmd (group.MainItem, group, cloned);
            undoManager.PostCommand(cmd);

            RequestAutosave();
        }

        /// <devdoc>
        /// Removes an item from the diagram, if that item was included in it.
        /// </devdoc>
        internal bool TryDeleteItem(DiagramItem item)
        {
            // A null item returns false without calling DeleteItem. Auto-grow is requested only
            // when DeleteItem reports that something was removed.
            if (item == null)
                return false;

            bool removed = DeleteItem(item);
            if (removed)
                RequestAutoGrow();
            return removed;
        }
       
        /// <summary>
        /// Links and nodes are kept in separate caches in addition to itemCache. An item that is
        /// neither is tracked only in itemCache.
        /// </summary>
        private void AddToLinkOrNodeCollection(DiagramItem item)
        {
            if (item is DiagramLink)
                linkCache.Add(item as DiagramLink, false);
            else if (item is DiagramNode)
                nodeCache.Add(item as DiagramNode, false);
        }

        private void RemoveFromLinkOrNodeCollection(DiagramItem item)
        {
            if (item is DiagramLink)
                linkCache.Remove(item as DiagramLink, false);
            else if (item is DiagramNode)
                nodeCache.Remove(item as DiagramNode, false);
        }

        internal void InsertItem(DiagramItem item)
        {
            // The spatial index, when present, receives the item's repaint rectangle before the
            // item joins the caches.
            if (itemIndex != null)
                itemIndex.SetItemRect(item, item.GetRepaintRect(false));

            if (item is DiagramLink)
                ((DiagramLink)item).ResetOriginSegment();

            AddToLinkOrNodeCollection(item);
            itemCache.Add(item, false);

            // ItemIndex is the item's position in itemCache after appending. The third item
            // inserted into an empty cache gets index 2.
            item.ItemIndex = itemCache.Count - 1;

            // Layer and z-order are assigned only when not copying. A layer of -1 falls back to
            // the default layer, and an item placed on any layer other than the last forces the
            // z-order to be rebuilt.
            if (!isCopying)
            {
                int layer = item.LayerIndex;
                if (layer == -1)
                    layer = defaultLayerIndex;

                if (layers.Count > 0 && layer != layers.Count - 1)
                    InvalidateZOrder();

                int zOrder = item.ZIndex;
                // A z-index of -1 takes the current changeCounter, which grows by one per inserted
                // item, so later items stack higher. With the counter at 5 the item gets z 5 and
                // the counter becomes 6. If the new z is below the previous item's, the order is
                // rebuilt.
                if (zOrder == -1)
                    zOrder = (int)changeCounter;

                if (itemCache.Count > 1 && zOrder < itemCache[itemCache.Count - 2].ZIndex)
                    InvalidateZOrder();
                
                item.VisualZIndex = zOrder;

                item.SetLayerAndZOrder(layer, zOrder);
                ++changeCounter;
            }

            // Visible items, or every item when hidden items are kept in the visual tree, use the
            // two-argument AddToDiagram. Hidden items otherwise use the one-argument overload.
            if (item.Visibility == Visibility.Visible ||
                !RemoveHiddenItemsFromVisualTree)
                item.AddToDiagram(this, false);
            else
                item.AddToDiagram(this);

            // isAddingItem is true only for the duration of OnAdd, letting code that runs during
            // OnAdd tell that an insertion is in progress.
            isAddingItem = true;

            item.OnAdd();
            isAddingItem = false;

            // Auto-resize is skipped while copying.
            if (autoResizeMode != AutoResize.None && !isCopying)
                ResizeToFitItem (item);

            // When containers bring their children on top, a link with either end inside a
            // container forces a z-order rebuild so that it is ordered against those children.
            if (ContainerNode.bringChildrenOnTop && 
                item is DiagramLink)
            {
                DiagramLink link = item as DiagramLink;
                if (ContainerNode.GetContainer(link.Origin) != null ||
                    ContainerNode.GetContainer(link.Destination) != null)
                    InvalidateZOrder();
            }

            // The logical tree is updated before listeners are told about the new item.
            ReparentLogical(item);
            NotifyItemAdded(item);
        }

        /// <summary>
        /// A reduced form of InsertItem. It does not fill the link and node caches, assign layer,
        /// z-order or ItemIndex, advance changeCounter or notify listeners, and its auto-resize
        /// ignores isCopying.
        /// </summary>
        private void InsertLoadedItem(DiagramItem item)
        {
            if (itemIndex != null)
                itemIndex.SetItemRect(item, item.GetRepaintRect(false));

            if (item is DiagramLink)
                ((DiagramLink)item).ResetOriginSegment();

            itemCache.Add(item, false);
            item.AddToDiagram(this, false);

            item.OnAdd();

            if (autoResizeMode != AutoResize.None)
                ResizeToFitItem(item);

            ReparentLogical(item);
        }

        public void AddElement(Visual element)
        {
            elementCanvas.AddElement(element);
        }

        public void RemoveElement(Visual element)
        {
            elementCanvas.RemoveElement(element);
        }

        private void ReparentLogical(DiagramItem item)
        {
            // An item whose logical parent is another Diagram is detached from it first. It is
            // adopted only if it then has no logical parent, so an item parented by a non-Diagram
            // element keeps that parent.
            Diagram diag = LogicalTreeHelper.GetParent(item) as Diagram;
            if (diag != null)
            {
                if (diag != this)
                    diag.RemoveLogicalChild(item);
            }

            if (LogicalTreeHelper.GetParent(item) == null)
                AddLogicalChild(item);
        }

        internal void AddTransientItem(DiagramItem item)
        {
            // Transient items are tracked apart from itemCache. A duplicate add is ignored, and
            // the added event fires only on the first add.
            if (!transientItems.Contains(item))
            {
                ReparentLogical(item);
                transientItems.Add(item);

                if (itemAdded != null)
                    itemAdded(this, new ItemEventArgs(item));
            }
        }

        internal void RemoveTransientItem(DiagramItem item)
        {
            // Removal raises the removed event but leaves the item's logical parent as it is.
            if (transientItems.Contains(item))
            {
                transientItems.Remove(item);
                if (itemRemoved != null)
                    itemRemoved(this, new ItemEventArgs(item));
            }
        }

        /// <summary>
        /// These accessors wrap the itemAdded and itemRemoved fields, which the transient add and
        /// remove methods above raise.
        /// </summary>
        internal event EventHandler<ItemEventArgs> TransientItemAdded
        {
            add { itemAdded += value; }
            remove { itemAdded -= value; }
        }

        internal event EventHandler<ItemEventArgs> TransientItemRemoved
        {
            add { itemRemoved += value; }
            remove { itemRemoved -= value; }
        }

        internal void RaiseItemVisibilityChanged(DiagramItem item)
        {
            if (itemChanged != null)
                itemChanged(this, new ItemEventArgs(item));
        }

        internal event EventHandler<ItemEventArgs> ItemVisibilityChanged
        {
            add { itemChanged += value; }
            remove { itemChanged -= value; }
        }
        #endregion

        #region Visual tree
        /// <summary>
        /// Children are returned in a fixed order: grid layer first, then the element canvas, then
        /// the diagram layout. WPF draws higher indexes on top, so the layout renders above the
        /// grid. This must agree with VisualChildrenCount.
        /// </summary>
        protected override Visual GetVisualChild(int index)
        {
            switch (index)
            {
                case 0: return gridLayer;
                case 1: return elementCanvas;
                case 2: return diagramLayout;
                default: throw new ArgumentOutOfRangeException(nameof(index));
            }
        }

        public void InvalidateBackground()
        {
            // Only the grid layer is redrawn before subscribers are notified.
            gridLayer.InvalidateVisual();

            if (backgroundInvalidatedHandler != null)
                backgroundInvalidatedHandler(this, EventArgs.Empty);
        }

        internal event EventHandler BackgroundInvalidated
        {
            add { backgroundInvalidatedHandler += value; }
            remove { backgroundInvalidatedHandler -= value; }
        }

        public void InvalidateForeground()
        {
            diagramLayout.InvalidateVisual();

            if (foregroundInvalidatedHandler != null)
                foregroundInvalidatedHandler(this, EventArgs.Empty);
        }

        internal event EventHandler ForegroundInvalidated
        {
            add { foregroundInvalidatedHandler += value; }
            remove { foregroundInvalidatedHandler -= value; }
        }

        internal override void OnMeasureInvalidated()
        {
            // Measure invalidation is forwarded to the element canvas first, then to subscribers.
            elementCanvas.InvalidateMeasure();

            if (measureInvalidatedHandler != null)
                measureInvalidatedHandler(this, EventArgs.Empty);
        }

        internal event EventHandler MeasureInvalidated
        {
            add { measureInvalidatedHandler += value; }
            remove { measureInvalidatedHandler -= value; }
        }
        #endregion

        #region Deleting
        protected override int VisualChildrenCount
        {
            // Stays equal to the number of cases GetVisualChild handles, indexes 0 to 2.
            get { return 3; }
        }

        internal void RemoveItem(DiagramItem item)
        {
            if (Interaction != null)
            {
                // If the item is the one being interacted with, or is a node at either end of the
                // current link, the interaction is marked as deleted and drag cancellation is
                // requested before any teardown.
                if (Interaction.CurrentItem == item ||
                    (item is DiagramNode &&
                        Interaction.CurrentItem is DiagramLink &&
                        (((DiagramLink)Interaction.CurrentItem).Origin == item ||
                        ((DiagramLink)Interaction.CurrentItem).Destination == item)
                    )
                )
                {
                    Interaction.SetItemDeleted();
                    OnRequestCancelDrag(EventArgs.Empty);
                }
            }

            ItemEventArgs e = new ItemEventArgs(item);

            // The removing event is raised before any state changes, so handlers still find the
            // item in the selection and the caches.
            OnItemRemoving(e);

            selectedItems.RemoveItem(item);

            RemoveLogicalChild(item);

            RemoveFromLinkOrNodeCollection(item);

            RemoveFromItemCache(item);

            if (ContainerNode.bringChildrenOnTop)
                InvalidateZOrder();

            item.AddToDiagram(null, false);

            // The dispatcher routes items back into RemoveFromSelection and is handed to a node's
            // RemoveFromDiagram when cleanup is deferred.
            ItemActionDispatcher itemSource = new ItemActionDispatcher(new DiagramItemHandler(RemoveFromSelection));
            // free resources

            if (item is DiagramNode)
            {
                DiagramNode node = (DiagramNode)item;
                // With deferred cleanup, the node is detached and its id reference unregistered
                // instead of running Cleanup.
                if (deferNodeCleanup)
                {
                    node.RemoveFromDiagram(itemSource);
                    node.UnregisterIdRef();
                }
                else
                {
                    node.Cleanup();
                }
            }
            else if (item is DiagramLink)
            {
                DiagramLink link = item as DiagramLink;
                // A removed link clears its crossings and unhooks itself from both end nodes.
                link.ResetCrossings();
                link.GetDestinationPointer().RemoveLinkFromNode();
                link.GetOriginPointer().RemoveLinkFromNode();
            }

            item.OnRemove();

            if (itemIndex != null)
                itemIndex.RemoveItem(item);

            // Bounds are recomputed after the item has left the caches, so it no longer affects
            // them.
            if (autoResizeMode != AutoResize.None)
                AdjustBounds();

            // The node- or link-specific deleted event fires first, then the general removed
            // event.
            RaiseItemEvent(item, OnNodeDeleted, OnLinkDeleted);
            OnItemRemoved(e);
        }

        private void RemoveFromSelection(DiagramItem item)
        {
            selectedItems.RemoveItem(item);
        }


        /// <summary>
        /// Removes all diagram items and resets the diagram.
        /// </summary>
        public void ClearAll()
        {
            ItemEventArgs e = new ItemEventArgs(null);
            // One event-args object is reused for every item's removing event, and all these
            // events fire before anything is cleared. No per-item removed event is raised
            // afterwards.
            foreach (DiagramItem item in Items)
            {
                e.ChangeItem(item);
                OnItemRemoving(e);
            }

            // Undo history and context, bookmarks and the selection are emptied before the items
            // themselves.
            undoManager.History.Clear();
            undoManager.ResetContext();
            bookmarks.Clear();

            selectedItems.Clear();

            foreach (Group group in groupList)
                group.RemoveFromDiagram();
            groupList.ClearInternal(false);

            // AutoDeleteChildren is switched off on every container before the link and node
            // caches are emptied.
            foreach (ContainerNode container in nodeCache.OfType<ContainerNode>())
                container.AutoDeleteChildren = false;

            linkCache.ClearItems(false);
            nodeCache.ClearItems(false);

            // Each item runs OnRemove and frees its resources before itemCache is cleared.
            foreach (DiagramItem item in itemCache)
            {
                item.OnRemove();
                item.FreeResources();
            }

            itemCache.ClearItems(false);

            // Resetting changeCounter makes z-orders of newly inserted items start again from 0.
            changeCounter = 0;

            itemIndex = null;
            css = null;
            GC.Collect();
            RequestAutosave();
            RequestAutoGrow();
        }

        internal void ClearElements()
        {
            elementCanvas.ClearCachedElements();
        }

        internal void RemoveGroup(Group group)
        {
            // The group removal command is executed directly rather than posted to the undo
            // manager, and the destroyed event follows it.
            RemoveGroupCmd cmd = new RemoveGroupCmd(group.MainItem, group);
            cmd.Execute();
            OnGroupDestroyed(new GroupEventArgs(group));
        }

        internal void DetachGroup(Group group)
        {
            // Detaching only drops the group from the list and the diagram. No command or event is
            // involved.
            groupList.Remove(group, false);
            group.RemoveFromDiagram();
        }
        #endregion

        #region Copy/Paste

        /// <summary>
        /// Copies the currently selected items.
        /// </summary>
        public SelectionCopy CopySelection(bool unconnectedLinks, bool copyGroups)
        {
            return CopySelection(Selection.Items, unconnectedLinks, copyGroups);
        }

        /// <devdoc>
        /// Copies the specified items together with the nodes attached
        /// to their groups and the children of copied containers.
        ///
        /// Keeps the connections between linked diagram items.
        /// </devdoc>
        public SelectionCopy CopySelection(DiagramItemCollection selectedItems, bool unconnectedLinks, bool copyGroups)
        {
            // An empty selection yields null, not an empty copy.
            if (selectedItems.Count == 0)
                return null;

            // Phase 1: Extract cloned objects

            DiagramItemCollection copy    = new DiagramItemCollection();
            GroupCollection       selectedGroups = new GroupCollection();
            List<ContainerNode>   containers = new List<ContainerNode>();

            Dictionary<DiagramItem, int> indices = new Dictionary<DiagramItem, int>();

            for (int i = 0; i < selectedItems.Count; i++)
            {
                DiagramItem item = selectedItems[i];
                // A link is copied only if it is connected, unless unconnectedLinks is set.
                // indices maps each original to its slot in copy. Selecting node A, link L and
                // node B gives A=0, L=1, B=2.
                if (unconnectedLinks ||
                    !(item is DiagramLink) ||
                    ((DiagramLink)item).IsConnected)
                {
                    indices[item] = copy.Count;
                    copy.Add(item);

                    if (copyGroups)
                    {
                        if (item.SubordinateGroup != null)
                            selectedGroups.Add(item.SubordinateGroup);

                        ContainerNode container = item as ContainerNode;
                        if (container != null)
                            containers.Add(container);
                    }
                }
            }

            // Nodes attached to groups of selected items, and children of directly selected
            // containers, are appended once each and recorded in indices.
            foreach (Group group in selectedGroups)
                foreach (DiagramNode node in group.AttachedNodes)
                {
                    if (!copy.Contains(node))
                    {
                        indices[node] = copy.Count;
                        copy.Add(node);
                    }
                }

            foreach (ContainerNode container in containers)
                foreach (DiagramNode node in container.Children)
                {
                    if (!copy.Contains(node))
                    {
                        indices[node] = copy.Count;
                        copy.Add(node);
                    }
                }

            // refs keeps the originals in the same order, so refs[i] is the source of copy[i].
            // Nodes are cloned first so that links can be pointed at the clones.
            DiagramItemCollection refs = copy.Clone();
            for (int i = 0; i < copy.Count; i++)
            {
                DiagramNode node = copy[i] as DiagramNode;
                if (node != null)
                    copy[i] = node.Clone(true);
            }

            // Phase 2: Reconnect links

            for (int i = 0; i < copy.Count; i++)
                if (copy[i] is DiagramLink)
                {
                    DiagramLink copiedLink  = (DiagramLink)copy[i];
                    // Anchor indexes are read from the original link and reapplied after
                    // UpdateFromPoints, so the clone keeps them.
                    int cpAnchor = copiedLink.OriginAnchor;
                    int cpAnchorTo = copiedLink.DestinationAnchor;

                    // An end that was not copied maps to -1, and the cloned link is attached to
                    // Dummy there. For L from A at slot 0 to an uncopied node C, the origin goes
                    // to copy[0] and the destination to Dummy.
                    int cpOrigin = indices.ContainsKey (copiedLink.Origin)
                        ? indices[copiedLink.Origin]
                        : -1;

                    int cpDest = indices.ContainsKey(copiedLink.Destination)
                        ? indices[copiedLink.Destination]
                        : -1;

                    DiagramLink link = (DiagramLink)copiedLink.Clone(true);
                    copy[i] = link;

                    link.SetOriginPointer(copiedLink.GetOriginPointer().FinishClone(link, cpOrigin == -1 ? Dummy : copy[cpOrigin] as DiagramNode));
                    link.SetDestinationPointer(copiedLink.GetDestinationPointer().FinishClone(link, cpDest == -1 ? Dummy : copy[cpDest] as DiagramNode));

                    link.UpdateFromPoints();
                    link.SetOriginAnchor(cpAnchor);
                    link.SetDestinationAnchor(cpAnchorTo);
                    link.CascadeStartHorizontal = copiedLink.CascadeStartHorizontal;
                }

            // Phase 3: Copy groups

            for (int i = 0; i < selectedGroups.Count; i++)
            {
                // Each group is copied and then remapped through indices: its main item and every
                // attachment node are replaced by their clones, and each attached clone registers
                // the new group.
                Group group = new Group(selectedGroups[i]);
                selectedGroups[i] = group;

                group.SetMainItem(copy[indices[group.MainItem]]);

                foreach (Group.Attachment attach in group.Attachments)
                {
                    attach.Node = (DiagramNode)copy[indices[attach.Node]];
                    attach.Node.AddGroup(group);
                }
                group.RefreshBounds();
            }

            // Phase 4: Reconnect nodes to containers

            for (int i = 0; i < containers.Count; i++)
            {
                // Each copied container receives its copied children. Paged containers also
                // rebuild every page's node and link lists from the copies and load the page that
                // was current on the original.
                ContainerNode originalCont = containers[i];
                ContainerNode newCont = (ContainerNode) copy[indices[originalCont]];

                foreach (DiagramNode child in originalCont.Children)
                {
                    DiagramNode copiedChild = (DiagramNode) copy[indices[child]];
                    copiedChild.Container = newCont;
                    newCont.GetChildrenList().Add(copiedChild);
                }

                PagedContainerNode origCont = originalCont as PagedContainerNode;
                if (origCont != null)
                {
                    PagedContainerNode newPagedCont = (PagedContainerNode)newCont;
                    for (int j = 0; j < origCont.Pages.Count; j++)
                    {
                        ContainerPage origPage = origCont.Pages[j];
                        ContainerPage newPage = newPagedCont.Pages[j];

                        newPage.Nodes.Clear();
                        foreach (DiagramNode node in origPage.Nodes)
                            newPage.Nodes.Add( copy[indices[node]] );
                        newPage.Links.Clear();
                        foreach (DiagramLink link in origPage.Links)
                            newPage.Links.Add((DiagramLink) copy[indices[link]]);

                        if (origCont.CurrentPage == origPage) 
                            newPagedCont.LoadPage(newPage, false);
                    }
                }
            }

            return new SelectionCopy(copy, refs, selectedGroups);
        }

        /// <devdoc>
        /// Pastes the specified selection copy and moves it by the 
        /// specified offset vector.
        /// </devdoc>
        /// <returns>false if the copy holds no items; otherwise true</returns>
        public bool PasteSelection(SelectionCopy data, CompositeCmd cmd, Vector offset)
        {
            Diagram diagram = this;
            // An empty copy returns false and leaves the selection untouched.
            if (data.Items.Count == 0)
                return false;

			// The selection is cleared so that it ends up holding exactly the pasted items.
			diagram.Selection.Clear();

            // Nodes are added before links, so that with connectivity enforced each link's end
            // nodes are already in the diagram when Add checks them.
            foreach (DiagramItem item in data.Items)
            {
                if (item is DiagramNode)
                {
                    diagram.Add(item);
                    diagram.Selection.AddItem(item);
                }
            }

            Hashtable cps = null;
            // Control points are snapshotted only when there is a non-zero offset to apply.
            if (offset.X != 0 || offset.Y != 0)
                cps = new Hashtable();

            foreach (DiagramItem item in data.Items)
            {
                DiagramLink link = item as DiagramLink;
                if (link != null)
                {
                    diagram.Add(link);
                    diagram.Selection.AddItem(link);

                    if (cps != null)
                        cps.Add(link, link.ControlPoints.Clone());
                }
            }

            // Groups are added with the cloned flag set.
            foreach (Group group in data.Groups)
                diagram.Add(group, true);

            // Phase 2: Move the pasted items
            if (offset.X != 0 || offset.Y != 0)
            {
                // Translate nodes using their Bounds property
                foreach (DiagramItem item in data.Items)
                {
                    DiagramNode node = item as DiagramNode;
                    // Only nodes without a MasterItem are moved through their Bounds. When cmd is
                    // null, nodes and links move without undo records. Otherwise each change is
                    // executed and added to cmd as a sub-command.
                    if (node != null && node.MasterItem == null)
                    {
                        ModifyItemCmd modify = (cmd == null) ? null : new ModifyItemCmd(item);
                        Rect bounds = node.Bounds;
                        bounds.Offset(offset);
                        node.Bounds = bounds;
                        if (modify != null)
                        {
                            modify.SetOldState(new CommandContext(this));
                            modify.Execute(true);
                            cmd.AddSubCmd(modify);
                        }
                    }
                }

                // Translate links with respect to their control points
                foreach (DiagramItem item in data.Items)
                {
                    DiagramLink link = item as DiagramLink;
                    if (link != null)
                    {
                        ModifyItemCmd modify = (cmd == null) ? null : new ModifyItemCmd(item);
                        // Each link's points are restored from the snapshot and every control
                        // point is shifted by the offset before the link is rebuilt. The point
                        // (10,20) with offset (5,-5) becomes (15,15).
                        link.Points = cps[link] as PointCollection;

                        for (int i = 0; i < link.ControlPoints.Count; i++)
                        {
                            Point p = link.ControlPoints[i];
                            link.ControlPoints[i] = p + offset;
                        }

                        link.UpdateFromPoints();

                        if (modify != null)
                        {
                            modify.SetOldState(new CommandContext(this));
                            modify.Execute(true);
                            cmd.AddSubCmd(modify);
                        }
                    }
                }
            }

            // The pasted events fire per item, and then the z-order is rebuilt once.
            foreach (DiagramItem item in data.Items)
                RaiseItemEvent(item, OnNodePasted, OnLinkPasted);

            InvalidateZOrder();
            return true;
        }
        #endregion
    }
}
