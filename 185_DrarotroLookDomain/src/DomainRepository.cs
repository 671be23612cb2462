namespace Drarotro.Look.Domain
{
    using Microsoft.Practices.Unity;

    /// <summary>
    /// Where the domain objects find the container (set by DomainModule) and through it the domain
    /// context, resolved when asked so that it sees the data provider registered once the file is
    /// read.
    /// </summary>
    public static class DomainRepository
    {
        public static IUnityContainer Container { get; set; }

        public static IDomainContext DomainContext
        {
            get { return Container == null ? null : Container.Resolve<IDomainContext>(); }
        }
    }
}
