using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using Drarotro.Look.Domain;


namespace Drarotro.Look.DataAccess
{
    /// <summary>
    /// Gets the business objects to be used in the application
    /// </summary>
    public class PCXmlDataProvider : BaseDataProvider, IDataProvider
    {
        /// <summary>
        /// Backing store - PC BOs
        /// </summary>
        private XDocument _pcXmlDocument;

        /// <summary>
        /// Sets the source of the data
        /// </summary>
        public override object DataSource
        {
            set
            {
                _pcXmlDocument = (XDocument)value;
            }
        }

        /// <summary>
        /// Deserializes the source object collection
        /// </summary>
        /// <typeparam name="BOType">The business object type to deserialzie</typeparam>
        /// <param name="anElement">the XML element to be deserailzed</param>
        /// <returns>the deserialzed object</returns>
        private BOType Deserialize<BOType>(XElement anElement)
        {
            // The element is written out as a string and read back, so XmlSerializer sees it as a
            // standalone root document.
            using (XmlReader reader = XmlReader.Create(new StringReader(anElement.ToString(SaveOptions.DisableFormatting))))
            {
                // A new serializer is built on every call.
                XmlSerializer serializer = new XmlSerializer(typeof(BOType));
                return (BOType)serializer.Deserialize(reader);
            }
        }

        /// <summary>
        /// Gets or sets the list of acitivities undr the projects Ordered by From the Project.xml file
        /// from Pc
        /// </summary>
        public override IQueryable<Activity> AllActivities
        {
            get
            {
                // When a domain context exists, its merged list is returned and the XML is not
                // read here.
                if ( DomainRepository.DomainContext != null)
                {
                    return DomainRepository.DomainContext.Activities;
                }
                // When there is no domain context, activities are read from every project and
                // sorted by the text of their Name element.
                var lstActivities = from anActivity in _pcXmlDocument.Root.Elements("Project").Elements("Activity")
                                    orderby anActivity.Element("Name").Value 
                                    select Deserialize<Activity>(anActivity);

                return lstActivities.AsQueryable();
            }
        }

        /// <summary>
        /// Ordered by From th Project.xml file from PC
        /// </summary>
        public override IQueryable<Project> AllProjects
        {
            get
            {
                // The query is deferred. Every enumeration deserializes fresh Project objects,
                // even though DomainContext caches the query itself.
                var lstProjects = from aProject in _pcXmlDocument.Root.Elements("Project")
                                  select Deserialize<Project>(aProject);

                return lstProjects.AsQueryable();
            }
        }

        /// <summary>
        /// The collection of relationship objects from projects
        /// </summary>
        public override IQueryable<Relationship> AllRelations
        {
            get
            {
                if ( DomainRepository.DomainContext != null)
                {
                    return DomainRepository.DomainContext.Relationships;
                }
                var lstRelations = from aRelation in _pcXmlDocument.Root.Elements("Project").Elements("Relationship")
                                   select Deserialize<Relationship>(aRelation);
                return lstRelations.AsQueryable();
            }
        }

        /// <summary>
        /// Get the activity code types available at the pcxml file
        /// </summary>
        public override IQueryable<ActivityCodeType> AllActivityCodeTypes
        {
            get
            {
                var lstCodeTypes = from aCodeType in _pcXmlDocument.Root.Elements("ActivityCodeType")
                                   select Deserialize<ActivityCodeType>(aCodeType);
                return lstCodeTypes.AsQueryable();
            }
        }

        /// <summary>
        /// Get the activity code values available at the pcxml fiel
        /// </summary>
        public override IQueryable<ActivityCode> AllActivityCodeValues
        {
            get
            {
                var lstCodeValues = from aCodeValue in _pcXmlDocument.Root.Elements("ActivityCode")
                                   select Deserialize<ActivityCode>(aCodeValue);
                return lstCodeValues.AsQueryable();
            }
        }

        /// <summary>
        /// Gets hold of the preferences instance available in the business object file
        /// </summary>
        public override UserPreferences Preferences
        {
            get
            {
                // Only the first UserPreferences element is used.
                var lstPreferences = (from aPreference in _pcXmlDocument.Root.Elements("UserPreferences")
                                   select Deserialize<UserPreferences>(aPreference)).Take(1);
                if ( lstPreferences.Count() == 0)
                {
                    // When the file has no preferences, a default UserPreferences instance is
                    // returned, not null.
                    return new UserPreferences();
                }
                return lstPreferences.First();
            }
        }
    }
}
