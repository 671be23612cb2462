/*
 * Event data carrying one Resource, set in the constructor and read-only after that; it derives
 * straight from EventArgs rather than from ItemEventArgs.
 */
using System;
using IxvoTran.Scheduling;
using IxvoTran.Scheduling.Wpf;

namespace A
{
	class ResourceEventArgs : EventArgs
	{
        public ResourceEventArgs(Resource resource)
        {
            this.resource = resource;
        }

        public Resource Resource
        {
            get { return this.resource; }
        }

        Resource resource;
	}
}
