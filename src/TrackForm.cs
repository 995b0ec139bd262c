/*
 * Builds and drives a track view window. The constructors connect device events, load saved
 * settings or seed defaults, set up a virtual-mode point grid and an optional embedded map, then
 * select the first track of the given set and push it to every view. ZgSetTrack draws the altitude
 * and pressure charts. It turns a list of ZgOption entries into one pane per pane ID and one Y or
 * Y2 axis per option, adds a data curve plus a hidden cursor curve for each, and then lines up
 * axis widths across stacked panes. The zgForms list holds extra chart windows; track and point
 * updates are repeated on each of them, and closed ones are dropped on the next update.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Security.Permissions;
using System.IO;
using System.Windows.Forms;
using ZedGraph;

namespace IXRIMEX
{
	/// <summary>
	/// TrackForm: this form displays the information about a given track.
	/// </summary>
	public partial class TrackForm : Form
	{
		/// <summary>
		/// legacy constructor
		/// </summary>
		/// <param name="evmetix">Evmetix device</param>
		public TrackForm( EvmeTixDevice evmetix )
		{
			// InitializeComponent must run first because everything below uses designer-created
			// controls such as cbPosFormat, zg1, trDisplay and dgvTrack.
			InitializeComponent();

			// Opening and closing the device both just refresh the fields, so one handler serves
			// both events.
			evmetix.openDeviceCallback += new EventHandler( DeviceOpenCloseHandler );
			evmetix.closeDeviceCallback += new EventHandler( DeviceOpenCloseHandler );

			// The subscriptions are removed when the form closes so the device holds no reference
			// to this form and does not call UpdateFields on it afterwards. A new delegate with
			// the same target and method compares equal, so -= removes the one added above.
			this.FormClosed +=
				delegate( Object sender, FormClosedEventArgs e )
				{
					evmetix.openDeviceCallback -= new EventHandler( DeviceOpenCloseHandler );
					evmetix.closeDeviceCallback -= new EventHandler( DeviceOpenCloseHandler );
				};

			this.Text = this.Text + String.Format( " V{0} ({1})", Program.versionNumber, Program.versionDate );
			// The column layout comes from saved options, and UNDEF entries are removed so only
			// known column types reach the grid.
			trackColumns = new TrackColList( OptionManager.GetVal( "TrackForm", "TrackListColumns", "" ) );
			trackColumns.Remove( TrackColType.UNDEF );

			// Linux is detected by the existence of a /root directory; on Linux the embedded map
			// is never used.
			IsLinux = Directory.Exists( "/root" );

			this.evmetix = evmetix;
			curTrack = null;
			fileSaveNeeded = false;
			cbPosFormat.Items.Add( CoordFormat.DegMinSec );
			cbPosFormat.Items.Add( CoordFormat.DegMin );
			cbPosFormat.Items.Add( CoordFormat.Deg );
			cbPosFormat.Items.Add( CoordFormat.UTM );
			cbPosFormat.Items.Add( CoordFormat.MGRS );
			// Reading the saved format and writing it straight back stores the name produced by
			// ToOptionName, so a missing or empty setting is saved as whatever FromOptionName
			// returned for it.
			posFormat = CoordFormat.FromOptionName( OptionManager.GetVal( "Main", "posFormat", "" ) );
			cbPosFormat.SelectedItem = posFormat;
			OptionManager.SetVal( "Main", "posFormat", posFormat.ToOptionName() );

			// load definitions for gpsbabel
			List<string> definitions = OptionManager.GetVal( "TrackForm", "GPSbabelDefinitions", new List<string>() );
			// Defaults are seeded only when no definitions are stored, and a stored list with any
			// entries is left untouched. Each entry has three parts split by '|': a label, a file
			// pattern and an argument template with {0} and {1} placeholders.
			if (definitions.Count <= 0)
			{
				definitions.Add( "Data Logger iBlue747|.*|-t -i iblue747 -f \"{0}\" -o gpx -F \"{1}\"" );
				definitions.Add( "GNAV TRL M-241|.trl|-t -i gnav_trl -f \"{0}\" -o gpx -F \"{1}\"" );
				definitions.Add( "Holux Binary M-241|.*|-t -i m241-bin -f \"{0}\" -o gpx -F \"{1}\"" );
				definitions.Add( "MTK iBlue 747|.bin|-t -i mtk-bin -f \"{0}\" -o gpx -F \"{1}\"" );
				definitions.Add( "Navilink GT-11/GT-31|.*|-t -i navilink -f \"{0}\" -o gpx -F \"{1}\"" );
				definitions.Add( "NMEA 0183 sentences|.nmea|-t -i nmea -f \"{0}\" -o gpx -F \"{1}\"" );
                definitions.Add( "NAVILINK_SBP GT-11/GT-31|.sbp|-t -i sbp -f \"{0}\" -o gpx -F \"{1}\"" );
				OptionManager.SetVal( "TrackForm", "GPSbabelDefinitions", definitions );
			}

			// set contex menu constructor
			this.zg1.ContextMenuBuilder += new ZedGraphControl.ContextMenuBuilderEventHandler( ZgContextMenuBuilder );
			// curTrack is still null here, so the chart gets its axes from curOptions but no
			// curves; the second constructor draws again once a track is chosen.
			ZgSetTrack( curTrack );
			trDisplay.Change += new TrDisplay.TrDisplayEventHandler( trDisplay_Change );
			trDisplay.TrackChanged += new TrDisplay.TrDisplayEventHandler( trDisplay_TrackChanged );

			// setup dialog boxes
			filterForm = new FilterForm( CallbackFilter );

			// setup Google maps within web browser
			if (!IsLinux && OptionManager.GetVal( "Main", "UseGoogleMaps", true ))
			{
				// The map panel is shown only off Linux and when the UseGoogleMaps option (default
				// true) is set; otherwise googleMaps stays null and GoogleMapsSetup does nothing.
				googleMaps = avGMControl1.GmControl;
				splitContainer2.Panel2Collapsed = false;
			}
			else
			{
				googleMaps = null;
				splitContainer2.Panel2Collapsed = true;
 			}
			// The map control is docked into the right panel in both cases, even when that panel
			// is collapsed.
			avGMControl1.DockParent( splitContainer2.Panel2 );

			// setup data grid view for track coordinates
			DgvTrackSetup();

			// This must follow the googleMaps assignment above, since it only configures a
			// non-null browser.
			GoogleMapsSetup();
			UpdateFields();
			UpdateGoogle();
		}

		/// <summary>
		/// handler for opening and closing the evmetix device
		/// </summary>
		/// <param name="sender">sender who invoked the callback</param>
		/// <param name="e">event parameters</param>
		private void DeviceOpenCloseHandler( object sender, EventArgs e )
		{
			UpdateFields();
		}
		/// <summary>
		/// 	Googlemaps sometimes crashes the internal web browser control for internet explorer.
		///		Later version seems to work better.
		/// </summary>
		private void GoogleMapsSetup()
		{
			if (googleMaps != null)
			{
				// The browser is limited to showing the map: it has no scroll bars, no file drop,
				// and no browser context menu or shortcuts.
				googleMaps.ScrollBarsEnabled = false;
				googleMaps.AllowNavigation = true;
				googleMaps.AllowWebBrowserDrop = false;
				googleMaps.IsWebBrowserContextMenuEnabled = false;
				googleMaps.WebBrowserShortcutsEnabled = false;
				// ObjectForScripting exposes this form to script in the loaded page, so page
				// script can reach public members of TrackForm through window.external.
				googleMaps.ObjectForScripting = this;
			}
		}

		/// <summary>
		/// create a new DataGridViewColumn with a given type
		/// </summary>
		/// <param name="tcType">track iformation colimn type</param>
		/// <returns></returns>
		private DataGridViewColumn DgvCreateColumn( TrackColType tcType )
		{
			DataGridViewColumn col;
			// Only the Waypoint column is an editable check box and only Name is an editable text
			// column; all others are read-only text.
			if (tcType == TrackColType.Waypoint)
			{
				col = new DataGridViewCheckBoxColumn();
					col.ReadOnly = false;
			}
			else
			{
				col = new DataGridViewTextBoxColumn();
				if (tcType == TrackColType.Name)
				{
					col.ReadOnly = false;
				}
				else
				{
					col.ReadOnly = true;
				}
			}
			// The Tag keeps the TrackColType, so the data type can be recovered from the column
			// itself, which still holds after the user reorders columns.
			col.Name = TrackCol.TcName( tcType );
			col.HeaderText = TrackCol.TcName( tcType );
			col.Tag = tcType;
			// Sorting is off, which matters in virtual mode because the grid holds no values it
			// could sort.
			col.SortMode = DataGridViewColumnSortMode.NotSortable;
			// SatsUsed is left-aligned; every other column is right-aligned.
			if (tcType == TrackColType.SatsUsed)
			{
				col.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
			}
			else
			{
				col.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
			}
			return col;
		}

		/// <summary>
		/// set up the information table for track points
		/// </summary>
		private void DgvTrackSetup()
		{
			// In virtual mode the cells store no data, and every visible cell is fetched through
			// CellValueNeeded.
			dgvTrack.VirtualMode = true;
			dgvTrack.CellValueNeeded += new DataGridViewCellValueEventHandler( dgvTrack_CellValueNeeded );
			dgvTrack.UserDeletedRow += new DataGridViewRowEventHandler( dgvTrack_UserDeletedRow );
			dgvTrack.CurrentCellDirtyStateChanged += new EventHandler( dgvTrack_CurrentCellDirtyStateChanged );

			// Columns are built before the display settings below are applied and before the grid
			// is autosized.
			DgvUpdateColumns();

			dgvTrack.AutoGenerateColumns = false;
			dgvTrack.RowHeadersVisible = false;
			dgvTrack.AllowUserToResizeRows = false;
			dgvTrack.AllowUserToOrderColumns = true;
			dgvTrack.AllowUserToResizeColumns = true;

			dgvTrack.AutoResizeRows( DataGridViewAutoSizeRowsMode.DisplayedCells );
			dgvTrack.ColumnHeadersDefaultCellStyle.WrapMode = DataGridViewTriState.False;
			// Columns are sized to fit their headers only, with header wrapping off so each header
			// stays on one line.
			dgvTrack.AutoResizeColumns( DataGridViewAutoSizeColumnsMode.ColumnHeader );
		}
		/// <summary>
		/// constructor, displaying information about the track
		/// </summary>
		/// <param name="evmetix">Evmetix Device</param>
		/// <param name="showTracks">set of tracks</param>
		public TrackForm( EvmeTixDevice evmetix, TrackSet showTracks ) : this( evmetix )
		{

			// The legacy constructor has already run, so the form is fully set up with no track;
			// this part only selects one.
			ts = showTracks;
			cbTrackNo.Items.Clear();
			// A null or empty set leaves the form with no track and an empty track selector.
			if (ts == null || ts.Count <= 0)
			{
				return;
			}
		
			// The selector lists 1-based track numbers, and item k maps to ts[k - 1], so item 1
			// gives the first track.
			for (int i = 1; i <= ts.Count; i++) cbTrackNo.Items.Add( i );
			cbTrackNo.SelectedIndex = 0;
			if (cbTrackNo.SelectedItem != null)
			{
				curTrack = ts[(int) cbTrackNo.SelectedItem - 1];
			}
			Invalidate();
			// Statistics options are loaded into the track before it is reloaded, so the reload
			// uses the saved settings.
			curTrack.TrackStatOpts.FromOptions( OptionManager.Opts() );
			ReLoadTrack( curTrack );
			UpdateGoogle();
			ZgSetTrack( curTrack );
		}

		/// <summary>
		/// add context menu to the track form
		/// </summary>
		/// <param name="control">zedgraph control</param>
		/// <param name="menuStrip">the actual menu structure</param>
		/// <param name="mousePt">mouse point</param>
		/// <param name="objState">object state, unused</param>
		private void ZgContextMenuBuilder( ZedGraphControl control, ContextMenuStrip menuStrip, Point mousePt,
			ZedGraphControl.ContextMenuObjectState objState )
		{
			// ZedGraph's own menu items come first; this appends a separator, Options..., a second
			// separator and the separate-window item each time the menu is built.
			ToolStripSeparator tss = new ToolStripSeparator();
			menuStrip.Items.Add( tss );

			// show main options
			ToolStripMenuItem toolStripMenuItem = new ToolStripMenuItem();
			toolStripMenuItem.Name = "Options";
			toolStripMenuItem.Text = Lang.LocStr( cls, "Options...", "Options..." );
			toolStripMenuItem.Click += new EventHandler( OpenOptionDialog );
			menuStrip.Items.Add( toolStripMenuItem );

			tss = new ToolStripSeparator();
			menuStrip.Items.Add( tss );

			// another window
			toolStripMenuItem = new ToolStripMenuItem();
			toolStripMenuItem.Name = "Own window";
			toolStripMenuItem.Text = Lang.LocStr( cls, "Open as separate window...", "Open as separate window..." );
			toolStripMenuItem.Click += new EventHandler( OpenSeparateWindow );
			menuStrip.Items.Add( toolStripMenuItem );
		}

		/// <summary>
		/// shows the option dialog
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="args"></param>
		private void OpenOptionDialog( object sender, EventArgs args )
		{
			InfoDiaOpts iDiaOpts = new InfoDiaOpts();
			// The chart is redrawn only when the dialog returns OK.
			iDiaOpts.Options = curOptions;
			// reset the pane
			if (iDiaOpts.ShowDialog() == DialogResult.OK)
			{
				curOptions = iDiaOpts.Options;
				// Redrawing through this overload updates zg1 and every open separate window with
				// the new options.
				ZgSetTrack( curTrack, curOptions );
			}
		}

		/// <summary>
		/// opens the zedgraph control in a separate window
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="args"></param>
		private void OpenSeparateWindow( object sender, EventArgs args )
		{
			AvZedGraphControl zg = new AvZedGraphControl();
			// The name is built from the count of tracked windows, for example avzg-0 for the
			// first.
			zg.Name = "avzg-" + zgForms.Count;
			zg.BorderStyle = BorderStyle.Fixed3D;
			zg.Dock = DockStyle.Fill;
			zg.Location = new Point( 0, 0 );
			zg.Size = new System.Drawing.Size( 540, 390 );

			// create a new window to contain the zedgraph control
			Form dia = new Form();

			// make sure size is right
			dia.Controls.Add( zg );
			dia.ShowIcon = false;
			dia.Text = Lang.LocStr( cls, "Track Information Diagrams", "Track Information Diagrams" );

			// The window is shown before the chart is filled, so the layout in ZgSetTrack measures
			// the docked, visible control.
			dia.Show();
			// Remembering the window lets later track and point updates reach it; those updates
			// take the window's first control as its chart.
			zgForms.Add( dia );		// remember
			ZgSetTrack( zg, curTrack, curOptions );

		}

		/// <summary>
		/// double clicking opens the diagrams in a separate window
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void zg1_DoubleClick( object sender, EventArgs e )
		{
			// Double-click does the same as the separate-window menu item.
			OpenSeparateWindow( sender, e );
		}

		/// <summary>
		/// set track into the zedgraph control
		/// </summary>
		/// <param name="track"></param>
		private void ZgSetTrack( Track track )
		{
			// Uses curOptions, which hold the options last accepted in the dialog or the defaults
			// seeded by the three-argument overload.
			ZgSetTrack( track, curOptions );
		}

		/// <summary>
		/// set track into the zedgraph control
		/// </summary>
		/// <param name="track"></param>
		/// <param name="options">display options</param>
		private void ZgSetTrack( Track track, List<ZgOption> options )
		{
			ZgSetTrack( zg1, track, options );

			// update other zedgraph controls which might have been opened
			List<Form> removeMe = new List<Form>();
			// Closed windows are collected and removed after the loop, since removing from zgForms
			// while iterating over it would throw.
			foreach (var f in zgForms)
			{
				if (f.IsDisposed)
				{
					removeMe.Add( f );
				}
				else if (f.Controls[0] != null)
				{
					ZgSetTrack( (ZedGraphControl) f.Controls[0], track, options );
				}
			}
			foreach (var f in removeMe)
			{
				zgForms.Remove( f );
			}
		}

		/// <summary>
		/// create a new Master graph pane
		/// </summary>
		/// <param name="isSinglePane">makes the master pane surround a single child pane</param>
		/// <returns></returns>
		private GraphPane ZgNewPane( bool isSinglePane )
		{
			GraphPane gp;
			gp = new GraphPane();
			gp.IsFontsScaled = false;
						
			// Default axes and curves are cleared so the axis helpers create every axis, and the
			// index they return matches the curve's axis.
			gp.YAxisList.Clear(); gp.Y2AxisList.Clear(); gp.CurveList.Clear();		// to be on the safe side

			gp.Title.IsVisible = false;
			gp.Legend.IsVisible = false;
			
			gp.XAxis.Title.Text = Lang.LocStr( cls, "Distance (m)", "Distance (m)" );
			gp.XAxis.MajorGrid.IsVisible = true;
			gp.XAxis.MinorGrid.IsVisible = false;
			gp.Fill.IsVisible = false;

			// For stacked panes the X axis, border and margins are hidden here; ZgSetTrack shows
			// the X axis again on the bottom pane and adds a top margin to the first.
			if (isSinglePane == false)
			{
				gp.XAxis.Title.IsVisible = false;
				gp.XAxis.Scale.IsVisible = false;
				gp.Legend.IsVisible = false;
				gp.Border.IsVisible = false;
				gp.Title.IsVisible = false;
				gp.Margin.All = 0.0f;			// no pane before and after
			}

			return gp;
		}

		/// <summary>
		/// create a new YAxis
		/// </summary>
		/// <param name="pane">pane to be added</param>
		/// <param name="option">control options</param>
		/// <returns></returns>
		private int ZgNewYAxis( GraphPane pane, ZgOption option )
		{
			// create new axis and set it up
			YAxis yAxis = new YAxis();
			// The returned index is this axis's position in YAxisList and becomes the curve's
			// YAxisIndex.
			pane.YAxisList.Add( yAxis );
			yAxis.Scale.MinAuto = true;
			yAxis.Scale.MaxAuto = true;
			yAxis.Scale.MajorStepAuto = true;
			yAxis.Scale.Align = AlignP.Inside;
			// A grace of 0.1 pads the auto scale by 10% of the range at each end; ZgSetTrack
			// switches auto scaling off when it has track data.
			yAxis.Scale.MinGrace = 0.1f;
			yAxis.Scale.MaxGrace = 0.1f;
			yAxis.Scale.FontSpec.Size = option.fontSize;

			yAxis.IsVisible = true;
			yAxis.Title.Text = option.label;
			yAxis.Scale.FontSpec.FontColor = option.color;
			yAxis.Title.FontSpec.FontColor = option.color;
			yAxis.Title.FontSpec.Size = option.fontSize;
			yAxis.MajorTic.IsOpposite = false;
			yAxis.MinorTic.IsOpposite = false;
			yAxis.MajorGrid.IsVisible = true;
			yAxis.MinorGrid.IsVisible = false;
			yAxis.MajorGrid.IsZeroLine = false;

			// this is the new axis index
			return pane.YAxisList.Count - 1;
		}

		/// <summary>
		/// create a new Second YAxis
		/// </summary>
		/// <param name="pane">pane to be added</param>
		/// <param name="option">control options</param>
		/// <returns></returns>
		private int ZgNewY2Axis( GraphPane pane, ZgOption option )
		{
			// create new axis and set it up
			Y2Axis yAxis = new Y2Axis();
			// Same setup as ZgNewYAxis, but on the right side and indexed in Y2AxisList.
			pane.Y2AxisList.Add( yAxis );
			yAxis.Scale.MinAuto = true;
			yAxis.Scale.MaxAuto = true;
			yAxis.Scale.MajorStepAuto = true;
			yAxis.Scale.Align = AlignP.Inside;
			yAxis.Scale.MinGrace = 0.1f;
			yAxis.Scale.MaxGrace = 0.1f;
			yAxis.Scale.FontSpec.Size = option.fontSize;

			yAxis.IsVisible = true;
			yAxis.Title.Text = option.label;
			yAxis.Scale.FontSpec.FontColor = option.color;
			yAxis.Title.FontSpec.FontColor = option.color;
			yAxis.Title.FontSpec.Size = option.fontSize;			
			yAxis.MajorTic.IsOpposite = false;
			yAxis.MinorTic.IsOpposite = false;
			yAxis.MajorGrid.IsVisible = true;
			yAxis.MinorGrid.IsVisible = false;
			yAxis.MajorGrid.IsZeroLine = false;

			// this is the new axis index
			return pane.Y2AxisList.Count - 1;
		}

		/// <summary>
		/// Options with equal paneID share one pane. A single paneID draws on the control's
		/// GraphPane; several give stacked panes in one column with synchronized X axes, and a null
		/// track still builds axes but no curves.
		/// </summary>
		private void ZgSetTrack( ZedGraphControl zgc, Track track, List<ZgOption> options )
		{
			// With no options, default altitude and pressure entries are added to curOptions; both
			// use paneID 10, so they share one pane with pressure on the right axis.
			if (options.Count <= 0)
			{
				curOptions.Add( new ZgOption( Lang.LocStr( cls, "Altitude (m)", "Altitude (m)" ), TrackColType.Altitude, Color.Red, false, 10, -1 ) );
				curOptions.Add( new ZgOption( Lang.LocStr( cls, "Pressure (hPa)", "Pressure (hPa)" ), TrackColType.Pressure, Color.Blue, true, 10, -1 ) );
			}

			zgc.IsAutoScrollRange = true;
			zgc.IsScrollY2 = true;

			MasterPane masterPane = zgc.MasterPane;

			// number of rows needed
			SortedList<int, int> panes = new SortedList<int, int>();

			// see if we need the second y axis
			bool useY2 = false;

			// panes maps each paneID to its option count, and SortedList keeps the IDs ascending,
			// so the lowest ID is the top pane. For example, IDs 2, 0, 2 give {0:1, 2:2}: two
			// panes with ID 0 on top.
			foreach (var opt in options)
			{
				if (!panes.ContainsKey( opt.paneID ))
				{
					panes.Add( opt.paneID, 1 );
				}
				else
				{
					panes[opt.paneID]++;
				}

				if (opt.isY2Axis == true) useY2 = true;
			}

			// only a single pane?
			bool isSinglePane = (panes.Count <= 1);
			// A single pane reuses the control's GraphPane emptied of axes and curves, so the new
			// axes get indexes from 0.
			if (isSinglePane)
			{
				// only single YAxis
				zgc.GraphPane.YAxisList.Clear();
				zgc.GraphPane.Y2AxisList.Clear();
				zgc.GraphPane.CurveList.Clear();

				// we need no more panes
				zgc.MasterPane.PaneList.Clear();
			}
			else {
				// remove panes
				zgc.MasterPane.PaneList.Clear();
				// In stacked mode the gap between panes is zero so the bands touch, and only the
				// outer margin of 10 remains.
				masterPane.Margin.All = 10f;
				zgc.MasterPane.InnerPaneGap = 0.0f;
			}
			
			// now crete a sub pane for each set of graphs (which might form a band)
			int n = 0;
			// n counts the panes handled so far, equals i here, and marks the top pane (0) and the
			// bottom pane (panes.Count - 1).
			for (int i = 0; i < panes.Count; i++)
			{
				GraphPane thePane;
				if (isSinglePane && zgc.GraphPane != null)
				{
					thePane = zgc.GraphPane;
				}
				else if (!isSinglePane && n < zgc.MasterPane.PaneList.Count)
				{
					thePane = zgc.MasterPane.PaneList[n];
				}
				else
				{
					thePane = ZgNewPane( isSinglePane );
					if (isSinglePane)
					{
						zgc.GraphPane = thePane;
					}
				}

				int key = panes.Keys[i];
				int count = panes[key];

				// add a graph to the plot
				foreach (var opt in options)
				{
					// Only options whose paneID equals this pane's key are drawn here.
					if (key != opt.paneID) continue;

					// these are set and used in case there is such an axis
					YAxis yAxis = null;
					Y2Axis yAxis2 = null;
					int yAxisNew = 0;

					// x axis - same for all panes
					thePane.XAxis.Title.FontSpec.Size = opt.fontSize;
					// The X axis fonts end up following the last option drawn in the pane.
					thePane.XAxis.Title.FontSpec.FontColor = Color.Black;
					thePane.XAxis.Scale.FontSpec.Size = opt.fontSize;
					thePane.XAxis.Scale.FontSpec.FontColor = Color.Black;

					// which YAxis will be required?

					if (opt.isY2Axis == true)
					{
						// Each option gets its own new axis, so two left-side options in one pane
						// give two Y axes.
						yAxisNew = ZgNewY2Axis( thePane, opt );
						yAxis2 = thePane.Y2AxisList[yAxisNew];
					}
					else
					{
						yAxisNew = ZgNewYAxis( thePane, opt );
						yAxis = thePane.YAxisList[yAxisNew];
					}

					if (track != null)
					{
						// set the data
						ZgAdapter za = new ZgAdapter( track, opt.type );
						// The scale is fixed to the data range plus a tenth of it at each end. For
						// example, min 100 and max 300 give scl 20 and an axis from 80 to 320; a
						// flat series at 50 becomes max 51 and scl 0.1, giving 49.9 to 51.1.
						double min, max;
						za.MinMaxValue( out min, out max );
						if (max <= min) max = min + 1;
						double scl = (max - min) / 10.0;

						if (opt.isY2Axis == true)
						{
							yAxis2.Scale.MinAuto = false;
							yAxis2.Scale.Min = min - scl;
							yAxis2.Scale.MaxAuto = false;
							yAxis2.Scale.Max = max + scl;
						}
						else
						{
							yAxis.Scale.MinAuto = false;
							yAxis.Scale.Min = min - scl;
							yAxis.Scale.MaxAuto = false;
							yAxis.Scale.Max = max + scl;
						}

						// line with data
						LineItem curve = thePane.AddCurve( opt.label, za, opt.color, SymbolType.None );
						curve.Line.IsOptimizedDraw = false;
						curve.IsY2Axis = opt.isY2Axis;
						curve.YAxisIndex = yAxisNew;
						// The tag "Line" marks the data curve, while the cursor curve below
						// carries its ZgAdapter as its tag.
						curve.Tag = "Line";

						// add a cursor
						curve = thePane.AddCurve( "", new double[1], new double[1], opt.color, SymbolType.Circle );
						// The cursor is a one-point curve drawn as a filled circle in the option's
						// color on the same axis as its line, and it starts hidden.
						curve.Symbol.Size = 10.0f;
						curve.Symbol.Fill = new Fill( opt.color );
						curve.IsY2Axis = opt.isY2Axis;
						curve.YAxisIndex = yAxisNew;
						curve.Tag = za;
						curve.IsVisible = false;

						// only the bottom-most shows distance on the plot
						if (isSinglePane == false)
						{
							// The first pane gets a top margin of 20, and the last pane shows the
							// distance axis with a bottom margin of 10.
							if ((n == 0))
							{
								thePane.Margin.Top = 20.0f;
							}
							if (n >= (panes.Count - 1))
							{
								thePane.XAxis.Title.IsVisible = true;
								thePane.XAxis.Scale.IsVisible = true;
								thePane.Margin.Bottom = 10.0f;
							}

							// Below the top pane, the last label of each axis is skipped so it
							// does not collide with the pane above.
							if (n > 0)
							{
								if(thePane.YAxis != null)
									thePane.YAxis.Scale.IsSkipLastLabel = true;
								if(thePane.Y2Axis != null)
									thePane.Y2Axis.Scale.IsSkipLastLabel = true;
							}
						}

					}
				}

				// additional adjustment
				if (isSinglePane == false)
				{
					// panes without a second Y axis get one mirroring the first Y axis
					if ((useY2 == true) && (thePane.Y2AxisList.Count <= 0))
					{
						// A pane with no right axis gets one built from the first option's font
						// and color, showing the left axis title, so every stacked pane has the
						// same right-side layout. The pane must have at least one left axis.
						int axisNew = ZgNewY2Axis( thePane, options[0] );
						thePane.Y2AxisList[axisNew].Scale.MinAuto = true;
						thePane.Y2AxisList[axisNew].Scale.MaxAuto = true;
						thePane.Y2AxisList[axisNew].Scale.Min = thePane.YAxisList[0].Scale.Min;
						thePane.Y2AxisList[axisNew].Scale.Max = thePane.YAxisList[0].Scale.Max;
						thePane.Y2AxisList[axisNew].MajorGrid.IsVisible = false;
						thePane.Y2AxisList[axisNew].MinorGrid.IsVisible = false;
						thePane.Y2AxisList[axisNew].Scale.IsVisible = true;
						thePane.Y2AxisList[axisNew].Title.IsVisible = true;
						thePane.Y2AxisList[axisNew].Title.Text = thePane.YAxisList[0].Title.Text;
					}

					// Panes are added in ascending paneID order, which sets their top-to-bottom
					// order in the column.
					zgc.MasterPane.Add( thePane );
				}

				n++;
			}
			// Layout the GraphPanes
			if (isSinglePane)
			{
				if (zgc.GraphPane != null)
				{
					// get graphics handle of control
					using (Graphics g = zgc.CreateGraphics())
					{
						zgc.GraphPane.ReSize( g, new RectangleF( 0.0f, 0.0f, zgc.Width, zgc.Height ) );
					}
				}
			}
			else
			{
				// calculate needed space for axes and make sure they have space
				float maxLspace = 0;
				// Each pane's left and right axis widths are measured and the widest totals are
				// kept, so every stacked pane reserves the same space and the plot areas line up.
				int maxLaxes = 0;
				float maxRspace = 0;
				int maxRaxes = 0;

				foreach (GraphPane pane in zgc.MasterPane.PaneList)
				{
					float lSpace = 0;
					foreach (YAxis axis in pane.YAxisList)
					{
						using (Graphics g = zgc.CreateGraphics())
						{
							float width = axis.CalcSpace( g, pane, pane.CalcScaleFactor(), out float fixedSpace );
							lSpace += width + axis.AxisGap;
						}
					}
					maxLspace = Math.Max( maxLspace, lSpace );
					maxLaxes = Math.Max( maxLaxes, pane.YAxisList.Count );

					float rSpace = 0;
					foreach (Y2Axis axis in pane.Y2AxisList)
					{
						using (Graphics g = zgc.CreateGraphics())
						{
							float width = axis.CalcSpace( g, pane, pane.CalcScaleFactor(), out float fixedSpace );
							rSpace += width + axis.AxisGap;
						}
					}
					maxRspace = Math.Max( maxRspace, rSpace );
					maxRaxes = Math.Max( maxRaxes, pane.Y2AxisList.Count );

				}

				foreach (GraphPane pane in zgc.MasterPane.PaneList)
				{
					foreach (YAxis axis in pane.YAxisList)
					{
						// Each axis gets twice the widest total divided by the pane's axis count.
						// For example, maxLspace 60 with two left axes gives each a MinSpace of
						// 60, and with one axis gives 120.
						axis.MinSpace = 2.0f * maxLspace / pane.YAxisList.Count;
					}
					foreach (Y2Axis axis in pane.Y2AxisList)
					{
						axis.MinSpace = 2.0f * maxRspace / pane.Y2AxisList.Count;
					}
				}

				// set the data for GDI
				using (Graphics g = zgc.CreateGraphics())
				{
					// Panes are sized to the control before AxisChange and SetLayout split the
					// area into a single column.
					zgc.MasterPane.ReSize( g, new RectangleF( 0.0f, 0.0f, zgc.Width, zgc.Height ) );
				}

				zgc.MasterPane.AxisChange();
				using (Graphics g = zgc.CreateGraphics())
				{
					zgc.MasterPane.SetLayout( g, PaneLayout.SingleColumn );
					zgc.AxisChange();
					zgc.IsAutoScrollRange = true;
					zgc.IsShowHScrollBar = true;
					zgc.IsShowVScrollBar = true;
					// Synchronized X axes make zooming or panning one pane move the distance range
					// of all panes.
					zgc.IsSynchronizeXAxes = true;
				}
			}

			// finally ready for display
			zgc.AxisChange();
			zgc.Invalidate();
		}

		private void ZgShowPoints( TrackPoint tp )
		{
			// Follows the same pattern as ZgSetTrack: the main chart first, then each open window,
			// with closed windows dropped after the loop.
			ZgShowPoints( zg1, tp );

			// update other zedgraph controls which might have been opened
			List<Form> removeMe = new List<Form>();
			foreach (var f in zgForms)
			{
				if (f.IsDisposed)
				{
					removeMe.Add( f );
				}
				else if (f.Controls[0] != null)
				{
					ZgShowPoints( (ZedGraphControl) f.Controls[0], tp );
				}
			}
			foreach (var f in removeMe)
			{
				zgForms.Remove( f );
			}
		}

	}
}
