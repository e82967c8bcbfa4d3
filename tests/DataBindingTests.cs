/*
 * Checks how a heatmap layer binds to data: rows from an ObjectDataSource, arrays assigned in
 * Page_Load, and the failure when a coordinate field name is missing. Each case renders a real
 * page through Host and searches its text for the serialized locations or the error message.
 */
using GoogleMaps.Common;
using Xunit;

namespace GoogleMaps.Tests
{
	public class Row
	{
		public double Lat { get; set; }
		public double Lng { get; set; }
		public double Weight { get; set; }

		/// <summary>
		/// Serves both as the ObjectDataSource's SelectMethod and as the data source assigned in
		/// code; its two rows give the 1,2,3 and 4,5,6 locations that the assertions expect.
		/// </summary>
		public static Row[] Select()
		{
			return new[] { new Row { Lat = 1, Lng = 2, Weight = 3 }, new Row { Lat = 4, Lng = 5, Weight = 6 } };
		}
	}

	public class DataBindingTests
	{
		private const string Map = "<asp:ScriptManager runat='server' /><gm:GoogleMap ID='Map' runat='server' />";

		[Fact]
		public void RowsFromADataSourceControlReachThePageOnceEach()
		{
			var page = Host.Render("", Map + @"<asp:ObjectDataSource ID='Rows' runat='server' TypeName='GoogleMaps.Tests.Row' SelectMethod='Select' />
				<gm:HeatmapLayer ID='Heat' runat='server' TargetControlID='Map' DataSourceID='Rows' DataLatitudeField='Lat' DataLongitudeField='Lng' DataWeightField='Weight' />");

			Assert.Contains("\"locations\":[{\"latitude\":1,\"longitude\":2,\"weight\":3},{\"latitude\":4,\"longitude\":5,\"weight\":6}]}", page);
		}

		/// <summary>
		/// Without a weight field each row gets weight 1, and the expected output drops the point
		/// added earlier with Add(7, 7). Bare LatLng items also get weight 1, and leaving out
		/// either coordinate field yields the error text.
		/// </summary>
		[Theory]
		[InlineData("Heat.DataSource = GoogleMaps.Tests.Row.Select();", "DataLatitudeField='Lat' DataLongitudeField='Lng'",
			"\"locations\":[{\"latitude\":1,\"longitude\":2,\"weight\":1},{\"latitude\":4,\"longitude\":5,\"weight\":1}]}")]
		[InlineData("Heat.Add(new LatLng(7, 7)); Heat.DataSource = new[] { new WeightedLocation(1, 2, 3) };", "",
			"\"locations\":[{\"latitude\":1,\"longitude\":2,\"weight\":3}]}")]
		[InlineData("Heat.DataSource = new[] { new LatLng(1, 2) };", "", "\"locations\":[{\"latitude\":1,\"longitude\":2,\"weight\":1}]}")]
		[InlineData("Heat.DataSource = GoogleMaps.Tests.Row.Select();", "DataLatitudeField='Lat'", "DataLatitudeField and DataLongitudeField must be set")]
		[InlineData("Heat.DataSource = GoogleMaps.Tests.Row.Select();", "DataLongitudeField='Lng'", "DataLatitudeField and DataLongitudeField must be set")]
		public void BindingInCodeFollowsTheRules(string code, string fields, string expected)
		{
			var page = Host.Render(code + " Heat.DataBind();", Map + "<gm:HeatmapLayer ID='Heat' runat='server' TargetControlID='Map' " + fields + " />");

			Assert.Contains(expected, page);
		}
	}
}
