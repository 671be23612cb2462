using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Xml;
using IxvoTran.Json;
using IxvoTran.Mapping;

namespace IxvoTran.Diagramming
{
    /// <summary>
    /// Represents a map that can be drawn as background of a <see cref="IxvoTran.Diagramming.Diagram"/> control.
    /// </summary>
    /// <remarks>
    /// <img src="../media/images/components_mapcontent.png" class="screenshot" style="width: 44.582%"/>
    /// <p>You don't manually create an instance of this class.</p>
    /// <p>For example of its usage, see the <a href="15f9e2bd-17d6-491c-9f5c-0614ede31817.htm">Showcase: Using
    /// geographical maps in diagrams</a> section.</p>
    /// </remarks>
    public class MapContent : IPersists
    {
        private IxvoTran.Mapping.Map map;
        private float scale;
        private string mapPath;
        private bool loadDbf = false;
        private bool colorsAreAssigned = false;
        private bool isStreetMap;
        internal const int ClassId = 57;
        private ShapeLabelLayer geomap = new ShapeLabelLayer();
        private SizeF lastViewPort = SizeF.Empty;
        private string labelField = string.Empty;

        /// <summary>
        /// Every new instance rebuilds the shared default pen and brush tables.
        /// </summary>
        internal MapContent()
        {
            InitializeMapPens();
            InitializeMapBrushes();
        }

        /// <summary>
        /// Reconstructs a <see cref="Map"/> object from a file using 
        /// ESRI Shape File format (can be obtained from the ESRI GIS utilities). 
        /// </summary>
        /// <param name="fileName">The name of the ESRI .shp file.</param>
		/// <returns>Returns a new <see cref="MapContent"/> instance which wraps the loaded map</returns>
        public static MapContent FromFile(string fileName)
        {
            MapContent retVal = new MapContent();
            retVal.Map = IxvoTran.Mapping.Map.FromFile(fileName);

            FileInfo fi = new FileInfo(fileName);
            // The path is stored through InternalUtils.StorePath and restored with RestorePath in
            // LoadMap; the pair must stay matched for saved documents to find the file again.
            retVal.mapPath = InternalUtils.StorePath(fi.FullName);

            return retVal;
        }

        /// <summary>
        /// Initializes this <see cref="MapContent"/> instance with 
        /// a <see cref="IxvoTran.Mapping.Map"/> object loaded from a file using 
        /// ESRI Shape File format (can be obtained from the ESRI GIS utilities). 
        /// </summary>
        /// <param name="fileName">The name of the ESRI .shp file.</param>
        /// <param name="loadDatabase">If the database is loaded, getting the labels for the shapes becomes possible.</param>
        /// <param name="labelField">The field used for labels.</param>
        /// <returns>Returns a new <see cref="MapContent"/> instance which wraps the loaded map</returns>
        public static MapContent FromFile(string fileName, bool loadDatabase, string labelField)
        {
            MapContent retVal = new MapContent();
            retVal.Map = IxvoTran.Mapping.Map.FromFile(fileName, loadDatabase, labelField);

            FileInfo fi = new FileInfo(fileName);
            retVal.mapPath = InternalUtils.StorePath(fi.FullName);

            // These options are kept so LoadMap can reload the map the same way after
            // deserialization.
            retVal.loadDbf = loadDatabase;
            retVal.labelField = labelField;

            return retVal;
        }
        
        /// <summary>
        /// Initializes this <see cref="MapContent"/> instance with 
        /// a <see cref="IxvoTran.Mapping.Map"/> object loaded from a file using 
        /// XML format.
        /// </summary>
        /// <param name="fileName">The name of the XML file.</param>
        /// <returns>Returns a new <see cref="MapContent"/> instance which wraps the loaded map</returns>
        public static MapContent FromXml(string fileName)
        {
            MapContent retVal = new MapContent();
            retVal.Map = IxvoTran.Mapping.Map.FromXml(fileName);
            // Marks the map as a street map so Draw and LoadMap use the street-map path instead of
            // the shape-file path.
            retVal.isStreetMap = true;

            FileInfo fi = new FileInfo(fileName);
            retVal.mapPath = InternalUtils.StorePath(fi.FullName);

            return retVal;
        }

