/*
 * Holds one logged or computed track point with two bit masks: one for attributes holding valid
 * data and one for attributes changed since the last reset. Every setter of a sensed value stores
 * it and marks its bit both valid and modified. Derived values such as time deltas, distances,
 * speeds, accelerations, course and slope are written only by CalcValues, which expects the
 * preceding point to be processed already so that running totals carry forward. CreateInterpolated
 * builds a synthetic point between two neighbours and runs CalcValues against the point before it.
 * PerpendicularDistance measures how far this point lies from the line through two others.
 */
using System;

// Track point container class

// Notes:

//		- a trackpoint marked as "synthetic" was not logged by the logger device itself - instead, it was calculated on the PC.

//		- trackpoint validity information is stored in a dedicated member variable for every individual attribute.

//		- a hierarchy of dependencies exists between some trackpoint attributes and certain
//		  property setters in the trackpoint class, implicitely settings certain depending attribute flags to valid as well.
//		  to avoid side-effects, it is recommended to write back the original trackpoint into a device, or to
//		  write a completely new set of track points. note that trackpoint loading (restoring) takes care of this.

namespace IXRIMEX
{
	public class TrackPoint : ICloneable
	{
		// track point attribute flags
		[Flags]
		public enum TpAttributes : ulong
		{
			/// <summary>
			/// Each attribute occupies its own bit, so several can be OR-ed together and tested in
			/// one call to Valid, Modified, ValidSet or InvalidSet.
			/// </summary>
			DateTime     = 1 << 0,
			Latitude     = 1 << 1,
			Longitude    = 1 << 2,
			Altitude     = 1 << 3,
			Course       = 1 << 4,
			Temperature  = 1 << 5,
			Pressure     = 1 << 6,
			HeartRate    = 1 << 7,
			BaroAlt      = 1 << 8,
			SatsInView   = 1 << 9,
			SatsInUse    = 1 << 10,
			PDOP         = 1 << 11,
			HDOP         = 1 << 12,
			VDOP         = 1 << 13,
			FixMode      = 1 << 14,
			DistRel      = 1 << 15,
			DistAbs      = 1 << 16,
			DistVert     = 1 << 17,
			SpeedRel     = 1 << 18,
			SpeedAbs     = 1 << 19,
			SpeedVert    = 1 << 20,
			AccRel       = 1 << 21,
			AccVert      = 1 << 22,
			TimeDeltaRel = 1 << 23,
			TimeDeltaAbs = 1 << 24,
			Waypoint     = 1 << 25,
			Name         = 1 << 26,
			Geoid        = 1 << 27,
			Slope        = 1 << 28,
			SpeedOrig    = 1 << 29,
			SatsUsed     = 1 << 30
		};

		// GPS fix mode
		public enum TpFixMode
		{
			Unknown = 0,
			NoFix = 1,
			TwoD = 2,
			ThreeD = 3,
			DGPS = 4,
			PPS = 5
		}

		// pause indicator marking
		public enum TpPause
		{
			None = 0,
			Begin = 1,
			End = 2,
			BeginEnd = 3,
			True = 4
		}

		/// <summary>
		/// Selects how Valid and Modified combine a multi-bit query.
		/// </summary>
		public enum TpAttribsOption
		{
			All,			// returns true if ALL requested attributes are valid
			AtLeastOne		// returns true if AT LEAST ONE of the requested attributes is valid
		}	

		// valid flags
		TpAttributes	valid;			// indicates which attributes contain valid information (used for file-import purposes)
		/// <summary>
		/// Every property setter below sets a bit here alongside the valid bit. ValidSet and
		/// InvalidSet never touch it, and CreateInterpolated clears it completely.
		/// </summary>
		TpAttributes	modified;		// indicates which attributes contain a modified information (used for write-back-to-device)

		// trackpoint attributes
		bool			synthetic;	// 1: if set - this trackpoint was not logged by the sportwatch device, but calculated by the software afterwards
		int				index;		// values <= 0 will be discarded when logged!!

