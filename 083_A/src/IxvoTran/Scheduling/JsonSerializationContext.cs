using IxvoTran.Json.Wpf;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;

namespace IxvoTran.Scheduling
{
	/// <summary>
	/// Defines data and methods used in JSON serialization of a Schedule.
	/// </summary>
	public class JsonSerializationContext : JsonContext
	{
		private Schedule schedule;
		private int fileVersion;

		/// <summary>
		/// Initializes a new instance of the JsonSerializationContext class.
		/// </summary>
		/// <param name="schedule">The serialized schedule.</param>
		/// <param name="fileVersion">The JSON file version.</param>
		public JsonSerializationContext(Schedule schedule, int fileVersion)
		{
			// Resources are written separately rather than inside each item.
			this.inplaceResources = false;
			this.schedule = schedule;
			this.fileVersion = fileVersion;
		}

		internal Item CreateItem(string qualifiedType) 
		{
			Item deserializedItem = null;
			string mappedTag = null;

			// Compute corresponding tag from serialized qualifiedType which
			// must be mapped from its running representation in the code 
			// using the TypeMap

			foreach (KeyValuePair<string, string> pair in TypeMap)
			{
				// TypeMap is keyed by class id with the serialized name as value, so loading
				// searches values linearly; the first matching key wins if names repeat.
				if (pair.Value == qualifiedType)
				{
					mappedTag = pair.Key;
					break;
				}
			}
			
			// An unmatched name leaves mappedTag null, so unknown names fail here before any
			// construction is tried.
			if (string.IsNullOrEmpty(mappedTag))
				throw new InvalidOperationException(qualifiedType +
					"isn't supported by this version of the schedule.");

			// A registered class with a parameterless constructor takes precedence; the schedule's
			// own factory is used only when none exists or the instance is not an Item.
			if (Schedule.itemTypes.ContainsKey(mappedTag))
			{
				ConstructorInfo constructor = Schedule.itemTypes[mappedTag].ClassType.GetConstructor(Type.EmptyTypes);
				if (constructor != null)
					deserializedItem = constructor.Invoke(new object[] { }) as Item;
			}

			if (deserializedItem == null)
				deserializedItem = schedule.CreateItemByName(mappedTag);
			
			if (deserializedItem == null)
				throw new InvalidOperationException(
					string.Format("Unknown item type '{0}'.", mappedTag));
			
			return deserializedItem;
		}

		internal Resource CreateResource(string qualifiedType) 
		{
			Resource deserializedItem = null;
			string mappedTag = null;

			// Compute corresponding tag from serialized qualifiedType which
			// must be mapped from its running representation in the code 
			// using the TypeMap

			foreach (KeyValuePair<string, string> pair in TypeMap)
			{
				if (pair.Value == qualifiedType)
				{
					mappedTag = pair.Key;
					break;
				}
			}
			
			if (string.IsNullOrEmpty(mappedTag))
				throw new InvalidOperationException(qualifiedType +
					"isn't supported by this version of the schedule.");

			// A registered class with a parameterless constructor takes precedence; the schedule's
			// own factory is used only when none exists or the instance is not a Resource.
			if (Schedule.itemTypes.ContainsKey(mappedTag))
			{
				ConstructorInfo constructor = Schedule.itemTypes[mappedTag].ClassType.GetConstructor(Type.EmptyTypes);
				if (constructor != null)
					deserializedItem = constructor.Invoke(new object[] { }) as Resource;
			}

			if (deserializedItem == null)
				deserializedItem = schedule.CreateResourceByName(mappedTag);
			
			if (deserializedItem == null)
				throw new InvalidOperationException(
					string.Format("Unknown resource type '{0}'.", mappedTag));
			
			return deserializedItem;
		}

		internal JsonObject SerializeResource(Resource resource)
		{
			if (schedule == null)
				throw new InvalidOperationException("Cannot save a null schedule.");

			JsonObject jval = new JsonObject();
			// The indexer throws for a type that was never registered, so the else branch runs
			// only for a registration stored as null.
			ClassInfo ext = Schedule.classMap[resource.GetType()];
			if (ext != null)
			{
				// Resources use "ItemClass" keys while items use "Class"; ReadResource and
				// ReadItem read back the same names.
				jval.Add("ItemClass", TypeMap[ext.ClassId].ToString());
				jval.Add("ItemClassVersion", ext.ClassVersion);
				resource.SaveTo(jval, this);
			}
			else
				throw new InvalidOperationException(
					resource.ToString() + " resource has unknown type.");
			return jval;
		}

		internal JsonObject SerializeItem(Item item)
		{
			if (schedule == null)
				throw new InvalidOperationException("Cannot save a null schedule.");
			
			JsonObject jval = new JsonObject();
			ClassInfo ext = Schedule.classMap[item.GetType()];
			if (ext != null)
			{
				jval.Add("Class", TypeMap[ext.ClassId].ToString());
				jval.Add("ClassVersion", ext.ClassVersion);
				item.SaveTo(jval, this);
			}
			else
				throw new InvalidOperationException(
					item.ToString() + " item has unknown type.");

			return jval;
		}

