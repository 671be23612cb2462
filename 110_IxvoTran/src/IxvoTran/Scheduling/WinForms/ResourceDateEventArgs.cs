using System;
using System.Drawing;
using System.Windows.Forms;

namespace IxvoTran.Scheduling.WinForms
{
	/// <summary>
	/// Provides data for events of a <see cref="Calendar"/> object
	/// related to a date within the active resource view.
	/// </summary>
	public class ResourceDateEventArgs : DateEventArgs
	{
		private Resource[] resources;

		internal ResourceDateEventArgs(
			Resource[] resources,
			DateTime date,
			int yPosition,
			MouseButtons button,
			int x,
			Rectangle bounds)
			: base(date, button, x, bounds, yPosition)
		{
			this.resources = resources;
		}

		/// <summary>
		/// Gets the deepest resource that is related to the referred
		/// date or NULL, if no resource is related to it.
		/// </summary>
		public Resource Resource
		{
			get
			{
                // A null or empty array yields null rather than throwing.
                if (this.resources != null && this.resources.Length > 0)
                {
                    // The last entry is the deepest one; the array runs from outer to inner
                    // resources.
                    return this.resources[this.resources.Length - 1];
                }
				return null;
			}
		}

		/// <summary>
		/// Gets the resources related to the referred date.
		/// </summary>
		public Resource[] Resources
		{
			get	{ return this.resources; }
		}
	}
}
