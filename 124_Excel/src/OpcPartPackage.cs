/*
 * Represents one package part: its URI, its content type, an in-memory stream that callers write
 * the part's data into, and its own relationships. OpcPackage reads the stream and the
 * relationships back when it saves the archive.
 */
using System.Collections.Generic;
using System.Linq;

internal class OpcPartPackage
{
    private string contentType;
    private System.Uri uri;
    private System.IO.MemoryStream stream;

    /// <summary>
    /// Ids here are counted separately from the package-level relationships, so a part and the
    /// package can each have an rId1.
    /// </summary>
    private Dictionary<string, PackageRelationship> relationships;

    public OpcPartPackage( System.Uri uri, string contentType)
    {
        this.Uri = uri;
        this.ContentType = contentType;

        stream = new System.IO.MemoryStream();
        relationships = new Dictionary<string, PackageRelationship>();
    }

    public System.IO.Stream GetStream()
    {
        return stream;
    }

    /// <summary>
    /// Uses the same numbering as the package: the first rIdN, counting from 1, that this part has
    /// not used yet.
    /// </summary>
    public PackageRelationship AddRelationship( System.Uri relUri, string relationshipType)
    {
        int relCount = 0;
        string id = "";

        do
        {
            id = string.Format( "rId{0}", ++relCount);
        }
        while( relationships.ContainsKey( id));

        PackageRelationship result = new PackageRelationship( id, relUri, relationshipType);
        relationships.Add( id, result);
        return result;
    }
    
    /// <summary>
    /// Returns the dictionary's live value collection, so relationships added later also show up
    /// through a result obtained earlier.
    /// </summary>
    public IEnumerable<PackageRelationship> GetRelationships()
    {
        return relationships.Values;
    }

    public PackageRelationship FindRelationship( System.Uri uri)
    {
        // Compares targets with Uri.Equals. When nothing matches, FirstOrDefault yields a default
        // pair whose Value is null, so the method returns null.
        return relationships.FirstOrDefault( item => item.Value.TargetUri.Equals(uri)).Value;
    }

    public string ContentType
    {
        get { return contentType; }
        private set { contentType = value; }
    }

    public System.Uri Uri
    {
        get { return uri; }
        private set { uri = value; }
    }
}
