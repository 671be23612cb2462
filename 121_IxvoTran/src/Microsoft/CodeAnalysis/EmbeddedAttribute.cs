/*
 * Declares an internal, sealed marker attribute that carries no data or behavior.
 */
namespace Microsoft.CodeAnalysis
{
	using System;

	internal sealed class EmbeddedAttribute : Attribute
	{
		public EmbeddedAttribute()
		{ }
	}
}
