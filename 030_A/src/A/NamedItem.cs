/*
 * Wraps a name string that is set at construction and is read-only afterwards.
 */
namespace A {
    internal class NamedItem
    {
        public NamedItem(string name)
        {
            this.name = name;
        }

        public string Name
        {
            get => name;
        }

        private string name;
    }
}
