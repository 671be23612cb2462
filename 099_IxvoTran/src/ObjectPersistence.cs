/*
 * Supplies persistence helpers that only receive resolved object references during loading, plus a
 * serialization binder that resolves type names with several fallbacks. The two loaders leave
 * SaveTo and LoadFrom empty and act only in SetReference, which receives a reference code and its
 * resolved object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using IxvoTran.Diagramming;

internal sealed class PropertyMapLoader : IPersists
{
	private PropertyTable model;
	private Dictionary<int, string> diag_reference;

	public PropertyMapLoader(PropertyTable m, Dictionary<int, string> diag_ref)
	{
		model = m;
		diag_reference = diag_ref;
	}

	int IPersists.GetClassId()
	{
		return 0;
	}

	void IPersists.SaveTo(BinaryWriter writer, PersistContext ctx)
	{
	}

	void IPersists.LoadFrom(BinaryReader reader, PersistContext ctx)
	{
	}

	void IPersists.SetReference(int code, object value, PersistContext ctx)
	{
		// The code must be a key in the map, because the indexer throws otherwise; a property name
		// the table does not find is skipped.
		IProperty prop = model.Find(diag_reference[code]);
		if (prop != null)
			prop.SetValue(value);
	}
}

internal sealed class ReferenceListLoader : IPersists
{
	private IList list;
	private int listSize;
	private SortedList<int, object> items;

	public ReferenceListLoader(IList list, int listSize)
	{
		this.list = list;
		this.listSize = listSize;
		this.items = new SortedList<int, object>();
	}

	int IPersists.GetClassId()
	{
		return 0;
	}

	void IPersists.SaveTo(BinaryWriter writer, PersistContext ctx)
	{
	}

	void IPersists.LoadFrom(BinaryReader reader, PersistContext ctx)
	{
	}

	void IPersists.SetReference(int code, object value, PersistContext ctx)
	{
		// Values are buffered by code and appended only once listSize distinct codes have arrived,
		// in ascending code order: with listSize 3 and codes 5, 2, 9 the list gets items 2, 5, 9.
		items[code] = value;
		if (items.Count == listSize)
		{
			foreach (int index in items.Keys)
				list.Add(items[index]);
		}
	}
}

internal sealed class TypeBinder : System.Runtime.Serialization.SerializationBinder
{
	private System.Runtime.Serialization.SerializationBinder binder;

	public TypeBinder(System.Runtime.Serialization.SerializationBinder binder)
	{
		this.binder = binder;
	}

	public override Type BindToType(string assemblyName, string typeName)
	{
		// Tries the wrapped binder first, then an already loaded assembly, then Assembly.Load; a
		// type that is not serializable binds to object.
		Type result = binder != null ? binder.BindToType(assemblyName, typeName) : null;
		if (result != null)
			return result;

		System.Reflection.Assembly asm = InternalUtils.GetLoadedAssembly(assemblyName);
		if (asm != null)
		{
			Type type = asm.GetType(typeName, false);
			if (type != null)
				return type.IsSerializable ? type : typeof(object);
		}

		try
		{
			asm = System.Reflection.Assembly.Load(assemblyName);
			if (asm != null)
			{
				Type type = asm.GetType(typeName, false);
				return type.IsSerializable ? type : typeof(object);
			}
		}
		catch { }

		// As a last resort, keeps only the simple assembly name and rewrites some names before
		// searching the loaded types.
		string findAssemblyAgain = assemblyName.Split(',')[0];
		if (findAssemblyAgain == StringDecoder.Lookup(49249))
			findAssemblyAgain = StringDecoder.Lookup(49228);
		if (typeName == StringDecoder.Lookup(49207))
			typeName = StringDecoder.Lookup(49655);
		if (typeName == StringDecoder.Lookup(49610))
			return typeof(EdgeSide);
		if (typeName == StringDecoder.Lookup(49582))
			return typeof(IxvoTran.Layout.LinkedToOtherProcessGroup);

		return InternalUtils.GetLoadedType(typeName, findAssemblyAgain);
	}
}
