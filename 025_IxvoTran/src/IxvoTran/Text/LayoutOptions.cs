using System.Windows;
using System.Windows.Media;

namespace IxvoTran.Text
{
    /// <summary>
    /// Represents text layout settings.
    /// </summary>
    public class LayoutOptions
    {
        /// <summary>
        /// Defaults give left-aligned text at the top of each line, no extra spacing between lines,
        /// wrapping turned on and whole runs kept as single tokens.
        /// </summary>
        private TextAlignment alignment = TextAlignment.Left;
        private AlignmentY lineAlignment = AlignmentY.Top;
        private float lineDistance = 0.0f;
        private bool noWrap = false;
        private bool splitWords = false;

        /// <summary>
        /// Initializes a new <b>LayoutOptions</b> class instance.
        /// </summary>
        public LayoutOptions()
        {
            this.noWrap = false;
            splitWords = false;
        }

        /// <summary>
        /// Gets or sets the horizontal alignment of the tokens. 
        /// </summary>
        /// <remarks>The default value is <b>TextAlignment.Left</b>.
        /// </remarks>
        public TextAlignment Alignment
        {
            get { return alignment; }
            set { alignment = value; }
        }

        /// <summary>
        /// Gets or sets the vertical alignment of tokens within a line.
        /// </summary>
        public AlignmentY LineAlignment
        {
            get { return lineAlignment; }
            set { lineAlignment = value; }
        }

        /// <summary>
        /// Gets or sets the vertical distance between lines.
        /// </summary>
        public float LineDistance
        {
            // No range is enforced, so any float, including a negative one, is stored as given.
            get { return lineDistance; }
            set { lineDistance = value; }
        }

        /// <summary>
        /// Gets or sets whether wrapping of text lines is disabled.
        /// </summary>
        public bool NoWrap
        {
            // False means lines do wrap, because the flag is phrased as a negation.
            get { return noWrap; }
            set { noWrap = value; }
        }

        /// <summary>
        /// Gets or sets whether tokens are created for each word separately when the text is created.
        /// </summary>
        public bool SplitWords
        {
            get { return splitWords; }
            set { splitWords = value; }
        }
    }
}
