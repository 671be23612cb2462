using System.IO;
using System.Xml;
using System.Text;
using System.Diagnostics;
#if WPF
using IxvoTran.Json.Wpf;
#else
using IxvoTran.Json;
#endif

namespace IxvoTran.Scheduling
{
	/// <summary>
	/// Represents a resource that corresponds to a particular location.
	/// </summary>
	[System.ComponentModel.TypeConverter(typeof(LocationConverter))]
	public class Location : Resource
	{
		/// <summary>
		/// The five text fields start as empty strings and are written and read in this order by
		/// every binary, XML and JSON round trip.
		/// </summary>
		string address, country, city, state, zipCode;

		/// <summary>
		/// Initializes a new <see cref="Location"/> instance.
		/// </summary>
		public Location()
		{
			// Each new location gets a generated id with a fixed prefix, so two locations created
			// separately do not share an id unless one is assigned.
			Id = IdGenerator.NewIdWithPrefix(StringResources.GetString(5900));
			address = "";
			country = "";
			city = "";
			state = "";
			zipCode = "";
		}

		/// <summary>
		/// Saves the location into the specified <see cref="BinaryWriter"/>.
		/// </summary>
		/// <param name="writer">The <see cref="BinaryWriter"/> to save to.</param>
		/// <param name="context">The save context.</param>
		public override void SaveTo(BinaryWriter writer, BinarySerializationContext context)
		{
			// The base resource data is written first, and LoadFrom reads it first as well; the
			// fields after it must stay in the same order in both methods or the stream is
			// misread.
			base.SaveTo(writer, context);
			context.WriteString(address, writer);
			context.WriteString(country, writer);
			context.WriteString(city, writer);
			context.WriteString(state, writer);
			context.WriteString(zipCode, writer);
		}

		/// <summary>
		/// Loads the location from the specified <see cref="BinaryReader"/>.
		/// </summary>
		/// <param name="reader">The <see cref="BinaryReader"/> to load from.</param>
		/// <param name="context">The load context.</param>
		public override void LoadFrom(BinaryReader reader, BinarySerializationContext context)
		{
			// Reads must mirror SaveTo exactly: base data, then address, country, city, state and
			// zip code.
			base.LoadFrom(reader, context);
			address = context.ReadString(reader);
			country = context.ReadString(reader);
			city = context.ReadString(reader);
			state = context.ReadString(reader);
			zipCode = context.ReadString(reader);
		}

		/// <summary>
		/// Saves the location into the specified <see cref="XmlElement"/>.
		/// </summary>
		/// <param name="element">The <see cref="XmlElement"/> to save to.</param>
		/// <param name="context">The save context.</param>
		public override void SaveTo(XmlElement element, XmlSerializationContext context)
		{
			// Each field is stored under its own name, so the XML order matters less than in the
			// binary form, but the names must match those used in LoadFrom.
			base.SaveTo(element, context);
			context.WriteString(address, "address", element);
			context.WriteString(country, "country", element);
			context.WriteString(city, "city", element);
			context.WriteString(state, "state", element);
			context.WriteString(zipCode, "zipCode", element);
		}

		/// <summary>
		/// Loads the location from the specified <see cref="XmlElement"/>.
		/// </summary>
		/// <param name="element">The <see cref="XmlElement"/> to load from.</param>
		/// <param name="context">The load context.</param>
		public override void LoadFrom(XmlElement element, XmlSerializationContext context)
		{
			base.LoadFrom(element, context);
			address = context.ReadString("address", element);
			country = context.ReadString("country", element);
			city = context.ReadString("city", element);
			state = context.ReadString("state", element);
			zipCode = context.ReadString("zipCode", element);
		}

		/// <summary>
		/// Saves the location into the specified <see cref="JsonObject"/>.
		/// </summary>
		/// <param name="obj">The <see cref="JsonObject"/> to save to.</param>
		/// <param name="context">The JSON save context.</param>
		public override void SaveTo(JsonObject obj, JsonSerializationContext context)
		{
			base.SaveTo(obj, context);
			// Add is called once per key, so a key that the base SaveTo has already written would
			// be added a second time.
			obj.Add("address", address);
			obj.Add("country", country);
			obj.Add("city", city);
			obj.Add("state", state);
			obj.Add("zipCode", zipCode);
		}

