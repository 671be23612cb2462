/*
 * Wraps one string, set in the constructor and afterwards only readable through the Representation
 * property.
 */
namespace A {
    internal class FunctionRepresentation
    {
        public FunctionRepresentation(string representation)
        {
            this.representation = representation;
        }

        public string Representation
        {
            get => representation;
        }

        private string representation;
    }
}
