/*
 * A lane grid cell that owns one Style and reports any change to that style, or its replacement,
 * through its own Changed event. XML stores the style under a Style child element, and JSON stores
 * it under a style key.
 */
using System;
using IxvoTran.Diagramming.Wpf;
using IxvoTran.Diagramming.Wpf.Lanes;
using IxvoTran.Json.Wpf;
using Style = IxvoTran.Diagramming.Wpf.Lanes.Style;

namespace A
{
    internal class LaneCell : ICell
    {
        private Style cellStyle;
        public LaneCell()
        {
            cellStyle = new Style();
            cellStyle.Changed += new EventHandler(OnStyleChanged);
        }

        internal void SaveToXml(System.Xml.XmlElement element, XmlPersistContext context)
        {
            System.Xml.XmlElement e = context.AddChildElement("Style", element);
            cellStyle.HQ(e, context);
        }

        internal void LoadFromXml(System.Xml.XmlElement element, XmlPersistContext context)
        {
            System.Xml.XmlElement e = element.SelectSingleNode("Style") as System.Xml.XmlElement;
            cellStyle.KQ(e, context);
        }

        internal void SaveToJson(JsonObject obj, JsonPersistContext context)
        {
            JsonObject style = new JsonObject();
            Style.CQ(style, context);

            obj.Add("style", (JsonValue)style);
        }

        internal void LoadFromJson(JsonObject obj, JsonPersistContext context)
        {
            // When the JSON object has no style key, the cell keeps its current style.
            if (obj.GetValue("style") != null)
                Style.ZQ((JsonObject)obj["style"], context);
        }

        private void OnStyleChanged(object sender, EventArgs e)
        {
            // Re-raises with EventArgs.Empty and this cell as the sender, so listeners never see
            // the style itself as the sender.
            OnChanged(System.EventArgs.Empty);
        }

        private void OnChanged(EventArgs e)
        {
            if (Changed != null)
                Changed(this, e);
        }

        public Style Style
        {
            get
            {
                return cellStyle;
            }
            set
            {
                // A null style throws; assigning the style already held returns without raising
                // Changed.
                if (value == null)
                    throw new ArgumentNullException("Style");

                if (cellStyle == value)
                    return;

                // The handler moves from the old style to the new one, so later edits to the old
                // style no longer raise this cell's Changed. Changed is then raised once for the
                // swap itself.
                cellStyle.Changed -= new EventHandler(OnStyleChanged);
                cellStyle = value;
                cellStyle.Changed += new EventHandler(OnStyleChanged);

                OnChanged(System.EventArgs.Empty);
            }
        }

        internal event EventHandler Changed;
    }
}
