/*
 * Declares two members, each keyed by a string name.
 */
namespace A {
				internal interface IKO {
								bool W(string name);
								object K(string name);
				}
}
