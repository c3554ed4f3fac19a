#!/usr/bin/env python3
"""Stand-in for a GPS receiver (simulated; no hardware involved).

It simulates a receiver moving at a fixed speed and heading from a start
position, and once a second writes NMEA 0183 sentences computed from that
state: $GPRMC, $GPGGA, $GPGSA, $GPGSV (several messages) and $GPVTG, with
correct checksums and CRLF line endings.  The UTC time in the sentences is
the real current UTC time.

Use it with GPSmeter:

    python3 stubs/gps/gpssim.py /tmp/gps0

then set  <GPS_COM>/tmp/gps0</GPS_COM>  in GPSmeterPE.cfg.  The program opens
the path named by GPS_COM as a file and reads the sentences from it.

The path is made a FIFO (named pipe) if it does not exist yet.  The script
waits for a reader, and when the reader goes away it waits for the next one.
The simulation keeps moving in the meantime.  A tick's sentences are dropped if
no reader is connected, or if the reader has stopped reading and the pipe is
full, as with a receiver on a serial line.  The path `-` writes to stdout:

    python3 stubs/gps/gpssim.py - --duration 5 --speed 30 --heading 90
"""

import argparse
import errno
import math
import os
import random
import stat
import sys
import time
from datetime import datetime, timezone

EARTH_RADIUS = 6371000.0  # m, spherical earth
KNOTS_PER_KMH = 1 / 1.852
GEOID_SEPARATION = 48.0  # m, fixed


def nmea(body):
    """'GPRMC,...' -> '$GPRMC,...*CS\\r\\n'"""
    cs = 0
    for ch in body.encode('ascii'):
        cs ^= ch
    return '$%s*%02X\r\n' % (body, cs)


def fmt_coord(value, deg_digits, pos, neg):
    """Decimal degrees -> ('ddmm.mmmmm', 'N') (or 'dddmm.mmmmm', 'E')."""
    units = round(abs(value) * 60 * 100000)  # 1e-5 minutes
    deg, mins = divmod(units, 60 * 100000)
    return ('%0*d%08.5f' % (deg_digits, deg, mins / 100000.0),
            pos if value >= 0 else neg)


