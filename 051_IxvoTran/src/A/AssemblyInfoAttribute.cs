namespace A
{
    /// <summary>
    /// The attribute keeps no data. The string argument is accepted and dropped.
    /// </summary>
    class AssemblyInfoAttribute : System.Attribute
    {
        public AssemblyInfoAttribute(string str)
        {
        }
    }
}
