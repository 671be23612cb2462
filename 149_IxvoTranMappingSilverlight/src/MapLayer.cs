/*
 * Downloads a map file and its attribute database separately and joins them into one layer once
 * both have arrived. Setting MapLocation or DatabaseLocation to a new value clears the old data
 * and starts an asynchronous WebClient read. Each completion handler stores its result and calls
 * AssignDatabase, which does nothing until both a map and a database are present. That makes the
 * join work whichever download finishes first. The join copies labels and rows onto shapes by
 * index and then raises the database-load completion.
 */
using System;
using System.IO;
using System.Net;
using System.Windows.Media;

namespace IxvoTran.Mapping.Silverlight
{
	/// <summary>
	/// Represents a layer of map data.
	/// </summary>
	public class MapLayer : MapLayerBase<Color, XamlPalette>
	{
		private string mapLocation;
		private string databaseLocation;
		private object mapRequest;

		public string MapLocation
		{
			get { return mapLocation; }
			set
			{
				if (mapLocation != value)
				{
					this.Map = null;
					mapLocation = value;
					WebClient client = new WebClient();
					// A fresh token for each request lets OnMapRead ignore a download from an
					// earlier MapLocation that finishes after a newer one was requested.
					mapRequest = new object();
					client.OpenReadAsync(new Uri(mapLocation, UriKind.RelativeOrAbsolute), mapRequest);
					client.OpenReadCompleted += OnMapRead;
				}
			}
		}

		public string DatabaseLocation
        {
			get { return databaseLocation; }
			set
			{
				if (databaseLocation != value)
				{
					remoteDatabase = null;
					databaseLocation = value;
					WebClient client = new WebClient();
					client.OpenReadAsync(new Uri(databaseLocation, UriKind.RelativeOrAbsolute));
					client.OpenReadCompleted += OnDbfRead;
				}
			}
		}

		private bool labelsLoaded;

		private void OnMapRead(object sender, OpenReadCompletedEventArgs e)
		{
			if (e.UserState != mapRequest || e.Cancelled || e.Error != null)
				return;

			Map loadedMap = new Map();
			using (Stream stream = e.Result)
				loadedMap.LoadFromStream(stream);

			if (AutoAssignColors)
				loadedMap.AssignColors();

			this.Map = loadedMap;
			AssignDatabase();

			OnAsyncLoadComplete();
		}

		private string labelField;
		private bool autoAssignColors;
		private Database remoteDatabase;

		public string LabelField
		{
			get { return labelField; }
			set { labelField = value; }
		}

		public bool AutoAssignColors
		{
			get { return autoAssignColors; }
			set { autoAssignColors = value; }
		}

		public bool LabelsLoaded
		{
			get { return labelsLoaded; }
			set
			{
				labelsLoaded = value;
				OnPropertyChanged("LabelsLoaded");
			}
		}

		private void OnDbfRead(object sender, OpenReadCompletedEventArgs e)
		{
			if (e.Cancelled || e.Error != null)
				return;
			remoteDatabase = new Database(new BinaryReader(e.Result));
			AssignDatabase();
		}

		private void AssignDatabase()
		{
			if (this.Map != null && remoteDatabase != null)
			{
				this.Map.Database = remoteDatabase;
				
				// Scan the database and extract the necesssary information.
				int count = Math.Min(Map.Shapes.Count, remoteDatabase.Rows.Count);

				if (!string.IsNullOrEmpty(LabelField))
				{
					// Labels.
					for (int s = 0; s < count; s++)
						Map.Shapes[s].Label = remoteDatabase.Rows[s][LabelField];
					LabelsLoaded = true;
				}

				// Shapes and rows are paired by position up to the shorter list; with 10 shapes
				// and 8 rows, shapes 8 and 9 get no row.
				for (int s = 0; s < count; s++)
					Map.Shapes[s].DatabaseRow = remoteDatabase.Rows[s];

				// Dropping the pending database stops a later call from joining it again until
				// another database download completes.
				remoteDatabase = null;

				OnAsyncDatabaseLoadComplete();
			}
		}


		public override Rect BoundingBox
		{
			get
			{
				Rect box = base.BoundingBox;
				// Pads a near-degenerate box by 0.25 on each side; a single point gives a 0.5 by
				// 0.5 box instead of zero size.
				if (box.Width < 0.5 && box.Height < 0.5)
				{
					box.XMin -= 0.25;
					box.XMax += 0.25;
					box.YMin -= 0.25;
					box.YMax += 0.25;
				}

				return box;
			}
		}
	}
}
