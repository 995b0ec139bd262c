// LibraryUTM.js: WGS84 latitude/longitude to UTM for the map page, laid out as the program shows
// UTM: zone and band, then easting and northing in 7 digits, e.g. "32T 0478386 5212327".
function LatLngToUTM(lat, lng) {
	var a = 6378137.0, f = 1 / 298.257223563, k0 = 0.9996;
	var e2 = f * (2 - f), ep2 = e2 / (1 - e2);
	// Zone and band are picked as the program does: no zone exceptions, no band outside 80S-84N.
	var t = lng / 6;
	var zone = (lng > 0 ? 31 : 30) + (t < 0 ? Math.ceil(t) : Math.floor(t));
	var band = (lat >= 84 || lat < -80) ? "*" : (lat >= 72 ? "X" : "CDEFGHJKLMNPQRSTUVWX".charAt(Math.floor((lat + 80) / 8)));
	var phi = lat * Math.PI / 180;
	var sin = Math.sin(phi), cos = Math.cos(phi), tan = Math.tan(phi);
	var n = a / Math.sqrt(1 - e2 * sin * sin), tt = tan * tan, c = ep2 * cos * cos;
	var x = cos * (lng - (zone * 6 - 183)) * Math.PI / 180;
	var m = a * ((1 - e2 / 4 - 3 * e2 * e2 / 64 - 5 * e2 * e2 * e2 / 256) * phi
		- (3 * e2 / 8 + 3 * e2 * e2 / 32 + 45 * e2 * e2 * e2 / 1024) * Math.sin(2 * phi)
		+ (15 * e2 * e2 / 256 + 45 * e2 * e2 * e2 / 1024) * Math.sin(4 * phi)
		- (35 * e2 * e2 * e2 / 3072) * Math.sin(6 * phi));
	var east = 500000 + k0 * n * (x + (1 - tt + c) * Math.pow(x, 3) / 6
		+ (5 - 18 * tt + tt * tt + 72 * c - 58 * ep2) * Math.pow(x, 5) / 120);
	var north = k0 * (m + n * tan * (x * x / 2 + (5 - tt + 9 * c + 4 * c * c) * Math.pow(x, 4) / 24
		+ (61 - 58 * tt + tt * tt + 600 * c - 330 * ep2) * Math.pow(x, 6) / 720));
	if (lat < 0) north += 10000000;
	return zone + band + " " + UtmDigits(east) + " " + UtmDigits(north);
}

function UtmDigits(v) {
	var s = String(Math.round(v));
	while (s.length < 7) s = "0" + s;
	return s;
}
