namespace A {
    internal class AssemblyInfoAttribute : System.Attribute {
        /// <summary>
        /// The argument is ignored; the attribute carries no data.
        /// </summary>
        public AssemblyInfoAttribute(string str) { }
    }
}
