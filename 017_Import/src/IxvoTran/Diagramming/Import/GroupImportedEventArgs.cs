using System;

namespace IxvoTran.Diagramming.Import
{
	/// <summary>
	/// The event is fired when the plugin encounters a group of shapes inside an imported diagram.
	/// </summary>
	public class GroupImportedEventArgs : EventArgs
	{
		private Group group;

		/// <summary>
		/// Raised once per imported group, after the group object exists.
		/// </summary>
		internal GroupImportedEventArgs(Group group)
		{
			this.group = group;
		}

		public Group Group
		{
			get { return group; }
		}
	}
}
