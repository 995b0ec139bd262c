/*
 * Collects filter settings from a tool window and passes them to the owner through a callback. The
 * owner supplies a Callback to the constructor. Each of the three buttons builds a fresh
 * FilterArgs from the current control values through GetFilterArgs, tags it with its own
 * FilterType, and invokes the callback synchronously. FilterArgs is a value type, so later edits
 * in the window never alter arguments already passed. Closing the window only hides it, so the
 * same instance and its control values survive for the next showing.
 */
using System;
using System.Data;
using System.Windows.Forms;

namespace IXRIMEX
{
	public partial class FilterForm : Form
	{
		/// <summary>
		/// Tells the receiver which button produced the arguments; all three actions send the same
		/// full set of fields.
		/// </summary>
		public enum FilterType { Select, FindNext, DouglasPeucker }
		/// <summary>
		/// Each numeric criterion follows one pattern. A MinSel or MaxSel flag from a check box
		/// says whether that bound applies, and the paired value is filled even when the flag is
		/// off. The NA flag comes from a separate check box. andMode is true only when the all-rows
		/// radio button is checked, and the one-row button starts checked.
		/// </summary>
		public struct FilterArgs
		{
			public FilterType filterType;
			public bool andMode;
			public bool distMinSel;
			public double distMin;
			public bool distMaxSel;
			public double distMax;
			public bool distNA;
			public bool speedMinSel;
			public double speedMin;
			public bool speedMaxSel;
			public double speedMax;
			public bool speedNA;
			public bool speedOrigMinSel;
			public double speedOrigMin;
			public bool speedOrigMaxSel;
			public double speedOrigMax;
			public bool speedOrigNA;
			public bool altMinSel;
			public double altMin;
			public bool altMaxSel;
			public double altMax;
			public bool altNA;
			public bool pdopMinSel;
			public double pdopMin;
			public bool pdopMaxSel;
			public double pdopMax;
			public bool pdopNA;
			public bool hdopMinSel;
			public double hdopMin;
			public bool hdopMaxSel;
			public double hdopMax;
			public bool hdopNA;
			public bool vdopMinSel;
			public double vdopMin;
			public bool vdopMaxSel;
			public double vdopMax;
			public bool vdopNA;
			public bool sivMinSel;
			public int sivMin;
			public bool sivMaxSel;
			public int sivMax;
			public bool sivNA;
			public bool siuMinSel;
			public int siuMin;
			public bool siuMaxSel;
			public int siuMax;
			public bool siuNA;
			public bool heartRateMinSel;
			public int heartRateMin;
			public bool heartRateMaxSel;
			public int heartRateMax;
			public bool heartRateNA;
			public bool fixModeNoFix;
			public bool fixMode2D;
			public bool fixMode3D;
			public bool fixModeDGPS;
			public bool fixModePPS;
			public bool fixModeNA;
			public bool isWaypoint;
			public bool dpMode3D;
			public double dpTolerance;

			/// <summary>
			/// Assigns every field because a struct constructor must set all fields before it
			/// returns, so any field added to the struct must also be set here.
			/// </summary>
			public FilterArgs(FilterType type)
			{
				filterType = type;
				andMode = false;
				distMinSel = false;
				distMin = 0;
				distMaxSel = false;
				distMax = 0;
				distNA = false;
				speedMinSel = false;
				speedMin = 0;
				speedMaxSel = false;
				speedMax = 0;
				speedNA = false;
				speedOrigMinSel = false;
				speedOrigMin = 0;
				speedOrigMaxSel = false;
				speedOrigMax = 0;
				speedOrigNA = false;
				altMinSel = false;
				altMin = 0;
				altMaxSel = false;
				altMax = 0;
				altNA = false;
				pdopMinSel = false;
				pdopMin = 0;
				pdopMaxSel = false;
				pdopMax = 0;
				pdopNA = false;
				hdopMinSel = false;
				hdopMin = 0;
				hdopMaxSel = false;
				hdopMax = 0;
				hdopNA = false;
				vdopMinSel = false;
				vdopMin = 0;
				vdopMaxSel = false;
				vdopMax = 0;
				vdopNA = false;
				sivMinSel = false;
				sivMin = 0;
				sivMaxSel = false;
				sivMax = 0;
				sivNA = false;
				siuMinSel = false;
				siuMin = 0;
				siuMaxSel = false;
				siuMax = 0;
				siuNA = false;
				heartRateMinSel = false;
				heartRateMin = 0;
				heartRateMaxSel = false;
				heartRateMax = 0;
				heartRateNA = false;
				fixModeNoFix = false;
				fixMode2D = false;
				fixMode3D = false;
				fixModeDGPS = false;
				fixModePPS = false;
				fixModeNA = false;
				isWaypoint = false;
				dpMode3D = false;
				dpTolerance = 0;
			}
		}
		public delegate void Callback(FilterArgs args);
		/// <summary>
		/// Not checked for null here, so a button click with a null callback would throw
		/// NullReferenceException.
		/// </summary>
		private Callback callback;

