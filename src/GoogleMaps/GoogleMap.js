Type.registerNamespace("GoogleMaps");

GoogleMaps.GoogleMap = function (element) {
    GoogleMaps.GoogleMap.initializeBase(this, [element]);
};

GoogleMaps.GoogleMap.prototype = {
    initialize: function () {
        GoogleMaps.GoogleMap.callBaseMethod(this, "initialize");
        this.get_map();
    },

    // Made on first use, so a behavior initialized before this control still finds the map.
    get_map: function () {
        if (!this._map)
            this._map = new google.maps.Map(this.get_element(), { center: new google.maps.LatLng(0, 0), zoom: 1 });
        return this._map;
    }
};

GoogleMaps.GoogleMap.registerClass("GoogleMaps.GoogleMap", Sys.UI.Control);

Sys.Application.notifyScriptLoaded();
