using System;
using System.IO;
using System.Linq;
using System.Xml;
using Microsoft.Practices.Unity;
using Drarotro.Look.DataAccess;
using Drarotro.Look.Domain;
using Drarotro.Look.Infrastructure;
using Drarotro.Look.ViewModels;
using Xunit;

namespace Drarotro.Look.Tests
{
	/// <summary>
	/// The P6 XML file read as the application sets it up (ApplicationModel.SetupXmlSource): the
	/// provider is picked by the file's root element and the domain context merges the projects.
	/// </summary>
	public class DataAccessTests
	{
		/// <summary>
		/// The application model over the modules that run without WPF (the views' and business
		/// processes' modules need it).
		/// </summary>
		internal static ApplicationModel CreateModel()
		{
			var container = new UnityContainer();
			ModuleHelper.RegisterModule<DomainModule>(container);
			ModuleHelper.RegisterModule<DataAccessModule>(container);
			ModuleHelper.RegisterModule<ViewModelsModule>(container);
			return container.Resolve<ApplicationModel>();
		}

		internal static ApplicationModel Load(string content)
		{
			ApplicationModel model = CreateModel();
			model.SetupXmlSource(P6File.Write(content));
			return model;
		}

		[Fact]
		public void TheP6FileIsReadIntoTheDomainObjects()
		{
			IDataProvider provider = Load(P6File.Xml).Provider;

			Assert.IsType<PCXmlDataProvider>(provider);
			Project project = DomainRepository.DomainContext.Projects.Single();
			Assert.Equal("Plant upgrade", project.Name);
			Assert.Equal(new DateTime(2024, 3, 4, 8, 0, 0), project.DataDate);
			Assert.Equal(new[] { "PLANT", "DES", "BLD" }, project.WBS.Select(x => x.Code));
			Assert.Equal(new int?[] { null, 10, 10 }, project.WBS.Select(x => x.ParentObjectId));
			Assert.Equal(new[] { "Survey", "Drawings", "Foundations", "Assembly" }, provider.AllActivities.Select(x => x.Name));
			Assert.Equal(new int?[] { 12, 12 }, provider.AllActivities.Where(x => x.Id.CompareTo("A1020") >= 0).Select(x => x.WBSObjectId));
			Assert.Equal(new DateTime(2024, 4, 26, 17, 0, 0), provider.AllActivities.Single(x => x.Id == "A1020").FinishDate);
			Assert.Equal(new int?[] { 101, 102, 103 }, provider.AllRelations.Select(x => x.PredecessorActivityObjectId));
			Assert.Equal(new int?[] { 501, 502 }, project.ResourceAssignment.Select(x => x.ResourceObjectId));
		}

		[Fact]
		public void AFileThatIsMissingOrNotP6XmlIsRefused()
		{
			string missing = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
			Assert.Throws<FileNotFoundException>(() => CreateModel().SetupXmlSource(missing));
			Assert.ThrowsAny<XmlException>(() => CreateModel().SetupXmlSource(P6File.Write("Activity,Start\nA1000,2024-03-04")));
			// Well-formed XML of another kind: no data provider is registered under its root name.
			Assert.Throws<ResolutionFailedException>(() => CreateModel().SetupXmlSource(P6File.Write("<Project><Name>Plant</Name></Project>")));
		}

		[Fact]
		public void DeletingAnotherTemplateKeepsTheCurrentOne()
		{
			var context = new DomainContext { TemplateProvider = new ListTemplateProvider("A", "B", "C") };
			context.CurrentTemplate = context.Templates.Single(x => x.Name == "C");

			context.DeleteTemplate(context.Templates.Single(x => x.Name == "B"));

			Assert.Equal("C", context.CurrentTemplate.Name);
		}

		[Fact]
		public void ANameIsValidatedOrATemplateRevertedBeforeTheTemplatesAreRead()
		{
			Assert.Equal("Plan", new TemplateProvider().GetValidatedTemplateName("Plan"));
			new TemplateProvider().RevertTemplate(new GanttOptionsObject { Name = "Plan" });
		}

		/// <summary>
		/// Templates held in a list, for the domain context (the template file needs WPF's brushes).
		/// </summary>
		private class ListTemplateProvider : ITemplateProvider
		{
			private readonly System.Collections.Generic.List<GanttOptionsObject> _templates;

			public ListTemplateProvider(params string[] names)
			{
				_templates = names.Select(x => new GanttOptionsObject { Name = x }).ToList();
			}

			public string TemplateFileName { get; set; }
			public System.Collections.Generic.IEnumerable<GanttOptionsObject> AllTemplates { get { return _templates; } }
			public void SaveTemplate(GanttOptionsObject anOption) { }
			public GanttOptionsObject CreateCopy(GanttOptionsObject sourceOption, string newName) { return null; }
			public void DeleteTempate(GanttOptionsObject anOption) { _templates.Remove(anOption); }
			public void RenameTemplate(GanttOptionsObject ganttOptions, string newName) { }
			public string GetValidatedTemplateName(string aName) { return aName; }
			public void RevertTemplate(GanttOptionsObject aTemplate) { }
		}
	}
}
