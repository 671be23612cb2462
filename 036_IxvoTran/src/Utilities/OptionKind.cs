/*
 * Names three ordered options, backed by the integer values zero through two.
 */
namespace Utilities
{
	internal enum OptionKind : int
	{
		First = 0,
		Second = 1,
		Third = 2,
	}
}
