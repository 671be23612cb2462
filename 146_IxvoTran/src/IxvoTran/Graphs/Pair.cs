/*
 * A two-field holder whose fields can be changed anywhere in the assembly.
 */
namespace IxvoTran.Graphs
{
	internal class Pair<T1, T2>
	{
		internal T1 e1;
		internal T2 e2;

		public Pair(T1 e1, T2 e2)
		{
			this.e1 = e1;
			this.e2 = e2;
		}
	}
}