class Receiver:
    """The simulated state: position, altitude, motion and satellites."""

    # PRN, mean elevation, elevation swing, azimuth at t=0, azimuth drift deg/s
    SATELLITES = [(2, 65, 12, 40, 0.010), (5, 48, 15, 110, -0.012),
                  (7, 30, 18, 200, 0.015), (9, 72, 8, 300, 0.008),
                  (12, 20, 16, 250, -0.010), (15, 40, 14, 15, 0.011),
                  (18, 12, 14, 150, 0.009), (21, 55, 10, 80, -0.007),
                  (24, 6, 10, 330, 0.013), (29, 25, 20, 175, -0.014),
                  (31, 3, 8, 60, 0.010)]

    def __init__(self, args):
        self.lat, self.lon, self.alt = args.lat, args.lon, args.alt
        self.speed, self.heading = args.speed, args.heading % 360
        self.climb, self.hdop = args.climb, args.hdop
        self.t = 0.0
        self.rnd = random.Random(4711)

    def advance(self, dt):
        """Move dt seconds along the heading (rhumb line on a sphere)."""
        self.t += dt
        self.alt += self.climb * dt
        d = self.speed / 3.6 * dt / EARTH_RADIUS  # angular distance
        th = math.radians(self.heading)
        lat1 = math.radians(self.lat)
        lat2 = lat1 + d * math.cos(th)
        if abs(lat2) > math.pi / 2:  # went over a pole: come back down
            lat2 = math.copysign(math.pi, lat2) - lat2
            self.lon += 180
            self.heading = (self.heading + 180) % 360
        dpsi = (math.log(math.tan(math.pi / 4 + lat2 / 2) /
                         math.tan(math.pi / 4 + lat1 / 2))
                if abs(lat2) < 1.5707 and abs(lat1) < 1.5707 else 0.0)
        q = (lat2 - lat1) / dpsi if abs(dpsi) > 1e-12 else math.cos(lat1)
        dlon = d * math.sin(th) / q if abs(q) > 1e-12 else 0.0
        self.lat = math.degrees(lat2)
        self.lon = (self.lon + math.degrees(dlon) + 540) % 360 - 180

    def satellites(self):
        """[(prn, elevation, azimuth, snr or None)] of the satellites in view."""
        sats = []
        for i, (prn, e0, swing, az0, drift) in enumerate(self.SATELLITES):
            elev = e0 + swing * math.sin(2 * math.pi * self.t / 1800 + i)
            if elev < 0:
                continue
            az = (az0 + drift * self.t) % 360
            snr = 18 + 0.35 * elev + self.rnd.uniform(-2.5, 2.5)
            sats.append((prn, int(round(elev)), int(round(az)),
                         int(round(min(snr, 50))) if elev >= 5 else None))
        return sats

    def sentences(self, now):
        hms = now.strftime('%H%M%S') + '.%02d' % (now.microsecond // 10000)
        date = now.strftime('%d%m%y')
        lat, ns = fmt_coord(self.lat, 2, 'N', 'S')
        lon, ew = fmt_coord(self.lon, 3, 'E', 'W')
        knots = '%.2f' % (self.speed * KNOTS_PER_KMH)
        course = '%.1f' % self.heading
        sats = self.satellites()
        # the strongest ones (at most 8, at least 4 if there are) form the fix
        strong = sorted((s for s in sats if s[3] is not None),
                        key=lambda s: -s[3])
        used = [s for s in strong if s[3] >= 30][:8]
        if len(used) < 4:
            used = strong[:4]
        # a little jitter on the DOPs so that they change
        hdop = max(0.5, self.hdop + self.rnd.uniform(-0.1, 0.1))
        vdop = hdop * 1.5
        pdop = math.hypot(hdop, vdop)
        out = [
            nmea('GPRMC,%s,A,%s,%s,%s,%s,%s,%s,%s,,,A'
                 % (hms, lat, ns, lon, ew, knots, course, date)),
            nmea('GPGGA,%s,%s,%s,%s,%s,1,%02d,%.1f,%.1f,M,%.1f,M,,'
                 % (hms, lat, ns, lon, ew, len(used), hdop, self.alt,
                    GEOID_SEPARATION)),
            nmea('GPGSA,A,3,%s,%.1f,%.1f,%.1f' % (
                ','.join(['%02d' % s[0] for s in used] + [''] * (12 - len(used))),
                pdop, hdop, vdop)),
        ]
        groups = [sats[i:i + 4] for i in range(0, len(sats), 4)]
        for n, group in enumerate(groups, 1):
            fields = ['%02d,%02d,%03d,%s' % (prn, el, az,
                                             '' if snr is None else '%02d' % snr)
                      for prn, el, az, snr in group]
            out.append(nmea('GPGSV,%d,%d,%02d,%s'
                            % (len(groups), n, len(sats), ','.join(fields))))
        out.append(nmea('GPVTG,%s,T,,M,%s,N,%.2f,K,A'
                        % (course, knots, self.speed)))
        return ''.join(out).encode('ascii')


class FifoWriter:
    """Writes into a FIFO; (re)connects to readers as they come and go."""

    def __init__(self, path):
        self.path, self.fd = path, None
        if not os.path.exists(path):
            os.mkfifo(path)
        elif not stat.S_ISFIFO(os.stat(path).st_mode):
            sys.exit('gpssim: %s exists and is not a FIFO' % path)
        log('waiting for a reader on %s' % path)

    def write(self, data):
        if self.fd is None:
            try:  # does not block: fails with ENXIO while there is no reader
                self.fd = os.open(self.path, os.O_WRONLY | os.O_NONBLOCK)
            except OSError as e:
                if e.errno != errno.ENXIO:
                    raise
                return
            log('reader connected')
        try:
            os.write(self.fd, data)  # < PIPE_BUF: written whole or not at all
        except BlockingIOError:
            pass  # the reader is not reading and the pipe is full: drop it
        except BrokenPipeError:
            self.close()
            log('reader disconnected, waiting for the next one')

    def close(self):
        if self.fd is not None:
            os.close(self.fd)
            self.fd = None


class StdoutWriter:
    def write(self, data):
        sys.stdout.buffer.write(data)
        sys.stdout.buffer.flush()

    def close(self):
        pass


def log(msg):
    print('gpssim: ' + msg, file=sys.stderr, flush=True)


def main():
    p = argparse.ArgumentParser(description='GPS receiver stand-in: writes '
                                'simulated NMEA 0183 sentences into a FIFO.')
    p.add_argument('path', help='FIFO to write into (created if missing), '
                   'or - for stdout')
    p.add_argument('--lat', type=float, default=47.3769,
                   help='start latitude, decimal degrees (default 47.3769)')
    p.add_argument('--lon', type=float, default=8.5417,
                   help='start longitude, decimal degrees (default 8.5417)')
    p.add_argument('--alt', type=float, default=400.0,
                   help='start altitude above sea level, m (default 400)')
    p.add_argument('--speed', type=float, default=5.0,
                   help='ground speed, km/h (default 5)')
    p.add_argument('--heading', type=float, default=45.0,
                   help='course over ground, degrees true (default 45)')
    p.add_argument('--climb', type=float, default=0.0,
                   help='vertical speed, m/s (default 0)')
    p.add_argument('--duration', type=float, default=0.0,
                   help='seconds to run, 0 = forever (default 0)')
    p.add_argument('--hdop', type=float, default=1.2,
                   help='horizontal dilution of precision (default 1.2)')
    p.add_argument('--interval', type=float, default=1.0,
                   help='seconds between fixes (default 1.0)')
    args = p.parse_args()
    if args.interval <= 0:
        p.error('--interval must be positive')
    if not -90 <= args.lat <= 90 or not -180 <= args.lon <= 180:
        p.error('--lat must be within +-90 and --lon within +-180')

    rx = Receiver(args)
    out = StdoutWriter() if args.path == '-' else FifoWriter(args.path)
    start = next_tick = time.monotonic()
    try:
        while args.duration <= 0 or next_tick - start < args.duration:
            out.write(rx.sentences(datetime.now(timezone.utc)))
            next_tick += args.interval
            time.sleep(max(0.0, next_tick - time.monotonic()))
            rx.advance(args.interval)
    except KeyboardInterrupt:
        pass
    except BrokenPipeError:  # stdout closed (e.g. piped into head)
        os._exit(0)
    finally:
        out.close()


if __name__ == '__main__':
    main()
