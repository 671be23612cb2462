/*
 * Bundles a source object, a target object, a BoundProperty and the target member's
 * PropertyDescriptor into one record; the constructor copies each argument into its matching field
 * unchanged.
 */
using System.ComponentModel;

namespace IxvoTran.DataBinding
{
	internal class DelayedWriteData
	{
		internal object source;
		internal object target;
		internal BoundProperty boundProperty;
		internal PropertyDescriptor targetMember;

		internal DelayedWriteData(
			object source,
			object target,
			BoundProperty boundProperty,
			PropertyDescriptor targetMember)
		{
			this.source = source;
			this.target = target;
			this.boundProperty = boundProperty;
			this.targetMember = targetMember;
		}
	}
}
