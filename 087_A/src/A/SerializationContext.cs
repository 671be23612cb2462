using System;
using System.Collections.Generic;
using System.Windows;
using IxvoTran.Excel.Wpf;

namespace A
{
    /// <summary>
    /// Holds the state shared during one workbook write: counters, resource URIs and the common
    /// tables.
    /// </summary>
    class SerializationContext
    {
        private int mSheetIndex;
        private int mRelationshipIndex;
        private int mStyleIndex;
        private Dictionary<object, Uri> mResourceUris;

        private SerializationOptions mOptions;
        private OpenXmlPackage mPackage;
        private Stylesheet mStylesheet;
        private StringTable mStringTable;
        private IndexedColorList mIndexedColors;

        /// <summary>
        /// Initializes a new SerializationContext.
        /// </summary>
        public SerializationContext()
        {
            this.mSheetIndex = 0;
            this.mRelationshipIndex = 0;
            this.mStyleIndex = 0;
            this.mResourceUris = new Dictionary<object, Uri>();
        }

        /// <summary>
        /// Reserves new sheet index.
        /// </summary>
        /// <returns>New sheet index.</returns>
        public int ReserveSheetIndex()
        {
            // Indexes start at 1 and increase each call, and they are never reused.
            return ++this.mSheetIndex;
        }

        /// <summary>
        /// Reserves new relationship index.
        /// </summary>
        /// <returns>New relationship index.</returns>
        public int ReserveRelationshipIndex()
        {
            return ++this.mRelationshipIndex;
        }

        /// <summary>
        /// Reserves new style index.
        /// </summary>
        /// <returns>New style index.</returns>
        public int ReserveStyleIndex()
        {
            return ++this.mStyleIndex;
        }

        /// <summary>
        /// Associates a resource with URI.
        /// </summary>
        /// <param name="resource">The resource.</param>
        /// <param name="path">The URI.</param>
        public void AddResourceUri(object resource, Uri path)
        {
            // Registering the same resource twice throws, because dictionary keys must be unique.
            this.mResourceUris.Add(resource, path);
        }

        /// <summary>
        /// Gets the URI of a resource.
        /// </summary>
        /// <param name="resource">The resource.</param>
        /// <returns>The URI of the resource.</returns>
        public Uri GetResourceUri(object resource)
        {
            Uri uri = null;
            if (this.mResourceUris.TryGetValue(resource, out uri))
                return uri;
            return null;
        }
        #region Properties
        /// <summary>
        /// Gets the serialization options.
        /// </summary>
        public SerializationOptions Options
        {
            get { return this.mOptions; }
            set { this.mOptions = value; }
        }

        /// <summary>
        /// Gets the Open XML document.
        /// </summary>
        public OpenXmlPackage Package
        {
            get { return this.mPackage; }
            set { this.mPackage = value; }
        }

        /// <summary>
        /// Gets the stylesheet of the document.
        /// </summary>
        public Stylesheet Stylesheet
        {
            get { return this.mStylesheet; }
            set { this.mStylesheet = value; }
        }

        /// <summary>
        /// Gets the string table of the document.
        /// </summary>
        public StringTable StringTable
        {
            get { return this.mStringTable; }
            set { this.mStringTable = value; }
        }

        /// <summary>
        /// Gets the indexed colors of the document.
        /// </summary>
        public IndexedColorList IndexedColors
        {
            get { return this.mIndexedColors; }
            set { this.mIndexedColors = value; }
        }
        #endregion
    }
}
