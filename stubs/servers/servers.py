#!/usr/bin/env python3
"""
Stands in for two outside servers the program calls, both on 127.0.0.1:
- the geonames time zone service (http://ws.geonames.org/timezone?lat=..&lng=.., read by
  Utils.UtcOffsetForPosAndTime), reached as an HTTP proxy (http_proxy=http://127.0.0.1:PORT).
  It answers with the nautical zone of the longitude: offset round(lng/15) hours, id Etc/GMT-N
  for east and Etc/GMT+N for west (the Etc ids carry the inverted sign), no country.
- the u-blox AssistNow server (Utils.AGPS): one request line
  "cmd=full;user=..;pwd=..;lat=..;lon=..[;alt=..][;pacc=..]", answered with a header naming the
  Content-Length, a blank line and UBX frames built from the request: AID-INI with the given
  position, altitude, accuracy and the current GPS time, and AID-HUI with the UTC leap seconds.
Usage: servers.py [--tz PORT] [--agps PORT]   (port 0 picks a free one; each bound port is
printed as "tz PORT" / "agps PORT" once listening). Defaults: tz 8118, agps 46434.
"""
import math, socketserver, struct, sys, threading, time
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import urlsplit, parse_qs

LEAP_SECONDS = 18        # GPS - UTC since 2017
GPS_EPOCH = 315964800    # 1980-01-06 00:00:00 UTC in Unix seconds


class TzHandler(BaseHTTPRequestHandler):
	def do_GET(self):
		url = urlsplit(self.path)
		if url.path != "/timezone":
			return self.send_error(404)
		q = parse_qs(url.query)
		try:
			lat, lng = float(q["lat"][0]), float(q["lng"][0])
			off = math.floor(lng / 15 + 0.5)
			tzid = "Etc/GMT" if off == 0 else "Etc/GMT%+d" % -off
			inner = ("<timezone>\n<countryCode></countryCode>\n<countryName></countryName>\n"
				"<lat>%s</lat>\n<lng>%s</lng>\n<timezoneId>%s</timezoneId>\n</timezone>" % (lat, lng, tzid))
		except (KeyError, ValueError):
			inner = '<status message="error parsing parameter" value="14"/>'
		body = ('<?xml version="1.0" encoding="UTF-8" standalone="no"?>\n<geonames>\n%s\n</geonames>\n' % inner).encode()
		self.send_response(200)
		self.send_header("Content-Type", "text/xml;charset=UTF-8")
		self.send_header("Content-Length", str(len(body)))
		self.end_headers()
		self.wfile.write(body)


def ubx(cls, mid, payload):
	frame = struct.pack("<BBH", cls, mid, len(payload)) + payload
	a = b = 0
	for c in frame:
		a = (a + c) & 0xff
		b = (b + a) & 0xff
	return b"\xb5\x62" + frame + bytes((a, b))


def aiding(req):
	lat, lon = float(req["lat"]), float(req["lon"])
	alt = float(req["alt"]) if "alt" in req else 0.0
	pacc = float(req["pacc"]) if "pacc" in req else 300000.0
	gps = time.time() - GPS_EPOCH + LEAP_SECONDS
	wn, tow = int(gps // 604800), gps % 604800
	flags = 0x01 | 0x02 | 0x20 | (0 if "alt" in req else 0x40)   # pos, time valid; lat/lon/alt; alt invalid
	ini = struct.pack("<iiiIHHIiIIiII", round(lat * 1e7), round(lon * 1e7), round(alt * 100), round(pacc * 100),
		0, wn, int(tow * 1000), int(tow * 1e9 % 1e6), 2000, 0, 0, 0, flags)
	hui = struct.pack("<IddihhhhhhffffffffI", 0, 0.0, 0.0, int(tow) // 4096 * 4096, wn & 0xff, LEAP_SECONDS,
		1929 & 0xff, 7, LEAP_SECONDS, 0, *([0.0] * 8), 0x02)   # only the UTC part valid; last leap week 1929 day 7
	return ubx(0x0B, 0x01, ini) + ubx(0x0B, 0x02, hui)


class AgpsHandler(socketserver.StreamRequestHandler):
	def handle(self):
		line = self.rfile.readline(4096).decode("ascii", "replace").strip()
		sys.stderr.write("agps request %s\n" % line)
		req = dict(p.split("=", 1) for p in line.split(";") if "=" in p)
		try:
			if req.get("cmd") != "full":
				raise ValueError("unknown cmd")
			body = aiding(req)
		except (KeyError, ValueError) as e:
			self.wfile.write(("error: %s\r\n\r\n" % e).encode())
			return
		self.wfile.write(("u-blox a-gps server stand-in\r\nContent-Length: %d\r\n"
			"Content-Type: application/ubx\r\n\r\n" % len(body)).encode() + body)


class AgpsServer(socketserver.ThreadingTCPServer):
	allow_reuse_address = True
	daemon_threads = True


def main(argv):
	ports = {"--tz": 8118, "--agps": 46434}
	if len(argv) > 1:
		ports = dict(zip(argv[1::2], map(int, argv[2::2])))
	servers = []
	if "--tz" in ports:
		servers.append(("tz", ThreadingHTTPServer(("127.0.0.1", ports["--tz"]), TzHandler)))
	if "--agps" in ports:
		servers.append(("agps", AgpsServer(("127.0.0.1", ports["--agps"]), AgpsHandler)))
	for name, s in servers:
		threading.Thread(target=s.serve_forever, daemon=True).start()
		print(name, s.server_address[1], flush=True)
	threading.Event().wait()


if __name__ == "__main__":
	main(sys.argv)
