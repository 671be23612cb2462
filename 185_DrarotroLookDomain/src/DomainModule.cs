namespace Drarotro.Look.Domain
{
    using Microsoft.Practices.Unity;
    using Drarotro.Look.Infrastructure;

    /// <summary>
    /// Hands the container to the domain objects (DomainRepository).
    /// </summary>
    public class DomainModule : IDrarotroModule
    {
        public DomainModule(IUnityContainer aContainer)
        {
            this.Container = aContainer;
        }

        public void Initialize()
        {
            DomainRepository.Container = Container;
        }

        public IUnityContainer Container { get; private set; }
    }
}
