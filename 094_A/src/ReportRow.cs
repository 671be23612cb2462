using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using IxvoTran.Scheduling;
using IxvoTran.Scheduling.Reporting;

    /// <summary>
    /// Represents a row in the report structure
    /// </summary>
    class ReportRow
    {
        /// <summary>
        /// Either an item row with cell values, or a group header with a null item and a resource.
        /// </summary>
        Item item;
        Resource resource;
        List<Pair<object, string>> values;

        /// <summary>
        /// Creates new row data objects that represents a scheduling item
        /// </summary>
        /// <param name="item">The item represented</param>
        public ReportRow(Item item)
            : this(item, null)
        {
        }

        /// <summary>
        /// Creates new row data for a scheduling item or a resource group header
        /// </summary>
        /// <param name="item">The item represented</param>
        /// <param name="resource">The grouping resource</param>
        public ReportRow(Item item, Resource resource)
        {
            this.item = item;
            this.resource = resource;
            // Stays empty until filled by the code that builds the rows; layout indexes it by
            // column number, so it needs one entry per report column.
            this.values = new List<Pair<object, string>>();
        }

        /// <summary>
        /// Gets the scheduling item in this row
        /// <note>If the return value is <c>null</c>, this is a group header row</note>
        /// </summary>
        public Item Item
        {
            get { return item; }
        }

        /// <summary>
        /// Gets the resource that groups the rows below
        /// <note>If the return value is <c>null</c>, then this is not a group header row</note>
        /// </summary>
        public Resource Resource
        {
            get { return resource; }
        }

        /// <summary>
        /// Gets the cell values associated with this row
        /// </summary>
        public List<Pair<object, string>> Values
        {
            get { return values; }
        }
    }
