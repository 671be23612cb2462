/*
 * Collects the parts of an Open Packaging Conventions package in memory and writes them as one zip
 * archive. Each part is an OpcPartPackage that holds its URI, content type, data stream and its
 * own relationships, while package-level relationships are kept here. SaveToStream gathers
 * [Content_Types].xml, the package .rels file, each part's data and each part's .rels file into a
 * name-to-content map, then copies every entry into the archive. Parts must be fully written
 * before saving, because their streams are copied from position 0 at that point.
 */
using System.Collections.Generic;
using System.IO;

using System.Linq;

internal class OpcPackage
{
    /// <summary>
    /// Keyed by part URI. CreatePart uses Dictionary.Add, so creating a second part at the same URI
    /// throws.
    /// </summary>
    private Dictionary<System.Uri, OpcPartPackage> parts;
    private Dictionary<string, PackageRelationship> relationships;

    public OpcPackage()
    {
        parts = new Dictionary<System.Uri, OpcPartPackage>();
        relationships = new Dictionary<string, PackageRelationship>();
    }

    public void SaveToFile( string path)
    {
        // FileMode.Create replaces any existing file at the path. The stream is closed even if
        // writing fails.
        using (System.IO.FileStream stream = new System.IO.FileStream( path, System.IO.FileMode.Create))
        {
            SaveToStream( stream);
        }
    }

    public void SaveToStream( System.IO.Stream stream)
    {
        System.Xml.Linq.XDocument contentTypes = new System.Xml.Linq.XDocument(
                new System.Xml.Linq.XDeclaration(
                        "1.0",
                        "UTF-8",
                        "yes"));

        SerializeContentTypes( contentTypes);

        // Maps each zip entry name to its content, either an XDocument or a Stream. Dictionary.Add
        // throws if two entries end up with the same name.
        var mainDoc = new Dictionary<string,object>();

        mainDoc.Add( "[Content_Types].xml", contentTypes);

        if (relationships.Count > 0)
        {
            // The package-level relationships file is added only when at least one package
            // relationship exists.
            mainDoc.Add( @"_rels/.rels", SerializeRelationships( relationships.Values));
        }

        foreach( var part in parts.Values)
        {
            // The part URI's string form becomes the entry name, so parts are expected to use
            // relative URIs without a leading slash, unlike the content-types override names.
            mainDoc.Add( part.Uri.ToString(), part.GetStream());
            if (part.GetRelationships().Count() > 0)
            {
                // The name joins the result of PackageUtils.GetDirectory for the part URI with
                // "_rels/", then appends the GetFileName result and ".rels". A .rels entry is
                // written only for parts that have relationships.
                string pathName = PackageUtils.AppendToUri( PackageUtils.GetDirectory( part.Uri), "_rels/").ToString() + PackageUtils.GetFileName( part.Uri) + ".rels";

                var relXml = SerializeRelationships( part.GetRelationships());
                mainDoc.Add( pathName, relXml);
            }
        }

        IxvoTran.Zip.Archive archive = IxvoTran.Zip.Archive.Create( stream);
        foreach( var entry in mainDoc.Keys)
        {
            var obj = mainDoc[entry];
            // Each XDocument is saved through DocumentSaver into its own zip entry stream, which
            // is closed before the next entry is opened.
            if (obj is System.Xml.Linq.XDocument)
            {
                System.Xml.Linq.XDocument doc = obj as System.Xml.Linq.XDocument;
                System.IO.Stream docStream = archive.GetZipStream( entry);
                DocumentSaver.Save( doc, docStream);
                docStream.Close();
            }

            if (obj is System.IO.Stream)
            {
                System.IO.Stream tmpStream = obj as System.IO.Stream;
                // The part stream is rewound because writing to it left the position at its end.
                // Its content is then copied in 32 KB chunks, and only the zip entry stream is
                // closed.
                tmpStream.Seek( 0, System.IO.SeekOrigin.Begin);
                System.IO.Stream docStream = archive.GetZipStream( entry);

                byte[] buffer = new byte[32 * 1024];
                int bytesRead;
                while ((bytesRead = tmpStream.Read( buffer, 0, buffer.Length)) > 0)
                {
                    docStream.Write( buffer, 0, bytesRead);
                }

                docStream.Close();
            }
        }

        // Closing the archive completes the zip after all entries have been written.
        archive.Close();
    }

