/*
 * Styles and lays out a street-map layer drawn through GDI+ pens and brushes. The constructor
 * fills two lookup tables that pair map feature tags with a pen or a brush. The static
 * GetFeaturePen and GetFeatureBrush methods hand out copies of these table entries to drawing
 * code. Labels go through UpdateLabels, which measures them on the canvas and, after ClearCache
 * sets forceArrangeNames, re-runs ArrangeLabels to decide which labels stay visible. LoadFromXml,
 * Draw, OffsetLabels and Select all act on the loaded Map and do little or nothing while no map is
 * loaded.
 */
namespace IxvoTran.Mapping.WebForms
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Linq;
    using Codec;

    /// <summary>
    /// Represents layer of a map with predefined features and style for
    /// streets, houses, parks, lakes, etc.
    /// </summary>
    public class StreetMapLayer : MapLayerBase<Color, GdiPalette>
    {
        #region Construction and Destruction

        /// <summary>
        /// Initializes a new instance of the StreetMapLayer class.
        /// </summary>
        public StreetMapLayer()
        {
            // Pens are set up before brushes. Each initializer first assigns a new dictionary, and
            // every later AddPen or AddBrush call writes into it. Because the static getters read
            // these same tables, they are not per-instance: constructing another layer replaces
            // the tables any existing layer was using.
            InitializeStreetFeatures();
            InitializeStreetBrushes();
        }
        #endregion

        #region Methods

        /// <summary>
        /// Loads a map document from XML.
        /// </summary>
        /// <param name="fileName">The name of the file.</param>
        public void LoadFromXml(string fileName)
        {
            // FileName is assigned before the load, so it holds the new name even if
            // Map.LoadFromXml throws. An existing Map instance is reused rather than replaced.
            this.FileName = fileName;
            if (this.Map == null)
                this.Map = new Map();

            Map.LoadFromXml(fileName);
        }

		internal void UpdateLabels(ICanvasWithPalette<Color> canvas)
        {
            if (Map == null)
                return;

            // Only shapes whose label has non-empty text get measured by the canvas. Shapes with
            // an empty label keep whatever label state they had before.
            foreach (Shape mapElement in Map.Shapes.Where(e => !string.IsNullOrEmpty(e.Label.Text)))
            {
                Rect r = canvas.UpdateLabel(mapElement);
            }

            // Arrangement runs only on the first call (the flag starts true) and after ClearCache.
            // Otherwise the visibility decided earlier is kept and only the canvas measurements
            // are refreshed. Clearing the flag after ArrangeLabels prevents a re-layout on every
            // call.
            if (forceArrangeNames)
            {
                ArrangeLabels(canvas);
                forceArrangeNames = false;
            }
         }

        /// <summary>
        /// Draws map in a canvas that is provided as an argument.
        /// </summary>
        /// <param name="canvas">An ICanvas object.</param>
        /// <param name="bounds">A Rect object that represents the bounds of the target surface.</param>
        public override void Draw(ICanvasWithPalette<Color> canvas, Rect bounds)
        {
			// With no map loaded nothing is drawn. All actual rendering is delegated to
			// DrawStreetMap.
			if (Map == null)
				return;

			DrawStreetMap(canvas, bounds);
       }

        /// <inheritdoc/>
        public override void ClearCache()
        {
            base.ClearCache();
            // Setting the flag makes the next UpdateLabels call redo the label layout from the new
            // canvas measurements, instead of keeping the visibility that was computed before the
            // cache was cleared.
            forceArrangeNames = true;
        }

        /// <summary>
        /// Offsets the bounds of all visible map labels.
        /// </summary>
        /// <param name="dx">Relative horizontal displacement.</param>
        /// <param name="dy">Relative vertical displacement.</param>
        internal void OffsetLabels(double dx, double dy)
        {
            if (this.Map != null)
            {
                // Boxes are shifted in place, so no re-arrangement is needed for a pure
                // translation. Hidden labels and labels without a box are not moved.
                foreach (Shape sh in this.Map.Shapes.Where(e => e.Label.BoundingBox != null && e.Label.Visible))
                {
                    sh.Label.BoundingBox.Offset(dx, dy);
                }
            }
        }

        /// <summary>
        /// Greedy two-pass label layout. labelBounds collects the footprint of every label accepted
        /// so far, and each later label must avoid all of them. Shapes with a ZIndex other than 0,
        /// 1 or 2, or with no bounding box, are skipped and keep their previous Visible value.
        /// </summary>
        private void ArrangeLabels(ICanvas canvas)
        {
            List<Rect> labelBounds = new List<Rect>();

            // The first pass covers shapes with ZIndex 0 or 2, in Map.Shapes order. Their labels
            // are accepted before any ZIndex 1 label is considered, so they take priority.
            IEnumerable<Shape> obstacles =
                from shape in Map.Shapes
                where (shape.ZIndex == 0 || shape.ZIndex == 2) &&
                        shape.Label.BoundingBox != null
                select shape;

            foreach (Shape shape in obstacles)
            {
                shape.Label.Visible = true;
                // A label is hidden if it overlaps any label already accepted, so earlier shapes
                // win. For example, if A is accepted, B overlaps A and C overlaps only B, then B
                // is hidden and C is shown, because the hidden B was never added to labelBounds.
                foreach (Rect r in labelBounds)
                {
                    if (shape.Label.BoundingBox.Intersects(r))
                        shape.Label.Visible = false;
                }

                if (shape.Label.Visible)
                    labelBounds.Add(shape.Label.BoundingBox);
            }

            // The second pass covers ZIndex 1 shapes. Here the canvas itself tries to place each
            // label clear of everything in labelBounds.
            IEnumerable<Shape> placed =
                from shape in Map.Shapes
                where shape.ZIndex == 1 && shape.Label.BoundingBox != null
                select shape;

            foreach (Shape shape in placed)
            {
                shape.Label.Visible = true;

                // A false result from ArrangeLabel means no free position was found, so the label
                // is hidden and adds no footprint.
                if (!canvas.ArrangeLabel(shape, labelBounds))
                {
                    shape.Label.Visible = false;
                }
                else
                {
                    // GetRotatedBounds is given a copy, so the label's stored BoundingBox is not
                    // the object passed in. The footprint recorded for later labels is the box
                    // rotated by the label's angle, not the axis-aligned one.
                    Rect rotatedBounds = shape.Label.BoundingBox.Clone();
                    rotatedBounds = canvas.GetRotatedBounds(rotatedBounds, (float)shape.Label.RotationAngle);

                    labelBounds.Add(rotatedBounds);
                }
            }
        }

        /// <inheritdoc />
        public override bool Select(MapElement mapElement)
        {
            // The return value reports whether the selection changed; with no map loaded it is
            // false and nothing else happens.
            if (this.Map == null)
                return false;

            Shape shape = mapElement as Shape;
            bool selection;
            // A null element or one that is not a Shape clears the selection, which counts as a
            // change only if something was selected. For a Shape, the result is false only when
            // the selection already holds exactly that instance and nothing else. Re-selecting the
            // same shape returns false, while selecting it out of a two-item selection returns
            // true.
            if (shape == null)
                selection = this.Selection.Count > 0;
            else
                selection = this.Selection.Count != 1 || !object.ReferenceEquals(this.Selection[0], shape);

            this.Selection.Clear();
            if (shape != null)
            {
                this.Selection.Add(shape);
            }

            // The notification is raised on every call that gets past the map check, whether or
            // not the selection changed.
            this.OnPropertyChanged(StringTable.GetString(4194));
            
            return selection;
        }

        /// <summary>
        /// Every call returns a new Pen that the caller owns: either a clone of the table entry or
        /// a transparent fallback. This lets callers change or dispose it freely.
        /// </summary>
        internal static Pen GetFeaturePen(MapFeature mapFeature, bool draw_shadows)
        {
            Pen p = null;
            if (!StreetMapFeatures.KeyIsNull(mapFeature))
            {
                // Reading and cloning happen under the dictionary's SyncRoot, the same lock AddPen
                // takes for writes. Cloning also matters because entries such as Pens.Black are
                // system pens, which GDI+ does not allow to be modified. The cap and join changes
                // below would therefore fail on the stored object and would also leak into every
                // other caller.
                lock (((ICollection)StreetMapFeatures.StreetMapPens).SyncRoot)
                    p = (Pen)((Pen)StreetMapFeatures.StreetMapPens[mapFeature]).Clone();
                p.StartCap = LineCap.Round;
                p.EndCap = LineCap.Round;
                p.LineJoin = LineJoin.Round;
                if (draw_shadows)
                {
                    // Shadows are drawn only for solid pens, and dashed or dotted pens come back
                    // unchanged. A shadow darkens each channel to 80% and forces full opacity:
                    // (240, 240, 216) becomes (192, 192, 172), since the int cast truncates 172.8.
                    // The pen is also widened by 2, so an 18 pen becomes 20.
                    if (p.DashStyle == System.Drawing.Drawing2D.DashStyle.Solid)
                    {
                        p.Color = Color.FromArgb(255, (int)(p.Color.R * 0.8f),
                            (int)(p.Color.G * 0.8f), (int)(p.Color.B * 0.8f));
                        p.Width += 2;
                    }
                }
            }
            // Features for which StreetMapFeatures.KeyIsNull returns true get an invisible pen, so
            // drawing code needs no null check.
            return p ?? new Pen(Color.Transparent);
        }

        /// <summary>
        /// Mirrors GetFeaturePen for fills. The stored brush is cloned under the table's lock, and
        /// a transparent brush is returned when StreetMapFeatures.KeyIsNull returns true.
        /// </summary>
        internal static SolidBrush GetFeatureBrush(MapFeature mapFeature)
        {
            SolidBrush gdiBrush = null;
            if (!StreetMapFeatures.KeyIsNull(mapFeature))
            {
                lock (((ICollection)StreetMapFeatures.StreetMapBrushes).SyncRoot)
                    gdiBrush = (SolidBrush)((SolidBrush)StreetMapFeatures.StreetMapBrushes[mapFeature]).Clone();
            }
            return gdiBrush ?? new SolidBrush(Color.Transparent);
        }

        /// <summary>
        /// Adds a new pen for representation of map features.
        /// </summary>
        /// <param name="tagKey">A string representing the key of the map tag.</param>
        /// <param name="tagValue">A string representing the value of the map tag.</param>
        /// <param name="pen">The pen used to draw features with this tag.</param>
        public void AddPen(string tagKey, string tagValue, Pen pen)
        {
            // Assignment through the indexer means a later call with an equal MapFeature replaces
            // the earlier pen instead of throwing. The pen object itself is stored, not a copy.
            MapFeature mapTag = new MapFeature(tagKey, tagValue);
            lock (((ICollection)StreetMapFeatures.StreetMapPens).SyncRoot)
                StreetMapFeatures.StreetMapPens[mapTag] = pen;
        }

        /// <summary>
        /// Adds a new brush for filling shapes.
        /// </summary>
        /// <param name="tagKey">A string representing the key of the map tag.</param>
        /// <param name="tagValue">A string representing the value of the map tag.</param>
        /// <param name="brush">The brush used to fill features with this tag.</param>
        public void AddBrush(string tagKey, string tagValue, SolidBrush brush)
        {
            // As with AddPen, an equal key overwrites the earlier brush, and the brush object is
            // stored as given.
            MapFeature mapTag = new MapFeature(tagKey, tagValue);
            lock (((ICollection)StreetMapFeatures.StreetMapBrushes).SyncRoot)
                StreetMapFeatures.StreetMapBrushes[mapTag] = brush;
        }

        #endregion

        #region Properties

        /// <summary>
        /// The name of the XML file the map was loaded from.
        /// </summary>
        public string FileName
        {
            get { return fileName; }
            set { fileName = value; }
        }

        #endregion

        #region Methods/Implementation

        private void InitializeStreetFeatures()
        {
            // The table is created fresh before any AddPen call, since AddPen writes through its
            // indexer. Keys come from StringTable lookups, and an entry with a null tag value is
            // its own key, separate from entries with the same tag key and a value.
            StreetMapFeatures.StreetMapPens = new Dictionary<MapFeature, object>();

            // Transparent and zero-width pens make a feature draw without a visible outline, while
            // its brush can still fill it.
            AddPen(StringTable.GetString(4215), null, Pens.Black);
	
			AddPen(StringTable.GetString(4228), null, new Pen(Color.Fuchsia, 15f));
			AddPen(StringTable.GetString(4247), null, new Pen(Color.Fuchsia, 15f));
			AddPen(StringTable.GetString(4262), StringTable.GetString(4277), new Pen(Color.FromArgb(255, 240, 240, 216), 0f));
			AddPen(StringTable.GetString(4262), StringTable.GetString(4290), new Pen(Color.FromArgb(255, 247, 239, 182), 0f));
			AddPen(StringTable.GetString(4262), null, new Pen(Color.FromArgb(255, 240, 240, 216), 0f));
			AddPen(StringTable.GetString(4305), null, Pens.Transparent);
			AddPen(StringTable.GetString(4320), null, Pens.Transparent);
			
			AddPen(StringTable.GetString(4337), null, new Pen(Color.FromArgb(255, 188, 169, 169), 1f));
            
			AddPen(StringTable.GetString(4354), null, new Pen(Color.Fuchsia, 15f));
			AddPen(StringTable.GetString(4365), null, Pens.Transparent);
			
			AddPen(StringTable.GetString(4384), null, new Pen(Color.Fuchsia, 15f));

            AddPen(StringTable.GetString(4405), StringTable.GetString(4420), new Pen(Color.FromArgb(255, 136, 163, 204), 18f));
            AddPen(StringTable.GetString(4405), StringTable.GetString(4437), new Pen(Color.FromArgb(255, 148, 212, 148), 18f));
			AddPen(StringTable.GetString(4405), StringTable.GetString(4448), new Pen(Color.FromArgb(255, 222, 157, 157), 18f));
			AddPen(StringTable.GetString(4405), StringTable.GetString(4463), new Pen(Color.FromArgb(255, 253, 214, 164), 16f));
			AddPen(StringTable.GetString(4405), StringTable.GetString(4482), new Pen(Color.FromArgb(255, 248, 248, 186), 16f));
			AddPen(StringTable.GetString(4405), StringTable.GetString(4499), new Pen(Color.White, 10f));
			AddPen(StringTable.GetString(4405), StringTable.GetString(4524), new Pen(Color.White, 10f));
			AddPen(StringTable.GetString(4405), StringTable.GetString(4547), new Pen(Color.White, 2f));
			
			AddPen(StringTable.GetString(4405), StringTable.GetString(4562), new Pen(Color.FromArgb(255, 136, 163, 204), 18f));	
			
			AddPen(StringTable.GetString(4405), StringTable.GetString(4589), new Pen(Color.FromArgb(255, 248, 248, 186), 16f));
			AddPen(StringTable.GetString(4405), StringTable.GetString(4610), new Pen(Color.FromArgb(255, 222, 157, 157), 18f));
			AddPen(StringTable.GetString(4405), StringTable.GetString(4635), new Pen(Color.FromArgb(255, 253, 214, 164), 16f));
			AddPen(StringTable.GetString(4405), StringTable.GetString(4664), new Pen(Color.FromArgb(255, 248, 248, 186), 16f));
			
            AddPen(StringTable.GetString(4405), StringTable.GetString(4691), new Pen(Color.Gray, 4f));
            AddPen(StringTable.GetString(4405), StringTable.GetString(4718), new Pen(Color.FromArgb(255, 236, 236, 236), 4f));
            
			// Dashed and dotted pens are built as separate objects before being stored, because
			// the system Pens cannot have their DashStyle changed. These entries are also the ones
			// GetFeaturePen leaves unshadowed.
			Pen pen = new Pen(Color.Maroon, 1f);
            pen.DashStyle = DashStyle.Dot;
            AddPen(StringTable.GetString(4405), StringTable.GetString(4739), pen);
            pen = new Pen(Color.Blue, 2f);
            pen.DashStyle = DashStyle.Dash;
            AddPen(StringTable.GetString(4405), StringTable.GetString(4750), pen);
			
            AddPen(StringTable.GetString(4405), StringTable.GetString(4775), new Pen(Color.Pink, 4f));

            AddPen(StringTable.GetString(4405), StringTable.GetString(4790), new Pen(Color.Gray, 4f));

            pen = new Pen(Color.FromArgb(255, 248, 193, 185), 2f);
            pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
            AddPen(StringTable.GetString(4405), StringTable.GetString(4799), pen);

            pen = new Pen(Color.Green, 2f);
            pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
            AddPen(StringTable.GetString(4405), StringTable.GetString(4814), pen);

            pen = new Pen(Color.FromArgb(255, 250, 119, 104), 5f);
            pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
            AddPen(StringTable.GetString(4405), StringTable.GetString(4833), pen);

            pen = new Pen(Color.DarkGray, 1f);
            pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
            AddPen(StringTable.GetString(4405), StringTable.GetString(4844), pen);

            pen = new Pen(Color.Blue, 1f);
            pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
            AddPen(StringTable.GetString(4405), StringTable.GetString(4853), pen);

            AddPen(StringTable.GetString(4405), StringTable.GetString(4870), new Pen(Color.FromArgb(255, 236, 162, 163), 18f));
            AddPen(StringTable.GetString(4405), StringTable.GetString(4887), new Pen(Color.White, 10f));
            AddPen(StringTable.GetString(4405), StringTable.GetString(4916), new Pen(Color.LightBlue, 1f));
            AddPen(StringTable.GetString(4405), StringTable.GetString(4947), new Pen(Color.LightBlue, 1f));

            AddPen(StringTable.GetString(4405), StringTable.GetString(4964), Pens.Transparent);
            AddPen(StringTable.GetString(4405), StringTable.GetString(4981), Pens.Transparent);
            AddPen(StringTable.GetString(4405), StringTable.GetString(4998), Pens.Transparent);
            AddPen(StringTable.GetString(4405), StringTable.GetString(5043), Pens.Transparent);

            AddPen(StringTable.GetString(4405), StringTable.GetString(5056), Pens.Transparent);
            AddPen(StringTable.GetString(4405), StringTable.GetString(5073), Pens.Transparent);
            AddPen(StringTable.GetString(4405), StringTable.GetString(5084), Pens.Transparent);

            AddPen(StringTable.GetString(4405), StringTable.GetString(5109), Pens.Transparent);
            AddPen(StringTable.GetString(4405), StringTable.GetString(5132), Pens.Transparent);
            AddPen(StringTable.GetString(4405), null, Pens.Transparent);

            AddPen(StringTable.GetString(5141), null, new Pen(Color.Brown, 2f));
            AddPen(StringTable.GetString(5158), StringTable.GetString(5173), new Pen(Color.FromArgb(255, 182, 182, 144), 1f));
            AddPen(StringTable.GetString(5158), null, Pens.Transparent);
            AddPen(StringTable.GetString(5198), StringTable.GetString(5213), new Pen(Color.FromArgb(255, 192, 246, 176), 1f));
            AddPen(StringTable.GetString(5198), null, new Pen(Color.FromArgb(255, 192, 246, 176), 1f));
            AddPen(StringTable.GetString(5222), null, new Pen(Color.LightBlue, 2f));
            AddPen(StringTable.GetString(5239), null, new Pen(Color.Fuchsia, 15f));

            AddPen(StringTable.GetString(5256), null, Pens.Transparent);
            AddPen(StringTable.GetString(5271), null, Pens.Transparent);
            AddPen(StringTable.GetString(5284), null, new Pen(Color.Fuchsia, 15f));
            AddPen(StringTable.GetString(5297), null, Pens.Transparent);

            AddPen(StringTable.GetString(5308), StringTable.GetString(5341), new Pen(Color.Blue, 2f));
            AddPen(StringTable.GetString(5308), StringTable.GetString(5358), new Pen(Color.Blue, 2f));
            AddPen(StringTable.GetString(5308), null, Pens.Transparent);
            pen = new Pen(Color.DarkGray, 2);
            pen.DashStyle = DashStyle.Dash;
            AddPen(StringTable.GetString(5385), null, pen);

            AddPen(StringTable.GetString(5385), StringTable.GetString(5400), Pens.DarkBlue);
            AddPen(StringTable.GetString(5385), StringTable.GetString(5415), Pens.DarkBlue);

            AddPen(StringTable.GetString(5434), null, new Pen(Color.Blue, 15f));

            AddPen(StringTable.GetString(5445), null, new Pen(Color.FromArgb(255, 188, 169, 169), 1f));
            AddPen(StringTable.GetString(5454), null, Pens.Transparent);
            AddPen(StringTable.GetString(5465), StringTable.GetString(5480), new Pen(Color.LightBlue, 2f));
            AddPen(StringTable.GetString(5465), null, new Pen(Color.FromArgb(255, 188, 169, 169), 0f));

            AddPen(StringTable.GetString(5491), null, new Pen(Color.FromArgb(255, 180, 208, 209), 15f));
        }

        /// <summary>
        /// Builds the brush table in the same way as the pen table. The dictionary is replaced
        /// first, then filled through AddBrush, where a repeated key keeps the last brush given.
        /// </summary>
        private void InitializeStreetBrushes()
        {
            StreetMapFeatures.StreetMapBrushes = new Dictionary<MapFeature, object>();

            AddBrush(StringTable.GetString(4262), StringTable.GetString(4277), new SolidBrush(Color.FromArgb(255, 240, 240, 216)));
			AddBrush(StringTable.GetString(4262), StringTable.GetString(5508), new SolidBrush(Color.FromArgb(255, 240, 240, 216)));
			AddBrush(StringTable.GetString(4262), StringTable.GetString(5529), new SolidBrush(Color.FromArgb(255, 188, 169, 169)));
			AddBrush(StringTable.GetString(4262), StringTable.GetString(4290), new SolidBrush(Color.FromArgb(255, 247, 239, 182)));
			AddBrush(StringTable.GetString(4337), null, new SolidBrush(Color.FromArgb(255, 188, 169, 169)));
			AddBrush(StringTable.GetString(4337), StringTable.GetString(5546), new SolidBrush(Color.FromArgb(255, 188, 169, 169)));
			
			AddBrush(StringTable.GetString(4228), null, new SolidBrush(Color.LimeGreen));
			AddBrush(StringTable.GetString(4247), null, new SolidBrush(Color.LimeGreen));
			AddBrush(StringTable.GetString(4262), null, new SolidBrush(Color.LightBlue));

            AddBrush(StringTable.GetString(4305), null, new SolidBrush(Color.LimeGreen));
            AddBrush(StringTable.GetString(4320), null, new SolidBrush(Color.LimeGreen));
			AddBrush(StringTable.GetString(4354), null, new SolidBrush(Color.LimeGreen));
			AddBrush(StringTable.GetString(4365), null, new SolidBrush(Color.LimeGreen));
            AddBrush(StringTable.GetString(4384), null, new SolidBrush(Color.LimeGreen));
            // A transparent brush leaves the feature unfilled, while its pen entry can still draw
            // an outline.
            AddBrush(StringTable.GetString(4405), StringTable.GetString(4799), new SolidBrush(Color.Transparent));
            AddBrush(StringTable.GetString(4405), StringTable.GetString(4718), new SolidBrush(Color.FromArgb(255, 236, 236, 236)));
            AddBrush(StringTable.GetString(4405), null, new SolidBrush(Color.LimeGreen));
            AddBrush(StringTable.GetString(5141), StringTable.GetString(5559), new SolidBrush(Color.FromArgb(255, 116, 75, 8)));
            AddBrush(StringTable.GetString(5141), null, new SolidBrush(Color.LimeGreen));
            AddBrush(StringTable.GetString(5158), StringTable.GetString(5173), new SolidBrush(Color.FromArgb(255, 182, 182, 144)));
            AddBrush(StringTable.GetString(5158), StringTable.GetString(5576), new SolidBrush(Color.FromArgb(255, 240, 217, 217)));
            AddBrush(StringTable.GetString(5158), StringTable.GetString(5589), new SolidBrush(Color.FromArgb(255, 181, 227, 181)));
            AddBrush(StringTable.GetString(5158), null, new SolidBrush(Color.Transparent));
            AddBrush(StringTable.GetString(5198), null, new SolidBrush(Color.Transparent));
            AddBrush(StringTable.GetString(5198), StringTable.GetString(5213), new SolidBrush(Color.FromArgb(255, 192, 246, 176)));
            AddBrush(StringTable.GetString(5198), StringTable.GetString(5602), new SolidBrush(Color.FromArgb(255, 138, 211, 175)));
            AddBrush(StringTable.GetString(5198), StringTable.GetString(5613), new SolidBrush(Color.FromArgb(255, 207, 236, 168)));

            AddBrush(StringTable.GetString(5222), null, new SolidBrush(Color.LimeGreen));
            AddBrush(StringTable.GetString(5239), null, new SolidBrush(Color.LimeGreen));

            AddBrush(StringTable.GetString(5256), StringTable.GetString(5626), new SolidBrush(Color.FromArgb(255, 180, 208, 209)));
            AddBrush(StringTable.GetString(5256), StringTable.GetString(5626), new SolidBrush(Color.FromArgb(255, 180, 208, 209)));
            AddBrush(StringTable.GetString(5256), null, new SolidBrush(Color.LimeGreen));

            AddBrush(StringTable.GetString(5271), null, new SolidBrush(Color.LimeGreen));

            AddBrush(StringTable.GetString(5284), null, new SolidBrush(Color.LimeGreen));
            AddBrush(StringTable.GetString(5297), null, new SolidBrush(Color.LimeGreen));
            AddBrush(StringTable.GetString(5308), null, new SolidBrush(Color.LimeGreen));
            AddBrush(StringTable.GetString(5385), null, new SolidBrush(Color.LimeGreen));
            AddBrush(StringTable.GetString(5434), null, new SolidBrush(Color.LimeGreen));

            AddBrush(StringTable.GetString(5445), null, new SolidBrush(Color.Transparent));

            AddBrush(StringTable.GetString(5454), null, new SolidBrush(Color.LimeGreen));
            AddBrush(StringTable.GetString(5465), StringTable.GetString(5637), new SolidBrush(Color.FromArgb(255, 242, 202, 234)));

            AddBrush(StringTable.GetString(5465), null, new SolidBrush(Color.LimeGreen));
            AddBrush(StringTable.GetString(5491), null, new SolidBrush(Color.LimeGreen));

        }

        #endregion

        /// <summary>
        /// Starts true so that the first UpdateLabels call performs a full label arrangement.
        /// ClearCache sets it again, and UpdateLabels clears it after arranging.
        /// </summary>
        bool forceArrangeNames = true;
        string fileName;
    }
}
