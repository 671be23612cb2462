/*
 * Generic predicate over a VQH node and a caller-supplied parameter.
 */
namespace A
{
	internal delegate bool CQH<J>(VQH node, J param);
}
