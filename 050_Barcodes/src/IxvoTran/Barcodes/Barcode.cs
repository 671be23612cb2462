namespace IxvoTran.Barcodes
{
    /// <summary>
    /// A barcode represents a graphical scheme that encloses 
    /// some textual information. Barcode object is the encapsulation of this 
    /// information. It can be represented in different forms, according to the 
    /// format it is given.
    /// </summary>
    public abstract class Barcode 
    {
        /// <summary>
        /// Set through DesiredWidth by Measure, in canvas units; 0 until Measure has run. Barcode1D
        /// measures by a dry run, so this includes both quiet zones.
        /// </summary>
        double desiredWidth;
        /// <summary>
        /// Also filled by Measure. Barcode1D reports the guard height plus HeightMeasurePadding
        /// minus two narrow-bar widths, and its sized Draw inverts that formula.
        /// </summary>
        double desiredHeight;
        /// <summary>
        /// 0 unless set through the property, and no range is enforced. Barcode1D adds it when
        /// measuring and subtracts it when fitting a height, so a value larger than the target
        /// height leaves no room for bars.
        /// </summary>
        double heightMeasurePadding;

        /// <summary>
        /// The draw methods draw a rectangle, recording the height and the width 
        /// of the drawn string, depending on the actual state of the execution.
        /// This method returns the width of the drawn 
        /// string.
        /// </summary>
        /// <param name="canvas">BarcodeCanvas driver object.</param>
        public abstract void Draw(BarcodeCanvas canvas);

        /// <summary>
        /// The draw methods draw a rectangle, recording the height and the width 
        /// of the drawn string, depending on the actual state of the execution.
        /// This method returns the width of the drawn 
        /// string.
        /// </summary>
        /// <param name="canvas">BarcodeCanvas driver object.</param>
        /// <param name="width">Desired width of the barcode.</param>
        /// <param name="height">Desired height of the barcode.</param>
        public abstract void Draw(BarcodeCanvas canvas, double width, double height);

        /// <summary>
        /// Obtains the size of the rectangle that contains the expected barcode.
        /// </summary>
        /// <param name="canvas">BarcodeCanvas driver object.</param>
        public abstract void Measure(BarcodeCanvas canvas);

        /// <summary>
        /// Gets the width of the Barcode.
        /// </summary>
        /// <remarks>
        /// The desired width is calculated during the measure method execution
        /// and represents the actual size of the printed rectangle containg 
        /// the expected barcode. When the drawn barcode is not narrower than the 
        /// DesiredWidth, the Barcode scaling is not 
        /// performed in any case.
        /// </remarks>
        /// <seealso cref="Measure" />
        public double DesiredWidth { get { return desiredWidth; } set { desiredWidth = value; } }

        /// <summary>
        /// Gets the height of the Barcode.
        /// </summary>
        /// <remarks>
        /// The desired height is calculated during the measure method execution
        /// and represents the actual size of the printed rectangle containg 
        /// the expected barcode.
        /// </remarks>
        /// <seealso cref="Measure" />
        public double DesiredHeight { get { return desiredHeight; } set { desiredHeight = value; } }


        /// <summary>
        /// Gets the height padding of the Barcode.
        /// </summary>
        /// <remarks>
        /// The height padding represents the margin between the bottom border of the 
        /// text under the drawn barcode and this bottom border.
        /// </remarks>
        /// <seealso cref="Measure" />
        public double HeightMeasurePadding { get { return heightMeasurePadding; } set { heightMeasurePadding = value; } }
    }
}
