using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.IO;
using IxvoTran.Zip;

namespace A
{
    /// <summary>
    /// Represents an instance of an Open XML package.
    /// </summary>
    class OpcPackage
    {
        private Dictionary<Uri, OpcPart> mParts;
        private Dictionary<string, OpcRelationship> mRelationships;

        /// <summary>
        /// Initializes new instance of Open XML package.
        /// </summary>
        public OpcPackage()
        {
            this.mParts = new Dictionary<Uri, OpcPart>();
            this.mRelationships = new Dictionary<string, OpcRelationship>();
        }

        /// <summary>
        /// Saves this package to a file.
        /// </summary>
        /// <param name="filename">The filename under which the package is persisted.</param>
        public void Save(string filename)
        {
            using (FileStream fs = new FileStream(filename,
                FileMode.Create))
            {
                this.Save(fs);
            }
        }

        /// <summary>
        /// Saves this package to a stream.
        /// </summary>
        /// <param name="stream">The stream to write the package to.</param>
        public void Save(Stream stream)
        {
            XDeclaration declaration =
                new XDeclaration("1.0", "utf-8", "yes");
            XDocument contentTypes = new XDocument(
                declaration);

            this.CreateContentTypes(contentTypes);

            Dictionary<string, object> documents =
                new Dictionary<string, object>();

            documents.Add(
                "[Content_Types].xml",
                contentTypes);

            //if any package relationships are present, create .rels document
            if (this.mRelationships.Count > 0)
            {
                XDocument relationships = this.CreateRelationships(
                    this.mRelationships.Values);

                documents.Add("_rels/.rels", relationships);
            }

            foreach (var item in this.mParts.Values)
            {
                // Save the part content
                documents.Add(item.Uri.ToString(), item.GetStream());

                //if relationships are present, create .rels document
                if (item.GetRelationships().Count() > 0)
                {
                    //collect relationships from the part
                    Uri p = UriHelper.AppendToUri(
                        UriHelper.GetParentUri(item.Uri), "_rels/");

                    string relationshipName = p.ToString() +
                        UriHelper.GetFileName(item.Uri) + ".rels";

                    var relationships = this.CreateRelationships(
                            item.GetRelationships());

                    documents.Add(relationshipName, relationships);
                }
            }

            // Save the package overall
            Archive mPackage = IxvoTran.Zip.Archive.Create(stream);
            foreach (string entryName in documents.Keys)
            {
                object val = documents[entryName];
                XDocument doc = val as XDocument;
                if (doc != null)
                {
                    var writer = mPackage.GetZipStream(entryName);
                    DocumentSaver.Save(doc, writer);
                    writer.Close();
                }
                Stream s = val as Stream;
                if (s != null)
                {
                    s.Seek(0, SeekOrigin.Begin);

                    // The copy buffer is 32768 bytes.
                    byte[] buff = new byte[2 << 14];
                    int nCount;
                    var zipStream = mPackage.GetZipStream(entryName);
                    while ((nCount = s.Read(buff, 0, buff.Length)) > 0)
                        zipStream.Write(buff, 0, nCount);
                    zipStream.Close();
                }
            }

            // Save the in-memory content back to the persistence store
            mPackage.Close();
        }

        private XDocument CreateRelationships(
            IEnumerable<OpcRelationship> relationships)
        {
            XDeclaration declaration =
                new XDeclaration("1.0", "utf-8", "yes");
            XDocument document = new XDocument(
                declaration);

            XElement root = new XElement(
                XmlNamespaces.PackageRelationships + "Relationships");

            foreach (var item in relationships)
            {
                root.Add(
                    new XElement(
                        XmlNamespaces.PackageRelationships + "Relationship",
                        new XAttribute("Id", item.Id),
                        new XAttribute("Type", item.RelationshipType),
                        new XAttribute("Target", item.TargetUri)));
            }

            document.Add(root);
            return document;
        }

        private void CreateContentTypes(
            XDocument document)
        {
            XElement root = new XElement(
                XmlNamespaces.ContentTypes + "Types");

            root.Add(
                new XElement(
                    XmlNamespaces.ContentTypes + "Default",
                    new XAttribute("Extension", "rels"),
                    new XAttribute("ContentType", ContentTypes.Rels)));

            root.Add(
                new XElement(
                    XmlNamespaces.ContentTypes + "Default",
                    new XAttribute("Extension", "xml"),
                    new XAttribute("ContentType", ContentTypes.Xml)));

            foreach (var item in this.mParts)
            {
                string name = item.Key.ToString();
                // Content-type overrides require part names that begin with a slash.
                if (!name.StartsWith("/"))
                    name = "/" + name;

                root.Add(
                    new XElement(
                        XmlNamespaces.ContentTypes + "Override",
                        new XAttribute("PartName", name),
                        new XAttribute("ContentType", item.Value.ContentType)));
            }

            document.Add(root);
        }

        /// <summary>
        /// Adds a new part to the package.
        /// </summary>
        /// <param name="uri">The URI of the part.</param>
        /// <param name="contentType">The content type of the part.</param>
        /// <returns>The created part.</returns>
        public OpcPart CreatePart(Uri uri, string contentType)
        {
            // Adding the same URI twice throws, because dictionary keys must be unique.
            var part = new OpcPart(uri, contentType);
            this.mParts.Add(uri, part);
            return part;
        }

        /// <summary>
        /// Returns a part identified by its URI.
        /// </summary>
        /// <param name="uri">The URI of the requested part.</param>
        /// <returns>The requested part, or null if such part doesn't exist.</returns>
        public OpcPart GetPart(Uri uri)
        {
            OpcPart part = null;
            if (this.mParts.TryGetValue(uri, out part))
                return part;
            return null;
        }

        /// <summary>
        /// Adds a relationship.
        /// </summary>
        /// <param name="uri">URI of the target part.</param>
        /// <param name="relationshipType">Type of the relationship.</param>
        /// <returns>The added relationship.</returns>
        public OpcRelationship AddRelationship(Uri uri, string relationshipType)
        {
            //generate id
            int index = 0;
            string id = "";
            do
            {
                id = string.Format("rid{0}", ++index);
            } while (this.mRelationships.ContainsKey(id));

            var relationship = new OpcRelationship(
                id, uri, relationshipType);
            this.mRelationships.Add(id, relationship);
            return relationship;
        }

        /// <summary>
        /// Gets a relationship by its Id.
        /// </summary>
        /// <param name="id">The Id of the relationship.</param>
        /// <returns>The requested relationship, or null if there isn't such.</returns>
        public OpcRelationship GetRelationship(string id)
        {
            OpcRelationship relationship = null;
            if (this.mRelationships.TryGetValue(id, out relationship))
                return relationship;
            return null;
        }
    }
}
