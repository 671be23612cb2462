using Microsoft.Practices.Unity;
using Drarotro.Look.Infrastructure;

namespace Drarotro.Look.Components
{
    /// <summary>
    /// The components' module. The components are made by the views' XAML and find the container
    /// through DomainRepository, so there is nothing to register.
    /// </summary>
    public class ComponentModule : IDrarotroModule
    {
        public ComponentModule(IUnityContainer aContainer)
        {
            this.Container = aContainer;
        }

        public void Initialize()
        {
        }

        public IUnityContainer Container { get; private set; }
    }
}
