using System;
using System.Drawing;
using System.IO;
using IxvoTran.Reporting;


namespace IxvoTran.Reporting.Export
{
	// ***************************************************
	// Implementing the HtmlExporter class 
	// ***************************************************


	public class HtmlExporter : HtmlExporterBase
	{
		private bool embedImages;
		private string imageFolder;
		private string rootFolder;
		private string outputPath;

		// Initializes a new instance of the HtmlExporter class.

		public HtmlExporter()
			: base()
		{
			this.MetaTags["Content-Type"] = "text/html;charset=utf-8";
			embedImages = true;
			imageFolder = "";
			rootFolder = "";
		}

		/// <summary>
		/// Saves a report to the specified file.
		/// </summary>
		/// <param name="report">The report to export.</param>
		/// <param name="filePath">A string containing the file path.</param>
		public override void Export(Report report, string filePath)
		{
			// Kept so OnProcessImage can resolve image paths during the base export.
			outputPath = filePath;
			base.Export(report, filePath);
		}

		/// <summary>
		/// Raises the ProcessImage event.
		/// </summary>
		/// <param name="e">An ImageEventArgs containing the event data.</param>
		protected override void OnProcessImage(ImageEventArgs e)
		{
			base.OnProcessImage(e);

			// Embedded images are left to the base handling; nothing is written to disk.
			if (embedImages)
				return;

			// Any failure while resolving, creating or saving leaves IsProcessed unset, so the
			// image is not marked as handled here.
			try
			{
				// determine program folder
				string programFolder = rootFolder;
				// Without RootFolder, a relative ImageFolder resolves against the output file's
				// folder, which is known only once Export has run.
				if (string.IsNullOrEmpty(programFolder))
					programFolder = Path.GetDirectoryName(outputPath);

				// determine physical location of image folder
				string imageFolderLocation = imageFolder;
				if (!Path.IsPathRooted(imageFolderLocation))
					imageFolderLocation = Path.Combine(programFolder, imageFolderLocation);
				
				// create image folder if it does not exist
				if (!Directory.Exists(imageFolderLocation)) 
				{
					AssertExistsOrCreate(imageFolderLocation);
					
					if (!Directory.Exists(imageFolderLocation))
						// could not be created
						return;
				}

				// determine relative Url of image
				int index = 0;
				string imageUrl = "";
				string imageFileName = "";

				// Probes 1.png, 2.png, ... and stops at the first name not yet taken, so earlier
				// exported images are never overwritten; with 1.png and 2.png present, the image
				// becomes 3.png.
				do
				{
					index++;
					// The Url joins the folder as the caller gave it, so a relative ImageFolder
					// yields a link relative to the page, while the file goes under the resolved
					// physical location.
					imageUrl = Path.Combine(imageFolder, 
						string.Format("{0}.png", index));
					imageFileName = Path.Combine(imageFolderLocation, 
						string.Format("{0}.png", index));
				}
				while (File.Exists(imageFileName));

				// save the image and update event args
				e.Image.Save(imageFileName);

				e.Url = imageUrl;
				e.IsProcessed = true;
			}
			catch { /* suppress exceptions */ }
		}

		/// <summary>
		/// Makes sure the specified directory exists.
		/// </summary>
		/// <param name="directory">The directory to create.</param>
		private void AssertExistsOrCreate(string directory)
		{
			// determine parent
			DirectoryInfo parent = Directory.GetParent(directory);
			// Stops the recursion at a drive or share root, which has no parent to create.
			if (parent == null || parent.Name == directory)
				// physical root
				return;

			// Creates ancestors first, top down, so each level exists before its child is made.
			AssertExistsOrCreate(parent.FullName);

			if (!Directory.Exists(directory))
				Directory.CreateDirectory(directory);
		}

		/// <summary>
		/// Gets or sets a value indicating whether the exporter will embed images.
		/// </summary>	
		public bool EmbedImages
		{
			get { return embedImages; }
			set { embedImages = value; }
		}

		/// <summary>
		/// Gets or sets the image folder. 
		/// </summary>
		/// <remarks>
		/// Should be a valid path, so that user code can determine the
		/// physical location of the image folder.
		/// </remarks>
		public string ImageFolder
		{
			get { return imageFolder; }
			set { imageFolder = value; }
		}

		/// <summary>
		/// Gets or sets the root folder, relative to which the exporter will 
		/// evaluate the image folder if it is a relative path.
		/// </summary>
		/// <remarks>
		/// Use this property to specify an alternative to the output file's directory.
		/// </remarks>
		public string RootFolder
		{
			get { return rootFolder; }
			set { rootFolder = value; }
		}
	}
}
