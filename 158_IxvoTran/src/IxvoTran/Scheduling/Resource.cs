using System.Linq;
using System.Xml.Linq;
using System.Windows;
using System.Windows.Controls;
using App.MultiCalendarCells;

namespace IxvoTran.Scheduling
{
    /// <summary>
    /// Represents a named timetable object.
    /// </summary>
    public class Resource
    {
         /// <summary>
        /// Constructs a new resource instance and assigns an automatically generated ID to it.
        /// </summary>
        public Resource()               
        {
            // The ID is assigned here so that every resource has one before any load; LoadFrom
            // replaces it with the stored value.
            this.id = IdGenerator.Generate("20");
            // Name starts empty rather than null, so SaveTo writes an empty Name for a resource
            // that was never named.
            this.name = "";
            this.tag = null;
        }        

        /// <summary>
        /// Saves the resource to an XML element.
        /// </summary>
        /// <param name="element">An XML element corresponding to the resource.</param>
        /// <param name="context">A <see cref="XmlSerializationContext"/> that maintains
        /// the serialization process.</param>
        public virtual void SaveTo(XElement element, XmlSerializationContext context)
        {
            // The element names written here must match those read in LoadFrom; renaming one side
            // breaks reading of files saved before.
            XElement idElement = context.WriteString(this.id, "Id", element);

            XElement nameElement = context.WriteString(this.name, "Name", element);
           
            // The resource itself is passed along with the tag so the context can tell which
            // object the tag belongs to.
            context.WriteTag(this, this.tag, "Tag", element);            
        }

        /// <summary>
        /// Loads the resource from an XML element.
        /// </summary>
        /// <param name="element">An XML element to load the resource from.</param>
        /// <param name="context">A <see cref="XmlSerializationContext"/> that maintains
        /// the serialization process.</param>
        public virtual void LoadFrom(XElement element, XmlSerializationContext context)
        {            
            // Reads go in the same order and under the same names as SaveTo writes, and derived
            // types call this before reading their own fields.
            this.id = context.ReadString("Id", element);
            this.name = context.ReadString("Name", element);            
            this.tag = context.ReadTag(this, "Tag", element);
        }

        /// <summary>
        /// Gets or sets the unique identifier of the resource.
        /// </summary>
        /// <remarks>
        /// A system-generated ID is assigned a newly created resource. If you want to set your own
        /// ID, assign it to this resource right after creating it.
        /// </remarks>
        public string Id
        {
            get
            {
                return this.id;
            }
            set
            {
                this.id = value;
            }
        }
        string id;

        /// <summary>
        /// Gets or sets the name of the resource.
        /// </summary>
        public string Name
        {
            get
            {
                return this.name;
            }
            set
            {
                this.name = value;
            }
        }
        string name;
        

        /// <summary>
        /// Holds any user object attached to the resource; it is saved and restored through the
        /// context, not as a plain string.
        /// </summary>
        public object Tag
        {
            get
            {
                return this.tag;
            }
            set
            {
                this.tag = value;
            }
        }
        private object tag;
    }
}
