// Stand-in for the reverse-geocoding service (Google's geocoding API) that GeoLocation asks for the
// address of a point: GET /maps/api/geocode/json?latlng=<lat>,<lon> answers in that service's format.
// It has no map data: the address it gives is the point itself, written in degrees, minutes and
// seconds; coordinates outside the valid range get the service's INVALID_REQUEST status.
// Start: node stubs/geocoder.js [port]   (listens on 127.0.0.1, port 18085 by default)
'use strict';
const http = require('http');

function dms(value, positive, negative) {
  const hemisphere = value < 0 ? negative : positive;
  let seconds = Math.round(Math.abs(value) * 36000) / 10;
  const degrees = Math.floor(seconds / 3600);
  seconds -= degrees * 3600;
  const minutes = Math.floor(seconds / 60);
  seconds -= minutes * 60;
  return `${degrees}°${String(minutes).padStart(2, '0')}'${seconds.toFixed(1).padStart(4, '0')}"${hemisphere}`;
}

function answer(latlng) {
  const parts = (latlng || '').split(',').map(Number);
  const [lat, lng] = parts;
  if (parts.length !== 2 || !Number.isFinite(lat) || !Number.isFinite(lng) || Math.abs(lat) > 90 || Math.abs(lng) > 180) {
    return { results: [], status: 'INVALID_REQUEST', error_message: "Invalid request. Invalid 'latlng' parameter." };
  }
  return {
    results: [{
      formatted_address: `${dms(lat, 'N', 'S')} ${dms(lng, 'E', 'W')}`,
      geometry: { location: { lat, lng }, location_type: 'ROOFTOP' },
      types: ['plus_code']
    }],
    status: 'OK'
  };
}

const port = Number(process.argv[2] || 18085);
http.createServer((req, res) => {
  const url = new URL(req.url, 'http://127.0.0.1');
  if (url.pathname !== '/maps/api/geocode/json') {
    res.writeHead(404).end();
    return;
  }
  res.writeHead(200, { 'Content-Type': 'application/json; charset=utf-8' });
  res.end(JSON.stringify(answer(url.searchParams.get('latlng'))));
}).listen(port, '127.0.0.1', () => console.log(`geocoder stand-in on http://127.0.0.1:${port}/maps/api/geocode/json`));
