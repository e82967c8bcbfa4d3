// Stand-in for the Google Maps JavaScript API, which can't be reached here. It holds only the
// members that the library's scripts call, and draws nothing: it writes what it was given into
// the map's element as text, a line each.
var google = { maps: { visualization: {} } };

google.maps.LatLng = function (latitude, longitude) {
    this.lat = function () { return latitude; };
    this.lng = function () { return longitude; };
};

google.maps.Map = function (element, options) {
    this.element = element;
    this.write("map center " + options.center.lat() + ", " + options.center.lng() + " zoom " + options.zoom);
};

google.maps.Map.prototype.write = function (line) {
    this.element.appendChild(document.createElement("div")).textContent = line;
};

google.maps.visualization.HeatmapLayer = function (options) {
    var map = options.map;
    options.data.forEach(function (x) {
        map.write("point " + x.location.lat() + ", " + x.location.lng() + " weight " + x.weight);
    });
    Object.keys(options).forEach(function (name) {
        if (name !== "data" && name !== "map")
            map.write(name + " " + options[name]);
    });
};
