using System;
using IxvoTran.Drawing;
using IxvoTran.Scheduling;
using Xunit;
using Color = Xamarin.Forms.Color;

namespace IxvoTran.Scheduling.XamarinForms.Tests
{
	public class StyleTests
	{
		[Fact]
		public void AStyleTakesWhatItLeavesUnsetFromItsCascade()
		{
			Style parent = new Style();
			parent.FillColor = Color.Red;
			parent.TextColor = Color.Blue;
			Style child = new Style(parent);
			int changes = 0;
			child.Changed += (sender, e) => changes++;

			child.FillColor = Color.Green;
			Assert.Equal(Color.Green, child.FillColor);
			Assert.Equal(Color.Blue, child.TextColor);

			child.FillColor = Colors.Empty;
			Assert.Equal(Color.Red, child.FillColor);
			Assert.Equal(2, changes);
		}

		[Fact]
		public void CloningAStyleStopsAtTheHiddenTable()
		{
			Exception e = Assert.ThrowsAny<Exception>(() => new Style().Clone());
			Assert.Contains("StringTable", e.ToString());
		}
	}
}
