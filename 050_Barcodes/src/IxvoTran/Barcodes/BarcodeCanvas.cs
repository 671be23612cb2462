namespace IxvoTran.Barcodes
{
    /// <summary>
    /// The drawing surface a Barcode draws on. Positions and sizes are in the canvas's own units;
    /// the barcodes work in millimetres and convert through MillimeterToUnitPos and
    /// MillimeterToUnitSize.
    /// </summary>
    public interface BarcodeCanvas
    {
        /// <summary>
        /// Fills a rectangle (a bar or a module) with the foreground.
        /// </summary>
        void DrawRect(double x, double y, double w, double h);

        /// <summary>
        /// Draws one character centred on x, with its top at y.
        /// </summary>
        void DrawChar(double x, double y, char c);

        /// <summary>
        /// Draws a text centred on x, with its top at y.
        /// </summary>
        void DrawString(double x, double y, string s);

        /// <summary>
        /// Converts a position in millimetres to canvas units.
        /// </summary>
        double MillimeterToUnitPos(double millimeters);

        /// <summary>
        /// Converts a length in millimetres to canvas units.
        /// </summary>
        double MillimeterToUnitSize(double millimeters);
    }
}
