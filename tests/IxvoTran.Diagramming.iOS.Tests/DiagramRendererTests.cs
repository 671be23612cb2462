using System;
using Xamarin.Forms;
using Xunit;

namespace IxvoTran.Diagramming.iOS.Tests
{
	public class DiagramRendererTests
	{
		// The renderer is made over the platform; the Diagram it is given reads its defaults through
		// the core's hidden string table (StringDecoder), whose resource is absent, so hosting a
		// diagram stops there, in the Diagram's type initializer.
		[Fact]
		public void RendererGivenADiagramStopsAtTheHiddenStringTable()
		{
			Device.PlatformServices = new Xamarin.Forms.StandIn.PlatformServices();
			Platform.Init();
			var renderer = new DiagramRenderer();

			Exception e = Record.Exception(() => renderer.SetElement(new Diagram()));

			Assert.IsType<TypeInitializationException>(e);
			Assert.Contains("StringDecoder.StringTable..cctor", e.ToString());
		}
	}
}