		public JsonValue WriteTag(object item, object tagValue, string propertyName) 
		{
			if (tagValue == null)
				return new JsonValue((object)null);
			JsonObject customRepresentation = new JsonObject();
			bool handled = false;
			if (schedule != null)
				handled = schedule.SerializeTag(item, tagValue, ref customRepresentation, this);
			if (!handled)
				return WriteObject(tagValue);
			else
				return customRepresentation;
		}

		internal Resource DeserializeResource(JsonObject jval, string defaultClass)
		{
			string itemClass = defaultClass;
			// The stored class name overrides defaultClass, which covers entries saved without
			// one.
			if (jval.ContainsKey("ItemClass"))
				itemClass = (string)jval["ItemClass"];
			Resource res = CreateResource(itemClass);
			res.LoadFrom(jval, this);
			return res;
		}
		
		internal Item DeserializeItem(JsonObject jval, string defaultClass)
		{
			string itemClass = defaultClass;
			if (jval.ContainsKey("Class"))
				itemClass = (string)jval["Class"];
			Item It = CreateItem(itemClass);
			It.LoadFrom(jval, this);
			return It;
		}
		
		/// <summary>
		/// Tick count of the Unix epoch, added to converted milliseconds in ReadDate.
		/// </summary>
		private static long toTicks = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).Ticks;

		public DateTime ReadDate(JsonValue value)
		{
			if (value.Value is string)
			{
				string s = (string)value.Value;
				long ticks = 0;
				if (long.TryParse(s, out ticks))
				{
					// The stored string counts milliseconds since 1970-01-01 UTC; 10000 ticks make
					// one millisecond, so "1000" becomes the epoch plus one second. The result
					// stays UTC, while the fallback below converts to local time.
					ticks = ticks * TimeSpan.TicksPerMillisecond + toTicks;
					return new DateTime(ticks, DateTimeKind.Utc);
				}
			}

			// Reached when the value is not a string or does not parse as a whole number; the cast
			// throws if the value holds no date.
			return ((DateTime?)value).Value.ToLocalTime();
		}

		public object ReadTag(object item, JsonValue tagValue, string propertyName) 
		{
			// Only a null reference returns early; a value other than a JSON object (JSON null, or a
			// string or number written by WriteObject) goes on to ReadObject without the handler.
			if (tagValue == null)
				return null;
			object userTag = null;
			bool handled = false;
			if (schedule != null && tagValue is JsonObject)
				handled = schedule.DeserializeTag(item, ref userTag, (JsonObject)tagValue, this);
			if (!handled)
				return ReadObject(tagValue);
			else
				return userTag;
		}

		private void RaiseCompleted(EventArgs e)
		{
			if (Completed != null)
				Completed(this, e);
		}

		/// <summary>
		/// Raises Completed once the whole schedule has been written or read.
		/// </summary>
		internal void RaiseCompleted()
		{
			RaiseCompleted(EventArgs.Empty);
		}

		public event EventHandler Completed;

		/// <summary>
		/// Gets the serialized schedule.
		/// </summary>
		public Schedule Schedule
		{
			get { return schedule; }
		}

		/// <summary>
		/// Gets or sets the JSON format version.
		/// </summary>
		public int FileVersion
		{
			get { return fileVersion; }
			internal set { fileVersion = value; }
		}
		public static int LatestFormat = 1;

		/// <summary>
		/// Shared by all contexts; keys are class ids and values are the names written to JSON.
		/// </summary>
		private static Dictionary<string, string> typeMap = new Dictionary<string, string>();
		internal static Dictionary<string, string> TypeMap
		{
			get { return typeMap; }
		}
	}

	/// <summary>
	/// Provides data for the OnSerializeTag and OnDeserializeTag events.
	/// </summary>
	/// <see cref="JsonSerializationContext"/>
	public class JsonSerializeTagEventArgs : EventArgs
	{
		private object obj;
		private object tag;
		private JsonObject repr;
		private JsonSerializationContext context;
		private bool done;

		internal JsonSerializeTagEventArgs(
			object obj, object tag, JsonObject repr, JsonSerializationContext context)
		{
			this.obj = obj;
			this.tag = tag;
			this.repr = repr;
			this.context = context;
			this.done = false;
		}

		/// <summary>
		/// Gets the object whose tag is being serialized.
		/// </summary>
		public object Object
		{
			get { return obj; }
		}

		/// <summary>
		/// Gets the tag object being serialized.
		/// </summary>
		public object Tag
		{
			get { return tag; }
			set { tag = value; }
		}

		/// <summary>
		/// Gets or sets the JSON representation of the tag.
		/// </summary>
		public JsonObject Representation
		{
			get { return repr; }
			set { repr = value; }
		}

		/// <summary>
		/// Gets or sets whether the tag has been handled in the event.
		/// </summary>
		public bool Handled
		{
			get { return done; }
			set { done = value; }
		}

		/// <summary>
		/// Gets the JsonSerializationContext.
		/// </summary>
		public JsonSerializationContext Context
		{
			get { return context; }
		}
	}
}
