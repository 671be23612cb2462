/*
 * Three event argument types carry report data to handlers: header text for either a column or a
 * resource, a style for one item's value in a column, and text for one cell. All are built through
 * internal constructors, so only code in the same assembly can create them. The representation
 * strings and the style are the only members a handler can write.
 */
using System;

namespace IxvoTran.Scheduling.Reporting
{
    public class ReportQueryHeaderTextEventArgs : EventArgs
    {
        ReportColumn column;
        Resource resource;
        string representation;

        /// <summary>
        /// The column header form sets resource to null, and the resource form sets column to null,
        /// so which property the caller filled shows the kind of header.
        /// </summary>
        internal ReportQueryHeaderTextEventArgs(ReportColumn c, string rep)
        {
            column = c;
            resource = null;
            representation = rep;
        }

        internal ReportQueryHeaderTextEventArgs(Resource r, string rep)
        {
            column = null;
            resource = r;
            representation = rep;
        }

        public ReportColumn Column
        {
            get { return column; }
        }

        public Resource Resource
        {
            get { return resource; }
        }

        public string Representation
        {
            get { return representation; }
            // A handler can overwrite the text passed to the constructor; the getter then returns
            // the new value.
            set
            {
                representation = value;
            }
        }
    }

    public class ReportQueryStyleEventArgs : EventArgs
    {
        ReportColumn column;
        Item item;
        object value;
        Style style;

        internal ReportQueryStyleEventArgs(ReportColumn c, Item i, object v)
        {
            column = c;
            item = i;
            value = v;
            // Style starts as null and changes only if a handler assigns one.
            style = null;
        }

        public ReportColumn Column
        {
            get
            {
                return column;
            }
        }

        public Item Item
        {
            get
            {
                return item;
            }
        }

        public object Value
        {
            get
            {
                return value;
            }
        }

        public Style Style
        {
            get
            {
                return style;
            }
            set
            {
                style = value;
            }
        }
    }

    public class ReportQueryTextEventArgs : EventArgs
    {
        ReportColumn column;
        Item item;
        Resource resource;
        object value;
        string representation;

        /// <summary>
        /// Unlike the header arguments, column, item and resource are all stored as given here, and
        /// none is cleared.
        /// </summary>
        internal ReportQueryTextEventArgs(ReportColumn c, Item i, Resource r, object v, string rep)
        {
            column = c;
            item = i;
            resource = r;
            value = v;
            representation = rep;
        }

        public ReportColumn Column
        {
            get
            {
                return column;
            }
        }

        public Item Item
        {
            get
            {
                return item;
            }
        }

        public Resource Resource
        {
            get
            {
                return resource;
            }
        }

        public object Value
        {
            get
            {
                return value;
            }
        }

        public string Representation
        {
            get
            {
                return representation;
            }
            set
            {
                representation = value;
            }
        }
    }

}
