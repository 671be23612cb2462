using System;
using System.Windows.Media;

namespace IxvoTran.Mapping.Wpf
{
	/// <summary>
	/// Represents a map layer.
	/// </summary>
	public class MapLayer : MapLayerBase<Color, XamlPalette>
	{
		string labelField;

		bool autoAssignColors;

		string mapLocation = null;

		string dbLocation = null;

		bool labelsLoaded = false;
		/// <summary>
		/// Gets or sets a value indicating whether labels have been loaded in this layer
		/// </summary>
		public bool LabelsLoaded
		{
			get { return labelsLoaded; }
			set { labelsLoaded = value; OnPropertyChanged("LabelsLoaded"); }
		}

		/// <summary>
		/// Gets or sets the location of XML file holding the map assigned to the layer.
		/// </summary>
		public string MapLocation
		{
			get { return mapLocation; }

			set
			{
				if (mapLocation != value)
				{
					mapLocation = value;
					Map = Mapping.Map.FromFile(mapLocation);
					LoadComplete();
				}
			}
		}

		Database tempDb = null;

		/// <summary>
		/// Gets or sets the location of Database holding the database assigned to the layer
		/// </summary>
		public string DatabaseLocation
		{
			get { return dbLocation; }
			set
			{
				if (dbLocation != value)
				{
					// The database is opened before dbLocation changes, so a failing constructor
					// leaves the old location in place.
					tempDb = new Database(value);
					dbLocation = value;
					LoadDatabase();
				}
			}
		}

		/// <summary>
		/// Gets or sets the name of the database field providing the labels for shapes
		/// in the layer.
		/// </summary>
		public string LabelField
		{
			get { return labelField; }
			set { labelField = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether to randomly and evenly assign colors to
		/// map elements of this layer. The default value is false.
		/// </summary>
		public bool AutoAssignColors
		{
			get { return autoAssignColors; }
			set { autoAssignColors = value; }
		}

		void LoadComplete()
		{
			if (AutoAssignColors && Map != null)
				Map.AssignColors();

			MergeTables();
			OnAsyncLoadComplete();
		}

		void LoadDatabase()
		{
			MergeTables();
		}

		/// <summary>
		/// Shapes and rows are paired by index. A database set before the map stays pending until a
		/// map loads. Once merged it is cleared, so loading another map does not reattach it.
		/// </summary>
		void MergeTables()
		{
			if (Map != null)
			{
				if (tempDb != null)
				{
					Map.Database = tempDb;
					// Extra shapes or extra rows beyond the shorter count get no pairing.
					int shpNum = Math.Min(Map.Shapes.Count, tempDb.Rows.Count);

					// Process labels field first
					if (!string.IsNullOrEmpty(LabelField))
					{
						for (int i = 0; i < shpNum; i++)
						{
							Map.Shapes[i].Label = new Label(tempDb.Rows[i][LabelField]);
						}
						LabelsLoaded = true;
					}

					for (int i = 0; i < shpNum; i++)
					{
						Map.Shapes[i].DatabaseRow = tempDb.Rows[i];
					}
					tempDb = null;

					OnAsyncDatabaseLoadComplete();
				}

			}// if (Map != null)
		}// MergeTables()

		/// <summary>
		/// Gets the bounding box of the layer, as the coordinates of its bottom left and
		/// upper right corners. The bounding box is the smallest rectangle covering the
		/// contents of the layer that is aligned with the axes of the coordinate system.
		/// </summary>
		public override Rect BoundingBox
		{
			get
			{
				var rect = base.BoundingBox;

				// adjust bounding box to match as close as possible to what is observed in the real map
				if (rect.Width < 0.5 && rect.Height < 0.5)
				{
					rect.XMin -= 0.25;
					rect.XMax += 0.25;

					rect.YMin -= 0.25;
					rect.YMax += 0.25;
				}

				return rect;
			}
		}
	}
}
