using Drarotro.Look.Infrastructure;
using Microsoft.Practices.Unity;
using Drarotro.Look.BusinessProcesses.Interfaces;
using Drarotro.Look.BusinessProcesses.ValidationRules;
using Drarotro.Look.BusinessProcesses.Interfaces.ValidationRules;
using Drarotro.Look.BusinessProcesses.ActivityOrganize;

namespace Drarotro.Look.BusinessProcesses
{
	/// <summary>
	/// Registers the business-process services and validation rules in the Unity container.
	/// </summary>
	public class BusinessProcessesModule : IDrarotroModule
	{
		public BusinessProcessesModule(IUnityContainer aContainer)
            
		{
			this.Container = aContainer;
		}

		public void Initialize()
		{
			RegisterServices();
		}

		private void RegisterServices()
		{
			// These are registered with ContainerControlledLifetimeManager, so each resolves as
			// one shared instance per container, and rule properties set by ValidationRuleService
			// persist between calls.
			Container.RegisterType<IValidationRuleService, ValidationRuleService>(new ContainerControlledLifetimeManager());
			Container.RegisterType<ITimeScaleStartDateValidationRule, TimeScaleStartDateValidationRule>(new ContainerControlledLifetimeManager());
			Container.RegisterType<ITimeScaleFinishDateValidationRule, TimeScaleFinishDateValidationRule>(new ContainerControlledLifetimeManager());
			Container.RegisterType<IActivityArrangementRules, ActivityArrangementRules>(new ContainerControlledLifetimeManager());
			Container.RegisterType<IMinMaxRuleValidation, MinMaxRuleValidation>(new ContainerControlledLifetimeManager());
			Container.RegisterType<ITimeScaleLinesValidation, TimeScaleLinesValidation>(new ContainerControlledLifetimeManager());
			Container.RegisterType<ISortFieldsValidationRule, SortFieldsValidationRule>(new ContainerControlledLifetimeManager());
			Container.RegisterType<IPageMarginXValidation, PageMarginXValidation>(new ContainerControlledLifetimeManager());
			Container.RegisterType<IPageMarginYValidation, PageMarginYValidation>(new ContainerControlledLifetimeManager());
			// This one has no lifetime manager, so every resolve builds a new instance.
			Container.RegisterType<ITemplateNamingRules, TemplateNamingRules>();

		}

		public IUnityContainer Container { get; private set; }

	}

}
