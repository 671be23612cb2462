using IxvoTran.Mapping.WebForms;

namespace IxvoTran.Mapping.WebForms
{
    /// <summary>
    /// Stores one layer of a map document.
    /// </summary>
    public class MapLayer : MapLayerBase<System.Drawing.Color, GdiPalette>
    {
        #region MapLayer Implementation

        string fileName = null;
        bool loadDatabase = false;
        string labelField = null;

        /// <summary>
		/// Constructs a new MapLayer instance.
		/// </summary>
        public MapLayer()
        {
        }

        /// <summary>
        /// Loads a map file (shp) into the layer.
        /// </summary>
        /// <param name="fileName">The name of the file to be loaded.</param>
        public void LoadFromFile(string fileName)
        {
            // Loads the shape file alone, with no attribute data and no label field.
            LoadFromFile(fileName, false, null);
        }

        /// <summary>
        /// Loads a map file (shp) into the layer.
        /// </summary>
        /// <param name="fileName">The name of the file to be loaded.</param>
        /// <param name="loadDatabase">True if database (dbf) file should be loaded.</param>
        public void LoadFromFile(string fileName, bool loadDatabase)
        {
            // No label field is passed, so map objects get no labels.
            LoadFromFile(fileName, loadDatabase, null);
        }

        /// <summary>
        /// Loads a map file (shp and dbf) into the layer/map.
        /// </summary>
        /// <param name="fileName">The name of the file to be loaded.</param>
        /// <param name="loadDatabase">True if database (dbf) file should be loaded.</param>
        /// <param name="labelField">The name of the field to use for map object labels.</param>
        public void LoadFromFile(string fileName, bool loadDatabase, string labelField)
        {
            // The parameters are stored before the map is loaded, so they hold the requested
            // values even if Map.LoadFromFile fails.
            FileName = fileName;
            LoadDatabase = loadDatabase;
            LabelField = labelField;

            // A map assigned earlier is reused, and only a missing one is created here, so
            // repeated calls load into the same Map object.
            if (Map == null)
                Map = new Map();

            Map.LoadFromFile(fileName, loadDatabase, labelField);
        }

        /// <summary>
        /// The name of the loaded file.
        /// </summary>
        public string FileName { get { return fileName; } set { fileName = value; } }

        /// <summary>
        /// Holds the flag passed to the last LoadFromFile call; it is not read back when loading.
        /// </summary>
        internal bool LoadDatabase { get { return loadDatabase; } set { loadDatabase = value; } }

        internal string LabelField { get { return labelField; } set { labelField = value; } }

        #endregion
    }
}