		bool			isWaypoint;
		DateTime		dateTime;
		Position		pos;		// no variation of position is permitted/calculated in 'trackpoint copy' mode
		double			altitude;
		double			altBaro;	// internally calculated from ambient pressure (or taken from obsolete logging device attributes)
		double			temperature;
		double			pressure;
		int				heartRate;
		int				satsInView;
		int				satsInUse;
		int[]			satsUsed;
		double			pdop;
		double			hdop;
		double			vdop;
		double			geoid;
		TpFixMode		fixMode;
		string			name;
		double			speedOrig;	// speed as calculated by the logger device itself (may have been usually smoothed)
		object			tag;		// free 'tag' member variable, may be used for polling a device for supplemental current sensor values

		// track point equations (calculated as opposed to sensed)
		double			distAbs;
		double			distRel;
		double			distVert;
		double			speedAbs;
		double			speedRel;
		double			speedVert;
		double			accRel;
		double			accVert;
		double			course;
		double			slope;
		TimeSpan		timeDeltaRel;	// time difference between this and the preceding trackpoint
		TimeSpan		timeDeltaAbs;	// accumulated time difference starting at the very first trackpoint
		TpPause			pause;			// pause indicator: 'start pause', 'stop pause' or 'no pause'

		// track statistics member variables (calculated as opposed to sensed)
		public double	spanMinAlt;
		public double	spanMaxAlt;

		// query if one or more attribute flags are marked as "valid"
		public bool Valid(TpAttributes attribs)
		{
			return Valid(attribs, TpAttribsOption.All);
		}

		// query if one or more attribute flags are marked as "valid"
		public bool Valid(TpAttributes attribs, TpAttribsOption opt)
		{
			// Example: with valid = DateTime|Altitude, a query for Altitude|Latitude gives false
			// under All and true under AtLeastOne. Any other option value yields false.
			if(opt == TpAttribsOption.All)
				return (valid & attribs) == attribs;
			else if(opt == TpAttribsOption.AtLeastOne)
				return (valid & attribs) != 0;

			return false;
		}

		// query if one or more attribute flags are marked as "invalid"
		public bool Invalid(TpAttributes attribs)
		{
			return Invalid(attribs, TpAttribsOption.All);
		}

		// query if one or more attribute flags are marked as "invalid"
		public bool Invalid(TpAttributes attribs, TpAttribsOption opt)
		{
			// As a plain negation, Invalid(a|b) with All is true as soon as either bit is invalid,
			// not only when both are.
			return !Valid(attribs, opt);
		}

		// set one or more attribute flags to "valid"
		public void ValidSet(TpAttributes attribs)
		{
			// Only the valid mask changes, so flags set here do not count as modified.
			valid |= attribs;
		}

		// set one or more attribute flags to "invalid"
		public void InvalidSet(TpAttributes attribs)
		{
			valid &= ~attribs;
		}

		// reset all attribute flags to "invalid"
		public void ValidReset()
		{
			valid = 0;
		}

		// query if one or more attribute flags are marked as "modified"
		public bool Modified(TpAttributes attribs)
		{
			return Modified(attribs, TpAttribsOption.All);
		}

		// query if one or more attribute flags are marked as "modified"
		public bool Modified(TpAttributes attribs, TpAttribsOption opt)
		{
			if(opt == TpAttribsOption.All)
				return (modified & attribs) == attribs;
			else if(opt == TpAttribsOption.AtLeastOne)
				return (modified & attribs) != 0;

			return false;
		}

		// query if one or more attribute flags are marked as "modified"
		public bool Modified()
		{
			return modified != 0;
		}

		// reset all attribute flags to "not modified"
		public void ModifiedReset()
		{
			modified = 0;
		}
		
		// reset specific attribute flags to "not modified"
		public void ModifiedReset(TpAttributes attribs)
		{
			modified &= ~attribs;
		}

		public bool Synthetic {
			get { return synthetic; }
			set { synthetic = value; }
		}

		public int Index {
			get { return index; }
			set { index = value; }
		}

		public bool IsWaypoint {
			get { return isWaypoint; }
			// Synthetic, Index, Tag and Pause differ from the setters like this one: they store
			// the value without touching either mask.
			set { isWaypoint = value; modified |= TpAttributes.Waypoint; valid |= TpAttributes.Waypoint; }
		}

		public DateTime DateTime {
			get { return dateTime; }
			set { dateTime = value; modified |= TpAttributes.DateTime; valid |= TpAttributes.DateTime; }
		}

