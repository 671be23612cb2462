using System;
using Xamarin.Forms.StandIn;
using Xunit;

namespace IxvoTran.Diagramming.XamarinForms.Tests
{
	public class DiagramModelTests
	{
		// The view of this flavour makes its Diagram (a Xamarin.Forms View here), which reads its defaults
		// through the core's hidden string table (StringDecoder), whose resource is absent, so making a
		// DiagramView stops there, as the WinForms and MAUI cores' diagrams do.
		[Fact]
		public void NewDiagramViewStopsAtTheHiddenStringTable()
		{
			StandInPlatformProvider.Install();
			Exception e = Record.Exception(() => new DiagramView());
			Assert.IsType<TypeInitializationException>(e);
			Assert.Contains("StringDecoder.StringTable..cctor", e.ToString());
		}
	}
}