        /// <summary>
        /// Draws the map on the graphics surface.
        /// </summary>
        /// <param name="graphics">An object that wraps GDI+ device context.</param>
        /// <param name="bounds">The rectangle that will contain the map.</param>
        /// <param name="overrideBrush">A brush that fills the map instead of default fill color.</param>
        /// <param name="lineColor">A brush for the borders of the map.</param>
        /// <param name="fillColors">A list of colors from which the shape colors will be chosen.</param>
        /// <param name="drawLabels">Controls whether the text of the map labels will be drawn.</param>
        /// <param name="labelFont">The font of the map labels.</param>
        /// <param name="options">The rendering options.</param>
        public void Draw(IxvoTran.Drawing.IGraphics graphics, RectangleF bounds, 
            IxvoTran.Drawing.Brush overrideBrush, Color lineColor, 
            Color[] fillColors, bool drawLabels, Font labelFont, RenderOptions options)
        {
            // The label layer caches drawing data per view size and zoom; when either changes, the
            // cache is cleared so shapes are not drawn with stale screen coordinates.
            if (lastViewPort != bounds.Size || scale != options.Scale)
            {
                lastViewPort = bounds.Size;
                scale = options.Scale;                
                geomap.ClearCache();
            }
            
            geomap.Map = this.Map;
            geomap.LineColor = lineColor;
            if (fillColors!=null)
                geomap.FillColors = fillColors;

            // Clip and transform changes made while drawing are undone by restoring this saved
            // state at the end.
            GraphicsState state = graphics.Save();
            graphics.SetClip(bounds);

            MapCanvas grModel = new MapCanvas(graphics);
            grModel.transform = this.Transform(bounds);
            grModel.zoom = 1;

            if (isStreetMap)
            {
                // Street maps draw only the part inside the visible area, converted back into map
                // coordinates, rather than the whole bounding box.
                IxvoTran.Mapping.Rect r = grModel.ToMapRect(options.VisibleRect);
                geomap.DrawStreetMap(grModel, r);

                if (drawLabels)
                    geomap.DrawShapeLabels(grModel, r);
            }
            else
            {
                grModel.CurrentFont = labelFont;

                if (overrideBrush != null)
                {
                    // The GDI brush is created for these bounds and belongs to this call; it is
                    // disposed below after drawing.
                    grModel.OverrideBrush = (Brush)overrideBrush.CreateGdiBrush(bounds);
                }

                geomap.Draw(grModel, this.Map.BoundingBox);
                // Labels are skipped when a brush override is given, as well as when drawLabels is
                // false.
                if (drawLabels && overrideBrush == null)
                    geomap.DrawLabels(grModel, this.Map.BoundingBox);
                                
                // Get rid of temporary brush override:
                if (grModel.OverrideBrush != null)
                {
                    grModel.OverrideBrush.Dispose();
                }
            }
            
            graphics.Restore(state);                          
        }

        /// <summary>
        /// Assigns colors to the shapes of the map.
        /// </summary>
        public void AssignColors()
        {
            // The flag is saved with the map source so colors are assigned again on reload.
            map.AssignColors();
            colorsAreAssigned = true;
        }
        
        /// <summary>
        /// Calculates the transformation used for drawing the map in a given rectangle.
        /// </summary>
        /// <param name="targetRect">The surface on which the map will be drawn.</param>
        /// <returns>A matrix containing the calculated transformation.</returns>
        public Matrix Transform(RectangleF targetRect)
        {
            Matrix t = new Matrix();

            // This moves the origin to the target's top-left corner, so the later translate to
            // half its size lands on the target's center.
            t.Translate(targetRect.X, targetRect.Y);

            IxvoTran.Mapping.Rect mapBounds = geomap.BoundingBox;

            // Two pixels are taken off each side of the target so borders fit inside it, and the
            // result is kept at 1 or more so a tiny target cannot give a zero or negative scale.
            // For a 402 by 202 target and a map 100 wide and 50 tall, both axes give 4.
            double scaleX = Math.Max(targetRect.Width - 2, 1) / mapBounds.Width;
            double scaleY = Math.Max(targetRect.Height - 2, 1) / mapBounds.Height;
            // The smaller of the two factors is used so the whole map fits while keeping its
            // aspect ratio.
            float scale = (float)Math.Min(scaleX, scaleY);

            float viewportCenterX = targetRect.Width / 2;
            float viewportCenterY = targetRect.Height / 2;
            float mapCenterX = (float)(mapBounds.XMin + mapBounds.XMax) / 2;
            float mapCenterY = (float)(mapBounds.YMin + mapBounds.YMax) / 2;

            // The transforms compose right to left on a point: the map center moves to the origin,
            // the point is scaled with Y flipped because map Y grows upward while screen Y grows
            // downward, and then it moves to the viewport center. Reordering these three calls
            // would misplace the map.
            t.Translate(viewportCenterX, viewportCenterY);
            t.Scale(scale, -scale);
            t.Translate(-mapCenterX, -mapCenterY);

            return t;
        }