		public Position Pos {
			get { return pos; }
			// A position always marks latitude and longitude together, so these two bits never
			// diverge through this setter.
			set { pos = value; modified |= TpAttributes.Latitude | TpAttributes.Longitude; valid |= TpAttributes.Latitude | TpAttributes.Longitude; }
		}

		public double Altitude {
			get { return altitude; }
			set { altitude = value; modified |= TpAttributes.Altitude; valid |= TpAttributes.Altitude; }
		}

		public double AltBaro {
			get { return altBaro; }
			set { altBaro = value; modified |= TpAttributes.BaroAlt; valid |= TpAttributes.BaroAlt; }
		}

		public double Temperature {
			get { return temperature; }
			set { temperature = value; modified |= TpAttributes.Temperature; valid |= TpAttributes.Temperature; }
		}

		public double Pressure {
			get { return pressure; }
			set { pressure = value; modified |= TpAttributes.Pressure; valid |= TpAttributes.Pressure; }
		}

		public int HeartRate {
			get { return heartRate; }
			set { heartRate = value; modified |= TpAttributes.HeartRate; valid |= TpAttributes.HeartRate; }
		}

		public int SatsInView {
			get { return satsInView; }
			set { satsInView = value; modified |= TpAttributes.SatsInView; valid |= TpAttributes.SatsInView; }
		}

		public int SatsInUse {
			get { return satsInUse; }
			set { satsInUse = value; modified |= TpAttributes.SatsInUse; valid |= TpAttributes.SatsInUse; }
		}

		public int[] SatsUsed {
			get { return satsUsed; }
			// The array is assigned first and then sorted in place, so the caller's own array is
			// reordered too. A null array makes Array.Sort throw after the field was already
			// replaced, and before any flags are set.
			set { satsUsed = value; Array.Sort(satsUsed); modified |= TpAttributes.SatsUsed; valid |= TpAttributes.SatsUsed; }
		}

		public double Pdop {
			get { return pdop; }
			set { pdop = value; modified |= TpAttributes.PDOP; valid |= TpAttributes.PDOP; }
		}

		public double Hdop {
			get { return hdop; }
			set { hdop = value; modified |= TpAttributes.HDOP; valid |= TpAttributes.HDOP; }
		}

		public double Vdop {
			get { return vdop; }
			set { vdop = value; modified |= TpAttributes.VDOP; valid |= TpAttributes.VDOP; }
		}

		public double Geoid {
			get { return geoid; }
			set { geoid = value; modified |= TpAttributes.Geoid; valid |= TpAttributes.Geoid; }
		}

		public TpFixMode FixMode {
			get { return fixMode; }
			set { fixMode = value; modified |= TpAttributes.FixMode; valid |= TpAttributes.FixMode; }
		}

		public string Name {
			get { return name; }
			set { name = value; modified |= TpAttributes.Name; valid |= TpAttributes.Name; }
		}

		public double SpeedOrig {
			get { return speedOrig; }
			set { speedOrig = value; modified |= TpAttributes.SpeedOrig; valid |= TpAttributes.SpeedOrig; }
		}

		public object Tag {
			get { return tag; }
			set { tag = value; }
		}

		// calculated
		public double DistAbs {
			// This and the following read-only values are written only by CalcValues. Their valid
			// bits are set there, and their modified bits are never set.
			get { return distAbs; }
		}

		// calculated
		public double DistRel {
			get { return distRel; }
		}

		// calculated
		public double DistVert {
			get { return distVert; }
		}

		// calculated
		public double SpeedAbs {
			get { return speedAbs; }
		}

		// calculated
		public double SpeedRel {
			get { return speedRel; }
		}

		// calculated
		public double SpeedVert {
			get { return speedVert; }
		}

		// calculated
		public double AccRel {
			get { return accRel; }
		}

		// calculated
		public double AccVert {
			get { return accVert; }
		}

		// calculated
		public double Course {
			get { return course; }
		}

		// calculated
		public double Slope {
			get { return slope; }
			// Unlike the other derived values, slope can also be assigned directly, which marks it
			// valid and modified. CalcValues overwrites it.
			set { slope = value; modified |= TpAttributes.Slope; valid |= TpAttributes.Slope; }
		}

