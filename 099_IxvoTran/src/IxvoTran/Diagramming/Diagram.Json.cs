using IxvoTran.Json;
using System;
using System.Collections;

namespace IxvoTran.Diagramming
{
    public partial class Diagram : DiagramBase, IItemFactory, IPersists
    {
        /// <summary>
        /// For internal use only.
        /// </summary>
        public virtual void SaveToJson(JsonObject diagramObj, JsonPersistContext context)
        {
            // Runtime indices are refreshed first so that references written below, such as the
            // active item's index, match the positions items get in the saved "items" array.
            UpdateRuntimeIndices();

            ArrayList itemArr = new ArrayList();
            // All nodes are written before any link, so a reader that rebuilds items in array
            // order has link endpoints available by the time links are read.
            foreach (DiagramNode node in nodes)
            {
                JsonObject itemObj = context.SaveItem(node);
                itemArr.Add(itemObj);
            }
            foreach (DiagramLink link in links)
            {
                JsonObject itemObj = context.SaveItem(link);
                itemArr.Add(itemObj);
            }
            diagramObj.Add("items", new JsonValue(itemArr));

            diagramObj.Add("bounds", context.WriteRectangleF(Bounds));
            diagramObj.Add("measureUnit", MeasureUnit.Id);
            diagramObj.Add("defaultShape", context.WriteShape(DefaultShape));
            diagramObj.Add("backBrush", context.WriteBrush(BackBrush));
            if (BackgroundImage != null)
            {
                // The key records how the image was stored: inline data under "backgroundImage",
                // or a reference into the shared "images" table under "backgroundImageIndex".
                diagramObj.Add(context.InplaceImages ?
                    "backgroundImage" : "backgroundImageIndex", context.WriteImage(BackgroundImage));
            }

            diagramObj.Add("linkShape", context.WriteEnum(LinkShape));
            diagramObj.Add("linkSegments", LinkSegments);
            diagramObj.Add("linkBaseShape", context.WriteShape(LinkBaseShape));
            diagramObj.Add("linkHeadShape", context.WriteShape(LinkHeadShape));
            diagramObj.Add("linkBaseShapeSize", LinkBaseShapeSize);
            diagramObj.Add("linkHeadShapeSize", LinkHeadShapeSize);
            diagramObj.Add("linkHitDistance", LinkHitDistance);
            diagramObj.Add("routeLinks", RouteLinks);
            diagramObj.Add("dynamicLinks", DynamicLinks);
            diagramObj.Add("roundedLinks", RoundedLinks);
            diagramObj.Add("roundedLinksRadius", RoundedLinksRadius);
            diagramObj.Add("linkCrossings", context.WriteEnum(LinkCrossings));
            diagramObj.Add("crossingRadius", CrossingRadius);
            diagramObj.Add("showAnchors", context.WriteEnum(ShowAnchors));
            diagramObj.Add("gridStyle", context.WriteEnum(GridStyle));
            diagramObj.Add("gridColor", context.WriteColor(GridColor));
            diagramObj.Add("gridSizeX", GridSizeX);
            diagramObj.Add("gridSizeY", GridSizeY);
            // A NaN grid offset is written as 0, so the saved value is always a finite number.
            diagramObj.Add(StringDecoder.Lookup(12968), float.IsNaN(GridOffsetX) ? 0f : GridOffsetX);
            diagramObj.Add(StringDecoder.Lookup(12964), float.IsNaN(GridOffsetY) ? 0f : GridOffsetY);

            diagramObj.Add("showGrid", ShowGrid);
            diagramObj.Add("alignToGrid", AlignToGrid);
            
            diagramObj.Add("enableLanes", EnableLanes);
            var laneContext = new JsonObject();
            laneGrid.SaveLanesToJson(laneContext, context);
            diagramObj.Add("lanes", laneContext);
            diagramObj.Add("expandOnIncoming", ExpandOnIncoming);
            diagramObj.Add("adjustmentHandlesSize", AdjustmentHandlesSize);
            diagramObj.Add("showDisabledHandles", ShowDisabledHandles);
            diagramObj.Add("handlesStyle", context.WriteHandlesStyle(adjustmentHandlesStyle));
            diagramObj.Add("greenHandlesStyle", context.WriteHandlesStyle(resizeHandlesStyle));
            diagramObj.Add("yellowHandlesStyle", context.WriteHandlesStyle(linkHandlesStyle));
            diagramObj.Add("autoResize", context.WriteEnum(AutoResize));
            diagramObj.Add("autoArrangeAvoidSegments", AutoArrangeAvoidSegments);
            diagramObj.Add("autoArrangeAvoidContainers", AutoArrangeAvoidContainers);
            diagramObj.Add("allowMultipleResize", AllowMultipleResize);
            diagramObj.Add("allowUnconnectedLinks", AllowUnconnectedLinks);
            diagramObj.Add("linkTextStyle", context.WriteEnum(LinkTextStyle));

            diagramObj.Add("tag", context.WriteTag(this, Tag, "tagSerializer"));

            diagramObj.Add("style", context.WriteStyle(Style));

            diagramObj.Add("theme", context.WriteTheme(Theme));

            ArrayList effectArr = new ArrayList();
            foreach (var effect in NodeEffects)
            {
                effectArr.Add(context.WriteEffect(effect));
            }
            diagramObj.Add("effects", new JsonValue(effectArr));

            diagramObj.Add("backgroundImageUrl", BackgroundImageUrl);
            diagramObj.Add("backgroundImageAlign", context.WriteEnum(BackgroundImageAlign));

            // Shadow offsets are always stored in pixels, whatever the diagram's measure unit, so
            // a file does not depend on the unit in force when it was saved. For example, an
            // offset already in pixels is written unchanged.
            diagramObj.Add("shadowOffsetX",
                InternalUtils.ConvertUnits(ShadowOffsetX, MeasureUnit, MeasureUnit.Pixel));
            diagramObj.Add("shadowOffsetY",
                InternalUtils.ConvertUnits(ShadowOffsetY, MeasureUnit, MeasureUnit.Pixel));
            diagramObj.Add("shadowsStyle", context.WriteEnum(ShadowsStyle));
            // The key is left out entirely when no auto close distance is set, rather than written
            // as null.
            if (AutoCloseDistance != null)
                diagramObj.Add("autoCloseDistance", AutoCloseDistance.Value);
            diagramObj.Add("freeFormAttractDistance", FreeFormAttractDistance);
            var freeFormTargetsArr = new ArrayList();
            foreach (var shape in FreeFormTargets)
            {
                freeFormTargetsArr.Add(shape.Id);
            }
            diagramObj.Add("freeFormTargets", new JsonValue(freeFormTargetsArr));

            diagramObj.Add("allowSelfLoops", AllowSelfLoops);

            diagramObj.Add("expandButtonAction", context.WriteEnum(ExpandButtonAction));

#if !MAUI
            diagramObj.Add("extendedData", context.WriteEnum(backHatchStyle));
#endif
            diagramObj.Add("layoutMargin", zoomFactor);

            if (ActiveItem != null)
                diagramObj.Add("activeItem", ActiveItem.RuntimeIndex);

            // The shared tables are written after all items and settings, because writing those
            // items can add entries to the context's images, palettes, templates and types.
            diagramObj.Add("images", context.WriteImages());
            diagramObj.Add("palettes", context.WritePalettes());
            diagramObj.Add("templates", context.WriteTemplates());
            diagramObj.Add("types", context.WriteTypes());
            diagramObj.Add("version", 100);

            diagramObj.Add("valid", true);

            SaveNotes(diagramObj, context);
            SerializeDecorations(diagramObj, context);
        }


