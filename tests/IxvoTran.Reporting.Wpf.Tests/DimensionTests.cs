using System;
using System.Globalization;
using Xunit;

namespace IxvoTran.Reporting.Wpf.Tests
{
	/// <summary>
	/// Item sizes as XAML gives them ("width, height", each with its unit), which the layout
	/// converts to WPF points.
	/// </summary>
	public class DimensionTests
	{
		readonly DimensionConverter converter = new DimensionConverter();

		[Fact]
		public void SizeTextReadsEachSideWithItsUnitAndWritesItBack()
		{
			var size = (Dimension)converter.ConvertFrom(null, CultureInfo.InvariantCulture, "10mm, 50%");

			Assert.Equal(10, size.Width);
			Assert.Equal(MeasureUnit.Millimeter, size.WidthUnit);
			Assert.Equal(50, size.Height);
			Assert.Equal(MeasureUnit.Percent, size.HeightUnit);

			var plain = (Dimension)converter.ConvertFrom(null, CultureInfo.InvariantCulture, "144, 2in");
			Assert.Equal(MeasureUnit.Document, plain.WidthUnit);
			Assert.Equal(MeasureUnit.Inch, plain.HeightUnit);
			Assert.Equal("144, 2in", converter.ConvertTo(null, CultureInfo.InvariantCulture, plain, typeof(string)));
		}

		[Fact]
		public void PercentRemainderSizeReadsBackAsWritten()
		{
			var size = new Dimension(100, MeasureUnit.PercentRemainder, 10, MeasureUnit.Millimeter);
			var text = (string)converter.ConvertTo(null, CultureInfo.InvariantCulture, size, typeof(string));

			var read = (Dimension)converter.ConvertFrom(null, CultureInfo.InvariantCulture, text);
			Assert.Equal(MeasureUnit.PercentRemainder, read.WidthUnit);
			Assert.Equal(100, read.Width);
		}

		[Fact]
		public void SizeTextWithOneSideIsRejectedWithItsMessage()
		{
			var error = Assert.Throws<ArgumentException>(
				() => converter.ConvertFrom(null, CultureInfo.InvariantCulture, "10mm"));
			Assert.StartsWith("The text is not a dimension", error.Message);
		}
	}
}