		// calculated
		public TimeSpan TimeDeltaRel {
			get { return timeDeltaRel; }
		}

		// calculated
		public TimeSpan TimeDeltaAbs {
			get { return timeDeltaAbs; }
		}

		public TpPause Pause {
			get { return pause; }
			// CalcValues resets this to None.
			set { pause = value; }
		}

		/// <summary>
		/// The masks start at zero, so every attribute counts as invalid whatever its placeholder
		/// value is. Placeholders such as double.MinValue for altitude or -1 for heart rate only
		/// show in raw reads. satsUsed starts as an empty array so the copy constructor can clone
		/// it.
		/// </summary>
		public TrackPoint()
		{
			index = -1;
			valid = 0;
			modified = 0;
			synthetic = false;
			isWaypoint = false;
			dateTime = DateTime.MinValue;
			pos = default(Position);
			altitude = double.MinValue;
			temperature = double.MinValue;
			pressure = double.MinValue;
			heartRate = -1;
			name = null;
			satsInView = -1;
			satsUsed = new int[0];
			pdop = -1.0;
			hdop = -1.0;
			vdop = -1.0;
			geoid = 0.0;
			fixMode = TpFixMode.Unknown;
			altBaro = 0.0;
			
			// calculated
			distRel = 0.0;
			distAbs = 0.0;
			distVert = 0.0;
			speedRel = 0.0;
			speedAbs = 0.0;
			speedVert = 0.0;
			accRel = 0.0;
			accVert = 0.0;
			course = 0.0;
			slope = 0.0;
			
			timeDeltaRel = TimeSpan.FromSeconds(0.0);
			timeDeltaAbs = TimeSpan.FromSeconds(0.0);
			pause = TpPause.None;

			// statistics member variables
			spanMinAlt = 0.0;
			spanMaxAlt = 0.0;
		}

		/// <summary>
		/// Position and satsUsed get new instances, so changing the copy's satellite array leaves
		/// the source alone. Both masks and all derived values are copied as they are. A null tp
		/// throws on the first field access.
		/// </summary>
		public TrackPoint(TrackPoint tp)
		{
			index = tp.index;
			valid = tp.valid;
			modified = tp.modified;
			synthetic = tp.synthetic;
			isWaypoint = tp.isWaypoint;
			dateTime = tp.dateTime;
			pos = new Position(tp.pos);
			altitude = tp.altitude;
			temperature = tp.temperature;
			pressure = tp.pressure;
			heartRate = tp.heartRate;
			name = tp.name;
			satsInView = tp.satsInView;
			satsInUse = tp.satsInUse;
			satsUsed = (int[])tp.satsUsed.Clone();
			pdop = tp.pdop;
			hdop = tp.hdop;
			vdop = tp.vdop;
			geoid = tp.geoid;
			fixMode = tp.fixMode;
			altBaro = tp.altBaro;
			speedOrig = tp.speedOrig;
			
			// calculated
			distRel = tp.distRel;
			distAbs = tp.distAbs;
			distVert = tp.distVert;
			speedRel = tp.speedRel;
			speedAbs = tp.speedAbs;
			speedVert = tp.speedVert;
			accRel = tp.accRel;
			accVert = tp.accVert;
			course = tp.course;
			slope = tp.slope;
			
			timeDeltaRel = tp.timeDeltaRel;
			timeDeltaAbs = tp.timeDeltaAbs;
			pause = tp.pause;

			// statistics member variables
			spanMinAlt = tp.spanMinAlt;
			spanMaxAlt = tp.spanMaxAlt;
		}

