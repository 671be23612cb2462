using System;

namespace IxvoTran.Scheduling
{
	/// <summary>
	/// Provides data for resource related events.
	/// </summary>
	internal class ResourceEventArgs : EventArgs
	{
        /// <summary>
        /// Holds one resource set at construction; a null value is stored as given.
        /// </summary>
        private Resource _resource;

        public ResourceEventArgs(Resource resource)
        {
            _resource = resource;
        }

        public Resource Resource
        {
            get { return _resource; }
        }
	}
}
