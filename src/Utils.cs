/*
 * Static helpers shared across the tool; no state is kept between calls. AGPS sends a one-line
 * request over TCP, buffers the whole reply, then uses ReadLine to walk the header lines and cut
 * out the body named by Content-Length. The geodesic routines build on DegToRad and RadToDeg:
 * haversine and Vincenty give distances and bearings, the LLH/ECEF/NED conversions feed Vector3
 * values, and WGS84_GeoidSeparation interpolates a fixed grid through Bilinear.
 * UtcOffsetForPosAndTime fetches a page with GetPageByUrl and pulls fields out with regular
 * expressions. Most failures are swallowed and come back as null, -1, empty strings, NaN or -999.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Net;
using System.Net.Sockets;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Globalization;
using System.Text.RegularExpressions;
using Microsoft.Win32;
using ZedGraph;

namespace IXRIMEX
{
    /// <summary>
    /// Stateless container for the static helpers; it is never instantiated, and every member is
    /// called as Utils.Name.
    /// </summary>
    class Utils
    {
        /// <summary>
        /// Reads one byte at a time and maps each byte to the char with the same code, so non-ASCII
        /// bytes become Latin-1 characters. The result never contains the terminator and is never
        /// null. At end of stream it returns whatever was gathered, which may be an empty string.
        /// </summary>
        public static string ReadLine(Stream s)
        {
            StringBuilder sb = new StringBuilder(20);

            int c;
            while ((c = s.ReadByte()) != -1)
            {
                switch (c)
                {
                    // A carriage return is dropped wherever it appears, so a CRLF pair ends a line
                    // exactly like a bare LF, and a blank CRLF line comes back as an empty string.
                    case '\r': //ignore?
                        continue;
                    case '\n':
                        return sb.ToString();
                    default:
                        sb.Append(Convert.ToChar(c));
                        break;
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Returns the assistance payload, or null when the lookup, connect or send throws, when no
        /// Content-Length header is found, or when the buffered body is shorter than that length. A
        /// null or empty host, or a port of zero or below, falls back to the built-in default.
        /// </summary>
        public static byte[] AGPS(string host, int port, string user, string password, double latitude, double longitude, double altitude, double accuracy)
        {
            if (host == null || host.Equals(string.Empty))
                host = "agps.u-blox.com";
            if (port <= 0)
                port = 46434;

            // Produces for example
            // "cmd=full;user=u;pwd=p;lat=47.1234567;lon=8.1234567;alt=500;pacc=100\n". The alt and
            // pacc parts are left out when the value is NaN. Invariant culture keeps the decimal
            // separator a dot on every locale.
            string request = string.Format(CultureInfo.InvariantCulture,
                "cmd=full;user={0};pwd={1};lat={2};lon={3}{4}{5}\n", user, password,
                latitude.ToString("0.0000000", CultureInfo.InvariantCulture),
                longitude.ToString("0.0000000", CultureInfo.InvariantCulture),
                double.IsNaN(altitude) ? "" : ";alt=" + altitude.ToString("0",CultureInfo.InvariantCulture),
                double.IsNaN(accuracy) ? "" : ";pacc=" + accuracy.ToString("0", CultureInfo.InvariantCulture));
            byte[] agpsdata = null;
            try
            {
                IPHostEntry ipHostInfo = Dns.GetHostEntry(host);
                IPAddress[] addr = ipHostInfo.AddressList;
                // Only the first resolved address is tried; if that connect fails, the outer catch
                // returns null.
                IPEndPoint endPoint = new IPEndPoint(addr[0], port);
                using (Socket socket = new Socket(endPoint.AddressFamily, SocketType.Stream, ProtocolType.Tcp))
                {
                socket.Connect(endPoint);
                if (socket.Connected)
                {
                    byte[] reqdata = Encoding.ASCII.GetBytes(request);
                    byte[] buffer = new byte[4096];

                    socket.Send(reqdata, reqdata.Length, SocketFlags.None);
                    using (MemoryStream ms = new MemoryStream(4096))
                    {
                        int bytesReceived;
                        try
                        {
                            // Keeps receiving until the server closes its side (Receive returns
                            // 0). The whole reply is therefore buffered in memory before any
                            // parsing, and the stream is rewound so header parsing starts at byte
                            // 0.
                            while ((bytesReceived = socket.Receive(buffer, buffer.Length, SocketFlags.None)) > 0)
                                ms.Write(buffer, 0, bytesReceived);
                            ms.Seek(0, SeekOrigin.Begin);
                            
                        }
                        catch
                        {
                            ms.Capacity = 0;
                        }
                        string s;
                        int contentLength = -1;
                        // Header scan: ReadLine returns an empty string both for the blank
                        // separator line and at end of stream, so the empty-string branch always
                        // ends the loop.
                        while ((s = Utils.ReadLine(ms)) != null)
                        {
                            if (s.StartsWith("Content-Length:", StringComparison.InvariantCultureIgnoreCase))
                            {
                                string[] lenparts = s.Split(new char[] { ':' });
                                string len = lenparts[1].Trim();
                                // "Content-Length: 2345" splits on ':' into "Content-Length" and "
                                // 2345"; after trimming, 2345 is the body size. A non-numeric
                                // value throws, and the outer catch turns that into a null result.
                                contentLength = int.Parse(len, NumberStyles.Integer);
                            }
                            else if (s.StartsWith("Content-Type:", StringComparison.InvariantCultureIgnoreCase))
                            {
                                string[] typparts = s.Split(new char[] { ':' });
                                string typ = typparts[1].Trim();
                            }
                            else if (s.Equals(string.Empty))
                            {
                                //CRLF
                                break;
                            }
                        }

                        if (contentLength > 0)
                        {
                            // The stream position now sits just past the blank header line, so
                            // this Read takes the body that follows it. A MemoryStream returns
                            // fewer bytes only when the buffered data ends early.
                            agpsdata = new byte[contentLength];
                            //read the body
                            int bread = ms.Read(agpsdata, 0, contentLength);
                            if (bread != contentLength)
                            {
                                //not so good - maybe timeout?
                                agpsdata = null;
                            }
                        }   
                    }
                    
                    socket.Shutdown(SocketShutdown.Both);
                    socket.Close();
                }
                }
            }
            catch
            {
                return null;
            }
            return agpsdata;
        }  

        /// <summary>
        /// Cuts the value toward zero at decDigits decimals instead of rounding. For 3.14159 with 2
        /// digits: power = 100, h = 3, the fraction 0.14159 × 100 truncates to 14, and 3 + 14/100 =
        /// 3.14. For -3.14159 the result is -3.14. The scaled fraction is first rounded at 6
        /// decimals, so a binary value just below its decimal (0.29 × 100 = 28.999999999999996)
        /// keeps its digits: 0.29 stays 0.29.
        /// </summary>
        public static double Truncate(double value, int decDigits)
        {
            double power = Math.Pow(10.0,(double)decDigits);
            double h = (Math.Truncate(value));
            return h + (Math.Truncate(Math.Round((value - (h)) * power, 6))) / power;
        }

        /// <summary>
        /// Starts the command without a window or shell and returns its exit code, with its
        /// standard error text in errors. It returns -1 when the start fails or anything throws, so
        /// -1 cannot be told apart from a real exit code of -1.
        /// </summary>
        public static int ExecuteCommand(string command, string args,
            int timeout, out string errors)
        {
            int ExitCode = -1;
            errors = "";

            try
            {
                ProcessStartInfo ProcessInfo;
                Process Process;

                ProcessInfo = new ProcessStartInfo(command, args);
                ProcessInfo.CreateNoWindow = true;
                ProcessInfo.UseShellExecute = false;
                ProcessInfo.RedirectStandardError = true;

                using (Process = Process.Start(ProcessInfo))
                {
                    // Standard error is drained asynchronously, so the timeout limits the whole
                    // run and a child that writes a lot of error text cannot fill the pipe.
                    StringBuilder errBuf = new StringBuilder();
                    Process.ErrorDataReceived += (sender, e) => { if (e.Data != null) lock (errBuf) errBuf.AppendLine(e.Data); };
                    Process.BeginErrorReadLine();
                    if (!Process.WaitForExit(timeout))
                    {
                        // A child that has not exited in time is stopped and reported as -1.
                        try { Process.Kill(); } catch { }
                        lock (errBuf) errors = errBuf.ToString();
                        return -1;
                    }
                    Process.WaitForExit();
                    lock (errBuf) errors = errBuf.ToString();
                    ExitCode = Process.ExitCode;
                }
            }
            catch
            {
                return -1;
            }

            return ExitCode;
        }

        /// <summary>
        /// Returns every port name the system reports, each paired with a descriptive name from the
        /// registry serial device map, or "" when there is none. The pairs are ordered by
        /// NatSort.NatCompare.
        /// </summary>
        public static Tuple<string, string>[] GetComPorts()
        {
            Dictionary<string,string> friendlyNames = new Dictionary<string,string>();
            try
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"Hardware\Devicemap\Serialcomm\", false))
                {
                    foreach (string kvalname in key.GetValueNames())
                    {
                        string registryValue = key.GetValue(kvalname).ToString();
                        // Maps the value data (the port name) to the value name without its
                        // "\Device\" prefix. A missing key or a repeated port name throws here,
                        // and the empty catch then ends the registry pass, so later ports get no
                        // descriptive name.
                        friendlyNames.Add(registryValue, kvalname.Replace(@"\Device\", ""));
                    }
                }
            }
            catch { }

            {
                List<string> names = new List<string>();
                // Duplicates from GetPortNames are removed so each port appears once in the
                // result.
                foreach (string portName in SerialPort.GetPortNames())
                    if(!names.Contains(portName)) 
                        names.Add(portName);

                names.Sort(NatSort.NatCompare);

                Tuple<string, string>[] ports = new Tuple<string, string>[names.Count];
                {
                    for (int k = 0; k < names.Count; k++)
                    {
                        string friendlyname = friendlyNames.ContainsKey(names[k]) ? friendlyNames[names[k]] : "";
                        ports[k] = new Tuple<string, string>(names[k], friendlyname);
                    }
                    return ports;
                }
            }
        }

        /// <summary>
        /// Resize a image and save it as a new file.
        /// </summary>
        /// <param name="OriginalFile">the path to the original image</param>
        /// <param name="NewFile">the path to the new image file</param>
        /// <param name="NewWidth">the new width of the image</param>
        /// <param name="MaxHeight">the maximum height of the image</param>
        /// <param name="OnlyResizeIfWider">
        /// if true, don't resize if the original image is already narrower than NewWidth
        /// </param>
        public static void ResizeImage(String OriginalFile, String NewFile, 
            int NewWidth, int MaxHeight, bool OnlyResizeIfWider)
        {
            // Loads the file, resizes it with the overload below and saves the copy. The saved
            // format follows Image.Save's default for a path-only call.
            using (System.Drawing.Image FullsizeImage = System.Drawing.Image.FromFile(OriginalFile))
            using (System.Drawing.Image newImage = ResizeImage(FullsizeImage, NewWidth, MaxHeight, OnlyResizeIfWider))
            {
                newImage.Save(NewFile);
            }
        }

        /// <summary>
        /// Resize a Image object.
        /// </summary>
        /// <param name="FullsizeImage">the original image object</param>
        /// <param name="NewWidth">the new width of the image</param>
        /// <param name="MaxHeight">the maximum height of the image</param>
        /// <param name="OnlyResizeIfWider">
        /// if true, don't resize if the original image is already narrower than NewWidth
        /// </param>
        public static System.Drawing.Image ResizeImage(System.Drawing.Image FullsizeImage, int NewWidth, int MaxHeight, bool OnlyResizeIfWider)
        {
            // Prevent using images internal thumbnail
            FullsizeImage.RotateFlip(System.Drawing.RotateFlipType.Rotate180FlipNone);
            // The two half-turns leave the pixels unchanged; they only change the image state that
            // the thumbnail call reads. The caller's image object is altered by this, not copied.
            FullsizeImage.RotateFlip(System.Drawing.RotateFlipType.Rotate180FlipNone);

            // With the flag set and a source already no wider than NewWidth, the source width is
            // kept, so a 300 px image asked for 400 px stays 300 px wide.
            if (OnlyResizeIfWider)
            {
                if (FullsizeImage.Width <= NewWidth)
                {
                    NewWidth = FullsizeImage.Width;
                }
            }

            // Integer arithmetic keeps the aspect ratio, truncating the result. For 1000×500 with
            // NewWidth 400: height = 500 × 400 / 1000 = 200. If MaxHeight is 150, the width
            // becomes 1000 × 150 / 500 = 300 and the height 150.
            int NewHeight = FullsizeImage.Height * NewWidth / FullsizeImage.Width;
            if (NewHeight > MaxHeight)
            {
                // Resize with height instead
                NewWidth = FullsizeImage.Width * MaxHeight / FullsizeImage.Height;
                NewHeight = MaxHeight;
            }

            // The thumbnail call does the scaling. The returned image is a new object that the
            // caller must dispose.
            return FullsizeImage.GetThumbnailImage(NewWidth, NewHeight, null, IntPtr.Zero);
        }

        /// <summary>
        /// read a full array or throw
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="data"></param>
        /// <exception cref="System.IO.EndOfStreamException"/>
        public static void ReadWholeArray(Stream stream, byte[] data)
        {
            // Stream.Read may return fewer bytes than asked, so it loops and advances offset until
            // the array is full. A read of 0 before that means the stream ended early, and that is
            // reported with the missing byte count.
            int offset = 0;
            int remaining = data.Length;
            while (remaining > 0)
            {
                int read = stream.Read(data, offset, remaining);
                if (read <= 0)
                    throw new EndOfStreamException
                        (String.Format("End of stream reached with {0} bytes left to read", remaining));
                remaining -= read;
                offset += read;
            }
        }

        /// <summary>
        /// speed in km/h between 2 trackpoints
        /// </summary>
        /// <param name="dist"></param>
        /// <param name="timespan"></param>
        /// <returns></returns>
        public static double Speed(double dist, TimeSpan timespan)
        {
             // dist is in metres. Metres per second × 3600 / 1000 gives km/h, so 1000 m over 300 s
             // gives 12 km/h. A zero or negative timespan gives 0 instead of a division result.
             return ((timespan.TotalSeconds>0)?(dist * 3600 / timespan.TotalSeconds / 1000):0);
        }

        /// <summary>
        /// calculate acceleration in m/s² from a speed change in km/h
        /// </summary>
        /// <param name="deltaSpeed"></param>
        /// <param name="deltaSecs"></param>
        /// <returns></returns>
        public static double Acceleration(double deltaSpeed, double deltaSecs)
        {
            // Dividing by 3.6 turns km/h into m/s, so a change of 36 km/h over 5 s gives 10 / 5 =
            // 2 m/s². A zero or negative interval gives 0.
            return ((((deltaSecs > 0)) ? (deltaSpeed / 3.6 / deltaSecs) : 0));
        }

        public static double DegToRad(double degrees)
        {
            return (Math.PI / 180.0) * degrees;
        }

        public static double RadToDeg(double radians)
        {
            return radians * (180.0 / Math.PI);
        }

        public static double RadtoBrng(double radians)
        {
            // Maps an atan2 angle in (-π, π] onto a 0–360 compass bearing: -π/2 gives -90 + 360 =
            // 270, and π/2 gives 450 % 360 = 90.
            return (RadToDeg(radians) + 360) % 360;
        }

        public static int DegToSemiCircle(double degrees)
        {
            // Scales degrees so that 180° corresponds to 2^31 units; 90° becomes 2^30 = 1073741824
            // and -90° becomes -1073741824.
            return (int)(degrees * ((1u << 31) / 180.0));
        }

        public static double SemiCircleToDeg(int semiCircle)
        {
            // Inverse of DegToSemiCircle: 1073741824 units give 1073741824 / 2^31 × 180 = 90°.
            return ((double)semiCircle / ((double)(1u << 31)) * 180.0);
        }

        public static Vector3 EcfVector(double lat, double lng, double alt)
        {
            double x, y, z;
            LLHtoECEF(lat, lng, alt, out x, out y, out z);
            return new Vector3(x, y, z);
        }

        /// <summary>
        /// In 2D mode the altitude is replaced with 0, so every point lies on the ellipsoid surface
        /// and heights do not affect vector distances.
        /// </summary>
        public static Vector3 EcfVector(TrackPoint tp, bool mode3D)
        {
            Position p = tp.Pos;
            return Utils.EcfVector(p.LatDeg(), tp.Pos.LngDeg(), mode3D ? tp.Altitude : 0.0);
        }

        /// <summary>
        /// Puts longitude in X and latitude in Y, both in degrees, for a flat plot-style vector
        /// with Z fixed at 0.
        /// </summary>
        public static Vector3 DegVector(TrackPoint tp)
        {
            Position p = tp.Pos;
            return new Vector3(p.LngDeg(), tp.Pos.LatDeg(), 0);
        }


        // http://gpsrage.com/2007/07/gpsrage-classesplugins/
        // /trunk/Classes/utilities/llhEcefConvert.as

        // convert lat/lon/alt to Earth-centric, Earth-fixed (ECEF) coordinates
        public static void LLHtoECEF(double lat, double lng, double alt, out double x, out double y, out double z)
        {
            // see http://www.mathworks.de/help/toolbox/aeroblks/llatoecefposition.html

            lat = DegToRad(lat);
            // Inputs are degrees and alt is metres above the ellipsoid. 0.00669437999014 is the
            // WGS84 first eccentricity squared.
            lng = DegToRad(lng);

            // prime vertical radius of curvature, WGS84 (in meters)
            double rn = 6378137.0 / Math.Sqrt(1 - 0.00669437999014 * Math.Sin(lat) * Math.Sin(lat));

            // At lat 0, lng 0, alt 0, rn equals the equatorial radius, so the result is x =
            // 6378137, y = 0, z = 0; at the pole x and y are 0 and only z is non-zero.
            x = (rn + alt) * Math.Cos(lat) * Math.Cos(lng);
            y = (rn + alt) * Math.Cos(lat) * Math.Sin(lng);
            z = (rn * (1 - 0.00669437999014) + alt) * Math.Sin(lat);
        }

        // convert ECEF coordinates to lat/lon/alt
        public static void ECEFtoLLH(double x, double y, double z, out double lat, out double lng, out double alt)
        {
            // http://code.google.com/p/gpsgate-components/source/browse/branches/irobot-development/IRobotCore/Navigation/Vincenty.cs

            double p = 0;
            // Starts with zero height and the equatorial radius, then refines latitude, radius and
            // height together; longitude comes directly from atan2 and needs no iteration.
            double rn = 6378137.0;        // Radius of the Earth (in meters)
            lng = RadToDeg(Math.Atan2(y, x));
            lat = 0;

            // A fixed 50 passes with no convergence test, so each call costs the same whatever the
            // input. The results are degrees for lat and lng and metres above the ellipsoid in
            // alt.
            for (int i = 0; i < 50; i++)
            {
                double sinLat = z / (rn * (1 - 0.00669437999014) + p);
                lat = Math.Atan((z + (0.00669437999014 * rn * sinLat)) / Math.Sqrt((x * x) + (y * y)));
                rn = 6378137.0 / Math.Sqrt(1 - 0.00669437999014 * Math.Sin(lat) * Math.Sin(lat));
                p = Math.Sqrt((x * x) + (y * y)) / Math.Cos(lat) - rn;
            }

            lat = RadToDeg(lat);
            alt = p;
        }

        // ECEF to quasi-NED (North East Down) coordinates
        // PWG File listed at JAUS (www.jauswax.org/PWG) includes
        // quasi-NED navigation messages.
        public static void ECEFtoNED(double x, double y, double z, double lat, double lng, double alt,
            out double north, out double east, out double down)
        {
            // See: http://www.mathworks.de/help/toolbox/aeroblks/ecefpositiontolocalatlocation.html

            double phiP = Math.Cos(lat);
            double phiPP = Math.Sin(lat);
            double lambdaP = Math.Cos(lng);
            double lambdaPP = Math.Sin(lng);

            // Rows are the local north, east and down unit vectors expressed in ECEF axes.
            // Multiplying the input by the matrix projects it onto each of them.
            double[,] m = new double[,]{{-phiPP*lambdaP, -phiPP * lambdaPP, phiP},
                                    {-lambdaPP, lambdaP, 0},
                                    {-phiP*lambdaP,-phiP*lambdaPP,-phiPP}};

            north = m[0, 0] * x + m[0, 1] * y + m[0, 2] * z;
            east = m[1, 0] * x + m[1, 1] * y + m[1, 2] * z;
            down = m[2, 0] * x + m[2, 1] * y + m[2, 2] * z;

            down = -down;
        }

        // NED to ECEF coordinate conversion
        public static void NEDtoECEF(double north, double east, double down, double lat, double lng, double alt,
            out double x, out double y, out double z)
        {
            // As in ECEFtoNED, lat and lng must be radians, and the same rotation matrix is
            // rebuilt from them.
            double phiP = Math.Cos(lat);
            double phiPP = Math.Sin(lat);
            double lambdaP = Math.Cos(lng);
            double lambdaPP = Math.Sin(lng);

            double[,] m = new double[,]{  {-phiPP*lambdaP, -phiPP * lambdaPP, phiP},
                                      {-lambdaPP, lambdaP, 0},
                                      {-phiP*lambdaP,-phiP*lambdaPP,-phiPP}};

            x = m[0, 0] * north + m[1, 0] * east - m[2, 0] * down;
            y = m[0, 1] * north + m[1, 1] * east - m[2, 1] * down;
            z = m[0, 2] * north + m[1, 2] * east - m[2, 2] * down;
        }

        // distance, in meters, between two lattitude/longitude points
        // http://www.movable-type.co.uk/scripts/latlong.html
        public static double DistHaversine(double lat1, double lon1, double lat2, double lon2)
        {
            // Inputs are degrees. The sphere uses a 6371 km mean radius, and the result is
            // converted to metres; one degree of latitude comes out near 111195 m.
            double dLat = DegToRad(lat2 - lat1);
            double dLon = DegToRad(lon2 - lon1);
            lat1 = DegToRad(lat1); lat2 = DegToRad(lat2);

            double a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) +
                       Math.Cos(lat1) * Math.Cos(lat2) *
                       Math.Sin(dLon / 2) * Math.Sin(dLon / 2);
            // atan2 of √a and √(1−a) stays accurate for both very small and near-antipodal
            // separations, where acos of a cosine would lose precision.
            double c = 2 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1 - a));
            double d = 6371 * c;
            return d*1000.0;
        }

        // heading between two lattidude/longitude points
        // http://www.movable-type.co.uk/scripts/latlong.html
        public static double InitialBearing(double lat1, double lon1, double lat2, double lon2)
        {
            lat1 = DegToRad(lat1);
            lat2 = DegToRad(lat2);
            double dLon = DegToRad(lon2 - lon1);

            double y = Math.Sin(dLon) * Math.Cos(lat2);
            double x = Math.Cos(lat1) * Math.Sin(lat2) -
                        Math.Sin(lat1) * Math.Cos(lat2) * Math.Cos(dLon);

            return RadtoBrng(Math.Atan2(y, x));
        }

        //Vincenty's formulae for distance is very accurate on ellipsoid surface.
        public static void VincentyDist(double lat1, double lon1, double lat2, double lon2, out double distance, out double initialCourse, out double finalCourse)
        {
            //http://www.movable-type.co.uk/scripts/latlong-vincenty.html
            distance = double.NaN;
            initialCourse = double.NaN;
            finalCourse = double.NaN;

            double a = 6378137.0, b = 6356752.3142, f = 1 / 298.257223563; ;
            double L = DegToRad(lon2 - lon1);
            // Reduced latitudes on the auxiliary sphere: the geodetic latitude tangent is scaled
            // by (1 − f).
            double U1 = Math.Atan((1 - f) * Math.Tan(DegToRad(lat1)));
            double U2 = Math.Atan((1 - f) * Math.Tan(DegToRad(lat2)));
            double sinU1 = Math.Sin(U1), cosU1 = Math.Cos(U1);
            double sinU2 = Math.Sin(U2), cosU2 = Math.Cos(U2);

            double lambda = L, lambdaP = (2 * Math.PI);
            int iterLimit = 100;
            double sinLambda=0.0,cosLambda=0.0, sinSigma=0.0, cosSigma=0.0, sigma=0.0, cosSqAlpha=0.0;
            double cos2SigmaM = 0.0;
            // Iterates the longitude difference on the auxiliary sphere until it changes by at
            // most 1e-11 radians. The postfix decrement leaves iterLimit at -1 only when all 100
            // passes run without converging.
            while (Math.Abs(lambda - lambdaP) > 1e-11 && iterLimit-- > 0)
            {
                sinLambda = Math.Sin(lambda);
                cosLambda = Math.Cos(lambda);
                sinSigma = Math.Sqrt(Math.Pow(cosU2 * sinLambda, 2) + Math.Pow(cosU1 * sinU2 - sinU1 * cosU2 * cosLambda, 2));
                if (sinSigma == 0) { distance = 0; initialCourse = 0; finalCourse = 0; return; }
                cosSigma = sinU1 * sinU2 + cosU1 * cosU2 * cosLambda;
                sigma = Math.Atan2(sinSigma, cosSigma);
                double sinAlpha = cosU1 * cosU2 * sinLambda / sinSigma;
                cosSqAlpha = 1 - sinAlpha * sinAlpha;
                // Along the equator cosSqAlpha is 0, and dividing by it would give an infinite or
                // NaN value, so cos2SigmaM is set to 0 instead.
                if (cosSqAlpha != 0)
                    cos2SigmaM = cosSigma - 2 * sinU1 * sinU2 / cosSqAlpha;
                else
                    cos2SigmaM = 0;// equatorial line: cosSqAlpha=0 (§6)
                double C = f / 16 * cosSqAlpha * (4 + f * (4 - 3 * cosSqAlpha));
                lambdaP = lambda;
                lambda = L + (1 - C) * f * sinAlpha * (sigma + C * sinSigma * (cos2SigmaM + C * cosSigma * (-1 + 2 * cos2SigmaM * cos2SigmaM)));
            }

            // Non-convergence, typical for nearly antipodal points, returns with the NaN outputs
            // set at the start.
            if (iterLimit < 0) return;
            double uSq = cosSqAlpha * (a * a - b * b) / (b * b);
            double A = 1 + uSq / 16384 * (4096 + uSq * (-768 + uSq * (320 - 175 * uSq)));
            double B = uSq / 1024 * (256 + uSq * (-128 + uSq * (74 - 47 * uSq)));
            double deltaSigma = B * sinSigma * (cos2SigmaM + B / 4 * (cosSigma * (-1 + 2 * cos2SigmaM * cos2SigmaM) - B / 6 * cos2SigmaM * (-3 + 4 * sinSigma * sinSigma) * (-3 + 4 * cos2SigmaM * cos2SigmaM)));

            // uSq, A and B are series terms in the ellipsoid's second eccentricity. deltaSigma
            // corrects the spherical arc sigma, and b·A scales the corrected arc into metres.
            distance = b * A * (sigma - deltaSigma);

            double s1 = Math.Sin(lambda), s2 = Math.Cos(lambda);
            initialCourse = Math.Atan2(cosU2 * s1, cosU1 * sinU2 - sinU1 * cosU2 * s2);
            initialCourse = (RadToDeg(initialCourse) + 360) % 360;
            finalCourse = Math.Atan2(cosU1 * s1, -sinU1 * cosU2 + cosU1 * sinU2 * s2);
            finalCourse = (RadToDeg(finalCourse) + 360) % 360;
        }

        /// <summary>
        /// Convenience form that returns only the distance in metres; NaN when the iteration did
        /// not converge.
        /// </summary>
        public static double VincentyDist(double lat1, double lon1, double lat2, double lon2)
        {
            double distance, initialCourse, finalCourse;
            VincentyDist(lat1, lon1, lat2, lon2, out distance, out initialCourse, out finalCourse);
            return distance;
        }

        /// <summary>
        /// Convenience form that also gives the starting course in degrees.
        /// </summary>
        public static double VincentyDist(double lat1, double lon1, double lat2, double lon2, out double initialCourse)
        {
            double distance,finalCourse;
            VincentyDist(lat1, lon1, lat2, lon2, out distance, out initialCourse, out finalCourse);
            return distance;
        }

        /// <summary>
        /// Direct problem: from a start point in degrees, a bearing in degrees and a distance in
        /// metres, returns the destination in degrees on the WGS84 ellipsoid.
        /// </summary>
        public static void VincentyDest(double lat1, double lon1, double brng, double dist, out double latDest, out double lonDest)
        {
            double a = 6378137.0, b = 6356752.3142, f = 1 / 298.257223563;
            double s = dist;
            double alpha1 = DegToRad(brng);
            double sinAlpha1 = Math.Sin(alpha1), cosAlpha1 = Math.Cos(alpha1);

            double tanU1 = (1 - f) * Math.Tan(DegToRad(lat1));
            double cosU1 = 1 / Math.Sqrt(1 + tanU1 * tanU1), sinU1 = tanU1 * cosU1;
            double sigma1 = Math.Atan2(tanU1, cosAlpha1);
            double sinAlpha = cosU1 * sinAlpha1;
            double cosSqAlpha = 1 - sinAlpha * sinAlpha;
            double uSq = cosSqAlpha * (a * a - b * b) / (b * b);
            double A = 1 + uSq / 16384 * (4096 + uSq * (-768 + uSq * (320 - 175 * uSq)));
            double B = uSq / 1024 * (256 + uSq * (-128 + uSq * (74 - 47 * uSq)));

            double sigma = s / (b * A), sigmaP = 2 * Math.PI, cos2SigmaM = 0, sinSigma = 0, cosSigma = 0;
            // Refines the arc length sigma, starting from the plain spherical value s / (b·A),
            // until two successive values differ by at most 1e-12 radians.
            while (Math.Abs(sigma - sigmaP) > 1e-12)
            {
                cos2SigmaM = Math.Cos(2 * sigma1 + sigma);
                sinSigma = Math.Sin(sigma);
                cosSigma = Math.Cos(sigma);
                double deltaSigma = B * sinSigma * (cos2SigmaM + B / 4 * (cosSigma * (-1 + 2 * cos2SigmaM * cos2SigmaM) - B / 6 * cos2SigmaM * (-3 + 4 * sinSigma * sinSigma) * (-3 + 4 * cos2SigmaM * cos2SigmaM)));
                sigmaP = sigma;
                sigma = s / (b * A) + deltaSigma;
            }

            double tmp = sinU1 * sinSigma - cosU1 * cosSigma * cosAlpha1;
            double lat2 = Math.Atan2(sinU1 * cosSigma + cosU1 * sinSigma * cosAlpha1, (1 - f) * Math.Sqrt(sinAlpha * sinAlpha + tmp * tmp));
            double lambda = Math.Atan2(sinSigma * sinAlpha1, cosU1 * cosSigma - sinU1 * sinSigma * cosAlpha1);
            double C = f / 16 * cosSqAlpha * (4 + f * (4 - 3 * cosSqAlpha));
            double L = lambda - (1 - C) * f * sinAlpha * (sigma + C * sinSigma * (cos2SigmaM + C * cosSigma * (-1 + 2 * cos2SigmaM * cos2SigmaM)));

            latDest = RadToDeg(lat2);
            // L is the longitude change, added to the start longitude; the result is not wrapped,
            // so crossing ±180° can give values outside that range.
            lonDest = lon1 + RadToDeg(L);
        }

        /// <summary>
        /// Returns the whole response body, or "" if the request or the read throws. Each chunk is
        /// decoded as ASCII, so bytes above 127 become '?'.
        /// </summary>
        public static string GetPageByUrl(string url)
        {
            StringBuilder sb = new StringBuilder();
            byte[] buf = new byte[8192];
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                using (Stream resStream = response.GetResponseStream())
                {
                    int readBytes;
                    while ((readBytes = resStream.Read(buf, 0, buf.Length)) > 0)
                    {
                        string tmp = Encoding.ASCII.GetString(buf, 0, readBytes);
                        sb.Append(tmp);
                    }
                }
                response.Close();
            }
            catch (Exception)
            {
                return "";
            }
            return sb.ToString();
        }

        // http://www.geonames.org/maps/shows-timezone.html
        public static bool UtcOffsetForPosAndTime(double lat, double lng, DateTime utcDate, out string countryCode, out string countryName, out TimeSpan utcOffset)
        {
            // Invariant culture keeps the decimal point in the query on every locale.
            string url = string.Format(CultureInfo.InvariantCulture,
            "http://ws.geonames.org/timezone?lat={0}&lng={1}", new object[] { lat, lng });
            
            string xml = GetPageByUrl(url);

            //result looks like:
            //<?xml version="1.0" encoding="UTF-8" standalone="no"?>
            //<geonames>
            //  <timezone>
            //    <countryCode>CH</countryCode>
            //    <countryName>Switzerland</countryName>
            //    <lat>47.3333333</lat>
            //    <lng>8.5333333</lng>
            //    <timezoneId>Europe/Zurich</timezoneId>
            //    <dstOffset>2.0</dstOffset>
            //    <gmtOffset>1.0</gmtOffset>
            //  </timezone>
            //</geonames>

            utcOffset = new TimeSpan(0);
            // Defaults hold when a field is missing; an empty page from GetPageByUrl matches
            // nothing and leaves all three defaults with a false result.
            countryCode = "";
            countryName = "";

            Match m;
            // Each regex takes the first element's text up to the next '<', so the service's reply
            // needs no full XML parsing.
            if ((m = Regex.Match(xml, "<countryCode>(?<countryCode>[^<]*)</countryCode>")).Success)
                countryCode = m.Groups["countryCode"].Value;

            if ((m = Regex.Match(xml, "<countryName>(?<countryName>[^<]*)</countryName>")).Success)
                countryName = m.Groups["countryName"].Value;

            if ((m = Regex.Match(xml, "<timezoneId>(?<tzid>[^<]*)</timezoneId>")).Success)
            {
                string tzid = m.Groups["tzid"].Value;
                try
                {
                    // An unknown zone id throws and yields false. The offset is local minus UTC,
                    // so a zone two hours ahead of UTC at utcDate gives +02:00, daylight saving
                    // included.
                    PublicDomain.TzTimeZone timeZone = PublicDomain.TzTimeZone.GetTimeZone(tzid);
                    DateTime localTime = timeZone.ToLocalTime(utcDate);
                    utcOffset = localTime - utcDate;
                }
                catch
                {
                    return false;
                }
                return true;
            }
            return false;
        }

        // geoid undulation grid in 10 degree cells: 20 rows of 37 values
        static readonly int[] WGS84_GeoidDeltas = new int[]
        {
-30, -30, -30, -30, -30, -30, -30, -30, -30, -30, -30, -30, -30, -30, -30, -30, -30, -30, -30, -30,
-30, -30, -30, -30, -30, -30, -30, -30, -30, -30, -30, -30, -30, -30, -30, -30, -30, -53, -54, -55,
-52, -48, -42, -38, -38, -29, -26, -26, -24, -23, -21, -19, -16, -12, -8, -4, -1, 1, 4, 4, 6, 5, 4,
2, -6, -15, -24, -33, -40, -48, -50, -53, -52, -53, -61, -60, -61, -55, -49, -44, -38, -31, -25,
-16, -6, 1, 4, 5, 4, 2, 6, 12, 16, 16, 17, 21, 20, 26, 26, 22, 16, 10, -1, -16, -29, -36, -46, -55,
-54, -59, -61, -45, -43, -37, -32, -30, -26, -23, -22, -16, -10, -2, 10, 20, 20, 21, 24, 22, 17,
16, 19, 25, 30, 35, 35, 33, 30, 27, 10, -2, -14, -23, -30, -33, -29, -35, -43, -45, -15, -18, -18,
-16, -17, -15, -10, -10, -8, -2, 6, 14, 13, 3, 3, 10, 20, 27, 25, 26, 34, 39, 45, 45, 38, 39, 28,
13, -1, -15, -22, -22, -18, -15, -14, -10, -15, 21, 6, 1, -7, -12, -12, -12, -10, -7, -1, 8, 23,
15, -2, -6, 6, 21, 24, 18, 26, 31, 33, 39, 41, 30, 24, 13, -2, -20, -32, -33, -27, -14, -2, 5, 20,
21, 46, 22, 5, -2, -8, -13, -10, -7, -4, 1, 9, 32, 16, 4, -8, 4, 12, 15, 22, 27, 34, 29, 14, 15,
15, 7, -9, -25, -37, -39, -23, -14, 15, 33, 34, 45, 46, 51, 27, 10, 0, -9, -11, -5, -2, -3, -1,
9, 35, 20, -5, -6, -5, 0, 13, 17, 23, 21, 8, -9, -10, -11, -20, -40, -47, -45, -25, 5, 23, 45, 58,
57, 63, 51, 36, 22, 11, 6, -1, -8, -10, -8, -11, -9, 1, 32, 4, -18, -13, -9, 4, 14, 12, 13, -2,
-14, -25, -32, -38, -60, -75, -63, -26, 0, 35, 52, 68, 76, 64, 52, 36, 22, 16, 17, 13, 1, -12, -23,
-20, -14, -3, 14, 10, -15, -27, -18, 3, 12, 20, 18, 12, -13, -9, -28, -49, -62, -89, -102, -63, -9,
33, 58, 73, 74, 63, 50, 32, 22, 13, 12, 11, 2, -11, -28, -38, -29, -10, 3, 1, -11, -41, -42, -16,
3, 17, 33, 22, 23, 2, -3, -7, -36, -59, -90, -95, -63, -24, 12, 53, 60, 58, 46, 36, 26, 13, 5, 10,
7, -7, -23, -39, -47, -34, -9, -10, -20, -45, -48, -32, -9, 17, 25, 31, 31, 26, 15, 6, 1, -29,
-44, -61, -67, -59, -36, -11, 21, 39, 49, 39, 22, 10, 5, -7, -5, -8, -15, -28, -40, -42, -29, -22,
-26, -32, -51, -40, -17, 17, 31, 34, 44, 36, 28, 29, 17, 12, -20, -15, -40, -33, -34, -34, -28, 7,
29, 43, 20, 4, -6, -7, -12, -10, -13, -20, -31, -34, -21, -16, -26, -34, -33, -35, -26, 2, 33, 59,
52, 51, 52, 48, 35, 40, 33, -9, -28, -39, -48, -59, -50, -28, 3, 23, 37, 18, -1, -11, -12, -8, 8,
8, 1, -11, -19, -16, -18, -22, -35, -40, -26, -12, 24, 45, 63, 62, 59, 47, 48, 42, 28, 12, -10,
-19, -33, -43, -42, -43, -29, -2, 17, 23, 22, 6, 2, -8, 2, 9, 17, 10, 13, 1, -14, -30, -39, -46,
-42, -21, 6, 29, 49, 65, 60, 57, 47, 41, 21, 18, 14, 7, -3, -22, -29, -32, -32, -26, -15, -2, 13,
17, 19, 6, 2, 2, 2, 1, -1, -3, -7, -14, -24, -27, -25, -19, 3, 24, 37, 47, 60, 61, 58, 51, 43, 29,
20, 12, 5, -2, -10, -14, -12, -10, -14, -12, -6, -2, 3, 6, 4, 2, 3, 1, -2, -3, -3, -3, -1, 3, 1,
5, 9, 11, 19, 27, 31, 34, 33, 34, 33, 34, 28, 23, 17, 13, 9, 4, 4, 1, -2, -2, 0, 2, 3, 2, 1, 1, 3,
13, 13, 13, 13, 13, 13, 13, 13, 13, 13, 13, 13, 13, 13, 13, 13, 13, 13, 13, 13, 13, 13, 13, 13, 13,
13, 13, 13, 13, 13, 13, 13, 13, 13, 13, 13, 13};

        /// <summary>
        /// Returns the geoid height relative to the ellipsoid in metres at a point given in
        /// degrees, or -999.0 when a grid index falls outside the table. For lat 47.3 and lon 8.5:
        /// lat0 = floor(137.3/10) = 13, lon0 = floor(188.5/10) = 18, so the corners span lon 0–10
        /// and lat 40–50.
        /// </summary>
        public static double WGS84_GeoidSeparation(double lat,double lon)
        {
            //each cell is 10x10 degree. find our 4 nearest cells
            //and bilinearly interpolate the result.

            int lat0, lat1, lon0, lon1;
            lat0 = (int)Math.Floor(( 90.0 + lat)/10.0);
            lon0 = (int)Math.Floor((180.0 + lon) / 10.0);
            // At the top row or the last column, the upper index is clamped to the lower one, so
            // Bilinear gets matching x or y bounds and uses its one-dimensional branches.
            lat1 = lat0 < 18 ? lat0 + 1 : lat0;
            lon1 = lon0 < 36 ? lon0 + 1 : lon0;
            //ncols is 37. nrows is 20
            //delta ncols = lon
            //delta nrows = lat
            try
            {
            // Grid indices turn back into degrees as index × 10 − 180 for longitude and index × 10
            // − 90 for latitude. Table entries are stored row by row, 37 per latitude row.
            return Bilinear(lon0 * 10 - 180, lat0 * 10 - 90,
                lon1 * 10 - 180, lat1 * 10 - 90,
                lon, lat,
                WGS84_GeoidDeltas[lon0 + lat0 * 37],
                WGS84_GeoidDeltas[lon1 + lat0 * 37],
                WGS84_GeoidDeltas[lon0 + lat1 * 37],
                WGS84_GeoidDeltas[lon1 + lat1 * 37]);
            }
            catch (Exception)
            {
                return -999.0;
            }
        }

        /// <summary>
        /// Interpolates z at (x, y) inside the rectangle from (x1, y1) to (x2, y2). z11 sits at
        /// (x1, y1), z12 at (x2, y1), z21 at (x1, y2) and z22 at (x2, y2).
        /// </summary>
        static double Bilinear(double x1, double y1,
                  double x2, double y2,
                  double x, double y,
                  double z11, double z12,
                  double z21, double z22)
        {
            // If both bounds collapse there is nothing to interpolate, so the single corner value
            // is returned; this also avoids dividing by zero.
            if (y1 == y2 && x1 == x2)
                return z11;
            if (y1 == y2 && x1 != x2)
            {
                // With equal y bounds, z21 and z22 hold the same value as their lower
                // counterparts, so a linear blend along x between z11 and z22 is enough.
                return (z22 * (x - x1) + z11 * (x2 - x)) / (x2 - x1);
            }
            if (x1 == x2 && y1 != y2)
            {
                return (z22 * (y - y1) + z11 * (y2 - y)) / (y2 - y1);
            }
            double x2x1, y2y1, x2x, y2y, yy1, xx1;
            x2x1 = x2 - x1;
            y2y1 = y2 - y1;
            x2x = x2 - x;
            y2y = y2 - y;
            yy1 = y - y1;
            xx1 = x - x1;
            // Each corner is weighted by the area of the opposite sub-rectangle. At the midpoint
            // every weight is a quarter of the area, so the result is the average of the four
            // corners.
            return (
                z22 * yy1 * xx1 +
                z12 * y2y * xx1 +
                z21 * yy1 * x2x +
                z11 * y2y * x2x
                ) / (y2y1 * x2x1);
        }
    }

}
