using System;
using System.IO;
using System.Collections.Generic;
using System.Reflection;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml;
using Converters;

namespace IxvoTran.Scheduling
{
	/// <summary>
	/// Provides access to the schedule components and allows for loading and 
	/// saving the schedule and registration of custom Item and Resource classes.
	/// </summary>
	public class Schedule : System.IDisposable, System.Web.UI.IStateManager
	{
		#region construction

		/// <summary>
		/// The current version of the persisted schedule data.
		/// </summary>
		public const int CurrentVersion = 6;

		private ItemCollection<Item> _items;
		private ResourceCollection<Task> _tasks;
		private ResourceCollection<Contact> _contacts;
		private ResourceCollection<Resource> _resources;
		private ResourceCollection<Location> _locations;

		private bool isSuppressingEvents;
		private bool persistItems;
		private bool persistContacts;
		private bool persistLocations;
		private bool persistTasks;
		private bool persistResources;
		private bool isTrackingViewState;
		private StateBag _viewState;

		/// <summary>
		/// Initializes a new instance of the Schedule class.
		/// </summary>
		public Schedule()
		{
			RegisterBuiltInClasses();

			isSuppressingEvents = false;
			persistContacts = true;
			persistItems = true;
			persistLocations = true;
			persistResources = true;
			persistTasks = true;

			_items = new ItemCollection<Item>();
			_items.Changed += new EventHandler(OnItemsChanged);
			_items.ItemExceptionCreated += new EventHandler<ItemEventArgs>(OnItemExceptionCreated);
			_items.ItemRecurrenceReset += new EventHandler<ItemEventArgs>(OnItemRecurrenceReset);
			_items.ItemStartTimeChanged += new EventHandler<ItemTimeEventArgs>(OnItemStartTimeChanged);
			_items.ItemEndTimeChanged += new EventHandler<ItemTimeEventArgs>(OnItemEndTimeChanged);
			_items.ItemVisualsChanged += new EventHandler<ItemEventArgs>(OnItemVisualsChanged);

			_tasks = new ResourceCollection<Task>();
			_tasks.Changed += new EventHandler(OnTasksChanged);

			_contacts = new ResourceCollection<Contact>();
			_contacts.Changed += new EventHandler(OnContactsChanged);

			_resources = new ResourceCollection<Resource>();
			_resources.Changed += new EventHandler(OnResourcesChanged);

			_locations = new ResourceCollection<Location>();
			_locations.Changed += new EventHandler(OnLocationsChanged);
		}

		// Registers the built-in item and resource classes
		private static void RegisterBuiltInClasses()
		{
			// A type is registered only when it is missing. This lets every new Schedule call this
			// without tripping the "already registered" check.
			lock (classesByType)
			{
				if (!classesByType.ContainsKey(typeof(Appointment)))
					RegisterItemClass(typeof(Appointment), "2081c311-3ff7-4ce9-85e9-56e1fa72f6e4", 1);
				if (!classesByType.ContainsKey(typeof(Resource)))
					RegisterResourceClass(typeof(Resource), "a386b94c-e64b-4401-ac8e-16280d6bacf7", 1);
				if (!classesByType.ContainsKey(typeof(Contact)))
					RegisterResourceClass(typeof(Contact), "60d3321b-ca04-456c-8ad6-876c7c3609eb", 1);
				if (!classesByType.ContainsKey(typeof(Location)))
					RegisterResourceClass(typeof(Location), "844ded90-fe20-44ff-9494-8d574c88a99b", 1);
				if (!classesByType.ContainsKey(typeof(Task)))
					RegisterResourceClass(typeof(Task), "6bb45d41-9554-4410-9d2f-cfd2d1c40965", 1);
			}
		}
		
		#endregion
		#region serialization
		
