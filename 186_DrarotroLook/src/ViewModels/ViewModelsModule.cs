/*
 * Registers the view models, the Messenger and ProjectRules (as IProjectRules) in the Unity
 * container, each with ContainerControlledLifetimeManager, so every resolve from that container
 * returns the same instance. This sharing is why MainViewModel and TemplatesViewModel exchange
 * messages over one Messenger and share one GanttViewModel. It is also why TemplatesViewModel can
 * resolve the running MainViewModel. Initialize has to be called before any of these types are
 * resolved.
 */
using Microsoft.Practices.Unity;
using Drarotro.Look.BusinessRules;
using Drarotro.Look.Infrastructure;
using Drarotro.Look.BusinessProcesses.Interfaces;

namespace Drarotro.Look.ViewModels
{
    public class ViewModelsModule : IDrarotroModule
    {
        public ViewModelsModule(IUnityContainer aContainer)
        {
            this.Container = aContainer;
        }

        public void Initialize()
        {
            this.RegisterViewsAndServices();
        }

        private void RegisterViewsAndServices()
        {
            // register ViewModels
            Container.RegisterType<MainViewModel>(new ContainerControlledLifetimeManager());
            Container.RegisterType<GanttViewModel>(new ContainerControlledLifetimeManager());
            Container.RegisterType<ApplicationModel>(new ContainerControlledLifetimeManager());
            Container.RegisterType<GanttOptionsDialogViewModel>(new ContainerControlledLifetimeManager());
            Container.RegisterType<TemplatesViewModel>(new ContainerControlledLifetimeManager());

            Container.RegisterType<IProjectRules, ProjectRules>(new ContainerControlledLifetimeManager());
            Container.RegisterType<Messenger>(new ContainerControlledLifetimeManager());
        }

        public IUnityContainer Container { get; private set; }
    }
}
