using System.Linq;
using Microsoft.Practices.Unity;
using Drarotro.Look.Domain;
using Drarotro.Look.Infrastructure;
using Drarotro.Look.Resources;
using Drarotro.Look.ViewModels;
using Xunit;

namespace Drarotro.Look.Tests
{
	/// <summary>
	/// The fields offered for grouping: the activity fields and one field per activity code type.
	/// </summary>
	public class GroupSortMetadataTests
	{
		[Fact]
		public void CodeFieldsKeepTheCodeNameWhenTheTranslatorComesLater()
		{
			ApplicationModel model = DataAccessTests.Load(P6File.Xml.Replace("<Project>", "<ActivityCodeType><ObjectId>7</ObjectId><Name>Phase</Name></ActivityCodeType>\n  <Project>"));
			ITranslator translator = null;
			model.Container.RegisterType<ITranslator>(new InjectionFactory(c => translator));

			// The code fields are added while the translator is not there yet, and translation
			// runs on the next access.
			Assert.Contains("Phase", GroupSortMetadataHelper.AvailableGroupingFields.Select(x => x.Caption));
			translator = new Translator();
			Assert.Contains("Phase", GroupSortMetadataHelper.AvailableGroupingFields.Select(x => x.Caption));
		}
	}
}
