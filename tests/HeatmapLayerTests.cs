/*
 * Renders pages with a GoogleMap and a HeatmapLayer extender to check what reaches the browser:
 * the $create calls with their options, the Maps API script address and the embedded layer script.
 * It also checks the errors for a missing or misplaced target and for a page without a
 * ScriptManager.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace GoogleMaps.Tests
{
	public class HeatmapLayerTests
	{
		[Fact]
		public void PointsAddedInCodeReachTheMapWithOnlyTheOptionsSet()
		{
			var page = Host.Render(
				"Heat.Add(new LatLng(1, 2)); Heat.Add(new WeightedLocation(3, 4, 5));" +
				"Heat.AddRange(new[] { new LatLng(6, 7) }); Heat.AddRange(new[] { new WeightedLocation(8, 9, 2) });",
				@"<asp:ScriptManager runat='server' />
				<gm:GoogleMap ID='Map' runat='server' />
				<gm:HeatmapLayer ID='Heat' runat='server' TargetControlID='Map' Dissipating='false' MaxIntensity='10'>
					<Gradient><gm:CssColor Value='red' /><gm:CssColor Value='blue' /></Gradient>
				</gm:HeatmapLayer>");

			// Only the options set in markup appear, with keys in this exact order; LatLng points
			// carry weight 1, while a WeightedLocation keeps its own weight.
			Assert.Contains("$create(GoogleMaps.Visualization.HeatmapLayer, {\"dissipating\":false,\"gradient\":[\"red\",\"blue\"]," +
				"\"locations\":[{\"latitude\":1,\"longitude\":2,\"weight\":1},{\"latitude\":3,\"longitude\":4,\"weight\":5}," +
				"{\"latitude\":6,\"longitude\":7,\"weight\":1},{\"latitude\":8,\"longitude\":9,\"weight\":2}],\"maxIntensity\":10}, null, null, $get(\"Map\"))", page);
			Assert.Contains("$create(GoogleMaps.GoogleMap, null, null, null, $get(\"Map\"))", page);
			// Host's web.config sets the API address to '/maps.js?key=k', so the libraries
			// parameter must follow the key with an ampersand.
			Assert.Contains("src=\"/maps.js?key=k&libraries=visualization\"", page);

			// Each ScriptResource.axd source is fetched back through Host, with its HTML-encoded
			// ampersands decoded first, to find the script that registers the layer's client
			// class.
			var scripts = Regex.Matches(page, "src=\"(/ScriptResource.axd[^\"]*)\"").Cast<Match>().Select(x => Host.Get(x.Groups[1].Value.Replace("&amp;", "&")));
			Assert.Contains(scripts, x => x.Contains("GoogleMaps.Visualization.HeatmapLayer.registerClass"));
		}

		[Theory]
		[InlineData("<gm:GoogleMap ID='Map' runat='server' /><gm:HeatmapLayer ID='Heat' runat='server' />", "The property cannot be null or empty")]
		[InlineData("<gm:GoogleMap ID='Map' runat='server' /><gm:HeatmapLayer ID='Heat' runat='server' TargetControlID='Nowhere' />", "can not be found on the page")]
		[InlineData("<gm:GoogleMap ID='Map' runat='server' /><asp:UpdatePanel runat='server'><ContentTemplate><gm:HeatmapLayer ID='Heat' runat='server' TargetControlID='Map' /></ContentTemplate></asp:UpdatePanel>",
			"must be placed in the same UpdatePanel")]
		public void ExtenderFailsOnABadTarget(string controls, string message)
		{
			Assert.Contains(message, Host.Render("", "<asp:ScriptManager runat='server' />" + controls));
		}

		[Fact]
		public void ExtenderFailsWithoutAScriptManager()
		{
			var page = Host.Render("", "<gm:HeatmapLayer ID='Heat' runat='server' TargetControlID='Map' /><gm:GoogleMap ID='Map' runat='server' />");

			Assert.Contains("A ScriptManager control must exist on the current page", page);
		}
	}
}
