using System;
using A;
using PartType = A.ContentTypes;
using System.IO;

namespace IxvoTran.Excel.Wpf
{
    /// <summary>
    /// Represents a SpreadsheetML document.
    /// </summary>
    public sealed class Document
    {
        private DocumentProperties properties;
        private Workbook workbook;

        /// <summary>
        /// Creates a new document object.
        /// </summary>
        public Document()
        {
            this.workbook = new Workbook(this);
        }

        /// <summary>
        /// Saves the document to a file.
        /// </summary>
        /// <param name="file">The output file name.</param>
        public void Save(string file)
        {
            Save(file, SerializationOptions.Default);
        }

        /// <summary>
        /// Saves the document to a file.
        /// </summary>
        /// <param name="file">The output file name.</param>
        /// <param name="options">Document serialization options.</param>
        public void Save(string file, SerializationOptions options)
        {
            // Checked before the file is opened, so passing null options leaves any existing file
            // untouched.
            if (options == null)
                throw new ArgumentException(StringResources.Lookup(19726));

            // The file stream is closed here, even when serialization throws.
            using (FileStream stream = new FileStream(file, FileMode.Create))
            {
                Save(stream, options);
            }
        }

        /// <summary>
        /// Saves the document to a stream.
        /// </summary>
        /// <param name="stream">The output stream which will hold the serialized document.</param>
        public void Save(Stream stream)
        {
            Save(stream, SerializationOptions.Default);
        }

        /// <summary>
        /// Saves the document to a stream.
        /// </summary>
        /// <param name="stream">The output stream which will hold the serialized document.</param>
        /// <param name="options">Document serialization options.</param>
        public void Save(Stream stream, SerializationOptions options)
        {
            if (options == null)
                throw new ArgumentException(StringResources.Lookup(19675));

            OpcPackage package = new OpcPackage();
            WriteContext context = new WriteContext();
            context.Options = options;
            context.Package = package;

            // An empty workbook is rejected only when ThrowOnError is set. Otherwise a package
            // with no worksheets is written.
            if (options.ThrowOnError && workbook.Worksheets.Count == 0)
                throw new InvalidOperationException(StringResources.Lookup(19634));

            package.AddRelationship(new Uri(StringResources.Lookup(19586), UriKind.Relative),
                XmlNamespaces.Relationships.NamespaceName + StringResources.Lookup(19570));

            // The workbook parts are written before the core properties, and both go into the same
            // package.
            this.Workbook.Save(context);

            // Core properties are optional. With no properties, neither the relationship nor the
            // part is created.
            if (this.Properties != null)
            {
                Uri uri = new Uri(StringResources.Lookup(19554), UriKind.Relative);
                package.AddRelationship(
                    uri, XmlNamespaces.PackageRelationships.NamespaceName + StringResources.Lookup(19536));

                Stream coreStream = package.CreatePart(
                    uri, PartType.CoreProperties).GetStream();

                // The URI is registered before the properties are written, so writing code can
                // resolve this object's part.
                context.RegisterUri(Properties, uri);
                this.Properties.WriteCoreProperties(coreStream, context);
            }

            package.Save(stream);
        }

        /// <summary>
        /// Gets a <see cref="Workbook"/> featuring the cells and worksheets of the document.
        /// </summary>
        public Workbook Workbook
        {
            get { return workbook; }
        }

        /// <summary>
        /// Gets or sets the document properties.
        /// </summary>
        public DocumentProperties Properties
        {
            get { return properties; }
            set { properties = value; }
        }
    }
}
