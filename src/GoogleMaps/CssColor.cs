/*
 * Wraps one color value as a string in a mutable class.
 */
namespace GoogleMaps
{
	public class CssColor
	{
		/// <summary>
		/// Stored as given, with no parsing or validation, and null is allowed.
		/// </summary>
		public string Value { get; set; }
	}
}