        /// <summary>
        /// Maps screen points back to map coordinates for the same target rectangle used in
        /// drawing.
        /// </summary>
        internal Matrix CreateInverseTransform(RectangleF targetRect)
        {
            Matrix t = this.Transform(targetRect);
            t.Invert();
            return t;
        }

        /// <summary>
        /// The map that will be loaded in the diagram surface.
        /// </summary>
        public IxvoTran.Mapping.Map Map
        {
            get { return map; }
            set { map = value; }
        }

        int IPersists.GetClassId()
        {
            return ClassId;
        }

        void IPersists.SaveTo(BinaryWriter w, PersistContext ctx)
        {
            // The write order here must match the read order in LoadFrom exactly; the binary
            // format carries no field names. Only the source path and load options are stored, not
            // the map geometry, so loading needs the file to still exist at that path.
            w.Write(mapPath);
            w.Write(loadDbf);
            w.Write(labelField);
            w.Write(colorsAreAssigned);
            w.Write(isStreetMap);
        }

        void IPersists.LoadFrom(BinaryReader r, PersistContext ctx)
        {
            mapPath = r.ReadString();
            loadDbf = r.ReadBoolean();
            labelField = r.ReadString();
            colorsAreAssigned = r.ReadBoolean();
            // The isStreetMap flag is read only for file versions above 57; older binary files
            // never wrote it, so it keeps its default of false and the map reloads as a shape
            // file.
            if (ctx.FileVersion > 57)
                isStreetMap = r.ReadBoolean();

            LoadMap();                
        }

        void IPersists.SetReference(int id, object obj, PersistContext ctx)
        {
        }

        internal void SaveToXml(XmlElement e, XmlPersistContext ctx)
        {
            ctx.WriteString(mapPath, "Path", e);
            ctx.WriteBool(loadDbf, "LoadDbf", e);
            ctx.WriteString(labelField, "LabelField", e);
            ctx.WriteBool(colorsAreAssigned, "ColorsAssigned", e);
            ctx.WriteBool(isStreetMap, "IsStreetMap", e);
        }

        internal void LoadFromXml(XmlElement e, XmlPersistContext ctx)
        {
            mapPath = ctx.ReadString("Path", e);
            loadDbf = ctx.ReadBool("LoadDbf", e);
            labelField = ctx.ReadString("LabelField", e);
            colorsAreAssigned = ctx.ReadBool("ColorsAssigned", e);
            isStreetMap = ctx.ReadBool("IsStreetMap", e);

            LoadMap();            
        }

        internal void SaveToJson(JsonObject res, JsonPersistContext ctx)
        {
            res.Add( "Path", mapPath);
            res.Add("LoadDbf", loadDbf);
            res.Add("LabelField", labelField);
            res.Add("ColorsAssigned", colorsAreAssigned);
            res.Add("IsStreetMap", isStreetMap);
        }

        internal void LoadFromJson(JsonObject v, JsonPersistContext ctx)
        {
            // Each key is optional; a missing key leaves the field at its current value, so older
            // or partial JSON still loads.
            if (v.GetValue("Path") != null)
                mapPath = (string)v["Path"];
            if (v.GetValue("LoadDbf") != null)
                loadDbf = (bool)v["LoadDbf"];
            if (v.GetValue("LabelField") != null)
                labelField = (string)v["LabelField"];
            if (v.GetValue("ColorsAssigned") != null)
                colorsAreAssigned = (bool)v["ColorsAssigned"];
            if (v.GetValue("IsStreetMap") != null)
                isStreetMap = (bool)v["IsStreetMap"];

            LoadMap();
        }

        private void LoadMap()
        {
            if (isStreetMap)
            {
                // Street maps come from XML and ignore the database and color settings, so the
                // method returns before colors are assigned.
                this.Map = IxvoTran.Mapping.Map.FromXml(InternalUtils.RestorePath(mapPath));
                return;
            }

            this.Map = IxvoTran.Mapping.Map.FromFile(InternalUtils.RestorePath(mapPath), loadDbf, labelField);

            // Colors are applied again after reload because only the flag is saved, not the colors
            // themselves.
            if (colorsAreAssigned)
                this.Map.AssignColors();
        }

