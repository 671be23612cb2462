namespace IxvoTran.Scheduling
{

    /// <summary>
    /// Defines paramters for serialization to XML format.
    /// </summary>
    public class XmlOptions
    {
        /// <summary>
        /// Initializes an instance of the <b>XmlOptions</b> class.
        /// </summary>
        public XmlOptions()
        {
            // XmlSerializer output is the default; set this to false to opt out.
            UseXmlSerializer = true;
        }

        /// <summary>
        /// Prescribes to the scheduler if to use the XmlSerializer class 
        /// when serializing to a System.Xml.XmlDocument document.
        /// </summary>
        /// <remarks>
        /// The default value is <b>True</b> because the XmlSerializer class produces
        /// XML file which can be retained forward-compatibility with subsequent
        /// Scheduling .NET versions while the binary serializer requires binary
        /// property values.
        /// </remarks>
        public bool UseXmlSerializer
        {
            get { return useXmlSerialize; }
            set { useXmlSerialize = value; }
        }


        private bool useXmlSerialize;
    }


}
