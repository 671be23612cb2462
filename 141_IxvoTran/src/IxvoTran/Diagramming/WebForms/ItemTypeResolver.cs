using System;
using System.Collections.Generic;
using System.Web.Script.Serialization;
using System.Web.UI;

namespace IxvoTran.Diagramming.WebForms
{
	/// <summary>
	/// The page's registry of custom item types and converters for the diagram controls' JSON:
	/// the serializers the controls create take it as their type resolver, so items of a
	/// registered class are written with its client class id and read back as that class.
	/// Written from its callers (DiagramView, NodeListView, the converters and the adapters),
	/// after 064's MVC copy, which keeps one resolver per session; a WebForms page keeps one per
	/// request, in the page's Items.
	/// </summary>
	public class ItemTypeResolver : JavaScriptTypeResolver
	{
		private const string PageKey = "IxvoTran.Diagramming.WebForms.ItemTypeResolver";
		private static readonly ItemTypeResolver noPageResolver = new ItemTypeResolver();

		private readonly Dictionary<Type, string> itemTypes = new Dictionary<Type, string>();
		private readonly Dictionary<string, string> autoClasses = new Dictionary<string, string>();
		private readonly List<JavaScriptConverter> converters = new List<JavaScriptConverter>();

		/// <summary>
		/// Returns the resolver of the page, creating it at the first call; controls that are not
		/// on a page share one resolver.
		/// </summary>
		public static ItemTypeResolver GetResolver(Page page)
		{
			if (page == null)
				return noPageResolver;
			ItemTypeResolver resolver = page.Items[PageKey] as ItemTypeResolver;
			if (resolver == null)
			{
				resolver = new ItemTypeResolver();
				page.Items[PageKey] = resolver;
			}
			return resolver;
		}

		/// <summary>
		/// Registers a class of items under its client class id.
		/// </summary>
		public void RegisterItemType(Type itemClass, string clientClassId)
		{
			itemTypes[itemClass] = clientClassId;
		}

		/// <summary>
		/// Registers a class of items with the JSON template the client builds its items from.
		/// </summary>
		public void RegisterItemType(Type itemClass, string clientClassId, string jsonTemplate)
		{
			RegisterItemType(itemClass, clientClassId);
			autoClasses[clientClassId] = jsonTemplate;
		}

		/// <summary>
		/// Registers converters the controls' serializers use after their own.
		/// </summary>
		public void RegisterConverters(JavaScriptConverter[] converters)
		{
			this.converters.AddRange(converters);
		}

		/// <summary>
		/// Gets the registered item classes with their client class ids.
		/// </summary>
		public Dictionary<Type, string> ItemTypes
		{
			get { return itemTypes; }
		}

		/// <summary>
		/// Gets the JSON templates of the registered classes, by client class id.
		/// </summary>
		public Dictionary<string, string> AutoClasses
		{
			get { return autoClasses; }
		}

		/// <summary>
		/// Gets the registered converters, or null when none are registered.
		/// </summary>
		public JavaScriptConverter[] Converters
		{
			get { return converters.Count > 0 ? converters.ToArray() : null; }
		}

		/// <summary>
		/// Gets or sets whether the node list has sent the templates to its client.
		/// </summary>
		public bool AutoClassesSent { get; set; }

		/// <summary>
		/// Gets or sets whether the view has sent the templates to its client.
		/// </summary>
		public bool StylisticClassesSent { get; set; }

		public override Type ResolveType(string id)
		{
			foreach (KeyValuePair<Type, string> entry in itemTypes)
				if (entry.Value == id)
					return entry.Key;
			return null;
		}

		public override string ResolveTypeId(Type type)
		{
			string id;
			return itemTypes.TryGetValue(type, out id) ? id : null;
		}
	}
}
