/*
 * Exposes a named value of a Row as a read-only string property for component-model consumers,
 * reading it through the Row indexer by the descriptor's name.
 */
using System;
using System.ComponentModel;

namespace A
{
    using IxvoTran.Mapping;

    /// <summary>
    /// Describes a read-only data field of a Row.
    /// </summary>
    internal class RowFieldDescriptor : PropertyDescriptor
    {
        public RowFieldDescriptor(string name, Attribute[] attrs)
          : base(name, attrs)
        {
        }

        public override bool CanResetValue(object component)
        {
            return false;
        }

        public override object GetValue(object component)
        {
            // The component must be a Row; any other object makes this cast throw.
            return ((Row)component)[Name];
        }

        public override void ResetValue(object component)
        {
        }

        /// <summary>
        /// Writes are ignored, in line with IsReadOnly returning true.
        /// </summary>
        public override void SetValue(object component, object value)
        {
        }

        public override bool ShouldSerializeValue(object component)
        {
            return false;
        }

        public override Type ComponentType
        {
            get { return typeof(Row); }
        }

        public override bool IsReadOnly
        {
            get { return true; }
        }

        public override Type PropertyType
        {
            get { return typeof(string); }
        }
    }
}
