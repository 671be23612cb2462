/*
 * Event data that carries one Resource, set at construction and read-only afterward.
 */
using System;
using IxvoTran.Common;
using IxvoTran.Scheduling;

internal class ResourceEventArgs: EventArgs
{
	public ResourceEventArgs(Resource resource)
	{
		_resource = resource;
	}

	public Resource Resource { get { return _resource; } }
	
	private Resource _resource;
}
