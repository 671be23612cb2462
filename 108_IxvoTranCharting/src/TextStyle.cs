using IxvoTran.Drawing;
using System.Drawing;
using System.Drawing.Drawing2D;
#if !MAUI && !XAMARIN
using Brush = IxvoTran.Drawing.Brush;
#endif

namespace IxvoTran.Charting
{
    /// <summary>
    /// Defines styling attributes of rendering chart text labels.
    /// </summary>
    public class TextStyle
    {
        /// <summary>
        /// Creates a new instance of the TextStyle class.
        /// </summary>
        public TextStyle()
        {
            // These defaults give Arial, 15, regular, black text. The remaining nullable members
            // stay null, and a null background or border means none is set.
            FontName = "Arial";
            FontSize = 15;
#if MAUI || XAMARIN
            FontStyle = IxvoTran.Drawing.FontStyle.Regular;
#else
            FontStyle = System.Drawing.FontStyle.Regular;
#endif
            TextBrush = new IxvoTran.Drawing.SolidBrush(Color.Black);
        }

        private string fontName;
        /// <summary>
        /// Gets or sets name of the font to use for chart labels.
        /// </summary>
        public string FontName
        {
            get { return fontName; }
            set { fontName = value; }
        }

        /// <summary>
        /// The size, style, thickness and dash style are nullable, so null means the value was not
        /// set rather than zero or a default enum value.
        /// </summary>
        private double? fontSize;
        /// <summary>
        /// Gets or sets size of the font style to use for chart labels.
        /// </summary>
        public double? FontSize
        {
            get { return fontSize; }
            set { fontSize = value; }
        }

        private FontStyle? fontStyle;
        /// <summary>
        /// Gets or sets font style to use for chart labels.
        /// </summary>
        public FontStyle? FontStyle
        {
            get { return fontStyle; }
            set { fontStyle = value; }
        }

        private Brush textBrush;
        /// <summary>
        /// Gets or sets brush to use for chart labels.
        /// </summary>
        public Brush TextBrush
        {
            get { return textBrush; }
            set { textBrush = value; }
        }

        private Brush background;
        /// <summary>
        /// Gets or sets brush to use for chart labels's background.
        /// </summary>
        public Brush Background
        {
            get { return background; }
            set { background = value; }
        }

        /// <summary>
        /// The border is stored as a brush rather than a pen. The stroke thickness and dash style
        /// are kept separately.
        /// </summary>
        private Brush borderStroke;
        /// <summary>
        /// Gets or sets pen to use for chart labels's border stroke.
        /// </summary>
        public Brush BorderStroke
        {
            get { return borderStroke; }
            set { borderStroke = value; }
        }

        private double? borderStrokeThickness;
        /// <summary>
        /// Gets or sets pen thickness to use for chart labels's border stroke.
        /// </summary>
        public double? BorderStrokeThickness
        {
            get { return borderStrokeThickness; }
            set { borderStrokeThickness = value; }
        }

        private DashStyle? borderStrokeDashStyle;
        /// <summary>
        /// Gets or sets pen dash style to use for chart labels's border stroke.
        /// </summary>
        public DashStyle? BorderStrokeDashStyle
        {
            get { return borderStrokeDashStyle; }
            set { borderStrokeDashStyle = value; }
        }
    }
}
