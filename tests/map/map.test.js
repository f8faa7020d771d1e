// Tests of the browser map page's script (map.js) under Node, with a test double of the Bing Maps
// control that records what is drawn. The strings are those that Controller builds.
'use strict';
const test = require('node:test');
const assert = require('node:assert');
const fs = require('fs');
const path = require('path');
const vm = require('vm');

const script = fs.readFileSync(path.join(__dirname, '..', '..', 'Mivatix.FM', 'Map', 'map.js'), 'utf8');

function loadPage(search) {
  const elements = {};
  const document = { getElementById: id => elements[id] || (elements[id] = { id, style: {}, innerHTML: '' }) };
  class Location { constructor(latitude, longitude) { this.latitude = latitude; this.longitude = longitude; } }
  class Shape { constructor(locations, options) { this.locations = locations; this.options = options; } }
  const Maps = {
    Location,
    Color: class { constructor(a, r, g, b) { Object.assign(this, { a, r, g, b }); } },
    MapTypeId: { aerial: 'aerial' },
    LocationRect: { fromLocations: locations => ({ from: locations }) },
    Pushpin: class { constructor(location, options) { this.location = location; this.options = options; } },
    Polyline: class Polyline extends Shape {},
    Polygon: class Polygon extends Shape {},
    Map: class {
      constructor(element, options) {
        this.element = element;
        this.options = options;
        this.view = null;
        const drawn = [];
        this.entities = { push: e => drawn.push(e), clear: () => drawn.splice(0), drawn };
      }
      setView(view) { this.view = view; }
    }
  };
  const context = vm.createContext({ document, location: { search }, Microsoft: { Maps }, decodeURIComponent });
  vm.runInContext(script, context);
  context.loadMap();
  return { page: context, map: context.map, elements, Maps };
}

const at = l => [l.latitude, l.longitude];
const shown = elements => ['graph', 'forwardReverse', 'aToB', 'gpsMode'].filter(id => elements[id].style.display === 'block');

test('the control gets the key from the page address', () => {
  assert.strictEqual(loadPage('?key=abc%2B1').map.options.credentials, 'abc+1');
  assert.strictEqual(loadPage('').map.options.credentials, '');
});

test('a field: its reference lines, centred, and its points of interest', () => {
  const { page, map, Maps } = loadPage('');
  map.entities.push('left over');
  page.drawField('52,5', '52,5,52,5.002,52.001,5.002,52.001,5,');
  page.drawPoi('52.0005,5.001,Blue,Water well, north side;52.0002,5.0015,Red,Gate');

  const [boundary, well, gate] = map.entities.drawn;
  assert.strictEqual(map.entities.drawn.length, 3);
  assert.ok(boundary instanceof Maps.Polyline);
  assert.deepStrictEqual(Array.from(boundary.locations, at), [[52, 5], [52, 5.002], [52.001, 5.002], [52.001, 5]]);
  assert.deepStrictEqual(map.view.bounds.from, boundary.locations);
  assert.deepStrictEqual([at(well.location), well.options.color, well.options.title], [[52.0005, 5.001], 'Blue', 'Water well, north side']);
  assert.deepStrictEqual([at(gate.location), gate.options.color], [[52.0002, 5.0015], 'Red']);
});

test('a field without reference lines is centred on its reference point', () => {
  const { page, map } = loadPage('');
  page.drawField('51.99,4.5', '');
  assert.strictEqual(map.entities.drawn.length, 0);
  assert.deepStrictEqual(at(map.view.center), [51.99, 4.5]);
});

test('a task registration: numbered starts and coloured part fields', () => {
  const { page, map, Maps } = loadPage('');
  page.drawField('52,5', '52,5,52,5.002,');
  page.drawTaskPoi('52.0001;5.0001;1|52.0003;5.0001;2');
  page.drawPolygon('255,165,0;52.00009,5.0001;52.00009,5.0019;52.00011,5.0019;52.00011,5.0001|0,128,0;52.00029,5.0001;52.00031,5.0001');

  const [, first, second, orange, green] = map.entities.drawn;
  assert.deepStrictEqual([at(first.location), first.options.text], [[52.0001, 5.0001], '1']);
  assert.deepStrictEqual([at(second.location), second.options.text], [[52.0003, 5.0001], '2']);
  assert.ok(orange instanceof Maps.Polygon);
  assert.deepStrictEqual([orange.options.fillColor.r, orange.options.fillColor.g, orange.options.fillColor.b], [255, 165, 0]);
  assert.deepStrictEqual(Array.from(orange.locations, at)[1], [52.00009, 5.0019]);
  assert.strictEqual(orange.locations.length, 4);
  assert.deepStrictEqual([green.options.fillColor.g, green.locations.length], [128, 2]);

  page.drawTaskPoi('');
  assert.strictEqual(map.entities.drawn.length, 5);
});

test('a coverage: legend of five values and the average, coloured areas or lines', () => {
  const { page, map, elements, Maps } = loadPage('');
  page.drawField('52,5', '52,5,52,5.002,');
  page.showGraph('10.00m;11.00m;12.00m;13.00m;14.00m;Average: 12.33m');
  page.drawPolygon('238,130,238;52.0002,5.0002;52.0002,5.0006;52.0001,5.0006');
  assert.deepStrictEqual(shown(elements), ['graph']);
  assert.strictEqual(elements.graphValues.innerHTML, '<div>14.00m</div><div>13.00m</div><div>12.00m</div><div>11.00m</div><div>10.00m</div>');
  assert.strictEqual(elements.graphAverage.innerHTML, 'Average: 12.33m');
  assert.ok(map.entities.drawn[1] instanceof Maps.Polygon);

  page.drawLines('0,255,0;52.0002,5.0002;52.0002,5.0006|255,0,0;52.0002,5.0006;52.0002,5.0010');
  const [line1, line2] = map.entities.drawn.slice(2);
  assert.ok(line1 instanceof Maps.Polyline);
  assert.deepStrictEqual([line1.options.strokeColor.g, line2.options.strokeColor.r], [255, 255]);
  assert.deepStrictEqual(Array.from(line2.locations, at), [[52.0002, 5.0006], [52.0002, 5.001]]);
});

test('the legends of direction, A to B and GPS mode, and hiding them', () => {
  const { page, elements } = loadPage('');
  page.showForwardReverse();
  assert.deepStrictEqual(shown(elements), ['forwardReverse']);
  page.showAToB();
  assert.deepStrictEqual(shown(elements), ['aToB']);
  page.showGPSMode();
  assert.deepStrictEqual(shown(elements), ['gpsMode']);
  page.hideAllGraphs();
  assert.deepStrictEqual(shown(elements), []);
  page.showGraph('1;2;3;4;5;Average: 3');
  page.drawField('52,5', '');
  assert.deepStrictEqual(shown(elements), []);
});
