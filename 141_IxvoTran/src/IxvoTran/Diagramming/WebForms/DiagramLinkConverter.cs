/*
 * Converts diagram links to and from the dictionaries that JavaScriptSerializer reads and writes,
 * so links can travel between server and browser as JSON. Both directions first register the point
 * and label converters, so nested PointF and LinkLabel values go through them. The branch taken
 * depends on the view's ClientSideMode: canvas mode, or a missing view, exchanges a full set of
 * geometry, endpoint and appearance keys. DOM mode exchanges a different set. On reading, some
 * values are set straight on the link, while endpoint-related values are passed to the view by
 * name through SetItemProperty. Serialize writes endpoints as item indices and relative positions,
 * and canvas-mode Deserialize hands those same keys back to the view.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Web.UI;
using System.Web.Script.Serialization;
using App.DiagramWeb;
using IxvoTran.Diagramming.WebForms;

namespace IxvoTran.Diagramming.WebForms
{
    /// <summary>
    /// Defines a converter used to serialize DiagramLink objects to JSON.
    /// </summary>
    public class DiagramLinkConverter : DiagramItemConverter
    {
        /// <summary>
        /// Initializes a new instance of the DiagramLinkConverter object.
        /// </summary>
        public DiagramLinkConverter(DiagramView view)
            : base(view)
        {
        }

        /// <summary>
        /// Initializes a new instance of the DiagramLinkConverter class.
        /// </summary>
        public DiagramLinkConverter(DiagramView view, bool addInstanceId) : base (view, addInstanceId)
        {
        }

        public override IEnumerable<Type> SupportedTypes
        {
            get
            {
                // Lists DiagramLink as the single supported type, so the serializer uses this
                // converter for DiagramLink values.
                return new List<Type>((Type[])new Type[] { typeof(DiagramLink) });
            }
        }

        #region converter declaration

        /// <summary>
        /// Builds a link from a JSON dictionary. The link is created first and the fields shared by
        /// all items are applied. Then the link-specific keys are applied in the branch chosen by
        /// the view's mode.
        /// </summary>
        public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
        {
            // Registered before any nested value is read, because control points, positions and
            // labels are turned into PointF and LinkLabel by re-serializing them through this
            // serializer.
            serializer.RegisterConverters(new JavaScriptConverter[] { new PointConverter(), new LinkLabelConverter() });

            DiagramLink link;
            if (view != null && view.ClientSideMode == ClientSideMode.Canvas)
            {
                // Creates the requested type through its constructor that takes the diagram, so a
                // DiagramLink subtype is also built as that subtype.
                link =
                    (DiagramLink)Activator.CreateInstance(type, new object[] { view.Diagram });
                // Both ends start on placeholder DummyNode connection points at (0,0) and (1,1).
                // Real endpoints are supplied later through the Origin and Destination keys, which
                // are passed to the view.
                link.OriginConnection =
                    ((DiagramNode)(new DummyNode(view.Diagram))).
                    CreateConnectionPoint(link, new PointF(0f, 0f), false);
                link.DestinationConnection =
                    ((DiagramNode)(new DummyNode(view.Diagram))).
                    CreateConnectionPoint(link, new PointF(1f, 1f), true);
            }
            else
            {
                // Outside canvas mode, construction is left to the base converter, with a plain
                // link from (0,0) to (1,1) as the fallback when it returns null.
                link = (DiagramLink)base.Deserialize(dictionary, type, serializer);

                if (link == null)
                    link = new DiagramLink(view.Diagram, new PointF(0, 0), new PointF(1, 1));
            }

            // Applies the fields common to all diagram items before the link-specific keys below,
            // which can override them.
            SerializationUtils.DeserializeDiagramItem(link, dictionary, serializer, view);

            // The keyed section below runs when there is no view or the view is in canvas mode.
            // Here every key is optional: a missing key, and for most keys a null value, leaves
            // the link's current value unchanged.
            if (view == null || view != null && view.ClientSideMode == ClientSideMode.Canvas)
            {
                if (dictionary.ContainsKey("Shape"))
                {
                    if (dictionary["Shape"] != null)
                    {
                        // The JSON number is unboxed straight to LinkShape. This matches
                        // Serialize, which writes the shape as an int.
                        link.Shape = (LinkShape)dictionary["Shape"];
                        if (view != null)
                            view.SetItemProperty(link, "Shape", link.Shape);
                    }
                }

                if (dictionary.ContainsKey("OriginProperty"))
                {
                    if (dictionary["OriginProperty"] != null)
                    {
                        // Passed to the view by name rather than set on the link. With no view,
                        // this value is dropped.
                        if (view != null)
                            view.SetItemProperty(link, "OriginProperty", (int)dictionary["OriginProperty"]);
                    }
                }

                if (dictionary.ContainsKey("DestinationProperty"))
                {
                    if (dictionary["DestinationProperty"] != null)
                    {
                        if (view != null)
                            view.SetItemProperty(link, "DestinationProperty", (int)dictionary["DestinationProperty"]);
                    }
                }

                if (dictionary.ContainsKey("ControlPoints"))
                {
                    if (dictionary["ControlPoints"] != null)
                    {
                        // JavaScriptSerializer yields JSON arrays as ArrayList. The existing
                        // points are cleared so that the incoming list replaces the constructor's
                        // default points instead of adding to them.
                        object[] controlPoints = ((ArrayList)dictionary["ControlPoints"]).ToArray();
                        link.ControlPoints.Clear();

                        for (int i = 0, n = controlPoints.Length; i < n; i++)
                        {
                            // Each element is re-serialized and then deserialized as PointF, so
                            // the registered PointConverter turns the raw dictionary into a point.
                            PointF point = serializer.Deserialize<PointF>(
                                serializer.Serialize(controlPoints[i]));

                            link.ControlPoints.Add(point);
                        }
                    }
                }

                // For Bezier links, the control point count is checked against 3k+1. For example,
                // 7 points give (7-1)%3 = 0 and nothing changes, while 5 points give 4%3 = 1, so
                // SegmentCount is set to 4.
                if (link.Shape == LinkShape.Bezier)
                {
                    if ((link.ControlPoints.Count - 1) % 3 != 0)
                    {
                        link.SegmentCount = link.ControlPoints.Count - 1;
                    }
                }

                if (dictionary.ContainsKey("OriginPos"))
                {
                    if (dictionary["OriginPos"] != null)
                    {
                        // The relative connection position written by Serialize from
                        // OriginConnection.RelativePosition is passed back to the view. This
                        // happens only when a view exists.
                        if (view != null)
                            view.SetItemProperty(link, "OriginPos", serializer.Deserialize<PointF>(
                                serializer.Serialize(dictionary["OriginPos"])));
                    }
                }

                if (dictionary.ContainsKey("DestinationPos"))
                {
                    if (dictionary["DestinationPos"] != null)
                    {
                        if (view != null)
                            view.SetItemProperty(link, "DestinationPos", serializer.Deserialize<PointF>(
                                serializer.Serialize(dictionary["DestinationPos"])));
                    }
                }

                if (dictionary.ContainsKey("OriginAnchor"))
                {
                    if (dictionary["OriginAnchor"] != null)
                    {
                        if (view != null)
                            view.SetItemProperty(link, "OriginAnchor", (int)dictionary["OriginAnchor"]);
                    }
                }

                if (dictionary.ContainsKey("DestinationAnchor"))
                {
                    if (dictionary["DestinationAnchor"] != null)
                    {
                        if (view != null)
                            view.SetItemProperty(link, "DestinationAnchor", (int)dictionary["DestinationAnchor"]);
                    }
                }

                if (dictionary.ContainsKey("Text"))
                {
                    if (dictionary["Text"] != null)
                    {
                        // Any non-null value is accepted and turned into text through ToString.
                        link.Text = dictionary["Text"].ToString();
                    }
                }

                if (dictionary.ContainsKey("TextStyle"))
                {
                    if (dictionary["TextStyle"] != null)
                    {
                        link.TextStyle = (LinkTextStyle)dictionary["TextStyle"];
                    }
                }

                if (dictionary.ContainsKey("TextAlignment"))
                {
                    if (dictionary["TextAlignment"] != null)
                    {
                        link.TextAlignment = (StringAlignment)dictionary["TextAlignment"];
                    }
                }

                if (dictionary.ContainsKey("AutoRoute"))
                {
                    if (dictionary["AutoRoute"] != null)
                        link.AutoRoute = (bool)dictionary["AutoRoute"];
                }

                if (dictionary.ContainsKey("Labels"))
                {
                    if (dictionary["Labels"] != null)
                    {
                        object[] labels = ((ArrayList)dictionary["Labels"]).ToArray();
                        // Each label is rebuilt through LinkLabelConverter and added with
                        // AddLabel.
                        for (int i = 0, n = labels.Length; i < n; i++)
                        {
                            LinkLabel item = serializer.Deserialize<LinkLabel>(
                                serializer.Serialize(labels[i]));
                            link.AddLabel(item);
                        }
                    }
                }

                // Unlike most keys, a present but null shape clears BaseShape. A non-null value is
                // looked up by the shape id that Serialize writes.
                if (dictionary.ContainsKey("BaseShape"))
                    link.BaseShape = dictionary["BaseShape"] == null ? null :
                        Shape.FromId(dictionary["BaseShape"].ToString());

                if (dictionary.ContainsKey("HeadShape"))
                    link.HeadShape = dictionary["HeadShape"] == null ? null :
                        Shape.FromId(dictionary["HeadShape"].ToString());


                if (dictionary.ContainsKey("BaseBrush"))
                {
                    if (dictionary["BaseBrush"] != null)
                    {
                        // Brushes are present only when Serialize found them non-null, so an
                        // absent key keeps the link's current brush.
                        link.BaseBrush = SerializationUtils.DeserializeBrush(serializer, dictionary["BaseBrush"]);
                    }
                }
                if (dictionary.ContainsKey("HeadBrush"))
                {
                    if (dictionary["HeadBrush"] != null)
                    {
                        link.HeadBrush = SerializationUtils.DeserializeBrush(serializer, dictionary["HeadBrush"]);
                    }
                }

                if (dictionary.ContainsKey("BaseShapeSize"))
                {
                    if (dictionary["BaseShapeSize"] != null)
                        link.BaseShapeSize = Convert.ToSingle(dictionary["BaseShapeSize"],
                            CultureInfo.InvariantCulture);
                }
                if (dictionary.ContainsKey("HeadShapeSize"))
                {
                    if (dictionary["HeadShapeSize"] != null)
                        link.HeadShapeSize = Convert.ToSingle(dictionary["HeadShapeSize"],
                            CultureInfo.InvariantCulture);
                }
                if (dictionary.ContainsKey("HeadPen"))
                {
                    if (dictionary["HeadPen"] != null)
                        link.HeadPen = new IxvoTran.Drawing.Pen(SerializationUtils.DeserializeBrush(serializer, dictionary["HeadPen"]));
                }
                if (dictionary.ContainsKey("HeadPenWidth"))
                {
                    // The width is applied only when a HeadPen exists. It can come from the
                    // HeadPen key above or already be on the link.
                    if ((dictionary["HeadPenWidth"] != null) && (link.HeadPen != null))
                        link.HeadPen.Width = Convert.ToSingle(dictionary["HeadPenWidth"],
                            CultureInfo.InvariantCulture);
                }

                if (dictionary.ContainsKey("PenDashStyle"))
                {
                    if (dictionary["PenDashStyle"] != null)
                    {
                        if (link.HeadPen != null)
                            link.HeadPen.DashStyle = (DashStyle)dictionary["PenDashStyle"];
                    }
                }

                if (dictionary.ContainsKey("Style"))
                {
                    if (dictionary["Style"] != null)
                    {
                        // The style is rebuilt as DiagramLinkStyle by round-tripping the nested
                        // value through the serializer.
                        link.Style = serializer.Deserialize<DiagramLinkStyle>(
                            serializer.Serialize(dictionary["Style"]));
                    }
                }

                if (dictionary.ContainsKey("Origin"))
                {
                    if (dictionary["Origin"] != null)
                    {
                        // Origin and Destination carry the item indices that Serialize writes from
                        // Diagram.Items.IndexOf, or -1 when there was no view. They are passed to
                        // the view rather than resolved here.
                        if (view != null)
                            view.SetItemProperty(link, "Origin", (int)dictionary["Origin"]);
                    }
                }

                if (dictionary.ContainsKey("Destination"))
                {
                    if (dictionary["Destination"] != null)
                    {
                        if (view != null)
                            view.SetItemProperty(link, "Destination", (int)dictionary["Destination"]);
                    }
                }

                if (dictionary.ContainsKey("Dynamic"))
                {
                    if (dictionary["Dynamic"] != null)
                        link.Dynamic = (bool)dictionary["Dynamic"];
                }
            }
            else
            {
                // In DOM mode, each key is read directly with no ContainsKey check. A missing key
                // throws KeyNotFoundException, and a null value throws on ToString or on unboxing.
                // Modes other than canvas and DOM apply nothing beyond the common item fields.
                if (view.ClientSideMode == ClientSideMode.DOM)
                {
                    link.Text = dictionary["Text"].ToString();
                    link.HeadShape = Shape.FromId(dictionary["HeadShape"].ToString());
                    link.BaseShape = Shape.FromId(dictionary["BaseShape"].ToString());
                    link.IntermediateShape = Shape.FromId(dictionary["IntermediateShape"].ToString());

                    link.HeadShapeSize = Convert.ToSingle(dictionary["HeadShapeSize"],
                        CultureInfo.InvariantCulture);
                    link.BaseShapeSize = Convert.ToSingle(dictionary["BaseShapeSize"],
                        CultureInfo.InvariantCulture);
                    link.IntermediateShapeSize = Convert.ToSingle(dictionary["IntermediateShapeSize"],
                        CultureInfo.InvariantCulture);

                    // Enum.Parse accepts either the member name or its numeric string, so both
                    // forms of CascadeOrientation can be read.
                    link.CascadeOrientation = (Orientation)Enum.Parse(typeof(Orientation),
                        dictionary["CascadeOrientation"].ToString());

                    link.AllowMoveStart = (bool)dictionary["AllowMoveStart"];
                    link.AllowMoveEnd = (bool)dictionary["AllowMoveEnd"];
                    link.AutoRoute = (bool)dictionary["AutoRoute"];
                    link.Dynamic = (bool)dictionary["Dynamic"];

                    link.RetainForm = (bool)dictionary["RetainForm"];
                    link.DrawCrossings = (bool)dictionary["DrawCrossings"];
                    link.HandlesStyle = (HandlesStyle)Enum.Parse(typeof(HandlesStyle),
                        dictionary["HandlesStyle"].ToString());

                }
            }

            return link;
        }

        /// <summary>
        /// Writes a link on top of the dictionary from the base converter. Every key is added with
        /// Add, which throws ArgumentException if the same key is already present.
        /// </summary>
        public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
        {
            serializer.RegisterConverters(new JavaScriptConverter[] { new PointConverter(), new LinkLabelConverter() });

            IDictionary<string, object> dictionary = base.Serialize(obj, serializer);

            DiagramLink item = (DiagramLink)obj;

            if (view == null || view.ClientSideMode == ClientSideMode.Canvas)
            {
                // Index, Origin and Destination are positions in Diagram.Items. They are -1 when
                // there is no view, or when IndexOf does not find the item, for example a link
                // with no origin.
                dictionary.Add("Index", view == null ? -1 : view.Diagram.Items.IndexOf(item));
                dictionary.Add("Origin", view == null ? -1 : view.Diagram.Items.IndexOf(item.Origin));
                dictionary.Add("Destination", view == null ? -1 : view.Diagram.Items.IndexOf(item.Destination));

                // Endpoints are described by their relative positions on the connected nodes.
                // Canvas-mode Deserialize passes these back to the view as OriginPos and
                // DestinationPos.
                dictionary.Add("OriginPos", item.OriginConnection.RelativePosition);
                dictionary.Add("DestinationPos", item.DestinationConnection.RelativePosition);

                // OriginIndex is written only when the endpoint is a TableNode or a TreeViewNode.
                // For other nodes, the OriginProperty key is absent and the reader skips it.
                if (item.Origin is TableNode || item.Origin is TreeViewNode)
                    dictionary.Add("OriginProperty", item.OriginIndex);
                if (item.Destination is TableNode || item.Destination is TreeViewNode)
                    dictionary.Add("DestinationProperty", item.DestinationIndex);

                // Control points are copied into an array so that each PointF is written through
                // PointConverter.
                ArrayList points = new ArrayList();

                foreach (PointF point in item.ControlPoints)
                {
                    points.Add(point);
                }

                dictionary.Add("ControlPoints", points.ToArray());

                dictionary.Add("OriginAnchor", item.OriginAnchor);
                dictionary.Add("DestinationAnchor", item.DestinationAnchor);

                dictionary.Add("Text", ((DiagramItem)item).Text);
                dictionary.Add("TextStyle", item.TextStyle);
                dictionary.Add("TextAlignment", item.TextAlignment);
                dictionary.Add("AutoRoute", item.AutoRoute);
                dictionary.Add("CascadeStartHorizontal", item.CascadeStartHorizontal);

                // A missing shape is written as null, which canvas-mode Deserialize reads as
                // clearing the shape.
                dictionary.Add("BaseShape", item.BaseShape == null ? null : item.BaseShape.Id);
                dictionary.Add("HeadShape", item.HeadShape == null ? null : item.HeadShape.Id);

                dictionary.Add("HeadShapeSize", item.HeadShapeSize);
                dictionary.Add("BaseShapeSize", item.BaseShapeSize);

                if (item.BaseBrush != null)
                    dictionary.Add("BaseBrush", item.BaseBrush);
                if (item.HeadBrush != null)
                    dictionary.Add("HeadBrush", item.HeadBrush);

                if (item.HeadPen != null)
                {
                    // The pen is written as a brush, with its width and dash style stored as
                    // separate keys. Together they carry what Deserialize needs to rebuild it.
                    dictionary.Add("HeadPen", ConverterUtils.PenToBrush(item.HeadPen));

                    dictionary.Add("HeadPenWidth", item.HeadPen.Width);
                    dictionary.Add("PenDashStyle", item.HeadPen.DashStyle);
                }

                // Written as an int so the reader can unbox it directly to LinkShape.
                dictionary.Add("Shape", (int)item.Shape);

                dictionary.Add("Dynamic", item.Dynamic);

                if (item.Labels != null)
                {
                    ArrayList labels = new ArrayList();
                    // Labels are copied into an array so that each one is written through
                    // LinkLabelConverter.
                    foreach (LinkLabel label in item.Labels)
                    {
                        labels.Add(label);
                    }
                    dictionary.Add("Labels", labels.ToArray());
                }                
            }
            else
            {
                if (view.ClientSideMode == ClientSideMode.DOM)
                {
                    // Without EnableItemsDOM, only text and control points are written. Enabling
                    // it adds the full set of keys that DOM-mode Deserialize reads.
                    if (!view.EnableItemsDOM)
                    {
                        dictionary.Add("Text", ((DiagramItem)item).Text);

                        ArrayList points = new ArrayList();
                        foreach (PointF point in item.ControlPoints)
                        {
                            points.Add(point);
                        }
                        dictionary.Add("ControlPoints", points.ToArray());
                    }
                    else
                    {
                        dictionary.Add("Text", ((DiagramItem)item).Text);

                        ArrayList points = new ArrayList();
                        foreach (PointF point in item.ControlPoints)
                        {
                            points.Add(point);
                        }
                        dictionary.Add("ControlPoints", points.ToArray());

                        // Unlike the canvas branch, Id is written here and absent shapes become ""
                        // instead of null.
                        dictionary.Add("Id", item.Id);

                        dictionary.Add("Shape", (int)item.Shape);

                        dictionary.Add("HeadShape", item.HeadShape == null ? "" : item.HeadShape.Id);
                        dictionary.Add("BaseShape", item.BaseShape == null ? "" : item.BaseShape.Id);
                        dictionary.Add("IntermediateShape", item.IntermediateShape == null ? "" : item.IntermediateShape.Id);

                        dictionary.Add("HeadShapeSize", item.HeadShapeSize);
                        dictionary.Add("BaseShapeSize", item.BaseShapeSize);
                        dictionary.Add("IntermediateShapeSize", item.IntermediateShapeSize);

                        dictionary.Add("AllowMoveStart", item.AllowMoveStart);
                        dictionary.Add("AllowMoveEnd", item.AllowMoveEnd);

                        dictionary.Add("AutoRoute", item.AutoRoute);
                        dictionary.Add("Dynamic", item.Dynamic);
                        dictionary.Add("CascadeOrientation", item.CascadeOrientation);

                        dictionary.Add("RetainForm", item.RetainForm);
                        dictionary.Add("HandlesStyle", item.HandlesStyle);
                        dictionary.Add("DrawCrossings", item.DrawCrossings);

                        // Endpoints in this branch are identified by RuntimeIndex rather than by
                        // their position in Diagram.Items.
                        dictionary.Add("Origin", ((DiagramItem)item.Origin).RuntimeIndex);
                        dictionary.Add("Destination", ((DiagramItem)item.Destination).RuntimeIndex);

                    }
                } 
            }

            return dictionary;
        }
        #endregion        
    }
}
