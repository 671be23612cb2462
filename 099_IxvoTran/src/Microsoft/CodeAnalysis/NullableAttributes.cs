/*
 * Declares attribute types that carry nullability flags: a context attribute holding one byte, and
 * a per-member attribute holding a byte array.
 */
namespace Microsoft.CodeAnalysis
{
	internal sealed class EmbeddedAttribute : System.Attribute
	{
	}
}

namespace System.Runtime.CompilerServices
{
	/// <summary>
	/// Allows at most one per target, and derived types do not inherit it.
	/// </summary>
	[AttributeUsage(
		AttributeTargets.Class |
		AttributeTargets.Delegate |
		AttributeTargets.Interface |
		AttributeTargets.Method |
		AttributeTargets.Struct,
		AllowMultiple = false,
		Inherited = false)]
	sealed class NullableContextAttribute : Attribute
	{
		public readonly byte Flag;

		public NullableContextAttribute(byte flag)
		{
			Flag = flag;
		}
	}

	[AttributeUsage(
		AttributeTargets.Class |
		AttributeTargets.Event |
		AttributeTargets.Field |
		AttributeTargets.GenericParameter |
		AttributeTargets.Parameter |
		AttributeTargets.Property |
		AttributeTargets.ReturnValue,
		AllowMultiple = false,
		Inherited = false)]
	sealed class NullableAttribute : Attribute
	{
		public readonly byte[] Flags;

		/// <summary>
		/// Wraps the single flag in a one-element array, so Flags is always an array.
		/// </summary>
		public NullableAttribute(byte flag)
		{
			Flags = new byte[] { flag };
		}

		public NullableAttribute(byte[] flags)
		{
			// Keeps the caller's array reference as is, without copying it.
			Flags = flags;
		}
	}
}
