using System;

namespace System.Runtime.CompilerServices
{
	// The flag that the constructor in Nullable.cs stores.
	internal sealed partial class NullableContextAttribute
	{
		/// <summary>
		/// The default nullable annotation flag of the declarations inside.
		/// </summary>
		public readonly Byte fj;
	}
}
