using System;
using A;
using PartType = A.ContentTypes;
using System.Collections.Generic;
using System.IO;

using System.Xml.Linq;
using System.Linq;

namespace IxvoTran.Excel.Wpf
{
    /// <summary>
    /// Represents a worksheet in the Excel document.
    /// </summary>
    /// <remarks>
    /// The Worksheet class represents a single worksheet in the Excel document.
    /// Use property <see cref="Workbook.Worksheets"/> to access instances of Worksheet.
    /// </remarks>
    public sealed class Worksheet
    {
        string name;

        PageMargins pageMargins;
        PageSetupSettings pageSetup;

        Workbook workbook_;
        Dictionary<CellReference, Cell> cells_;
        Dictionary<int, Row> rows_;
        Dictionary<int, Column> columns_;
        Drawing drawing_;

        internal Worksheet(Workbook workbook)
        {
            workbook_ = workbook;
            cells_ = new Dictionary<CellReference, Cell>();
            rows_ = new Dictionary<int, Row>();
            columns_ = new Dictionary<int, Column>();
            drawing_ = null;
        }

        internal void Save( Stream stream, WriteContext context)
        {
            XDocument doc = new XDocument(
                new XDeclaration(
                    "1.0",
                    "UTF-8",
                    "yes"
                )
            );

            WriteSheetXml( doc, context);
            DocumentSaver.Save( doc, stream);
        }

