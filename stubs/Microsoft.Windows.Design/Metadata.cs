// Stand-in for Visual Studio's WPF designer host (not served): design-time metadata. An attribute
// table holds the attributes added per type, which the designer reads instead of the type's own.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Windows.Design.Metadata
{
	public interface IProvideAttributeTable
	{
		AttributeTable AttributeTable { get; }
	}

	/// <summary>The VS2008 designer's provider: it adds its tables to the MetadataStore itself.</summary>
	public interface IRegisterMetadata
	{
		void Register();
	}

	public static class MetadataStore
	{
		static readonly List<AttributeTable> tables = new List<AttributeTable>();

		public static void AddAttributeTable(AttributeTable table)
		{
			tables.Add(table);
		}

		/// <summary>What the designer reads: the attributes all added tables give a type or its member.</summary>
		public static IEnumerable<Attribute> GetCustomAttributes(Type type, string memberName = null)
		{
			return tables.SelectMany(t => t.GetCustomAttributes(type, memberName));
		}
	}

	public sealed class AttributeTable
	{
		readonly Dictionary<string, List<Attribute>> attributes;

		internal AttributeTable(Dictionary<string, List<Attribute>> attributes)
		{
			this.attributes = attributes;
		}

		/// <summary>What the designer reads: the attributes given to a type, or to one of its members.</summary>
		public IEnumerable<Attribute> GetCustomAttributes(Type type, string memberName = null)
		{
			List<Attribute> list;
			return attributes.TryGetValue(AttributeTableBuilder.Key(type, memberName), out list) ? list : Enumerable.Empty<Attribute>();
		}
	}

	public class AttributeTableBuilder
	{
		readonly Dictionary<string, List<Attribute>> attributes = new Dictionary<string, List<Attribute>>();

		internal static string Key(Type type, string memberName)
		{
			return memberName == null ? type.AssemblyQualifiedName : type.AssemblyQualifiedName + "|" + memberName;
		}

		public void AddCustomAttributes(Type type, params Attribute[] attributes)
		{
			AddCustomAttributes(type, null, attributes);
		}

		/// <summary>Attributes for one property or event of the type, named by memberName.</summary>
		public void AddCustomAttributes(Type type, string memberName, params Attribute[] attributes)
		{
			string key = Key(type, memberName);
			List<Attribute> list;
			if (!this.attributes.TryGetValue(key, out list))
				this.attributes[key] = list = new List<Attribute>();
			list.AddRange(attributes);
		}

		public AttributeTable CreateTable()
		{
			return new AttributeTable(attributes.ToDictionary(t => t.Key, t => new List<Attribute>(t.Value)));
		}
	}
}
