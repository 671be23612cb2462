using System;
using System.IO;
using Microsoft.Maui.Graphics;
using Xunit;

namespace IxvoTran.Diagramming.Maui.Tests
{
	public class DiagramModelTests
	{
		// The item model of this flavour is built; a new Diagram reads its defaults through the core's hidden
		// string table (StringDecoder), whose resource is absent, so making one stops there, as in the WinForms core.
		[Fact]
		public void NewDiagramStopsAtTheHiddenStringTable()
		{
			Exception e = Record.Exception(() => new Diagram());
			Assert.IsType<TypeInitializationException>(e);
			Assert.Contains("StringDecoder.StringTable..cctor", e.ToString());
		}

		// The binary format keeps a color as four bytes (alpha, red, green, blue): what is saved loads back, and
		// the value written after it is read from its own place.
		[Fact]
		public void BinaryColorsLoadBack()
		{
			var stream = new MemoryStream();
			var writer = new BinaryWriter(stream);
			var saving = new PersistContext(stream, null, null, writer);
			saving.SaveColorArray(new[] { Color.FromRgba(10, 20, 30, 128), Colors.White });
			writer.Write(42);
			writer.Flush();

			stream.Position = 0;
			var reader = new BinaryReader(stream);
			Color[] colors = new PersistContext(stream, null, null, reader).LoadColorArray();
			Assert.Equal(new[] { Color.FromRgba(10, 20, 30, 128).ToArgb(), Colors.White.ToArgb() },
				Array.ConvertAll(colors, c => c.ToArgb()));
			Assert.Equal(42, reader.ReadInt32());
		}
	}
}
