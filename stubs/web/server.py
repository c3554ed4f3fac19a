#!/usr/bin/env python3
"""Stand-in for the web servers GPSmeter talks to. Nothing is real here.

- the quoox tracker server: POST .../update.php and .../logout.php
  (quooxTracker_TAB.cs), answered with "1" (accepted) or "0" (refused);
- the static map image server: GET .../staticmap?center=..&zoom=..&size=WxH
  (TrackGraphic_CTRL.cs), answered with a plain PNG map stand-in of that size:
  a light background, a grid at round degrees, a cross at the centre.

The program reaches this server as an HTTP proxy, so no address in the code
changes:

    python3 stubs/web/server.py --port 8080 &
    http_proxy=http://127.0.0.1:8080 mono GPSmeterPE.exe

Requests come with an absolute URL in the request line when they go through the
proxy ("GET http://maps.google.com/staticmap?... HTTP/1.1"), or with a plain
path when sent directly. Only the last part of the path counts, never the host.
Tracker records are printed to stdout and appended to the --log file.
"""

import argparse
import math
import struct
import sys
import threading
import zlib
from datetime import datetime, timezone
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qs, urlsplit

NUMBERS = ('lat', 'lon', 'alt', 'spd', 'dir')


def png(width, height, rows):
    """rows: height bytes objects of width*3 RGB bytes -> PNG file bytes."""
    def chunk(kind, data):
        return (struct.pack('>I', len(data)) + kind + data +
                struct.pack('>I', zlib.crc32(kind + data) & 0xffffffff))
    raw = b''.join(b'\x00' + bytes(r) for r in rows)  # filter type 0 per row
    return (b'\x89PNG\r\n\x1a\n' +
            chunk(b'IHDR', struct.pack('>IIBBBBB', width, height, 8, 2, 0, 0, 0)) +
            chunk(b'IDAT', zlib.compress(raw, 6)) + chunk(b'IEND', b''))


def map_image(width, height, center, zoom):
    """A map stand-in. The pixel <-> degree scale is the one TrackGraphic_CTRL
    assumes for its 512x512 request: 720/2^zoom degrees of longitude and
    360/2^zoom of latitude over 512 pixels, linear, centred on `center`."""
    bg, grid, cross = (236, 232, 220), (190, 200, 215), (200, 40, 40)
    lon_span = width * 360.0 / 256 / 2 ** zoom
    lat_span = height * 180.0 / 256 / 2 ** zoom
    xs, ys = set(range(0, width, 64)), set(range(0, height, 64))
    if center:  # grid lines at round degrees, ~8 across
        lat, lon = center
        step = 10 ** math.floor(math.log10(lon_span / 8))
        step *= next(m for m in (1, 2, 5, 10) if lon_span / (step * m) <= 10)
        west, north = lon - lon_span / 2, lat + lat_span / 2
        xs = {int((k * step - west) / lon_span * width)
              for k in range(math.ceil(west / step), math.floor((west + lon_span) / step) + 1)}
        ys = {int((north - k * step) / lat_span * height)
              for k in range(math.ceil((north - lat_span) / step), math.floor(north / step) + 1)}
    plain = bytearray(bytes(bg) * width)
    for x in xs:
        if 0 <= x < width:
            plain[3 * x:3 * x + 3] = bytes(grid)
    line = bytes(grid) * width
    rows = [line if y in ys else plain for y in range(height)]
    cx, cy, arm = width // 2, height // 2, max(2, min(width, height) // 20)
    for y in range(max(0, cy - 1), min(height, cy + 2)):  # horizontal arm
        row = bytearray(rows[y])
        a, b = max(0, cx - arm), min(width, cx + arm + 1)
        row[3 * a:3 * b] = bytes(cross) * (b - a)
        rows[y] = row
    for y in range(max(0, cy - arm), min(height, cy + arm + 1)):  # vertical arm
        row = bytearray(rows[y])
        for x in range(max(0, cx - 1), min(width, cx + 2)):
            row[3 * x:3 * x + 3] = bytes(cross)
        rows[y] = row
    return png(width, height, rows)


