using IxvoTran.RealTimeCharting.Wpf;
using Xunit;

namespace IxvoTran.RealTimeCharting.Wpf.Tests
{
	/// <summary>
	/// The label steps and label formats the axis renderers and grid lines take from Utilities.
	/// </summary>
	public class AxisLabelTests
	{
		[Fact]
		public void IntervalGivesOneLabelPerFiftyPixelsAndFormatShowsEachStepExactly()
		{
			Assert.Equal(2.0, Utilities.DetermineAxisInterval(0f, 12f, 300), 6);
			// At most ten and at least one division; a reversed range counts by its size.
			Assert.Equal(10.0, Utilities.DetermineAxisInterval(0f, 100f, 2000), 6);
			Assert.Equal(100.0, Utilities.DetermineAxisInterval(100f, 0f, 20), 6);
			Assert.Equal(1.0, Utilities.DetermineAxisInterval(5f, 5f, 300), 6);

			Assert.Equal("F0", Utilities.DetermineAxisLabelFormat(0, 10, 5));
			Assert.Equal("F2", Utilities.DetermineAxisLabelFormat(0, 1, 4));
			Assert.Equal("F1", Utilities.DetermineAxisLabelFormat(0.5, 2.5, 4));
			Assert.Equal("F4", Utilities.DetermineAxisLabelFormat(0, 1, 3));
			Assert.Equal("F0", Utilities.DetermineAxisLabelFormat(0, 1, 0));
		}
	}
}