		internal static readonly Dictionary<Type, ClassEntry> classesByType =
			new Dictionary<Type, ClassEntry>();
		internal static readonly Dictionary<string, ClassEntry> classesById =
			new Dictionary<string, ClassEntry>();
		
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
			if (contentType == ContentType.Binary)
			{
				Stream stream = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.None);
				try
				{
					SaveToStream(stream);
				}
				finally
				{
					stream.Close();
				}
			}
			else if (contentType == ContentType.Xml)
			{
				XmlDocument doc = new XmlDocument();
				SaveToXml(doc);
				doc.Save(fileName);
			}
		}

		/// <summary>
		/// Loads schedule data from the specified file. 
		/// </summary>
		/// <param name="fileName">Contains the input data.</param>
		/// <param name="contentType">Specifies the type of the input data.</param> 
		public void LoadFrom(string fileName, ContentType contentType)
		{
			if (contentType == ContentType.Binary)
			{
				Stream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);
				try
				{
					LoadFromStream(stream);
				}
				finally
				{
					stream.Close();
				}
			}
			else if (contentType == ContentType.Xml)
			{
				XmlDocument doc = new XmlDocument();
				// With no resolver, external entities and DTDs referenced by the document are not
				// fetched while loading.
				doc.XmlResolver = null;
				doc.Load(fileName);
				LoadFromXml(doc);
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

			BinarySerializationContext context = new BinarySerializationContext(this);

			// This write order is the file layout that LoadFromStream expects. Reordering these
			// sections breaks reading of existing data.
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
			stream.Flush();
			// Called only after every record has been written and the stream flushed.
			context.NotifyCompleted();
		}

		/// <summary>
		/// Loads all schedule items and resources from a binary stream.
		/// </summary>
		/// <param name="stream">Binary stream to load the schedule items and resources from.</param> 
		public void LoadFromStream(Stream stream)
		{
			// improves performance dramatically
			isSuppressingEvents = true;

			try
			{
				BinaryReader br = new BinaryReader(stream);

				// BinaryWriter writes these ASCII characters one byte each, so reading three chars
				// matches the three written by SaveToStream.
				string sig = new string(br.ReadChars(3));
				if (sig != "FS*")
					throw new FileLoadException("Invalid file signature.");

				int version = br.ReadInt32();
				// Only versions 4 through CurrentVersion are accepted. Anything older or newer
				// throws before any collection is cleared, so the current contents survive.
				if (version > Schedule.CurrentVersion || version <= 3)
					throw new FileLoadException("Unsupported version.");

				// Versions 4 and 5 carry a table of class names and versions. It is read only to
				// move the stream past it, and the values are discarded.
				if (version <= 5)
				{
					int types = br.ReadInt32();
					for (int i = 0; i < types; i++)
					{
						string itemClass = br.ReadString();
						int itemClassVersion = br.ReadInt32();
					}
				}

				// The context receives the file version so that the resource and item readers can
				// follow the layout of that version.
				BinarySerializationContext context = new BinarySerializationContext(this, version);

				// The sections must be read in exactly the order SaveToStream writes them:
				// contacts, resources, locations, tasks, then items. Each section is a count
				// followed by that many records.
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
				count = br.ReadInt32();
				for (int i = 0; i < count; i++)
					_items.Add(context.ReadItem(br));

				context.NotifyCompleted();
			}
			finally
			{
				isSuppressingEvents = false;
				OnChanged(EventArgs.Empty);
			}
		}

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
			XmlNode parent = document.AppendChild(scheduleData);
			XmlSerializationContext context = new XmlSerializationContext(this, document);

			XmlElement contacts = context.AddChildElement("Contacts", scheduleData);
			foreach (Contact contact in _contacts)
				context.WriteResource(contact, contacts, "Contact");

			XmlElement resources = context.AddChildElement("Resources", scheduleData);
			foreach (Resource res in _resources)
				context.WriteResource(res, resources, "Resource");
			
			XmlElement locations = context.AddChildElement("Locations", scheduleData);
			foreach (Location res in _locations)
				context.WriteResource(res, locations, "Location");

			XmlElement tasks = context.AddChildElement("Tasks", scheduleData);
			foreach (Task task in _tasks)
				context.WriteResource(task, tasks, "Task");
			
			XmlElement items = context.AddChildElement("Items", scheduleData);
			foreach (Item item in _items)
				context.WriteItem(item, items, "Item");
			
			// Images are collected while resources and items are written, so they are emitted
			// after them.
			XmlElement embeddedData = context.AddChildElement("EmbeddedData", scheduleData);
			context.WriteImages(embeddedData);
			
			XmlElement otherData = context.AddChildElement("OtherData", scheduleData);

			context.NotifyCompleted();
		}

		/// <summary>
		/// Loads all schedule items and resources from an XML document.
		/// </summary>
		/// <param name="document">Document to load the schedule items and resources from.</param> 
		public void LoadFromXml(XmlDocument document)
		{
			// improves performance dramatically
			isSuppressingEvents = true;
			
			try
			{
				XmlElement scheduleData = ScheduleDateHelpers.SelectSingleElement(document, "IxvoTran.Scheduling");
				int version;
				// The version may be stored either as an attribute or as a child element. The
				// attribute is checked first.
				if (!scheduleData.HasAttribute("Version"))
					version = ValueConverter.ParseInt32(ScheduleDateHelpers.SelectSingleElement(scheduleData, "Version").InnerText);			
				else
					version = ValueConverter.ParseInt32(scheduleData.GetAttribute("Version"));

				// Only versions 4 through CurrentVersion are accepted. Anything outside that range
				// throws before any collection is cleared.
				if (version > Schedule.CurrentVersion || version <= 3)
					throw new FileLoadException("Unsupported version.");

				XmlSerializationContext context = 
					new XmlSerializationContext(this, version, document);

				// The embedded data section is optional. When it is present, it is read before any
				// resource or item.
				XmlElement embeddedData = ScheduleDateHelpers.SelectSingleElement(scheduleData, "EmbeddedData");
				if (embeddedData != null)
					context.ReadImages(embeddedData);

				// Each section takes every child element whatever its name, so the element names
				// written by SaveToXml are not checked on load.
				_contacts.Clear();
				foreach (XmlElement child in ScheduleDateHelpers.SelectNodeList(scheduleData, "Contacts/*"))
					_contacts.Add(context.ReadResource(child) as Contact);	
					
				_resources.Clear();
				foreach (XmlElement child in ScheduleDateHelpers.SelectNodeList(scheduleData, "Resources/*"))
					_resources.Add(context.ReadResource(child));

				_locations.Clear();
				foreach (XmlElement child in ScheduleDateHelpers.SelectNodeList(scheduleData, "Locations/*"))
					_locations.Add(context.ReadResource(child) as Location);
				
				_tasks.Clear();
				foreach (XmlElement child in ScheduleDateHelpers.SelectNodeList(scheduleData, "Tasks/*"))
					_tasks.Add(context.ReadResource(child) as Task);

				_items.Clear();
				foreach (XmlElement child in ScheduleDateHelpers.SelectNodeList(scheduleData, "Items/*"))
					_items.Add(context.ReadItem(child));

				context.NotifyCompleted();
			}
			finally
			{
				isSuppressingEvents = false;
				OnChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Saves all schedule items and resources to a string.
		/// </summary>
		/// <param name="contentType">Specifies how to serialize the schedule items and resources.</param>
		public string SaveToString(ContentType contentType)
		{
			if (contentType == ContentType.Binary)
			{
				MemoryStream ms = new MemoryStream();
				SaveToStream(ms);
				// Position after saving is the number of bytes written. GetBuffer returns the
				// whole internal buffer, which can be longer, so only the first count bytes are
				// encoded. A MemoryStream still gives its buffer after Close.
				int count = (int)ms.Position;
				ms.Close();
				byte[] buffer = ms.GetBuffer();
				System.Text.StringBuilder builder = 
					new System.Text.StringBuilder(2 * count + 1);
				for (uint i = 0; i < count; i++)
					builder.AppendFormat("{0:X2}", buffer[i]);

				// The terminator makes the length odd. LoadFromString halves the length with
				// integer division, so the trailing character is never parsed.
				builder.Append('\0');	// mark the end of the string
				return builder.ToString();
			}
			else if (contentType == ContentType.Xml)
			{
				XmlDocument doc = new XmlDocument();
				SaveToXml(doc);
				MemoryStream ms = new MemoryStream();
				doc.Save(ms);
				ms.Position = 0;
				StreamReader reader = new StreamReader(ms);
				return reader.ReadToEnd();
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
			if (contentType == ContentType.Binary)
			{
				// An odd trailing character is dropped. For example, 21 characters become 10
				// bytes. byte.Parse throws on any pair that is not hex.
				int byteSz = content.Length / 2;
				byte[] buffer = new byte[byteSz];
				for (int i = 0; i < byteSz; i++)
				{
					string hexByte = content.Substring(i * 2, 2);
					buffer[i] = byte.Parse(hexByte, System.Globalization.NumberStyles.HexNumber);
				}

				MemoryStream ms = new MemoryStream(buffer);
				LoadFromStream(ms);
				ms.Close();
			}
			else if (contentType == ContentType.Xml)
			{
				XmlDocument doc = new XmlDocument();
				doc.XmlResolver = null;
				doc.LoadXml(content);
				LoadFromXml(doc);
			}
		}

		/// <summary>
		/// Registers a class for persistency.
		/// </summary>
		/// <param name="itemClass">Must be a class that derives from Item.</param> 
		public static void RegisterItemClass(Type itemClass, string classId, int classVersion)
		{
			lock (typeof(Schedule))
			{
				// Registration rejects any type without a public parameterless constructor.
				if (itemClass.GetConstructor(System.Type.EmptyTypes) == null)
					throw new ArgumentException("The class must have parameterless constructor.");
				// Type and id must both be unique. Both maps are filled together, so an entry is
				// in either both or neither.
				if (classesByType.ContainsKey(itemClass))
					throw new InvalidOperationException("Class already registered.");
				if (classesById.ContainsKey(classId))
					throw new InvalidOperationException("Another class with the same id is already registered.");

				ClassEntry info = 
					new ClassEntry(itemClass, classId, classVersion);
				classesByType.Add(itemClass, info);
				classesById.Add(classId, info);
			}
		}

		/// <summary>
		/// Registers a class for persistency. 
		/// </summary>
		/// <param name="resourceClass">Must be a class that derives from Resource.</param> 
		public static void RegisterResourceClass(Type resourceClass, string classId, int classVersion)
		{
			lock (typeof(Schedule))
			{
				if (resourceClass.GetConstructor(System.Type.EmptyTypes) == null)
					throw new ArgumentException("The class must have parameterless constructor.");
				if (classesByType.ContainsKey(resourceClass))
					throw new InvalidOperationException("Class already registered.");
				if (classesById.ContainsKey(classId))
					throw new InvalidOperationException("Another class with the same id is already registered.");

				ClassEntry info = 
					new ClassEntry(resourceClass, classId, classVersion);
				classesByType.Add(resourceClass, info);
				classesById.Add(classId, info);
			}
		}
		
		/// <summary>
		/// Deregisters a class for persistency.
		/// </summary>
		/// <param name="classType">Must be a class that derives from Item 
		/// or Resource and has been registered previously.</param> 
		public static void UnregisterClass(Type classType)
		{
			if (!classesByType.ContainsKey(classType))
				throw new InvalidOperationException("Specified type is not registered.");
			// The five built-in types stay registered for the life of the process.
			if (classType == typeof(IxvoTran.Scheduling.Appointment) ||
				classType == typeof(IxvoTran.Scheduling.Resource) ||
				classType == typeof(IxvoTran.Scheduling.Contact) ||
				classType == typeof(IxvoTran.Scheduling.Location) ||
				classType == typeof(IxvoTran.Scheduling.Task))
				throw new InvalidOperationException("Built-in classes cannot be unregistered.");

			if (classesByType.ContainsKey(classType))
			{
				ClassEntry info = classesByType[classType];
				if (info != null)
				{
					// The entry is removed from both maps so they stay consistent.
					bool x = classesByType.Remove(info.ClassType);
					bool y = classesById.Remove(info.ClassId);
				}
			}
		}

		/// <summary>
		/// Deregisters a class for persistency.
		/// </summary>
		/// <param name="classId">The id of a class that derives from Item 
		/// or Resource and has been registered previously.</param> 
		public static void UnregisterClass(string classId)
		{
			if (!classesById.ContainsKey(classId))
				throw new InvalidOperationException("Class with specified id is not registered.");
			// These are the ids registered for the built-in types in RegisterBuiltInClasses. The
			// two lists must stay identical.
			if (classId == "2081c311-3ff7-4ce9-85e9-56e1fa72f6e4" ||
				classId == "a386b94c-e64b-4401-ac8e-16280d6bacf7" ||
				classId == "60d3321b-ca04-456c-8ad6-876c7c3609eb" ||
				classId == "844ded90-fe20-44ff-9494-8d574c88a99b" ||
				classId == "6bb45d41-9554-4410-9d2f-cfd2d1c40965")
				throw new InvalidOperationException("Built-in classes cannot be unregistered.");
			
			if (classesById.ContainsKey(classId))
			{
				ClassEntry info = classesById[classId];
				if (info != null)
				{
					bool x = classesByType.Remove(info.ClassType);
					bool y = classesById.Remove(info.ClassId);
				}
			}
		}

		/// <summary>
		/// Determines if the specified class can be persisted.
		/// </summary>
		/// <param name="classType">Must be a class that derives from Item 
		/// or Resource.</param> 
		public static bool IsClassRegistered(Type classType)
		{
			return classesByType.ContainsKey(classType);
		}

		/// <summary>
		/// Determines if the specified class can be persisted.
		/// </summary>
		/// <param name="classId">The id of a class that derives from Item 
		/// or Resource.</param> 
		public static bool IsClassRegistered(string classId)
		{
			return classesById.ContainsKey(classId);
		}

		/// <summary>
		/// The instance is whatever an InstantiateItem handler places in the event args. It stays
		/// at the event args' own value if no handler sets it.
		/// </summary>
		internal Item CreateItem(string classId)
		{
			InstantiateItemEventArgs e = 
				new InstantiateItemEventArgs(classId);
			OnInstantiateItem(e);
			return e.Item;
		}

		internal Resource CreateResource(string classId)
		{
			InstantiateResourceEventArgs e = 
				new InstantiateResourceEventArgs(classId);
			OnInstantiateResource(e);
			return e.Resource;
		}

		internal bool RaiseSerializeTag(
			object container, object tag, XmlElement element, XmlSerializationContext context)
		{
			SerializeTagEventArgs e = 
				new SerializeTagEventArgs(container, tag, element, context);
			OnSerializeTag(e);
			return e.Handled;
		}

		/// <summary>
		/// The tag is passed by reference. The handler's value replaces the caller's tag even when
		/// Handled stays false.
		/// </summary>
		internal bool RaiseDeserializeTag(
			object container, ref object tag, XmlElement element, XmlSerializationContext context)
		{
			SerializeTagEventArgs e = 
				new SerializeTagEventArgs(container, tag, element, context);
			OnDeserializeTag(e);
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
			if (_items != null)
				_items.Clear();
			if (_tasks != null)
				_tasks.Clear();
			if (_locations != null)
				_locations.Clear();
			if (_contacts != null)
				_contacts.Clear();
			if (_resources != null)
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
		/// Collection changes are forwarded as Changed only outside a load.
		/// </summary>
		private void OnItemsChanged(object sender, EventArgs e)
		{
			if (!isSuppressingEvents)
				OnChanged(EventArgs.Empty);
		}

		private void OnTasksChanged(object sender, EventArgs e)
		{
			if (!isSuppressingEvents)
				OnChanged(EventArgs.Empty);
		}

		private void OnContactsChanged(object sender, EventArgs e)
		{
			if (!isSuppressingEvents)
				OnChanged(EventArgs.Empty);
		}

		private void OnResourcesChanged(object sender, EventArgs e)
		{
			if (!isSuppressingEvents)
				OnChanged(EventArgs.Empty);
		}

		private void OnLocationsChanged(object sender, EventArgs e)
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
		/// Occurs when a schedule item or resource instance of custom class must be created.
		/// </summary>
		protected virtual void OnInstantiateItem(InstantiateItemEventArgs e)
		{
			if (InstantiateItem != null)
				InstantiateItem(this, e);
		}

		/// <summary>
		/// Occurs when a schedule item or resource instance of custom class must be created.
		/// </summary>
		protected virtual void OnInstantiateResource(InstantiateResourceEventArgs e)
		{
			if (InstantiateResource != null)
				InstantiateResource(this, e);
		}

		/// <summary>
		/// Occurs when a schedule item or resource instance must be serialized. 
		/// This and the OnDeserializeTag event allow preserving the state of 
		/// contained object references.
		/// </summary>
		protected virtual void OnSerializeTag(SerializeTagEventArgs e)
		{
			if (SerializeTag != null)
				SerializeTag(this, e);
		}

		/// <summary>
		/// Occurs when a schedule item or resource instance must be deserialized. 
		/// This and the OnSerializeTag event allow preserving the state of 
		/// contained object references.
		/// </summary>
		protected virtual void OnDeserializeTag(SerializeTagEventArgs e)
		{
			if (DeserializeTag != null)
				DeserializeTag(this, e);
		}

		private void OnItemVisualsChanged(object sender, ItemEventArgs e)
		{
			OnItemVisualsChanged(e);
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

		#endregion
		#region schedule methods

		/// <summary>
		/// Gets all schedule items that overlap with the specified time period.
		/// </summary>
		public ItemCollection<Item> GetAllItems(DateTime startTime, DateTime endTime)
		{
			return ItemFilter.GetAllItems(Items, startTime, endTime);
		}
		
		/// <summary>
		/// Gets all schedule items that overlap with the specified time period
		/// and are assigned to the specified contact.
		/// </summary>
		public ItemCollection<Item> GetAllItems(DateTime startDate, DateTime endDate, Contact contact)
		{
			return ItemFilter.GetAllItems(Items, startDate, endDate, contact);
		}
		
		/// <summary>
		/// Gets all schedule items that overlap with the specified time period
		/// and are assigned to the specified resource.
		/// </summary>
		public ItemCollection<Item> GetAllItems(DateTime startDate, DateTime endDate, Resource resource)
		{
			return ItemFilter.GetAllItems(Items, startDate, endDate, resource);
		}
		
		/// <summary>
		/// Gets all schedule items that overlap with the specified time period
		/// and are assigned to the specified location.
		/// </summary>
		public ItemCollection<Item> GetAllItems(DateTime startDate, DateTime endDate, Location location)
		{
			return ItemFilter.GetAllItems(Items, startDate, endDate, location);
		}
		
		/// <summary>
		/// Gets all schedule items that overlap with the specified time period
		/// and are assigned to the specified task.
		/// </summary>
		public ItemCollection<Item> GetAllItems(DateTime startDate, DateTime endDate, Task task)
		{
			return ItemFilter.GetAllItems(Items, startDate, endDate, task);
		}
		
		/// <summary>
		/// Gets all schedule items associated with reminders that are to be shown
		/// by the reminder manager within a minute from the current time.
		/// </summary>
		public ItemCollection<Item> GetItemsToRemindOf()
		{
			return GetItemsToRemindOf(DateTime.Now);
		}
		
		/// <summary>
		/// Gets all schedule items associated with reminders that are to be shown
		/// by the reminder manager within a minute from the specified time.
		/// </summary>
		public ItemCollection<Item> GetItemsToRemindOf(DateTime time)
		{	// query [time - TimeSpans.Minute; time + TimeSpans.Minute]
			// The window spans one minute either side of time. For example, 12:00 queries [11:59,
			// 12:01).
			DateTime start = time - TimeSpans.Minute;
			DateTime end = time + TimeSpans.Minute;

			return GetItemsToRemindOf(start, end);
		}
		
		/// <summary>
		/// Gets all schedule items associated with reminders that are reqired to be shown
		/// between the specified times.
		/// </summary>
		public ItemCollection<Item> GetItemsToRemindOf(DateTime start, DateTime end)
		{
			ItemCollection<Item> result = new ItemCollection<Item>(true);

			if (_items != null)
			{
				foreach (Item item in _items)
				{	
					// Only leading reminders are checked on generated occurrences. A reminder with
					// a fixed Time is checked only on non-recurring items, in the else branch.
					if (item.RecurrenceState == RecurrenceState.Master)
					{
						foreach (Item child in item.Recurrence.GenerateItems(
							start - (item.EndTime - item.StartTime), end + Reminder.MaxInterval))
						{
							Reminder r = child.Reminder;
							if (r != null)	
							{
								if (r.Type == ReminderType.Leading)
								{
									DateTime t = child.StartTime - r.TimeInterval;
									// The window is half-open, so a reminder due exactly at end is
									// left to the next query. For example, with start 11:59 and
									// end 12:01, a reminder due at 12:01 is not returned.
									if (t >= start && t < end)
										result.Add(child);
								}
							}
						}
					}
					else
					{								
						Reminder r = item.Reminder;
						if (r != null)	
						{
							if (r.Type == ReminderType.Leading)
							{
								DateTime t = item.StartTime - r.TimeInterval;
								if (t >= start && t < end)
									result.Add(item);
							}
							else
							{
								// For a reminder that is not Leading, its own Time is compared
								// with the window instead of a time derived from the item start.
								DateTime t = r.Time;
								if (t >= start && t < end)
									result.Add(item);
							}
						}
					}
				}
			}

			return result;
		}
		
		/// <summary>
		/// Gets all tasks associated with reminders that are to be shown
		/// by the reminder manager within a minute from the current time.
		/// </summary>
		public ResourceCollection<Task> GetTasksToRemindOf()
		{
			return GetTasksToRemindOf(DateTime.Now);
		}
		
		/// <summary>
		/// Gets all tasks associated with reminders that are to be shown
		/// by the reminder manager within a minute from the specified time.
		/// </summary>
		public ResourceCollection<Task> GetTasksToRemindOf(DateTime time)
		{	// query [time - TimeSpans.Minute; time + TimeSpans.Minute]
			DateTime start = time - TimeSpans.Minute;
			DateTime end = time + TimeSpans.Minute;

			return GetTasksToRemindOf(start, end);
		}
		
		/// <summary>
		/// Gets all tasks associated with reminders that are required to be shown
		/// between the specified times.
		/// </summary>
		public ResourceCollection<Task> GetTasksToRemindOf(DateTime start, DateTime end)
		{
			ResourceCollection<Task> result = new ResourceCollection<Task>();

			if (_tasks != null)
			{
				foreach (Task task in _tasks)
				{	
					Reminder r = task.Reminder;
					if (r != null)	
					{
						if (r.Type == ReminderType.Leading)
						{
							DateTime t = task.StartDate - r.TimeInterval;
							// Unlike items, the task window is closed at both ends, so a reminder
							// due exactly at end is included.
							if (t >= start && t <= end)
								result.Add(task);
						}
					}
				}
			}

			return result;
		}

		private static DateTime GetEarliestFreePeriodStartTime(
			DateTime from, DateTime to, 
			ItemCollection<Item> items, TimeSpan duration)
		{
			DateRangeSet spans = new DateRangeSet();
			foreach (Item item in items)
				spans.Add(item.StartTime, item.EndTime);

			spans = spans.Intersect(from, to);
			// Ranges holds boundaries as a flat list of pairs (start, end), so the index steps by
			// 2. The first pair at least as long as duration wins. For example, with pairs
			// 9:00-10:00 and 11:00-13:00 and a duration of 90 minutes, the result is 11:00.
			for (int i = 0; i < spans.Ranges.Count;)
			{
				DateTime spanStart = spans.Ranges[i];
				if (spans.Ranges[i+1] - spanStart >= duration)
					return spanStart;

				i += 2;
			}

			// DateTime.MinValue signals that no span of the requested length was found. Callers
			// must test for it rather than treat it as a time.
			return DateTime.MinValue;
		}

		/// <summary>
		/// Finds a period of free time in the specified time range.
		/// </summary>
		public DateTime GetFreePeriod(
			DateTime from, DateTime to, TimeSpan duration)
		{
			// Every item overlapping the range counts as busy, whatever its resources are.
			ItemCollection<Item> selection = GetAllItems(from, to);

			return GetEarliestFreePeriodStartTime(from, to, selection, duration);
		}
		
		/// <summary>
		/// Finds a period of free time when the specified resources are available 
		/// in the specified time range.
		/// </summary>
		public DateTime GetFreePeriod(
			DateTime from, DateTime to, TimeSpan duration,
			ResourceCollection<Resource> resources)
		{
			ItemCollection<Item> items = GetAllItems(from, to);

			// Only items that use at least one of the given resources are treated as busy. An
			// empty collection leaves nothing busy.
			ItemCollection<Item> selection = new ItemCollection<Item>(true);
			foreach (Item item in items)
			{
				bool usesResource = false;
				foreach (Resource res in resources)
				{
					if (item.Resources.Contains(res))
					{	
						usesResource = true;
						break;
					}
				}

				if (usesResource)
					selection.Add(item);
			}

			return GetEarliestFreePeriodStartTime(from, to, selection, duration);
		}

		/// <summary>
		/// Finds a period of free time when the specified contacts are available 
		/// in the specified time range.
		/// </summary>
		public DateTime GetFreePeriod(
			DateTime from, DateTime to, TimeSpan duration,
			ResourceCollection<Contact> contacts)
		{
			ItemCollection<Item> items = GetAllItems(from, to);

			ItemCollection<Item> selection = new ItemCollection<Item>(true);
			foreach (Item item in items)
			{
				bool usesResource = false;
				foreach (Contact contact in contacts)
				{
					if (item.Contacts.Contains(contact))
					{	
						usesResource = true;
						break;
					}
				}

				if (usesResource)
					selection.Add(item);
			}

			return GetEarliestFreePeriodStartTime(from, to, selection, duration);
		}
		
		/// <summary>
		/// Finds a period of free time when the specified locations are available 
		/// in the specified time range.
		/// </summary>
		public DateTime GetFreePeriod(
			DateTime from, DateTime to, TimeSpan duration,
			ResourceCollection<Location> locations)
		{
			ItemCollection<Item> items = GetAllItems(from, to);

			ItemCollection<Item> selection = new ItemCollection<Item>(true);
			foreach (Item item in items)
			{
				bool usesResource = false;
				foreach (Location location in locations)
				{
					// Locations are compared by reference, not by value.
					if ((object)item.Location == (object)location)
					{	
						usesResource = true;
						break;
					}
				}

				if (usesResource)
					selection.Add(item);
			}

			return GetEarliestFreePeriodStartTime(from, to, selection, duration);
		}

		/// <summary>
		/// Finds a period of free time when the specified tasks are available 
		/// in the specified time range.
		/// </summary>
		public DateTime GetFreePeriod(
			DateTime from, DateTime to, TimeSpan duration,
			ResourceCollection<Task> tasks)
		{
			ItemCollection<Item> items = GetAllItems(from, to);

			ItemCollection<Item> selection = new ItemCollection<Item>(true);
			foreach (Item item in items)
			{
				bool usesResource = false;
				foreach (Task task in tasks)
				{
					// Tasks are compared by reference, not by value.
					if ((object)item.Task == (object)task)
					{	
						usesResource = true;
						break;
					}
				}

				if (usesResource)
					selection.Add(item);
			}

			return GetEarliestFreePeriodStartTime(from, to, selection, duration);
		}

		#endregion
		#region properties and events

		internal void SetViewStatePersistence(bool contacts, bool items,
			bool locations, bool resources, bool tasks)
		{
			persistContacts = contacts;
			persistItems = items;
			persistLocations = locations;
			persistResources = resources;
			persistTasks = tasks;
			// Changing the persistence flags also starts view state tracking right away.
			TrackViewState();
		}

		/// <summary>
		/// Gets the collection of schedule items.
		/// </summary>
		public ItemCollection<Item> Items
		{
			get
			{
				if (_items == null)
				{
					_items = new ItemCollection<Item>();
					_items.Changed += new EventHandler(OnItemsChanged);
					_items.ItemExceptionCreated += new EventHandler<ItemEventArgs>(OnItemExceptionCreated);
					_items.ItemRecurrenceReset += new EventHandler<ItemEventArgs>(OnItemRecurrenceReset);
					_items.ItemStartTimeChanged += new EventHandler<ItemTimeEventArgs>(OnItemStartTimeChanged);
					_items.ItemEndTimeChanged += new EventHandler<ItemTimeEventArgs>(OnItemEndTimeChanged);
					_items.ItemVisualsChanged += new EventHandler<ItemEventArgs>(OnItemVisualsChanged);
					// A collection recreated here starts tracking when the schedule already is
					// tracking. Otherwise its changes would be missing from the next
					// SaveViewState.
					if (IsTrackingViewState)
						IxvoTran.Scheduling.WebForms.Calendar.TrackState(_items);
				}
				return _items;
			}
		}

		/// <summary>
		/// Gets the collection of tasks.
		/// </summary>
		public ResourceCollection<Task> Tasks
		{
			get
			{
				if (_tasks == null)
				{
					_tasks = new ResourceCollection<Task>();
					_tasks.Changed += new EventHandler(OnTasksChanged);
					if (IsTrackingViewState)
						IxvoTran.Scheduling.WebForms.Calendar.TrackState(_tasks);
				}
				return _tasks;
			}
		}

		/// <summary>
		/// Gets the collection of contacts.
		/// </summary>
		public ResourceCollection<Contact> Contacts
		{
			get
			{
				if (_contacts == null)
				{
					_contacts = new ResourceCollection<Contact>();
					_contacts.Changed += new EventHandler(OnContactsChanged);
					if (IsTrackingViewState)
						IxvoTran.Scheduling.WebForms.Calendar.TrackState(_contacts);
				}
				return _contacts;
			}
		}

		/// <summary>
		/// Gets the collection of resources.
		/// </summary>
		public ResourceCollection<Resource> Resources
		{
			get
			{
				if (_resources == null)
				{
					_resources = new ResourceCollection<Resource>();
					_resources.Changed += new EventHandler(OnResourcesChanged);
					if (IsTrackingViewState)
						IxvoTran.Scheduling.WebForms.Calendar.TrackState(_resources);
				}
				return _resources;
			}
		}

		/// <summary>
		/// Gets the collection of locations.
		/// </summary>
		public ResourceCollection<Location> Locations
		{
			get
			{
				if (_locations == null)
				{
					_locations = new ResourceCollection<Location>();
					_locations.Changed += new EventHandler(OnLocationsChanged);
					if (IsTrackingViewState)
						IxvoTran.Scheduling.WebForms.Calendar.TrackState(_locations);
				}
				return _locations;
			}
		}

		/// <summary>
		/// Raised when the schedule contents change.
		/// </summary>
		public event EventHandler Changed;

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
		/// Raised when an item of a custom class must be created.
		/// </summary>
		public event EventHandler<InstantiateItemEventArgs> InstantiateItem;

		/// <summary>
		/// Raised when a resource of a custom class must be created.
		/// </summary>
		public event EventHandler<InstantiateResourceEventArgs> InstantiateResource;

		/// <summary>
		/// Raised when the tag of an item or resource must be serialized.
		/// </summary>
		public event EventHandler<SerializeTagEventArgs> SerializeTag;

		/// <summary>
		/// Raised when the tag of an item or resource must be deserialized.
		/// </summary>
		public event EventHandler<SerializeTagEventArgs> DeserializeTag;

		#endregion
		#region view state

		internal StateBag ViewState
		{
			get
			{
				if (_viewState == null)
				{
					_viewState = new StateBag();
					// A bag created after tracking began must track too, or the values written to
					// it would not be saved.
					if (IsTrackingViewState)
						((IStateManager)_viewState).TrackViewState();
				}
				return _viewState;
			}
		}

		/// <summary>
		/// Gets a value indicating whether changes to the view state are tracked.
		/// </summary>
		public bool IsTrackingViewState
		{
			get { return isTrackingViewState; }
		}

		/// <summary>
		/// Restores the schedule collections from the saved view state.
		/// </summary>
		public void LoadViewState(object state)
		{
			// The collections are restored by key, so the order here does not have to match
			// SaveViewState. A key that is absent leaves its collection unchanged.
			if (state != null)
			{
				((IStateManager)ViewState).LoadViewState(state);

				object savedState = ViewState["Items"];
				if (savedState != null)
					IxvoTran.Scheduling.WebForms.Calendar.LoadState(Items, savedState);

				savedState = ViewState["Contacts"];
				if (savedState != null)
					IxvoTran.Scheduling.WebForms.Calendar.LoadState(Contacts, savedState);

				savedState = ViewState["Locations"];
				if (savedState != null)
					IxvoTran.Scheduling.WebForms.Calendar.LoadState(Locations, savedState);

				savedState = ViewState["Resources"];
				if (savedState != null)
					IxvoTran.Scheduling.WebForms.Calendar.LoadState(Resources, savedState);

				savedState = ViewState["Tasks"];
				if (savedState != null)
					IxvoTran.Scheduling.WebForms.Calendar.LoadState(Tasks, savedState);
			}
		}

		/// <summary>
		/// Saves the schedule collections to the view state.
		/// </summary>
		public object SaveViewState()
		{
			// Collections whose persistence flag is off are not written, so they come back
			// unchanged on the next postback.
			if (persistItems)
				IxvoTran.Scheduling.WebForms.Calendar.SaveState(_items, ViewState, "Items");
			if (persistLocations)
				IxvoTran.Scheduling.WebForms.Calendar.SaveState(_locations, ViewState, "Locations");
			if (persistContacts)
				IxvoTran.Scheduling.WebForms.Calendar.SaveState(_contacts, ViewState, "Contacts");
			if (persistResources)
				IxvoTran.Scheduling.WebForms.Calendar.SaveState(_resources, ViewState, "Resources");
			if (persistTasks)
				IxvoTran.Scheduling.WebForms.Calendar.SaveState(_tasks, ViewState, "Tasks");

			IStateManager manager = _viewState;
			// Returns null when no view state bag was ever created.
			if (manager != null)
				return manager.SaveViewState();
			return null;
		}

		/// <summary>
		/// Starts tracking view state changes.
		/// </summary>
		public void TrackViewState()
		{
			// The flag is set first, so collections created lazily from now on start tracking as
			// soon as they exist.
			isTrackingViewState = true;
			IxvoTran.Scheduling.WebForms.Calendar.TrackState(_viewState);
			if (persistItems)
				IxvoTran.Scheduling.WebForms.Calendar.TrackState(_items);
			if (persistTasks)
				IxvoTran.Scheduling.WebForms.Calendar.TrackState(_tasks);
			if (persistContacts)
				IxvoTran.Scheduling.WebForms.Calendar.TrackState(_contacts);
			if (persistLocations)
				IxvoTran.Scheduling.WebForms.Calendar.TrackState(_locations);
			if (persistResources)
				IxvoTran.Scheduling.WebForms.Calendar.TrackState(_resources);
		}

		#endregion
	}
}
