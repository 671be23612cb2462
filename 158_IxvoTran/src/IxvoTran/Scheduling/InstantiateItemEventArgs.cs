using System;
using System.Windows;
using System.Windows.Controls;

namespace IxvoTran.Scheduling
{
    /// <summary>
    /// Provides data for the InstantiateItem event.
    /// </summary>
    public class InstantiateItemEventArgs : EventArgs
    {
        private string classId;

        private Item item;

        /// <summary>
        /// The item starts null; a handler of the InstantiateItem event is expected to set it.
        /// </summary>
        internal InstantiateItemEventArgs(string classId)
        {
            this.classId = classId;
        }

        /// <summary>
        /// Gets id of the data class, specified by the user, that should represent this Item.
        /// </summary>
        public string ClassId
        {
            get
            {
                return classId;
            }
        }

        /// <summary>
        /// Gets or sets user data related to the Item.
        /// </summary>
        public Item Item
        {
            get
            {
                return item;
            }
            // Any value is accepted, including null.
            set
            {
                item = value;
            }
        }
    }
}
