using System;
using Xunit;

namespace IxvoTran.Diagramming.Universal.Tests
{
	public class DiagramModelTests
	{
		// The UWP flavour's item model is built; a new Diagram reads its defaults through the core's hidden
		// string table (StringDecoder), whose resource is absent, so making one stops there, as in the other cores.
		[Fact]
		public void NewDiagramStopsAtTheHiddenStringTable()
		{
			Exception e = Record.Exception(() => new Diagram());
			Assert.IsType<TypeInitializationException>(e);
			Assert.Contains("StringDecoder.StringTable..cctor", e.ToString());
		}
	}
}
