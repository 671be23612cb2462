/*
 * Defines a schedule resource that adds five address strings (address, country, city, state and
 * zip code) to what the base resource already stores. Each field goes through three persistence
 * paths: a binary writer and reader, an XML element, and ASP.NET view state. Each path handles the
 * base class first. Binary save and load must keep the same field order, while XML and view state
 * match values by key. The type converter declared at the end is attached through the class
 * attribute.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Text;
using System.Web.UI;
using System.IO;
using System.Xml;
using System.Web.Script.Serialization;

namespace IxvoTran.Scheduling
{
	using Converters;
	/// <summary>
	/// Specifies a location where a calendar event occurs.
	/// </summary>
	[ParseChildren(true), PersistChildren(false), TypeConverter(typeof(LocationConverter))]
    public class Location : Resource
    {
		/// <summary>
		/// The constructor sets all five fields to empty strings, matching the DefaultValue("")
		/// attributes on their properties; the setters also accept null.
		/// </summary>
		private string address;
		private string country;
		private string city;
		private string state;
		private string zipCode;

		/// <summary>
		/// Creates a new instance of the Location class.
		/// </summary>
		public Location()
		{
			// Each new instance gets an identifier generated from a fixed prefix read from the
			// string table.
			this.Id = UniqueIds.CreateId(StringTable.GetString(6731));
			address = "";
			country = "";
			city = "";
			state = "";
			zipCode = "";
		}

		public override void SaveTo(BinaryWriter writer, BinarySerializationContext context)
		{
			// The base fields are written first, and LoadFrom reads them first; the five strings
			// follow in the order LoadFrom expects, so reordering either method misaligns every
			// later value.
			base.SaveTo(writer, context);

			context.WriteString(address, writer);
			context.WriteString(country, writer);
			context.WriteString(city, writer);
			context.WriteString(state, writer);
			context.WriteString(zipCode, writer);
		}

		public override void LoadFrom(BinaryReader reader, BinarySerializationContext context)
		{
			base.LoadFrom(reader, context);

			address = context.ReadString(reader);
			country = context.ReadString(reader);
			city = context.ReadString(reader);
			state = context.ReadString(reader);
			zipCode = context.ReadString(reader);
		}

		public override void SaveTo(XmlElement element, XmlSerializationContext context)
		{
			base.SaveTo(element, context);

			// Each value is written under a key from the string table; LoadFrom reads the same
			// five keys, so changing a key here needs the same change there.
			context.WriteString(address, StringTable.GetString(1869), element);
			context.WriteString(country, StringTable.GetString(6608), element);
			context.WriteString(city, StringTable.GetString(6623), element);
			context.WriteString(state, StringTable.GetString(6632), element);
			context.WriteString(zipCode, StringTable.GetString(6643), element);
		}

		public override void LoadFrom(XmlElement element, XmlSerializationContext context)
		{
			base.LoadFrom(element, context);

			address = context.ReadString(StringTable.GetString(1869), element);
			country = context.ReadString(StringTable.GetString(6608), element);
			city = context.ReadString(StringTable.GetString(6623), element);
			state = context.ReadString(StringTable.GetString(6632), element);
			zipCode = context.ReadString(StringTable.GetString(6643), element);
		}

		/// <summary>
		/// Gets or sets the address of the location.
		/// </summary>
		[
		Category("Data"),
		DefaultValue(""),
		Description("The address of the location.")
        ]
		public string Address
		{
			get { return address; }
			set
			{
				address = value;
			}
		}

		/// <summary>
		/// Gets or sets the country of this location.
		/// </summary>
		[
		Category("Data"),
		DefaultValue(""),
		Description("The country of this location.")
        ]
		public string Country
		{
			get { return country; }
			set
			{
				country = value;
			}
		}

		/// <summary>
		/// Gets or sets the city of this location.
		/// </summary>
		[
		Category("Data"),
		DefaultValue(""),
		Description("The city of this location.")
        ]
		public string City
		{
			get { return city; }
			set
			{
				city = value;
			}
		}

		/// <summary>
		/// Gets or sets the state of this location.
		/// </summary>
		[
		Category("Data"),
		DefaultValue(""),
		Description("The state of this location.")
        ]
		public string State
		{
			get { return state; }
			set
			{
				state = value;
			}
		}

		/// <summary>
		/// Gets or sets the zip-code of this location.
		/// </summary>
		[
		Category("Data"),
		DefaultValue(""),
		Description("The zip-code of this location.")
        ]
		public string ZipCode
		{
			get { return zipCode; }
			set
			{
				zipCode = value;
			}
		}

		public override void LoadViewState(object state)
		{
			base.LoadViewState(state);

			// A field is overwritten only when its entry exists; because SaveViewState drops empty
			// values, an empty field keeps its current value after load instead of being reset.
			if (ViewState[StringTable.GetString(6658)] != null)
			{
				address = (string)ViewState[StringTable.GetString(6658)];
			}

			if (ViewState[StringTable.GetString(6673)] != null)
			{
				country = (string)ViewState[StringTable.GetString(6673)];
			}

			if (ViewState[StringTable.GetString(6690)] != null)
			{
				city = (string)ViewState[StringTable.GetString(6690)];
			}

			if (ViewState[StringTable.GetString(6701)] != null)
			{
				// The parameter named state hides the field, so this. is needed to assign the
				// field rather than the parameter.
				this.state = (string)ViewState[StringTable.GetString(6701)];
			}

			if (ViewState[StringTable.GetString(6714)] != null)
			{
				zipCode = (string)ViewState[StringTable.GetString(6714)];
			}
		}

		/// <summary>
		/// Each field is stored only when non-empty; an empty value removes any earlier ViewState
		/// entry, so LoadViewState does not restore it.
		/// </summary>
		public override object SaveViewState()
		{
			if (!string.IsNullOrEmpty(address))
			{
				ViewState[StringTable.GetString(6658)] = address;
			}
			else
			{
				ViewState.Remove(StringTable.GetString(6658));
			}

			if (!string.IsNullOrEmpty(country))
			{
				ViewState[StringTable.GetString(6673)] = country;
			}
			else
			{
				ViewState.Remove(StringTable.GetString(6673));
			}

			if (!string.IsNullOrEmpty(city))
			{
				ViewState[StringTable.GetString(6690)] = city;
			}
			else
			{
				ViewState.Remove(StringTable.GetString(6690));
			}

			if (!string.IsNullOrEmpty(state))
			{
				ViewState[StringTable.GetString(6701)] = state;
			}
			else
			{
				ViewState.Remove(StringTable.GetString(6701));
			}

			if (!string.IsNullOrEmpty(zipCode))
			{
				ViewState[StringTable.GetString(6714)] = zipCode;
			}
			else
			{
				ViewState.Remove(StringTable.GetString(6714));
			}

			// The ViewState entries are updated before the base method is called, and its result
			// is returned as this object's saved state.
			return base.SaveViewState();
		}

		public override string ToString()
		{
			// Returns the inherited Name, so none of the address fields appear in the text.
			return Name;
		}

		public override string ToString(IFormatProvider provider)
		{
			// The provider is ignored, so the result is the same as ToString().
			return ToString();
		}
	}
}
namespace Converters
{
	/// <summary>
	/// Adds no members; it closes the generic resource converter over Location so that the
	/// TypeConverter attribute on the class can name it.
	/// </summary>
	internal class LocationConverter : ResourceConverter<IxvoTran.Scheduling.Location> { }
}
