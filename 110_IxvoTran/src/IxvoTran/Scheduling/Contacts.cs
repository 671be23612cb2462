using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Reflection;
using System.Diagnostics.CodeAnalysis;

namespace IxvoTran.Scheduling
{
	using System;
	using System.IO;
	using System.Xml;
	using System.Globalization;

#if WPF
	using IxvoTran.Json.Wpf;
#else
	using IxvoTran.Json;
#endif

	/// <summary>
	/// Represents a schedule contact.
	/// </summary>
	[TypeConverter(typeof(ContactConverter))]
	public class Contact : Resource
	{
		/// <summary>
		/// Initializes a new instance of the Contact class.
		/// </summary>
		public Contact()
		{
			Id = IdGenerator.NewIdWithPrefix(StringResources.GetString(5600));
			_firstName = "";
			_middleName = "";
			_lastName = "";
			_address = "";
			_phone = "";
			_email = "";
		}

		public override void SaveTo(BinaryWriter writer, BinarySerializationContext context)
		{
			base.SaveTo(writer, context);

			context.WriteString(_firstName, writer);
			context.WriteString(_middleName, writer);
			context.WriteString(_lastName, writer);
			context.WriteString(_address, writer);			
			context.WriteString(_phone, writer);
			context.WriteString(_email, writer);
		}

		public override void LoadFrom(BinaryReader reader, BinarySerializationContext context)
		{
			base.LoadFrom(reader, context);

			_firstName = context.ReadString(reader);
			_middleName = context.ReadString(reader);
			_lastName = context.ReadString(reader);
			_address = context.ReadString(reader);			
			_phone = context.ReadString(reader);
			_email = context.ReadString(reader);
		}

		public override void SaveTo(XmlElement element, XmlSerializationContext context)
		{
			base.SaveTo(element, context);

			context.WriteString(_firstName, StringResources.GetString(5977), element);
			context.WriteString(_middleName, StringResources.GetString(5985), element);
			context.WriteString(_lastName, StringResources.GetString(4103), element);
			context.WriteString(_address, StringResources.GetString(4105), element);			
			context.WriteString(_phone, StringResources.GetString(4159), element);
			context.WriteString(_email, StringResources.GetString(5058), element);
		}

		public override void LoadFrom(XmlElement element, XmlSerializationContext context)
		{
			base.LoadFrom(element, context);

			_firstName = context.ReadString(StringResources.GetString(5068), element);
			_middleName = context.ReadString(StringResources.GetString(5115), element);
			_lastName = context.ReadString(StringResources.GetString(4784), element);
			_address = context.ReadString(StringResources.GetString(4729), element);			
			_phone = context.ReadString(StringResources.GetString(4705), element);
			_email = context.ReadString(StringResources.GetString(7652), element);
		}
	
		public override void SaveTo(JsonObject obj, JsonSerializationContext context)
		{
			base.SaveTo(obj, context);

			obj.Add(StringResources.GetString(7580), _firstName);
			obj.Add(StringResources.GetString(7565), _middleName);
			obj.Add(StringResources.GetString(7602), _lastName);
			obj.Add(StringResources.GetString(7609), _address);
			obj.Add(StringResources.GetString(7776), _phone);
			obj.Add(StringResources.GetString(7715), _email);
		}

		public override void LoadFrom(JsonObject obj, JsonSerializationContext context)
		{
			base.LoadFrom(obj, context);

			_firstName = (string)obj[StringResources.GetString(6608)];
			_middleName = (string)obj[StringResources.GetString(6606)];
			_lastName = (string)obj[StringResources.GetString(6643)];
			_address = (string)obj[StringResources.GetString(6650)];
			_phone = (string)obj[StringResources.GetString(6626)];
			_email = (string)obj[StringResources.GetString(6817)];
		}

