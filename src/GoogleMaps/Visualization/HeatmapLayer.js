Type.registerNamespace("GoogleMaps.Visualization");

GoogleMaps.Visualization.HeatmapLayer = function (element) {
    GoogleMaps.Visualization.HeatmapLayer.initializeBase(this, [element]);
    this._locations = null;
    this._options = {};
};

GoogleMaps.Visualization.HeatmapLayer.prototype = {
    initialize: function () {
        GoogleMaps.Visualization.HeatmapLayer.callBaseMethod(this, "initialize");

        // Only the options that the server sent are passed, so the API keeps its defaults.
        var options = this._options;
        options.data = (this._locations || []).map(function (x) {
            return { location: new google.maps.LatLng(x.latitude, x.longitude), weight: x.weight };
        });
        options.map = this.get_element().control.get_map();
        this._heatmap = new google.maps.visualization.HeatmapLayer(options);
    },

    get_locations: function () {
        return this._locations;
    },

    set_locations: function (value) {
        this._locations = value;
    }
};

["dissipating", "gradient", "maxIntensity", "opacity", "radius"].forEach(function (name) {
    var prototype = GoogleMaps.Visualization.HeatmapLayer.prototype;
    prototype["get_" + name] = function () { return this._options[name]; };
    prototype["set_" + name] = function (value) { this._options[name] = value; };
});

GoogleMaps.Visualization.HeatmapLayer.registerClass("GoogleMaps.Visualization.HeatmapLayer", Sys.UI.Behavior);

Sys.Application.notifyScriptLoaded();
