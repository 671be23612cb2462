using System;
using IxvoTran.Diagramming.Wpf;

namespace IxvoTran.Diagramming.Wpf.Import
{
	/// <summary>
	/// Provides data for the <see cref="VisioImporter.GroupImported" /> notification.
	/// </summary>
	public class GroupImportedEventArgs : EventArgs
	{
		/// <summary>
		/// Internal, so only code in this assembly can raise the notification. The group is stored
		/// and returned as passed.
		/// </summary>
		internal GroupImportedEventArgs(Group e)
		{
			this.group = e;
		}

		private Group group;

		/// <summary>
		/// Gets the group.
		/// </summary>
		public Group Group
		{
			get { return this.group; }
		}
	}
}
