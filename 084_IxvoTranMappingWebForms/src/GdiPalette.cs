using System.Drawing;
using System.Drawing.Design;

namespace IxvoTran.Mapping.WebForms
{
    /// <summary>
    /// GDI implementation of the IPalette interface.
    /// </summary>
    /// <remarks>
    /// <img src="Resources/InterfaceIPalette.jpg"
    ///  alt="A class diagram showing the classes derived from the IPalette interface."/>
    /// </remarks>
    public class GdiPalette : IPalette<Color>
    {
        #region GdiPalette Implementation

        /// <summary>
        /// The array is returned by reference, so changes made through FillColors alter this
        /// palette's fill colors directly.
        /// </summary>
        private Color[] fills = new Color[] {
                Color.LightGreen,
                Color.LightSkyBlue,
                Color.FromArgb(249, 227, 104),
                Color.LightPink,
                Color.Plum,
                Color.LightSalmon,
                Color.Gainsboro
            };

        private Color line = Color.Black;
        /// <summary>
        /// An alpha of 180 out of 255 gives a partly transparent white, so the selected shape stays
        /// visible beneath the highlight.
        /// </summary>
        private Color highlight = Color.FromArgb(180, Color.White);

        /// <summary>
        /// Constructs an GdiPalette instance.
        /// </summary>
        public GdiPalette()
        {
        }

        /// <summary>
        /// Specifies the current fill colors.
        /// </summary>
        public Color[] FillColors
        {
            get { return fills; }
            // A null or empty array is stored as given; no check is made here.
            set { fills = value; }
        }

        /// <summary>
        /// Specifies the current line color.
        /// </summary>
        public Color LineColor
        {
            get { return line; }
            set { line = value; }
        }

        /// <summary>
        /// Specifies the current selection frame color.
        /// </summary>
        public Color HighlightColor
        {
            get { return highlight; }
            set { highlight = value; }
        }

        #endregion
    }
}
