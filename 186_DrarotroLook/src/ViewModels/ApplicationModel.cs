/*
 * Loads an XML document and resolves the IDataProvider registered in the Unity container under the
 * document's root element name. It then registers that provider as the shared instance and gives
 * it the document. Execute then resolves and starts the main view model, which relies on Provider
 * having been set this way.
 */
using System.Xml.Linq;
using Microsoft.Practices.Unity;
using Drarotro.Look.Domain;

namespace Drarotro.Look.ViewModels
{
    public class ApplicationModel
    {
        /// <summary>
        /// Gets/Sets the container
        /// </summary>
        [Dependency]
        public virtual IUnityContainer Container { get; set; }

        /// <summary>
        /// Gets/sets the data provider
        /// </summary>
        public virtual IDataProvider Provider { get; set; }

        public virtual void SetupXmlSource(string aSource)
        {
            XDocument document = XDocument.Load(aSource);
            SetupXmlSource(document);

        }

        public virtual void SetupXmlSource(XDocument aSource)
        {
            // The root name picks the named registration; XName.ToString includes any namespace in
            // braces, and a name with no registration makes Resolve throw.
            Provider = Container.Resolve<IDataProvider>(aSource.Root.Name.ToString());
            // Later IDataProvider resolutions, such as ProjectRules' constructor, receive this
            // same instance.
            Container.RegisterInstance(Provider);
            Provider.DataSource = aSource;
        }

        public virtual void Execute()
        {
            MainViewModel mainView = Container.Resolve<MainViewModel>();
            mainView.Execute();
        }
    }
}