		/// <summary>
		/// Gets or sets the first name of the contact.
		/// </summary>
		[
		Category("Data"), 
		Description("The first name of the contact."),
		DefaultValue("")
		]
		public string FirstName
		{
			get{return _firstName;}
			set{_firstName = value;}
		}

		/// <summary>
		/// Gets or sets the middle name of the contact.
		/// </summary>
		[
		Category("Data"), 
		Description("The middle name of the contact."),
		DefaultValue("")
		]
		public string MiddleName
		{
			get{return _middleName;}
			set{_middleName = value;}
		}

		/// <summary>
		/// Gets or sets the last name of the contact.
		/// </summary>
		[
		Category("Data"), 
		Description("The last name of the contact."),
		DefaultValue("")
		]
		public string LastName
		{
			get{return _lastName;}
			set{_lastName = value;}
		}

		/// <summary>
		/// Gets or sets the address of the contact.
		/// </summary>
		[
		Category("Data"), 
		Description("The address of the contact."),
		DefaultValue("")
		]
		public string Address
		{
			get{return _address;}
			set{_address = value;}
		}

		/// <summary>
		/// Gets or sets the phone of the contact.
		/// </summary>
		[
		Category("Data"), 
		Description("The phone of the contact."),
		DefaultValue("")
		]
		public string Phone
		{
			get{return _phone;}
			set{_phone = value;}
		}

		/// <summary>
		/// Gets or sets the e-mail address of the contact.
		/// </summary>
		[
		Category("Data"), 
		Description("The e-mail address of the contact."),
		DefaultValue("")
		]
		public string Email
		{
			get{return _email;}
			set{_email = value;}
		}

		private string _firstName;
		private string _middleName;
		private string _lastName;
		private string _address;
		private string _phone;
		private string _email;
	}

	/// <summary>
	/// A collection containing Contact objects.
	/// </summary>
	[System.Diagnostics.DebuggerDisplay("Count = {Count}")]
	public sealed class ContactCollection : ObservableCollection<Contact> 
	{
		/// <summary>
		/// Initializes a new instance of the ContactCollection class.
		/// </summary>
		public ContactCollection() : base()
		{
		}		

		/// <summary>
		/// Checks whether the collection contains certain item.
		/// </summary>
		/// <param name="contactId">The Id of the contact.</param>
		public bool Contains(string contactId)
		{
			return this[contactId] != null;
		}

		/// <summary>
		/// Gets the item with the specified identifier.
		/// </summary>
		public Contact this[string id]
		{
			get
			{
				foreach (Contact contact in this)
					if (contact.Id == id)
						return contact;
				return null;
			}
		}
	}

}

/// <summary>
/// Converts Resource objects to InstanceDescriptor, which
/// is required by the designers.
/// </summary>
internal class ResourceConverter<T> : TypeConverter where T : IxvoTran.Scheduling.Resource
{
	public ResourceConverter() : base()
	{
	}

	public override bool CanConvertTo(
		ITypeDescriptorContext context,
		System.Type destinationType)
	{
		if (destinationType == typeof(InstanceDescriptor))
			return true;
		
		return base.CanConvertTo(context, destinationType);
	}

	public override object ConvertTo(
		ITypeDescriptorContext context,
		System.Globalization.CultureInfo culture,
		object value,
		System.Type destinationType)
	{
		if (destinationType == typeof(InstanceDescriptor))
		{
			if (value is T)
			{
				ConstructorInfo info = typeof(T).GetConstructor(System.Type.EmptyTypes);
				if (info != null)
					return new InstanceDescriptor(info, null, false);
			}
		}
		
		return base.ConvertTo(context, culture, value, destinationType);
	}
}

/// <summary>
/// Converts Contact objects to InstanceDescriptor.
/// </summary>
[SuppressMessage("Microsoft.Design", "CA1812:AvoidUninstantiatedInternalClasses")]
internal class ContactConverter : ResourceConverter<IxvoTran.Scheduling.Contact>
{
	public ContactConverter()
	{
	}
}
