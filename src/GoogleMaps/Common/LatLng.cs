/*
 * Holds a latitude and longitude pair, set once by the constructor and read-only to other code.
 */
namespace GoogleMaps.Common {
  public class LatLng {
    public double Latitude {
      get;
      private set;
    }

    public double Longitude {
      get;
      private set;
    }

    public LatLng(double latitude, double longitude) {
      Latitude = latitude;
      Longitude = longitude;
    }
  }
}
