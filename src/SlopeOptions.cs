/*
 * Holds the slope-calculation settings and converts them to and from the option store under the
 * SlopeOptions section. Enum fields are saved as fixed strings and read back by exact,
 * case-sensitive comparison. A missing or unrecognized stored value therefore falls back to the
 * same choice the constructor sets, and the numeric fields fall back to 10.0 and 0.5, also
 * matching the constructor.
 */
using System;

namespace IXRIMEX
{
    public class SlopeOptions
    {
        public SlopeMode method;
        public double avgRange;
        public SlopeEndpointMode endPointMode;
        public double rangeDistribution;
        public SlopeAvgMode avgMode;

        public SlopeOptions()
        {
            method = SlopeMode.Enabled;
            avgRange = 10;
            endPointMode = SlopeEndpointMode.Interpolate;
            rangeDistribution = 0.5; // Balanced
            avgMode = SlopeAvgMode.Weighted;
        }
        
        public static void SetOptions(SlopeOptions opts)
        {
            // Only two states per setting are written: any method other than Enabled is saved as
            // Disabled, any end-point mode other than Interpolate as SnapNearest, and any average
            // mode other than Arithmetic as Weighted.
            OptionManager.SetVal("SlopeOptions", "Method", 
                opts.method == SlopeMode.Enabled ? "Enabled" : "Disabled");
            OptionManager.SetVal("SlopeOptions", "EndPointMode", 
                opts.endPointMode == SlopeEndpointMode.Interpolate ? "Interpolate" : "SnapNearest");
            OptionManager.SetVal("SlopeOptions", "AvgMode",
                opts.avgMode == SlopeAvgMode.Arithmetic ? "Arithmetic" : "Weighted");
            OptionManager.SetVal("SlopeOptions", "AvgRange", opts.avgRange);
            OptionManager.SetVal("SlopeOptions", "RangeDistribution", opts.rangeDistribution);
        }

        public static SlopeOptions GetOptions()
        {
            SlopeOptions opts = new SlopeOptions();

            string val;

            // The empty default sends an unset key into the else branch, which gives Enabled; a
            // stored value of disabled in lower case would also give Enabled.
            val = OptionManager.GetVal("SlopeOptions", "Method", "");
            if (val.Equals("Disabled"))
                opts.method = SlopeMode.Disabled;
            else
                opts.method = SlopeMode.Enabled;

            val = OptionManager.GetVal("SlopeOptions", "EndPointMode", "");
            if (val.Equals("SnapNearest"))
                opts.endPointMode = SlopeEndpointMode.SnapNearest;
            else
                opts.endPointMode = SlopeEndpointMode.Interpolate;

            val = OptionManager.GetVal("SlopeOptions", "AvgMode", "");
            if (val.Equals("Arithmetic"))
                opts.avgMode = SlopeAvgMode.Arithmetic;
            else
                opts.avgMode = SlopeAvgMode.Weighted;

            // These calls use the GetVal overload that takes a double default, so a missing key
            // yields 10.0 and 0.5.
            opts.avgRange = OptionManager.GetVal("SlopeOptions", "AvgRange", 10.0);
            opts.rangeDistribution = OptionManager.GetVal("SlopeOptions", "RangeDistribution", 0.5);

            return opts;
        }
    }

    /// <summary>Slope calculation: enabled, disabled, or simple.</summary>
    public enum SlopeMode { Enabled, Disabled, Simple }

    /// <summary>End points of the averaging range: interpolated, or snapped to the nearest point.</summary>
    public enum SlopeEndpointMode { Interpolate, SnapNearest }

    /// <summary>Averaging of the slope: distance-weighted or arithmetic.</summary>
    public enum SlopeAvgMode { Weighted, Arithmetic }
}