		public FilterForm(Callback callback)
		{
			InitializeComponent();
			this.callback = callback;
		}

		/// <summary>
		/// Reads the controls at the moment of the click. NumericUpDown values are decimal and are
		/// cast to double, or to int for the satellite counts and heart rate, where the cast drops
		/// any fraction toward zero; for example, 7.9 would become 7.
		/// </summary>
		private FilterArgs GetFilterArgs(FilterType filterType)
		{
			return new FilterArgs(filterType)
			{
				andMode = rbMatchModeAllRows.Checked,
				distMinSel = cbDistMin.Checked,
				distMin = (double)nudDistMin.Value,
				distMaxSel = cbDistMax.Checked,
				distMax = (double)nudDistMax.Value,
				distNA = cbDistNA.Checked,
				speedMinSel = cbSpeedMin.Checked,
				speedMin = (double)nudSpeedMin.Value,
				speedMaxSel = cbSpeedMax.Checked,
				speedMax = (double)nudSpeedMax.Value,
				speedNA = cbSpeedNA.Checked,
				altMinSel = cbAltMin.Checked,
				altMin = (double)nudAltMin.Value,
				altMaxSel = cbAltMax.Checked,
				altMax = (double)nudAltMax.Value,
				altNA = cbAltNA.Checked,
				pdopMinSel = cbPdopMin.Checked,
				pdopMin = (double)nudPdopMin.Value,
				pdopMaxSel = cbPdopMax.Checked,
				pdopMax = (double)nudPdopMax.Value,
				pdopNA = cbPdopNA.Checked,
				hdopMinSel = cbHdopMin.Checked,
				hdopMin = (double)nudHdopMin.Value,
				hdopMaxSel = cbHdopMax.Checked,
				hdopMax = (double)nudHdopMax.Value,
				hdopNA = cbHdopNA.Checked,
				vdopMinSel = cbVdopMin.Checked,
				vdopMin = (double)nudVdopMin.Value,
				vdopMaxSel = cbVdopMax.Checked,
				vdopMax = (double)nudVdopMax.Value,
				vdopNA = cbVdopNA.Checked,
				sivMinSel = cbSivMin.Checked,
				sivMin = (int)nudSivMin.Value,
				sivMaxSel = cbSivMax.Checked,
				sivMax = (int)nudSivMax.Value,
				sivNA = cbSivNA.Checked,
				siuMinSel = cbSiuMin.Checked,
				siuMin = (int)nudSiuMin.Value,
				siuMaxSel = cbSiuMax.Checked,
				siuMax = (int)nudSiuMax.Value,
				siuNA = cbSiuNA.Checked,
				heartRateMinSel = cbHeartRateMin.Checked,
				heartRateMin = (int)nudHeartRateMin.Value,
				heartRateMaxSel = cbHeartRateMax.Checked,
				heartRateMax = (int)nudHeartRateMax.Value,
				heartRateNA = cbHeartRateNA.Checked,
				fixModeNoFix = cbFixNoFix.Checked,
				fixMode2D = cbFix2D.Checked,
				fixMode3D = cbFix3D.Checked,
				fixModeDGPS = cbFixDGPS.Checked,
				fixModePPS = cbFixPPS.Checked,
				fixModeNA = cbFixNA.Checked,
				isWaypoint = cbWaypoint.Checked,
				dpMode3D = cbDouglasPeucker3D.Checked,
				dpTolerance = (double)nudDouglasPeucker.Value
			};
		}
		/// <summary>
		/// The three handlers differ only in the FilterType they pass. Repeated FindNext clicks
		/// therefore send identical arguments unless a control has changed in between.
		/// </summary>
		private void btnApplyFilter_Click(object sender, EventArgs e)
		{
			callback(GetFilterArgs(FilterType.Select));
		}
		private void btnFindNext_Click(object sender, EventArgs e)
		{
			callback(GetFilterArgs(FilterType.FindNext));
		}
		private void btnDouglasPeucker_Click(object sender, EventArgs e)
		{
			callback(GetFilterArgs(FilterType.DouglasPeucker));
		}
		/// <summary>
		/// Cancelling the close keeps the form object and its control values alive, so the window
		/// can be shown again with its settings intact.
		/// </summary>
		private void FilterForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			this.Hide();
			e.Cancel = true;
		}
	}
}
