// The schedule: items, resources and their persistence. Joined from the WebForms copy
// (116_IxvoTran/src/IxvoTran/Scheduling/Schedule.cs): the collections and their events, the
// class registration, the binary and XML file layout, the string forms and the schedule queries
// are ported from there; the view-state support is left out. The JSON persistence, the undo
// history (UndoManager, commands), the hidden items and the tag and factory hooks that the
// serialization contexts of this part call are written from their callers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
#if WPF
using IxvoTran.Json.Wpf;
#else
using IxvoTran.Json;
#endif

namespace IxvoTran.Scheduling
{
	/// <summary>
	/// Provides access to the schedule components and allows for loading and
	/// saving the schedule and registration of custom Item and Resource classes.
	/// </summary>
	public class Schedule : IDisposable
	{
		#region construction

		/// <summary>
		/// The current version of the persisted schedule data.
		/// </summary>
		public const int CurrentVersion = 7;

		private ItemCollection _items;
		private ItemCollection _hiddenItems;
		private TaskCollection _tasks;
		private ContactCollection _contacts;
		private ResourceCollection _resources;
		private LocationCollection _locations;
		private XmlOptions _xmlOptions;
		private UndoManager _undoManager;

		private bool isSuppressingEvents;

		/// <summary>
		/// Initializes a new instance of the Schedule class.
		/// </summary>
		public Schedule()
		{
			RegisterBuiltInClasses();

			isSuppressingEvents = false;

			_items = new ItemCollection();
			_items.CollectionChanged += OnItemsChanged;
			_items.ItemExceptionCreated += OnItemExceptionCreated;
			_items.ItemRecurrenceReset += OnItemRecurrenceReset;
			_items.ItemStartTimeChanged += OnItemStartTimeChanged;
			_items.ItemEndTimeChanged += OnItemEndTimeChanged;
			_items.ItemVisualsChanged += OnItemVisualsChanged;
			_items.ItemResourcesChanged += OnItemResourcesChanged;

			_hiddenItems = new ItemCollection(true);

			_tasks = new TaskCollection();
			_tasks.CollectionChanged += OnTasksChanged;

			_contacts = new ContactCollection();
			_contacts.CollectionChanged += OnContactsChanged;

			_resources = new ResourceCollection();
			_resources.CollectionChanged += OnResourcesChanged;

			_locations = new LocationCollection();
			_locations.CollectionChanged += OnLocationsChanged;

			_xmlOptions = new XmlOptions();
			_undoManager = new UndoManager(this);
		}

		// Registers the built-in item and resource classes
		private static void RegisterBuiltInClasses()
		{
			// A type is registered only when it is missing. This lets every new Schedule call this
			// without tripping the "already registered" check.
			lock (classMap)
			{
				if (!classMap.ContainsKey(typeof(Appointment)))
					RegisterItemClass(typeof(Appointment), "2081c311-3ff7-4ce9-85e9-56e1fa72f6e4", 1);
				if (!classMap.ContainsKey(typeof(Resource)))
					RegisterResourceClass(typeof(Resource), "a386b94c-e64b-4401-ac8e-16280d6bacf7", 1);
				if (!classMap.ContainsKey(typeof(Contact)))
					RegisterResourceClass(typeof(Contact), "60d3321b-ca04-456c-8ad6-876c7c3609eb", 1);
				if (!classMap.ContainsKey(typeof(Location)))
					RegisterResourceClass(typeof(Location), "844ded90-fe20-44ff-9494-8d574c88a99b", 1);
				if (!classMap.ContainsKey(typeof(Task)))
					RegisterResourceClass(typeof(Task), "6bb45d41-9554-4410-9d2f-cfd2d1c40965", 1);
			}
		}

		#endregion

		#region serialization

		/// <summary>
		/// The registered classes by type. The binary context reads this map as classMap, the XML
		/// context as IdentifiableClasses and the JSON context as itemTypeMap.
		/// </summary>
		internal static readonly Dictionary<Type, ClassInfo> classMap =
			new Dictionary<Type, ClassInfo>();

		/// <summary>
		/// The registered classes by class id.
		/// </summary>
		internal static readonly Dictionary<string, ClassInfo> itemTypes =
			new Dictionary<string, ClassInfo>();

		internal static Dictionary<Type, ClassInfo> IdentifiableClasses
		{
			get { return classMap; }
		}

		internal static Dictionary<Type, ClassInfo> itemTypeMap
		{
			get { return classMap; }
		}

		/// <summary>
		/// Called to implement IDisposable.Dispose
		/// </summary>
		public void Dispose()
		{
		}

		/// <summary>
		/// Saves schedule data to the specified file.
		/// </summary>
		/// <param name="fileName">The file to write the data to.</param>
		/// <param name="contentType">Specifies the type of the output data.</param>
		public void SaveTo(string fileName, ContentType contentType)
		{
#if !WPF
			if (contentType == ContentType.Binary)
			{
				using (Stream stream = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.None))
					SaveToStream(stream);
			}
			else
#endif
			if (contentType == ContentType.Xml)
			{
				XmlDocument doc = new XmlDocument();
				SaveToXml(doc);
				doc.Save(fileName);
			}
			else if (contentType == ContentType.Json)
			{
				File.WriteAllText(fileName, SaveToJson(), Encoding.UTF8);
			}
		}

