/*
 * The core part of the track form: its shared state, the reload that pushes a track to the grid,
 * the plot, the charts and the map, the virtual-mode grid (values, edits, selection), the handlers
 * of the track selector, the filter window, altitude change and timestamp correction, and the
 * chart helpers ZgOption (one curve) and ZgAdapter (one track column as a ZedGraph point list).
 * Grid row i is curTrack[i]; selection changes inside DgvBeginUpdate/DgvEndUpdate are handled once,
 * at the end.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using ZedGraph;

namespace IXRIMEX
{
	[ComVisible( true )]
	public partial class TrackForm : Form
	{
		private static Type cls = typeof( TrackForm );

		private EvmeTixDevice evmetix;
		private TrackSet ts;						// loaded track set, null until something is loaded
		private Track curTrack;						// displayed track
		private bool fileSaveNeeded;
		private CoordFormat posFormat;
		private List<ZgOption> curOptions = new List<ZgOption>();
		private List<Form> zgForms = new List<Form>();
		private TrackColList trackColumns;
		private WebBrowser googleMaps;
		private bool IsLinux;
		private FilterForm filterForm;
		private Keys keyCode;
		private int dgvUpdateLevel = 0;				// > 0 while selection changes are bundled

		#region Reload and field state

		/// <summary>
		/// Pushes a new or changed track to every view: grid rows, plot, charts, track selector and
		/// the track's text boxes. The stored statistics and slope options are applied first.
		/// </summary>
		private void ReLoadTrack( Track track )
		{
			DgvBeginUpdate();
			dgvTrack.RowCount = 0;
			if (track != null)
			{
				track.TrackStatOpts.FromOptions( OptionManager.Opts() );
				track.ResetStats();
				SlopeOptions slopeOpts = SlopeOptions.GetOptions();
				if (slopeOpts.method != SlopeMode.Disabled) track.SlopeCalc( slopeOpts );
				dgvTrack.RowCount = track.Count;
			}
			dgvTrack.ClearSelection();
			dgvTrack.AutoResizeColumns( DataGridViewAutoSizeColumnsMode.DisplayedCells );
			dgvTrack.Invalidate();
			trDisplay.SetTrack( track );
			ZgSetTrack( track );

			// Split, auto-split and sorting change the set, so the selector is rebuilt from it.
			cbTrackNo.SelectedIndexChanged -= cbTrackNo_SelectedIndexChanged;
			cbTrackNo.Items.Clear();
			if (ts != null)
			{
				for (int i = 1; i <= ts.Count; i++)
				{
					cbTrackNo.Items.Add( i );
					if (ts[i - 1] == track) cbTrackNo.SelectedIndex = i - 1;
				}
				tbTrackFilename.Text = ts.Filename;
				tbTrackFormat.Text = ts.Format.ToString();
			}
			cbTrackNo.SelectedIndexChanged += cbTrackNo_SelectedIndexChanged;

			// Filling the comment is no edit, so its handler is off meanwhile.
			tbTrackComment.TextChanged -= tbComment_TextChanged;
			tbTrackComment.Text = track != null ? track.Comment : "";
			tbTrackComment.TextChanged += tbComment_TextChanged;
			tbTrackCommentRemaining.Text = (300 - new UnicodeEncoding().GetByteCount( tbTrackComment.Text )).ToString();
			tbTrackTZ.Text = track != null ? TzOffsetStr( track.TimeZoneOffset ) : "";

			DgvEndUpdate();
		}

		/// <summary>
		/// Enables the controls from the state: device buttons follow the port, file buttons the
		/// loaded set, track and point buttons the current track and the grid selection.
		/// </summary>
		private void UpdateFields()
		{
			bool devOpen = evmetix != null && evmetix.IsOpen;
			bool hasSet = ts != null && ts.Count > 0;
			bool hasTrack = curTrack != null && curTrack.Count > 0;
			int selCount = dgvTrack.SelectedRows.Count;

			btnReadFromDevice.Enabled = devOpen;
			btnClearDataOnDevice.Enabled = devOpen;

			btnFileSave.Enabled = fileSaveNeeded && hasSet && ts.Filename != "" && ts.Format != TrackFormat.Unset;
			btnFileSaveAs.Enabled = hasSet;
			btnFileSaveAsAllTracks.Enabled = hasSet;
			btnSaveAllTracksAsFiles.Enabled = hasSet;

			btnPhotoTool.Enabled = hasTrack;
			photoToolToolStripMenuItem1.Enabled = hasTrack;
			createKMZFileToolStripMenuItem1.Enabled = hasTrack;
			btnGuessTimezoneForTrack.Enabled = hasTrack;
			btnFilter.Enabled = hasTrack;
			btnAutoSplitTrack.Enabled = hasTrack;
			btnChangeAltitude.Enabled = hasTrack;
			btnCorrectTimestamps.Enabled = hasTrack;
			tbTrackComment.Enabled = hasTrack;
			tbTrackTZ.Enabled = hasTrack;

			btnDeselectAll.Enabled = hasTrack && selCount > 0;
			btnDeleteSelectedPoints.Enabled = hasTrack && selCount > 0;
			btnSplitTrack.Enabled = hasTrack && selCount == 1;
			btnAddItpBefore.Enabled = hasTrack && selCount == 1;
			btnAddItpAfter.Enabled = hasTrack && selCount == 1;
		}

		/// <summary>
		/// Loads the current track as a map page into the browser, when the map is used.
		/// </summary>
		private void UpdateGoogle()
		{
			if (googleMaps == null || ts == null || curTrack == null) return;
			int trIdx = -1;
			for (int i = 0; i < ts.Count; i++)
				if (ts[i] == curTrack) trIdx = i;
			try
			{
				MemoryStream ms = new MemoryStream();
				if (FileHTML_GM.Encode( ms, ts, trIdx ))
					googleMaps.DocumentText = Encoding.UTF8.GetString( ms.ToArray() );
			}
			catch (Exception ex)
			{
				tsStatusText.Text = Lang.LocStr( cls, "Cannot show the track on the map:", "Cannot show the track on the map:" ) + " " + ex.Message;
			}
		}

		/// <summary>
		/// Offset as "+hh:mm" or "-hh:mm", which tbTZ_KeyDown reads back.
		/// </summary>
		private static string TzOffsetStr( TimeSpan offset )
		{
			return (offset < TimeSpan.Zero ? "-" : "+") + Math.Abs( offset.Hours ).ToString( "d2" ) + ":" + Math.Abs( offset.Minutes ).ToString( "d2" );
		}

		#endregion

		#region Grid

		private void DgvBeginUpdate()
		{
			dgvUpdateLevel++;
		}

		private void DgvEndUpdate()
		{
			if (--dgvUpdateLevel <= 0)
			{
				dgvUpdateLevel = 0;
				DgvSelectionChanged();
			}
		}

		/// <summary>
		/// The selected trackpoints in track order.
		/// </summary>
		private List<TrackPoint> DgvSelectedTPs()
		{
			List<TrackPoint> sel = new List<TrackPoint>();
			if (curTrack == null) return sel;
			foreach (DataGridViewRow row in dgvTrack.SelectedRows)
				if (row.Index >= 0 && row.Index < curTrack.Count) sel.Add( curTrack[row.Index] );
			sel.Sort( delegate( TrackPoint a, TrackPoint b ) { return a.Index.CompareTo( b.Index ); } );
			return sel;
		}

		/// <summary>
		/// Shows the grid selection on the plot and the charts, and the statistics of the selected
		/// range (or of the whole track) in the status line.
		/// </summary>
		private void DgvSelectionChanged()
		{
			List<TrackPoint> sel = DgvSelectedTPs();
			trDisplay.SetSelectedPoints( sel );
			ZgShowPoints( sel.Count > 0 ? sel[0] : null );

			if (curTrack != null && curTrack.Count > 0)
			{
				int first = sel.Count > 1 ? sel[0].Index : 0;
				int last = sel.Count > 1 ? sel[sel.Count - 1].Index : curTrack.Count - 1;
				TrackStat st = curTrack.GetStat( first, last );
				tsStatusText.Text = string.Format( Lang.LocStr( cls, "TP {0}-{1} ({2} selected): distance {3:0.000} km, duration {4}, moving {5}, up {6:0} m, down {7:0} m",
					"TP {0}-{1} ({2} selected): distance {3:0.000} km, duration {4}, moving {5}, up {6:0} m, down {7:0} m" ),
					first, last, sel.Count, st.Distance / 1000.0, st.Duration, TimeSpan.FromSeconds( Math.Round( st.MovingTime.TotalSeconds ) ), st.AltUp, st.AltDown );
			}
			UpdateFields();
		}

		/// <summary>
		/// Deletes the selected trackpoints; a track is never emptied.
		/// </summary>
		private void DgvDeleteSelectedTP()
		{
			List<TrackPoint> sel = DgvSelectedTPs();
			if (sel.Count <= 0 || sel.Count >= curTrack.Count) return;

			curTrack.DelPoints( sel );
			fileSaveNeeded = true;
			ReLoadTrack( curTrack );
			UpdateGoogle();
		}

		/// <summary>
		/// One grid column per checked entry of trackColumns, in its order.
		/// </summary>
		private void DgvUpdateColumns()
		{
			dgvTrack.Columns.Clear();
			foreach (TrackCol tc in trackColumns)
			{
				if (tc.IsChecked) dgvTrack.Columns.Add( DgvCreateColumn( tc.Type ) );
			}
		}

		/// <summary>
		/// Inserts a point halfway between the selected point and its predecessor (before) or
		/// successor (after), and selects it.
		/// </summary>
		private void DgvAddInterpolatedTrackPoint( bool before )
		{
			if (curTrack == null || dgvTrack.SelectedRows.Count != 1) return;
			int prevIdx = dgvTrack.SelectedRows[0].Index - (before ? 1 : 0);
			int newIdx = prevIdx + 1;
			if (prevIdx < 0 || newIdx >= curTrack.Count) return;

			TrackPoint prev = curTrack[prevIdx];
			TrackPoint tp = TrackPoint.CreateInterpolated( curTrack[0], prev, prev, curTrack[newIdx], 0.5, newIdx );
			curTrack.AddPoint( newIdx, tp );
			fileSaveNeeded = true;
			ReLoadTrack( curTrack );
			UpdateGoogle();

			DgvBeginUpdate();
			dgvTrack.ClearSelection();
			dgvTrack.Rows[newIdx].Selected = true;
			DgvEndUpdate();
			SetPositionToTP( newIdx );
		}

		private void SetPositionToTP( int tpIdx )
		{
			if (tpIdx >= 0 && tpIdx < dgvTrack.RowCount && dgvTrack.DisplayedRowCount( false ) > 0)
				dgvTrack.FirstDisplayedScrollingRowIndex = tpIdx;
		}

		/// <summary>
		/// Value of a numeric column; false when the point has no valid value for it.
		/// </summary>
		private static bool ColValue( TrackPoint tp, TrackColType type, out double v )
		{
			TrackPoint.TpAttributes a;
			switch (type)
			{
				case TrackColType.Index: v = tp.Index; return true;
				case TrackColType.Altitude: v = tp.Altitude; a = TrackPoint.TpAttributes.Altitude; break;
				case TrackColType.BaroAlt: v = tp.AltBaro; a = TrackPoint.TpAttributes.BaroAlt; break;
				case TrackColType.TimeDeltaRel: v = tp.TimeDeltaRel.TotalSeconds; a = TrackPoint.TpAttributes.TimeDeltaRel; break;
				case TrackColType.DistRel: v = tp.DistRel; a = TrackPoint.TpAttributes.DistRel; break;
				case TrackColType.DistAbs: v = tp.DistAbs; a = TrackPoint.TpAttributes.DistAbs; break;
				case TrackColType.SpeedRel: v = tp.SpeedRel; a = TrackPoint.TpAttributes.SpeedRel; break;
				case TrackColType.SpeedOrig: v = tp.SpeedOrig; a = TrackPoint.TpAttributes.SpeedOrig; break;
				case TrackColType.AccRel: v = tp.AccRel; a = TrackPoint.TpAttributes.AccRel; break;
				case TrackColType.DistVert: v = tp.DistVert; a = TrackPoint.TpAttributes.DistVert; break;
				case TrackColType.SpeedVert: v = tp.SpeedVert; a = TrackPoint.TpAttributes.SpeedVert; break;
				case TrackColType.AccVert: v = tp.AccVert; a = TrackPoint.TpAttributes.AccVert; break;
				case TrackColType.Course: v = tp.Course; a = TrackPoint.TpAttributes.Course; break;
				case TrackColType.Slope: v = tp.Slope; a = TrackPoint.TpAttributes.Slope; break;
				case TrackColType.Temperature: v = tp.Temperature; a = TrackPoint.TpAttributes.Temperature; break;
				case TrackColType.Pressure: v = tp.Pressure; a = TrackPoint.TpAttributes.Pressure; break;
				case TrackColType.HeartRate: v = tp.HeartRate; a = TrackPoint.TpAttributes.HeartRate; break;
				case TrackColType.SatsInView: v = tp.SatsInView; a = TrackPoint.TpAttributes.SatsInView; break;
				case TrackColType.SatsInUse: v = tp.SatsInUse; a = TrackPoint.TpAttributes.SatsInUse; break;
				case TrackColType.PDOP: v = tp.Pdop; a = TrackPoint.TpAttributes.PDOP; break;
				case TrackColType.HDOP: v = tp.Hdop; a = TrackPoint.TpAttributes.HDOP; break;
				case TrackColType.VDOP: v = tp.Vdop; a = TrackPoint.TpAttributes.VDOP; break;
				case TrackColType.Geoid: v = tp.Geoid; a = TrackPoint.TpAttributes.Geoid; break;
				default: v = 0; return false;
			}
			return tp.Valid( a );
		}

		/// <summary>
		/// Virtual mode: the value of one cell, computed from curTrack[row] and the column's type.
		/// </summary>
		private void dgvTrack_CellValueNeeded( object sender, DataGridViewCellValueEventArgs e )
		{
			if (curTrack == null || e.RowIndex < 0 || e.RowIndex >= curTrack.Count) return;
			TrackPoint tp = curTrack[e.RowIndex];
			TrackColType type = (TrackColType) dgvTrack.Columns[e.ColumnIndex].Tag;
			bool hasPos = tp.Valid( TrackPoint.TpAttributes.Latitude | TrackPoint.TpAttributes.Longitude );
			bool hasTime = tp.Valid( TrackPoint.TpAttributes.DateTime );
			double v;

			switch (type)
			{
				case TrackColType.Waypoint: e.Value = tp.IsWaypoint; break;
				case TrackColType.Pause: e.Value = tp.Pause == TrackPoint.TpPause.None ? "" : tp.Pause.ToString(); break;
				case TrackColType.DateTime: e.Value = hasTime ? curTrack.DateTimeUtcToLocalStr( tp.DateTime, false ) : ""; break;
				case TrackColType.Date: e.Value = hasTime ? curTrack.DateUtcToLocalStr( tp.DateTime, false ) : ""; break;
				case TrackColType.Time: e.Value = hasTime ? curTrack.TimeUtcToLocalStr( tp.DateTime, false ) : ""; break;
				// UTM and MGRS give the whole position in the Latitude column, as FileCSV writes it.
				case TrackColType.Latitude:
					e.Value = !hasPos ? "" : posFormat == CoordFormat.UTM ? new UTM( tp.Pos ).ToString( UTM.UtmFormat.UTM_Spacy )
						: posFormat == CoordFormat.MGRS ? new UTM( tp.Pos ).ToString( UTM.UtmFormat.MGRS_Spacy ) : tp.Pos.LatString( posFormat );
					break;
				case TrackColType.Longitude: e.Value = hasPos && posFormat != CoordFormat.UTM && posFormat != CoordFormat.MGRS ? tp.Pos.LngString( posFormat ) : ""; break;
				case TrackColType.N_S: e.Value = hasPos ? (tp.Pos.Lat().Neg ? "S" : "N") : ""; break;
				case TrackColType.E_W: e.Value = hasPos ? (tp.Pos.Lng().Neg ? "W" : "E") : ""; break;
				case TrackColType.Name: e.Value = tp.Valid( TrackPoint.TpAttributes.Name ) ? tp.Name : ""; break;
				case TrackColType.FixMode: e.Value = tp.Valid( TrackPoint.TpAttributes.FixMode ) ? tp.FixMode.ToString() : ""; break;
				case TrackColType.SatsUsed:
					e.Value = tp.Valid( TrackPoint.TpAttributes.SatsUsed ) && tp.SatsUsed != null ? string.Join( ",", Array.ConvertAll( tp.SatsUsed, x => x.ToString() ) ) : "";
					break;
				default:
					e.Value = ColValue( tp, type, out v ) ? v.ToString( type == TrackColType.Index || type == TrackColType.HeartRate || type == TrackColType.SatsInView || type == TrackColType.SatsInUse ? "0" : "0.00" ) : "";
					break;
			}
		}

		/// <summary>
		/// Virtual mode: edits of the waypoint check box and the name reach the track here.
		/// </summary>
		private void dgvTrack_CellValuePushed( object sender, DataGridViewCellValueEventArgs e )
		{
			if (curTrack == null || e.RowIndex < 0 || e.RowIndex >= curTrack.Count) return;
			TrackPoint tp = curTrack[e.RowIndex];
			TrackColType type = (TrackColType) dgvTrack.Columns[e.ColumnIndex].Tag;
			if (type == TrackColType.Waypoint)
				tp.IsWaypoint = e.Value is bool && (bool) e.Value;
			else if (type == TrackColType.Name)
				tp.Name = e.Value == null ? "" : e.Value.ToString();
			else
				return;
			fileSaveNeeded = true;
			trDisplay.Invalidate();
			UpdateFields();
		}

		private void dgvTrack_SelectionChanged( object sender, EventArgs e )
		{
			if (dgvUpdateLevel <= 0 && !Disposing) DgvSelectionChanged();
		}

		#endregion

		#region Plot, selector and dialogs

		/// <summary>
		/// Points selected on the plot are selected in the grid.
		/// </summary>
		private void trDisplay_Change( object sender, TrDisplay.TrDisplayEventArgs args )
		{
			if (curTrack == null) return;
			int first = -1;
			DgvBeginUpdate();
			dgvTrack.ClearSelection();
			foreach (TrackPoint tp in args.SelectedPoints)
			{
				if (tp.Index < 0 || tp.Index >= dgvTrack.RowCount) continue;
				dgvTrack.Rows[tp.Index].Selected = true;
				if (first < 0 || tp.Index < first) first = tp.Index;
			}
			DgvEndUpdate();
			SetPositionToTP( first );
		}

		/// <summary>
		/// The Delete key on the plot deletes its selected points.
		/// </summary>
		private void trDisplay_TrackChanged( object sender, TrDisplay.TrDisplayEventArgs args )
		{
			if (curTrack == null || args.SelectedPoints.Count <= 0 || args.SelectedPoints.Count >= curTrack.Count) return;
			curTrack.DelPoints( args.SelectedPoints );
			fileSaveNeeded = true;
			ReLoadTrack( curTrack );
			UpdateGoogle();
		}

		private void cbTrackNo_SelectedIndexChanged( object sender, EventArgs e )
		{
			if (ts == null || cbTrackNo.SelectedItem == null) return;
			int trIdx = (int) cbTrackNo.SelectedItem - 1;
			if (trIdx < 0 || trIdx >= ts.Count || ts[trIdx] == curTrack) return;
			curTrack = ts[trIdx];
			ReLoadTrack( curTrack );
			UpdateGoogle();
		}

		/// <summary>
		/// The filter window has no owner: it cancels its own closing, which would stop an owner's
		/// close too.
		/// </summary>
		private void BtnFilter_Click( object sender, EventArgs e )
		{
			filterForm.Show();
			filterForm.Activate();
		}

		/// <summary>
		/// Changes altitudes of the whole track, the selection or the single selected point: by
		/// the change of the reference (first selected) point, to an absolute value, or between
		/// WGS84 and sea level with each point's geoid height.
		/// </summary>
		private void BtnChangeAltitude_Click( object sender, EventArgs e )
		{
			if (curTrack == null) return;
			List<TrackPoint> sel = DgvSelectedTPs();
			ChangeAltitude dlg = new ChangeAltitude();
			dlg.SetSelectedPointsCount( sel.Count );
			if (sel.Count > 0 && sel[0].Valid( TrackPoint.TpAttributes.Altitude ))
				dlg.SetRefAltitude( sel[0].Index, sel[0].Altitude );
			else
				dlg.SetRefAltitude( -1, Double.NaN );
			if (dlg.ShowDialog( this ) != DialogResult.OK) return;

			ChangeAltitudes( dlg.AdjustType == AltAdjustType.Track ? curTrack.TrackPoints : sel, dlg.AdjustMode, dlg.AbsAltitude, sel.Count > 0 ? sel[0].Altitude : 0 );
		}

		/// <summary>
		/// Applies an altitude change to the given points of the current track: the new altitude,
		/// the shift of the reference altitude to it, or the geoid height taken off or added.
		/// </summary>
		private void ChangeAltitudes( List<TrackPoint> tps, AltAdjustMode mode, double newAlt, double refAlt )
		{
			foreach (TrackPoint tp in tps)
			{
				switch (mode)
				{
					case AltAdjustMode.Absolute: tp.Altitude = newAlt; break;
					case AltAdjustMode.Delta: if (tp.Valid( TrackPoint.TpAttributes.Altitude )) tp.Altitude += newAlt - refAlt; break;
					case AltAdjustMode.WGS84ToMSL: if (tp.Valid( TrackPoint.TpAttributes.Altitude | TrackPoint.TpAttributes.Geoid )) tp.Altitude -= tp.Geoid; break;
					case AltAdjustMode.MSLToWGS84: if (tp.Valid( TrackPoint.TpAttributes.Altitude | TrackPoint.TpAttributes.Geoid )) tp.Altitude += tp.Geoid; break;
				}
			}
			// Vertical distance, speed and slope follow the altitude.
			for (int i = 0; i < curTrack.Count; i++)
				curTrack[i].CalcValues( i == 0 ? null : curTrack[i - 1] );
			fileSaveNeeded = true;
			ReLoadTrack( curTrack );
		}

		/// <summary>
		/// Spreads or thins out trackpoints that share a timestamp.
		/// </summary>
		private void BtnCorrectTimestamps_Click( object sender, EventArgs e )
		{
			if (curTrack == null) return;
			if (!curTrack.HasSameTimeStamps())
			{
				MessageBox.Show( Lang.LocStr( cls, "No trackpoints share a timestamp.", "No trackpoints share a timestamp." ), Text );
				return;
			}
			TsCorrectForm dlg = new TsCorrectForm();
			if (dlg.ShowDialog( this ) != DialogResult.OK) return;
			curTrack.CorrectTimestamps( dlg.Value() );
			fileSaveNeeded = true;
			ReLoadTrack( curTrack );
			UpdateGoogle();
		}

		/// <summary>
		/// Closes the floating map, the filter window and the chart windows, and keeps the grid's
		/// column order for the next time.
		/// </summary>
		private void TrackForm_FormClosed( object sender, FormClosedEventArgs e )
		{
			avGMControl1.CloseForce();
			filterForm.Dispose();
			foreach (Form f in zgForms)
				if (!f.IsDisposed) f.Close();

			TrackColList cols = new TrackColList();
			for (int i = 0; i < dgvTrack.Columns.Count; i++)
				foreach (DataGridViewColumn c in dgvTrack.Columns)
					if (c.DisplayIndex == i) cols.Add( (TrackColType) c.Tag, true );
			foreach (TrackCol tc in trackColumns)
				if (!cols.Contains( tc.Type )) cols.Add( tc.Type, false );
			OptionManager.SetVal( "TrackForm", "TrackListColumns", cols.ToString() );
		}

		#endregion

		#region Charts

		/// <summary>
		/// Moves the cursor of every curve of a chart to the given point, or hides it for null or
		/// a missing value.
		/// </summary>
		private void ZgShowPoints( ZedGraphControl zgc, TrackPoint tp )
		{
			foreach (GraphPane pane in zgc.MasterPane.PaneList)
			{
				foreach (CurveItem curve in pane.CurveList)
				{
					ZgAdapter za = curve.Tag as ZgAdapter;
					if (za == null) continue;
					PointPair pp = (tp != null && tp.Index < za.Count) ? za[tp.Index] : null;
					curve.IsVisible = pp != null && pp.Y != PointPair.Missing;
					if (curve.IsVisible)
					{
						curve.Points[0].X = pp.X;
						curve.Points[0].Y = pp.Y;
					}
				}
			}
			zgc.Invalidate();
		}

		/// <summary>
		/// One chart curve: label, track column, colour, right or left axis, pane (equal IDs share
		/// a pane, the lowest on top) and font size (10 when not positive).
		/// </summary>
		public class ZgOption
		{
			public string label;
			public TrackColType type;
			public Color color;
			public bool isY2Axis;
			public int paneID;
			public float fontSize;

			public ZgOption( string label, TrackColType type, Color color, bool isY2Axis, int paneID, float fontSize )
			{
				this.label = label;
				this.type = type;
				this.color = color;
				this.isY2Axis = isY2Axis;
				this.paneID = paneID;
				this.fontSize = fontSize > 0 ? fontSize : 10;
			}
		}

		/// <summary>
		/// One track column as a ZedGraph point list: X is the distance from the start, Y the
		/// column value, Missing where the point has none.
		/// </summary>
		public class ZgAdapter : IPointList
		{
			private Track track;
			private TrackColType type;

			public ZgAdapter( Track track, TrackColType type )
			{
				this.track = track;
				this.type = type;
			}

			public int Count
			{
				get { return track.Count; }
			}

			public PointPair this[int index]
			{
				get
				{
					TrackPoint tp = track[index];
					double v;
					return new PointPair( tp.DistAbs, ColValue( tp, type, out v ) ? v : PointPair.Missing );
				}
			}

			public object Clone()
			{
				return new ZgAdapter( track, type );
			}

			/// <summary>
			/// Range of the valid values; 0 and 0 when there is none.
			/// </summary>
			public void MinMaxValue( out double min, out double max )
			{
				min = Double.MaxValue;
				max = Double.MinValue;
				double v;
				foreach (TrackPoint tp in track)
				{
					if (!ColValue( tp, type, out v )) continue;
					min = Math.Min( min, v );
					max = Math.Max( max, v );
				}
				if (min > max) min = max = 0;
			}
		}

		#endregion
	}
}
