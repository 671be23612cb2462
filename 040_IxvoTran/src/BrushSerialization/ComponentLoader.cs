/*
 * Rebuilds dashboard chart objects from property dictionaries produced by JavaScriptSerializer,
 * through two extension methods on Dashboard. PopulateComponent takes a component that already
 * exists and records it in the dashboard's idObjects under its "id". It then copies each
 * recognised key onto the component, and runtime type tests choose which extra groups of keys
 * apply. CreateSeriesRenderer instead picks a renderer class from a type's simple name, builds it
 * from the supplied series, registers it the same way and copies its keys. In both methods a
 * missing or null key leaves the matching property unchanged, and nested values such as brushes,
 * margins and axes go through the same serializer.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Web.UI;
using System.Web.Script.Serialization;
using System.Collections.ObjectModel;
using IxvoTran.Charting;
using IxvoTran.Charting.Components;
using System.Drawing;
using IxvoTran.Drawing;

namespace BrushSerialization
{
    /// <summary>
    /// Holds only extension methods, so callers invoke them on a Dashboard instance as if they were
    /// its own members.
    /// </summary>
    internal static class ComponentLoader
    {
        /// <summary>
        /// Applies the deserialized property map to component in place and returns nothing; keys
        /// the method never tests for are ignored. Most scalar keys go through Convert with the
        /// invariant culture, so a number boxed as int, long, decimal or double is accepted
        /// whatever the server's locale. Because the IDictionary indexer throws
        /// KeyNotFoundException for an absent key, a map without "id" fails on the first line
        /// before anything is set.
        /// </summary>
        internal static void PopulateComponent(this IxvoTran.Charting.WebForms.Dashboard _this, Component component, IDictionary<string, object> properties, JavaScriptSerializer serializer)
        {
            // The (int) cast unboxes, so the id must arrive as a boxed Int32, which
            // JavaScriptSerializer yields for whole numbers in Int32 range; a long, decimal or
            // string id throws InvalidCastException. Registration happens before any other key is
            // read.
            _this.idObjects.Add((int)properties["id"], component);
            // The margins converter must be on the serializer before the Margin step below, whose
            // Deserialize<Margins> call consults registered converters; it is added on every call,
            // so a shared serializer gains one more instance per component loaded.
            serializer.RegisterConverters(new JavaScriptConverter[] { new IxvoTran.Charting.WebForms.MarginsConverter() });

            // Every optional setting in this file uses the same guard: a missing key or a JSON
            // null leaves the object's current value untouched.
            if (properties.ContainsKey("GridColumn") && properties["GridColumn"] != null)
            {
                // Convert.ToInt32 rounds a fractional value to the nearest integer with ties to
                // even, so 2.5 gives 2 and 3.5 gives 4; a value outside Int32 range throws
                // OverflowException.
                component.GridColumn = Convert.ToInt32(properties["GridColumn"], System.Globalization.CultureInfo.InvariantCulture);
            }
            if (properties.ContainsKey("GridRow") && properties["GridRow"] != null)
            {
                component.GridRow = Convert.ToInt32(properties["GridRow"], System.Globalization.CultureInfo.InvariantCulture);
            }
            if (properties.ContainsKey("Width") && properties["Width"] != null)
            {
                // Convert.ToSingle narrows doubles and decimals to float, so a width such as
                // 100.25 is kept exactly while long fractions lose precision.
                component.Width = Convert.ToSingle(properties["Width"], System.Globalization.CultureInfo.InvariantCulture);
            }
            if (properties.ContainsKey("Height") && properties["Height"] != null)
            {
                component.Height = Convert.ToSingle(properties["Height"], System.Globalization.CultureInfo.InvariantCulture);
            }

            if (properties.ContainsKey("Visibility") && properties["Visibility"] != null)
            {
                // Enum settings travel as their underlying numbers; the cast does not check that
                // the number names a defined member, so an unknown value such as 99 is stored as
                // is.
                component.Visibility = (Visibility)Convert.ToInt32(properties["Visibility"], System.Globalization.CultureInfo.InvariantCulture);
            }
            if (properties.ContainsKey("HorizontalAlignment") && properties["HorizontalAlignment"] != null)
            {
                component.HorizontalAlignment = (LayoutAlignment)Convert.ToInt32(properties["HorizontalAlignment"], System.Globalization.CultureInfo.InvariantCulture);
            }
            if (properties.ContainsKey("VerticalAlignment") && properties["VerticalAlignment"] != null)
            {
                component.VerticalAlignment = (LayoutAlignment)Convert.ToInt32(properties["VerticalAlignment"], System.Globalization.CultureInfo.InvariantCulture);
            }
            if (properties.ContainsKey("Margin") && properties["Margin"] != null)
            {
                // Serializing the nested dictionary back to JSON text lets Deserialize<Margins>
                // rebuild a typed Margins, using the converter registered above; the same round
                // trip is used below for brushes, grid columns, rows and axes.
                component.Margin = serializer.Deserialize<Margins>(serializer.Serialize(properties["Margin"]));
            }

            if (properties.ContainsKey("ToolTip") && properties["ToolTip"] != null)
            {
                // ToString accepts any non-null value, so a numeric tooltip such as 5 becomes the
                // text "5".
                component.ToolTip = properties["ToolTip"].ToString();
            }

            if (properties.ContainsKey("XInParent") && properties["XInParent"] != null)
            {
                // Read as float, like Width and Height.
                component.XInParent = Convert.ToSingle(properties["XInParent"], System.Globalization.CultureInfo.InvariantCulture);
            }
            if (properties.ContainsKey("YInParent") && properties["YInParent"] != null)
            {
                component.YInParent = Convert.ToSingle(properties["YInParent"], System.Globalization.CultureInfo.InvariantCulture);
            }


            // IsSubclassOf is false for the type itself, so only types derived from Panel enter
            // this block and a plain Panel keeps its children untouched.
            if (component.GetType().IsSubclassOf(typeof(Panel)))
            {
                var p = (((Panel)component));
                // Children are cleared before the key is checked, so a panel whose map has no
                // Children key, or a null one, ends up empty rather than keeping earlier children.
                p.Children.Clear();
                if (properties.ContainsKey("Children") && (properties["Children"] != null))
                {
                    // The direct cast expects the ArrayList that JavaScriptSerializer produces for
                    // JSON arrays; any other collection type throws InvalidCastException.
                    var children = (ArrayList)properties["Children"];
                    for (int i = 0; i < children.Count; i++)
                    {
                        // A null entry aborts the load with ArgumentNullException, after earlier
                        // children in the list have already been added.
                        if (children[i] == null) { throw new ArgumentNullException("component"); }
                        // The entry is passed to the dashboard's ResolveObjectReference, and its
                        // result must be a Component or the cast on the next line throws
                        // InvalidCastException.
                        var child = _this.ResolveObjectReference(children[i]);
                        p.Children.Add((Component)child);
                    }
                }
            }

            // This and several later checks compare the exact runtime type, so subclasses of
            // StackPanel, GridPanel, TextComponent, ImageComponent, RadarPlot and Plot3D skip
            // their blocks, while the Plot, Plot2D and PolarPlot checks also accept subclasses. A
            // component can pass several checks, and each matching block runs in source order.
            if (component.GetType() == typeof(StackPanel))
            {
                var p = ((StackPanel)component);
                // Like the other settings, Orientation is applied only when present and non-null.
                if (properties.ContainsKey("Orientation") && properties["Orientation"] != null)
                {
                    p.Orientation = (Orientation)Convert.ToInt32(properties["Orientation"], System.Globalization.CultureInfo.InvariantCulture);
                }
            }

            if (component.GetType() == typeof(GridPanel))
            {
                var p = ((GridPanel)component);
                // Columns and rows are both reset first, so the grid's definitions come only from
                // this map; with neither key present the grid has no columns and no rows.
                p.Columns.Clear();
                p.Rows.Clear();
                if (properties.ContainsKey("Columns") && properties["Columns"] != null)
                {
                    var cols = (ArrayList)properties["Columns"];
                    for (int i = 0; i < cols.Count; i++)
                    {
                        // Each entry becomes a new GridColumn through the serializer round trip,
                        // keeping list order.
                        p.Columns.Add(serializer.Deserialize<GridColumn>(serializer.Serialize(cols[i])));
                    }
                }
                if (properties.ContainsKey("Rows") && properties["Rows"] != null)
                {
                    var rows = (ArrayList)properties["Rows"];
                    for (int i = 0; i < rows.Count; i++)
                    {
                        p.Rows.Add(serializer.Deserialize<GridRow>(serializer.Serialize(rows[i])));
                    }
                }
            }

            // Only an exact TextComponent reads these settings; FontName and Text take the
            // ToString of whatever non-null value is present.
            if (component.GetType() == typeof(TextComponent))
            {
                var p = ((TextComponent)component);
                if (properties.ContainsKey("FontName") && properties["FontName"] != null)
                {
                    p.FontName = properties["FontName"].ToString();
                }
                if (properties.ContainsKey("FontSize") && properties["FontSize"] != null)
                {
                    p.FontSize = Convert.ToSingle(properties["FontSize"], System.Globalization.CultureInfo.InvariantCulture);
                }
                if (properties.ContainsKey("FontStyle") && properties["FontStyle"] != null)
                {
                    // FontStyle is a flags enum, so a combined number such as 3 yields Bold |
                    // Italic.
                    p.FontStyle = (System.Drawing.FontStyle)Convert.ToInt32(properties["FontStyle"], System.Globalization.CultureInfo.InvariantCulture);
                }
                if (properties.ContainsKey("StyleHint") && properties["StyleHint"] != null)
                {
                    p.StyleHint = (TextStyleHint)Convert.ToInt32(properties["StyleHint"], System.Globalization.CultureInfo.InvariantCulture);
                }
                if (properties.ContainsKey("Text") && properties["Text"] != null)
                {
                    p.Text = properties["Text"].ToString();
                }
                if (properties.ContainsKey("TextBrush") && properties["TextBrush"] != null)
                {
                    // Unlike panel children, the brush is built as a new object from its nested
                    // map rather than resolved as a reference.
                    p.TextBrush = serializer.Deserialize<IxvoTran.Drawing.Brush>(serializer.Serialize(properties["TextBrush"]));
                }
            }

            // AutoSize, ImageAlign and Location apply only to an exact ImageComponent; Location is
            // stored as text.
            if (component.GetType() == typeof(ImageComponent))
            {
                var p = ((ImageComponent)component);
                if (properties.ContainsKey("AutoSize") && properties["AutoSize"] != null)
                {
                    // The unboxing cast needs a JSON true or false; a string such as "true" throws
                    // InvalidCastException. The same holds for every (bool) read in this file.
                    p.AutoSize = (bool)properties["AutoSize"];
                }
                if (properties.ContainsKey("ImageAlign") && properties["ImageAlign"] != null)
                {
                    p.ImageAlign = (ImageAlign)Convert.ToInt32(properties["ImageAlign"], System.Globalization.CultureInfo.InvariantCulture);
                }
                if (properties.ContainsKey("Location") && properties["Location"] != null)
                {
                    p.Location = properties["Location"].ToString();
                }
            }

            // This block accepts Plot itself as well as any subclass, unlike the exact-type checks
            // above.
            if ((component.GetType() == typeof(Plot)) || component.GetType().IsSubclassOf(typeof(Plot)))
            {
                var p = ((Plot)component);
                if (properties.ContainsKey("BorderStrokeDashStyle") && properties["BorderStrokeDashStyle"] != null)
                {
                    // System.Drawing's DashStyle numbering applies, so 0 selects Solid and 1
                    // selects Dash.
                    p.BorderStrokeDashStyle = (System.Drawing.Drawing2D.DashStyle)Convert.ToInt32(properties["BorderStrokeDashStyle"], System.Globalization.CultureInfo.InvariantCulture);
                }
                if (properties.ContainsKey("BorderStrokeThickness") && properties["BorderStrokeThickness"] != null)
                {
                    p.BorderStrokeThickness = Convert.ToSingle(properties["BorderStrokeThickness"], System.Globalization.CultureInfo.InvariantCulture);
                }
                if (properties.ContainsKey("HighlightStrokeDashStyle") && properties["HighlightStrokeDashStyle"] != null)
                {
                    p.HighlightStrokeDashStyle = (System.Drawing.Drawing2D.DashStyle)Convert.ToInt32(properties["HighlightStrokeDashStyle"], System.Globalization.CultureInfo.InvariantCulture);
                }
                if (properties.ContainsKey("HighlightStrokeThickness") && properties["HighlightStrokeThickness"] != null)
                {
                    p.HighlightStrokeThickness = Convert.ToSingle(properties["HighlightStrokeThickness"], System.Globalization.CultureInfo.InvariantCulture);
                }

                // Each of the three brush-valued keys produces a new Brush from its own nested
                // map.
                if (properties.ContainsKey("Background") && properties["Background"] != null)
                {
                    p.Background = serializer.Deserialize<IxvoTran.Drawing.Brush>(serializer.Serialize(properties["Background"]));
                }
                if (properties.ContainsKey("BorderStroke") && properties["BorderStroke"] != null)
                {
                    p.BorderStroke = serializer.Deserialize<IxvoTran.Drawing.Brush>(serializer.Serialize(properties["BorderStroke"]));
                }
                if (properties.ContainsKey("HighlightStroke") && properties["HighlightStroke"] != null)
                {
                    p.HighlightStroke = serializer.Deserialize<IxvoTran.Drawing.Brush>(serializer.Serialize(properties["HighlightStroke"]));
                }

                if (properties.ContainsKey("SeriesStyle") && properties["SeriesStyle"] != null)
                {
                    // SeriesStyle is cast from the stored object rather than deserialized, so the
                    // map must already hold a SeriesStyle instance; a raw nested dictionary would
                    // throw InvalidCastException.
                    p.SeriesStyle = (SeriesStyle)properties["SeriesStyle"];
                }

                // The renderer list is emptied unconditionally, so afterwards it holds only the
                // renderers listed under SeriesRenderers, in their given order.
                p.SeriesRenderers.Clear();
                if (properties.ContainsKey("SeriesRenderers") && properties["SeriesRenderers"] != null)
                {
                    var cols = (ArrayList)properties["SeriesRenderers"];
                    for (int i = 0; i < cols.Count; i++)
                    {
                        // Each entry goes through ResolveObjectReference and must yield a
                        // SeriesRenderer, or the cast throws InvalidCastException.
                        p.SeriesRenderers.Add((SeriesRenderer)_this.ResolveObjectReference(cols[i]));
                    }
                }
            }

            if ((component.GetType() == typeof(Plot2D)) || component.GetType().IsSubclassOf(typeof(Plot2D)))
            {
                var p = ((Plot2D)component);
                if (properties.ContainsKey("AllowPan") && properties["AllowPan"] != null)
                {
                    p.AllowPan = (bool)properties["AllowPan"];
                }
                if (properties.ContainsKey("GridColor1") && properties["GridColor1"] != null)
                {
                    // The color's string form is handed to ConversionHelper.ParseColor; a
                    // non-string value is first converted with ToString.
                    p.GridColor1 = ConversionHelper.ParseColor(properties["GridColor1"].ToString());
                }
                if (properties.ContainsKey("GridColor2") && properties["GridColor2"] != null)
                {
                    p.GridColor2 = ConversionHelper.ParseColor(properties["GridColor2"].ToString());
                }
                if (properties.ContainsKey("GridType") && properties["GridType"] != null)
                {
                    p.GridType = (GridType)Convert.ToInt32(properties["GridType"], System.Globalization.CultureInfo.InvariantCulture);
                }
                if (properties.ContainsKey("PinGrid") && properties["PinGrid"] != null)
                {
                    p.PinGrid = (bool)properties["PinGrid"];
                }
                if (properties.ContainsKey("VerticalScroll") && properties["VerticalScroll"] != null)
                {
                    p.VerticalScroll = (bool)properties["VerticalScroll"];
                }
                if (properties.ContainsKey("XAxis") && properties["XAxis"] != null)
                {
                    // Axes here come from ResolveObjectReference, whereas RadarPlot and Plot3D
                    // below always build fresh Axis objects with the serializer, so only this path
                    // can hand back an object the resolver already holds.
                    p.XAxis = (Axis)_this.ResolveObjectReference(properties["XAxis"]);
                }
                if (properties.ContainsKey("YAxis") && properties["YAxis"] != null)
                {
                    p.YAxis = (Axis)_this.ResolveObjectReference(properties["YAxis"]);
                }
            }

            if ((component.GetType() == typeof(PolarPlot)) || component.GetType().IsSubclassOf(typeof(PolarPlot)))
            {
                var p = ((PolarPlot)component);
                if (properties.ContainsKey("AllowRotate") && properties["AllowRotate"] != null)
                {
                    p.AllowRotate = (bool)properties["AllowRotate"];
                }
                if (properties.ContainsKey("Padding") && properties["Padding"] != null)
                {
                    // Padding is an integer, so 4.5 becomes 4 under round-half-to-even.
                    p.Padding = Convert.ToInt32(properties["Padding"], System.Globalization.CultureInfo.InvariantCulture);
                }
                if (properties.ContainsKey("StartAngle") && properties["StartAngle"] != null)
                {
                    p.StartAngle = Convert.ToSingle(properties["StartAngle"], System.Globalization.CultureInfo.InvariantCulture);
                }
            }

            if (component.GetType() == typeof(RadarPlot))
            {
                var p = (RadarPlot)component;
                // Axes are cleared first, so a radar plot with no Axes key ends with an empty axis
                // list.
                p.Axes.Clear();
                if (properties.ContainsKey("Axes") && properties["Axes"] != null)
                {
                    var cols = (ArrayList)properties["Axes"];
                    for (int i = 0; i < cols.Count; i++)
                    {
                        var col = serializer.Deserialize<Axis>(serializer.Serialize(cols[i]));
                        p.Axes.Add(col);
                    }
                }
                if (properties.ContainsKey("DefaultAxis") && properties["DefaultAxis"] != null)
                {
                    // DefaultAxis is a new Axis built from its nested map and is set separately
                    // from the Axes list.
                    p.DefaultAxis = serializer.Deserialize<Axis>(serializer.Serialize(properties["DefaultAxis"]));
                }

                if (properties.ContainsKey("GridColor1") && properties["GridColor1"] != null)
                {
                    p.GridColor1 = ConversionHelper.ParseColor(properties["GridColor1"].ToString());
                }
                if (properties.ContainsKey("GridColor2") && properties["GridColor2"] != null)
                {
                    p.GridColor2 = ConversionHelper.ParseColor(properties["GridColor2"].ToString());
                }
                if (properties.ContainsKey("GridDivisions") && properties["GridDivisions"] != null)
                {
                    p.GridDivisions = Convert.ToInt32(properties["GridDivisions"], System.Globalization.CultureInfo.InvariantCulture);
                }
                if (properties.ContainsKey("GridType") && properties["GridType"] != null)
                {
                    // Here GridType maps to RadarGridType, a different enum from the one read for
                    // Plot2D, so the same number may select a different grid style.
                    p.GridType = (RadarGridType)Convert.ToInt32(properties["GridType"], System.Globalization.CultureInfo.InvariantCulture);
                }
                if (properties.ContainsKey("ShowCoordinates") && properties["ShowCoordinates"] != null)
                {
                    p.ShowCoordinates = (bool)properties["ShowCoordinates"];
                }
                if (properties.ContainsKey("UniformScale") && properties["UniformScale"] != null)
                {
                    p.UniformScale = (bool)properties["UniformScale"];
                }
            }

            if (component.GetType() == typeof(Plot3D))
            {
                var p = ((Plot3D)component);
                if (properties.ContainsKey("ZAxis") && properties["ZAxis"] != null)
                {
                    // Only an exact Plot3D reads ZAxis, and it is a new Axis from the serializer
                    // rather than a resolved reference.
                    p.ZAxis = serializer.Deserialize<Axis>(serializer.Serialize(properties["ZAxis"]));
                }
            }
        }
        /// <summary>
        /// Builds the renderer named by type.Name, fills it from properties and returns it, or
        /// returns null when the name matches no case; in that case nothing is registered and no
        /// further key is read. Only the simple name is compared, so same-named types in different
        /// namespaces select the same renderer.
        /// </summary>
        internal static SeriesRenderer CreateSeriesRenderer(this IxvoTran.Charting.WebForms.Dashboard _this, Type type, IDictionary<string, object> properties, JavaScriptSerializer serializer)
        {
            // Collects the series passed to the renderer constructor; it stays empty when no
            // Series key is given.
            var defaultseries = new System.Collections.ObjectModel.ObservableCollection<Series>();

            if (properties.ContainsKey("Series") && properties["Series"] != null)
            {
                // A JSON array arrives as ArrayList and contributes every element in order; any
                // other non-null value counts as a single series. Either way each value must
                // already be a Series object, since these casts do not deserialize.
                if (properties["Series"].GetType() == typeof(ArrayList))
                {
                    var scol = (ArrayList)properties["Series"];

                    for (int i = 0; i < scol.Count; i++)
                    {
                        defaultseries.Add((Series)scol[i]);
                    }
                }
                else
                {
                    defaultseries.Add((Series)properties["Series"]);
                }
            }

            SeriesRenderer r = null;

            switch (type.Name)
            {
                case "BarRenderer":
                    r = new BarRenderer(defaultseries);
                    break;
                case "BarStackRenderer":
                    r = new BarStackRenderer(defaultseries);
                    break;
                case "BarOverlayRenderer":
                    r = new BarOverlayRenderer(defaultseries);
                    break;

                case "BarRenderer3D":
                    r = new BarRenderer3D(defaultseries);
                    break;
                case "BarStackRenderer3D":
                    r = new BarStackRenderer3D(defaultseries);
                    break;
                case "BarOverlayRenderer3D":
                    r = new BarOverlayRenderer3D(defaultseries);
                    break;

                case "BubbleRenderer":
                    r = new BubbleRenderer(defaultseries);
                    break;
                case "ScatterRenderer":
                    r = new ScatterRenderer(defaultseries); break;

                case "CandlestickRenderer":
                    r = new CandlestickRenderer(defaultseries);
                    break;

                case "AreaRenderer":
                    r = new AreaRenderer(defaultseries);
                    break;
                case "CurveAreaRenderer":
                    r = new CurveAreaRenderer(defaultseries);
                    break;
                case "StepAreaRenderer":
                    r = new StepAreaRenderer(defaultseries);
                    break;

                case "LineRenderer":
                    r = new LineRenderer(defaultseries);
                    break;
                case "StepRenderer":
                    r = new StepRenderer(defaultseries);
                    break;
                case "CurveRenderer":
                    r = new CurveRenderer(defaultseries);
                    break;

                case "PieRenderer":
                    // PieRenderer takes only the first series, so any further series are dropped;
                    // with none supplied, indexing the empty collection throws
                    // ArgumentOutOfRangeException and nothing is registered.
                    r = new PieRenderer(defaultseries[0]);
                    break;

                case "RadarRenderer":
                    r = new RadarRenderer(defaultseries);
                    break;
                case "RadarScatterRenderer":
                    r = new RadarScatterRenderer(defaultseries);
                    break;

                case "PieRadarRenderer":
                    r = new PieRadarRenderer(defaultseries);
                    break;

                case "FunnelRenderer":
                    // FunnelRenderer likewise takes just the first series and throws
                    // ArgumentOutOfRangeException when none was supplied.
                    r = new FunnelRenderer(defaultseries[0]);
                    break;

                case "AnnotationRenderer":
                    r = new AnnotationRenderer(defaultseries);
                    break;
            }

            if (r != null)
            {
                // The id is unboxed as in PopulateComponent, but only after a renderer was built,
                // so a map without an id goes unnoticed when the name matches no case.
                _this.idObjects.Add((int)properties["id"], r);

                if (properties.ContainsKey("LabelBrush") && properties["LabelBrush"] != null)
                {
                    r.LabelBrush = serializer.Deserialize<IxvoTran.Drawing.Brush>(serializer.Serialize(properties["LabelBrush"]));
                }
                if (properties.ContainsKey("LabelFontName") && properties["LabelFontName"] != null)
                {
                    r.LabelFontName = properties["LabelFontName"].ToString();
                }
                if (properties.ContainsKey("LabelFontSize") && properties["LabelFontSize"] != null)
                {
                    r.LabelFontSize = Convert.ToSingle(properties["LabelFontSize"], System.Globalization.CultureInfo.InvariantCulture);
                }
                if (properties.ContainsKey("ShowDataLabels") && properties["ShowDataLabels"] != null)
                {
                    // The number is stored as a LabelKinds value without checking that it is
                    // defined.
                    r.ShowDataLabels = (LabelKinds)Convert.ToInt32(properties["ShowDataLabels"], System.Globalization.CultureInfo.InvariantCulture);
                }
                if (properties.ContainsKey("ShowHighlight") && properties["ShowHighlight"] != null)
                {
                    r.ShowHighlight = (bool)properties["ShowHighlight"];
                }
                if (properties.ContainsKey("ShowToolTips") && properties["ShowToolTips"] != null)
                {
                    r.ShowToolTips = (bool)properties["ShowToolTips"];
                }

                if (properties.ContainsKey("SeriesStyle") && properties["SeriesStyle"] != null)
                {
                    // As in PopulateComponent, this value must already be a SeriesStyle object.
                    r.SeriesStyle = (SeriesStyle)properties["SeriesStyle"];
                }

                // IsSubclassOf excludes Renderer2D itself; renderers derived from it get X and Y
                // axes through the same resolver that Plot2D uses.
                if (r.GetType().IsSubclassOf(typeof(Renderer2D)))
                {
                    var p = (Renderer2D)r;
                    if (properties.ContainsKey("XAxis") && properties["XAxis"] != null)
                    {
                        p.XAxis = (Axis)_this.ResolveObjectReference(properties["XAxis"]);
                    }
                    if (properties.ContainsKey("YAxis") && properties["YAxis"] != null)
                    {
                        p.YAxis = (Axis)_this.ResolveObjectReference(properties["YAxis"]);
                    }
                }

                // This check accepts BarRenderer and its subclasses, while the stack and overlay
                // blocks below match exact types and read only spacing and bar direction.
                if (r.GetType() == typeof(BarRenderer) || r.GetType().IsSubclassOf(typeof(BarRenderer)))
                {
                    var p = (BarRenderer)r;
                    if (properties.ContainsKey("BarSpacingRatio") && properties["BarSpacingRatio"] != null)
                    {
                        p.BarSpacingRatio = Convert.ToSingle(properties["BarSpacingRatio"], System.Globalization.CultureInfo.InvariantCulture);
                    }
                    if (properties.ContainsKey("HorizontalBars") && properties["HorizontalBars"] != null)
                    {
                        p.HorizontalBars = (bool)properties["HorizontalBars"];
                    }
                    if (properties.ContainsKey("SameIndexSpacingRatio") && properties["SameIndexSpacingRatio"] != null)
                    {
                        p.SameIndexSpacingRatio = Convert.ToSingle(properties["SameIndexSpacingRatio"], System.Globalization.CultureInfo.InvariantCulture);
                    }
                    if (properties.ContainsKey("InnerLabelRotation") && properties["InnerLabelRotation"] != null)
                    {
                        p.InnerLabelRotation = Convert.ToSingle(properties["InnerLabelRotation"], System.Globalization.CultureInfo.InvariantCulture);
                    }
                    if (properties.ContainsKey("OuterLabelRotation") && properties["OuterLabelRotation"] != null)
                    {
                        p.OuterLabelRotation = Convert.ToSingle(properties["OuterLabelRotation"], System.Globalization.CultureInfo.InvariantCulture);
                    }
                    if (properties.ContainsKey("StackOuterLabels") && properties["StackOuterLabels"] != null)
                    {
                        p.StackOuterLabels = (bool)properties["StackOuterLabels"];
                    }
                }

                if (r.GetType() == typeof(BarStackRenderer))
                {
                    var p = (BarStackRenderer)r;
                    if (properties.ContainsKey("BarSpacingRatio") && properties["BarSpacingRatio"] != null)
                    {
                        p.BarSpacingRatio = Convert.ToSingle(properties["BarSpacingRatio"], System.Globalization.CultureInfo.InvariantCulture);
                    }
                    if (properties.ContainsKey("HorizontalBars") && properties["HorizontalBars"] != null)
                    {
                        p.HorizontalBars = (bool)properties["HorizontalBars"];
                    }
                }

                if (r.GetType() == typeof(BarOverlayRenderer))
                {
                    var p = (BarOverlayRenderer)r;
                    if (properties.ContainsKey("BarSpacingRatio") && properties["BarSpacingRatio"] != null)
                    {
                        p.BarSpacingRatio = Convert.ToSingle(properties["BarSpacingRatio"], System.Globalization.CultureInfo.InvariantCulture);
                    }
                    if (properties.ContainsKey("HorizontalBars") && properties["HorizontalBars"] != null)
                    {
                        p.HorizontalBars = (bool)properties["HorizontalBars"];
                    }
                }

                if (r.GetType() == typeof(BubbleRenderer))
                {
                    var p = (BubbleRenderer)r;
                    if (properties.ContainsKey("LabelAlignment") && properties["LabelAlignment"] != null)
                    {
                        p.LabelAlignment = (BubbleLabelAlignment)Convert.ToInt32(properties["LabelAlignment"], System.Globalization.CultureInfo.InvariantCulture);
                    }
                }

                // Shape settings also reach any subclass of ScatterRenderer.
                if (r.GetType() == typeof(ScatterRenderer) || r.GetType().IsSubclassOf(typeof(ScatterRenderer)))
                {
                    var p = (ScatterRenderer)r;
                    if (properties.ContainsKey("Shape") && properties["Shape"] != null)
                    {
                        p.Shape = (ScatterType)Convert.ToInt32(properties["Shape"], System.Globalization.CultureInfo.InvariantCulture);
                    }
                    if (properties.ContainsKey("ShapeSize") && properties["ShapeSize"] != null)
                    {
                        p.ShapeSize = Convert.ToSingle(properties["ShapeSize"], System.Globalization.CultureInfo.InvariantCulture);
                    }
                }

                if (r.GetType() == typeof(CandlestickRenderer))
                {
                    var p = (CandlestickRenderer)r;
                    if (properties.ContainsKey("CandlestickWidth") && properties["CandlestickWidth"] != null)
                    {
                        p.CandlestickWidth = Convert.ToSingle(properties["CandlestickWidth"], System.Globalization.CultureInfo.InvariantCulture);
                    }
                }

                // AreaRenderer and CurveAreaRenderer share this block through one cast, while
                // StepAreaRenderer below reads the same key through its own cast.
                if (r.GetType() == typeof(AreaRenderer) || r.GetType() == typeof(CurveAreaRenderer))
                {
                    var p = (AreaRenderer)r;
                    if (properties.ContainsKey("AreaOpacity") && properties["AreaOpacity"] != null)
                    {
                        p.AreaOpacity = Convert.ToSingle(properties["AreaOpacity"], System.Globalization.CultureInfo.InvariantCulture);
                    }
                }
                if (r.GetType() == typeof(StepAreaRenderer))
                {
                    var p = (StepAreaRenderer)r;
                    if (properties.ContainsKey("AreaOpacity") && properties["AreaOpacity"] != null)
                    {
                        p.AreaOpacity = Convert.ToSingle(properties["AreaOpacity"], System.Globalization.CultureInfo.InvariantCulture);
                    }
                }

                if (r.GetType() == typeof(PieRenderer))
                {
                    var p = (PieRenderer)r;
                    if (properties.ContainsKey("Doughnut") && properties["Doughnut"] != null)
                    {
                        p.Doughnut = (bool)properties["Doughnut"];
                    }
                }
                // Accepts RadarRenderer and its subclasses, so AreaOpacity reaches every renderer
                // derived from it.
                if (r.GetType() == typeof(RadarRenderer) || r.GetType().IsSubclassOf(typeof(RadarRenderer)))
                {
                    var p = (RadarRenderer)r;
                    if (properties.ContainsKey("AreaOpacity") && properties["AreaOpacity"] != null)
                    {
                        p.AreaOpacity = Convert.ToSingle(properties["AreaOpacity"], System.Globalization.CultureInfo.InvariantCulture);
                    }
                }

                if (r.GetType() == typeof(PieRadarRenderer))
                {
                    var p = (PieRadarRenderer)r;
                    if (properties.ContainsKey("AlignToAxis") && properties["AlignToAxis"] != null)
                    {
                        p.AlignToAxis = (bool)properties["AlignToAxis"];
                    }
                }

                if (r.GetType() == typeof(FunnelRenderer))
                {
                    var p = (FunnelRenderer)r;
                    if (properties.ContainsKey("Dimension") && properties["Dimension"] != null)
                    {
                        // Dimension and SegmentSpacing are integers and StemWidth a float, so 2.5
                        // for Dimension becomes 2 while 2.5 for StemWidth is kept.
                        p.Dimension = Convert.ToInt32(properties["Dimension"], System.Globalization.CultureInfo.InvariantCulture);
                    }
                    if (properties.ContainsKey("StemWidth") && properties["StemWidth"] != null)
                    {
                        p.StemWidth = Convert.ToSingle(properties["StemWidth"], System.Globalization.CultureInfo.InvariantCulture);
                    }
                    if (properties.ContainsKey("SegmentSpacing") && properties["SegmentSpacing"] != null)
                    {
                        p.SegmentSpacing = Convert.ToInt32(properties["SegmentSpacing"], System.Globalization.CultureInfo.InvariantCulture);
                    }
                }
            }

            // Callers get null for an unrecognised type name and must handle it.
            return r;
        }
    }
}