		/// <summary>
		/// Loads schedule data from the specified file.
		/// </summary>
		/// <param name="fileName">Contains the input data.</param>
		/// <param name="contentType">Specifies the type of the input data.</param>
		public void LoadFrom(string fileName, ContentType contentType)
		{
#if !WPF
			if (contentType == ContentType.Binary)
			{
				using (Stream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
					LoadFromStream(stream);
			}
			else
#endif
			if (contentType == ContentType.Xml)
			{
				XmlDocument doc = new XmlDocument();
				// With no resolver, external entities and DTDs referenced by the document are not
				// fetched while loading.
				doc.XmlResolver = null;
				doc.Load(fileName);
				LoadFromXml(doc);
			}
			else if (contentType == ContentType.Json)
			{
				LoadFromJson(File.ReadAllText(fileName, Encoding.UTF8));
			}
		}

		/// <summary>
		/// Saves all schedule items and resources to a binary stream.
		/// </summary>
		/// <param name="stream">Binary stream to save the schedule items and resources to.</param>
		public void SaveToStream(Stream stream)
		{
			BinaryWriter bw = new BinaryWriter(stream);

			// The three-character signature and the version open every binary stream.
			// LoadFromStream rejects input that does not start with them.
			bw.Write('F');
			bw.Write('S');
			bw.Write('*');
			bw.Write(Schedule.CurrentVersion);

			BinarySerializationContext context = new BinarySerializationContext(this, CurrentVersion);

			// This write order is the file layout that LoadFromStream expects.
			bw.Write(_contacts.Count);
			foreach (Contact contact in _contacts)
				context.WriteResource(contact, bw);

			bw.Write(_resources.Count);
			foreach (Resource res in _resources)
				context.WriteResource(res, bw);

			bw.Write(_locations.Count);
			foreach (Location loc in _locations)
				context.WriteResource(loc, bw);

			bw.Write(_tasks.Count);
			foreach (Task task in _tasks)
				context.WriteResource(task, bw);

			bw.Write(_items.Count);
			foreach (Item item in _items)
				context.WriteItem(item, bw);

			// Only the stream is flushed here. The BinaryWriter is not disposed, so the caller's
			// stream stays open.
			bw.Flush();
			context.RaiseCompleted();
		}

		/// <summary>
		/// Loads all schedule items and resources from a binary stream.
		/// </summary>
		/// <param name="stream">Binary stream to load the schedule items and resources from.</param>
		public void LoadFromStream(Stream stream)
		{
			BinaryReader br = new BinaryReader(stream);

			// BinaryWriter writes these ASCII characters one byte each, so reading three chars
			// matches the three written by SaveToStream.
			string sig = new string(br.ReadChars(3));
			if (sig != "FS*")
				throw new FileLoadException("Invalid file signature.");

			int version = br.ReadInt32();
			// Only versions 4 through CurrentVersion are accepted. Anything older or newer throws
			// before any collection is cleared, so the current contents survive.
			if (version > Schedule.CurrentVersion || version <= 3)
				throw new FileLoadException("Unsupported version.");

			// improves performance dramatically
			isSuppressingEvents = true;

			try
			{
				// Versions 4 and 5 carry a table of class names and versions. It is read only to
				// move the stream past it, and the values are discarded.
				if (version <= 5)
				{
					int types = br.ReadInt32();
					for (int i = 0; i < types; i++)
					{
						br.ReadString();
						br.ReadInt32();
					}
				}

				BinarySerializationContext context = new BinarySerializationContext(this, version);

				// The sections are read in the order SaveToStream writes them: contacts,
				// resources, locations, tasks, then items.
				_contacts.Clear();
				int count = br.ReadInt32();
				for (int i = 0; i < count; i++)
					_contacts.Add(context.ReadResource(br) as Contact);

				_resources.Clear();
				count = br.ReadInt32();
				for (int i = 0; i < count; i++)
					_resources.Add(context.ReadResource(br));

				_locations.Clear();
				count = br.ReadInt32();
				for (int i = 0; i < count; i++)
					_locations.Add(context.ReadResource(br) as Location);

				_tasks.Clear();
				count = br.ReadInt32();
				for (int i = 0; i < count; i++)
					_tasks.Add(context.ReadResource(br) as Task);

				// Items are read last, after every kind of resource has been loaded.
				_items.Clear();
				_hiddenItems.Clear();
				count = br.ReadInt32();
				for (int i = 0; i < count; i++)
					_items.Add(context.ReadItem(br));

				context.RaiseCompleted();
			}
			finally
			{
				isSuppressingEvents = false;
				OnChanged(EventArgs.Empty);
			}
		}

#if XAMARIN
		/// <summary>
		/// Saves all schedule items and resources as the root of an XML document (the Xamarin.Forms
		/// Calendar's SaveToXml awaits it).
		/// </summary>
		public System.Threading.Tasks.Task SaveToXml(System.Xml.Linq.XDocument document)
		{
			XmlDocument doc = new XmlDocument();
			SaveToXml(doc);
			document.Add(System.Xml.Linq.XElement.Parse(doc.DocumentElement.OuterXml));
			return System.Threading.Tasks.Task.FromResult(0);
		}

#endif
		/// <summary>
		/// Saves all schedule items and resources to an XML document.
		/// </summary>
		/// <param name="document">Document to save the schedule items and resources to.</param>
		public void SaveToXml(XmlDocument document)
		{
			// The root element name and the Version attribute are what LoadFromXml looks for, so
			// they must stay in step with it.
			XmlElement scheduleData = document.CreateElement("IxvoTran.Scheduling");
			scheduleData.SetAttribute("Version", Schedule.CurrentVersion.ToString());
			document.AppendChild(scheduleData);
			XmlSerializationContext context = new XmlSerializationContext(this, CurrentVersion, document);

			XmlElement contacts = context.AddChildElement("Contacts", scheduleData);
			foreach (Contact contact in _contacts)
				context.SaveResource(contact, contacts, "Contact");

			XmlElement resources = context.AddChildElement("Resources", scheduleData);
			foreach (Resource res in _resources)
				context.SaveResource(res, resources, "Resource");

			XmlElement locations = context.AddChildElement("Locations", scheduleData);
			foreach (Location res in _locations)
				context.SaveResource(res, locations, "Location");

			XmlElement tasks = context.AddChildElement("Tasks", scheduleData);
			foreach (Task task in _tasks)
				context.SaveResource(task, tasks, "Task");

			XmlElement items = context.AddChildElement("Items", scheduleData);
			foreach (Item item in _items)
				context.SaveItem(item, items, "Item");

			// Images are collected while resources and items are written, so they are emitted
			// after them.
			XmlElement embeddedData = context.AddChildElement("EmbeddedData", scheduleData);
			context.WriteImages(embeddedData);

			context.RaiseCompleted();
		}

		/// <summary>
		/// Loads all schedule items and resources from an XML document.
		/// </summary>
		/// <param name="document">Document to load the schedule items and resources from.</param>
		public void LoadFromXml(XmlDocument document)
		{
			XmlElement scheduleData = ScheduleHelpers.SelectSingleElement(document, "IxvoTran.Scheduling");
			if (scheduleData == null)
				throw new FileLoadException("Invalid file format.");

			int version;
			// The version may be stored either as an attribute or as a child element. The
			// attribute is checked first.
			if (!scheduleData.HasAttribute("Version"))
				version = StringValueConverter.ParseInt(ScheduleHelpers.SelectSingleElement(scheduleData, "Version").InnerText);
			else
				version = StringValueConverter.ParseInt(scheduleData.GetAttribute("Version"));

			// Only versions 4 through CurrentVersion are accepted. Anything outside that range
			// throws before any collection is cleared.
			if (version > Schedule.CurrentVersion || version <= 3)
				throw new FileLoadException("Unsupported version.");

			// improves performance dramatically
			isSuppressingEvents = true;

			try
			{
				XmlSerializationContext context =
					new XmlSerializationContext(this, version, document);

				// The embedded data section is optional. When it is present, it is read before any
				// resource or item.
				XmlElement embeddedData = ScheduleHelpers.SelectSingleElement(scheduleData, "EmbeddedData");
				if (embeddedData != null)
					context.ReadImages(embeddedData);

				// Each section takes every child element whatever its name.
				_contacts.Clear();
				foreach (XmlElement child in ChildElements(scheduleData, "Contacts"))
					_contacts.Add(context.ReadResource(child) as Contact);

				_resources.Clear();
				foreach (XmlElement child in ChildElements(scheduleData, "Resources"))
					_resources.Add(context.ReadResource(child));

				_locations.Clear();
				foreach (XmlElement child in ChildElements(scheduleData, "Locations"))
					_locations.Add(context.ReadResource(child) as Location);

				_tasks.Clear();
				foreach (XmlElement child in ChildElements(scheduleData, "Tasks"))
					_tasks.Add(context.ReadResource(child) as Task);

				_items.Clear();
				_hiddenItems.Clear();
				foreach (XmlElement child in ChildElements(scheduleData, "Items"))
					_items.Add(context.ReadItem(child));

				context.RaiseCompleted();
			}
			finally
			{
				isSuppressingEvents = false;
				OnChanged(EventArgs.Empty);
			}
		}

		private static List<XmlElement> ChildElements(XmlElement parent, string sectionName)
		{
			List<XmlElement> result = new List<XmlElement>();
			XmlElement section = ScheduleHelpers.SelectSingleElement(parent, sectionName);
			if (section != null)
				foreach (XmlNode node in section.ChildNodes)
					if (node is XmlElement)
						result.Add((XmlElement)node);
			return result;
		}

		/// <summary>
		/// Saves all schedule items and resources to a JSON string.
		/// </summary>
		public string SaveToJson()
		{
			JsonSerializationContext context = new JsonSerializationContext(this, CurrentVersion);
			JsonObject scheduleData = new JsonObject();
			scheduleData.Add("Version", CurrentVersion);

			// Same sections and order as the binary and XML layouts.
			scheduleData.Add("Contacts", SerializeResources(context, _contacts));
			scheduleData.Add("Resources", SerializeResources(context, _resources));
			scheduleData.Add("Locations", SerializeResources(context, _locations));
			scheduleData.Add("Tasks", SerializeResources(context, _tasks));

			System.Collections.ArrayList items = new System.Collections.ArrayList();
			foreach (Item item in _items)
				items.Add(context.SerializeItem(item));
			scheduleData.Add("Items", new JsonValue(items));

			context.RaiseCompleted();
			return scheduleData.ToString();
		}

		private static JsonValue SerializeResources<T>(JsonSerializationContext context, IEnumerable<T> resources)
			where T : Resource
		{
			System.Collections.ArrayList list = new System.Collections.ArrayList();
			foreach (T resource in resources)
				list.Add(context.SerializeResource(resource));
			return new JsonValue(list);
		}

		/// <summary>
		/// Loads all schedule items and resources from a JSON string.
		/// </summary>
		public void LoadFromJson(string json)
		{
			JsonObject scheduleData = JsonValue.Parse(json) as JsonObject;
			if (scheduleData == null)
				throw new FileLoadException("Invalid file format.");

			int version = scheduleData.GetValue("Version") != null ? (int)scheduleData["Version"] : CurrentVersion;
			if (version > Schedule.CurrentVersion || version <= 3)
				throw new FileLoadException("Unsupported version.");

			isSuppressingEvents = true;

			try
			{
				JsonSerializationContext context = new JsonSerializationContext(this, version);

				_contacts.Clear();
				foreach (JsonObject obj in Section(scheduleData, "Contacts"))
					_contacts.Add(context.DeserializeResource(obj, "Contact") as Contact);

				_resources.Clear();
				foreach (JsonObject obj in Section(scheduleData, "Resources"))
					_resources.Add(context.DeserializeResource(obj, "Resource"));

				_locations.Clear();
				foreach (JsonObject obj in Section(scheduleData, "Locations"))
					_locations.Add(context.DeserializeResource(obj, "Location") as Location);

				_tasks.Clear();
				foreach (JsonObject obj in Section(scheduleData, "Tasks"))
					_tasks.Add(context.DeserializeResource(obj, "Task") as Task);

				_items.Clear();
				_hiddenItems.Clear();
				foreach (JsonObject obj in Section(scheduleData, "Items"))
					_items.Add(context.DeserializeItem(obj, "Appointment"));

				context.RaiseCompleted();
			}
			finally
			{
				isSuppressingEvents = false;
				OnChanged(EventArgs.Empty);
			}
		}

		private static System.Collections.ArrayList Section(JsonObject scheduleData, string name)
		{
			JsonValue value = scheduleData.GetValue(name);
			if (value == null)
				return new System.Collections.ArrayList();
			return value.ToArrayList();
		}

		/// <summary>
		/// Saves all schedule items and resources to a string.
		/// </summary>
		/// <param name="contentType">Specifies how to serialize the schedule items and resources.</param>
		public string SaveToString(ContentType contentType)
		{
#if !WPF
			if (contentType == ContentType.Binary)
			{
				MemoryStream ms = new MemoryStream();
				SaveToStream(ms);
				// Position after saving is the number of bytes written. GetBuffer returns the
				// whole internal buffer, which can be longer, so only the first count bytes are
				// encoded.
				int count = (int)ms.Position;
				byte[] buffer = ms.GetBuffer();
				StringBuilder builder = new StringBuilder(2 * count + 1);
				for (int i = 0; i < count; i++)
					builder.AppendFormat("{0:X2}", buffer[i]);

				// The terminator makes the length odd. LoadFromString halves the length with
				// integer division, so the trailing character is never parsed.
				builder.Append('\0');	// mark the end of the string
				return builder.ToString();
			}
			else
#endif
			if (contentType == ContentType.Xml)
			{
				XmlDocument doc = new XmlDocument();
				SaveToXml(doc);
				StringWriter writer = new StringWriter();
				doc.Save(writer);
				return writer.ToString();
			}
			else if (contentType == ContentType.Json)
			{
				return SaveToJson();
			}
			return "";
		}

		/// <summary>
		/// Loads schedule data from the specified string.
		/// </summary>
		/// <param name="content">Contains the input data.</param>
		/// <param name="contentType">Specifies the type of the input data.</param>
		public void LoadFromString(string content, ContentType contentType)
		{
#if !WPF
			if (contentType == ContentType.Binary)
			{
				// An odd trailing character is dropped. byte.Parse throws on any pair that is not
				// hex.
				int byteSz = content.Length / 2;
				byte[] buffer = new byte[byteSz];
				for (int i = 0; i < byteSz; i++)
				{
					string hexByte = content.Substring(i * 2, 2);
					buffer[i] = byte.Parse(hexByte, System.Globalization.NumberStyles.HexNumber);
				}

				using (MemoryStream ms = new MemoryStream(buffer))
					LoadFromStream(ms);
			}
			else
#endif
			if (contentType == ContentType.Xml)
			{
				XmlDocument doc = new XmlDocument();
				doc.XmlResolver = null;
				doc.LoadXml(content);
				LoadFromXml(doc);
			}
			else if (contentType == ContentType.Json)
			{
				LoadFromJson(content);
			}
		}

		/// <summary>
		/// Registers a class for persistency.
		/// </summary>
		/// <param name="itemClass">Must be a class that derives from Item.</param>
		public static void RegisterItemClass(Type itemClass, string classId, int classVersion)
		{
			if (!typeof(Item).IsAssignableFrom(itemClass))
				throw new ArgumentException("The class must derive from Item.");
			RegisterClass(itemClass, classId, classVersion);
		}

		/// <summary>
		/// Registers a class for persistency.
		/// </summary>
		/// <param name="resourceClass">Must be a class that derives from Resource.</param>
		public static void RegisterResourceClass(Type resourceClass, string classId, int classVersion)
		{
			if (!typeof(Resource).IsAssignableFrom(resourceClass))
				throw new ArgumentException("The class must derive from Resource.");
			RegisterClass(resourceClass, classId, classVersion);
		}

		private static void RegisterClass(Type classType, string classId, int classVersion)
		{
			lock (typeof(Schedule))
			{
				// Registration rejects any type without a public parameterless constructor.
				if (classType.GetConstructor(System.Type.EmptyTypes) == null)
					throw new ArgumentException("The class must have parameterless constructor.");
				// Type and id must both be unique. Both maps are filled together, so an entry is
				// in either both or neither.
				if (classMap.ContainsKey(classType))
					throw new InvalidOperationException("Class already registered.");
				if (itemTypes.ContainsKey(classId))
					throw new InvalidOperationException("Another class with the same id is already registered.");

				ClassInfo info = new ClassInfo(classType, classId, classVersion);
				classMap.Add(classType, info);
				itemTypes.Add(classId, info);
				// The JSON form names a class by its type key; the key read back is looked up
				// there to find the class id again.
				JsonSerializationContext.TypeMap[classId] = classId;
			}
		}

		/// <summary>
		/// Deregisters a class for persistency.
		/// </summary>
		/// <param name="classType">Must be a class that derives from Item
		/// or Resource and has been registered previously.</param>
		public static void UnregisterClass(Type classType)
		{
			if (!classMap.ContainsKey(classType))
				throw new InvalidOperationException("Specified type is not registered.");
			// The five built-in types stay registered for the life of the process.
			if (classType == typeof(Appointment) ||
				classType == typeof(Resource) ||
				classType == typeof(Contact) ||
				classType == typeof(Location) ||
				classType == typeof(Task))
				throw new InvalidOperationException("Built-in classes cannot be unregistered.");

			lock (typeof(Schedule))
			{
				ClassInfo info = classMap[classType];
				classMap.Remove(info.ClassType);
				itemTypes.Remove(info.ClassId);
				JsonSerializationContext.TypeMap.Remove(info.ClassId);
			}
		}

		/// <summary>
		/// Determines if the specified class can be persisted.
		/// </summary>
		public static bool IsClassRegistered(Type classType)
		{
			return classMap.ContainsKey(classType);
		}

		/// <summary>
		/// Determines if the specified class can be persisted.
		/// </summary>
		public static bool IsClassRegistered(string classId)
		{
			return itemTypes.ContainsKey(classId);
		}

		/// <summary>
		/// The instance is whatever an InstantiateItem handler places in the event args. It stays
		/// null if no handler sets it.
		/// </summary>
		internal Item CreateItemByName(string classId)
		{
			InstantiateItemEventArgs e = new InstantiateItemEventArgs(classId);
			OnInstantiateItem(e);
			return e.Item;
		}

		internal Resource CreateResourceByName(string classId)
		{
			InstantiateResourceEventArgs e = new InstantiateResourceEventArgs(classId);
			OnInstantiateResource(e);
			return e.Resource;
		}

		internal Item CreateUserItem(string className)
		{
			return CreateItemByName(className);
		}

		internal Resource CreateUserResource(string className)
		{
			return CreateResourceByName(className);
		}

		/// <summary>
		/// Gives the handlers of SerializeTag the chance to write the tag of an item or resource
		/// into the element. Returns whether a handler did.
		/// </summary>
		internal bool SaveTag(object container, object tag, XmlElement element, XmlSerializationContext context)
		{
			SerializeTagEventArgs e = new SerializeTagEventArgs(container, tag, element, context);
			OnSerializeTag(e);
			return e.Handled;
		}

		/// <summary>
		/// The tag is passed by reference. The handler's value replaces the caller's tag even when
		/// Handled stays false.
		/// </summary>
		internal bool LoadTag(object container, ref object tag, XmlElement element, XmlSerializationContext context)
		{
			SerializeTagEventArgs e = new SerializeTagEventArgs(container, tag, element, context);
			OnDeserializeTag(e);
			tag = e.Tag;
			return e.Handled;
		}

		internal bool SerializeTag(object container, object tag, ref JsonObject representation, JsonSerializationContext context)
		{
			JsonSerializeTagEventArgs e = new JsonSerializeTagEventArgs(container, tag, representation, context);
			OnJsonSerializeTag(e);
			representation = e.Representation;
			return e.Handled;
		}

		internal bool DeserializeTag(object container, ref object tag, JsonObject representation, JsonSerializationContext context)
		{
			JsonSerializeTagEventArgs e = new JsonSerializeTagEventArgs(container, tag, representation, context);
			OnJsonDeserializeTag(e);
			tag = e.Tag;
			return e.Handled;
		}

		#endregion

		#region object model

		/// <summary>
		/// Removes all items and resources.
		/// </summary>
		public void Clear()
		{
			_items.Clear();
			_hiddenItems.Clear();
			_tasks.Clear();
			_locations.Clear();
			_contacts.Clear();
			_resources.Clear();
		}

		/// <summary>
		/// Handlers always receive EventArgs.Empty, whatever is passed in.
		/// </summary>
		private void OnChanged(EventArgs e)
		{
			if (Changed != null)
				Changed(this, EventArgs.Empty);
		}

		/// <summary>
		/// Collection changes are forwarded as Changed and ItemsChanged only outside a load.
		/// </summary>
		private void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs<Item> e)
		{
			if (isSuppressingEvents)
				return;

			if (ItemsChanged != null)
				ItemsChanged(this, new ItemsChangedEventArgs(e.Action, e.NewItems, e.OldItems));
			OnChanged(EventArgs.Empty);
		}

