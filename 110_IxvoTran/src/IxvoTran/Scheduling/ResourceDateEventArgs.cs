/*
 * Adds a resource to date event data, passing date, rectangle and index to the base constructor in
 * the base's parameter order.
 */
using System;
using Xamarin.Forms;

namespace IxvoTran.Scheduling
{
    public class ResourceDateEventArgs : DateEventArgs
    {
        internal ResourceDateEventArgs(Resource resource, DateTime date, int index, Rectangle rect)
            : base(date, rect, index)
        {
            Resource = resource;
        }

        public Resource Resource { get; private set; }
    }
}
