/*
 * A generic callback that takes an LNO node and a parameter of type T, and returns a bool.
 */
namespace A 
{
				internal delegate bool UNO<T>(LNO node, T param);
}
