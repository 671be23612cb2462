using System.Diagnostics;
using System.ComponentModel;
#if !WPF && !XAMARIN
using System.Windows.Forms;
#endif
using System.IO;
using IxvoTran.Common;
#if WPF
using IxvoTran.Json.Wpf;
#else
using IxvoTran.Json;
#endif

namespace IxvoTran.Scheduling
{
	/// <summary>
	/// Represents a resource (person, place, hardware, etc.) associated with a schedule.
	/// </summary>
	[TypeConverter(typeof(ResourceTypeConverter))]
	public class Resource
	{
		/// <summary>
		/// Initializes a new instance of the Resource class.
		/// </summary>
		public Resource()
		{
			_id = IdGenerator.NewIdWithPrefix(StringResources.GetString(7351));
			_name = "";
#if !WPF && !XAMARIN
			_customBrushes = null;
#endif
			_tag = null;
#if !WPF && !XAMARIN
		
			_customBrushes = new CustomBrushes();
#endif
		}

		/// <summary>
		/// Writes the resource to a stream.
		/// </summary>
		/// <param name="writer">The stream being written to.</param>
		public virtual void SaveTo(BinaryWriter writer, BinarySerializationContext context)
		{
			context.WriteString(_id, writer);
			context.WriteString(_name, writer); 
#if !WPF && !XAMARIN
			context.WriteCustomBrushes(_customBrushes, writer);
#endif
			context.WriteTag(_tag, writer);
		}
		
		/// <summary>
		/// Loads the resource from a stream.
		/// </summary>
		/// <param name="reader">The stream being read from.</param>
		public virtual void LoadFrom(BinaryReader reader, BinarySerializationContext context)
		{
			_id = context.ReadString(reader);
			_name = context.ReadString(reader);
#if !WPF && !XAMARIN
			_customBrushes = context.ReadCustomBrushes(reader);
			if (_customBrushes == null) _customBrushes = new CustomBrushes();
#endif
			_tag = context.ReadTag(reader);
		}

        /// <summary>
        /// Writes the resource to an XML element.
        /// </summary>
        /// <param name="element">The element to write to.</param>
        public virtual void SaveTo(System.Xml.XmlElement element, XmlSerializationContext context)
        {
            context.WriteString(_id, "id", element);
            context.WriteString(_name, "name", element);
#if !WPF && !XAMARIN
            context.WriteCustomBrushes(_customBrushes, "customBrushes", element);
#endif
            context.WriteTag(this, _tag, "tag", element);
        }

        /// <summary>
        /// Loads the resource from an XML element.
        /// </summary>
        /// <param name="element">The element to read from.</param>
        public virtual void LoadFrom(System.Xml.XmlElement element, XmlSerializationContext context)
        {
            _id = context.ReadString("id", element);
            _name = context.ReadString("name", element);
#if !WPF && !XAMARIN
            _customBrushes = context.ReadCustomBrushes("customBrushes", element);
            if (_customBrushes == null)
                _customBrushes = new CustomBrushes();
#endif
            _tag = context.ReadTag(this, "tag", element);

        }

        /// <summary>
        /// Writes the resource to a JSON object.
        /// </summary>
        /// <param name="obj">The JSON object to write to.</param>
        public virtual void SaveTo(JsonObject obj, JsonSerializationContext context)
        {
            obj.Add("Id", _id);
            obj.Add("Name", _name);
#if !WPF && !XAMARIN
            obj.Add("CustomBrushes", context.WriteCustomBrushes(_customBrushes));
#endif
            obj.Add("Tag", context.WriteTag(this, _tag, "Tag"));
        }

        /// <summary>
        /// Loads the resource from a JSON object.
        /// </summary>
        /// <param name="obj">The JSON object to read from.</param>
        public virtual void LoadFrom(JsonObject obj, JsonSerializationContext context)
        {
            _id = (string)obj["Id"];
            _name = (string)obj["Name"];
#if !WPF && !XAMARIN
            _customBrushes = null;
            if (obj.GetValue("CustomBrushes") != null)
                _customBrushes = context.ReadCustomBrushes(obj["CustomBrushes"]);
            if (_customBrushes == null)
                _customBrushes = new CustomBrushes();
#endif
            _tag = context.ReadTag(this, obj.GetValue("Tag"), "Tag");
        }
		
		/// <summary>
		/// Gets or sets the system-defined identifier of the resource.
		/// </summary>
		public string Id { get { return _id; }  set { _id = value; } }

		/// <summary>
		/// Gets or sets the name of the resource.
		/// </summary>
		[
		Category("Data"),
		Description("The name of the resource."), 
		DefaultValue("")
		]
		public string Name
		{
			get { return _name; }
			set { _name = value; }
		}

#if !WPF && !XAMARIN
		/// <summary>
		/// Gets a CustomBrushes object associated with the resource.
		/// </summary>
		[
		Category("Appearance"),
		Description("CustomBrushes object associated with the resource."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content)
		]
		public CustomBrushes CustomBrushes
		{
			get { return _customBrushes; }
            internal set { _customBrushes = value; }
		}

        internal void SetCustomBrushes(CustomBrushes customBrushes)
        {
            _customBrushes = customBrushes;
        }

		bool ShouldSerializeCustomBrushes()
		{
			return _customBrushes.ShouldSerialize();
		}

		void ResetCustomBrushes()
		{
			_customBrushes.Reset();
		}

#endif
		/// <summary>
		/// Gets or sets custom data associated with the resource.
		/// </summary>
		[
		Category("Data"),
		Description("Custom data associated with the resource."),
		DefaultValue(null)
		]
		public object Tag
		{
			get { return _tag; }
			set { _tag = value; }
		}

		
		internal string _id;
		string _name;
		object _tag;
#if !WPF && !XAMARIN

		CustomBrushes _customBrushes;
#endif
	}

	/// <summary>
	/// Represents a collection of resources.
	/// </summary>
	[DebuggerDisplay("Count = {Count}")]
	public sealed class ResourceCollection : ObservableCollection<Resource>
	{
		/// <summary>
		/// Returns whether the collection contains a resource with a specified id.
		/// </summary>
		/// <param name="resourceId">The identifier of the resource.</param>
		/// <returns>True if the collection contains a resource with the specified identified, otherwise false.</returns>
		public bool Contains(string resourceId)
		{
			return (this[resourceId] != null); 
		}

		/// <summary>
		/// Returns a resource with a specified identifier.
		/// </summary>
		/// <param name="id">The identifier of the resource being retrieved.</param>
		/// <returns>The resource with given identifier, or null if there isn't such item in the collection.</returns>
		public Resource this[string id]
		{
			get
			{
				foreach (Resource resource in this)
					if (resource.Id == id)
						return resource;

				return null;
			}
		}
	}
}