class Handler(BaseHTTPRequestHandler):
    protocol_version = 'HTTP/1.1'  # keep-alive, and "100 Continue" for Mono's POSTs
    server_version = 'GPSmeterStub/1.0'
    trackers = {}  # (quid, tid) -> 'online' | 'offline'
    lock = threading.Lock()
    log_path = 'tracker.log'

    def do_GET(self):
        self.route(None)

    def do_POST(self):
        length = int(self.headers.get('Content-Length') or 0)
        self.route(self.rfile.read(length).decode('latin-1'))

    def route(self, body):
        url = urlsplit(self.path)
        name = url.path.rstrip('/').rsplit('/', 1)[-1]
        fields = parse_qs(url.query, keep_blank_values=True)
        if body is not None:
            fields.update(parse_qs(body, keep_blank_values=True))
        fields = {k: v[-1].strip() for k, v in fields.items()}
        if name == 'update.php':
            self.reply(self.update(fields))
        elif name == 'logout.php':
            self.reply(self.logout(fields))
        elif name == 'staticmap' and body is None:
            self.static_map(fields)
        else:
            self.send_error(404)

    def update(self, f):
        """quid, tid and optionally lat, lon, alt, spd, dir (all sent together
        by UpdatePosition; only quid and tid by UpdateOnlinestatus)."""
        if not f.get('quid') or not f.get('tid'):
            return '0'
        values = {}
        for k in NUMBERS:
            if k in f:
                try:
                    values[k] = float(f[k])
                except ValueError:
                    return '0'
                if not math.isfinite(values[k]):
                    return '0'
        if values:
            if 'lat' not in values or 'lon' not in values:
                return '0'
            if abs(values['lat']) > 90 or abs(values['lon']) > 180:
                return '0'
            what = 'position ' + ' '.join('%s=%s' % (k, f[k]) for k in NUMBERS if k in f)
        else:
            what = 'online'
        self.record(f, 'online', what)
        return '1'

    def logout(self, f):
        if not f.get('quid') or not f.get('tid'):
            return '0'
        self.record(f, 'offline', 'logout')
        return '1'

    def record(self, f, state, what):
        line = '%s quid=%s tid=%s %s' % (
            datetime.now(timezone.utc).strftime('%Y-%m-%dT%H:%M:%SZ'),
            f['quid'], f['tid'], what)
        with self.lock:
            self.trackers[(f['quid'], f['tid'])] = state
            with open(self.log_path, 'a') as log:
                log.write(line + '\n')
            print(line, flush=True)

    def static_map(self, f):
        try:
            w, h = (int(v) for v in f.get('size', '512x512').lower().split('x'))
            w, h = min(max(w, 1), 2048), min(max(h, 1), 2048)
        except ValueError:
            w = h = 512
        try:
            lat, lon = (float(v) for v in f['center'].split(','))
            center = (lat, lon) if abs(lat) <= 90 and abs(lon) <= 180 else None
        except (KeyError, ValueError):
            center = None
        try:
            zoom = min(max(int(f.get('zoom', '5')), 0), 21)
        except ValueError:
            zoom = 5
        # PNG whatever `format` asks for: System.Drawing decodes it all the same
        self.reply(map_image(w, h, center, zoom), 'image/png')

    def reply(self, body, ctype='text/plain'):
        if isinstance(body, str):
            body = body.encode('ascii')
        self.send_response(200)
        self.send_header('Content-Type', ctype)
        self.send_header('Content-Length', str(len(body)))
        self.end_headers()
        self.wfile.write(body)


def main():
    p = argparse.ArgumentParser(description='Stand-in for the quoox tracker '
                                'and the static map server (use as http_proxy).')
    p.add_argument('--port', type=int, default=8080, help='port on 127.0.0.1 (default 8080)')
    p.add_argument('--log', default='tracker.log',
                   help='file the tracker records are appended to (default ./tracker.log)')
    args = p.parse_args()
    Handler.log_path = args.log
    server = ThreadingHTTPServer(('127.0.0.1', args.port), Handler)
    print('stub web server on http://127.0.0.1:%d (tracker log: %s)'
          % (server.server_address[1], args.log), file=sys.stderr, flush=True)
    try:
        server.serve_forever()
    except KeyboardInterrupt:
        pass
    finally:
        server.server_close()


if __name__ == '__main__':
    main()
