using System;
using System.Collections.Generic;
using System.IO;

namespace IxvoTran.Scheduling.WinForms
{
	/// <summary>
	/// Represents a state of the selection of a schedule control.
	/// </summary>
	/// <remarks>
	/// SelectionState objects are created with <see cref="Selection.Save"/>, and
	/// restored with <see cref="Selection.Restore(SelectionState)"/>.
	/// </remarks>
	public sealed class SelectionState
	{
		/// <summary>
		/// Serialized snapshot. The layout is: Int32 range count, then that many DateTime tick
		/// values, then a flag and resource id, then a flag, a count and the path ids. Restore must
		/// read the fields in this same order.
		/// </summary>
		private byte[] state;

		// constructs Selection state from a Selection object 
		internal SelectionState(Selection sel)
		{
			MemoryStream stream = new MemoryStream();
			BinaryWriter writer = new BinaryWriter(stream);

			IList<DateTime> ranges = sel.Ranges;

			// Restore treats the ranges as from/to pairs, so the count is expected to be even. For
			// example, two selected intervals give a count of 4.
			writer.Write(ranges.Count);
			foreach (DateTime range in ranges)
			{
				WriteDateTime(writer, range);
			}

			if (sel.Resource != null)
			{
				writer.Write(true);
				// Only the id is stored. On restore it is looked up again in the schedule, so a
				// resource removed since the save comes back as null.
				writer.Write(sel.Resource.Id);
			}
			else
				writer.Write(false);

			if (sel.ResourcePath != null)
			{
				writer.Write(true);
				writer.Write(sel.ResourcePath.Length);
				foreach (Resource resource in sel.ResourcePath)
					writer.Write(resource.Id);
			}
			else
				writer.Write(false);

			// The writer is not flushed before the read, so this relies on BinaryWriter writing
			// straight through to the MemoryStream.
			stream.Seek(0, SeekOrigin.Begin);
			state = new byte[stream.Length];
			stream.Read(state, 0, state.Length);
			stream.Close();
		}

		// Unpacks the state into a Selection object
		internal void Restore(Selection sel)
		{
			// deserialize selection

			MemoryStream stream = new MemoryStream(state);
			stream.Seek(0, SeekOrigin.Begin);
			BinaryReader reader = new BinaryReader(stream);

			// read ranges
			List<DateTime> ranges = new List<DateTime>();
			int count = reader.ReadInt32();
			for (int i = 0; i < count; ++i)
				ranges.Add(ReadDateTime(reader));

			// read initial resource
			Resource initRes = null;
			if (reader.ReadBoolean())
			{
				string id = reader.ReadString();
				// Returns null when no contact, resource, location or task has this id.
				initRes = TryFindResource(sel.Calendar.Schedule, id); 
			}

			// read resource path
			ResourceCollection2 path = null;
			// A path that was saved with a count of zero still restores as an empty collection
			// rather than null, so AddResourceChain is used.
			if (reader.ReadBoolean()) 
			{
				path = new ResourceCollection2();
				int resCount = reader.ReadInt32();
				if (resCount > 0)
					for (int i = 0; i < resCount; ++i)
						path.AddResource(TryFindResource(sel.Calendar.Schedule, reader.ReadString()));
			}

			// apply to selection

			sel.SilenceChangedEvent = true;
			sel.Reset();

			// Each iteration consumes two entries, from and to. An odd count would make ranges[i +
			// 1] go out of range.
			for (int i = 0; i < ranges.Count; i += 2)
			{
				DateTime from = ranges[i];
				DateTime to = ranges[i + 1];
				if (path != null)
					sel.AddResourceChain(from, to, path);
				else
					sel.Add(from, to, initRes);
			}

			sel.SilenceChangedEvent = false;
		}

		// Looks up the schedule for a resource with specific id
		// (note that it can be contact, resource, location or a task)
		private Resource TryFindResource(Schedule schedule, string id)
		{
			// Lookup order matters when an id exists in more than one collection: contacts win,
			// then resources, locations and tasks.
			if (schedule.Contacts.Contains(id))
				return schedule.Contacts[id];
			if (schedule.Resources.Contains(id))
				return schedule.Resources[id];
			if (schedule.Locations.Contains(id))
				return schedule.Locations[id];
			if (schedule.Tasks.Contains(id))
				return schedule.Tasks[id];

			return null;
		}

		private static void WriteDateTime(BinaryWriter writer, DateTime dateTime)
		{
			// Only Ticks are stored, so DateTime.Kind is lost and restores as Unspecified.
			writer.Write(dateTime.Ticks);
		}

		private static DateTime ReadDateTime(BinaryReader reader)
		{
			return new DateTime(reader.ReadInt64());
		}
	}
}
