/*
 * Converts TableNode objects, including their rows, columns and cells, to and from JSON
 * dictionaries. Serialize registers converters for textures, fonts and cells. It then adds the
 * base node dictionary plus caption, scrolling and resize settings, and lists rows, columns and
 * every cell in row-major order. Deserialize applies the node-level keys, then resizes the table
 * with RedimTable from the lengths of the "rws" and "cls" arrays. Finally it walks the flat "cs"
 * array back onto the cells in that same row-major order. Resource tags for the node and for
 * individual cell images go to the DiagramView when one was given.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Drawing;
using System.Web.Script.Serialization;

using IxvoTran.Drawing;
using IxvoTran.Diagramming;

namespace IxvoTran.Diagramming.Mvc
{
  /// <summary>
  /// Custom JavaScript converter for the <see cref="TableNode"/> class.
  /// </summary>
  public class TableNodeConverter : DiagramNodeConverter
  {
    /// <summary>
    /// May be null; Deserialize then skips every tag callback, including per-cell image tags.
    /// </summary>
    DiagramView view;
    /// <summary>
    /// Constructs an instance of the TableNodeConverter class. 
    /// </summary>
    /// <param name="view">A DiagramView instance.</param>
    public TableNodeConverter(DiagramView view) : base(view)
    { this.view = view; }

    /// <summary>
    /// Gets a top-level sequence of supported custom types. Since this sequence
    /// is hierarchical, you may specify some of the nodes only as derived type.
    /// </summary>
    public override IEnumerable<System.Type> SupportedTypes
    {
      // A new single-entry list is built on every call.
      get { return new List<System.Type>(new System.Type[] { typeof(TableNode) }); }
    }

    /// <summary>
    /// Deserializes the specified dictionary to an object.
    /// </summary>
    /// <param name="dictionary">The dictionary.</param>
    /// <param name="type">The type of object to deserialize.</param>
    /// <param name="serializer">The serializer being used.</param>
    /// <returns>
    /// The deserialized object.
    /// </returns>
    #region Deserialize
    public override object Deserialize(IDictionary<string, object> dictionary,
      System.Type type, JavaScriptSerializer serializer)
    {
      // The cast requires TableNode or a subclass, and Activator needs a public parameterless
      // constructor.
      TableNode node = (TableNode)Activator.CreateInstance(type);

      // Shared node fields are filled first, and the table-specific keys below are applied on top
      // of them.
      StreamingContextUtils.DeserializeNode(node, dictionary, serializer, view);

      if (dictionary.ContainsKey("ct") && dictionary["ct"] != null)
      {
        node.Caption = dictionary["ct"].ToString();
      }

      if (dictionary.ContainsKey("cht") && dictionary["cht"] != null)
      {
        node.CaptionHeight = Convert.ToSingle(dictionary["cht"], CultureInfo.InvariantCulture);
      }

      if (dictionary.ContainsKey("csr") && dictionary["csr"] != null)
      {
        // Here "csr" holds the current scroll row as an integer; Convert.ToInt32 accepts any
        // numeric type the parser produced.
        node.CurrentScrollRow = Convert.ToInt32(dictionary["csr"], CultureInfo.InvariantCulture);
      }

      if (dictionary.ContainsKey("cst") && dictionary["cst"] != null)
      {
        node.ConnectionStyle = (TableConnectionStyle)dictionary["cst"];
      }

      if (dictionary.ContainsKey("cb") && dictionary["cb"] != null)
      {
        node.CaptionBackBrush = StreamingContextUtils.FromSurrogate(serializer, dictionary["cb"]);
      }

      if (dictionary.ContainsKey("fca") && dictionary["fca"] != null)
      {
        node.CaptionFormat.Alignment = (StringAlignment)dictionary["fca"];
      }

      if (dictionary.ContainsKey("fcla") && dictionary["fcla"] != null)
      {
        node.CaptionFormat.LineAlignment = (StringAlignment)dictionary["fcla"];
      }

      if (dictionary.ContainsKey("sc") && dictionary["sc"] != null)
      {
        node.Scrollable = (bool)dictionary["sc"];
      }

      // Set through the DiagramItem view of the node and read as a TableNodeStyle via a JSON round
      // trip.
      if (dictionary.ContainsKey("ds") && dictionary["ds"] != null)
      {
        ((DiagramItem)node).Style = serializer.Deserialize<TableNodeStyle>(serializer.Serialize(dictionary["ds"]));
      }

      if (dictionary.ContainsKey("cfs") && dictionary["cfs"] != null)
      {
        node.CellFrameStyle = (CellFrameStyle)dictionary["cfs"];
      }

      if (dictionary.ContainsKey("est") && dictionary["est"] != null)
      {
        node.EnableStyledText = (bool)dictionary["est"];
      }

      if (dictionary.ContainsKey("s") && dictionary["s"] != null)
      {
        node.Shape = (SimpleShape)dictionary["s"];
      }

      if (dictionary.ContainsKey("rc") && dictionary["rc"] != null)
      {
        node.AllowResizeColumns = (bool)dictionary["rc"];
      }

      if (dictionary.ContainsKey("rr") && dictionary["rr"] != null)
      {
        node.AllowResizeRows = (bool)dictionary["rr"];
      }

      // The number of row entries fixes the row count; each entry is re-read as a dictionary, and
      // only its "h" height is used.
      if (dictionary.ContainsKey("rws") && dictionary["rws"] != null)
      {
        ArrayList arr = (ArrayList)dictionary["rws"];
        // The first argument is the column count and the second the row count; here the current
        // column count is kept. For example, three row entries on a 2x2 table give RedimTable(2,
        // 3).
        node.RedimTable(node.Columns.Count, arr.Count);

        for (int i = 0; i < arr.Count; i++)
        {
          Dictionary<string, object> row = serializer.Deserialize<Dictionary<string, object>>(
            serializer.Serialize(arr[i]));

          if (row.ContainsKey("h") && row["h"] != null)
          {
            node.Rows[i].Height = Convert.ToSingle(row["h"], CultureInfo.InvariantCulture);
          }
        }
      }

      if (dictionary.ContainsKey("cls") && dictionary["cls"] != null)
      {
        ArrayList arr = (ArrayList)dictionary["cls"];
        // Columns are resized after rows, keeping the row count just set, so both arrays must be
        // applied in this order to reach the final size.
        node.RedimTable(arr.Count, node.Rows.Count);

        for (int i = 0; i < arr.Count; i++)
        {
          Dictionary<string, object> column = serializer.Deserialize<Dictionary<string, object>>(
            serializer.Serialize(arr[i]));

          if (column.ContainsKey("w") && column["w"] != null)
          {
            node.Columns[i].Width = Convert.ToSingle(column["w"], CultureInfo.InvariantCulture);
          }
        }
      }

      // Cells arrive as one flat array; index moves through it as the loops visit the table row by
      // row.
      if (dictionary.ContainsKey("cs") && dictionary["cs"] != null)
      {
        ArrayList arr = (ArrayList)dictionary["cs"];

        int index = 0;
        // Both loops stop when the array runs out, so a short array leaves the remaining cells
        // unchanged and entries beyond Rows times Columns are ignored. With 3 columns, index 4
        // lands on y = 1, x = 1.
        for (int y = 0; y < node.Rows.Count && index < arr.Count; y++)
        {
          for (int x = 0; x < node.Columns.Count && index < arr.Count; x++)
          {
            Dictionary<string, object> cell = serializer.Deserialize<Dictionary<string, object>>(
              serializer.Serialize(arr[index]));
            // The indexer takes the column first and the row second, matching node[j, i] in
            // Serialize.
            TableNode.Cell c = node[x, y];

            if (cell.ContainsKey("ct") && cell["ct"] != null)
            {
              c.Text = cell["ct"].ToString();
            }
            if (cell.ContainsKey("fca") && cell["fca"] != null)
            {
              c.TextFormat.Alignment = (StringAlignment)cell["fca"];
            }
            if (cell.ContainsKey("fcla") && cell["fcla"] != null)
            {
              c.TextFormat.LineAlignment = (StringAlignment)cell["fcla"];
            }
            if (cell.ContainsKey("iu") && cell["iu"] != null)
            {
              c.ImageUrl = cell["iu"].ToString();
            }
            if (cell.ContainsKey("ia") && cell["ia"] != null)
            {
              c.ImageAlign = (ImageAlign)cell["ia"];
            }
            if (cell.ContainsKey("b") && cell["b"] != null)
            {
              c.Brush = StreamingContextUtils.FromSurrogate(serializer, cell["b"]);
            }
            if (cell.ContainsKey("tb") && cell["tb"] != null)
            {
              // The text brush is rebuilt as a solid brush from a color string through ParseColor.
              c.TextBrush = new IxvoTran.Drawing.SolidBrush(cell["tb"].ToString().ParseColor());
            }
            if (cell.ContainsKey("cs") && cell["cs"] != null)
            {
              // Direct casts like this one need the parser to have produced an int.
              c.ColumnSpan = (int)cell["cs"];
            }
            if (cell.ContainsKey("rs") && cell["rs"] != null)
            {
              c.RowSpan = (int)cell["rs"];
            }
            if (cell.ContainsKey("ttt") && cell["ttt"] != null)
            {
              c.ToolTip = cell["ttt"].ToString();
            }
            // A resource tag takes precedence over "i". When "cp" is set but there is no view, no
            // image is loaded from either key.
            if (cell.ContainsKey("cp") && cell["cp"] != null)
            {
              //import->assign resource
              if (view != null)
              {
                view.OnLocalResourceCreateTag(node, c, (int)cell["cp"]);
              }
            }
            else if (cell.ContainsKey("i") && cell["i"] != null)
            {
              string src = cell["i"].ToString();
              // ReadImageUri builds the image from the string in "i".
              c.Image = src.ReadImageUri();
            }
            if (cell.ContainsKey("tag") && cell["tag"] != null)
            {
              // Stored as the raw deserialized object, whatever JSON shape it had.
              c.Tag = cell["tag"];
            }
            if (cell.ContainsKey("fn") && cell["fn"] != null)
            {
              c.Font = serializer.Deserialize<System.Drawing.Font>(
                serializer.Serialize(cell["fn"]));
            }

            // Advanced for every cell, including those whose entry sets nothing, so array
            // positions stay aligned with the cells.
            index++;
          }
        }
      }

      // Node-level tags are forwarded last, after all cells are filled.
      if (view != null)
      {
        if (dictionary.ContainsKey(StringConstants.DiagramItemTag))
        {
          //import->assign resource
          view.OnLocalResourceCreateTag(node, StringConstants.DiagramItemTag,
            (int)dictionary[StringConstants.DiagramItemTag]);
        }

        if (dictionary.ContainsKey(StringConstants.NodeTextFormatTag))
        {
          //import->assign resource
          view.OnLocalResourceCreateTag(node, StringConstants.NodeTextFormatTag,
            (int)dictionary[StringConstants.NodeTextFormatTag]);
        }
      }

      return node;
    }
    #endregion
    /// <summary>
    /// Serializes the specified object to a dictionary.
    /// </summary>
    /// <param name="obj">The object to serialize.</param>
    /// <param name="serializer">The serializer being used.</param>
    /// <returns>
    /// The serialized object.
    /// </returns>
    #region Serialize
    public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
    {
      // Registered before base.Serialize, so the row, column, cell, font and texture values placed
      // in the dictionary can be converted when the serializer writes them; the cell converter
      // receives the same view.
      serializer.RegisterConverters(new JavaScriptConverter[] {
        new TextureConverter(),
        new FontConverter(),
        new TableCellConverter(view)
      });

      // Keys added below must not already be in the base dictionary, or Add throws.
      IDictionary<string, object> dict = base.Serialize(obj, serializer);

      TableNode node = (TableNode)obj;

      dict.Add("ct", node.Caption);
      dict.Add("cht", node.CaptionHeight);
      dict.Add("fca", node.CaptionFormat.Alignment);
      dict.Add("fcla", node.CaptionFormat.LineAlignment);
      dict.Add("csr", node.CurrentScrollRow);
      dict.Add("cst", node.ConnectionStyle);
      dict.Add("cb", node.CaptionBackBrush);
      dict.Add("sc", node.Scrollable);
      dict.Add("cfs", node.CellFrameStyle);
      dict.Add("est", node.EnableStyledText);
      dict.Add("s", node.Shape);
      dict.Add("rc", node.AllowResizeColumns);
      dict.Add("rr", node.AllowResizeRows);

      // Row objects are stored as-is for the registered converters to write. Deserialize later
      // reads only "h" from each entry and "w" from each column entry.
      ArrayList arrRows = new ArrayList();
      foreach (TableNode.Row r in node.Rows)
      {
        arrRows.Add(r);
      }
      dict.Add("rws", arrRows.ToArray());

      ArrayList arrCols = new ArrayList();
      foreach (TableNode.Column c in node.Columns)
      {
        arrCols.Add(c);
      }
      dict.Add("cls", arrCols.ToArray());

      ArrayList arr = new ArrayList();
      // The outer loop runs over rows and the inner loop over columns, giving row-major order. In
      // a table with 3 columns, the cell at column 2, row 1 lands at index 5, which is where
      // Deserialize looks for it.
      for (int i = 0; i < node.Rows.Count; i++)
      {
        for (int j = 0; j < node.Columns.Count; j++)
        {
          arr.Add(node[j, i]);
        }
      }
      // The flat array's length is Rows times Columns, which matches the bound Deserialize uses
      // when walking "cs".
      dict.Add("cs", arr.ToArray());

      return dict;
    }
    #endregion
  }
}