    /// <summary>
    /// Writes one Relationship element per item, using its Id, its type and its target URI's string
    /// form, in the order the sequence yields them.
    /// </summary>
    private System.Xml.Linq.XDocument SerializeRelationships( IEnumerable<PackageRelationship> relationships)
    {
        System.Xml.Linq.XDocument doc = new System.Xml.Linq.XDocument(
            new System.Xml.Linq.XDeclaration( 
                "1.0",
                "UTF-8",
                "yes"));

        System.Xml.Linq.XElement root = new System.Xml.Linq.XElement( XmlNamespaces.PackageRelationships + "Relationships");
        foreach( PackageRelationship rel in relationships)
        {
            root.Add( 
                new System.Xml.Linq.XElement( XmlNamespaces.PackageRelationships + "Relationship", 
                    new System.Xml.Linq.XAttribute( "Id", rel.Id),
                    new System.Xml.Linq.XAttribute( "Type", rel.RelationshipType),
                    new System.Xml.Linq.XAttribute( "Target", rel.TargetUri)
            ));
        }

        doc.Add( root);
        return doc;
    }

    /// <summary>
    /// Two Default entries map the rels and xml extensions to their content types. Each part then
    /// gets an Override with its own content type. A leading slash is added when missing, so
    /// "xl/workbook.xml" is listed as "/xl/workbook.xml".
    /// </summary>
    private void SerializeContentTypes( System.Xml.Linq.XDocument doc)
    {
        System.Xml.Linq.XElement root = new System.Xml.Linq.XElement( XmlNamespaces.ContentTypes + "Types");
        root.Add( new System.Xml.Linq.XElement( XmlNamespaces.ContentTypes + "Default",
            new System.Xml.Linq.XAttribute( "Extension", "rels"),
            new System.Xml.Linq.XAttribute( "ContentType", PartNames.Rels)
        ));

        root.Add( new System.Xml.Linq.XElement( XmlNamespaces.ContentTypes + "Default",
            new System.Xml.Linq.XAttribute( "Extension", "xml"),
            new System.Xml.Linq.XAttribute( "ContentType", PartNames.Xml)
        ));

        foreach( KeyValuePair<System.Uri, OpcPartPackage> part in parts)
        {
            string name = part.Key.ToString();
            if (!name.StartsWith( "/"))
                name = '/' + name;

            root.Add( new System.Xml.Linq.XElement( XmlNamespaces.ContentTypes + "Override",
                new System.Xml.Linq.XAttribute( "PartName", name),
                new System.Xml.Linq.XAttribute( "ContentType", part.Value.ContentType)
            ));
        }

        doc.Add( root);
    }

    public OpcPartPackage CreatePart( System.Uri uri, string contentType)
    {
        OpcPartPackage result = new OpcPartPackage( uri, contentType);
        parts.Add( uri, result);
        return result;
    }

    /// <summary>
    /// Returns null when no part was created at that URI.
    /// </summary>
    public OpcPartPackage GetPart( System.Uri uri)
    {
        OpcPartPackage result = null;
        if (parts.TryGetValue( uri, out result))
        {
            return result;
        }

        return null;
    }

    /// <summary>
    /// Picks the first unused id of the form rIdN, counting from 1. With rId1 and rId2 taken, the
    /// new relationship gets rId3.
    /// </summary>
    public PackageRelationship AddRelationship( System.Uri targetUri, string relationshipType)
    {
        int relCount = 0;
        string id = "";

        do
        {
            id = string.Format( "rId{0}", ++relCount);
        }
        while( relationships.ContainsKey( id));

        PackageRelationship result = new PackageRelationship( id, targetUri, relationshipType);
        relationships.Add( id, result);
        return result;
    }

    /// <summary>
    /// Returns null for an unknown id.
    /// </summary>
    public PackageRelationship GetRelationship( string rId)
    {
        PackageRelationship result = null;
        if (relationships.TryGetValue( rId, out result))
        {
            return result;
        }

        return null;
    }
}
