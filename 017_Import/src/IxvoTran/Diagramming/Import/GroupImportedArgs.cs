using System;

namespace IxvoTran.Diagramming.Import
{	
	/// <summary>
	/// Passed as an argument to the <see cref="GroupImportedEventHandler" /> event.
	/// </summary>
	public class GroupImportedArgs : EventArgs
	{
		/// <summary>
		/// Internal so only the importer creates these arguments; handlers receive them but cannot
		/// construct their own.
		/// </summary>
		internal GroupImportedArgs(Group group)
		{
			this.group = group;
		}

        /// <summary>
        /// Gets the Group that has been imported.
        /// </summary>
        public Group Group
        {
            get { return group; }
        }
        
        /// <summary>
        /// Set once in the constructor and never changed afterwards.
        /// </summary>
        private Group group;
    }
}
