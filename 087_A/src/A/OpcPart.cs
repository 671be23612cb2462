using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace A
{
    /// <summary>
    /// Represents a part in Open XML package.
    /// </summary>
    class OpcPart
    {
        private MemoryStream mStream;
        private Dictionary<string, OpcRelationship> mRelationships;

        /// <summary>
        /// Initializes new instance of Open XML part.
        /// </summary>
        /// <param name="uri">The URI of the part.</param>
        /// <param name="contentType">The content type of the part.</param>
        public OpcPart(Uri uri, string contentType)
        {
            this.Uri = uri;
            this.ContentType = contentType;

            this.mStream = new MemoryStream();
            this.mRelationships =
                new Dictionary<string, OpcRelationship>();
        }

        /// <summary>
        /// Gets stream for writing part content.
        /// </summary>
        /// <returns>Stream associated with this part.</returns>
        public Stream GetStream()
        {
            return mStream;
        }

        /// <summary>
        /// Adds a relationship to the part.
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
        /// Gets all relationship of a part.
        /// </summary>
        public IEnumerable<OpcRelationship> GetRelationships()
        {
            return this.mRelationships.Values;
        }

        /// <summary>
        /// Gets relationship by its target URI.
        /// </summary>
        /// <param name="uri">The target URI of the relationship to search for.</param>
        /// <returns>The requested relationship, or null if there isn't such.</returns>
        public OpcRelationship GetRelationship(Uri uri)
        {
            // Returns null when no relationship targets the URI, since the default pair has a null
            // value.
            var relationship = this.mRelationships.
                FirstOrDefault(p => p.Value.TargetUri.Equals(uri));
            return relationship.Value;
        }

        /// <summary>
        /// Gets the content type of the part.
        /// </summary>
        public string ContentType
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets URI of the part.
        /// </summary>
        public Uri Uri
        {
            get;
            private set;
        }
    }
}
