// The map page of the Field Manager's browser map. Controller calls these functions through the
// WebBrowser control with the strings it builds: positions are "lat,lon" with a dot as decimal sign.
var map = null;
var legends = ['graph', 'forwardReverse', 'aToB', 'gpsMode'];

function loadMap() {
    var key = /[?&]key=([^&]*)/.exec(location.search);
    map = new Microsoft.Maps.Map(document.getElementById('map'), {
        credentials: key ? decodeURIComponent(key[1]) : '',
        mapTypeId: Microsoft.Maps.MapTypeId.aerial
    });
}

function toLocation(lat, lon) {
    return new Microsoft.Maps.Location(parseFloat(lat), parseFloat(lon));
}

// "r,g,b;lat,lon;lat,lon;...|r,g,b;..." into [{ color, locations }]
function parseShapes(shapes) {
    var result = [];
    var parts = shapes.split('|');
    for (var i = 0; i < parts.length; i++) {
        var points = parts[i].split(';');
        var rgb = points[0].split(',');
        var locations = [];
        for (var j = 1; j < points.length; j++) {
            var p = points[j].split(',');
            locations.push(toLocation(p[0], p[1]));
        }
        result.push({ color: new Microsoft.Maps.Color(255, parseInt(rgb[0], 10), parseInt(rgb[1], 10), parseInt(rgb[2], 10)), locations: locations });
    }
    return result;
}

// The field: its reference point "lat,lon" and the points of its reference lines "lat,lon,lat,lon,...,".
// Clears what was drawn before.
function drawField(center, boundary) {
    map.entities.clear();
    hideAllGraphs();
    var values = boundary.split(',');
    var locations = [];
    for (var i = 0; i + 1 < values.length; i += 2)
        locations.push(toLocation(values[i], values[i + 1]));
    var c = center.split(',');
    if (locations.length > 1) {
        map.entities.push(new Microsoft.Maps.Polyline(locations, { strokeColor: 'DodgerBlue', strokeThickness: 2 }));
        map.setView({ bounds: Microsoft.Maps.LocationRect.fromLocations(locations) });
    } else {
        map.setView({ center: toLocation(c[0], c[1]), zoom: 17 });
    }
}

// Points of interest: "lat,lon,colour,description;..."
function drawPoi(pois) {
    var items = pois.split(';');
    for (var i = 0; i < items.length; i++) {
        var p = items[i].split(',');
        map.entities.push(new Microsoft.Maps.Pushpin(toLocation(p[0], p[1]), { color: p[2], title: p.slice(3).join(',') }));
    }
}

// The start of each part field of a task: "lat;lon;number|..."
function drawTaskPoi(points) {
    if (points === '')
        return;
    var items = points.split('|');
    for (var i = 0; i < items.length; i++) {
        var p = items[i].split(';');
        map.entities.push(new Microsoft.Maps.Pushpin(toLocation(p[0], p[1]), { text: p[2] }));
    }
}

// Filled areas: "r,g,b;lat,lon;...|..."
function drawPolygon(polygons) {
    var shapes = parseShapes(polygons);
    for (var i = 0; i < shapes.length; i++)
        map.entities.push(new Microsoft.Maps.Polygon(shapes[i].locations, { fillColor: shapes[i].color, strokeColor: shapes[i].color, strokeThickness: 1 }));
}

// Lines: "r,g,b;lat,lon;...|..."
function drawLines(lines) {
    var shapes = parseShapes(lines);
    for (var i = 0; i < shapes.length; i++)
        map.entities.push(new Microsoft.Maps.Polyline(shapes[i].locations, { strokeColor: shapes[i].color, strokeThickness: 2 }));
}

function showLegend(id) {
    for (var i = 0; i < legends.length; i++)
        document.getElementById(legends[i]).style.display = legends[i] === id ? 'block' : 'none';
}

// The gradient legend: five values from the lowest up, then "Average: ..."
function showGraph(legend) {
    var values = legend.split(';');
    var html = '';
    for (var i = 4; i >= 0; i--)
        html += '<div>' + values[i] + '</div>';
    document.getElementById('graphValues').innerHTML = html;
    document.getElementById('graphAverage').innerHTML = values[5];
    showLegend('graph');
}

function showForwardReverse() {
    showLegend('forwardReverse');
}

function showAToB() {
    showLegend('aToB');
}

function showGPSMode() {
    showLegend('gpsMode');
}

function hideAllGraphs() {
    showLegend(null);
}