		// calculate distance, speed and acceleration values
		public void CalcValues(TrackPoint prevTp)
		{
			// time delta relative
			if(Valid(TpAttributes.DateTime) && (prevTp == null || prevTp.Valid(TpAttributes.DateTime))) {
				// A null prevTp marks the first point of a track: its deltas are zero but still
				// valid. Otherwise an earlier time 10 s before gives 10 s here.
				timeDeltaRel = (prevTp != null) ? DateTime - prevTp.DateTime : TimeSpan.Zero;
				ValidSet(TpAttributes.TimeDeltaRel);
			}
			else
				InvalidSet(TpAttributes.TimeDeltaRel);

			// time delta absolute (depends on time delta relative)
			if(Valid(TpAttributes.TimeDeltaRel) && (prevTp == null || prevTp.Valid(TpAttributes.TimeDeltaAbs))) {
				// The total comes from prevTp's already stored timeDeltaAbs, so points must be
				// processed in track order. Example: prev 120 s plus a rel 10 s gives 130 s.
				timeDeltaAbs = (prevTp != null) ? prevTp.timeDeltaAbs + timeDeltaRel : TimeSpan.Zero;
				ValidSet(TpAttributes.TimeDeltaAbs);
			}
			else
				InvalidSet(TpAttributes.TimeDeltaAbs);

			// relative distance and course (depends on lat, lon)
			if(Valid(TpAttributes.Latitude | TpAttributes.Longitude) && (prevTp == null || prevTp.Valid(TpAttributes.Latitude | TpAttributes.Longitude))) {
				// Utils.VincentyDist returns the distance and also fills course through its out
				// parameter, so both flags are set or cleared together.
				if(prevTp != null)
					distRel = Utils.VincentyDist(prevTp.pos.LatDeg(), prevTp.pos.LngDeg(),
										this.pos.LatDeg(), this.pos.LngDeg(), out course);
				else {
					distRel = 0.0;
					course = 0.0;
				}
				ValidSet(TpAttributes.Course | TpAttributes.DistRel);
			}
			else
				InvalidSet(TpAttributes.Course | TpAttributes.DistRel);

			// absolute distance (depends on rel. dist)
			if(Valid(TpAttributes.DistRel) && (prevTp == null || prevTp.Valid(TpAttributes.DistAbs))) {
				// Example: prev distAbs 1000 and distRel 50 give 1050. An invalid DistAbs on
				// prevTp breaks the chain for every later point as well.
				distAbs = (prevTp != null) ? prevTp.distAbs + distRel : 0.0;
				ValidSet(TpAttributes.DistAbs);
			}
			else
				InvalidSet(TpAttributes.DistAbs);

			// vertical distance (depends on altitude)
			if(Valid(TpAttributes.Altitude) && (prevTp == null || prevTp.Valid(TpAttributes.Altitude))) {
				// Signed value: positive when climbing, negative when descending.
				distVert = (prevTp != null) ? altitude - prevTp.altitude : 0.0;
				ValidSet(TpAttributes.DistVert);
			}
			else
				InvalidSet(TpAttributes.DistVert);

			// vertical speed (depends distVert, time delta rel)
			if(Valid(TpAttributes.DistVert | TpAttributes.TimeDeltaRel)) {
				// Gets the magnitude of distVert, so climbs and descents give the same vertical
				// speed.
				speedVert = Utils.Speed(Math.Abs(distVert), timeDeltaRel);
				ValidSet(TpAttributes.SpeedVert);
			}
			else
				InvalidSet(TpAttributes.SpeedVert);

			// rel. position speed (depends on rel dist, time delta rel)
			if(Valid(TpAttributes.DistRel | TpAttributes.TimeDeltaRel)) {
				speedRel = Utils.Speed(distRel, timeDeltaRel);
				ValidSet(TpAttributes.SpeedRel);
			}
			else
				InvalidSet(TpAttributes.SpeedRel);

			// abs. position speed (depends on abs dist, time delta abs)
			if(Valid(TpAttributes.DistAbs | TpAttributes.TimeDeltaAbs)) {
				speedAbs = Utils.Speed(distAbs, timeDeltaAbs);
				ValidSet(TpAttributes.SpeedAbs);
			}
			else
				InvalidSet(TpAttributes.SpeedAbs);

			// rel. acceleration (depends on speed rel, time delta)
			if(Valid(TpAttributes.SpeedRel | TpAttributes.TimeDeltaRel) &&
				(prevTp == null || prevTp.Valid(TpAttributes.SpeedRel))) {
				// Rests on prevTp's stored speedRel, so a speed change from 3 to 5 over a
				// timeDeltaRel of 2 s is passed as 2 and 2.0 to Utils.Acceleration.
				accRel = (prevTp != null) ? Utils.Acceleration(speedRel - prevTp.speedRel, timeDeltaRel.TotalSeconds) : 0.0;
				ValidSet(TpAttributes.AccRel);
			}
			else
				InvalidSet(TpAttributes.AccRel);
			
			// vert. acceleration (depends on speed vert, time delta)
			if(Valid(TpAttributes.SpeedVert | TpAttributes.TimeDeltaRel) &&
				(prevTp == null || prevTp.Valid(TpAttributes.SpeedVert))) {
				accVert = (prevTp != null) ? Utils.Acceleration(speedVert - prevTp.speedVert, timeDeltaRel.TotalSeconds) : 0.0;
				ValidSet(TpAttributes.AccVert);
			}
			else
				InvalidSet(TpAttributes.AccVert);

			// slope (depends on rel. distance)
			if(Valid(TpAttributes.DistRel | TpAttributes.DistVert)) {
				// Percent grade: distVert 5 over distRel 100 gives 5.0. A zero horizontal distance
				// yields 0 instead of dividing by zero.
				slope = (distRel != 0.0) ? DistVert / distRel * 100.0 : 0.0;
				ValidSet(TpAttributes.Slope);
			}
			else
				InvalidSet(TpAttributes.Slope);

			// pause
			pause = TpPause.None;
		}

