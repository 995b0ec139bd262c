/*
 * Plots a GPS track on a chart and lets the user inspect, select and delete its points. A shared
 * CoordSystem maps longitude (X) and latitude (Y) values to pixels inside a margin-inset track
 * area. Each paint draws the axes with labels, then the track, and rebuilds a pixel-to-point
 * lookup table that hover, click and rubber-band selection later search. Key handlers keep the
 * held modifier keys in curModKeys, and each mouse press snapshots them; that snapshot decides
 * whether a left drag selects or pans. Selection changes are reported through Change, while Delete
 * hands the selected points to TrackChanged and only clears the selection here. Every change to
 * the view or the selection ends in Invalidate so the next paint shows it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace IXRIMEX
{
    /// <summary>
    /// Keeps all view state here: the coordinate mapping, the current track, the selection, the
    /// hovered point and the drag and pan state.
    /// </summary>
    public class TrDisplay : Control, IDisposable
    {
        /// <summary>
        /// Carries the selection to Change and TrackChanged handlers.
        /// </summary>
        public class TrDisplayEventArgs : EventArgs
        {
            private List<TrackPoint> selPoints;

            public TrDisplayEventArgs(List<TrackPoint> tpl)
            {
                // Copies the list, so later edits to the control's selection, such as the clear
                // right after a Delete event, do not alter what a handler received.
                selPoints = new List<TrackPoint>(tpl);
            }

            public List<TrackPoint> SelectedPoints
            {
                get { return selPoints; }
                // Replaces the copy; the control never reads this back.
                set { selPoints = value; }
            }
        }

        public delegate void TrDisplayEventHandler(object source, TrDisplayEventArgs args);

        /// <summary>
        /// Raised after a click or drag selection, a step to another point and any right-button
        /// press, always with a copy of the current selection.
        /// </summary>
        public event TrDisplayEventHandler Change;
        /// <summary>
        /// Raised by the Delete key with the selected points; this control does not change the
        /// track itself.
        /// </summary>
        public event TrDisplayEventHandler TrackChanged;

        private CoordSystem coord;
        private Track track;
        /// <summary>
        /// Points are kept in the order they were added; Ctrl-click removes one and plain selection
        /// replaces them all.
        /// </summary>
        private List<TrackPoint> selPoints;
        /// <summary>
        /// Point under the mouse while no button is held; painted with a green ring and shown in
        /// the tooltip.
        /// </summary>
        private TrackPoint curPoint;

        private ToolTip trackTip;
        private Dragging dragging;

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Held-modifier flags; the rest of the code compares whole values with ==, so Shift+Ctrl
        /// matches neither SHIFT nor CTRL.
        /// </summary>
        [Flags]
        private enum ModKey
        {
            NONE = 0,
            SHIFT = 0x1,
            CTRL = 0x2,
            ALT = 0x4
        }

        private CoordFormat posFormat = CoordFormat.Deg;

        /// <summary>
        /// Margins between the client edge and the framed track area; the wide left and bottom
        /// margins hold the axis labels.
        /// </summary>
        private int topMargin = 5;
        private int rightMargin = 5;
        private int bottomMargin = 30;
        private int leftMargin = 100;

        /// <summary>
        /// Tick lengths in pixels, the pixel spacing between ticks (stepInterval) and how many
        /// ticks make one labelled long tick (longInterval).
        /// </summary>
        private int smallLine = 2;
        private int longLine = 5;
        private int longInterval = 5;
        private int stepInterval = 15;

        /// <summary>
        /// Live modifier state, updated by key down and key up.
        /// </summary>
        ModKey curModKeys;
        /// <summary>
        /// Initial zoom passed to the coordinate system when a track is set.
        /// </summary>
        float initZoomX = 90;
        float initZoomY = 90;

        Brush brushBackground;
        Brush brushNormalPoint, brushWayPoint;
        Pen penPoint, penCurPoint, penSelPoint, penWayPoint, penLine, penAxis;
        Brush axisFontColor, meterFontColor;
        Pen penDashes;
        Font fontLabel;
        /// <summary>
        /// Saved at each mouse press so later handlers can read its button and location;
        /// double-click recenters on that location.
        /// </summary>
        MouseEventArgs mouseDownEventArg;
        /// <summary>
        /// Snapshot of curModKeys at the last mouse press; drag, pan and wheel zoom test this
        /// rather than the live keys.
        /// </summary>
        ModKey mouseDownModKeys;

        /// <summary>
        /// Lets boxed Point keys hash by value in the lookup table; equality falls back to Point's
        /// own value comparison.
        /// </summary>
        private class ComparerPoint : IEqualityComparer
        {
            bool IEqualityComparer.Equals(object x, object y)
            {
                return x.Equals(y);
            }

            int IEqualityComparer.GetHashCode(object obj)
            {
                Point pt = (Point)obj;
                // Example: (3, 2) hashes to 3 + 2 * 10000 = 20003; distinct points may share a
                // hash, and Equals still tells them apart.
                return pt.X + pt.Y * 10000;
            }
        }

        /// <summary>
        /// Maps each rounded pixel position to an inner Hashtable of track points keyed by
        /// TrackPoint.Index. DrawTrack rebuilds it on every paint, so hit tests always use the last
        /// painted layout.
        /// </summary>
        Hashtable pointToTpDict = new Hashtable(new ComparerPoint());

        private void DictClear()
        {
            pointToTpDict.Clear();
        }

        /// <summary>
        /// Several track points can fall on one pixel; keying the inner table by index keeps one
        /// entry per point, so adding the same point again replaces it.
        /// </summary>
        private void DictAdd(Point pt, TrackPoint tp)
        {
            if (pointToTpDict.ContainsKey(pt))
            {
                Hashtable curHash = (Hashtable)pointToTpDict[pt];
                curHash[tp.Index] = tp;
            }
            else
            {
                Hashtable curHash = new Hashtable();
                curHash[tp.Index] = tp;
                pointToTpDict[pt] = curHash;
            }
        }

        private void DictAdd(PointF pf, TrackPoint tp)
        {
            // Rounds to the nearest pixel, e.g. (10.6, 4.4) becomes (11, 4).
            Point pt = new Point((int)Math.Round(pf.X), (int)Math.Round(pf.Y));
            DictAdd(pt, tp);
        }

        /// <summary>
        /// Scans every key in the table and gathers the points of each pixel within a square of
        /// plus or minus tolerance pixels around pt. Hashtable order is unspecified, so callers
        /// taking the first entry get any one of the nearby points.
        /// </summary>
        private List<TrackPoint> DictFind(Point pt, int tolerance)
        {
            List<TrackPoint> retval = new List<TrackPoint>();

            foreach (Point testPt in pointToTpDict.Keys)
            {
                if (Math.Abs(testPt.X - pt.X) <= tolerance &&
                    Math.Abs(testPt.Y - pt.Y) <= tolerance)
                {
                    Hashtable curHash = (Hashtable)pointToTpDict[testPt];
                    foreach (var tp in curHash.Values)
                    {
                        retval.Add((TrackPoint)tp);
                    }
                }
            }
            // Returns null rather than an empty list when nothing is near.
            return retval.Count > 0 ? retval : null;
        }

        public TrDisplay()
            : base()
        {
            InitializeComponent();

            // User painting with double buffering keeps the full repaint on every Invalidate from
            // flickering.
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);

            track = null;
            coord = new CoordSystem();
            selPoints = new List<TrackPoint>();
            curPoint = null;

            dragging = new Dragging(this);
            curModKeys = ModKey.NONE;
            brushBackground = Brushes.White;
            brushNormalPoint = Brushes.Red;
            brushWayPoint = Brushes.Aquamarine; ;
            penPoint = Pens.Red;
            penSelPoint = Pens.Magenta;
            penCurPoint = Pens.Green;
            penWayPoint = Pens.Aquamarine;
            penLine = Pens.Blue;
            penAxis = Pens.Black;
            axisFontColor = Brushes.Black;
            meterFontColor = Brushes.Blue;
            penDashes = new Pen(Color.Gray);
            penDashes.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
            fontLabel = new Font("Arial", 7, FontStyle.Regular);

            initZoomX = 90;
            initZoomY = 90;

            // Maps the coordinate system's default value rectangle until a track supplies real
            // bounds.
            coord.SetOriginUL(TrackArea(ClientRectangle), coord.ValueRect, true);

            trackTip = new ToolTip();
        }

        protected virtual void OnChange(TrDisplayEventArgs args)
        {
            // Focus is taken after every selection notice, so keyboard stepping and Delete act on
            // this control next.
            if (Change != null)
                Change(this, args);

            Focus();
        }

        protected virtual void OnTrackChanged(TrDisplayEventArgs args)
        {
            if (TrackChanged != null)
                TrackChanged(this, args);

            Focus();
        }

        /// <summary>
        /// Replaces the track and resets the selection, the tooltip and the lookup table; a null
        /// track leaves only a blank chart after the repaint.
        /// </summary>
        public void SetTrack(Track newTrack)
        {
            track = newTrack;
            SelPointClear();
            curPoint = null;
            trackTip.Active = false;
            DictClear();
 
            if (track != null)
            {
                // Maps the track's bounding box, longitude as X and latitude as Y with the minimum
                // latitude as the rectangle's Y, into the track area at the initial zoom.
                coord.SetOriginUL(TrackArea(ClientRectangle),
                   new RectangleF((float)track.LngMin, (float)track.LatMin,
                                 (float)(track.LngMax - track.LngMin),
                                 (float)(track.LatMax - track.LatMin)),
                   true, initZoomX, initZoomY);

                // Centers the view on the box midpoint; e.g. longitudes 10 to 12 give a center
                // longitude of 10 + 2 / 2 = 11.
                coord.ShiftToMidPointValue(new PointF((float)(track.LngMin + (track.LngMax - track.LngMin) / 2.0),
                                                (float)(track.LatMin + (track.LatMax - track.LatMin) / 2.0)));

            }
            Invalidate();
        }

        public void SetPosFormat(CoordFormat posFormat)
        {
            // Any format other than the three listed falls back to decimal degrees.
            if (!(posFormat == CoordFormat.DegMinSec ||
                  posFormat == CoordFormat.DegMin ||
                  posFormat == CoordFormat.Deg))
                posFormat =  CoordFormat.Deg;
            this.posFormat = posFormat;
            Invalidate();
        }


        /// <summary>
        /// Adds track[tpIdx] to the existing selection without clearing it or repainting; a track
        /// must be set, since track is indexed directly.
        /// </summary>
        public void SetSelectedPoint(int tpIdx)
        {
            SelPointAdd(track[tpIdx]);
        }

        /// <summary>
        /// Replaces the whole selection; a null list just clears it, and duplicates in tpl are kept
        /// as given.
        /// </summary>
        public void SetSelectedPoints(List<TrackPoint> tpl)
        {
            SelPointClear();
            if (tpl != null)
            {
                foreach (TrackPoint tp in tpl)
                    SelPointAdd(tp);
            }
            Invalidate();
        }

        /// <summary>
        /// Appends only points not already selected, as judged by List.Contains; a null or empty
        /// list changes nothing and skips the repaint.
        /// </summary>
        public void AddSelectedPoints(List<TrackPoint> tpl)
        {
            if (tpl != null && tpl.Count > 0)
            {
                foreach (TrackPoint tp in tpl)
                {
                    if (!selPoints.Contains(tp))
                        SelPointAdd(tp);
                }
                Invalidate();
            }
        }
        
        /// <summary>
        /// Insets the given rectangle by the margins; e.g. a 300 x 150 client area gives a track
        /// area at (100, 5) of size 195 x 115. A view smaller than the margins yields a negative
        /// width or height.
        /// </summary>
        Rectangle TrackArea(Rectangle view)
        {
            Point p = new Point(view.X + this.leftMargin, view.Y + this.topMargin);
            Size s = new Size(view.Width - this.leftMargin - this.rightMargin, view.Height - this.topMargin - this.bottomMargin);
            return new Rectangle(p, s);
        }

        RectangleF TrackAreaF(Rectangle view)
        {
            Rectangle r = TrackArea(view);
            return new RectangleF(r.X, r.Y, r.Width, r.Height);
        }

        public override Size GetPreferredSize(Size szProposed)
        {
            return new Size(300, 150);
        }

        /// <summary>
        /// Keeps the current value rectangle and remaps it to the resized track area.
        /// </summary>
        protected override void OnResize(System.EventArgs e)
        {
            base.OnResize(e);
            if (this != null)
            {
                if (coord != null)
                    coord.SetOriginUL(TrackArea(ClientRectangle),
                                      coord.ValueRect, false);
                Invalidate();
            }
        }

        /// <summary>
        /// Walks along the bottom edge every stepInterval pixels, drawing short ticks and, every
        /// longInterval steps, a long tick with a dashed grid line and two labels. Example: X 100
        /// to 295 gives ticks at 100, 115, ... 295 (steps 0 to 13) and labels at 100, 175 and 250.
        /// </summary>
        void DrawXAxis(Graphics grfx, RectangleF rect)
        {
            Position lastPos = new Position();
            bool firstStep = true;
            int step = 0;
            for (float x = rect.X; x <= rect.X + rect.Width; x += stepInterval, step++)
            {
                // The dashed grid line is left out at the frame's own edges, where the border is
                // already drawn.
                if (x != rect.X && x != (rect.X + rect.Width) && (step % longInterval) == 0)
                    grfx.DrawLine(penDashes, x, rect.Y,
                                             x, rect.Y + rect.Height);

                grfx.DrawLine(penAxis, x, rect.Y + rect.Height,
                                  x, rect.Y + rect.Height + ((step % longInterval) == 0 ? longLine : smallLine));

                if (track != null && (step % longInterval) == 0)
                {
                    // Converts the tick pixel on the bottom edge back to a value; Position takes
                    // latitude first, so the Y value goes before the X value.
                    PointF p = coord.PointPixelToValue(new PointF(x, rect.Y + rect.Height));
                    Position curPos = new Position(p.Y, p.X);
                    String label = curPos.Lng().ToString(posFormat);
                    Size s = TextRenderer.MeasureText(grfx, label, this.fontLabel, new Size(Int32.MaxValue, Int32.MaxValue), TextFormatFlags.NoPadding);
                    grfx.DrawString(label, this.fontLabel, axisFontColor, x - s.Width / 2, rect.Y + rect.Height + longLine);
                    double dist;
                    // The first labelled tick is the reference and is never replaced, so each
                    // metre label gives the distance from the left edge, not from the previous
                    // tick.
                    if (firstStep)
                    {
                        lastPos = curPos;
                        firstStep = false;
                        dist = 0.0;
                    }
                    else
                    {
                        dist = lastPos.Distance(curPos);
                    }
                    label = dist.ToString("f1") + " m";
                    int h = s.Height;
                    s = TextRenderer.MeasureText(grfx, label, this.fontLabel, new Size(Int32.MaxValue, Int32.MaxValue), TextFormatFlags.NoPadding);
                    // The metre label goes on a second row, below the longitude label by that
                    // label's height.
                    grfx.DrawString(label, this.fontLabel, meterFontColor, x - s.Width / 2, rect.Y + rect.Height + longLine + h);
                }
            }
        }

        /// <summary>
        /// Same scheme as DrawXAxis but runs from the bottom edge upward, so the Y labels count
        /// distance from the bottom of the track area.
        /// </summary>
        void DrawYAxis(Graphics grfx, RectangleF rect)
        {
            Position lastPos = new Position();
            bool firstStep = true;
            int step = 0;
            for (float y = rect.Y + rect.Height; y >= rect.Y; y -= stepInterval, step++)
            {
                if (y != rect.Y && y != (rect.Y + rect.Height) && (step % longInterval) == 0)
                   grfx.DrawLine(penDashes, rect.X, y,
                                            rect.X + rect.Width, y);

                grfx.DrawLine(penAxis, rect.X - ((step % longInterval) == 0 ? longLine : smallLine), y,
                                  rect.X, y);

                if (track != null && (step % longInterval) == 0)
                {
                    PointF p = coord.PointPixelToValue(new PointF(rect.X, y));
                    Position curPos = new Position(p.Y, p.X);
                    String label = curPos.Lat().ToString(posFormat);
                    Size s = TextRenderer.MeasureText(grfx, label, this.fontLabel, new Size(Int32.MaxValue, Int32.MaxValue), TextFormatFlags.NoPadding);
                    grfx.DrawString(label, this.fontLabel, axisFontColor, rect.X - longLine - s.Width, y - s.Height / 2);

                    double dist;
                    if (firstStep)
                    {
                        lastPos = curPos;
                        firstStep = false;
                        dist = 0.0;
                    }
                    else
                    {
                        dist = lastPos.Distance(curPos);
                    }
                    label = dist.ToString("f1") + " m";
                    int w = s.Width;
                    int h = s.Height;
                    s = TextRenderer.MeasureText(grfx, label, this.fontLabel, new Size(Int32.MaxValue, Int32.MaxValue), TextFormatFlags.NoPadding);
                    // Right-aligns the metre label with the latitude label's width w. The
                    // zero-distance label at the bottom sits one text height above its latitude
                    // label, and the others sit one text height below theirs.
                    grfx.DrawString(label, this.fontLabel, meterFontColor, rect.X - longLine - w, y - s.Height / 2 - ((dist == 0.0) ? h : -h));
                }
            }
        }

        void DrawTrack(Graphics grfx, RectangleF rect)
        {
            if (track == null)
                return;

            // This clip stays on grfx after the method returns, so the rings OnPaint draws
            // afterwards are also clipped to the track area.
            using (Region clipRegion = new Region(new RectangleF(rect.X, rect.Y, rect.Width, rect.Height)))
                grfx.Clip = clipRegion;
            
            DictClear();
 
            // Holds (previous, current) pixel pairs, two entries per drawn segment, with one brush
            // per pair taken from the current point's waypoint flag.
            List<PointF> pointsF = new List<PointF>(track.Count * 2);
            List<Brush> brushes = new List<Brush>(track.Count);

            double minLineSeg = 0;
            PointF curPtF = new PointF();
            foreach (TrackPoint tp in track)
            {
                PointF newPtF = coord.PositionToPointPixel(tp.Pos);
                // Every point goes into the lookup table, even one that gets no segment below.
                DictAdd(newPtF, tp);
                // A segment is kept only when the point moves more than minLineSeg in both X and Y
                // from the previous point; a point sharing an exact X or Y pixel value with its
                // predecessor gets no segment and no dot of its own. Index 0 is skipped because
                // curPtF does not yet hold a real previous point.
                if (tp.Index > 0 && (Math.Abs(newPtF.X - curPtF.X) > minLineSeg && Math.Abs(newPtF.Y - curPtF.Y) > minLineSeg))
                {
                    pointsF.Add(curPtF);
                    pointsF.Add(newPtF);
                    brushes.Add(tp.IsWaypoint ? brushWayPoint : brushNormalPoint);
                }
                curPtF = newPtF;
            }

            // Segments
            try
            {
                float pointSize = 4;

                if (pointsF.Count > 0)
                    grfx.DrawLines(penLine, pointsF.ToArray());

                // Appends point 0 as a pair of its own after the lines are drawn, so it receives a
                // dot without adding a line.
                TrackPoint tp0 = track[0];
                PointF pt0F = coord.PositionToPointPixel(tp0.Pos);
                pointsF.Add(pt0F);
                pointsF.Add(pt0F);
                brushes.Add(tp0.IsWaypoint ? brushWayPoint : brushNormalPoint);

                // Dots go on the second entry of each pair, a 4-pixel circle in the matching
                // brush.
                for (int i = 0; i + 1 < pointsF.Count; i += 2)
                {
                    PointF ptF = pointsF[i + 1];
                    RectangleF rectF = new RectangleF(ptF.X - pointSize / 2, ptF.Y - pointSize / 2,
                                                      pointSize, pointSize);
                    grfx.FillEllipse(brushes[i / 2], rectF);
                }
            }
            catch (Exception)
            {
            }
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint(pe);

            Graphics grfx = pe.Graphics;
            Rectangle clientRect = this.ClientRectangle;

            grfx.FillRectangle(brushBackground, clientRect);
            ControlPaint.DrawBorder3D(grfx, clientRect, Border3DStyle.Sunken);

            RectangleF rect = TrackArea(clientRect);

            // Draws the frame first, then the axes, the track and the markers, so the markers
            // paint over the track.
            grfx.DrawRectangles(penAxis, new RectangleF[] { rect });

            DrawXAxis(grfx, rect);
            DrawYAxis(grfx, rect);
            DrawTrack(grfx, rect);

            if (curPoint != null)
            {
                RectangleF tpRect = SelPointRect(curPoint);
                // The hover ring is 15 + 6 = 21 pixels across, wider than the 15-pixel selection
                // ring, so a point that is both hovered and selected shows both rings.
                tpRect.Inflate(3, 3);
                if (rect.IntersectsWith(tpRect))
                {
                    // A 2-pixel pen is created for each ring and disposed right after use, since
                    // the stock pens have width 1.
                    Pen p = new Pen(penCurPoint.Color, 2);
                    try
                    {
                        grfx.DrawEllipse(p, tpRect);
                    }
                    finally
                    {
                        p.Dispose();
                    }
                }

                // The tooltip is shown again on every repaint while a point is hovered.
                ToolTipShow(curPoint);
            }
            foreach (TrackPoint tp in selPoints)
            {
                RectangleF tpRect = SelPointRect(tp);
                try
                {
                    if (rect.IntersectsWith(tpRect))
                    {
                        Pen p = new Pen(penSelPoint.Color, 2);
                        try
                        {
                            grfx.DrawEllipse(p, tpRect);
                        }
                        finally
                        {
                            p.Dispose();
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        void ToolTipHide()
        {
            trackTip.Active = false;
        }

        /// <summary>
        /// Shows point details only when the point's pixel lies inside the coordinate system's view
        /// rectangle.
        /// </summary>
        void ToolTipShow(TrackPoint tp)
        {
            PointF pt = coord.PositionToPointPixel(tp.Pos);
            // The tooltip sits 10 pixels right of and below the point, and its first line prints
            // this offset anchor position.
            Point p = new Point((int)pt.X + 10, (int)pt.Y + 10);
            if (coord.ViewRect.Contains(pt))
            {
                String text = String.Format("Point {0} @({1},{2})\n" +
                                            "Date: {3}\n" +
                                            "Latitude: {4}\n" +
                                            "Longitude: {5}\n" +
                                            "Altitude: {6} m\n" +
                                            "Rel. Time: {7} sec\n" +
                                            "Abs. Time: {8} sec\n" +
                                            "Rel. Dist: {9:f2} m\n" +
                                            "Abs. Dist: {10:f3} km\n" +
                                            "Rel. Speed: {11:f2} km/h\n" +
                                            "Abs. Speed: {12:f2} km/h",
                                            tp.Index, p.X, p.Y,
                                            track.DateTimeUtcToLocalStr(tp.DateTime, false),
                                            tp.Pos.LatString(posFormat),
                                            tp.Pos.LngString(posFormat),
                                            tp.Altitude, tp.TimeDeltaRel, tp.TimeDeltaAbs,
                                            tp.DistRel, tp.DistAbs / 1000.0,
                                            tp.SpeedRel, tp.SpeedAbs);

                trackTip.Active = true;
                trackTip.Show(text, this, p);
            }
        }
        
        protected override void OnDoubleClick(EventArgs e)
        {
            base.OnDoubleClick(e);
            if (track != null)
            {
                // A middle press already resets the view in OnMouseDown, so its double-click does
                // not also recenter.
                if (this.mouseDownEventArg.Button != MouseButtons.Middle)
                {
                    // Recenters the view on the pixel where the last press happened.
                    coord.ShiftToMidPointPixel(new PointF(this.mouseDownEventArg.Location.X,
                                                          this.mouseDownEventArg.Location.Y));
                    Invalidate();
                }
            }
         }

        void SelPointClear()
        {
            selPoints.Clear();
        }

        void SelPointAdd(TrackPoint tp)
        {
            selPoints.Add(tp);
        }

        List<TrackPoint> SelPointGet()
        {
            return selPoints;
        }

        /// <summary>
        /// Selection ring box: a 15-pixel square centered on the point's current pixel position.
        /// </summary>
        RectangleF SelPointRect(TrackPoint tp)
        {
            const float s = 15;
            PointF pt = coord.PositionToPointPixel(tp.Pos);
            return new RectangleF(pt.X - s / 2, pt.Y - s / 2, s, s);
        }

        /// <summary>
        /// Hit test for a mouse pixel: returns the points within 2 pixels of it, or null when there
        /// is no track, the pixel lies outside the view rectangle, or it is more than 5 pixels
        /// (converted to value units) outside the track's bounding box.
        /// </summary>
        List<TrackPoint> PointsAtPosition(Point pt)
        {
            if (track == null)
                return null;

            if (pt.X < coord.ViewRectX || pt.X > (coord.ViewRectX + coord.ViewRectWidth))
                return null;
            if (pt.Y < coord.ViewRectY || pt.Y > (coord.ViewRectY + coord.ViewRectHeight))
                return null;

            PointF pf = coord.PointPixelToValue(new PointF(pt.X, pt.Y));

            int delta = 5;
            if (pf.X < track.LngMin - coord.PixelXToValueX(delta) || pf.X > track.LngMax + coord.PixelXToValueX(delta))
                return null;
            if (pf.Y < track.LatMin - coord.PixelYToValueY(delta) || pf.Y > track.LatMax + coord.PixelYToValueY(delta))
                return null;

            // Tolerance 2 searches a 5 x 5 pixel square around the cursor; only this final miss
            // hides the tooltip.
            List<TrackPoint> tpl = DictFind(pt, 2);
            if (tpl == null || tpl.Count <= 0)
            {
                ToolTipHide();
                return null;
            }

            return tpl;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            mouseDownEventArg = e;
            // Resets the pan anchor so the first move of a new Shift drag does not jump.
            lastPt.X = -1;
            lastPt.Y = -1;

            mouseDownModKeys = curModKeys;

            if (e.Button == MouseButtons.Left)
            {
                List<TrackPoint> tpl = PointsAtPosition(e.Location);
                if (tpl != null)
                {
                    // Exactly Ctrl toggles the first point found; any other modifier state
                    // replaces the selection with it.
                    if (mouseDownModKeys == ModKey.CTRL)
                    {
                        if (selPoints.Contains(tpl[0]))
                            selPoints.Remove(tpl[0]);
                        else
                            SelPointAdd(tpl[0]);
                    }
                    else
                    {
                        SelPointClear();
                        SelPointAdd(tpl[0]);
                    }

                    OnChange(new TrDisplayEventArgs(SelPointGet()));
                    // Returns at once, so a press on a point only selects and does not start the
                    // other button handling.
                    return;
                }
            }
            else if (e.Button == MouseButtons.Middle)
            {
                if (track != null)
                {
                    // Middle press restores the coordinate system and recenters on the track's
                    // midpoint, the same as the Home key.
                    coord.Restore();
                    coord.ShiftToMidPointValue(new PointF((float)(track.LngMin + (track.LngMax - track.LngMin) / 2.0),
                                                    (float)(track.LatMin + (track.LatMax - track.LatMin) / 2.0)));
                    Invalidate();
                }
                return;
            }
            else if (e.Button == MouseButtons.Right)
            {
                OnChange(new TrDisplayEventArgs(SelPointGet()));
            }
        }

        /// <summary>
        /// Last mouse position while panning; -1 marks that no position has been recorded since the
        /// press.
        /// </summary>
        Point lastPt = new Point(-1, -1);

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (e.Button == MouseButtons.Left)
            {
                // Any press snapshot other than exactly Shift, including Shift+Ctrl, drives a
                // rubber band, and once a band is active it continues whatever the snapshot.
                if (mouseDownModKeys != ModKey.SHIFT || mouseDownModKeys == ModKey.CTRL
                    || dragging.State != Dragging.DragState.Inactive)
                {
                    Point pt = new Point();
                    // Clamps the band corner into the view rectangle, letting it reach one pixel
                    // past the right and bottom edges.
                    pt.X = Math.Max(e.X, (int)coord.ViewRectX);
                    pt.X = Math.Min(pt.X, (int)(coord.ViewRectX + coord.ViewRectWidth + 1));
                    pt.Y = Math.Max(e.Y, (int)coord.ViewRectY);
                    pt.Y = Math.Min(pt.Y, (int)(coord.ViewRectY + coord.ViewRectHeight + 1));

                    if (dragging.State == Dragging.DragState.Inactive)
                    {
                        dragging.Start(pt);
                    }
                    else if (dragging.State == Dragging.DragState.Active)
                        dragging.Continue(pt);
                }
                else if (mouseDownModKeys == ModKey.SHIFT)
                {
                    // Shift drag pans by the pixel movement since the last move. Example: moving
                    // from (200, 50) to (210, 60) gives deltaX = 200 - 210 = -10 and deltaY = 60 -
                    // 50 = 10, so X and Y are passed with opposite signs.
                    int deltaX = 0;
                    int deltaY = 0;

                    Cursor = Cursors.NoMove2D;

                    if (lastPt.X >= 0 && lastPt.Y >= 0)
                    {
                        deltaX = lastPt.X - e.X;
                        deltaY = e.Y - lastPt.Y;
                    }

                    if (deltaX != 0 || deltaY != 0)
                    {
                        coord.ShiftByPixel(new PointF(deltaX, deltaY));
                        Invalidate();
                    }
                    lastPt.X = e.X;
                    lastPt.Y = e.Y;
                }
            }
            else if (e.Button == MouseButtons.None)
            {
                // With no button held this is hover: a hit makes the first point found current and
                // repaints.
                if (track != null)
                {
                    List<TrackPoint> tpl = PointsAtPosition(e.Location);
                    if (tpl != null)
                    {
                        this.curPoint = tpl[0];
                        Invalidate();
                    }
                    else if (curPoint != null)
                    {
                        PointF pt = coord.PositionToPointPixel(curPoint.Pos);
                        int delta = 5;
                        // After the cursor leaves every point, the current point stays until the
                        // cursor is more than 5 pixels from it on either axis.
                        if (Math.Abs(pt.X - e.X) > delta || Math.Abs(pt.Y - e.Y) > delta)
                        {
                            curPoint = null;
                            Invalidate();
                            ToolTipHide();
                        }
                    }
                }
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);

            // Restores the cursor set while panning.
            Cursor = Cursors.Default;

            if (dragging.State != Dragging.DragState.Inactive)
            {
                // Ends the band and takes the dragged rectangle in pixels.
                Rectangle r = dragging.Stop(e.Location);
                
                if (mouseDownModKeys == ModKey.SHIFT)
                {
                    // A Shift band of at least 5 x 5 pixels becomes the new value rectangle. Its
                    // bottom-left pixel corner gives the origin, matching value rectangles whose Y
                    // is the minimum latitude, as SetTrack builds them.
                    if (r.Width >= 5 && r.Height >= 5)
                    {
                        PointF pos = coord.PointPixelToValue(new PointF(r.X, r.Y + r.Height));
                        SizeF size = coord.SizePixelToValue(new SizeF(r.Width, r.Height));
                        coord.SetValueRect(new RectangleF(pos, size));
                        Invalidate();
                    }
                }
                else if(mouseDownModKeys == ModKey.NONE || mouseDownModKeys == ModKey.CTRL)
                {
                    // Plain or Ctrl bands collect every point whose rounded pixel lies in the
                    // rectangle; Rectangle.Contains leaves out the right and bottom edges. Bands
                    // with other modifiers end without effect.
                    if (r.Width >= 1 && r.Height >= 1)
                    {
                        List<TrackPoint> newPoints = new List<TrackPoint>();
                        foreach (Point pt in pointToTpDict.Keys)
                        {
                            if (r.Contains(pt))
                            {
                                Hashtable curHash = (Hashtable)pointToTpDict[pt];
                                foreach (var tp in curHash.Values)
                                {
                                    newPoints.Add((TrackPoint)tp);
                                }
                            }
                        }
                        if (newPoints == null || newPoints.Count <= 0)
                            ToolTipHide();
 
                        // Ctrl adds to the selection and a plain band replaces it; an empty band
                        // with no modifier clears the selection.
                        if (mouseDownModKeys == ModKey.CTRL)
                            AddSelectedPoints(newPoints);
                        else
                            SetSelectedPoints(newPoints);
                        OnChange(new TrDisplayEventArgs(SelPointGet()));
                    }
                }
            }
        }

        /// <summary>
        /// Moves a single selected point along the track by incr, wrapping at both ends; with no
        /// track or any other selection count it does nothing. Example with 100 points: index 0 and
        /// -1 gives 99, index 99 and +1 gives 100 % 100 = 0.
        /// </summary>
        void NextTrackPoint(int incr)
        {
            List<TrackPoint> selTpl = SelPointGet();
            if (track != null && selTpl.Count == 1)
            {
                TrackPoint tp = selTpl[0];
                // TrackPoint.Index is used as the point's position in the track.
                int ndx = tp.Index + incr;
                if (ndx < 0)
                    ndx = ndx + track.Count;
                ndx = ndx % track.Count;
                tp = track[ndx];
                SelPointClear();
                SelPointAdd(tp);
                Invalidate();
                OnChange(new TrDisplayEventArgs(SelPointGet()));
            }
        }


        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);

            float zoomIncrement = 10;

            // The Ctrl test reads the snapshot from the last mouse press, not the live keys;
            // without it the wheel steps the selection, backward when scrolled down.
            if (mouseDownModKeys == ModKey.CTRL)
            {
                if (e.Delta < 0)
                {
                    PointF midPointValue = coord.MidPointValue();   // Value of the drawing center
                    coord.Zoom = coord.Zoom + zoomIncrement;        // Zoom out
                    coord.ShiftToMidPointValue(midPointValue);      // Now restore old center
                    Invalidate();
                }
                else if (e.Delta > 0)
                {
                    PointF midPointValue = coord.MidPointValue();   // Value of the drawing center
                    coord.Zoom = coord.Zoom - zoomIncrement;        // Zoom in
                    coord.ShiftToMidPointValue(midPointValue);      // Now restore old center
                    Invalidate();
                }
            }
            else
            {
                NextTrackPoint(e.Delta < 0 ? -1 : 1);
            }
        }

        /// <summary>
        /// Returning true keeps these keys from being used for focus navigation, so they reach
        /// OnKeyDown. keyData carries modifiers, so combinations such as Shift+Left match no case
        /// here.
        /// </summary>
        protected override bool IsInputKey(Keys keyData)
        {
          switch(keyData) {
            case Keys.Left:
            case Keys.Right:
            case Keys.Up:
            case Keys.Down:
            case Keys.PageUp:
            case Keys.PageDown:
            case Keys.Home:
            case Keys.Shift:
            case Keys.ShiftKey:
            case Keys.Control:
            case Keys.ControlKey:
            case Keys.Alt:
            case Keys.Delete:
            case Keys.Escape:
                        return true;
          }
          return false;
        }

        protected override bool ProcessDialogKey(Keys keyData)
        {
            // With Shift or Ctrl held the key is not handled as a dialog key, so combinations such
            // as Shift+Left reach OnKeyDown instead of moving focus.
            if ((keyData & (Keys.Shift | Keys.Control)) != 0)
                return false;

            return base.ProcessDialogKey(keyData);
        }


        protected override void OnKeyDown(KeyEventArgs e)
        {
            const float zoomIncrement = 10;
            const float shiftIncrement = 10;

            Keys key = e.KeyCode; 
            
            switch (key) 
            {
            case Keys.PageUp: 
            {
                    PointF midPointValue = coord.MidPointValue();   // Value of the drawing center
                    coord.Zoom = coord.Zoom + zoomIncrement;        // Zoom out
                    coord.ShiftToMidPointValue(midPointValue);      // Now restore old center
                    Invalidate();
                    break;
                }
            case Keys.PageDown: 
                {
                    PointF midPointValue = coord.MidPointValue();   // Value of the drawing center
                    coord.Zoom = coord.Zoom - zoomIncrement;        // Zoom in
                    coord.ShiftToMidPointValue(midPointValue);      // Now restore old center
                    Invalidate();
                    break;
                }
            // Home resets the zoom and recenters on the track, like a middle press, and returns
            // without further handling.
            case Keys.Home: 
                {
                    if (track != null)
                    {
                        coord.Restore();
                        coord.ShiftToMidPointValue(new PointF((float)(track.LngMin + (track.LngMax - track.LngMin) / 2.0),
                                                        (float)(track.LatMin + (track.LatMax - track.LatMin) / 2.0)));
                        Invalidate();
                    }
                    return;
                    }
            // Delete passes a copy of the selection to TrackChanged before clearing it, so
            // handlers still receive the points. Nothing happens with an empty selection.
            case Keys.Delete:
                {
                    List<TrackPoint> selPointList = SelPointGet();
                    if (selPointList.Count > 0)
                    {
                        OnTrackChanged(new TrDisplayEventArgs(SelPointGet()));
                        SelPointClear();
                        Invalidate();
                    }
                    break;
                }
            // With exactly Shift held the arrows pan by 10 percent, otherwise they step the
            // selection. Up and Right step forward and Down and Left step back.
            case Keys.Up: 
                {
                    if (curModKeys == ModKey.SHIFT) 
                    {
                        coord.ShiftByPercent(0, -shiftIncrement);
                        Invalidate();
                    }
                    else
                        NextTrackPoint(1);
                    break;
                }
            case Keys.Down: 
                {
                    if (curModKeys == ModKey.SHIFT) 
                    {
                        coord.ShiftByPercent(0, shiftIncrement);
                        Invalidate();
                    }
                    else
                        NextTrackPoint(-1);
                    break;
                }
            case Keys.Left: 
                {
                    if (curModKeys == ModKey.SHIFT) 
                    {
                        coord.ShiftByPercent(shiftIncrement, 0);
                        Invalidate();
                    }
                    else
                        NextTrackPoint(-1);
                    break;
                }
            case Keys.Right: 
                {
                    if (curModKeys == ModKey.SHIFT) 
                    {
                        coord.ShiftByPercent(-shiftIncrement, 0);
                        Invalidate();
                    }
                    else
                        NextTrackPoint(1);
                    break;
                }
            // Modifier keys only update curModKeys and do not call the base handler, so KeyDown
            // subscribers never see them.
            case Keys.ShiftKey:
            case Keys.Shift: 
                {
                    curModKeys |= ModKey.SHIFT;
                    break;
                }
            case Keys.ControlKey:
            case Keys.Control: 
                {
                    curModKeys |= ModKey.CTRL;
                    break;
                }
            case Keys.Menu:
            case Keys.Alt:
                {
                    curModKeys |= ModKey.ALT;
                    break;
                }
            case Keys.Escape:
                {
                    // Escape cancels a rubber band in progress.
                    dragging.Abort();
                    break;
                }
            default:
                base.OnKeyDown(e);
                break;
            }

            return;
        }

        /// <summary>
        /// Clears each modifier flag on release; other keys go to the base handler.
        /// </summary>
        protected override void OnKeyUp(KeyEventArgs e)
        {
            Keys key = e.KeyCode; 
            
            switch (key) 
            {
            case Keys.Shift:
            case Keys.ShiftKey: 
                {
                    curModKeys &= ~ModKey.SHIFT;
                    break;
                }
            case Keys.Control:
            case Keys.ControlKey: 
                {
                    curModKeys &= ~ModKey.CTRL;
                    break;
                }
            case Keys.Menu:
            case Keys.Alt: 
                {
                    curModKeys &= ~ModKey.ALT;
                    break;
                }
            default:
                base.OnKeyUp(e);
                break;
            }
        }

        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);
            // Takes keyboard focus whenever the control is entered or clicked, so the arrow, page
            // and Delete keys reach it.
            Focus();
        }

        protected override void OnLeave(EventArgs e)
        {
            base.OnLeave(e);
        }

        /// <summary>
        /// A modifier released while another control or window has the focus sends this control
        /// no key-up, so the held keys are forgotten when the focus goes.
        /// </summary>
        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            curModKeys = ModKey.NONE;
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            Focus();
        }


        /// <summary>
        /// Explicit IDisposable implementation: base.Dispose() runs Dispose(true), then the font
        /// and dashed pen this control created are released. The other pens and brushes come from
        /// the shared Pens and Brushes sets and are left alone.
        /// </summary>
        void IDisposable.Dispose()
        {
            base.Dispose();

            if (fontLabel != null)
                fontLabel.Dispose();

            if (penDashes != null)
                penDashes.Dispose();
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Designer components are released only on an explicit dispose.
            if( disposing )
            {
                if (components != null)
                {
                    components.Dispose();
                }
                if (trackTip != null)
                    trackTip.Dispose();
                if (fontLabel != null)
                    fontLabel.Dispose();
                if (penDashes != null)
                    penDashes.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // TrDisplay
            //
            this.Size = new System.Drawing.Size(200, 200);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
