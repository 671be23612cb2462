/// <summary>
/// Holds one relationship's id, target URI and type, which cannot be changed after construction.
/// OpcPackage and OpcPartPackage create these in AddRelationship, and
/// OpcPackage.SerializeRelationships writes them out as Relationship elements.
/// </summary>
internal class PackageRelationship
{
    private string id;
    private System.Uri targetUri;
    private string relationshipType;

    public PackageRelationship( string id, System.Uri targetUri, string relationshipType)
    {
        this.Id = id;
        this.TargetUri = targetUri;
        this.RelationshipType = relationshipType;
    }

    public string Id
    {
        get { return id; }
        private set { id = value; }
    }

    public System.Uri TargetUri
    {
        get { return targetUri; }
        private set { targetUri = value; }
    }

    public string RelationshipType
    {
        get { return relationshipType; }
        private set { relationshipType = value; }
    }
}
