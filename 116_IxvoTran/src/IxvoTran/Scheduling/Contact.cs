using System;
using System.Text;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.WebControls;
using System.IO;
using IxvoTran.Scheduling;
using Converters;

namespace IxvoTran.Scheduling
{
	/// <summary>
	/// Demonstrates a sample data class derived from the IxvoTran.Scheduling.Resource class.
	/// </summary>
	[
	ParseChildren(true),
	PersistChildren(false),
	TypeConverter(typeof(ContactConverter))
	]
	public class Contact : Resource
	{
		#region Fields

		string firstName;
		string middleName;
		string lastName;
		string address;
		string phone;
		string email;

		/// <summary>
		/// Initializes a new instance of the Contact class.
		/// </summary>
		public Contact()
		{
			// Each new contact gets its id from a shared generator. All fields start as empty
			// strings, so a fresh instance never hands null to the serializers or ToString.
			this.Id = UniqueIds.CreateId(StringTable.GetString(2017));
			firstName = "";
			middleName = "";
			lastName = "";
			address = "";
			phone = "";
			email = "";
		}

		#endregion
		
		#region Methods
        
		/// <summary>
		/// Saves this instance in the specified writer with the specified serialization context.
		/// </summary>
		public override void SaveTo(BinaryWriter writer, BinarySerializationContext context)
		{
			// The binary layout is the base state followed by these six strings in this fixed
			// order. LoadFrom reads them back by position, so a new field must be appended at the
			// same place in both methods, or stored data is read into the wrong fields.
			base.SaveTo (writer, context);
			context.WriteString(firstName, writer);
			context.WriteString(middleName, writer);
			context.WriteString(lastName, writer);
			context.WriteString(address, writer);
			context.WriteString(phone, writer);
			context.WriteString(email, writer);
		}

		/// <summary> 
		/// Loads the state of this instance from the specified reader with the specified serialization context.
		/// </summary>
		public override void LoadFrom(BinaryReader reader, BinarySerializationContext context)
		{
			// This must match the SaveTo order exactly, because nothing in the stream names the
			// fields.
			base.LoadFrom (reader, context);
			firstName = context.ReadString(reader);
			middleName = context.ReadString(reader);
			lastName = context.ReadString(reader);
			address = context.ReadString(reader);
			phone = context.ReadString(reader);
			email = context.ReadString(reader);
		}

        /// <summary>
        /// Saves this instance in the specified XML element with the specified serialization context.
        /// </summary>
        public override void SaveTo(System.Xml.XmlElement element, 
            XmlSerializationContext context)
        {
            base.SaveTo(element, context);

            // These element names are the keys LoadFrom looks up, so renaming one here means
            // renaming it there as well.
            context.WriteString(firstName, "FirstName", element);
            context.WriteString(middleName, "MiddleName", element);
            context.WriteString(lastName, "LastName", element);
            context.WriteString(address, "Address", element);
            context.WriteString(phone, "Phone", element);
            context.WriteString(email, "Email", element);
     }

        /// <summary>
        /// Loads the state of this instance from the specified XML element with the specified serialization context.
        /// </summary>
        public override void LoadFrom(System.Xml.XmlElement element, 
            XmlSerializationContext context)
        {
            base.LoadFrom(element, context);

            firstName = context.ReadString("FirstName", element);
            middleName = context.ReadString("MiddleName", element);
            lastName = context.ReadString("LastName", element);
            address = context.ReadString("Address", element);
            phone = context.ReadString("Phone", element);
            email = context.ReadString("Email", element);
        }

		public override string ToString(IFormatProvider provider)
		{
			// This gives last name, a space, then first name, so "Smith" and "John" become "Smith
			// John". An empty name still leaves the space in place.
			StringBuilder b = new StringBuilder(LastName);
			b.Append(" ");
			b.Append(FirstName);
			return b.ToString();
		}

		#endregion

		#region Properties
        