		private void OnTasksChanged(object sender, NotifyCollectionChangedEventArgs<Task> e)
		{
			if (!isSuppressingEvents)
				OnChanged(EventArgs.Empty);
		}

		private void OnContactsChanged(object sender, NotifyCollectionChangedEventArgs<Contact> e)
		{
			if (!isSuppressingEvents)
				OnChanged(EventArgs.Empty);
		}

		private void OnResourcesChanged(object sender, NotifyCollectionChangedEventArgs<Resource> e)
		{
			if (!isSuppressingEvents)
				OnChanged(EventArgs.Empty);
		}

		private void OnLocationsChanged(object sender, NotifyCollectionChangedEventArgs<Location> e)
		{
			if (!isSuppressingEvents)
				OnChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Occurs when an exception is added to a recurrent item.
		/// </summary>
		protected virtual void OnExceptionCreated(ItemEventArgs e)
		{
			if (ExceptionCreated != null)
				ExceptionCreated(this, e);
		}

		/// <summary>
		/// Occurs when a recurrent item's pattern is changed in such a way that
		/// existing exceptions must become invalid.
		/// </summary>
		protected virtual void OnRecurrenceReset(ItemEventArgs e)
		{
			if (RecurrenceReset != null)
				RecurrenceReset(this, e);
		}

		/// <summary>
		/// Occurs when an item's start time is modified.
		/// </summary>
		protected virtual void OnItemStartTimeChanged(ItemTimeEventArgs e)
		{
			if (ItemStartTimeChanged != null)
				ItemStartTimeChanged(this, e);
		}

		/// <summary>
		/// Occurs when an item's end time is modified.
		/// </summary>
		protected virtual void OnItemEndTimeChanged(ItemTimeEventArgs e)
		{
			if (ItemEndTimeChanged != null)
				ItemEndTimeChanged(this, e);
		}

		/// <summary>
		/// Occurs when one of an item's properties that has an effect on its visuals is modified.
		/// </summary>
		protected virtual void OnItemVisualsChanged(ItemEventArgs e)
		{
			if (ItemVisualsChanged != null)
				ItemVisualsChanged(this, e);
		}

		/// <summary>
		/// Occurs when the resources, contacts, location or task of an item are modified.
		/// </summary>
		protected virtual void OnItemResourceChanged(ItemEventArgs e)
		{
			if (ItemResourceChanged != null)
				ItemResourceChanged(this, e);
		}

		/// <summary>
		/// Occurs when a schedule item instance of custom class must be created.
		/// </summary>
		protected virtual void OnInstantiateItem(InstantiateItemEventArgs e)
		{
			if (InstantiateItem != null)
				InstantiateItem(this, e);
		}

		/// <summary>
		/// Occurs when a resource instance of custom class must be created.
		/// </summary>
		protected virtual void OnInstantiateResource(InstantiateResourceEventArgs e)
		{
			if (InstantiateResource != null)
				InstantiateResource(this, e);
		}

		/// <summary>
		/// Occurs when the tag of an item or resource must be serialized to XML.
		/// </summary>
		protected virtual void OnSerializeTag(SerializeTagEventArgs e)
		{
			if (XmlSerializeTag != null)
				XmlSerializeTag(this, e);
		}

		/// <summary>
		/// Occurs when the tag of an item or resource must be deserialized from XML.
		/// </summary>
		protected virtual void OnDeserializeTag(SerializeTagEventArgs e)
		{
			if (XmlDeserializeTag != null)
				XmlDeserializeTag(this, e);
		}

		/// <summary>
		/// Occurs when the tag of an item or resource must be serialized to JSON.
		/// </summary>
		protected virtual void OnJsonSerializeTag(JsonSerializeTagEventArgs e)
		{
			if (JsonSerializeTag != null)
				JsonSerializeTag(this, e);
		}

		/// <summary>
		/// Occurs when the tag of an item or resource must be deserialized from JSON.
		/// </summary>
		protected virtual void OnJsonDeserializeTag(JsonSerializeTagEventArgs e)
		{
			if (JsonDeserializeTag != null)
				JsonDeserializeTag(this, e);
		}

		private void OnItemVisualsChanged(object sender, ItemEventArgs e)
		{
			OnItemVisualsChanged(e);
		}

		private void OnItemResourcesChanged(object sender, ItemEventArgs e)
		{
			OnItemResourceChanged(e);
		}

		private void OnItemExceptionCreated(object sender, ItemEventArgs e)
		{
			OnExceptionCreated(e);
		}

		private void OnItemRecurrenceReset(object sender, ItemEventArgs e)
		{
			OnRecurrenceReset(e);
		}

		private void OnItemStartTimeChanged(object sender, ItemTimeEventArgs e)
		{
			OnItemStartTimeChanged(e);
		}

		private void OnItemEndTimeChanged(object sender, ItemTimeEventArgs e)
		{
			OnItemEndTimeChanged(e);
		}

		/// <summary>
		/// Drops the exceptions of the recurrence of the specified item, so that every occurrence
		/// follows the pattern again.
		/// </summary>
		public void ResetRecurrence(Item item)
		{
			if (item != null && item.Recurrence != null)
				item.Recurrence.ClearExceptions();
		}

		#endregion

		#region undo

		/// <summary>
		/// Executes the command and records it in the undo history.
		/// </summary>
		public void ExecuteCommand(Command command)
		{
			_undoManager.ExecuteAndRecord(command);
		}

		/// <summary>
		/// Starts grouping the commands executed from now on into one undoable step.
		/// </summary>
		public void StartCompositeOperation()
		{
			_undoManager.BeginComposite();
		}

		/// <summary>
		/// Ends a group started by StartCompositeOperation and records it as one step.
		/// </summary>
		public void CommitCompositeOperation()
		{
			_undoManager.CommitComposite();
		}

		/// <summary>
		/// Ends a group started by StartCompositeOperation without recording it.
		/// </summary>
		public void CancelCompositeOperation()
		{
			_undoManager.EndComposite(false);
		}

		/// <summary>
		/// Returns a command that records the current values of the item; executed after the item
		/// was changed, it records the change for undo.
		/// </summary>
		public ChangeItemCommand BeginChangeItem(Item item)
		{
			return new ChangeItemCommand(this, item);
		}

		// The names the in-place editing of the calendar gives to BeginChangeItem and to executing
		// the command once the edit is applied.
		internal ChangeItemCommand CreateChangeCommand(Item item)
		{
			return BeginChangeItem(item);
		}

		internal void CommitModificationState(Command command)
		{
			ExecuteCommand(command);
		}

		/// <summary>
		/// Undoes the last recorded step.
		/// </summary>
		public void Undo()
		{
			_undoManager.Undo();
		}

		/// <summary>
		/// Redoes the last undone step.
		/// </summary>
		public void Redo()
		{
			_undoManager.Redo();
		}

		/// <summary>
		/// Gets whether there is a step to undo.
		/// </summary>
		public bool CanUndo
		{
			get { return _undoManager.CanUndo; }
		}

		/// <summary>
		/// Gets whether there is a step to redo.
		/// </summary>
		public bool CanRedo
		{
			get { return _undoManager.CanRedo; }
		}

		/// <summary>
		/// Inserts the item into the Items collection at the index (at the end if the index is
		/// out of range).
		/// </summary>
		internal void InsertItem(Item item, int index)
		{
			if (index < 0 || index > _items.Count)
				_items.Add(item);
			else
				_items.Insert(index, item);
		}

		/// <summary>
		/// Removes the item from the Items collection.
		/// </summary>
		internal void RemoveItem(Item item, int index)
		{
			if (index >= 0 && index < _items.Count && _items[index] == item)
				_items.RemoveAt(index);
			else
				_items.Remove(item);
		}

		internal void RaiseUndone(Command command)
		{
			if (Undone != null)
				Undone(this, new UndoEventArgs(command));
		}

		internal void RaiseRedone(Command command)
		{
			if (Redone != null)
				Redone(this, new UndoEventArgs(command));
		}

		#endregion

		#region schedule methods

		/// <summary>
		/// Gets all schedule items that overlap with the specified time period, the occurrences of
		/// recurring items included.
		/// </summary>
		public ItemCollection GetAllItems(DateTime startTime, DateTime endTime)
		{
			ItemCollection result = new ItemCollection(true);
			foreach (Item item in _items)
			{
				if (item.RecurrenceState == RecurrenceState.Master && item.Recurrence != null)
				{
					// Occurrences that start before the range may still reach into it, so the
					// series is generated from one item length before the range.
					foreach (Item occurrence in item.Recurrence.GenerateItems(startTime - (item.EndTime - item.StartTime), endTime))
						if (occurrence.StartTime < endTime && occurrence.EndTime > startTime)
							result.Add(occurrence);
				}
				else if (item.StartTime < endTime && item.EndTime > startTime)
				{
					result.Add(item);
				}
			}
			return result;
		}

		/// <summary>
		/// Gets all schedule items that overlap with the specified time period
		/// and are assigned to the specified resource.
		/// </summary>
		public ItemCollection GetAllItems(DateTime startTime, DateTime endTime, Resource resource)
		{
			ItemCollection result = new ItemCollection(true);
			foreach (Item item in GetAllItems(startTime, endTime))
				if (item.Resources.Contains(resource))
					result.Add(item);
			return result;
		}

		/// <summary>
		/// Gets all schedule items associated with reminders that are required to be shown
		/// between the specified times.
		/// </summary>
		public ItemCollection GetItemsToRemindOf(DateTime start, DateTime end)
		{
			ItemCollection result = new ItemCollection(true);

			foreach (Item item in _items)
			{
				// Only leading reminders are checked on generated occurrences. A reminder with a
				// fixed Time is checked only on non-recurring items, in the else branch.
				if (item.RecurrenceState == RecurrenceState.Master)
				{
					foreach (Item child in item.Recurrence.GenerateItems(
						start - (item.EndTime - item.StartTime), end + Reminder.MaxInterval))
					{
						Reminder r = child.Reminder;
						if (r != null && r.Type == ReminderType.Leading)
						{
							DateTime t = child.StartTime - r.TimeInterval;
							// The window is half-open, so a reminder due exactly at end is left to
							// the next query.
							if (t >= start && t < end)
								result.Add(child);
						}
					}
				}
				else
				{
					Reminder r = item.Reminder;
					if (r != null)
					{
						DateTime t = r.Type == ReminderType.Leading ? item.StartTime - r.TimeInterval : r.Time;
						if (t >= start && t < end)
							result.Add(item);
					}
				}
			}

			return result;
		}

		#endregion

		#region properties and events

		/// <summary>
		/// Gets the collection of schedule items.
		/// </summary>
		public ItemCollection Items
		{
			get { return _items; }
		}

		/// <summary>
		/// Gets the items that belong to the schedule but are kept out of Items, such as the items
		/// a grouped view does not show.
		/// </summary>
		public ItemCollection HiddenItems
		{
			get { return _hiddenItems; }
		}

		/// <summary>
		/// Gets the items of Items followed by those of HiddenItems.
		/// </summary>
		public IEnumerable<Item> AllItems
		{
			get
			{
				foreach (Item item in _items)
					yield return item;
				foreach (Item item in _hiddenItems)
					yield return item;
			}
		}

		/// <summary>
		/// Gets the collection of tasks.
		/// </summary>
		public TaskCollection Tasks
		{
			get { return _tasks; }
		}

		/// <summary>
		/// Gets the collection of contacts.
		/// </summary>
		public ContactCollection Contacts
		{
			get { return _contacts; }
		}

		/// <summary>
		/// Gets the collection of resources.
		/// </summary>
		public ResourceCollection Resources
		{
			get { return _resources; }
		}

		/// <summary>
		/// Gets the collection of locations.
		/// </summary>
		public LocationCollection Locations
		{
			get { return _locations; }
		}

		/// <summary>
		/// Gets the options applied when the schedule is saved to XML.
		/// </summary>
		public XmlOptions XmlOptions
		{
			get { return _xmlOptions; }
		}

		/// <summary>
		/// Raised when the schedule contents change.
		/// </summary>
		public event EventHandler Changed;

		/// <summary>
		/// Raised when items are added to or removed from Items.
		/// </summary>
		internal event EventHandler<ItemsChangedEventArgs> ItemsChanged;

		/// <summary>
		/// Raised when an exception is added to a recurrent item.
		/// </summary>
		public event EventHandler<ItemEventArgs> ExceptionCreated;

		/// <summary>
		/// Raised when the exceptions of a recurrent item become invalid.
		/// </summary>
		public event EventHandler<ItemEventArgs> RecurrenceReset;

		/// <summary>
		/// Raised when an item's start time is modified.
		/// </summary>
		public event EventHandler<ItemTimeEventArgs> ItemStartTimeChanged;

		/// <summary>
		/// Raised when an item's end time is modified.
		/// </summary>
		public event EventHandler<ItemTimeEventArgs> ItemEndTimeChanged;

		/// <summary>
		/// Raised when a property affecting an item's visuals is modified.
		/// </summary>
		public event EventHandler<ItemEventArgs> ItemVisualsChanged;

		/// <summary>
		/// Raised when the resources, contacts, location or task of an item are modified.
		/// </summary>
		public event EventHandler<ItemEventArgs> ItemResourceChanged;

		/// <summary>
		/// Raised when an item of a custom class must be created.
		/// </summary>
		public event EventHandler<InstantiateItemEventArgs> InstantiateItem;

		/// <summary>
		/// Raised when a resource of a custom class must be created.
		/// </summary>
		public event EventHandler<InstantiateResourceEventArgs> InstantiateResource;

		/// <summary>
		/// Raised when the tag of an item or resource must be serialized to XML.
		/// </summary>
		public event EventHandler<SerializeTagEventArgs> XmlSerializeTag;

		/// <summary>
		/// Raised when the tag of an item or resource must be deserialized from XML.
		/// </summary>
		public event EventHandler<SerializeTagEventArgs> XmlDeserializeTag;

		/// <summary>
		/// Raised when the tag of an item or resource must be serialized to JSON.
		/// </summary>
		public event EventHandler<JsonSerializeTagEventArgs> JsonSerializeTag;

		/// <summary>
		/// Raised when the tag of an item or resource must be deserialized from JSON.
		/// </summary>
		public event EventHandler<JsonSerializeTagEventArgs> JsonDeserializeTag;

		/// <summary>
		/// Raised when a step is undone.
		/// </summary>
		public event EventHandler<UndoEventArgs> Undone;

		/// <summary>
		/// Raised when a step is redone.
		/// </summary>
		public event EventHandler<UndoEventArgs> Redone;

		#endregion
	}
}
