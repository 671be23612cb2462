using System;
using Microsoft.Practices.Unity;
using Drarotro.Look.BusinessProcesses.Interfaces;
using Drarotro.Look.Domain;
using Drarotro.Look.Infrastructure;
using Drarotro.Look.Resources;
using Drarotro.Look.ViewModels.Views;
using Drarotro.Look.Views;
using Xunit;

namespace Drarotro.Look.Tests
{
	/// <summary>
	/// The program's start registers the modules in order (P6Look's App calls InitModules before
	/// Run). With WPF every module registers its types; without it (Mono) the business processes'
	/// module stops the start, as its validation rules are WPF ValidationRules.
	/// </summary>
	public class BootStrapperTests
	{
		[Fact]
		public void InitModulesRegistersTheModulesAndViews()
		{
			var container = new UnityContainer();

			Exception stop = Record.Exception(() => new BootStrapper(container).InitModules());

			Assert.IsType<Translator>(container.Resolve<ITranslator>());
			if (stop == null)
			{
				Assert.True(container.IsRegistered<IValidationRuleService>());
				Assert.True(container.IsRegistered<IDataProvider>("PCBusinessObjects"));
				Assert.True(container.IsRegistered<IDomainContext>());
				Assert.True(container.IsRegistered<IMainView>());
				Assert.True(container.IsRegistered<IGanttView>());
				Assert.True(container.IsRegistered<ITemplatesView>());
				Assert.True(container.IsRegistered<IGanttOptionsDialogView>());
				Assert.True(container.IsRegistered<IProjectRules>());
			}
			else
			{
				Assert.Contains("PresentationFramework", stop.Message);
				Assert.False(container.IsRegistered<IValidationRuleService>());
			}
		}
	}
}
