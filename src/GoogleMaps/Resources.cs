/*
 * Holds the library's message text, here one for binding a heatmap without both coordinate fields.
 */
namespace GoogleMaps
{
	/// <summary>
	/// The library's messages.
	/// </summary>
	internal static class Resources
	{
		internal const string ExceptionDataSourceHasNoDataFields = "DataLatitudeField and DataLongitudeField must be set to bind a heatmap to rows of a data source.";
	}
}
