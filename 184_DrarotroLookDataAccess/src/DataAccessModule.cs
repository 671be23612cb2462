using Microsoft.Practices.Unity;
using Drarotro.Look.Domain;
using Drarotro.Look.Infrastructure;

namespace Drarotro.Look.DataAccess
{
    /// <summary>
    /// Data access module that registers the type instances for accessing data
    /// </summary>
    public class DataAccessModule : IDrarotroModule
    {
        /// <summary>
        /// THe instance of the container of the dependency injection framework.
        /// Unity is the choice considering 
        /// 1. Lightweight solution that does not use conf file twisting
        /// 2. Microsoft artifact ensures dependable support
        /// </summary>
        public IUnityContainer Container { get; private set; }

        /// <summary>
        /// Creates an instance of the type with the container instance
        /// </summary>
        /// <param name="aContainer">the container instance</param>
        public DataAccessModule(IUnityContainer aContainer)
        {
            Container = aContainer;
        }

        /// <summary>
        /// Initilaizes the dependency injection framework instance 
        /// </summary>
        public void Initialize()
        {
            // Registration happens only here, so the module must be initialized before anything
            // resolves these interfaces.
            RegisterServices();
        }

        /// <summary>
        /// Registers the dependency instance with the container
        /// </summary>
        private void RegisterServices()
        {
            // The data provider is registered under a name, so resolving IDataProvider without
            // "PCBusinessObjects" will not return this type. The lifetime manager keeps one
            // instance per container.
            Container.RegisterType<IDataProvider, PCXmlDataProvider>("PCBusinessObjects", new ContainerControlledLifetimeManager());
            // The domain context is a single shared instance, so its cached queries stay in place
            // until Reset is called.
            Container.RegisterType<IDomainContext, DomainContext>(new ContainerControlledLifetimeManager());
            Container.RegisterType<ITemplateProvider, TemplateProvider>(new ContainerControlledLifetimeManager());
        }
    }
}
