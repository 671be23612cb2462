using System.Linq;
using IxvoTran.Common.WinForms;
using IxvoTran.Diagramming.WinForms;
using Xunit;

namespace IxvoTran.Diagramming.WinForms.Tests
{
	public class PaletteTests
	{
		static string[] Titles(Palette palette)
		{
			return palette.Controls.OfType<Accordion>().Single().Controls.OfType<AccordionItem>()
				.Select(item => item.Title).ToArray();
		}

		[Fact]
		public void ReplacedCategoryIsShownInsteadOfTheOldOne()
		{
			using (var palette = new Palette())
			{
				palette.AddCategory("Shapes");
				palette.Categories[0] = new PaletteCategory { Title = "Flowchart" };
				Assert.Equal(new[] { "Flowchart" }, Titles(palette));
			}
		}
	}
}
