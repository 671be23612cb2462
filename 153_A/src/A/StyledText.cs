/*
 * Holds a string with optional styling. Color, font weight and font style are nullable and start
 * unset, font size starts at 0, font family starts at null, and only the text is fixed at
 * construction.
 */
namespace A
{
    class StyledText
    {
        private string value;
        /// <summary>
        /// Nullable, so "no color" is kept apart from every real color value.
        /// </summary>
        private System.Windows.Media.Color? color;
        private string fontFamily;
        /// <summary>
        /// Not nullable, so a size that was never set reads as 0.
        /// </summary>
        private double fontSize;
        private System.Windows.FontWeight? fontWeight;
        private System.Windows.FontStyle? fontStyle;

        public StyledText(string value)
        {
            // The text cannot change after construction, since Value has no setter.
            this.value = value;
            color = null;
            fontSize = 0;
            fontWeight = null;
            fontStyle = null;
        }

        public string Value
        {
            get { return value; }
        }

        public System.Windows.Media.Color? Color
        {
            get { return color; }
            set { color = value; }
        }

        public string FontFamily
        {
            get { return fontFamily; }
            set { fontFamily = value; }
        }

        public double FontSize
        {
            get { return fontSize; }
            set { fontSize = value; }
        }

        public System.Windows.FontWeight? FontWeight
        {
            get { return fontWeight; }
            set { fontWeight = value; }
        }

        public System.Windows.FontStyle? FontStyle
        {
            get { return fontStyle; }
            set { fontStyle = value; }
        }
    }
}