		/// <summary>
		/// Converts this point and both reference points with Utils.EcfVector and projects this
		/// point onto the infinite line through pos1 and pos2, so points beyond either end are
		/// measured to the extended line. Only pos1 and pos2 are checked for a valid position. If
		/// either lacks one, the result is 0, the same as a point lying on the line.
		/// </summary>
		public double PerpendicularDistance(TrackPoint pos1, TrackPoint pos2, bool mode3D)
		{
			double dist = 0.0;

			if(pos1.Valid(TpAttributes.Latitude | TpAttributes.Longitude) && pos2.Valid(TpAttributes.Latitude | TpAttributes.Longitude)) {
				Vector3 point = Utils.EcfVector(this, mode3D);
				Vector3 lineFrom = Utils.EcfVector(pos1, mode3D);
				Vector3 lineTo = Utils.EcfVector(pos2, mode3D);
				Vector3 tpProj = point.OrthogonalProjection(lineFrom, lineTo, Vector3.ProjectionType.Infinite);
				
				dist = (point - tpProj).Magnitude;
			}

			return dist;
		}

		public object Clone()
		{
			return new TrackPoint(this);
		}

		public override string ToString()
		{
			return string.Format("TP-{0}, syn={1}, DistAbs={2:0.00}", index, synthetic, distAbs);
		}

