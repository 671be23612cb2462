/*
 * Turns the diagram's own settings into entries of a JSON object and back, and drives the loading
 * of a whole diagram from JSON. SaveProperties adds one entry per setting under keys fetched from
 * ResourceStrings, then passes the object to WriteExtraProperties. LoadProperties sets each
 * setting only when its key is present and ends with ReadExtraProperties. LoadDiagram reads shared
 * resources, the unit, the items, the settings through LoadProperties, style, theme, effects,
 * bookmarks and view state in that order, all through one JsonPersistContext. Many of its steps
 * run on the diagram's Dispatcher thread: directly when the caller already owns that thread, and
 * through a blocking Dispatcher.Invoke otherwise.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Media;
using IxvoTran.Json.Wpf;

namespace IxvoTran.Diagramming.Wpf
{
	public partial class Diagram
	{
		/// <summary>
		/// Every setting is written unconditionally except four: the background image, the table
		/// caption height, the cell frame style and the auto-close distance. Each of these is
		/// omitted in the case handled below, so a reader of the output must treat those keys as
		/// optional.
		/// </summary>
		private void SaveProperties(JsonObject root, JsonPersistContext context)
		{
			root.Add(ResourceStrings.GetString(55981), context.WriteRect(Bounds));
			root.Add(ResourceStrings.GetString(56002), MeasureUnit.Id);
			root.Add(ResourceStrings.GetString(56014), context.WriteShape(DefaultShape));
			root.Add(ResourceStrings.GetString(56057), context.WriteBrush(BackBrush));

			// The key chosen depends on context.InplaceImages, so the image ends up under one of
			// two keys. LoadProperties likewise checks two keys and assigns BackgroundImage from
			// each.
			if (BackgroundImage != null)
				root.Add(context.InplaceImages
					? ResourceStrings.GetString(56090) : ResourceStrings.GetString(56039),
					context.WriteImage(BackgroundImage));

			// links
			root.Add(ResourceStrings.GetString(56078), context.WriteEnum(LinkShape));
			root.Add(ResourceStrings.GetString(56116), LinkSegments);
			root.Add(ResourceStrings.GetString(56103), context.WriteShape(LinkBaseShape));
			root.Add(ResourceStrings.GetString(56145), context.WriteShape(LinkHeadShape));
			root.Add(ResourceStrings.GetString(56131), LinkBaseShapeSize);
			root.Add(ResourceStrings.GetString(56177), LinkHeadShapeSize);
			root.Add(ResourceStrings.GetString(56167), LinkHitDistance);

            root.Add(ResourceStrings.GetString(56215), RouteLinks);
            root.Add(ResourceStrings.GetString(56220), DynamicLinks);

            root.Add(ResourceStrings.GetString(56207), RoundedLinks);
			root.Add(ResourceStrings.GetString(56250), RoundedLinksRadius);
			root.Add(ResourceStrings.GetString(56239), context.WriteEnum(LinkCrossings));
			root.Add(ResourceStrings.GetString(56259), CrossingRadius);
			root.Add(ResourceStrings.GetString(56310), context.WriteEnum(ShowAnchors));

			// grid
			root.Add(ResourceStrings.GetString(56298), context.WriteEnum(GridStyle));
			// Only the pen's brush color is stored, not the rest of the pen; on load the pen is
			// rebuilt from a color through CreatePen.
			root.Add(ResourceStrings.GetString(55312), context.WriteBrushColor(GridPen.Brush));
			root.Add(ResourceStrings.GetString(55326), GridSizeX);
			root.Add(ResourceStrings.GetString(55300), GridSizeY);
			// A NaN offset is stored as 0, so the entry is always a number; for example,
			// GridOffsetX = NaN is written as 0.
			root.Add(ResourceStrings.GetString(55346), Double.IsNaN(GridOffsetX) ? 0 : GridOffsetX);
			root.Add(ResourceStrings.GetString(55358), Double.IsNaN(GridOffsetY) ? 0 : GridOffsetY);
			root.Add(ResourceStrings.GetString(55338), ShowGrid);
			root.Add(ResourceStrings.GetString(55377), AlignToGrid);

			// lane grid
			root.Add(ResourceStrings.GetString(55417), EnableLanes);

			// The lane grid goes into its own nested JSON object filled by LaneGridSerializer
			// rather than into flat entries on root. On load, LaneGrid.ReadJson receives the
			// nested object cast back to JsonObject.
			JsonObject laneValue = new JsonObject();
			LaneGridSerializer.WriteJson(laneValue, context);
			root.Add(ResourceStrings.GetString(55447), laneValue);

			root.Add(ResourceStrings.GetString(55429), tableCellGrid);
			root.Add(ResourceStrings.GetString(55467), tableCellSize);

			// ReadLocalValue returns DependencyProperty.UnsetValue when no local value is set. A
			// caption height coming from a default, a style or inheritance is therefore not saved,
			// and it stays with that source after loading.
			var tableCaptionHeightValue = ReadLocalValue(TableCaptionHeightProperty);
			if (tableCaptionHeightValue != DependencyProperty.UnsetValue)
				root.Add(ResourceStrings.GetString(55494), (double)tableCaptionHeightValue);

			// Same rule as the caption height; the raw local value is passed to WriteEnum without
			// a cast.
			var cellFrameStyleValue = ReadLocalValue(CellFrameStyleProperty);
			if (cellFrameStyleValue != DependencyProperty.UnsetValue)
				root.Add(ResourceStrings.GetString(55526), context.WriteEnum(cellFrameStyleValue));

			// handles
			root.Add(ResourceStrings.GetString(55575), ExpandOnIncoming);
			root.Add(ResourceStrings.GetString(55558), AdjustmentHandlesSize);
			root.Add(ResourceStrings.GetString(55614), ShowDisabledHandles);

			root.Add(ResourceStrings.GetString(55657), context.WriteEnum(AutoResize));
			root.Add(ResourceStrings.GetString(55732), AllowMultipleResize);
			root.Add(ResourceStrings.GetString(55720), AllowUnconnectedLinks);
			root.Add(ResourceStrings.GetString(57098), context.WriteEnum(LinkTextStyle));
			root.Add(ResourceStrings.GetString(57145), context.WriteTag(this, Tag, ResourceStrings.GetString(57244)));
			root.Add(ResourceStrings.GetString(58029), context.WriteEnum(BackgroundImageAlign));

			// Double.MaxValue is treated as the unset value. When AutoCloseDistance equals it, no
			// entry is written, and on load the property keeps whatever value it already has.
			if (AutoCloseDistance != Double.MaxValue)
				root.Add(ResourceStrings.GetString(58061), AutoCloseDistance);

			root.Add(ResourceStrings.GetString(58275), FreeFormAttractDistance);
			// Targets are stored by Id only, so two target shapes become an array of their two
			// Ids. On load, each Id is resolved back to a shape through context.ReadShape.
			ArrayList IDs = new ArrayList();
			foreach (Shape shp in FreeFormTargets)
				IDs.Add(shp.Id);
			root.Add(ResourceStrings.GetString(58882), new JsonValue(IDs));
			root.Add(ResourceStrings.GetString(58377), AllowSelfLoops);
		    // These two entries are written as fixed values, independent of any property of the
		    // diagram.
		    root.Add(ResourceStrings.GetString(58434), 100);
		    root.Add(ResourceStrings.GetString(58447), true);

		    // Called last, so an override sees root with every base entry already added.
		    WriteExtraProperties(root, context);
		}

		/// <summary>
		/// Every assignment except Tag is guarded by a GetValue null check, so a missing key leaves
		/// that property's current value untouched. Values are converted either by plain casts or
		/// by the context's Read methods.
		/// </summary>
		private void LoadProperties(JsonObject root, JsonPersistContext context)
		{
			if (root.GetValue(ResourceStrings.GetString(58550)) != null)
				DefaultShape = context.ReadShape(root[ResourceStrings.GetString(58550)]);

			if (root.GetValue(ResourceStrings.GetString(58529)) != null)
				BackBrush = context.ReadBrush(root[ResourceStrings.GetString(58529)]);

			// If both this key and the next are present, the second read wins and replaces the
			// image set here.
			if (root.GetValue(ResourceStrings.GetString(58543)) != null)
				BackgroundImage = context.ReadImage(root[ResourceStrings.GetString(58543)]);

			if (root.GetValue(ResourceStrings.GetString(58562)) != null)
				BackgroundImage = context.ReadImage(root[ResourceStrings.GetString(58562)]);

			if (root.GetValue(ResourceStrings.GetString(58616)) != null)
				LinkShape = (LinkShape)context.ReadEnum(root[ResourceStrings.GetString(58616)]);

			if (root.GetValue(ResourceStrings.GetString(59926)) != null)
				LinkSegments = (int)root[ResourceStrings.GetString(59926)];

			if (root.GetValue(ResourceStrings.GetString(59905)) != null)
				LinkBaseShape = context.ReadShape(root[ResourceStrings.GetString(59905)]);

			if (root.GetValue(ResourceStrings.GetString(59990)) != null)
				LinkHeadShape = context.ReadShape(root[ResourceStrings.GetString(59990)]);

			if (root.GetValue(ResourceStrings.GetString(59627)) != null)
				LinkBaseShapeSize = (double)root[ResourceStrings.GetString(59627)];

			if (root.GetValue(ResourceStrings.GetString(59649)) != null)
				LinkHeadShapeSize = (double)root[ResourceStrings.GetString(59649)];

			if (root.GetValue(ResourceStrings.GetString(59703)) != null)
				LinkHitDistance = (double)root[ResourceStrings.GetString(59703)];

			if (root.GetValue(ResourceStrings.GetString(59685)) != null)
				RouteLinks = (bool)root[ResourceStrings.GetString(59685)];

		    if (root.GetValue(ResourceStrings.GetString(61196)) != null)
                DynamicLinks = (bool)root[ResourceStrings.GetString(61196)];

		    if (root.GetValue(ResourceStrings.GetString(61269)) != null)
				RoundedLinks = (bool)root[ResourceStrings.GetString(61269)];

			if (root.GetValue(ResourceStrings.GetString(60918)) != null)
				RoundedLinksRadius = (double)root[ResourceStrings.GetString(60918)];

			if (root.GetValue(ResourceStrings.GetString(62068)) != null)
				LinkCrossings = (LinkCrossings)context.ReadEnum(root[ResourceStrings.GetString(62068)]);

			if (root.GetValue(ResourceStrings.GetString(62172)) != null)
				CrossingRadius = (double)root[ResourceStrings.GetString(62172)];

			if (root.GetValue(ResourceStrings.GetString(61765)) != null)
				ShowAnchors = (ShowAnchors)context.ReadEnum(root[ResourceStrings.GetString(61765)]);

			if (root.GetValue(ResourceStrings.GetString(61822)) != null)
				GridStyle = (GridStyle)context.ReadEnum(root[ResourceStrings.GetString(61822)]);

			// The pen is rebuilt from the stored color and frozen. A frozen WPF Freezable can no
			// longer change and can be used from threads other than the one that created it.
			if (root.GetValue(ResourceStrings.GetString(61899)) != null)
			{
				GridPen = CreatePen(context.ReadBrushColor(root[ResourceStrings.GetString(61899)]));
				GridPen.Freeze();
			}

			if (root.GetValue(ResourceStrings.GetString(61937)) != null)
				GridSizeX = (double)root[ResourceStrings.GetString(61937)];
			if (root.GetValue(ResourceStrings.GetString(61951)) != null)
				GridSizeY = (double)root[ResourceStrings.GetString(61951)];
			if (root.GetValue(ResourceStrings.GetString(61925)) != null)
				GridOffsetX = (double)root[ResourceStrings.GetString(61925)];
			if (root.GetValue(ResourceStrings.GetString(62993)) != null)
				GridOffsetY = (double)root[ResourceStrings.GetString(62993)];

			if (root.GetValue(ResourceStrings.GetString(63005)) != null)
				ShowGrid = (bool)root[ResourceStrings.GetString(63005)];
			if (root.GetValue(ResourceStrings.GetString(63008)) != null)
				AlignToGrid = (bool)root[ResourceStrings.GetString(63008)];

			if (root.GetValue(ResourceStrings.GetString(62800)) != null)
				EnableLanes = (bool)root[ResourceStrings.GetString(62800)];

			if (root.GetValue(ResourceStrings.GetString(62839)) != null)
				LaneGrid.ReadJson((JsonObject)root[ResourceStrings.GetString(62839)], context);

			if (root.GetValue(ResourceStrings.GetString(64454)) != null)
				tableCellGrid = (bool)root[ResourceStrings.GetString(64454)];
			if (root.GetValue(ResourceStrings.GetString(64480)) != null)
				tableCellSize = (double)root[ResourceStrings.GetString(64480)];

			// Assigning TableCaptionHeight gives it a local value, so a later save writes it
			// again. When the key is missing, the property keeps its current local or default
			// state.
			if (root.GetValue(ResourceStrings.GetString(63513)) != null)
				TableCaptionHeight = (double)root[ResourceStrings.GetString(63513)];

			if (root.GetValue(ResourceStrings.GetString(63502)) != null)
				CellFrameStyle = (CellFrameStyle)context.ReadEnum(root[ResourceStrings.GetString(63502)]);

			if (root.GetValue(ResourceStrings.GetString(63551)) != null)
				ExpandOnIncoming = (bool)root[ResourceStrings.GetString(63551)];

			if (root.GetValue(ResourceStrings.GetString(63534)) != null)
				AdjustmentHandlesSize = (double)root[ResourceStrings.GetString(63534)];

			if (root.GetValue(ResourceStrings.GetString(63552)) != null)
				ShowDisabledHandles = (bool)root[ResourceStrings.GetString(63552)];

			if (root.GetValue(ResourceStrings.GetString(63604)) != null)
				AutoResize = (AutoResize)context.ReadEnum(root[ResourceStrings.GetString(63604)]);

			if (root.GetValue(ResourceStrings.GetString(63585)) != null)
				AllowMultipleResize = (bool)root[ResourceStrings.GetString(63585)];

			if (root.GetValue(ResourceStrings.GetString(63637)) != null)
				AllowUnconnectedLinks = (bool)root[ResourceStrings.GetString(63637)];

			if (root.GetValue(ResourceStrings.GetString(63631)) != null)
				LinkTextStyle = (LinkTextStyle)context.ReadEnum(root[ResourceStrings.GetString(63631)]);

			// Unlike the other settings, Tag is assigned even when its key is absent. GetValue's
			// result, possibly null, goes straight to context.ReadTag, which produces the new Tag.
			Tag = context.ReadTag(this, root.GetValue(ResourceStrings.GetString(63673)), ResourceStrings.GetString(63677));

			if (root.GetValue(ResourceStrings.GetString(63699)) != null)
				BackgroundImageAlign = (ImageAlign)context.ReadEnum(root[ResourceStrings.GetString(63699)]);

			if (root.GetValue(ResourceStrings.GetString(63764)) != null)
				AutoCloseDistance = (double)root[ResourceStrings.GetString(63764)];
			if (root.GetValue(ResourceStrings.GetString(65076)) != null)
				FreeFormAttractDistance = (double)root[ResourceStrings.GetString(65076)];

			if (root.GetValue(ResourceStrings.GetString(65116)) != null)
			{
				// The new array is sized to the stored count. Each element is turned into its
				// string form and cast to JsonValue before ReadShape resolves it. The previous
				// FreeFormTargets array is replaced, not merged.
				ArrayList FreeFormTargetIDs = root[ResourceStrings.GetString(65116)].ToArrayList();
				FreeFormTargets = new Shape[FreeFormTargetIDs.Count];
				for (int i = 0, max = FreeFormTargetIDs.Count; i < max; i++)
					FreeFormTargets[i] = context.ReadShape((JsonValue)FreeFormTargetIDs[i].ToString());
			}
			if (root.GetValue(ResourceStrings.GetString(65143)) != null)
				AllowSelfLoops = (bool)root[ResourceStrings.GetString(65143)];

			// Bounds is applied after all other base settings.
			if (root.GetValue(ResourceStrings.GetString(64926)) != null)
				Bounds = context.ReadRect(root[ResourceStrings.GetString(64926)]);

			// Called last, so overrides run with every base setting already applied.
			ReadExtraProperties(root, context);
		}

		/// <summary>
		/// Saves additional diagram properties in derived classes.
		/// </summary>
		internal virtual void WriteExtraProperties(JsonObject root, JsonPersistContext context)
		{
		}

		/// <summary>
		/// Loads additional diagram properties in derived classes.
		/// </summary>
		internal virtual void ReadExtraProperties(JsonObject root, JsonPersistContext context)
		{
		}

        /// <summary>
        /// Reads the diagram from a JSON object.
        /// </summary>
        /// <param name="obj">The JSON object to read.</param>
        /// <param name="context">The context used to read the diagram.</param>
        private void LoadDiagram(JsonObject obj, JsonPersistContext context)
        {
            // Images are read before styles, colors and items, and on the Dispatcher thread. From
            // another thread, Dispatcher.Invoke blocks until the read has finished there.
            if (obj.GetValue(ResourceStrings.GetString(736)) != null)
            {
                if (Dispatcher.CheckAccess())
                    context.ReadImages(obj[ResourceStrings.GetString(736)]);
                else
                    Dispatcher.Invoke(() => context.ReadImages(obj[ResourceStrings.GetString(736)]));
            }

            if (obj.GetValue(ResourceStrings.GetString(15)) != null)
                context.ReadStyles(obj[ResourceStrings.GetString(15)]);

            if (obj.GetValue(ResourceStrings.GetString(61)) != null)
                context.ReadColors(obj[ResourceStrings.GetString(61)]);

            // Unlike the optional entries around it, the unit entry is read directly. ChangeUnit
            // applies it before any item is initialized.
            GraphicsUnit unit = GraphicsUnit.FromId((int)obj[ResourceStrings.GetString(97)], this);
            if (Dispatcher.CheckAccess())
                ChangeUnit(unit);
            else
                Dispatcher.Invoke(() => ChangeUnit(unit));

            // The foreach loops below cast each element to JsonObject; an element of any other
            // non-null type throws InvalidCastException.
            ArrayList nodes = obj[ResourceStrings.GetString(211)].ToArrayList();

            // Items are handled in two separate passes. Every node goes through context.InitItem
            // before any node reaches the diagram's own InitItem, so the second pass starts only
            // after the context has seen all nodes.
            foreach (JsonObject jsonNode in nodes)
            {
                if(Dispatcher.CheckAccess())
                    context.InitItem(jsonNode);
                else
                    Dispatcher.Invoke(() => context.InitItem(jsonNode));
            }

            foreach (JsonObject jsonNode in nodes)
            {
                if (Dispatcher.CheckAccess())
                    InitItem(jsonNode, context);
                else
                    Dispatcher.Invoke(() => InitItem(jsonNode, context));
            }

            // UpdateOffset runs once, after both item passes.
            if (Dispatcher.CheckAccess())
                context.UpdateOffset();
            else
                Dispatcher.Invoke(() => context.UpdateOffset());


            // Settings are applied only after every node has gone through both passes and the
            // offset update.
            if (Dispatcher.CheckAccess())
                LoadProperties(obj, context);
            else
                Dispatcher.Invoke(() => LoadProperties(obj, context));

            if (obj.GetValue(ResourceStrings.GetString(1847)) != null)
            {
                if (Dispatcher.CheckAccess())
                    Style = context.ReadStyle(obj[ResourceStrings.GetString(1847)], typeof(Diagram));
                else
                    Dispatcher.Invoke(() => Style = context.ReadStyle(obj[ResourceStrings.GetString(1847)], typeof(Diagram)));
            }

            // Theme is assigned whether or not its key exists. GetValue's result, possibly null,
            // goes to context.ReadTheme.
            if (Dispatcher.CheckAccess())
                Theme = context.ReadTheme(obj.GetValue(ResourceStrings.GetString(1849)));
            else
                Dispatcher.Invoke(() => Theme = context.ReadTheme(obj.GetValue(ResourceStrings.GetString(1849))));

            // Existing effects are cleared only when the effects key is present; otherwise the
            // current NodeEffects stay. Entries for which ReadEffect returns null are skipped, so
            // three stored effects with one such entry give two NodeEffects.
            if (obj.GetValue(ResourceStrings.GetString(1948)) != null)
            {
                ArrayList effects = obj[ResourceStrings.GetString(1948)].ToArrayList();
                NodeEffects.Clear();

                for (int i = 0, max = effects.Count; i < max; i++)
                {
                    NodeEffect ne = context.ReadEffect(new JsonValue(effects[i]));
                    if (ne != null)
                        NodeEffects.Add(ne);
                }
            }

			// The storage is cleared before the bookmarks are read, so the loaded diagram keeps
			// the document's bookmarks.
			BookmarkStorage.Clear();
			LoadBookmarks(obj, context);
			// The pending zoom level is reset to -1 so that a value left from an earlier load does
			// not survive when the zoom key is missing. It is set again below only when that key
			// is present.
			pendingZoomLevel = -1;

			if (obj.GetValue(ResourceStrings.GetString(1959)) != null)
            {
                if (Dispatcher.CheckAccess())
                    context.ReadViewport(obj[ResourceStrings.GetString(1959)]);
                else
                    Dispatcher.Invoke(() => context.ReadViewport(obj[ResourceStrings.GetString(1959)]));
            }

			if (obj.GetValue(ResourceStrings.GetString(1998)) != null)
			{
				pendingZoomLevel = (int)obj[ResourceStrings.GetString(1998)];
			}

            // Set only at the very end, so an exception in any earlier step leaves the flag
            // unchanged.
            hasLoadedFromJson = true;
        }
	}
}
