namespace IxvoTran.Mapping
{
   /// <summary>
   /// Map element placed at a single geographic point.
   /// </summary>
   public abstract class Decoration : MapElement
   {
      /// <summary>
      /// Initializes a new instance of the <see cref="Decoration"/> class.
      /// </summary>
      /// <param name="latitude">Then decoration latitude.</param>
      /// <param name="longitude">Then decoration longitude.</param>
      public Decoration(double latitude, double longitude)
      {
         Latitude = latitude;
         Longitude = longitude;
      }


      /// <summary>
      /// Gets or sets the decoration longitude.
      /// </summary>
      public double Longitude
      {
         get { return longitude; }
         set { longitude = value; }
      }


      /// <summary>
      /// Gets or sets the decoration latitude.
      /// </summary>
      public double Latitude
      {
         get { return latitude; }
         set { latitude = value; }
      }

      /// <summary>
      /// Gets decoration's geographic position.
      /// </summary>
      public Point GetLocation()
      {
         // X holds longitude and Y holds latitude, matching how layers test positions against
         // bounds.
         return new Point(Longitude, Latitude);
      }


      private double longitude;
      private double latitude;
   }
}
