/*
 * Carries one Resource as an event payload; it is set at construction and cannot be changed
 * afterwards.
 */
using System;
using IxvoTran.Scheduling;

namespace App.MultiCalendarCells
{
	internal class ResourceEventArgs : EventArgs
	{
		private Resource resource;
		public ResourceEventArgs(
			Resource resource)
		{
			this.resource = resource;
		}
		public Resource Resource
		{
			get
			{
				return resource;
			}
		}
	}
}
