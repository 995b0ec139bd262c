/*
 * Parses a line-based heart-rate log into a list of HeartRateElem samples, each stamped with a
 * time. The stream overload walks the lines once. It gathers the start date, the start time and
 * the sampling interval from header lines, then turns each numeric line of the [HRData] section
 * into a sample spaced interval seconds apart. The filename overload opens the file read-only and
 * delegates, turning any exception into a single error entry. Every failure returns null with the
 * reason in errors, and warnings is always returned empty.
 */
using System;
using System.Collections.Generic;
using Ionic.Zip;

namespace IXRIMEX
{
    class FileHRM2
    {
        public static List<HeartRateElem> Decode(string filename, out List<string> errors, out List<string> warnings)
        {
            List<HeartRateElem> hrd = null;

            try
            {
                using (System.IO.Stream s = System.IO.File.Open(filename, System.IO.FileMode.Open, System.IO.FileAccess.Read))
                {
                    hrd = FileHRM2.Decode(s, out errors, out warnings);
                }
            }
            catch (Exception ee)
            {
                // Fresh lists replace whatever the stream overload had already put into errors and
                // warnings, so only the exception message reaches the caller.
                errors = new List<string>();
                warnings = new List<string>();
                errors.Add(string.Format("ERROR: {0}", ee.Message));
                hrd = null;
            }

            return hrd;
        }

        public static List<HeartRateElem> Decode(System.IO.Stream stream, out List<string> errors, out List<string> warnings)
        {
            errors = new List<string>();
            warnings = new List<string>();

            List<HeartRateElem> retHrd = new List<HeartRateElem>();
            // startDt stays MinValue until a Date line is seen; together with interval = -1 this
            // marks the header as incomplete, which the [HRData] check relies on.
            DateTime startDt = DateTime.MinValue;
            int interval = -1;
            DateTime currentTime = DateTime.MinValue;

            bool hrDataSection = false;
            int hrdLine = 0;

            using (System.IO.StreamReader sr = new System.IO.StreamReader(stream))
            {
                string line;
                while ((line = sr.ReadLine()) != null)
                {
                    line = line.Trim();
                    // The date value is read by position as four year, two month and two day
                    // digits; e.g. Date=20080315 gives 15 March 2008 at midnight UTC. A value that
                    // is too short or not numeric throws inside the try and aborts the whole
                    // decode.
                    if (line.StartsWith("Date=", StringComparison.CurrentCultureIgnoreCase))
                    {
                        string[] parts = line.Split('=');
                        string dateStr = parts[1].Trim();

                        try
                        {
                            int year = int.Parse(dateStr.Substring(0, 4));
                            int month = int.Parse(dateStr.Substring(4, 2));
                            int day = int.Parse(dateStr.Substring(6, 2));
                            startDt = new DateTime(year, month, day, 0, 0, 0, DateTimeKind.Utc);
                        }
                        catch
                        {
                            errors.Add(string.Format("Cannot parse line: '{0}'", line));
                            return null;
                        }
                    }
                    else if (line.StartsWith("StartTime", StringComparison.CurrentCultureIgnoreCase))
                    {
                        // StartTime is added onto startDt, so a Date line must come before it; a
                        // Date line read later would replace the time again. A value such as
                        // 12:30:05.3 adds 12 h 30 min 5 s and 300 ms, since the fourth field is
                        // multiplied by 100 to give milliseconds.
                        string[] parts = line.Split('=');
                        string timeStr = parts[1].Trim();
                        string[] timeParts = timeStr.Split(new char[] { ':', '.' });

                        try
                        {
                            int hours = int.Parse(timeParts[0]);
                            int minutes = int.Parse(timeParts[1]);
                            int seconds = int.Parse(timeParts[2]);
                            int mseconds = 0;
                            if (timeParts.Length >= 4)
                                mseconds = int.Parse(timeParts[3]);

                            startDt = startDt.Add(new TimeSpan(0, hours, minutes, seconds, mseconds * 100));
                        }
                        catch
                        {
                            errors.Add(string.Format("Cannot parse line: '{0}'", line));
                            return null;
                        }
                    }
                    else if (line.StartsWith("Interval=", StringComparison.CurrentCultureIgnoreCase))
                    {
                        string[] parts = line.Split('=');
                        string intstr = parts[1].Trim();
                        // The interval is counted in whole seconds between samples, as AddSeconds
                        // below shows; a non-numeric value ends decoding.
                        if (!int.TryParse(intstr, out interval))
                        {
                            errors.Add(string.Format("Cannot parse line: '{0}'", line));
                            return null;
                        }
                        // The two interval values 204 and 238 are refused with their own error
                        // message instead of being used as a spacing.
                        if (interval == 204 || interval == 238)
                        {
                            errors.Add(string.Format("Unusable HRM2 interval: '{0}'", line));
                            return null;
                        }
                    }
                    else if (line.StartsWith("[HRData]", StringComparison.CurrentCultureIgnoreCase))
                    {
                        // The data section is entered only when a date and a positive interval are
                        // already known. Otherwise its lines match none of the branches, no sample
                        // is produced, and the decode ends with the no-data error.
                        if (startDt != DateTime.MinValue && interval > 0)
                        {
                            currentTime = startDt;
                            hrdLine = 0;
                            hrDataSection = true;
                        }
                    }
                    else if (hrDataSection && line.StartsWith("[", StringComparison.CurrentCultureIgnoreCase))
                    {
                        // new section
                        hrDataSection = false;
                    }
                    else if (hrDataSection)
                    {
                        // Only the first column, split on spaces or tabs, is used as the heart
                        // rate, and further columns are ignored. A blank or non-numeric line
                        // inside the section aborts the decode.
                        string[] parts = line.Split(new char[] { ' ', '\t' },
                            StringSplitOptions.RemoveEmptyEntries);
                        int hr;
                        if (parts.Length > 0 && int.TryParse(parts[0].Trim(), out hr))
                        {
                            hrdLine++;
                            if (hrdLine > 0)
                            {
                                retHrd.Add(new HeartRateElem(currentTime, hr));
                                currentTime = currentTime.AddSeconds(interval);
                            }
                        }
                        else
                        {
                            errors.Add(string.Format("Cannot parse [HRData] line: '{0}'", line));
                            return null;
                        }
                    }
                }
            }

            // An empty result is reported as an error and null, never as an empty list.
            if (retHrd.Count <= 0)
            {
                errors.Add(string.Format("No valid Polar HRM2 data found!"));
                return null;
            }

            return retHrd;
        }
    }
}
