/*
 * Marks any code element with an AccessType value, defaulting to Internal when the parameterless
 * constructor is used.
 */
using System;

namespace IxvoTran
{
	[AttributeUsage(AttributeTargets.All)]
	internal sealed class AccessAttribute : Attribute
	{
		public AccessAttribute()
		{
			access = AccessType.Internal;
		}

		public AccessAttribute(AccessType access)
		{
			this.access = access;
		}

		public AccessType Access
		{
			get { return access; }
			set { access = value; }
		}

		private AccessType access;
	}
}