        #region MapPen
        internal static Pen CreatePen(MapFeature mapFeature, bool bDashed)
        {
            Pen pen = new Pen(Color.Transparent);

            if (!StreetMapFeatures.KeyIsNull(mapFeature))
            {
                lock (((ICollection)StreetMapFeatures.StreetMapPens).SyncRoot)
                {
                    // The shared pen is cloned under the collection lock so the caller can change
                    // caps, color and width without touching the stored pen. A feature with no
                    // entry makes the indexer throw, since the dictionary has no default.
                    pen = (Pen)((Pen)StreetMapFeatures.StreetMapPens[mapFeature]).Clone();
                }
                pen.StartCap = LineCap.Round;
                pen.EndCap = LineCap.Round;
                pen.LineJoin = LineJoin.Round;

                if (bDashed && pen.DashStyle == DashStyle.Solid)
                {
                    // Solid pens asked for as dashed become a darker outline: each channel is
                    // scaled to 80 percent and the width grows by 2, so a 10 wide white pen
                    // becomes 12 wide with RGB 204, 204, 204. Pens that are already dashed stay as
                    // they are.
#if XAMARIN
                    pen.Color = Color.FromArgb(255, (int)(pen.Color.R * 255 * 0.8f), (int)(pen.Color.G * 255 * 0.8f), (int)(pen.Color.B * 255 * 0.8f));
#else
                    pen.Color = Color.FromArgb(255, (int)(pen.Color.R * 0.8f), (int)(pen.Color.G * 0.8f), (int)(pen.Color.B * 0.8f));
#endif
                    pen.Width += 2;
                }

            }

            return pen;
        }

        internal static SolidBrush CreateBrush(MapFeature mapFeature)
        {
            SolidBrush brush = new SolidBrush(Color.Transparent);

            if (!StreetMapFeatures.KeyIsNull(mapFeature))
            {
                lock (((ICollection)StreetMapFeatures.StreetMapBrushes).SyncRoot)
                {
                    // The stored brush is cloned under the lock so callers own and may dispose the
                    // returned brush.
                    brush = (SolidBrush)((SolidBrush)StreetMapFeatures.StreetMapBrushes[mapFeature]).Clone();
                }
            }

            return brush;
        }

        /// <summary>
        /// Adds the new street map pen with the specified tag key and tag value
        /// to the existing map pen collection,
        /// or replaces the pen if a pen with the same tag key and tag value exists
        /// </summary>
        /// <param name="tagKey">Tag key of the pen</param>
        /// <param name="tagValue">Tag value of the pen</param>
        /// <param name="pen">The pen to be stored with the given key and value</param>
        public void AddPen(string tagKey, string tagValue, Pen pen)
        {
            // The indexer adds or replaces the entry, so a later call for the same tag key and
            // value overwrites an earlier one. The pen table is static and shared by every
            // instance.
            StreetMapFeatures.StreetMapPens[new MapFeature(tagKey, tagValue)] = pen;
        }

        /// <summary>
        /// Adds the new street map brush with the specified tag key and tag value
        /// to the existing map brush collection,
        /// or replaces the brush if a brush with the same tag key and tag value exists
        /// </summary>
        /// <param name="tagKey">Tag key of the brush</param>
        /// <param name="tagValue">Tag value of the brush</param>
        /// <param name="brush">The brush to be stored with the given key and value</param>
        public void AddBrush(string tagKey, string tagValue, SolidBrush brush)
        {
            StreetMapFeatures.StreetMapBrushes[new MapFeature(tagKey, tagValue)] = brush;
        }

