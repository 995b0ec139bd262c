/*
 * Options of the track tool. The statistics page edits the TrackStatOpts (altitude gain and loss
 * per point, on a time grid or on a distance grid, the altitude threshold and the pause
 * detection), the slope page the SlopeOptions, and the device page the read timeout, the automatic
 * saving of data read from the device, the GPSBabel program and its format definitions
 * ("name|.ext|arguments with {0} input and {1} output file", one per line). All are loaded from
 * the options when the form is built and stored on OK; TrackFormOpts() then hands the statistics
 * options to the track tool.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace IXRIMEX
{
	public partial class TrackFormOptions : System.Windows.Forms.Form
	{
		private static Type cls = typeof(TrackFormOptions);

		private TrackStatOpts statOpts;

		public TrackFormOptions()
		{
			InitializeComponent();

			statOpts = new TrackStatOpts(true);
			statOpts.FromOptions(OptionManager.Opts());
			rbEachPoint.Checked = statOpts.gridMode == TrackStatGridMode.EachPoint;
			rbTimeGrid.Checked = statOpts.gridMode == TrackStatGridMode.TimeGrid;
			rbDistGrid.Checked = statOpts.gridMode == TrackStatGridMode.DistGrid;
			SetNud(nudTimeGrid, statOpts.timeGrid);
			SetNud(nudDistGrid, statOpts.distGrid);
			SetNud(nudAltThreshold, statOpts.altThreshold);
			cbUseEachPoint.Checked = statOpts.useEachPoint;
			SetNud(nudPauseSpeed, statOpts.pauseSpeed);
			SetNud(nudPauseMinutes, statOpts.pauseMinutes);

			SlopeOptions so = SlopeOptions.GetOptions();
			cbSlopeEnabled.Checked = so.method == SlopeMode.Enabled;
			SetNud(nudAvgRange, so.avgRange);
			SetNud(nudRangeDistribution, so.rangeDistribution);
			cbEndPointMode.SelectedIndex = so.endPointMode == SlopeEndpointMode.Interpolate ? 0 : 1;
			cbAvgMode.SelectedIndex = so.avgMode == SlopeAvgMode.Weighted ? 0 : 1;

			SetNud(nudReadTimeout, OptionManager.GetVal("TrackForm", "DeviceReadTimeout", 5));
			cbAutoSave.Checked = OptionManager.GetVal("TrackForm", "AutoSaveDeviceData", true);
			tbGpsBabelPath.Text = OptionManager.GetVal("TrackForm", "GpsBabelPath", "");
			tbGpsBabelDefs.Lines = OptionManager.GetVal("TrackForm", "GPSbabelDefinitions", new List<string>()).ToArray();
		}

		/// <summary>
		/// The statistics options as loaded, or as stored by OK.
		/// </summary>
		public TrackFormOpts TrackFormOpts()
		{
			return new TrackFormOpts(statOpts);
		}

		/// <summary>
		/// Sets an up-down control, keeping the value inside its range.
		/// </summary>
		private static void SetNud(NumericUpDown nud, double val)
		{
			nud.Value = Math.Max(nud.Minimum, Math.Min(nud.Maximum, (decimal)val));
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			// The open dialog splits each definition at '|' and uses its first three parts, so
			// every non-empty line must have them.
			List<string> defs = new List<string>();
			foreach (string line in tbGpsBabelDefs.Lines) {
				if (line.Trim().Length == 0) { continue; }
				if (line.Split('|').Length < 3) {
					MessageBox.Show(this, string.Format(Lang.LocStr(cls, "A GPSBabel format needs name|.ext|arguments:\n\n{0}", "A GPSBabel format needs name|.ext|arguments:\n\n{0}"), line),
						Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}
				defs.Add(line.Trim());
			}

			TrackStatOpts o = new TrackStatOpts(true);
			o.gridMode = rbTimeGrid.Checked ? TrackStatGridMode.TimeGrid : rbDistGrid.Checked ? TrackStatGridMode.DistGrid : TrackStatGridMode.EachPoint;
			o.timeGrid = (double)nudTimeGrid.Value;
			o.distGrid = (double)nudDistGrid.Value;
			o.altThreshold = (double)nudAltThreshold.Value;
			o.useEachPoint = cbUseEachPoint.Checked;
			o.pauseSpeed = (double)nudPauseSpeed.Value;
			o.pauseMinutes = (double)nudPauseMinutes.Value;
			o.ToOptions(OptionManager.Opts());
			statOpts = o;

			SlopeOptions so = new SlopeOptions();
			so.method = cbSlopeEnabled.Checked ? SlopeMode.Enabled : SlopeMode.Disabled;
			so.avgRange = (double)nudAvgRange.Value;
			so.rangeDistribution = (double)nudRangeDistribution.Value;
			so.endPointMode = cbEndPointMode.SelectedIndex == 0 ? SlopeEndpointMode.Interpolate : SlopeEndpointMode.SnapNearest;
			so.avgMode = cbAvgMode.SelectedIndex == 0 ? SlopeAvgMode.Weighted : SlopeAvgMode.Arithmetic;
			SlopeOptions.SetOptions(so);

			OptionManager.SetVal("TrackForm", "DeviceReadTimeout", (int)nudReadTimeout.Value);
			OptionManager.SetVal("TrackForm", "AutoSaveDeviceData", cbAutoSave.Checked);
			OptionManager.SetVal("TrackForm", "GpsBabelPath", tbGpsBabelPath.Text.Trim());
			OptionManager.SetVal("TrackForm", "GPSbabelDefinitions", defs);

			DialogResult = DialogResult.OK;
			Close();
		}

		private void btnGpsBabelPath_Click(object sender, EventArgs e)
		{
			using (OpenFileDialog dlg = new OpenFileDialog()) {
				dlg.Title = Lang.LocStr(cls, "GPSBabel program", "GPSBabel program");
				if (tbGpsBabelPath.Text.Length > 0) {
					dlg.FileName = tbGpsBabelPath.Text;
				}
				if (dlg.ShowDialog(this) == DialogResult.OK) {
					tbGpsBabelPath.Text = dlg.FileName;
				}
			}
		}
	}
}
