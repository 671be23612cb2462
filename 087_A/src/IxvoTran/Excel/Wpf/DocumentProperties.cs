using System;
using System.IO;
using System.Xml.Linq;

namespace IxvoTran.Excel.Wpf
{
    /// <summary>
    /// Holds the properties of a SpreadsheetML document.
    /// </summary>
    public sealed class DocumentProperties
    {
        private string category;
        private string contentStatus;
        private string contentType;
        private string creator;
        private DateTime? created;
        private string lastModifiedBy;
        private DateTime? modified;
        private string subject;
        private string title;

        /// <summary>
        /// Creates a new DocumentProperties object.
        /// </summary>
        public DocumentProperties()
        { }

        /// <summary>
        /// Writes the core properties part. Each property appears only when it is set, in this
        /// fixed order.
        /// </summary>
        internal void WriteCoreProperties(Stream output, WriteContext context)
        {
            XDocument document = new XDocument(
                new XDeclaration(StringResources.Lookup(19510), StringResources.Lookup(20467), StringResources.Lookup(20461)));

            XElement root = new XElement(XmlNamespaces.Core + StringResources.Lookup(20457),
                new XAttribute(XNamespace.Xmlns + StringResources.Lookup(20436), XmlNamespaces.Core),
                new XAttribute(XNamespace.Xmlns + StringResources.Lookup(20391), XmlNamespaces.Dc),
                new XAttribute(XNamespace.Xmlns + StringResources.Lookup(20386), XmlNamespaces.DcTerms),
                new XAttribute(XNamespace.Xmlns + StringResources.Lookup(20378), XmlNamespaces.DcmiType),
                new XAttribute(XNamespace.Xmlns + StringResources.Lookup(20371), XmlNamespaces.Xsi));

            // String properties are skipped when they are null or empty, so an empty string never
            // produces an element.
            if (!string.IsNullOrEmpty(Category))
                root.Add(new XElement(XmlNamespaces.Core + StringResources.Lookup(20360), Category));

            if (!string.IsNullOrEmpty(ContentStatus))
                root.Add(new XElement(XmlNamespaces.Core + StringResources.Lookup(20346), ContentStatus));
            
            if (!string.IsNullOrEmpty(ContentType))
                root.Add(new XElement(XmlNamespaces.Core + StringResources.Lookup(20329), ContentType));
            
            if (!string.IsNullOrEmpty(Creator))
                root.Add(new XElement(XmlNamespaces.Dc + StringResources.Lookup(20196), Creator));

            // LINQ to XML formats a DateTime in XML date-time form, keeping its Kind. The xsi type
            // attribute tells readers how to parse the value.
            if (Created != null)
                root.Add(new XElement(XmlNamespaces.DcTerms + StringResources.Lookup(20177), 
                    Created, new XAttribute(XmlNamespaces.Xsi + StringResources.Lookup(20165), StringResources.Lookup(20158))));
                
            if (!string.IsNullOrEmpty(LastModifiedBy))
                root.Add(new XElement(XmlNamespaces.Core + StringResources.Lookup(20145), LastModifiedBy));
            
            // Uses the same type attribute as Created.
            if (Modified != null)
                root.Add(new XElement(XmlNamespaces.DcTerms + StringResources.Lookup(20128),
                    Modified, new XAttribute(XmlNamespaces.Xsi + StringResources.Lookup(20165), StringResources.Lookup(20158))));
            
            if (!string.IsNullOrEmpty(Subject))
                root.Add(new XElement(XmlNamespaces.Dc + StringResources.Lookup(20121), Subject));

            if (!string.IsNullOrEmpty(Title))
                root.Add(new XElement(XmlNamespaces.Dc + StringResources.Lookup(20107), Title));

            document.Add(root);
            DocumentSaver.Save(document, output);
        }

        /// <summary>
        /// Gets or sets the document's category.
        /// </summary>
        public string Category
        {
            get { return category; }
            set { category = value; }
        }
        
        /// <summary>
        /// Gets or sets the document's content status.
        /// </summary>
        public string ContentStatus
        {
            get { return contentStatus; }
            set { contentStatus = value; }
        }
        
        /// <summary>
        /// Gets or sets the document's content type.
        /// </summary>
        public string ContentType
        {
            get { return contentType; }
            set { contentType = value; }
        }

        /// <summary>
        /// Gets or sets the document creator.
        /// </summary>
        public string Creator
        {
            get { return creator; }
            set { creator = value; }
        }
        
        /// <summary>
        /// Gets or sets the date and time when the document was created.
        /// </summary>
        public DateTime? Created
        {
            get { return created; }
            set { created = value; }
        }
               
        /// <summary>
        /// Gets or sets the person who last modified the document.
        /// </summary>
        public string LastModifiedBy
        {
            get { return lastModifiedBy; }
            set { lastModifiedBy = value; }
        }
                
        /// <summary>
        /// Gets or sets the date and time when the document was last modified.
        /// </summary>
        public DateTime? Modified
        {
            get { return modified; }
            set { modified = value; }
        }

        /// <summary>
        /// Gets or sets the document's subject.
        /// </summary>
        public string Subject
        {
            get { return subject; }
            set { subject = value; }
        }

        /// <summary>
        /// Gets or sets the document's title.
        /// </summary>
        public string Title
        {
            get { return title; }
            set { title = value; }
        }
    }
}
