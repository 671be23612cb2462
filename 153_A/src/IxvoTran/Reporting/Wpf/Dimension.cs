using System;
using System.ComponentModel;
using System.Windows;

namespace IxvoTran.Reporting.Wpf
{
	/// <summary>
	/// Represents the size of a report item, each side with its own unit of measure.
	/// The Size counterpart of <see cref="Location"/>.
	/// </summary>
	[Serializable]
	[TypeConverter(typeof(DimensionConverter))]
	public struct Dimension
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="Dimension"/> structure in pixels.
		/// </summary>
		public Dimension(double width, double height)
			: this(width, MeasureUnit.Pixel, height, MeasureUnit.Pixel)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Dimension"/> structure.
		/// </summary>
		public Dimension(double width, MeasureUnit widthUnit, double height, MeasureUnit heightUnit)
		{
			this.width = width;
			this.widthUnit = widthUnit;
			this.height = height;
			this.heightUnit = heightUnit;
		}

		///<summary>Performs implicit conversion to System.Windows.Size; the units are dropped.</summary>
		public static implicit operator Size(Dimension dimension)
		{
			return new Size(dimension.Width, dimension.Height);
		}

		private double width;
		/// <summary>
		/// Gets or sets the width.
		/// </summary>
		[Description("The width of this dimension.")]
		public double Width
		{
			get { return width; }
			set { width = value; }
		}

		private MeasureUnit widthUnit;
		/// <summary>
		/// Gets or sets the units of the width.
		/// </summary>
		[Description("The units of measure of the width.")]
		public MeasureUnit WidthUnit
		{
			get { return widthUnit; }
			set { widthUnit = value; }
		}

		private double height;
		/// <summary>
		/// Gets or sets the height.
		/// </summary>
		[Description("The height of this dimension.")]
		public double Height
		{
			get { return height; }
			set { height = value; }
		}

		private MeasureUnit heightUnit;
		/// <summary>
		/// Gets or sets the units of the height.
		/// </summary>
		[Description("The units of measure of the height.")]
		public MeasureUnit HeightUnit
		{
			get { return heightUnit; }
			set { heightUnit = value; }
		}
	}
}
