using System.Linq;
using IxvoTran.Diagramming;

namespace IxvoTran.Diagramming
{
    /// <summary>
    /// Defines the display of a string of text on a drawing surface.
    /// </summary>
    public class StringFormat
    {
        /// <summary>
        /// Creates a new instance of StringFormat class with default parameters.
        /// </summary>
        public StringFormat()
        {
            // The parameterless constructor centers text both horizontally and vertically.
            Alignment = StringAlignment.Center;
            LineAlignment = StringAlignment.Center;
        }

        /// <summary>
        /// Creates a new instance of StringFormat class with specified parameters
        /// </summary>
        public StringFormat(
            StringAlignment alignment, StringAlignment lineAlignment)
        {
            Alignment = alignment;
            LineAlignment = lineAlignment;
        }

        /// <summary>
        /// Initializes a new instance of the StringFormat class
        /// from the specified existing StringFormat object.
        /// </summary>
        public StringFormat(StringFormat sf)
        {
            // A null source leaves both alignments at their enum default instead of throwing,
            // which differs from the centered default of the parameterless constructor.
            if (sf == null)
                return;

            Alignment = sf.Alignment;
            LineAlignment = sf.LineAlignment;
        }

        /// <summary>
        /// Gets or sets the string alignment.
        /// </summary>
        public StringAlignment Alignment
        {
            get { return alignment; }
            set { alignment = value; }
        }

        /// <summary>
        /// Gets or sets the line alignment.
        /// </summary>
        public StringAlignment LineAlignment
        {
            get { return lineAlignment; }
            set { lineAlignment = value; }
        }

        StringAlignment alignment;
        StringAlignment lineAlignment;
    }
}