        /// <summary>
        /// For internal use only.
        /// </summary>
        public virtual void LoadFromJson(JsonObject diagramObj, JsonPersistContext context)
        {
            // The undo state is captured before anything changes, so the finally block can restore
            // it whether loading succeeds or throws.
            bool undoWasEnabled = undoManager.UndoEnabled;
            try
            {
                isLoading = true;
                OnMassUpdateStart(EventArgs.Empty);

                // The diagram is cleared and undo is turned off before reading, so the discarded
                // content and the loaded items are not recorded as undoable changes.
                ClearAll();
                undoManager.UndoEnabled = false;
                isRestoring = true;

                // The version is read only when the key is present; otherwise the context keeps
                // its existing file version.
                if (diagramObj.GetValue(StringDecoder.Lookup(15187)) != null)
                {
                    int version = (int)diagramObj[StringDecoder.Lookup(15187)];
                    context.FileVersion = version;
                }
                DeserializeDecorations(diagramObj, context);

                // This is cleared before the items' OnLoad calls, and the items are sorted
                // afterwards.
                pendingLoad = false;
                foreach (DiagramItem item in items)
                {
                    item.OnLoad();
                }
                items.Sort(new DiagramItemComparer(this));

                // When no identifier counter was loaded, it restarts from the item count, so new
                // items do not reuse low identifiers.
                if (itemIdCounter == 0)
                    itemIdCounter = (ulong)items.Count;
                ArrangeLinkLabels();

                docSizeDirty = false;
                ResetDocSize();
            }
            catch (Exception)
            {
                // On failure, the half-loaded content is discarded so no partial diagram remains;
                // the exception is then rethrown to the caller.
                selection.Clear();
                groups.Clear(false);
                links.Clear(false);
                nodes.Clear(false);
                items.Clear(false);
                interactionState = null;
                pendingItem = null;
                itemIdCounter = 0;

                throw;
            }
            finally
            {
                // The loading flags are reset and the mass update is closed whether loading
                // succeeded or failed, so the start and end notifications always come in pairs.
                isLoading = false;
                OnMassUpdateEnd(EventArgs.Empty);
                undoManager.UndoEnabled = undoWasEnabled;
                isRestoring = false;
            }
        }
    }
}
