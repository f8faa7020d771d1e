// Stand-in for the reverse-geocoding service (Google's geocoding API) that GeoLocation asks for the
// address of a point: GET /maps/api/geocode/json?latlng=<lat>,<lon> answers in that service's format.
// The address is "<city>, <country>" of the nearest city, found with the offline-geocode-city package
// from the data it ships (installed by: npm ci --ignore-scripts --prefix stubs); where it finds no city
// the answer is the service's ZERO_RESULTS, and coordinates outside the valid range get INVALID_REQUEST.
// Start: node stubs/geocoder.js [port]   (listens on 127.0.0.1, port 18085 by default)
'use strict';
const http = require('http');
const geocoder = import('offline-geocode-city');   // its CommonJS build exports nothing: the ES module

async function answer(latlng) {
  const parts = (latlng || '').split(',').map(Number);
  const [lat, lng] = parts;
  if (parts.length !== 2 || !Number.isFinite(lat) || !Number.isFinite(lng) || Math.abs(lat) > 90 || Math.abs(lng) > 180) {
    return { results: [], status: 'INVALID_REQUEST', error_message: "Invalid request. Invalid 'latlng' parameter." };
  }
  let city;
  try {
    city = await (await geocoder).getNearestCity(lat, lng);
  } catch (e) {
    return { results: [], status: 'ZERO_RESULTS' };
  }
  return {
    results: [{
      formatted_address: `${city.cityName}, ${city.countryName}`,
      geometry: { location: { lat, lng }, location_type: 'APPROXIMATE' },
      types: ['locality', 'political']
    }],
    status: 'OK'
  };
}

const port = Number(process.argv[2] || 18085);
http.createServer(async (req, res) => {
  const url = new URL(req.url, 'http://127.0.0.1');
  if (url.pathname !== '/maps/api/geocode/json') {
    res.writeHead(404).end();
    return;
  }
  const body = await answer(url.searchParams.get('latlng'));
  res.writeHead(200, { 'Content-Type': 'application/json; charset=utf-8' });
  res.end(JSON.stringify(body));
}).listen(port, '127.0.0.1', () => console.log(`geocoder stand-in on http://127.0.0.1:${port}/maps/api/geocode/json`));
