using System;

namespace System.Runtime.CompilerServices
{
	// The flags that the constructors in Nullable.cs store.
	internal sealed partial class NullableAttribute
	{
		/// <summary>
		/// The nullable annotation flags: one for the type, or one for each type it is built of.
		/// </summary>
		public readonly Byte[] fi;
	}
}
