/*
 * Entry point that reads cache settings from the command line and passes them to
 * MapView.GenerateCache. Options missing from the arguments fall back to defaults: the current
 * directory for the images folder, an empty provider string, and resource strings for the numeric
 * values. One message is printed on success, another with the exception text on failure, and a
 * third when the cache folder option is absent.
 */
using System;
using System.Drawing;
using System.Security.Cryptography;
using IxvoTran.Mapping.WebForms;



namespace MapCacheTool
{
	internal sealed class Program
	{
		static void Main(string[] args)
		{
			ArgumentParser ainfo1=new ArgumentParser(args);
			ainfo1.Parse();

		string CacheFolderPath = ainfo1.Lookup(StringResources.ReadString(1)); 
		// Without the cache folder option nothing is generated; only the message from
		// ReadString(259) is printed.
		if(CacheFolderPath != null)
		{
		string ImagesFolder = ainfo1.Lookup(StringResources.ReadString(8)) ?? Environment.CurrentDirectory;
		string NumImageTilesHeight = ainfo1.Lookup(StringResources.ReadString(37)) ?? StringResources.ReadString(32) ;
		string NumImageTilesWidth = ainfo1.Lookup(StringResources.ReadString(21)) ?? StringResources.ReadString(32) ;
		string ImageTileHeightPx = ainfo1.Lookup(StringResources.ReadString(59)) ?? StringResources.ReadString(32) ;
		string ImageTileWidthPx = ainfo1.Lookup(StringResources.ReadString(48)) ?? StringResources.ReadString(32) ;
		string NorthLat = ainfo1.Lookup(StringResources.ReadString(70)) ?? StringResources.ReadString(32) ;
		string SouthLat = ainfo1.Lookup(StringResources.ReadString(85)) ?? StringResources.ReadString(32) ;
		string EastLon = ainfo1.Lookup(StringResources.ReadString(100)) ?? StringResources.ReadString(32) ;
		string MapProvider = ainfo1.Lookup(StringResources.ReadString(117)) ?? "" ;
		string vMinZoom = ainfo1.Lookup(StringResources.ReadString(130)) ?? StringResources.ReadString(32) ;
		string vMaxZoom = ainfo1.Lookup(StringResources.ReadString(145)) ?? StringResources.ReadString(162) ;


			try {
		// An option that fails Int32.Parse or Double.Parse throws before GenerateCache is called
		// and is reported by the catch below, like any exception from GenerateCache itself.
		// Double.Parse reads the coordinates in the current culture's number format.
		MapView.GenerateCache(CacheFolderPath, ImagesFolder, 
					new System.Drawing.Size(Int32.Parse(NumImageTilesWidth), Int32.Parse(NumImageTilesHeight)),
				new System.Drawing.Size(Int32.Parse(ImageTileWidthPx), Int32.Parse(ImageTileHeightPx)),
				Double.Parse(NorthLat), Double.Parse(SouthLat),
				Double.Parse(EastLon), 
				MapProvider, 
                Int32.Parse(vMinZoom), Int32.Parse(vMaxZoom));
		Console.WriteLine(StringResources.ReadString(165) + ImagesFolder + Environment.NewLine);
					}
				catch (Exception Ex)
					{
					 Console.WriteLine(StringResources.ReadString(220) + Ex.Message + Environment.NewLine); 
					}
				}
				else {
						Console.WriteLine(StringResources.ReadString(259));
						}
				}

	}
}
