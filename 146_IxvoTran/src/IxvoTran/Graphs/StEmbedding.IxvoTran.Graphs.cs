/*
 * Bundles a rotation system with the source S and sink T it was built for.
 */
namespace IxvoTran.Graphs {
    
    
    public class StEmbedding {
        
        public Embedding Embedding;
        
        public Vertex S;
        
        public Vertex T;
    }
}
