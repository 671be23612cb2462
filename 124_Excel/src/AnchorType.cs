/*
 * Three anchor kinds, each given a lowercase name by FieldNameAttribute.
 */
using System.Diagnostics.CodeAnalysis;

internal enum AnchorType
{
	[FieldNameAttribute("absolute")]
	Absolute = 0,

	[FieldNameAttribute("oneCell")]
	OneCell = 1,

	[FieldNameAttribute("twoCell")]
	TwoCell = 2
}
