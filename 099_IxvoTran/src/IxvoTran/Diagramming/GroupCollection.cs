using System.Collections.Generic;

namespace IxvoTran.Diagramming
{
	// 025's GroupCollection (WPF) is the same kind of list, on the WPF collection base; this one
	// uses the generic CollectionBase of this folder. Written from its callers (Diagram).
	/// <summary>
	/// A list of groups. The diagram's list reports additions and removals to the diagram.
	/// </summary>
	public class GroupCollection : CollectionBase<Group, Group>
	{
		public GroupCollection()
		{
		}

		internal GroupCollection(bool notifyParent)
			: base(notifyParent)
		{
		}

		/// <summary>
		/// Returns a list with the same groups.
		/// </summary>
		public GroupCollection Clone()
		{
			GroupCollection clone = new GroupCollection();
			foreach (Group group in this)
				clone.Add(group);
			return clone;
		}

		/// <summary>
		/// Removes the second and later occurrences of each group.
		/// </summary>
		internal void RemoveDuplicates()
		{
			List<Group> distinct = new List<Group>();
			foreach (Group group in this)
				if (!distinct.Contains(group))
					distinct.Add(group);
			if (distinct.Count == Count)
				return;
			Clear(false);
			foreach (Group group in distinct)
				Add(group, false);
		}
	}
}
