/*
 * Persists a CollectionBase through PersistContext: SaveTo writes the item count and then each
 * item as a reference tagged with its index, while LoadFrom reads the count and reserves one null
 * slot per item for SetReference to fill later by index.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Base class for collections that can be persisted.
	/// </summary>
	public abstract class PersistableCollection
		: CollectionBase, IPersists
	{
		#region IPersists implementation

		int IPersists.GetClassId()
		{
			return GetClassId();
		}

		void IPersists.SaveTo(BinaryWriter writer, PersistContext ctx)
		{
			SaveTo(writer, ctx);
		}

		void IPersists.LoadFrom(BinaryReader reader, PersistContext ctx)
		{
			LoadFrom(reader, ctx);
		}

		void IPersists.SetReference(int index, object item, PersistContext ctx)
		{
			SetReference(index, item);
		}

		#endregion

		internal virtual void SaveTo(BinaryWriter writer, PersistContext ctx)
		{
			writer.Write(List.Count);
			for (int i = 0; i < List.Count; i++)
				ctx.SaveReference(this, (IPersists)List[i], i);
		}

		internal virtual void LoadFrom(BinaryReader reader, PersistContext ctx)
		{
			int count = reader.ReadInt32();
			if (count < 0)
				throw new InvalidDataException("Invalid item count.");
			Stream stream = reader.BaseStream;
			if (stream.CanSeek)
			{
				// Capacity is capped by the bytes left in the stream, so a count of 1,000,000 with
				// 40 bytes remaining reserves only 40 slots.
				long available = Math.Max(0, stream.Length - stream.Position);
				int capacity = (int)Math.Min(count, available);
				if (capacity > InnerList.Capacity)
					InnerList.Capacity = capacity;
			}
			for (int i = 0; i < count; i++)
			{
				// InnerList skips CollectionBase's OnInsert hooks, and the null keeps position i
				// for SetReference.
				InnerList.Add(null);
				ctx.LoadReference(this);
			}
		}

		internal virtual void SetReference(int index, object item)
		{
			InnerList[index] = item;
		}

		internal abstract int GetClassId();
	}
}
