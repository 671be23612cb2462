using System;
using Xamarin.Forms.StandIn;
using Xunit;

namespace IxvoTran.Diagramming.XamarinForms.Tests
{
	public class DiagramModelTests
	{
		// The item model of this flavour is built; a new Diagram reads its defaults through the core's hidden
		// string table (StringDecoder), whose resource is absent, so making one stops there, as in the WinForms
		// and MAUI cores.
		[Fact]
		public void NewDiagramStopsAtTheHiddenStringTable()
		{
			StandInPlatformProvider.Install();
			Exception e = Record.Exception(() => new Diagram());
			Assert.IsType<TypeInitializationException>(e);
			Assert.Contains("StringDecoder.StringTable..cctor", e.ToString());
		}
	}
}
