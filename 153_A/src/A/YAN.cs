/*
 * Generic callback that takes a node and an extra parameter and returns a boolean.
 */
namespace A
{
	internal delegate bool YAN<W>(VAN node, W param);
}