		/// <summary>
		/// Loads the location from the specified <see cref="JsonObject"/>.
		/// </summary>
		/// <param name="obj">The <see cref="JsonObject"/> to load from.</param>
		/// <param name="context">The JSON load context.</param>
		public override void LoadFrom(JsonObject obj, JsonSerializationContext context)
		{
			base.LoadFrom(obj, context);
			// A key missing from the object or holding a non-string value is not defaulted to an
			// empty string here; whatever the cast produces is stored as is.
			address = (string)obj["address"];
			country = (string)obj["country"];
			city = (string)obj["city"];
			state = (string)obj["state"];
			zipCode = (string)obj["zipCode"];
		}

		/// <summary>
		/// Gets or sets the address of the location.
		/// </summary>
		[System.ComponentModel.Category("Data")]
		[System.ComponentModel.Description("The address of the location.")]
		[System.ComponentModel.DefaultValue("")]
		public string Address
		{
			get { return address; }
			set { address = value; }
		}

		/// <summary>
		/// Gets or sets the country of this location.
		/// </summary>
		[System.ComponentModel.Category("Data")]
		[System.ComponentModel.Description("The country of this location.")]
		[System.ComponentModel.DefaultValue("")]
		public string Country
		{
			get { return country; }
			set { country = value; }
		}

		/// <summary>
		/// Gets or sets the city of this location.
		/// </summary>
		[System.ComponentModel.Category("Data")]
		[System.ComponentModel.Description("The city of this location.")]
		[System.ComponentModel.DefaultValue("")]
		public string City
		{
			get { return city; }
			set { city = value; }
		}

		/// <summary>
		/// Gets or sets the state of this location.
		/// </summary>
		[System.ComponentModel.Category("Data")]
		[System.ComponentModel.Description("The state of this location.")]
		[System.ComponentModel.DefaultValue("")]
		public string State
		{
			get { return state; }
			set { state = value; }
		}

		/// <summary>
		/// Gets or sets the zip-code of this location.
		/// </summary>
		[System.ComponentModel.Category("Data")]
		[System.ComponentModel.Description("The zip-code of this location.")]
		[System.ComponentModel.DefaultValue("")]
		public string ZipCode
		{
			get { return zipCode; }
			set { zipCode = value; }
		}
	}

	/// <summary>
	/// Represents a collection of <see cref="Location"/> instances.
	/// </summary>
	[DebuggerDisplay("Count = {Count}")]
	public sealed class LocationCollection : ObservableCollection<Location>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="LocationCollection"/> class.
		/// </summary>
		public LocationCollection()
			: base()
		{
		}

		/// <summary>
		/// Gets a value indicating whether the <see cref="LocationCollection" />
		/// contains a <see cref="Location" /> with the specified id.
		/// </summary>
		/// <param name="locationId">The location id to look for.</param>
		public bool Contains(string locationId)
		{
			// This is a linear search by id, so its cost grows with the number of locations.
			return this[locationId] != null;
		}

		/// <summary>
		/// Gets the <see cref="Location"/> with the specified id.
		/// </summary>
		/// <value>The location to look for.</value>
		public Location this[string id]
		{
			get
			{
				foreach (Location l in this)
				{
					// The comparison is ordinal and case-sensitive, and the first location with a
					// matching id wins if ids repeat; a null id matches a location whose id is
					// null.
					if (l.Id == id)
						return l as Location;
				}
				// Null means no location has this id; the indexer never throws for an unknown id.
				return null;
			}
		}
	}
}

/// <summary>
/// The property grid and designer use this converter through the TypeConverter attribute on
/// Location.
/// </summary>
internal class LocationConverter : ResourceConverter<IxvoTran.Scheduling.Location>
{
	public LocationConverter()
	{
	}
}