		/// <summary>
		/// Gets or sets the first name of the contact.
		/// </summary>
		[
		Category("Data"),
		DefaultValue(""),
		Description("The first name of the contact.")
		]
		public string FirstName
		{
			get { return firstName; }
			set { firstName = value; }
		}

		/// <summary>
		/// Gets or sets the middle name of the contact.
		/// </summary>
		[
		Category("Data"),
		DefaultValue(""),
		Description("The middle name of the contact.")
		]
		public string MiddleName
		{
			get { return middleName; }
			set { middleName = value; }
		}

		/// <summary>
		/// Gets or sets the last name of the contact.
		/// </summary>
		[
		Category("Data"),
		DefaultValue(""),
		Description("The last name of the contact.")
		]
		public string LastName
		{
			get { return lastName; }
			set { lastName = value; }
		}

		/// <summary>
		/// Gets or sets the address of the contact.
		/// </summary>
		[
		Category("Data"),
		DefaultValue(""),
		Description("The address of the contact.")
		]
		public string Address
		{
			get { return address; }
			set { address = value; }
		}

		/// <summary>
		/// Gets or sets the phone of the contact.
		/// </summary>
		[
		Category("Data"),
		DefaultValue(""),
		Description("The phone of the contact.")
		]
		public string Phone
		{
			get { return phone; }
			set { phone = value; }
		}

		/// <summary>
		/// Gets or sets the e-mail address of the contact.
		/// </summary>
		[
		Category("Data"),
		DefaultValue(""),
		Description("The e-mail address of the contact.")
		]
		public string Email
		{
			get { return email; }
			set { email = value; }
		}

		#endregion

		public override void LoadViewState(object state)
		{
			// A null state means nothing was saved. The base class restores first so that
			// ViewState holds the stored keys. A key that is missing leaves the current field
			// value untouched.
			if (state != null)
			{
				base.LoadViewState (state);

				if (ViewState["FirstName"] != null)
					firstName = (string)ViewState["FirstName"];
				if (ViewState["MiddleName"] != null)
					middleName = (string)ViewState["MiddleName"];
				if (ViewState["LastName"] != null)
					lastName = (string)ViewState["LastName"];
				if (ViewState["Address"] != null)
					address = (string)ViewState["Address"];
				if (ViewState["Phone"] != null)
					phone = (string)ViewState["Phone"];
				if (ViewState["Email"] != null)
					email = (string)ViewState["Email"];
			}
		}

		public override object SaveViewState()
		{
			// Non-empty values are written. When a field is empty, no new key is added, but any
			// value already stored under its key is overwritten with an empty string.
			if (!String.IsNullOrEmpty(firstName))
				ViewState["FirstName"] = firstName;
			else if (ViewState["FirstName"] != null)
				ViewState["FirstName"] = String.Empty;
			if (!String.IsNullOrEmpty(middleName))
				ViewState["MiddleName"] = middleName;
			else if (ViewState["MiddleName"] != null)
				ViewState["MiddleName"] = String.Empty;
			if (!String.IsNullOrEmpty(lastName))
				ViewState["LastName"] = lastName;
			else if (ViewState["LastName"] != null)
				ViewState["LastName"] = String.Empty;
			if (!String.IsNullOrEmpty(address))
				ViewState["Address"] = address;
			else if (ViewState["Address"] != null)
				ViewState["Address"] = String.Empty;
			if (!String.IsNullOrEmpty(phone))
				ViewState["Phone"] = phone;
			else if (ViewState["Phone"] != null)
				ViewState["Phone"] = String.Empty;
			if (!String.IsNullOrEmpty(email))
				ViewState["Email"] = email;
			else if (ViewState["Email"] != null)
				ViewState["Email"] = String.Empty;

			// The fields must be copied into ViewState before the base class serializes it, or
			// they would not travel with the postback.
			return base.SaveViewState ();
		}

		public override string ToString()
		{
			// This uses the same format as ToString(IFormatProvider) and does not depend on the
			// culture.
			StringBuilder b = new StringBuilder();
			b.Append(LastName).Append(" ").Append(FirstName);
			return b.ToString();
		}

	}
}
