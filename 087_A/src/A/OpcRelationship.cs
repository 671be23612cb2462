using System;

namespace A
{
    /// <summary>
    /// Represents a logical connection between general parts in OpenXML package.
    /// </summary>
    class OpcRelationship
    {
        /// <summary>
        /// Initializes new instance of this class.
        /// </summary>
        /// <param name="id">The relationship id.</param>
        /// <param name="targetUri">Target URI.</param>
        /// <param name="relationshipType">Type of the relationship.</param>
        public OpcRelationship(string id, Uri targetUri, string relationshipType)
        {
            this.Id = id;
            this.TargetUri = targetUri;
            this.RelationshipType = relationshipType;
        }

        /// <summary>
        /// Gets unique name of the relationship.
        /// </summary>
        public string Id
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets URI of the target part.
        /// </summary>
        public Uri TargetUri
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets type of the relationship.
        /// </summary>
        public string RelationshipType
        {
            get;
            private set;
        }
    }
}