        internal void WriteSheetXml(XDocument doc, WriteContext context)
        {
            // Columns and rows are sorted by index because the cols, rowBreaks and colBreaks
            // output must be in ascending order, while dictionary key order is not guaranteed.
            List<int> usedCols = new List<int>( columns_.Keys);
            usedCols.Sort();

            List<int> usedRows = new List<int>(rows_.Keys);
            usedRows.Sort();

            // Create drawing part
            var package = context.Package;
            // The drawing part is created and linked to the sheet before the worksheet XML is
            // built, because the drawing element near the end looks up this relationship id.
            // Without a package, no drawing is written at all.
            if (drawing_ != null && package != null)
            {
                // Each drawing gets a file name that is unique within the package, taken from the
                // shared context counter, for example drawing1.xml, then drawing2.xml.
                string fileName = string.Format( "drawing{0}.xml", context.NextDrawingId());
                Uri drawUri = new Uri( string.Format( "xl/drawings/{0}", fileName), UriKind.Relative);

                Stream stream = package.CreatePart( drawUri, PartType.Drawing).GetStream();
                // The drawing URI is registered in the context so that the drawing element further
                // down can find it again with GetUri.
                context.RegisterUri( drawing_, drawUri);
                drawing_.WritePart( stream, context);

                Uri sheetUri = context.FindUri( this);
                OpcPart part = package.GetPart( sheetUri);
                // The relationship target is relative to the sheet part, and the same relative URI
                // is used later to find the relationship again.
                Uri relUri = UriHelper.GetRelativeUri( drawUri, sheetUri);
                part.AddRelationship( relUri, XmlNamespaces.Relationships.NamespaceName + "/drawing");
            }

            XElement worksheet = new XElement( XmlNamespaces.Main + "worksheet", new XAttribute( XNamespace.Xmlns + "r", XmlNamespaces.Relationships));

            if (columns_.Count > 0)
            {
                XElement colsElem = new XElement( XmlNamespaces.Main + "cols");

                foreach( int col in usedCols)
                {
                    columns_[col].WriteColumn( colsElem, context);
                }

                worksheet.Add( colsElem);
            }

            XElement sheetData = new XElement( XmlNamespaces.Main + "sheetData");

            // Rows are written when they hold cells or when a Row object exists, so a row with
            // only formatting still appears in sheetData.
            if (cells_.Count > 0 || rows_.Count > 0)
            {
                List<int> rowIndices = new List<int>();
                Dictionary<int, List<Cell>> rowCells = new Dictionary<int, List<Cell>>();

                // Every stored row starts with an empty cell list so that it is written even if it
                // has no cells.
                foreach( int rowIndex in rows_.Keys)
                {
                    rowIndices.Add( rowIndex);
                    rowCells.Add( rowIndex, new List<Cell>());
                }

                foreach( CellReference cell in cells_.Keys)
                {
                    int rowIndex = cell.Row;
                    List<Cell> rowList = null;
                    // A cell whose row was never requested through Row() gets its own list and
                    // index here.
                    if (!rowCells.TryGetValue( rowIndex, out rowList))
                    {
                        rowList = new List<Cell>();
                        rowCells.Add( rowIndex, rowList);
                        rowIndices.Add( rowIndex);
                    }

                    rowList.Add( cells_[cell]);
                }

                // Rows must appear in ascending order, and the cells inside each row must be
                // sorted by column.
                rowIndices.Sort();

                foreach( int rowIndex in rowIndices)
                {
                    Row row = null;
                    if (!rows_.TryGetValue( rowIndex, out row))
                    {
                        // Create an empty row that is not stored in the worksheet.
                        row = new Row( this, rowIndex);
                    }

                    // The row element is built first and its cells are then written into it.
                    XElement rowElem = row.AppendXml( sheetData, context);

                    List<Cell> cells = rowCells[rowIndex];
                    cells.Sort( (a,b) => a.Column.CompareTo( b.Column));

                    foreach( Cell cell in cells)
                    {
                        cell.WriteXml( rowElem, context);
                    }
                }
            }

            worksheet.Add( sheetData);

            List<Cell> mergedCells = new List<Cell>();
            foreach( Cell cell in cells_.Values)
            {
                // MergeAcross and MergeDown are nullable. A value of 0 or null means the cell is
                // not merged.
                if ((cell.MergeDown != null && cell.MergeDown > 0) || (cell.MergeAcross != null && cell.MergeAcross > 0))
                {
                    mergedCells.Add( cell);
                }
            }

            if (mergedCells.Count > 0)
            {
                List<CellRange> mergedRanges = new List<CellRange>();

                // The count attribute is set after skipping to the number of ranges written.
                XElement mergeCellsElem = new XElement( XmlNamespaces.Main + "mergeCells");

                foreach( Cell cell in mergedCells)
                {
                        // Width and Height are extents beyond the anchor cell and not sizes. A
                        // cell at column 2 with MergeAcross 3 covers columns 2 to 5.
                        CellRange range = new CellRange() { Column = cell.Reference.Column, Row = cell.Reference.Row, Width = cell.MergeAcross ?? 0, Height = cell.MergeDown ?? 0 };

                        bool validRange;
                        bool skipRange = false;
                        int startIndex = 0;
                        // Each new range is compared with the ranges already accepted. Depending
                        // on the option, an overlap either skips the range, throws, or trims one
                        // of the two ranges and checks again.
                        do
                        {
                            validRange = false;
                            CellRange intersectingRange = null;
                            // The scan stops at the first intersecting range and later resumes
                            // from that index. Ranges before it did not intersect, and trimming
                            // only shrinks ranges.
                            for( int i=startIndex; i<mergedRanges.Count; i++)
                            {
                                CellRange mrange = mergedRanges[i];
                                if (range.Overlaps(mrange))
                                {
                                    startIndex = i;
                                    intersectingRange = mrange;
                                    validRange = true;
                                    break;
                                }
                            }

                            if (!validRange)
                                break;

                            if (context.Options.IntersectingMergeCellsHandling == IntersectingMergeCellsHandling.Ignore)
                            {
                                skipRange = true;
                                break;
                            }
                            else if (context.Options.IntersectingMergeCellsHandling == IntersectingMergeCellsHandling.Default)
                            {
                                if (context.Options.ThrowOnError)
                                {
                                    // An exception is thrown only when both the Default handling and
                                    // ThrowOnError are set. Otherwise the overlapping range is
                                    // dropped quietly.
                                    throw new System.InvalidOperationException("Intersection merge ranges");
                                }
                                else
                                {
                                    skipRange = true;
                                    break;
                                }
                            }
                            else
                            {
                                // Trim overlapping merge range
                                if (range.Column <= intersectingRange.Column + intersectingRange.Width && intersectingRange.Column <= range.Column + range.Width)
                                {
                                    // Horizontal
                                    if (range.Column <= intersectingRange.Column)
                                        range.Width = intersectingRange.Column - range.Column - 1;
                                    else
                                        intersectingRange.Width = range.Column - intersectingRange.Column - 1;
                                }
                                else if (range.Row <= intersectingRange.Row + intersectingRange.Height && intersectingRange.Row <= range.Row + range.Height)
                                {
                                    // Vertical
                                    if (range.Row <= intersectingRange.Row)
                                        range.Height = intersectingRange.Row - range.Row - 1;
                                    else
                                        intersectingRange.Height = range.Row - intersectingRange.Row - 1;
                                }

                                // Recheck intersections
                                if (range.Overlaps(intersectingRange))
                                {
                                    skipRange = true;
                                    break;
                                }

                                // Check that updated range is still valid
                                if (range.Width < 0 || range.Height < 0)
                                {
                                    skipRange = true;
                                    break;
                                }
                            }
                        } while( validRange);

                        if (!skipRange)
                            mergedRanges.Add( range);
                }

                foreach( CellRange range in mergedRanges)
                {
                    // The end cell is the anchor plus the extents. For an anchor at column 2, row
                    // 3 with Width 1 and Height 2, the end cell is column 3, row 5.
                    string reference = string.Format( "{0}:{1}", new CellReference(range.Column, range.Row), new CellReference(range.Column + range.Width, range.Row + range.Height));
                    mergeCellsElem.Add( new XElement( XmlNamespaces.Main + "mergeCell", new XAttribute( "ref", reference)));
                }

                mergeCellsElem.SetAttributeValue( "count", mergedRanges.Count);
                if (mergedRanges.Count > 0)
                    worksheet.Add( mergeCellsElem);
            }

            // Page margins and page setup are added after mergeCells and before the breaks. This
            // order follows the worksheet schema sequence.
            if (PageMargins != null)
            {
                PageMargins.ToXml( worksheet, context);
            }

            if (PageSetup != null)
            {
                PageSetup.ToXml( worksheet, context);
            }

            // Rows to break after
            if (rows_.Count > 0)
            {
                List<int> pageBreakRows = new List<int>();

                foreach( int index in usedRows)
                {
                    Row row = rows_[index];
                    if (row.PageBreakAfter != null && row.PageBreakAfter.Value)
                    {
                        // A page break is stored as the index of the row after the one marked
                        // PageBreakAfter. Marking row 5 produces a brk with id 6.
                        pageBreakRows.Add( index + 1);
                    }
                }

                if (pageBreakRows.Count > 0)
                {
                    XElement rowBreaksElem = new XElement( XmlNamespaces.Main + "rowBreaks", new XAttribute( "count", pageBreakRows.Count), new XAttribute( "manualBreakCount", pageBreakRows.Count));
                    foreach( int index in pageBreakRows)
                    {
                        // The max value 16383 is written unchanged for both row and column breaks.
                        rowBreaksElem.Add( new XElement( XmlNamespaces.Main + "brk", new XAttribute( "id", index), new XAttribute( "max", 16383), new XAttribute( "man", true)));
                    }

                    worksheet.Add( rowBreaksElem);
                }
            }

            // Columns to break after
            if (columns_.Count > 0)
            {
                List<int> pageBreakCols = new List<int>();

                foreach( int index in usedCols)
                {
                    Column col = columns_[index];
                    if (col.PageBreakAfter != null && col.PageBreakAfter.Value)
                    {
                        pageBreakCols.Add( index + 1);
                    }
                }

                if (pageBreakCols.Count > 0)
                {
                    XElement colBreaksElem = new XElement( XmlNamespaces.Main + "colBreaks", new XAttribute( "count", pageBreakCols.Count), new XAttribute( "manualBreakCount", pageBreakCols.Count));
                    foreach( int index in pageBreakCols)
                    {
                        colBreaksElem.Add( new XElement( XmlNamespaces.Main + "brk", new XAttribute( "id", index), new XAttribute( "max", 16383), new XAttribute( "man", true)));
                    }

                    worksheet.Add( colBreaksElem);
                }
            }

            // Drawing
            if (drawing_ != null && package != null)
            {
                XElement drawElem = new XElement( XmlNamespaces.Main + "drawing");
                Uri sourceUri = context.FindUri( drawing_);
                OpcPart source = context.Package.GetPart( context.FindUri( this));
                Uri targetUri = UriHelper.GetRelativeUri( sourceUri, source.Uri);
                OpcRelationship drawingRel = source.GetRelationship( targetUri);
                drawElem.Add( new XAttribute( XmlNamespaces.Relationships + "id", drawingRel.Id));
                worksheet.Add( drawElem);
            }

            // The worksheet root is added to the document only after all its children are in
            // place.
            doc.Add( worksheet);
        }

