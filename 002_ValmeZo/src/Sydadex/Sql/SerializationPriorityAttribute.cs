using System;

namespace Sydadex.Sql
{
    /// <summary>
    /// Which of several implementations of one SDL tag is chosen when a definition is read.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface)]
    public class SerializationPriorityAttribute : Attribute
    {
        public SerializationPriorities Priority { get; }

        public SerializationPriorityAttribute(SerializationPriorities priority) => Priority = priority;
    }
}
