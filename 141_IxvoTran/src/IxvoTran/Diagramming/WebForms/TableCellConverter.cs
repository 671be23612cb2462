using System.Collections.Generic;
using App.DiagramWeb;
 
namespace IxvoTran.Diagramming.WebForms
{
    /// <summary>
    /// Converts a <see cref="TableNode.Cell"/> instance to a JSON object.
    /// </summary>
    public class TableCellConverter : System.Web.Script.Serialization.JavaScriptConverter
    {
        /// <summary>
        /// When null, Serialize takes the canvas branch and images are always inlined as base64.
        /// </summary>
        private DiagramView view;
        /// <summary>
        /// Only the SVG branch reads this; it stays null when the one-argument constructor is used.
        /// </summary>
        private TableNode node;
 
        /// <summary>
        /// Initializes an instance of <b>TableCellConverter</b>.
        /// </summary>
        public TableCellConverter(DiagramView view)
        {
            this.view = view;
        }
 
        /// <summary>
        /// Initializes an instance of <b>TableCellConverter</b>.
        /// </summary>
        public TableCellConverter(DiagramView view, TableNode node)
        {
            this.view = view;
            this.node = node;
        }
 
        /// <summary>
        /// Returns the types for which the object can produce data as type instances, or for which it can represent data as dictionary instances when the <see cref="Serialize" /> method is called.
        /// </summary>
        public override IEnumerable<System.Type> SupportedTypes
        {
            get
            {
                return new List<System.Type>(new System.Type[] { typeof(TableNode.Cell) });
            }
        }
 
        /// <summary>
        /// Deserialization is not supported; always returns null.
        /// </summary>
        public override object Deserialize(IDictionary<string, object> dictionary, System.Type type, System.Web.Script.Serialization.JavaScriptSerializer serializer)
        {
            return null;
        }
 
        /// <summary>
        /// Converts a <see cref="TableNode.Cell"/> instance to an IDictionary&lt;string, object&gt; instance containing properties that represent the object's state.
        /// </summary>
        public override IDictionary<string, object> Serialize(object obj, System.Web.Script.Serialization.JavaScriptSerializer serializer)
        {
            IDictionary<string, object> result = new Dictionary<string, object>();
            TableNode.Cell cell = (TableNode.Cell)obj;
 
            // These four values are sent in every mode; the rest depends on how the page draws.
            result.Add(ResourceStrings.GetString(6061), cell.Tag);
            result.Add(ResourceStrings.GetString(16831), cell.ImageAlign);
            result.Add(ResourceStrings.GetString(17316), cell.ColumnSpan);
            result.Add(ResourceStrings.GetString(17337), cell.RowSpan);
 
            // A missing view is treated as canvas mode, so serialization without a view never
            // reaches the SVG branch.
            if (view == null || view.ClientSideMode == ClientSideMode.Canvas)
            {
                result.Add(ResourceStrings.GetString(7288), cell.Text);
                result.Add(ResourceStrings.GetString(15619), cell.TextFormat.Alignment);
                result.Add(ResourceStrings.GetString(16900), cell.TextFormat.LineAlignment);
                result.Add(ResourceStrings.GetString(16804), cell.ImageUrl);
                result.Add(ResourceStrings.GetString(15134), cell.Brush);
                // Only the text brush goes through ConverterUtils; the fill brush is left to the
                // serializer.
                result.Add(ResourceStrings.GetString(11018), ConverterUtils.SerializeBrush(cell.TextBrush));
                result.Add(ResourceStrings.GetString(15324), cell.Font);
                result.Add(ResourceStrings.GetString(16852), cell.ImagePadding);
                result.Add(ResourceStrings.GetString(15100), cell.ToolTip);
 
                if (cell.Image != null)
                {
                    // With an image list that holds the image, only the index is sent, so the
                    // client needs that same list in the same order; otherwise the image travels
                    // inline.
                    int imageIndex = (view != null && view.Images != null) ? view.Images.IndexOf(cell.Image) : -1;
                    if (imageIndex >= 0)
                        result.Add(ResourceStrings.GetString(8332), imageIndex);
                    else
                        result.Add(ResourceStrings.GetString(16927), ConverterUtils.ImageToBase64(cell.Image));
                }
            }
            else if (view.ClientSideMode == ClientSideMode.SVG)
            {
                result.Add(ResourceStrings.GetString(7288), cell.Text);
                // The SVG branch dereferences node, so this converter must be built with the
                // two-argument constructor for SVG views, or this line throws.
                result.Add(ResourceStrings.GetString(14432), node.GetSpannedCellRect(cell));
                result.Add(ResourceStrings.GetString(16987), cell.TextBrush);
                result.Add(ResourceStrings.GetString(17446), cell.ToolTip);
                result.Add(ResourceStrings.GetString(15115), cell.HyperLink);
                result.Add(ResourceStrings.GetString(17484), cell.TextFormat);
 
                // SVG output always inlines the image, whether or not the view has an image list.
                if (cell.Image != null)
                    result.Add(ResourceStrings.GetString(16927), ConverterUtils.ImageToBase64(cell.Image));
            }
 
            return result;
        }
    }
   }
