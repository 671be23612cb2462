/*
 * Pairs an Embedding with two vertices held in the fields S and T.
 */
namespace IxvoTran.Graphs
{
	public class StEmbedding {
		public Embedding Embedding;
		public Vertex S,T;
	}
}