        /// <summary>
        /// Retrieves cell at specified column and row.
        /// </summary>
        /// <param name="column">Index of cell's column. Column index starts with 1.</param>
        /// <param name="row">Index of cell's row. Row index starts from 1.</param>
        /// <returns>Return value is a <see cref="Cell"/> object that represents the cell.</returns>
        public Cell Cell( int column, int row)
        {
            CellReference cell = new CellReference( column, row);
            Cell result;
            if (cells_.TryGetValue( cell, out result))
            {
                return result;
            }

            result = new Cell( this, column, row);
            cells_.Add( cell, result);
            return result;
        }

        /// <summary>
        /// Retrieves a row at specified index.
        /// </summary>
        /// <param name="index">Index of the requested row. Row index starts from 1.</param>
        /// <returns>Return value is a <see cref="Row"/> object that represents the row.</returns>
        public Row Row( int index)
        {
            Row result;
            if (rows_.TryGetValue( index, out result))
            {
                return result;
            }

            result = new Row( this, index);
            rows_.Add( index, result);
            return result;
        }

        /// <summary>
        /// Retrieves a column at specified index.
        /// </summary>
        /// <param name="index">Index of the requested column. Column index starts from 1.</param>
        /// <returns>Return value is a <see cref="Column"/> object that represents the column.</returns>
        public Column Column( int index)
        {
            Column result;
            if (columns_.TryGetValue( index, out result))
            {
                return result;
            }

            result = new Column( this, index);
            columns_.Add( index, result);
            return result;
        }

        /// <summary>
        /// Retrieves the worksheet drawing layer.
        /// </summary>
        /// <remarks>
        /// Use the drawing layer to add images to the worksheet.
        /// Drawing layer is created on demand when this method is called first time.
        /// </remarks>
        public Drawing Drawing()
        {
            if (this.drawing_ == null)
            {
                drawing_ = new Drawing( this);
            }

            return drawing_;
        }

        /// <summary>
        /// Gets or sets the name of the worksheet.
        /// </summary>
        public string Name
        {
            get { return name; }
            internal set { name = value; }
        }

        /// <summary>
        /// Gets the workbook containing this worksheet.
        /// </summary>
        internal Workbook Workbook
        {
            get { return workbook_; }
        }


        /// <summary>
        /// Gets or sets the page margins of this worksheet.
        /// </summary>
        public PageMargins PageMargins
        {
            get { return pageMargins; }
            set { pageMargins = value; }
        }

        /// <summary>
        /// Gets or sets the page setup settings of this worksheet.
        /// </summary>
        public PageSetupSettings PageSetup
        {
            get { return pageSetup; }
            set { pageSetup = value; }
        }
    }
}
