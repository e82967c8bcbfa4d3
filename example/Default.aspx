<%@ Page Language="C#" %>
<%@ Register Assembly="GoogleMaps" Namespace="GoogleMaps" TagPrefix="gm" %>
<%@ Register Assembly="GoogleMaps" Namespace="GoogleMaps.Visualization" TagPrefix="gm" %>
<%@ Import Namespace="GoogleMaps.Common" %>
<script runat="server">
	protected void Page_Load(object sender, EventArgs e)
	{
		Heatmap.Add(new LatLng(51.5074, -0.1278));
		Heatmap.Add(new WeightedLocation(48.8566, 2.3522, 3));
		Heatmap.AddRange(new[] { new WeightedLocation(40.7128, -74.006, 2), new WeightedLocation(35.6762, 139.6503, 5) });
	}
</script>
<!DOCTYPE html>
<html>
<head><title>Heatmap</title></head>
<body>
	<form runat="server">
		<asp:ScriptManager runat="server" />
		<gm:GoogleMap ID="Map" runat="server" Height="400px" />
		<gm:HeatmapLayer ID="Heatmap" runat="server" TargetControlID="Map" Opacity="0.8" Radius="20">
			<Gradient>
				<gm:CssColor Value="rgba(0, 255, 255, 0)" />
				<gm:CssColor Value="blue" />
				<gm:CssColor Value="red" />
			</Gradient>
		</gm:HeatmapLayer>
	</form>
</body>
</html>