        void InitializeMapPens()
        {
            // A fresh static table is made each time a MapContent is created, which resets any
            // pens added before through AddPen for all instances.
            StreetMapFeatures.StreetMapPens = new Dictionary<MapFeature, object>();

            //Borders
            Pen tmpPen = Pens.Black;
            // Later calls with the same key replace earlier ones, so for keys set more than once
            // only the last assignment in this method takes effect.
            AddPen(StreetMapFeatures.BOUNDARY, null, tmpPen);

            //waterways
            tmpPen = new Pen(Color.Fuchsia, 15);
            AddPen(StreetMapFeatures.RIVERBANK, null, tmpPen);

            tmpPen = new Pen(Color.Fuchsia, 15);
            AddPen(StreetMapFeatures.COASTLINE, null, tmpPen);

            tmpPen = new Pen(Color.FromArgb(255, 240, 240, 216), 0);
            AddPen(StreetMapFeatures.NATURAL, StreetMapFeatures.NATURAL_WATER, tmpPen);

            tmpPen = new Pen(Color.FromArgb(255, 247, 239, 182), 0);
            AddPen(StreetMapFeatures.NATURAL, StreetMapFeatures.NATURAL_WOOD, tmpPen);

            tmpPen = new Pen(Color.FromArgb(255, 240, 240, 216), 0);
            AddPen(StreetMapFeatures.NATURAL, null, tmpPen);
            
            tmpPen = Pens.Transparent;
            AddPen(StreetMapFeatures.WATERWAY, null, tmpPen);

            tmpPen = Pens.Transparent;
            AddPen(StreetMapFeatures.LANDUSE, null, tmpPen);

            tmpPen = new Pen(Color.FromArgb(255, 188, 169, 169), 1);
            AddPen(StreetMapFeatures.AEROWAY, null, tmpPen);
            tmpPen = new Pen(Color.Fuchsia, 15);


            AddPen(StreetMapFeatures.LEISURE, null, tmpPen);

            tmpPen = Pens.Transparent;
            AddPen(StreetMapFeatures.RAILWAY, null, tmpPen);

            tmpPen = new Pen(Color.Fuchsia, 15);
            AddPen(StreetMapFeatures.BOUNDARY, null, tmpPen);
            
            //highways
            AddPen(StreetMapFeatures.HIGHWAY, StreetMapFeatures.HIGHWAY_MOTORWAY, new Pen(Color.FromArgb(255, 136, 163, 204), 18));
            AddPen(StreetMapFeatures.HIGHWAY, StreetMapFeatures.HIGHWAY_TRUNK, new Pen(Color.FromArgb(255, 148, 212, 148), 18));
            AddPen(StreetMapFeatures.HIGHWAY, StreetMapFeatures.HIGHWAY_PRIMARY, new Pen(Color.FromArgb(255, 222, 157, 157), 18));
            AddPen(StreetMapFeatures.HIGHWAY, StreetMapFeatures.HIGHWAY_SECONDARY, new Pen(Color.FromArgb(255, 253, 214, 164), 16));
            AddPen(StreetMapFeatures.HIGHWAY, StreetMapFeatures.HIGHWAY_TERTIARY, new Pen(Color.FromArgb(255, 248, 248, 186), 16));
            AddPen(StreetMapFeatures.HIGHWAY, StreetMapFeatures.HIGHWAY_RESIDENTIAL, new Pen(Color.White, 10));
            AddPen(StreetMapFeatures.HIGHWAY, StreetMapFeatures.HIGHWAY_UNCLASSIFIED, new Pen(Color.White, 10));
            AddPen(StreetMapFeatures.HIGHWAY, StreetMapFeatures.HIGHWAY_SERVICE, new Pen(Color.White, 2));
            AddPen(StreetMapFeatures.HIGHWAY, StreetMapFeatures.HIGHWAY_LIVING_STREET, new Pen(Color.FromArgb(255, 136, 163, 204), 18));

            AddPen(StreetMapFeatures.HIGHWAY, StreetMapFeatures.HIGHWAY_MOTORWAY_LINK, new Pen(Color.FromArgb(255, 248, 248, 186), 16));
            AddPen(StreetMapFeatures.HIGHWAY, StreetMapFeatures.HIGHWAY_TRUNK_LINK, new Pen(Color.FromArgb(255, 222, 157, 157), 18));
            AddPen(StreetMapFeatures.HIGHWAY, StreetMapFeatures.HIGHWAY_PRIMARY_LINK, new Pen(Color.FromArgb(255, 253, 214, 164), 16));
            AddPen(StreetMapFeatures.HIGHWAY, StreetMapFeatures.HIGHWAY_SECONDARY_LINK, new Pen(Color.FromArgb(255, 248, 248, 186), 16));
            AddPen(StreetMapFeatures.HIGHWAY, StreetMapFeatures.HIGHWAY_TERTIARY_LINK, new Pen(Color.Gray, 4));
            AddPen(StreetMapFeatures.HIGHWAY, StreetMapFeatures.HIGHWAY_ROAD, new Pen(Color.FromArgb(255, 236, 236, 236), 4));

            AddPen(StreetMapFeatures.HIGHWAY, StreetMapFeatures.HIGHWAY_TRACK, new Pen(Color.Maroon, 1)
            { DashStyle = DashStyle.Dot });
#if MAUI && !XAMARIN
            AddPen(StreetMapFeatures.HIGHWAY, StreetMapFeatures.HIGHWAY_PATH, new Pen(Microsoft.Maui.Graphics.Colors.Blue, 2)
#else
            AddPen(StreetMapFeatures.HIGHWAY, StreetMapFeatures.HIGHWAY_PATH, new Pen(Color.Blue, 2)
#endif
            { DashStyle = DashStyle.Dash });
            AddPen(StreetMapFeatures.HIGHWAY, StreetMapFeatures.HIGHWAY_CYCLEWAY, new Pen(Color.Pink, 4));
            AddPen(StreetMapFeatures.HIGHWAY, StreetMapFeatures.HIGHWAY_FOOTWAY, new Pen(Color.Gray, 4));
            AddPen(StreetMapFeatures.HIGHWAY, StreetMapFeatures.HIGHWAY_PEDESTRIAN, new Pen(Color.FromArgb(255, 248, 193, 185), 2)
            { DashStyle = DashStyle.Dash });
#if MAUI && !XAMARIN
            AddPen(StreetMapFeatures.HIGHWAY, StreetMapFeatures.HIGHWAY_STEPS, new Pen(Microsoft.Maui.Graphics.Colors.Green, 2)
#else
            AddPen(StreetMapFeatures.HIGHWAY, StreetMapFeatures.HIGHWAY_STEPS, new Pen(Color.Green, 2)
#endif
            { DashStyle = DashStyle.Dash });
            AddPen(StreetMapFeatures.HIGHWAY, StreetMapFeatures.HIGHWAY_DISUSED, new Pen(Color.FromArgb(255, 250, 119, 104), 5)
            { DashStyle = DashStyle.Dot });

            AddPen(StreetMapFeatures.HIGHWAY, StreetMapFeatures.HIGHWAY_BRIDLEWAY, new Pen(Color.DarkGray, 1)
            { DashStyle = DashStyle.Dash });

#if MAUI && !XAMARIN
            AddPen(StreetMapFeatures.HIGHWAY, StreetMapFeatures.HIGHWAY_BUS_STOP, new Pen(Microsoft.Maui.Graphics.Colors.Blue, 1)
#else
            AddPen(StreetMapFeatures.HIGHWAY, StreetMapFeatures.HIGHWAY_BUS_STOP, new Pen(Color.Blue, 1)
#endif
            { DashStyle = DashStyle.Dot });

            AddPen(StreetMapFeatures.HIGHWAY, StreetMapFeatures.HIGHWAY_CONSTRUCTION, new Pen(Color.FromArgb(255, 236, 162, 163), 18));

            //Rail lines
            AddPen(StreetMapFeatures.HIGHWAY, StreetMapFeatures.RAILWAY_RAIL, new Pen(Color.White, 10));
            AddPen(StreetMapFeatures.HIGHWAY, StreetMapFeatures.RAILWAY_SUBWAY, new Pen(Color.LightBlue, 1));
            AddPen(StreetMapFeatures.HIGHWAY, StreetMapFeatures.RAILWAY_ABANDONED, new Pen(Color.LightBlue, 1));
            AddPen(StreetMapFeatures.HIGHWAY, StreetMapFeatures.RAILWAY_CONSTRUCTION, Pens.Transparent);
            AddPen(StreetMapFeatures.HIGHWAY, StreetMapFeatures.RAILWAY_DISUSED, Pens.Transparent);
            AddPen(StreetMapFeatures.HIGHWAY, StreetMapFeatures.RAILWAY_FUNICULAR, Pens.Transparent);
            AddPen(StreetMapFeatures.HIGHWAY, StreetMapFeatures.RAILWAY_LIGHT_RAIL, Pens.Transparent);
            AddPen(StreetMapFeatures.HIGHWAY, StreetMapFeatures.RAILWAY_MONORAIL, Pens.Transparent);
            AddPen(StreetMapFeatures.HIGHWAY, StreetMapFeatures.RAILWAY_NARROW_GAUGE, Pens.Transparent);
            AddPen(StreetMapFeatures.HIGHWAY, StreetMapFeatures.RAILWAY_PRESERVED, Pens.Transparent);
            AddPen(StreetMapFeatures.HIGHWAY, StreetMapFeatures.RAILWAY_TRAM, Pens.Transparent);
            AddPen(StreetMapFeatures.HIGHWAY, StreetMapFeatures.RAILWAY_YARD, Pens.Transparent);

            //Blank
            AddPen(StreetMapFeatures.HIGHWAY, null, Pens.Transparent);

            //Aeroways
            AddPen(StreetMapFeatures.AEROWAY, null, new Pen(Color.Brown, 2));

            //Electricity
            AddPen(StreetMapFeatures.POWER, StreetMapFeatures.POWER_LINE, new Pen(Color.FromArgb(255, 182, 182, 144), 1));
            AddPen(StreetMapFeatures.POWER, null, Pens.Transparent);

            //Natural
            AddPen(StreetMapFeatures.NATURAL, StreetMapFeatures.NATURAL_LAND, new Pen(Color.FromArgb(255, 192, 246, 176), 1));
            AddPen(StreetMapFeatures.NATURAL, null, new Pen(Color.FromArgb(255, 192, 246, 176), 1));

            //Administrative boundaries
            AddPen(StreetMapFeatures.BOUNDARY, null, new Pen(Color.LightBlue, 2));

            AddPen(StreetMapFeatures.LEISURE, null, new Pen(Color.Fuchsia, 15));
            //Blank
            AddPen(StreetMapFeatures.LANDUSE, null, Pens.Transparent);

            //Blank
            AddPen(StreetMapFeatures.WATERWAY, null, Pens.Transparent);

            AddPen(StreetMapFeatures.RIVERBANK, null, new Pen(Color.Fuchsia, 15));
            //Blank
            AddPen(StreetMapFeatures.AEROWAY, null, Pens.Transparent);


            //Man-made
#if MAUI && !XAMARIN
            AddPen(StreetMapFeatures.MAN_MADE, StreetMapFeatures.MAN_MADE_BRIDGE, new Pen(Microsoft.Maui.Graphics.Colors.Blue, 2));
#else
            AddPen(StreetMapFeatures.MAN_MADE, StreetMapFeatures.MAN_MADE_BRIDGE, new Pen(Color.Blue, 2));
#endif
#if MAUI && !XAMARIN
            AddPen(StreetMapFeatures.MAN_MADE, StreetMapFeatures.MAN_MADE_TUNNEL, new Pen(Microsoft.Maui.Graphics.Colors.Blue, 2));
#else
            AddPen(StreetMapFeatures.MAN_MADE, StreetMapFeatures.MAN_MADE_TUNNEL, new Pen(Color.Blue, 2));
#endif
            AddPen(StreetMapFeatures.MAN_MADE, null, Pens.Transparent);

            //Buildings
            tmpPen = new Pen(Color.DarkGray, 2);
            tmpPen.DashStyle = DashStyle.Dash;
            AddPen(StreetMapFeatures.BUILDING, null, tmpPen);
            AddPen(StreetMapFeatures.BUILDING, StreetMapFeatures.BUILDING_YES, Pens.DarkBlue);
            AddPen(StreetMapFeatures.BUILDING, StreetMapFeatures.BUILDING_RESIDENTIAL, Pens.DarkBlue);

#if MAUI && !XAMARIN
            AddPen(StreetMapFeatures.COASTLINE, null, new Pen(Microsoft.Maui.Graphics.Colors.Blue, 15));
#else
            AddPen(StreetMapFeatures.COASTLINE, null, new Pen(Color.Blue, 15));
#endif

            AddPen(StreetMapFeatures.BARRIER, null, new Pen(Color.FromArgb(255, 188, 169, 169), 1));

            AddPen(StreetMapFeatures.ROUTE, null, Pens.Transparent);
            AddPen(StreetMapFeatures.ROUTE, StreetMapFeatures.ROUTE_FERRY, new Pen(Color.LightBlue, 2));
            AddPen(StreetMapFeatures.ROUTE, null, new Pen(Color.FromArgb(255, 188, 169, 169), 0));

            AddPen(StreetMapFeatures.PLACE, null, new Pen(Color.FromArgb(255, 180, 208, 209), 15));
        }

        void InitializeMapBrushes()
        {
            // Like the pens, the brush table is static and rebuilt for every new instance; for
            // keys repeated below, only the final call counts.
            StreetMapFeatures.StreetMapBrushes = new Dictionary<MapFeature, object>();

            AddBrush(StreetMapFeatures.NATURAL, StreetMapFeatures.NATURAL_WATER, new SolidBrush(Color.FromArgb(255, 240, 240, 216)));

            AddBrush(StreetMapFeatures.NATURAL, StreetMapFeatures.NATURAL_BAY, new SolidBrush(Color.FromArgb(255, 240, 240, 216)));

            AddBrush(StreetMapFeatures.NATURAL, StreetMapFeatures.NATURAL_COASTLINE, new SolidBrush(Color.FromArgb(255, 188, 169, 169)));

            AddBrush(StreetMapFeatures.NATURAL, StreetMapFeatures.NATURAL_WOOD, new SolidBrush(Color.FromArgb(255, 247, 239, 182)));

            //Leisure - default
            AddBrush(StreetMapFeatures.LEISURE, null, new SolidBrush(Color.FromArgb(255, 188, 169, 169)));

            AddBrush(StreetMapFeatures.LEISURE, StreetMapFeatures.LANDUSE_FOREST, new SolidBrush(Color.FromArgb(255, 188, 169, 169)));

            AddBrush(StreetMapFeatures.LANDUSE, null, new SolidBrush(Color.LimeGreen));

            AddBrush(StreetMapFeatures.LANDUSE, null, new SolidBrush(Color.LimeGreen));

            AddBrush(StreetMapFeatures.NATURAL, null, new SolidBrush(Color.LightBlue));

            AddBrush(StreetMapFeatures.LANDUSE, null, new SolidBrush(Color.LimeGreen));

            AddBrush(StreetMapFeatures.LANDUSE, null, new SolidBrush(Color.LimeGreen));

            AddBrush(StreetMapFeatures.LANDUSE, null, new SolidBrush(Color.LimeGreen));

            AddBrush(StreetMapFeatures.LANDUSE, null, new SolidBrush(Color.LimeGreen));

            AddBrush(StreetMapFeatures.LANDUSE, null, new SolidBrush(Color.LimeGreen));

            AddBrush(StreetMapFeatures.LANDUSE, StreetMapFeatures.LANDUSE_BRIDGE, new SolidBrush(Color.Transparent));

            AddBrush(StreetMapFeatures.LANDUSE, StreetMapFeatures.LANDUSE_GRAVEYARD, new SolidBrush(Color.FromArgb(255, 236, 236, 236)));

            AddBrush(StreetMapFeatures.LANDUSE, null, new SolidBrush(Color.LimeGreen));

            AddBrush(StreetMapFeatures.NATURAL, StreetMapFeatures.NATURAL_SAND, new SolidBrush(Color.FromArgb(255, 116, 75, 8)));

            AddBrush(StreetMapFeatures.NATURAL, null, new SolidBrush(Color.LimeGreen));

            AddBrush(StreetMapFeatures.NATURAL, StreetMapFeatures.NATURAL_LAND, new SolidBrush(Color.FromArgb(255, 182, 182, 144)));

            AddBrush(StreetMapFeatures.NATURAL, StreetMapFeatures.NATURAL_FIELD, new SolidBrush(Color.FromArgb(255, 240, 217, 217)));

            AddBrush(StreetMapFeatures.NATURAL, StreetMapFeatures.NATURAL_GRASSLAND, new SolidBrush(Color.FromArgb(255, 181, 227, 181)));

            AddBrush(StreetMapFeatures.NATURAL, null, new SolidBrush(Color.Transparent));

            AddBrush(StreetMapFeatures.WATERWAY, null, new SolidBrush(Color.Transparent));

            AddBrush(StreetMapFeatures.WATERWAY, StreetMapFeatures.WATERWAY_DRAIN, new SolidBrush(Color.FromArgb(255, 192, 246, 176)));

            AddBrush(StreetMapFeatures.WATERWAY, StreetMapFeatures.WATERWAY_STREAM, new SolidBrush(Color.FromArgb(255, 138, 211, 175)));

            AddBrush(StreetMapFeatures.WATERWAY, StreetMapFeatures.WATERWAY_CANAL, new SolidBrush(Color.FromArgb(255, 207, 236, 168)));

            AddBrush(StreetMapFeatures.NATURAL, null, new SolidBrush(Color.LimeGreen));

            AddBrush(StreetMapFeatures.NATURAL, null, new SolidBrush(Color.LimeGreen));

            AddBrush(StreetMapFeatures.NATURAL, StreetMapFeatures.NATURAL_WETLAND, new SolidBrush(Color.FromArgb(255, 180, 208, 209)));

            AddBrush(StreetMapFeatures.NATURAL, StreetMapFeatures.NATURAL_WETLAND, new SolidBrush(Color.FromArgb(255, 180, 208, 209)));

            AddBrush(StreetMapFeatures.NATURAL, null, new SolidBrush(Color.LimeGreen));

            AddBrush(StreetMapFeatures.LANDUSE, null, new SolidBrush(Color.LimeGreen));

            AddBrush(StreetMapFeatures.LEISURE, null, new SolidBrush(Color.LimeGreen));

            AddBrush(StreetMapFeatures.AEROWAY, null, new SolidBrush(Color.LimeGreen));

            AddBrush(StreetMapFeatures.AEROWAY, null, new SolidBrush(Color.LimeGreen));

            AddBrush(StreetMapFeatures.AEROWAY, null, new SolidBrush(Color.LimeGreen));

            AddBrush(StreetMapFeatures.BARRIER, null, new SolidBrush(Color.LimeGreen));

            //Highways - default
            AddBrush(StreetMapFeatures.HIGHWAY, null, new SolidBrush(Color.Transparent));

            AddBrush(StreetMapFeatures.AMENITY, null, new SolidBrush(Color.LimeGreen));
            
            AddBrush(StreetMapFeatures.RAILWAY, StreetMapFeatures.RAILWAY_PLATFORM, new SolidBrush(Color.FromArgb(255, 242, 202, 234)));

            //Railway - default
            AddBrush(StreetMapFeatures.RAILWAY, null, new SolidBrush(Color.LimeGreen));

            AddBrush(StreetMapFeatures.PLACE, null, new SolidBrush(Color.LimeGreen));
        }
        #endregion
    }
}
