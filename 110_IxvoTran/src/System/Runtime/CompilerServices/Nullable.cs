using System;

namespace System.Runtime.CompilerServices
{
	/// <summary>
	/// Indicates that the compiler should treat reference types as non-nullable.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Parameter | AttributeTargets.ReturnValue | AttributeTargets.GenericParameter, AllowMultiple = false, Inherited = false)]
    internal sealed partial class NullableAttribute : Attribute
    {
		/// <summary>
		/// Initializes a new instance of the <see cref="NullableAttribute" /> class.
		/// </summary>
		/// <param name="transformFlag">The transformation applied to nullable annotation for the parent type.</param>
		public NullableAttribute(Byte transformFlag)
        {
            // A single flag is wrapped in a one-element array, so both constructors store the same
            // array shape.
            fi = new Byte[] { transformFlag };
        }

		/// <summary>
		/// Initializes a new instance of the <see cref="NullableAttribute" /> class.
		/// </summary>
		/// <param name="transformFlags">The transformation applied to nullable annotation for each type.</param>
		public NullableAttribute(Byte[] transformFlags)
        {
            // Stores the caller's array itself without copying, so later changes to that array
            // show through fi.
            fi = transformFlags;
        }
    }

	/// <summary>
	/// Indicates that the compiler should treat reference types as non-nullable for all nested code.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Method | AttributeTargets.Interface | AttributeTargets.Delegate, AllowMultiple = false, Inherited = false)]
    internal sealed partial class NullableContextAttribute : Attribute
    {
		/// <summary>
		/// Initializes a new instance of the <see cref="NullableContextAttribute" /> class.
		/// </summary>
		/// <param name="transformFlag">The parent's transformation applied to nullable annotation.</param>
		public NullableContextAttribute(Byte transformFlag)
        {
            // One flag serves as the default nullability for everything declared inside the marked
            // type or method, unless a NullableAttribute overrides it.
            fj = transformFlag;
        }
    }
}
