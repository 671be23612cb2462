/*
 * Holds a latitude/longitude pair that cannot be changed once constructed.
 */
using System.Web;

namespace IxvoTran.Mapping.WebForms
{
  public class LatLong
  {
    double latitude;
    double longitude;

    public LatLong()
    {
      this.longitude = 0;
      this.latitude = 0;
    }

    public LatLong(double latitude, double longitude)
    {
      this.longitude = longitude;
      this.latitude = latitude;
    }

    public double Latitude
    {
      get { return latitude; }
    }

    public double Longitude
    {
      get { return longitude; }
    }

    /// <summary>
    /// The point (0, 0) counts as empty, so a real location at that spot looks the same as the
    /// default.
    /// </summary>
    public bool IsEmpty
    {
      get { return this.latitude == 0 && this.longitude == 0; }
    }
  }
}