		/// <summary>
		/// prct is the fraction of the way from prev (0) to now (1). Values at or beyond either end
		/// return a clone of that end point, keeping its derived values and flags. Inside the
		/// range, attributes valid on both ends are blended and all others stay invalid. tpPrev is
		/// the point that will come just before the result, used for the derived values.
		/// </summary>
		public static TrackPoint CreateInterpolated(TrackPoint tpStart, TrackPoint tpPrev, TrackPoint prev, TrackPoint now, double prct, int newIdx)
		{
			TrackPoint tp;

			if(prct >= 1.0)			// interpolation is not practical
				tp = (TrackPoint)now.Clone();
			else if(prct <= 0.0)	// interpolation is not practical
				tp = (TrackPoint)prev.Clone();
			else {
				tp = new TrackPoint();

				// lat, lon
				if(now.Valid(TrackPoint.TpAttributes.Latitude | TrackPoint.TpAttributes.Longitude) && prev != null && prev.Valid(TrackPoint.TpAttributes.Latitude | TrackPoint.TpAttributes.Longitude)) {
					tp.Pos = new Position(prev.Pos.Lat() + (Coord)prct * (now.Pos.Lat() - prev.Pos.Lat()),
										  prev.Pos.Lng() + (Coord)prct * (now.Pos.Lng() - prev.Pos.Lng()));
				}

				// altitude
				if(now.Valid(TrackPoint.TpAttributes.Altitude) && prev.Valid(TrackPoint.TpAttributes.Altitude)) {
					// Linear blend, for example prct 0.25 between 100 and 200 gives 125.
					tp.Altitude = prev.Altitude + prct * (now.Altitude - prev.Altitude);
				}

				// pressure
				if(now.Valid(TrackPoint.TpAttributes.Pressure) && prev.Valid(TrackPoint.TpAttributes.Pressure)) {
					tp.Pressure = prev.Pressure + prct * (now.Pressure - prev.Pressure);
				}
				
				// temperature
				if(now.Valid(TrackPoint.TpAttributes.Temperature) && prev.Valid(TrackPoint.TpAttributes.Temperature)) {
					tp.Temperature = prev.Temperature + prct * (now.Temperature - prev.Temperature);
				}
				
				// heart rate
				if(now.Valid(TrackPoint.TpAttributes.HeartRate) && prev.Valid(TrackPoint.TpAttributes.HeartRate)) {
					// Example: 60 and 70 at prct 0.25 give 62.5, which Math.Round rounds to even:
					// 62.
					tp.HeartRate = (int)Math.Round(prev.HeartRate + prct * (now.HeartRate - prev.HeartRate));
				}
				
				// pdop
				if(now.Valid(TrackPoint.TpAttributes.PDOP) && prev.Valid(TrackPoint.TpAttributes.PDOP)) {
					tp.Pdop = prev.Pdop + prct * (now.Pdop - prev.Pdop);
				}

				// hdop
				if(now.Valid(TrackPoint.TpAttributes.HDOP) && prev.Valid(TrackPoint.TpAttributes.HDOP)) {
					tp.Hdop = prev.Hdop + prct * (now.Hdop - prev.Hdop);
				}

				// vdop
				if(now.Valid(TrackPoint.TpAttributes.VDOP) && prev.Valid(TrackPoint.TpAttributes.VDOP)) {
					tp.Vdop = prev.Vdop + prct * (now.Vdop - prev.Vdop);
				}

				// fix mode
				if(now.Valid(TrackPoint.TpAttributes.FixMode) && prev.Valid(TrackPoint.TpAttributes.FixMode)) {
					// Categorical values are not blended: the nearer end is taken, and at exactly
					// 0.5 that is now.
					tp.FixMode = (prct < 0.5) ? prev.FixMode : now.FixMode;
				}

				// sats in view
				if(now.Valid(TrackPoint.TpAttributes.SatsInView) && prev.Valid(TrackPoint.TpAttributes.SatsInView)) {
					tp.SatsInView = (prct < 0.5) ? prev.SatsInView : now.SatsInView;
				}

				// sats in use
				if(now.Valid(TrackPoint.TpAttributes.SatsInUse) && prev.Valid(TrackPoint.TpAttributes.SatsInUse)) {
					tp.SatsInUse = (prct < 0.5) ? prev.SatsInUse : now.SatsInUse;
				}

				// sats used
				if(now.Valid(TrackPoint.TpAttributes.SatsUsed) && prev.Valid(TrackPoint.TpAttributes.SatsUsed)) {
					tp.SatsUsed = (prct < 0.5) ? (int[])prev.SatsUsed.Clone() : (int[])now.SatsUsed.Clone();
				}
				
				// time
				if(now.Valid(TrackPoint.TpAttributes.DateTime) && prev.Valid(TrackPoint.TpAttributes.DateTime)) {
					// Example: with now 10 s after prev and prct 0.3, the result lies 3 s after
					// prev.
					tp.DateTime = prev.DateTime.AddSeconds(prct * (now.DateTime - prev.DateTime).TotalSeconds);
				}
				
				// speed orig
				if(now.Valid(TrackPoint.TpAttributes.SpeedOrig) && prev.Valid(TrackPoint.TpAttributes.SpeedOrig)) {
					tp.SpeedOrig = (prct < 0.5) ? prev.SpeedOrig : now.SpeedOrig;
				}
				
				// calculate speed/distance...
				if(tpPrev != null)
					tp.CalcValues(tpPrev);
			}
			
			// make this TP a synthetic one
			tp.Synthetic = true;
			tp.IsWaypoint = false;
			tp.index = newIdx;
			// Runs after the IsWaypoint assignment so that the Waypoint modified bit it sets is
			// cleared as well. Valid bits are kept, so the new point reports no changes but still
			// exposes its data.
			tp.ModifiedReset();

			return tp;
		}
	}
}
