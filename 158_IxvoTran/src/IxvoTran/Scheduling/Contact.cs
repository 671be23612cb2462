using System.Xml.Linq;
using System.Windows;
using System.Windows.Controls;
using App.MultiCalendarCells;

namespace IxvoTran.Scheduling
{
    /// <summary>
    /// Represents a user.
    /// </summary>
    public class Contact : Resource
    {
        /// <summary>
        /// Constructs a new contact instance and assigns an automatically generated ID to it.
        /// </summary>
        public Contact()
        {
            // The base constructor has already assigned an ID; this replaces it with a second
            // generated one through the public setter.
            this.Id = IdGenerator.Generate("20");
            // All text fields start empty rather than null, so a new contact saves an empty
            // element for each field it has not set.
            this.firstName = "";
            this.middleName = "";
            this.lastName = "";
            this.address = "";
            this.phone = "";
            this.email = "";
        }

        public override void SaveTo(XElement element, XmlSerializationContext context)
        {
            // The base fields are written first, so the element holds Id, Name and Tag before the
            // contact fields.
            base.SaveTo(element, context);
            // These six element names must stay in step with the names read in LoadFrom, or saved
            // contacts lose those fields on reading.
            XElement fnElement = context.WriteString(this.firstName, "FirstName", element);

            XElement mnElement = context.WriteString(this.middleName, "MiddleName", element);

            XElement lnElement = context.WriteString(this.lastName, "LastName", element);

            XElement addrElement = context.WriteString(this.address, "Address", element);

            XElement phoneElement = context.WriteString(this.phone, "Phone", element);

            XElement emailElement = context.WriteString(this.email, "Email", element);            
        }

        public override void LoadFrom(XElement element, XmlSerializationContext context)
        {
            // Base fields are read first, mirroring SaveTo, so Id, Name and Tag are restored
            // before the contact fields.
            base.LoadFrom(element, context);
            this.firstName = context.ReadString("FirstName", element);
            this.middleName = context.ReadString("MiddleName", element);
            this.lastName = context.ReadString("LastName", element);
            this.address = context.ReadString("Address", element);
            this.phone = context.ReadString("Phone", element);
            this.email = context.ReadString("Email", element);
        }

        /// <summary>
        /// Gets or sets the first name of the contact.
        /// </summary>
        public string FirstName
        {
            get
            {
                return this.firstName;
            }
            set
            {
                this.firstName = value;
            }
        }
        private string firstName;

        /// <summary>
        /// Gets or sets the middle name of the contact.
        /// </summary>
        public string MiddleName
        {
            get
            {
                return this.middleName;
            }
            set
            {
                this.middleName = value;
            }
        }
        private string middleName;

        /// <summary>
        /// Gets or sets the last name of the contact.
        /// </summary>
        public string LastName
        {
            get
            {
                return this.lastName;
            }
            set
            {
                this.lastName = value;
            }
        }
        private string lastName;

        /// <summary>
        /// Gets or sets the address of the contact.
        /// </summary>
        public string Address
        {
            get
            {
                return this.address;
            }
            set
            {
                this.address = value;
            }
        }
        private string address;

        /// <summary>
        /// Gets or sets the phone number of the contact.
        /// </summary>
        public string Phone
        {
            get
            {
                return this.phone;
            }
            set
            {
                this.phone = value;
            }
        }
        private string phone;

        /// <summary>
        /// Gets or sets the email of the contact.
        /// </summary>
        public string Email
        {
            get
            {
                return this.email;
            }
            set
            {
                this.email = value;
            }
        }
        private string email;
    }
}
