using System.Windows;
using IxvoTran.RealTimeCharting.Wpf;
using SharpDX;
using Xunit;

namespace IxvoTran.RealTimeCharting.Wpf.Tests
{
	/// <summary>
	/// A channel as the render form drives it: samples fed through its vertex buffer, the
	/// out-of-range state the form's indicators read, and the mouse hit tests of its cursors and
	/// reference line. No Direct3D device is made: these paths need none.
	/// </summary>
	public class ChannelTests
	{
		private static ChannelDefinition MakeChannel(float fYMin, float fYMax)
		{
			ChannelDefinition channel = new ChannelDefinition();
			channel.SetChannelDimensions(null, 0f, 10f, fYMin, fYMax);
			return channel;
		}

		[Fact]
		public void RollModeDropsScrolledOutPointsAndReportsWhereTheSignalLies()
		{
			ChannelDefinition channel = MakeChannel(-1f, 1f);
			ChannelVertexBuffer buffer = channel.vertexBuffer;

			buffer.AppendPointsAndScroll(0f, 3, new float[] { 1f, 2f, 3f }, new float[] { 0f, 5f, 0f });
			Assert.Equal(SignalLocationEnum.SIGNAL_LOCATION_ABOVE, buffer.InternalSignalLocation);

			// Scrolling by 3 moves the peak left of the axis start: it goes, the point at 0 stays.
			buffer.AppendPointsAndScroll(3f, 2, new float[] { 9f, 10f }, new float[] { -5f, 0f });
			Assert.Equal(SignalLocationEnum.SIGNAL_LOCATION_BELOW, buffer.InternalSignalLocation);

			// The vertical plot offset moves the visible range to -5..-3: the points at 0 are above.
			channel.SetVerticalPlotOffsetPcnt(-2f);
			Assert.Equal(SignalLocationEnum.SIGNAL_LOCATION_ABOVE, buffer.InternalSignalLocation);

			buffer.AppendLine(2, new float[] { 0f, 10f }, new float[] { -10f, 10f });
			Assert.Equal(SignalLocationEnum.SIGNAL_LOCATION_ABOVE_AND_BELOW, buffer.InternalSignalLocation);
		}

		[Fact]
		public void CursorsAndReferenceLineAreHitWhereTheyAreDrawn()
		{
			ChannelDefinition channel = MakeChannel(0f, 100f);
			channel.nViewTopPos = 0;
			channel.nViewHeight = 200;
			channel.vertexBuffer.SetViewDimensions(0, 0, 400, 200, 400, 200, null);

			// Cursor A at 25 units is drawn 150 pixels down a 200 pixel band of 0..100.
			channel.vertexBuffer.CursorA.StartPoint = new FPoint(0f, 25f);
			channel.vertexBuffer.CursorA.CursorEnabled = true;
			Assert.Equal("A", channel.MouseIsOverChannelCursor(152f, false, Rect.Empty));
			Assert.Null(channel.MouseIsOverChannelCursor(160f, false, Rect.Empty));
			// Zoomed to the lower half of the view, the same cursor is drawn at 100 pixels.
			Rect lowerHalf = new Rect(0, 0.5, 1, 0.5);
			Assert.Equal("A", channel.MouseIsOverChannelCursor(100f, true, lowerHalf));
			Assert.Null(channel.MouseIsOverChannelCursor(150f, true, lowerHalf));

			// The reference line y = 10x is at 50 units (100 pixels) in the middle of the view ...
			channel.vertexBuffer.DefineNonZoomReferenceLine(2, new float[] { 0f, 10f }, new float[] { 0f, 100f });
			Assert.True(channel.MouseIsOverReferenceWaveform(200f, 102f, false, Rect.Empty));
			// ... and its vertical offset lowers it by that part of the range, to 150 pixels.
			channel.SetReferenceWaveformVerticalPlotOffsetPcnt(0.25f);
			Assert.False(channel.MouseIsOverReferenceWaveform(200f, 102f, false, Rect.Empty));
			Assert.True(channel.MouseIsOverReferenceWaveform(200f, 150f, false, Rect.Empty));
		}

		[Fact]
		public void PlotColourIsInvertedWhenItWouldVanishIntoTheBackground()
		{
			ChannelDefinition channel = MakeChannel(0f, 1f);
			Color4 black = new Color4(0f, 0f, 0f, 1f);

			channel.color = new Vector4(0f, 0f, 0f, 1f);
			channel.ChoosePlotColor(null, black);
			Assert.Equal(new Vector4(1f, 1f, 1f, 1f), channel.vertexBuffer.GetCurrentColor());

			channel.color = new Vector4(1f, 0f, 0f, 1f);
			channel.ChoosePlotColor(null, black);
			Assert.Equal(new Vector4(1f, 0f, 0f, 1f), channel.vertexBuffer.GetCurrentColor());

			channel.ChoosePlotColor(null, new Color4(1f, 1f, 1f, 1f));
			Assert.Equal(new Vector4(1f, 0f, 0f, 1f), channel.vertexBuffer.GetCurrentColor());
		}
	}
}
