namespace GoogleMaps
{
	/// <summary>
	/// A library of the Google Maps JavaScript API that a map loads, named in lower case in the
	/// API's address.
	/// </summary>
	public enum GoogleMapLibrary
	{
		Visualization
	}
}
