using System.Windows;

namespace IxvoTran.Barcodes
{
	/// <summary>
	/// Represents any barcode which can be placed on a BarcodeCanvas and drawn.
	/// </summary>
	/// <remarks> 
	/// Concrete subclasses can be used to create barcode of a specific
	/// public entity, such as EAN8Barcode or QRBarcode.
	/// </remarks>
	public abstract class Barcode 
	{
		/// <summary>
		/// Draws the barcode on an BarcodeCanvas.
		/// </summary>
		/// <param name="canvas">Target canvas instance.</param>
		/// <remarks>
		/// Concrete implementations should also derive the correct size of
		/// the barcode when it is drawn along both X and Y axes. This may
		/// alter the effective size of the barcode. Use Measure() to measure
		/// the size without actually drawing.
		/// </remarks>
		public abstract void Draw(BarcodeCanvas canvas);


		/// <summary>
		/// Draws the barcode on a BarcodeCanvas using desired dimensions.
		/// </summary>
		/// <param name="canvas">Target canvas instance.</param>
		/// <param name="width">Desired width.</param>
		/// <param name="height">Desired height.</param>
		/// <remarks>
		/// Concrete implementations should take into consideration the fact that
		/// a specific size may only be satisfied up to a certain point. For example,
		/// they should attempt to find the best size in bewteen the minumum and maximum
		/// possible size while respecting desired aspect ratio requirements.
		/// <para>
		/// For some barcodes the desired height has no meaning since their height is
		/// either fixed or determined by the height. For example, you can't draw a
		/// QR Code with a different height than its width since the symbol always has
		/// same height as width. Similarly, UPC and EAN codes always have fixed height
		/// and only the width varies.
		/// </para>
		/// <para>
		/// You can specify constant height (fixed width and and height) using the
		/// SetConstantHeight method of BarcodeCanvas class that you pass to this
		/// method. If you don't do this, the barcode will not produce valid results.
		/// </para>
		/// </remarks>
		public abstract void Draw(BarcodeCanvas canvas, double width, double height);


		/// <summary>
		/// Measures the size of the barcode.
		/// </summary>
		/// <param name="canvas">Target canvas instance.</param>
		/// <remarks>
		/// After calling this method, the DesiredWidth and DesiredHeight
		/// properties return values that are rounded up to the nearest integer.
		/// </remarks>
		public abstract void Measure(BarcodeCanvas canvas);
		
		
		/// <summary>
		/// Gets the desired width after measurement.
		/// </summary>
		public double DesiredWidth
		{
			// Nothing in this class computes this value; it holds whatever was last assigned, so
			// it is only meaningful after a subclass's Measure has run.
			get { return desiredWidth; }
			// The setter is public, so a caller can overwrite the measured width until the next
			// Measure call replaces it.
			set { desiredWidth = value; }
		}


		/// <summary>
		/// Gets the desired height after measurement.
		/// </summary>
		public double DesiredHeight
		{
			// As with DesiredWidth, this holds the last assigned value and reads as zero until
			// something sets it.
			get { return desiredHeight; }
			set { desiredHeight = value; }
		}


		/// <summary>
		/// Gets value to add to bottom of measurement.
		/// </summary>
		public double HeightMeasurePadding
		{
			// Defaults to zero. Nothing in this class reads it, so any effect on measurement comes
			// from the subclasses that add it.
			get { return heightMeasurePadding; }
			set { heightMeasurePadding = value; }
		}


		/// <summary>
		/// Holds the desired width after measurement.
		/// </summary>
		private double desiredWidth;

		
		/// <summary>
		/// Holds the desired height after measurement.
		/// </summary>
		private double desiredHeight;

		
		/// <summary>
		/// Holds value to add to bottom of measurement.
		/// </summary>
		private double heightMeasurePadding;
	}
}
