/*
 * Abstract base that leaves both JOC callbacks, P and I, to subclasses.
 */
namespace A
{
	abstract class FormulaVisitor<T> : JOC<T>
	{
		public abstract bool P(T node);
		public abstract void I(T node);
	}
}
