/*
 * Converts TableNode diagram items to and from the dictionaries that JavaScriptSerializer works
 * with, using one of two layouts chosen by the view's ClientSideMode. With no view or in Canvas
 * mode, Serialize writes the caption, layout flags and full arrays of rows, columns and cells, and
 * Deserialize reads the same keys back, each of them optional. In Server mode both directions use
 * a smaller layout with row and column counts and a flat cell list, and most of its keys must be
 * present. Both directions lay cells out row by row, so a cell's index in the array fixes its
 * position. Any other mode gets only the base converter's work, plus the shared node fields when
 * reading.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Web;
using System.Web.Script.Serialization;
using System.Drawing;
using IxvoTran.Diagramming;
using App.DiagramWeb;

namespace IxvoTran.Diagramming.WebForms {
	/// <summary>
	/// Branches on the view passed to the constructor in both directions, and treats a null view
	/// the same as Canvas mode.
	/// </summary>
	public class TableNodeConverter : DiagramNodeConverter{

		public TableNodeConverter(DiagramView view)
            : base(view)
        {
        }

        /// <summary>
        /// Passes addInstanceId to the base converter unchanged; nothing in this class reads it.
        /// </summary>
        public TableNodeConverter(DiagramView view, bool addInstanceId)
            : base(view, addInstanceId)
        {
        }

		public override IEnumerable<Type> SupportedTypes{
		
			get{
				// Builds a new one-element list on each call, so a caller that changes the
				// returned list does not change what the converter reports next time.
				return new List<Type>(new Type[] { typeof(TableNode) });
			}
		}

        /// <summary>
        /// Builds a TableNode in two stages. It first creates an empty or base-filled instance and
        /// applies the common diagram node fields. It then applies the table keys for the active
        /// mode. The returned table's row and column counts come from the data, because RedimTable
        /// runs before any per-row, per-column or per-cell value is set.
        /// </summary>
        public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
        {
            TableNode table;
            // In Canvas mode, or with no view, the base converter is skipped and the requested
            // type is created directly, so it must have a public parameterless constructor and be
            // TableNode or a subclass of it.
            if (this.view == null || (this.view != null && this.view.ClientSideMode == ClientSideMode.Canvas))
            {
                table = (TableNode)Activator.CreateInstance(type);
            }
            else
            {
                // If the base converter returns null, the fallback below is a plain TableNode,
                // even when a subclass type was requested.
                table = (TableNode)base.Deserialize(dictionary, type, serializer);
                if (table == null) table = new TableNode();
            }

            // Runs in every mode, before the table-specific keys, so any of those keys that are
            // present overwrite whatever this step set.
            SerializationUtils.DeserializeDiagramNode(table, dictionary, serializer, view);
            #region Canvas_side
            if (this.view == null || (this.view != null && this.view.ClientSideMode == ClientSideMode.Canvas))
            {
                if (dictionary.ContainsKey("Caption"))
                {
                    if (dictionary["Caption"] != null)
                    {
                        table.Caption = dictionary["Caption"].ToString();
                    }
                }
                if (dictionary.ContainsKey("CaptionHeight"))
                {
                    if (dictionary["CaptionHeight"] != null)
                    {
                        // Convert.ToSingle is used instead of a cast because JSON numbers can
                        // arrive boxed as int or decimal, and unboxing either one straight to
                        // float would throw; the invariant culture keeps string input such as
                        // "24.5" culture-independent.
                        table.CaptionHeight = Convert.ToSingle(dictionary["CaptionHeight"], System.Globalization.CultureInfo.InvariantCulture);
                    }
                }
                if (dictionary.ContainsKey("CurrentScrollRow"))
                {
                    if (dictionary["CurrentScrollRow"] != null)
                    {
                        table.CurrentScrollRow = Convert.ToInt32(dictionary["CurrentScrollRow"], System.Globalization.CultureInfo.InvariantCulture);
                    }
                }
                if (dictionary.ContainsKey("ConnectionStyle"))
                {
                    if (dictionary["ConnectionStyle"] != null)
                    { 
                        // Enum keys arrive as boxed integers, which is how Serialize writes them,
                        // and the unboxing cast to the enum type accepts a boxed value of its
                        // underlying integer type.
                        table.ConnectionStyle = (TableConnectionStyle)dictionary["ConnectionStyle"];
                    }
                }
                if (dictionary.ContainsKey("CaptionBackBrush"))
                {
                    if (dictionary["CaptionBackBrush"] != null)
                    {
                        table.CaptionBackBrush = SerializationUtils.DeserializeBrush(serializer, dictionary["CaptionBackBrush"]);
                    }
                }
                if (dictionary.ContainsKey("CaptionAlignment") && dictionary["CaptionAlignment"] != null)
                {
                    table.CaptionFormat.Alignment = (StringAlignment)dictionary["CaptionAlignment"];
                }
                if (dictionary.ContainsKey("CaptionLineAlignment") && dictionary["CaptionLineAlignment"] != null)
                {
                    table.CaptionFormat.LineAlignment = (StringAlignment)dictionary["CaptionLineAlignment"];
                }
                if (dictionary.ContainsKey("Scrollable"))
                {
                    if (dictionary["Scrollable"] != null)
                    {
                        table.Scrollable = (bool)dictionary["Scrollable"];
                    }
                }

                #region DiagramItem properties
                if (dictionary.ContainsKey("Style"))
                {
                    if (dictionary["Style"] != null)
                    {
                        // Serializes the raw value back to JSON and reads it again as
                        // TableNodeStyle, which turns the untyped nested dictionary into a typed
                        // style object.
                        table.Style = (DiagramItemStyle)serializer.Deserialize(serializer.Serialize(dictionary["Style"]), typeof(TableNodeStyle));
                    }
                }
                if (dictionary.ContainsKey("CellFrameStyle"))
                {
                    if (dictionary["CellFrameStyle"] != null)
                    {
                        table.CellFrameStyle = (CellFrameStyle)dictionary["CellFrameStyle"];
                    }
                }
                if (dictionary.ContainsKey("EnableStyledText"))
                {
                    if (dictionary["EnableStyledText"] != null)
                    {
                        table.EnableStyledText = (bool)dictionary["EnableStyledText"];
                    }
                }

                if (dictionary.ContainsKey("Shape"))
                {
                    if (dictionary["Shape"] != null)
                    {
                        table.Shape = (SimpleShape)dictionary["Shape"];
                    }
                }
                #endregion
                if (dictionary.ContainsKey("AllowResizeColumns"))
                {
                    if (dictionary["AllowResizeColumns"] != null)
                    {
                        table.AllowResizeColumns = (bool)dictionary["AllowResizeColumns"];
                    }
                }
                if (dictionary.ContainsKey("AllowResizeRows"))
                {
                    if (dictionary["AllowResizeRows"] != null)
                    {
                        table.AllowResizeRows = (bool)dictionary["AllowResizeRows"];
                    }
                }
                if (dictionary.ContainsKey("Rows"))
                {
                    if (dictionary["Rows"] != null)
                    {
                        // Resizing to the incoming row count keeps the current column count; the
                        // Columns step below then keeps this new row count. For example, a 2×2
                        // table that receives 4 rows and 3 columns goes through RedimTable(2, 4)
                        // and then RedimTable(3, 4).
                        ArrayList rows = (ArrayList)dictionary["Rows"];
                        //first call RedimTable to add the missing rows, so you can set the row height
                        table.RedimTable(table.Columns.Count, rows.Count);
                        for (int n = 0; n < rows.Count; ++n)
                        {
                            // Each row entry makes a JSON round trip so that it can be read as a
                            // Dictionary<string, object>, whatever shape the serializer produced
                            // for it. Only Height is taken from it.
                            Dictionary<string, object> row = serializer.Deserialize<Dictionary<string, object>>(serializer.Serialize(rows[n]));
                            if (row.ContainsKey("Height"))
                            {
                                if (row["Height"] != null)
                                {
                                    table.Rows[n].Height = Convert.ToSingle(row["Height"], System.Globalization.CultureInfo.InvariantCulture);
                                } 
                            }
                        }
                    }
                }
                if (dictionary.ContainsKey("Columns"))
                {
                    if (dictionary["Columns"] != null)
                    {
                        ArrayList columns = (ArrayList)dictionary["Columns"];
                        //first call RedimTable to add the missing columns, so you can set the column width
                        table.RedimTable(columns.Count, table.Rows.Count);
                        for (int n = 0; n < columns.Count; ++n)
                        {
                            Dictionary<string, object> column = serializer.Deserialize<Dictionary<string, object>>(serializer.Serialize(columns[n]));
                            if (column.ContainsKey("Width"))
                            {
                                if (column["Width"] != null)
                                {
                                    table.Columns[n].Width = Convert.ToSingle(column["Width"], System.Globalization.CultureInfo.InvariantCulture);
                                }
                            }
                        }
                    }
                }
                if (dictionary.ContainsKey("Cells"))
                {
                    if (dictionary["Cells"] != null)
                    {
                        // The cell array is read in row-major order, matching Serialize, and the
                        // indexer takes the column first. With 3 columns and 2 rows, z runs from 0
                        // to 5, and the cell at row 1, column 2 is cells[5] (1 × 3 + 2). The array
                        // must hold at least Rows × Columns entries.
                        ArrayList cells = (ArrayList)dictionary["Cells"];
                        int z = 0;
                        for (int i = 0; i < table.Rows.Count; ++i)
                        {
                            for (int j = 0; j < table.Columns.Count; ++j, ++z)
                            {
                                Dictionary<string, object> cell = serializer.Deserialize<Dictionary<string, object>>(serializer.Serialize(cells[z]));
                                // The indexer takes the column index first and the row index
                                // second, the reverse of the loop order.
                                TableNode.Cell c = table[j, i];
                                if (cell.ContainsKey("Text"))
                                {
                                    if (cell["Text"] != null)
                                    {
                                        c.Text = cell["Text"].ToString();
                                    }
                                }
                                if (cell.ContainsKey("TextFormat.Alignment"))
                                {
                                    if (cell["TextFormat.Alignment"] != null)
                                    {
                                        c.TextFormat.Alignment = (StringAlignment)cell["TextFormat.Alignment"];
                                    }
                                }
                                if (cell.ContainsKey("TextFormat.LineAlignment"))
                                {
                                    if (cell["TextFormat.LineAlignment"] != null)
                                    {
                                        c.TextFormat.LineAlignment = (StringAlignment)cell["TextFormat.LineAlignment"];
                                    }
                                }
                                if (cell.ContainsKey("ImageUrl"))
                                {
                                    if (cell["ImageUrl"] != null)
                                    {
                                        c.ImageUrl = cell["ImageUrl"].ToString();
                                    }
                                }
                                if (cell.ContainsKey("ImageAlign"))
                                {
                                    if (cell["ImageAlign"] != null)
                                    {
                                        c.ImageAlign = (IxvoTran.Drawing.ImageAlign)cell["ImageAlign"];
                                    }
                                }
                                if (cell.ContainsKey("ImagePadding"))
                                {
                                    if (cell["ImagePadding"] != null)
                                    {
                                        c.ImagePadding = serializer.Deserialize<Thickness>(serializer.Serialize(cell["ImagePadding"]));
                                    }
                                }
                                if (cell.ContainsKey("Brush"))
                                {
                                    if (cell["Brush"] != null)
                                    {
                                        c.Brush = SerializationUtils.DeserializeBrush(serializer, cell["Brush"]);
                                    }
                                }
                                if (cell.ContainsKey("TextColor"))
                                {
                                    if (cell["TextColor"] != null)
                                    {
                                        // The text color arrives as a string and always becomes a
                                        // solid brush, so any other kind of text brush does not
                                        // survive this path.
                                        c.TextBrush = new IxvoTran.Drawing.SolidBrush(ConverterUtils.StringToColor(cell["TextColor"].ToString()));
                                    }
                                }
                                if (cell.ContainsKey("ColumnSpan"))
                                {
                                    if (cell["ColumnSpan"] != null)
                                    {
                                        // ColumnSpan and RowSpan are unboxed directly, so the
                                        // values must arrive as boxed ints; a decimal or string
                                        // value makes the cast throw.
                                        c.ColumnSpan = (int)cell["ColumnSpan"];
                                    }
                                }
                                if (cell.ContainsKey("RowSpan"))
                                {
                                    if (cell["RowSpan"] != null)
                                    {
                                        c.RowSpan = (int)cell["RowSpan"];
                                    }
                                }
                                if (cell.ContainsKey("ToolTip"))
                                {
                                    if (cell["ToolTip"] != null)
                                    {
                                        c.ToolTip = cell["ToolTip"].ToString();
                                    }
                                }
                                // When a HyperLinkColorIndex is present, the table, the cell and
                                // the index go to the view, and the else branch means the Image
                                // key of that cell is not read. With no view, the index is
                                // ignored.
                                if (cell.ContainsKey("HyperLinkColorIndex") && cell["HyperLinkColorIndex"] != null)
                                {
                                    if (view != null) view.HandleDictionaryKeys(table, c, (int)cell["HyperLinkColorIndex"]);
                                }
                                else if (cell.ContainsKey("Image"))
                                {
                                    if (cell["Image"] != null)
                                    {
                                        // The Image key holds base64 text, which is decoded into
                                        // an image object.
                                        c.Image = ConverterUtils.Base64ToImage(cell["Image"].ToString());
                                    }
                                }
                                if (cell.ContainsKey("Tag"))
                                {
                                    if (cell["Tag"] != null)
                                    {
                                        // Tag is stored exactly as the serializer produced it,
                                        // with no conversion, so it can be a string, a number or a
                                        // nested dictionary.
                                        c.Tag = cell["Tag"];
                                    }
                                }
                                if (cell.ContainsKey("Font"))
                                {
                                    if (cell["Font"] != null)
                                    {
                                        // The font goes through a JSON round trip so that the
                                        // serializer can build a Font from the nested dictionary.
                                        c.Font = serializer.Deserialize<Font>(serializer.Serialize(cell["Font"]));
                                    }
                                }
                            }
                        }
                    }
                }
                // Connection point counts are passed to the view only when one exists. These
                // values are unboxed without a null check, so if either key is present it must
                // hold an int.
                if (view != null)
                {
                    if (dictionary.ContainsKey("LeftConnectionPointCount"))
                    {
                        view.HandleDictionaryKeys(table, "LeftConnectionPointCount", (int)dictionary["LeftConnectionPointCount"]);
                    }
                    if (dictionary.ContainsKey("RightConnectionPointCount"))
                    {
                        view.HandleDictionaryKeys(table, "RightConnectionPointCount", (int)dictionary["RightConnectionPointCount"]);
                    }
                } 
                #endregion
            #region Server_side
            }
            else if (((view != null ? view.ClientSideMode : (ClientSideMode?)null) == ClientSideMode.Server))
            {
                // In Server mode the keys are read without ContainsKey checks, so Caption,
                // CaptionHeight, CaptionBrush, ColumnWidth, RowHeight, CurrentScrollRow,
                // Scrollable, RowCount and ColumnCount must all be present and non-null.
                table.Caption = dictionary["Caption"].ToString();
                table.CaptionHeight = Convert.ToSingle(dictionary["CaptionHeight"], System.Globalization.CultureInfo.InvariantCulture);
                if (dictionary.ContainsKey("TextBrush"))
                {
                    if (dictionary["TextBrush"] != null)
                    {
                        // The brush is read back as the library's Brush type through a JSON round
                        // trip, unlike CaptionBackBrush, which goes through
                        // SerializationUtils.DeserializeBrush.
                        table.TextBrush = serializer.Deserialize<IxvoTran.Drawing.Brush>(serializer.Serialize(dictionary["TextBrush"]));
                    }
                }
                table.CaptionBrush = serializer.Deserialize<IxvoTran.Drawing.Brush>(serializer.Serialize(dictionary["CaptionBrush"]));
                if (dictionary.ContainsKey("CaptionBackBrush"))
                {
                    if (dictionary["CaptionBackBrush"] != null)
                    {
                        table.CaptionBackBrush = SerializationUtils.DeserializeBrush(serializer, dictionary["CaptionBackBrush"]);
                    }
                }
                table.ColumnWidth = Convert.ToSingle(dictionary["ColumnWidth"], System.Globalization.CultureInfo.InvariantCulture);
                table.RowHeight = Convert.ToSingle(dictionary["RowHeight"], System.Globalization.CultureInfo.InvariantCulture);
                // Unlike the Canvas branch, which uses Convert.ToInt32, this is a direct unboxing
                // cast, so the value must arrive as a boxed int.
                table.CurrentScrollRow = (int)dictionary["CurrentScrollRow"];
                table.Scrollable = (bool)dictionary["Scrollable"];
                int RowCount = (int)dictionary["RowCount"];
                int ColumnCount = (int)dictionary["ColumnCount"];
                // Sizing the table from the transmitted counts first makes the cell loop below
                // visit exactly RowCount × ColumnCount positions.
                table.RedimTable(ColumnCount, RowCount);
                if (dictionary.ContainsKey("Cells"))
                {
                    // The cell list uses the same row-major layout as the Canvas branch. Each
                    // entry must carry Tag, Caption, ColumnSpan, RowSpan, ToolTip and HyperLink,
                    // while TextBrush and Image are optional.
                    ArrayList cells = (ArrayList)dictionary["Cells"];
                    int z = 0;
                    for (int i = 0; i < table.Rows.Count; ++i)
                    {
                        for (int j = 0; j < table.Columns.Count; ++j, ++z)
                        {
                            var cell = serializer.Deserialize<Dictionary<string, object>>(serializer.Serialize(cells[z]));
                            var c = table[j,i];
                            c.Tag = cell["Tag"];
                            // In this layout the cell text is stored under the Caption key, not
                            // under Text.
                            c.Text = cell["Caption"].ToString();
                            if (cell.ContainsKey("TextBrush"))
                            {
                                if (cell["TextBrush"] != null)
                                {
                                    c.TextBrush = serializer.Deserialize<IxvoTran.Drawing.Brush>(serializer.Serialize(cell["TextBrush"]));
                                }
                            }
                            c.ColumnSpan = (int)cell["ColumnSpan"];
                            c.RowSpan = (int)cell["RowSpan"];
                            c.ToolTip = cell["ToolTip"].ToString();
                            c.HyperLink = cell["HyperLink"].ToString();
                            if(cell.ContainsKey("Image"))
                            {
                                if(cell["Image"] != null){
                                    c.Image = ConverterUtils.Base64ToImage(cell["Image"].ToString());
                                }
                            }
                        }
                    }
                } 
            }
            #endregion
            return table;
        }

		public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer){
		
			// Starts from the base converter's dictionary and adds table keys to it. Add throws on
			// a duplicate key, so none of the keys added below may already be written by the base
			// converter.
			IDictionary<string, object> dictionary = base.Serialize(obj, serializer);
			TableNode table = (TableNode)obj;
			
			// With no view, or in Canvas mode, the full layout is written: scalar properties, then
			// the row, column and cell objects, which the converters registered here turn into
			// JSON.
			if(this.view == null || (this.view != null && this.view.ClientSideMode == ClientSideMode.Canvas)){

				// The row, column and cell objects are written after this method returns the
				// dictionary, so these converters must be registered on the serializer first. They
				// are added to the serializer that the caller passed in.
				serializer.RegisterConverters(new JavaScriptConverter[] {new RowJsonConverter(), new ColumnJsonConverter(), new TableCellConverter(view)});
                // The type name is added only when there is no view.
                if (this.view == null) dictionary.Add("__type", table.GetType().ToString());
                dictionary.Add("Caption", table.Caption);
                dictionary.Add("CaptionHeight", table.CaptionHeight);
                // Alignments and the other enum values are stored as enum values, and the
                // serializer writes them as integers, which is the form Deserialize unboxes back.
                dictionary.Add("CaptionAlignment", table.CaptionFormat.Alignment);
                dictionary.Add("CaptionLineAlignment", table.CaptionFormat.LineAlignment);
                dictionary.Add("CurrentScrollRow", table.CurrentScrollRow);
                dictionary.Add("ConnectionStyle", table.ConnectionStyle);
                dictionary.Add("CaptionBackBrush", table.CaptionBackBrush);
                dictionary.Add("Scrollable", table.Scrollable);
                dictionary.Add("CellFrameStyle", table.CellFrameStyle);
                dictionary.Add("EnableStyledText", table.EnableStyledText);
                dictionary.Add("Shape", table.Shape);
                dictionary.Add("AllowResizeColumns", table.AllowResizeColumns);
                dictionary.Add("AllowResizeRows", table.AllowResizeRows);
                ArrayList rows = new ArrayList();
                ArrayList columns, cells;
                foreach (TableNode.Row row in table.Rows)
                {
                    rows.Add(row);
                }
                // Rows and columns are copied into arrays in collection order, and Deserialize
                // matches each entry to table.Rows[n] or table.Columns[n] by position.
                dictionary.Add("Rows", rows.ToArray());
                columns = new ArrayList();
                foreach (TableNode.Column column in table.Columns)
                {
                    columns.Add(column);
                }
                dictionary.Add("Columns", columns.ToArray());
                cells = new ArrayList();
                for (int i = 0; i < table.Rows.Count; ++i)
                {
                    for (int j = 0; j < table.Columns.Count; ++j)
                    {
                        // Cells are added row by row with column index first in the indexer,
                        // giving the row-major order that Deserialize walks with its z counter.
                        cells.Add(table[j, i]);
                    }
                }
                dictionary.Add("Cells", cells.ToArray());

			}
            else if ((this.view != null ? this.view.ClientSideMode : (ClientSideMode?)null) == ClientSideMode.Server)
            {

                // The Server layout registers only a cell converter, built with both the view and
                // this table.
                serializer.RegisterConverters(new JavaScriptConverter[] {new TableCellConverter(view, table)});
                dictionary.Add("Id", table.Id);
                // The effective brushes are written instead of the stored ones, and Deserialize
                // assigns them back as explicit TextBrush and CaptionBrush values.
                dictionary.Add("TextBrush", table.EffectiveTextBrush);
                dictionary.Add("CaptionBrush", table.EffectiveCaptionBrush);
                dictionary.Add("CaptionBackBrush", table.CaptionBackBrush);
                dictionary.Add("ColumnWidth", table.ColumnWidth);
                dictionary.Add("CurrentScrollRow", table.CurrentScrollRow);
                dictionary.Add("RowHeight", table.RowHeight);
                dictionary.Add("Scrollable", table.Scrollable);
                // RowCount and ColumnCount are written so that Deserialize can call RedimTable
                // before it reads the cells.
                dictionary.Add("RowCount", table.RowCount);
                dictionary.Add("ColumnCount", table.ColumnCount);
                ArrayList cells = new ArrayList();
                for (int i = 0; i < table.Rows.Count; ++i)
                {
                    for (int j = 0; j < table.Columns.Count; ++j)
                    {
                        // The same row-major order as the Canvas layout, so cells[r * ColumnCount
                        // + c] holds the cell at row r, column c.
                        cells.Add(table[j, i]);
                    }
                }
                dictionary.Add("Cells", cells.ToArray());

            }

			// In any mode other than Canvas or Server (with a view present), only the base
			// converter's keys are returned.
			return dictionary;
		}

	}
}
