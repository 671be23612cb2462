/*
 * Describes one function parameter: a fixed name plus a settable summary, optional flag and
 * sequence-start flag.
 */
namespace A
{

    class FunctionArgumentInfo
    {
        public FunctionArgumentInfo(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
        public string Summary { get; set; }
        public bool IsOptional { get; set; }
        public bool IsSequenceStart { get; set; }
    }
}
