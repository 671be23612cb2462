#if MAUI
using System;
using IxvoTran.Json;

// The members of the diagram model that 064's ASP.NET Core MVC view (IxvoTran.Diagramming.Mvc) calls
// and the model does not hold, written from those callers: the view registers its node classes once
// and sends the diagram's settings and custom item types to its client as JSON.
namespace IxvoTran.Diagramming
{
	public partial class Diagram
	{
		/// <summary>
		/// Gets whether the class is registered under a class id.
		/// </summary>
		public static bool IsClassRegistered(Type type)
		{
			return classIds.ContainsKey(type);
		}

		/// <summary>
		/// Gets whether the item class is registered with the type name its JSON (and the view's
		/// client) gives it.
		/// </summary>
		public static bool IsClientClassRegistered(Type itemClass)
		{
			ClassDescriptor descriptor = classIds[itemClass] as ClassDescriptor;
			return descriptor != null && JsonPersistContext.TypeMap.ContainsKey(descriptor.ClassId);
		}

		/// <summary>
		/// Gets or sets whether the view's client deletes the links of a node it deletes.
		/// </summary>
		public bool AutoDeleteLinks
		{
			get { return autoDeleteLinks; }
			set { autoDeleteLinks = value; }
		}

		bool autoDeleteLinks = true;
	}

	public partial class JsonPersistContext
	{
		/// <summary>
		/// Writes the registered class id of an item type.
		/// </summary>
		public JsonValue WriteItemType(Type itemType)
		{
			ClassDescriptor descriptor = Diagram.TypeTable[itemType] as ClassDescriptor;
			if (descriptor == null)
				throw new InvalidOperationException(itemType.Name + " is not registered.");
			return new JsonValue(descriptor.ClassId);
		}
	}
}
#endif
