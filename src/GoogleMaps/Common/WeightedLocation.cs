/*
 * Pairs a map point with a numeric weight and turns the pair into a string-keyed dictionary for
 * script output.
 */
using System.Collections.Generic;

namespace GoogleMaps.Common {
  public partial class WeightedLocation {
    public LatLng Location {
      get;
      private set;
    }
    
    public double Weight {
      get;
      private set;
    }

    public WeightedLocation() {}
    
    /// <summary>
    /// Defaults the weight to 1.0.
    /// </summary>
    public WeightedLocation(LatLng location) : this(location, 1.0) {}

    public WeightedLocation(LatLng location, double weight) {
      Location = location;
      Weight = weight;
    }

    public WeightedLocation(double latitude, double longitude, double weight) : this(new LatLng(latitude, longitude), weight) {}

    /// <summary>
    /// A null Location yields null latitude and longitude entries, while the weight entry is always
    /// present.
    /// </summary>
    public IDictionary<string, object> ToScriptObject() {
      return new Dictionary<string, object> {
        {"latitude", Location?.Latitude},
        {"longitude", Location?.Longitude},
        {"weight", Weight}
      };
    }
  }
}
