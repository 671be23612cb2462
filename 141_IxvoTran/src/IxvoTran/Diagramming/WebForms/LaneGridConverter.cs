/*
 * Turns a lane grid into nested dictionaries that JavaScriptSerializer writes as JSON, and turns a
 * header collection into a dictionary holding a plain list. The grid's Serialize first registers
 * the header and style converters on the serializer it is given. It then fills a dictionary with
 * the grid's settings, both header collections, a flat cell model and a default style. The
 * serializer later walks that dictionary and hands each Header and Style value to those
 * converters.
 */
using System;
using System.Collections.Generic;
using System.Web.Script.Serialization;
using System.Collections;

using System.Drawing.Design;
using System.Drawing.Drawing2D;

using Utils = IxvoTran.Diagramming.WebForms.ConverterUtils;
using Serializers = IxvoTran.Diagramming.WebForms.SerializationUtils;

namespace IxvoTran.Diagramming.WebForms
{
    /// <summary>
    /// Converts LaneGrid instance to JSON.
    /// </summary>
    public class LaneGridConverter : JavaScriptConverter
    {
        protected DiagramView view;

        public LaneGridConverter(DiagramView view)
        {
            this.view = view;
        }

        /// <summary>
        /// The serializer consults this list and calls this converter only for Grid values.
        /// </summary>
        public override IEnumerable<Type> SupportedTypes
        {
            get 
            {
                return new List<Type>(new Type[] { typeof(IxvoTran.Diagramming.Lanes.Grid) });            
            }
        }
        
         public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
         {
             return null;
         }

        public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
        {
            IDictionary<string, object> data = new Dictionary<string, object>();
            IxvoTran.Diagramming.Lanes.Grid grid = (IxvoTran.Diagramming.Lanes.Grid)obj;

            // Registering here lets any serializer passed in emit the Header and Style objects
            // placed in data below; the dictionary is returned unconverted, and the serializer
            // applies these converters as it recurses into it.
            serializer.RegisterConverters(new JavaScriptConverter[] { new LaneHeaderConverter(), new LaneStyleConverter() });

            // add fields
            data.Add("leftMargin", grid.LeftMargin);
            data.Add("topMargin", grid.TopMargin);
            data.Add("minHeaderSize", grid.MinHeaderSize);
            data.Add("topLeftAreaText", grid.TopLeftAreaText);
            data.Add("hookHeaders", grid.HookHeaders);
            data.Add("headersOnTop", grid.HeadersOnTop);
            data.Add("rowHeadersWidths", grid.RowHeadersWidths);
            data.Add("columnHeadersHeights", grid.ColumnHeadersHeights);
            data.Add("allowResizeHeaders", grid.AllowResizeHeaders);

            // Each header collection is wrapped with a flag that tells the client whether its
            // headers are rows or columns.
            IDictionary<string, object> colHeaders = new Dictionary<string, object>();
            colHeaders.Add("isRowHeaderCollection", false);
            colHeaders.Add("headers", grid.ColumnHeaders);
            data.Add("columnHeaders", colHeaders);

            IDictionary<string, object> rowHeaders = new Dictionary<string, object>();
            rowHeaders.Add("isRowHeaderCollection", true);
            rowHeaders.Add("headers", grid.RowHeaders);
            data.Add("isRowHeaderCollection", rowHeaders);
            // add cells
            IDictionary<string, object> cells = new Dictionary<string, object>();
            // Row and column counts go out with the flat model so the client can index it. The
            // loops below fill it column by column, so cell (c, r) lands at index c * rows + r;
            // with 3 rows, cell (1, 2) is at index 5.
            cells.Add("rows", grid.RowCount);
            cells.Add("columns", grid.ColumnCount);
            ArrayList cellArray = new ArrayList();
            for (int c = 0; c < grid.ColumnCount; c++)
                for (int r = 0; r < grid.RowCount; r++)
                    cellArray.Add(grid[c, r]);
            // Only each cell's text and style are kept, and the style stays an object for the
            // registered style converter.
            ArrayList serializedCells = new ArrayList();
            foreach (IxvoTran.Diagramming.Lanes.ICell cell in cellArray)
            {
                IDictionary<string, object> c = new Dictionary<string, object>();
                c.Add("text", cell.Text);
                c.Add("style", cell.Style);
                serializedCells.Add(c);
            }
            // ToArray yields an object array, which the serializer writes as a JSON array.
            cells.Add("model", serializedCells.ToArray());
            data.Add("cells", cells);
            // add default style
            IxvoTran.Diagramming.Lanes.Style style = new IxvoTran.Diagramming.Lanes.Style();
            style.LeftBorderPen.Width = 1.0f;
            style.RightBorderPen.Width = 1.0f;
            style.TopBorderPen.Width = 1.0f;
            style.BottomBorderPen.Width = 1.0f;
            data.Add("style", style);

            return data;
        }
    }

    /// <summary>
    /// Writes a header collection as a dictionary with a single "headers" list.
    /// </summary>
    public class LaneHeaderCollectionConverter : JavaScriptConverter
    {
        public override IEnumerable<Type> SupportedTypes
        {
            get
            {
                return new List<Type>(new Type[] { typeof(IxvoTran.Diagramming.Lanes.HeaderCollection) });
            }
        }
 
        public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
         {
             return null;
         }

        /// <summary>
        /// Copies the headers into an ArrayList so the serializer emits them as a JSON array under
        /// "headers", each Header going through whatever converter is registered for that type.
        /// </summary>
        public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
        {
            IDictionary<string, object> data = new Dictionary<string, object>();

            IxvoTran.Diagramming.Lanes.HeaderCollection collection = (IxvoTran.Diagramming.Lanes.HeaderCollection)obj;

            ArrayList headers = new ArrayList();

            foreach (IxvoTran.Diagramming.Lanes.Header header in collection)
                headers.Add(header);

            data.Add("headers", headers);

            return data;
        }
    }
}
