/*
 * Holds a GPS track as an ordered list of point objects plus the logger details read from its
 * file. It keeps each point's Index equal to its list position, and recomputes each point's
 * derived values from its predecessor after every insert, delete, sort, split or timestamp fix.
 * Statistics for a point range are computed in one pass: climb and descent on one of three grids,
 * min and max of each attribute, pauses and average speeds. The last result is cached until an
 * edit made through this class clears it. Reduction and resampling build new point lists without
 * changing the track, and the slope methods write a slope onto each point from its stored
 * distances and altitudes.
 */
namespace IXRIMEX
{
	using System;
	using System.Collections.Generic;
	using UAV;

	//***************************************************************************

	/// <summary>
	/// Container for track points.
	/// </summary>

	public class Track
	{
		//
		// private attributes ____________________________________________________
		//

		private List<TrackPoint> trackPoints;

		// options used for statistics 

		private TrackStatOpts trackStatOpts;

		// log file attributes

		private string logVersion;
		/// <summary>
		/// Logger details as read from the file. Split copies them into the second track, and no
		/// calculation in this class reads them.
		/// </summary>
		private string deviceName;
		private string deviceInfo;
		private string deviceSerial;
		private string hwVersion;
		private string swVersion;
		private string flashID;
		private DateTime exportTime;
		/// <summary>
		/// A fixed offset added to the stored point times, which the formatting and file-name
		/// methods treat as UTC. It does not follow daylight-saving changes inside a track.
		/// </summary>
		private TimeSpan timeZoneOffset;
		private string comment;

		// cache 

		private TrackStat stat = null;    // the track statistics

		/// <summary>
		/// Orders points by ascending timestamp and is used by Sort. List.Sort is not stable, so
		/// points with equal timestamps may come out in any order.
		/// </summary>
		static Comparison<TrackPoint> TrackPointCompC = delegate(TrackPoint a, TrackPoint b)
		{
			return a.DateTime.CompareTo(b.DateTime);
		};

		/// <summary>
		/// Orders points by descending Index, so DelPoints removes from the back and never shifts a
		/// point that is still waiting to be removed.
		/// </summary>
		static Comparison<TrackPoint> TrackPointCompDelC = delegate(TrackPoint a, TrackPoint b)
		{
			return b.Index.CompareTo(a.Index);
		};

		//
		// constructor _________________________________________________________
		//

		/// <summary>
		/// Constructor for a new track.
		/// </summary>

		public Track() :
			this("", "", "", "", "", "", "")
		{
		}

		/// <summary>
		/// Constructor for an existing track.
		/// </summary>
		/// <param name="logVersion">version of data logger (from file)</param>
		/// <param name="deviceName">product name (from file)</param>
		/// <param name="deviceInfo">manufacturer (from file)</param>
		/// <param name="deviceSerial">serial number (from file)</param>
		/// <param name="swVersion">firmware version (from file)</param>
		/// <param name="hwVersion">hardware version (from file)</param>
		/// <param name="flashID">flash ID (from file)</param>

		public Track(
			string logVersion,
			string deviceName,
			string deviceInfo,
			string deviceSerial,
			string swVersion,
			string hwVersion,
			string flashID)
		{
			// The parameter order is swVersion then hwVersion, the reverse of the field order.
			// Split passes its values in that same order, so each field is copied into its
			// counterpart. TrackStatOpts(true) becomes the option set that GetStat() uses for its
			// cache.
			this.trackPoints = new List<TrackPoint>();
			this.trackStatOpts = new TrackStatOpts(true);

			this.logVersion = logVersion;
			this.deviceName = deviceName;
			this.deviceInfo = deviceInfo;
			this.deviceSerial = deviceSerial;
			this.swVersion = swVersion;
			this.hwVersion = hwVersion;
			this.flashID = flashID;

			this.comment = "";
			// Export time and offset come from the local clock and zone at construction. A track
			// created by Split therefore gets the current offset, not the offset of its source
			// track.
			this.exportTime = DateTime.Now;
			this.timeZoneOffset = TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.Now);

			this.stat = null;
		}

		//
		// custom accessors ______________________________________________________
		//
		// for track points

		/// <summary>
		/// Index to one of the track points in this track.
		/// </summary>
		/// <param name="tpIdx">track point index</param>

		public TrackPoint this[int tpIdx]
		{
			get
			{
				// Direct list access: an index outside 0..Count-1 throws
				// ArgumentOutOfRangeException.
				return this.trackPoints[tpIdx];
			}
			set
			{
				// The setter only replaces the entry and clears the statistics cache. It sets
				// neither the new point's Index nor the derived values of that point or its
				// successor; AddPoint and DelPoint keep those consistent.
				this.trackPoints[tpIdx] = value;
				this.stat = null;
			}
		}

		/// <summary>
		/// Enumerator for track points.
		/// </summary>
		/// <returns>enumerator</returns>

		public IEnumerator<TrackPoint> GetEnumerator()
		{
			// Lets foreach run over a track. Changing the list while such a loop runs makes the
			// List enumerator throw InvalidOperationException.
			return this.trackPoints.GetEnumerator();
		}

		/// <summary>
		/// Number of track points.
		/// </summary>
		/// <returns>count</returns>

		public int Count
		{
			get { return this.trackPoints.Count; }
		}

		/// <summary>
		/// Wrapper for list of all track points.
		/// </summary>
		/// <returns>track point list</returns>

		public List<TrackPoint> TrackPoints
		{
			// Returns the live list, not a copy. Changes made through it bypass the Index upkeep,
			// CalcPoint and the cache reset, so those values stay stale until a method such as
			// Sort or ResetStats refreshes them.
			get { return this.trackPoints; }
		}

		/// <summary>
		/// First track point's time.
		/// </summary>
		/// <returns>time</returns>

		public DateTime StartTime
		{
			// Needs at least one point: on an empty track this and EndTime throw, and so does
			// Duration, which uses both.
			get { return this.trackPoints[0].DateTime; }
		}

		/// <summary>
		/// Last track point's time.
		/// </summary>
		/// <returns>time</returns>

		public DateTime EndTime
		{
			get { return this.trackPoints[this.trackPoints.Count - 1].DateTime; }
		}

		/// <summary>
		/// First waypoint's time.
		/// </summary>
		/// <returns>time</returns>

		public DateTime FirstWaypointTime
		{
			get
			{
				// Scans in list order and returns DateTime.MinValue when no point is flagged as a
				// waypoint, so callers must test for that value.
				for (int tpIdx = 0; tpIdx < this.trackPoints.Count; tpIdx++)
				{
					if (this.trackPoints[tpIdx].IsWaypoint)
					{
						return this.trackPoints[tpIdx].DateTime;
					}
				}
				return DateTime.MinValue;
			}
		}

		/// <summary>
		/// Last waypoint's time.
		/// </summary>
		/// <returns>time</returns>

		public DateTime LastWaypointTime
		{
			get
			{
				// Works like FirstWaypointTime but scans from the end. It also returns
				// DateTime.MinValue when there is no waypoint.
				for (int tpIdx = this.trackPoints.Count - 1; tpIdx >= 0; tpIdx--)
				{
					if (this.trackPoints[tpIdx].IsWaypoint)
					{
						return this.trackPoints[tpIdx].DateTime;
					}
				}
				return DateTime.MinValue;
			}
		}

		/// <summary>
		/// Default base name for export files based on the time of the track.
		/// </summary>
		/// <returns>base name</returns>

		public string DefaultFileBaseName()
		{
			// With no points the name comes from the local clock alone. Otherwise the first and
			// last stored times are shifted by timeZoneOffset and joined as
			// yyyyMMdd_HHmmss-yyyyMMdd_HHmmss. List order decides which times are used, so an
			// unsorted track can give an end earlier than its start.
			if (this.trackPoints.Count == 0)
			{
				DateTime startDateTime = DateTime.Now;
				return startDateTime.ToString("yyyyMMdd_HHmmss");
			}
			else
			{
				DateTime startDateTimeUtc = this.trackPoints[0].DateTime;
				DateTime startDateTime = startDateTimeUtc.Add(this.timeZoneOffset);
				DateTime endDateTimeUtc = this.trackPoints[this.trackPoints.Count - 1].DateTime;
				DateTime endDateTime = endDateTimeUtc.Add(this.timeZoneOffset);
				return startDateTime.ToString("yyyyMMdd_HHmmss") + "-" + endDateTime.ToString("yyyyMMdd_HHmmss");
			}
		}

		//
		// operations _____________________________________________________________
		//
		// point values

		private void CalcPoint(int tpIdx)
		{
			// A point's derived values are computed from the point and its predecessor; point 0
			// gets null. Every change to a point or its position therefore needs that point and
			// the one after it recalculated, which is why the editing methods loop from the
			// changed index onward.
			this.trackPoints[tpIdx].CalcValues(tpIdx == 0 ? null : this.trackPoints[tpIdx - 1]);
		}

		//
		// operations _____________________________________________________________
		//
		// track manipulation

		/// <summary>
		/// Add a track point at a specific index position.
		/// </summary>
		/// <param name="tpIdx">index of the next track point (0...count-1 means insert, otherwise append)</param>
		/// <param name="tp">track point</param>

		public void AddPoint(int tpIdx, TrackPoint tp)
		{
			// Negative indexes are clamped to 0, and indexes at or past Count append. With 5
			// points, AddPoint(2, tp) inserts at 2 and then renumbers and recalculates positions 2
			// to 5. AddPoint(9, tp) appends with Index 5, and only that point is recalculated
			// because no point follows it.
			tpIdx = Math.Max(tpIdx, 0);
			if (tpIdx >= this.trackPoints.Count)
			{
				tp.Index = this.trackPoints.Count;
				this.trackPoints.Add(tp);
				this.CalcPoint(tp.Index);
			}
			else
			{
				this.trackPoints.Insert(tpIdx, tp);
				for (int i = tpIdx; i < this.trackPoints.Count; i++)
				{
					this.trackPoints[i].Index = i;
					this.CalcPoint(i);
				}
			}
			// Any change to the points makes the cached statistics stale.
			this.stat = null;
		}

		/// <summary>
		/// Add a track point to the end of the track.
		/// </summary>
		/// <param name="tp">track point</param>

		public void AddPoint(TrackPoint tp)
		{
			AddPoint(this.trackPoints.Count, tp);
		}

		/// <summary>
		/// Delete a list of track points.
		/// </summary>
		/// <param name="tpList">track point list</param>

		public void DelPoints(List<TrackPoint> tpList)
		{
			// Sorting by descending Index removes the highest positions first, so each RemoveAt
			// still finds its point at the Index it had before the call. Example: deleting Index 1
			// and 3 from five points removes 3, then 1. In ascending order, removing 1 first would
			// shift the old 3 to 2. The Index values of the listed points must be current when
			// this is called.
			tpList.Sort(TrackPointCompDelC);
			foreach (TrackPoint tp in tpList)
			{
				this.trackPoints.RemoveAt(tp.Index);
			}
			// The whole track is renumbered and recalculated, because the deleted points can lie
			// anywhere.
			for (int i = 0; i < this.trackPoints.Count; i++)
			{
				this.trackPoints[i].Index = i;
				this.CalcPoint(i);
			}
			this.stat = null;
		}

		/// <summary>
		/// Delete a track point.
		/// </summary>
		/// <param name="tpDelIdx">track point index</param>
		/// <returns>The removed track point or null.</returns>

		public TrackPoint DelPoint(int tpDelIdx)
		{
			// Out-of-range indexes return null and leave the track unchanged.
			if (tpDelIdx < 0 || tpDelIdx >= this.trackPoints.Count)
			{
				return null;
			}
			TrackPoint tp = this.trackPoints[tpDelIdx];
			// Remove deletes the first list entry that Equals matches with tp. When it reports
			// failure, null is returned and nothing is renumbered.
			if (!this.trackPoints.Remove(tp))
			{
				return null;
			}
			// Points after the removed one move down by one. They are renumbered and recalculated,
			// the first of them against its new predecessor.
			for (int i = tpDelIdx; i <  this.trackPoints.Count; i++)
			{
				this.trackPoints[i].Index = i;
				this.CalcPoint(i);
			}
			this.stat = null;
			return tp;
		}

		/// <summary>
		/// Sort track points by timestamps.
		/// </summary>

		public void Sort()
		{
			// After sorting, any point may have a new predecessor, so all points are renumbered
			// and recalculated.
			this.trackPoints.Sort(TrackPointCompC);

			for (int tpIdx = 0; tpIdx < this.trackPoints.Count; tpIdx++)
			{
				this.trackPoints[tpIdx].Index = tpIdx;
				this.CalcPoint(tpIdx);
			}

			this.stat = null;
		}

		/// <summary>
		/// Calculate barometric altitudes using the sea level pressure derived from
		/// the first track point with valid altitude and pressure.
		/// </summary>

		public void CalcBaroAlt()
		{
			// -1 marks that no sea level pressure was found. If no point has both altitude and
			// pressure valid, -1 is passed on and every barometric altitude becomes invalid. The
			// first qualifying point in list order is the reference, so its Altitude anchors the
			// whole barometric curve.
			double pSeaLevel = -1.0;
			foreach (TrackPoint tp in this.trackPoints)
			{
				if (tp.Valid(TrackPoint.TpAttributes.Altitude | TrackPoint.TpAttributes.Pressure))
				{
					pSeaLevel = UWxUtils.StationToSeaLevelPressure(tp.Pressure, tp.Altitude, 15.0, 15.0, 20.0);
					break;
				}
			}
			this.CalcBaroAlt(pSeaLevel);
		}

		/// <summary>
		/// Calculate barometric altitudes for a given sea level pressure.
		/// </summary>
		/// <param name="pSeaLevel">sea level pressure (negative means unknown)</param>

		public void CalcBaroAlt(double pSeaLevel)
		{
			foreach (TrackPoint tp in this.trackPoints)
			{
				// A negative sea level pressure, or a point without pressure, makes that point's
				// barometric altitude invalid. Otherwise the pressure ratio, in which the units
				// cancel, is turned into a height. Example: a Pressure equal to pSeaLevel gives 0.
				// A ratio of 0.9 gives 0.9^0.19 ≈ 0.98018, so (1 - 0.98018) / 2.2558e-05 ≈ 878.6.
				if (pSeaLevel >= 0.0 && tp.Valid(TrackPoint.TpAttributes.Pressure))
				{
					tp.AltBaro = (1.0 - Math.Pow(tp.Pressure / pSeaLevel, 0.19)) / 2.2558e-05;
				}
				else
				{
					tp.InvalidSet(TrackPoint.TpAttributes.BaroAlt);
				}
				// The BaroAlt modified flag is cleared on every point, so the computed values do
				// not count as modified.
				tp.ModifiedReset(TrackPoint.TpAttributes.BaroAlt);
			}
		}

		/// <summary>
		/// Return true if a column type has valid data in this track.
		/// </summary>
		/// <param name="tcType">column type</param>
		/// <returns>true if valid</returns>

		public bool ColWithValidData(TrackColType tcType)
		{
			// Maps a display column to the point attribute behind it and asks HasValidAttribute.
			// Columns not listed in the switch always count as having data.
			switch (tcType)
			{
				case TrackColType.DateTime:
					return this.HasValidAttribute(TrackPoint.TpAttributes.DateTime);
				case TrackColType.Latitude:
					return this.HasValidAttribute(TrackPoint.TpAttributes.Latitude);
				case TrackColType.Longitude:
					return this.HasValidAttribute(TrackPoint.TpAttributes.Longitude);
				case TrackColType.Altitude:
					return this.HasValidAttribute(TrackPoint.TpAttributes.Altitude);
				case TrackColType.BaroAlt:
					return this.HasValidAttribute(TrackPoint.TpAttributes.BaroAlt);
				case TrackColType.Course:
					return this.HasValidAttribute(TrackPoint.TpAttributes.Course);
				case TrackColType.Slope:
					return this.HasValidAttribute(TrackPoint.TpAttributes.Slope);
				case TrackColType.Temperature:
					return this.HasValidAttribute(TrackPoint.TpAttributes.Temperature);
				case TrackColType.Pressure:
					return this.HasValidAttribute(TrackPoint.TpAttributes.Pressure);
				case TrackColType.HeartRate:
					return this.HasValidAttribute(TrackPoint.TpAttributes.HeartRate);
				case TrackColType.Name:
					return this.HasValidAttribute(TrackPoint.TpAttributes.Name);
				case TrackColType.PDOP:
					return this.HasValidAttribute(TrackPoint.TpAttributes.PDOP);
				case TrackColType.HDOP:
					return this.HasValidAttribute(TrackPoint.TpAttributes.HDOP);
				case TrackColType.VDOP:
					return this.HasValidAttribute(TrackPoint.TpAttributes.VDOP);
				case TrackColType.SatsInView:
					return this.HasValidAttribute(TrackPoint.TpAttributes.SatsInView);
				case TrackColType.SatsInUse:
					return this.HasValidAttribute(TrackPoint.TpAttributes.SatsInUse);
				case TrackColType.SatsUsed:
					return this.HasValidAttribute(TrackPoint.TpAttributes.SatsUsed);
				case TrackColType.FixMode:
					return this.HasValidAttribute(TrackPoint.TpAttributes.FixMode);
				case TrackColType.Geoid:
					return this.HasValidAttribute(TrackPoint.TpAttributes.Geoid);
				case TrackColType.SpeedOrig:
					return this.HasValidAttribute(TrackPoint.TpAttributes.SpeedOrig);
				default:
					return true;
			}
		}

		/// <summary>
		/// Check the track if it has some point with the same timestamp.
		/// </summary>
		/// <returns>true if some have found</returns>

		public bool HasSameTimeStamps()
		{
			// Only neighbours are compared, so duplicates are found only in a time-sorted track.
			// Two points with the same time but another point between them are missed. Fewer than
			// two points give false.
			for (int tpIdx = 1; tpIdx < this.trackPoints.Count; tpIdx++)
			{
				if (this.trackPoints[tpIdx - 1].DateTime.Equals(this.trackPoints[tpIdx].DateTime))
				{
					return true ;
				}
			}
			return false ;
		}

		/// <summary>
		/// Correct timestamps.
		/// </summary>
		/// <param name="corrMode">correction mode</param>

		public void CorrectTimestamps(TrackTsCorrection corrMode)
		{
			// False leaves the track untouched; the points are not even renumbered.
			if (corrMode == TrackTsCorrection.False)
			{
				return;
			}

			// In deleting mode, points to remove are collected here. Removal waits until the scan
			// ends, so the scan's indexes stay valid.
			List<TrackPoint> tpList = new List<TrackPoint>();
			
			// loop over all group with the same timestamps

			int tpIdx = 0 ;
			while(tpIdx < this.trackPoints.Count)
			{
				// caculate group size

				int tpIdz = tpIdx;
				// tpIdz ends as the last index whose time equals the time of the group's first
				// point. Only consecutive points join a group, so the track should be sorted
				// first.
				for (int i2 = tpIdx + 1; i2 < this.trackPoints.Count; i2++)
				{
					if (this.trackPoints[tpIdx].DateTime != this.trackPoints[i2].DateTime)
					{
						break;
					}
					tpIdz = i2;
				}

				// we have found a group

				if (tpIdz > tpIdx)
				{
					// A group of n equal timestamps is spread over one second. For n = 4, msDelta
					// = 250, so members 2 to 4 get +250, +500 and +750 ms while the first keeps
					// its time. In any mode other than True and False, the later members are
					// queued for deletion instead, and only the first survives.
					int n = tpIdz - tpIdx + 1;
					double msDelta = 1000.0 / n;
					for (int i = tpIdx + 1; i <= tpIdz; i++)
					{
						if (corrMode == TrackTsCorrection.True)
						{
							this.trackPoints[i].DateTime = this.trackPoints[i].DateTime.AddMilliseconds((i - tpIdx) * msDelta) ;
						}
						else
						{
							tpList.Add(this.trackPoints[i]);
						}
					}
				}
                // Scanning continues after the group. A lone point gives tpIdz == tpIdx, so the
                // scan simply advances by one.
                tpIdx = tpIdz + 1;
			}

			// List.Remove finds each queued point by Equals.
			foreach (TrackPoint tp in tpList)
			{
				this.trackPoints.Remove(tp);
			}

			// Full renumbering and recalculation, needed after deletions and also because shifted
			// times change the step durations.
			for (int i = 0; i < this.trackPoints.Count; i++)
			{
				this.trackPoints[i].Index = i;
				this.CalcPoint(i);
			}

			this.stat = null;
		}

		/// <summary>
		/// Split a track into one (this) or two (this and returned track).
		/// </summary>
		/// <param name="tpIdx">split index</param>
		/// <returns></returns>

		public Track Split(int tpIdx)
		{
			// The split index must leave at least one point in each part. An index of 0 or less,
			// or at or past Count, returns null with the track unchanged.
			if (tpIdx <= 0 ||tpIdx >= this.trackPoints.Count)
			{
				return null;
			}

			// The second track copies the logger details but starts with an empty comment, and its
			// export time and offset come fresh from its own constructor.
			Track track2 = new Track(
				this.logVersion,
				this.deviceName,
				this.deviceInfo,
				this.deviceSerial,
				this.swVersion,
				this.hwVersion,
				this.flashID);
			
			// Points from tpIdx onward are moved, not copied: the same objects now belong to
			// track2.
			for (int i = tpIdx; i < this.trackPoints.Count; i++)
			{
				track2.trackPoints.Add(this.trackPoints[i]);
			}

			// The points left in this track keep their predecessors, so they need no
			// recalculation; only the cache is cleared.
			this.trackPoints.RemoveRange(tpIdx, this.trackPoints.Count - tpIdx);
            this.stat = null;

			// The moved points are renumbered from 0, and the new first point is recalculated with
			// no predecessor.
			for (int i = 0; i < track2.trackPoints.Count; i++)
			{
				track2.trackPoints[i].Index = i;
				track2.CalcPoint(i);
			}

			track2.stat = null;

			return track2 ;
		}

		/// <summary>
		/// Pointer to one or two track points for a given time.
		/// </summary>
		/// <param name="time">time</param>
		/// <param name="tp1">track point before time</param>
		/// <param name="tp2">track point hehind time</param>
		/// <param name="interpolate">true if interpolated values should be returned</param>
		/// <returns></returns>

		public TrackPoint PointAtTime(DateTime time, out TrackPoint tp1, out TrackPoint tp2, bool interpolate)
		{
			// The argument goes through ToUniversalTime, which leaves Utc values unchanged and
			// treats Unspecified ones as local. Stored times are compared with it as UTC.
			DateTime utcTime = time.ToUniversalTime();
			tp1 = tp2 = null;
			int i;

			// search for existing point or its closests points

			for (i = 0; i < this.trackPoints.Count; i++)
			{
				// Scans a time-sorted track, skipping points whose timestamp is invalid. An exact
				// match returns the stored point itself, not a copy, through all three results.
				// The first later point stops the scan, and its list predecessor becomes tp1.
				if (this.trackPoints[i].Invalid(TrackPoint.TpAttributes.DateTime))
				{
					continue;
				}
				DateTime dt = this.trackPoints[i].DateTime;
				if (dt.CompareTo(utcTime) == 0)
				{
					tp1 = tp2 = this.trackPoints[i];
					return this.trackPoints[i];
				}
				if (this.trackPoints[i].DateTime.CompareTo(utcTime) > 0)
				{
					tp1 = i > 0 ? this.trackPoints[i-1] : null;
					tp2 = this.trackPoints[i];
					break;
				}
			}
			// A time before the first point (no tp1), after the last point (no tp2), or next to a
			// point with an invalid time gives null.
			if (tp1 == null || tp2 == null || tp1.Invalid(TrackPoint.TpAttributes.DateTime) || tp2.Invalid(TrackPoint.TpAttributes.DateTime))
			{
				return null;
			}

			// interpolate attributes by building average between existing points

			double f = (utcTime - tp1.DateTime).TotalSeconds / (tp2.DateTime - tp1.DateTime).TotalSeconds ;
			// f is the time fraction between the neighbours: tp1 at 10 s, tp2 at 20 s and a
			// request at 14 s give f = 0.4. Without interpolation, a clone of the nearer point is
			// returned, and both out parameters are set to that clone. f < 0.5 picks tp1, and
			// exactly 0.5 already picks tp2.
			if (!interpolate)
			{
				TrackPoint tp = (TrackPoint)(f < 0.5F ? tp1.Clone() : tp2.Clone());
				tp1 = tp2 = tp;
				return tp;
			}
			// The new point is built from scratch and is not inserted into the track; tp1 and tp2
			// still return the real neighbours.
			TrackPoint tpNew = new TrackPoint();
			
			tpNew.DateTime  = utcTime;
			// Latitude and longitude are interpolated linearly in their raw coordinates, so f =
			// 0.4 puts the point 40 % of the way from tp1 to tp2. Each other continuous value is
			// interpolated only when it is valid on both sides; otherwise it is left unset on the
			// new point.
			tpNew.Pos = new Position(tp1.Pos.Lat() + (Coord)f * (tp2.Pos.Lat() - tp1.Pos.Lat()),
				tp1.Pos.Lng() + (Coord)f * (tp2.Pos.Lng() - tp1.Pos.Lng()));
			if (tp1.Valid(TrackPoint.TpAttributes.Altitude) && tp2.Valid(TrackPoint.TpAttributes.Altitude))
			{
				tpNew.Altitude  = tp1.Altitude + f * (tp2.Altitude - tp1.Altitude);
			}
			if (tp1.Valid(TrackPoint.TpAttributes.Pressure) && tp2.Valid(TrackPoint.TpAttributes.Pressure))
			{
				tpNew.Pressure = tp1.Pressure + f * (tp2.Pressure - tp1.Pressure);
			}
			if (tp1.Valid(TrackPoint.TpAttributes.Temperature) && tp2.Valid(TrackPoint.TpAttributes.Temperature))
			{
				tpNew.Temperature = tp1.Temperature + f * (tp2.Temperature - tp1.Temperature);
			}
			if (tp1.Valid(TrackPoint.TpAttributes.HeartRate) && tp2.Valid(TrackPoint.TpAttributes.HeartRate))
			{
				// Heart rate is rounded to the nearest integer after interpolation.
				tpNew.HeartRate = (int)Math.Round(tp1.HeartRate + f * (tp2.HeartRate - tp1.HeartRate));
			}
			if (tp1.Valid(TrackPoint.TpAttributes.PDOP) && tp2.Valid(TrackPoint.TpAttributes.PDOP))
			{
				tpNew.Pdop  = tp1.Pdop + f * (tp2.Pdop - tp1.Pdop);
			}
			if (tp1.Valid(TrackPoint.TpAttributes.HDOP) && tp2.Valid(TrackPoint.TpAttributes.HDOP))
			{
				tpNew.Hdop = tp1.Hdop + f * (tp2.Hdop - tp1.Hdop);
			}
			if (tp1.Valid(TrackPoint.TpAttributes.VDOP) && tp2.Valid(TrackPoint.TpAttributes.VDOP))
			{
				tpNew.Vdop = tp1.Vdop + f * (tp2.Vdop - tp1.Vdop);
			}
			if (tp1.Valid(TrackPoint.TpAttributes.SatsInView) && tp2.Valid(TrackPoint.TpAttributes.SatsInView))
			{
				// Counts, fix mode and original speed are not blended. They are copied from the
				// nearer neighbour by the same f < 0.5 rule.
				tpNew.SatsInView = (f < 0.5F ? tp1.SatsInView : tp2.SatsInView);
			}
			if (tp1.Valid(TrackPoint.TpAttributes.SatsInUse) && tp2.Valid(TrackPoint.TpAttributes.SatsInUse))
			{
				tpNew.SatsInUse = (f < 0.5F ? tp1.SatsInUse : tp2.SatsInUse);
			}
			if (tp1.Valid(TrackPoint.TpAttributes.SatsUsed) && tp2.Valid(TrackPoint.TpAttributes.SatsUsed))
			{
				// The satellite array is cloned, so the new point does not share it with its
				// neighbour.
				tpNew.SatsUsed = (f < 0.5F ? (int[])tp1.SatsUsed.Clone() : (int[])tp2.SatsUsed.Clone());
			}
			if (tp1.Valid(TrackPoint.TpAttributes.FixMode) && tp2.Valid(TrackPoint.TpAttributes.FixMode))
			{
				tpNew.FixMode = (f < 0.5F ? tp1.FixMode : tp2.FixMode);
			}
			if (tp1.Valid(TrackPoint.TpAttributes.SpeedOrig) && tp2.Valid(TrackPoint.TpAttributes.SpeedOrig))
			{
				tpNew.SpeedOrig = (f < 0.5F ? tp1.SpeedOrig : tp2.SpeedOrig);
			}
			// The result is never a waypoint, and its modified flags are reset so the values set
			// above do not count as edits.
			tpNew.IsWaypoint = false ;
			tpNew.ModifiedReset();

			return tpNew;
		}

		//
		// operations _____________________________________________________________
		//
		// time handling

		/// <summary>
		/// Convert time to time based on the track's timeoffset.
		/// </summary>
		/// <param name="dt">time in UTC</param>
		/// <returns>local time</returns>

		public DateTime ToLocalTime(DateTime dt)
		{
			// Adds the track's fixed offset whatever Kind the value has, so the result is local
			// time only if dt was UTC.
			return dt.Add(this.timeZoneOffset);
		}

		/// <summary>
		/// Return string formatted date time in local time based on the UTC argument and the
		/// track's timeoffset.
		/// </summary>
		/// <param name="dt">time in UTC</param>
		/// <param name="full">include timezone offset</param>
		/// <returns></returns>

		public string DateTimeUtcToLocalStr(DateTime dt, bool full)
		{
			return DateTimeStr(ToLocalTime(dt), full);
		}

		/// <summary>
		/// Return string formatted date in local time based on the UTC argument and the
		/// track's timeoffset.
		/// </summary>
		/// <param name="dt">time in UTC</param>
		/// <param name="full">include timezone offset</param>
		/// <returns></returns>

		public string DateUtcToLocalStr(DateTime dt, bool full)
		{
			// The full flag is passed on, but DateStr and TimeStr ignore it; only DateTimeStr
			// appends an offset.
			return DateStr(ToLocalTime(dt), full);
		}

		/// <summary>
		/// Return string formatted time in local time based on the UTC argument and the
		/// track's timeoffset.
		/// </summary>
		/// <param name="dt">time in UTC</param>
		/// <param name="full">include timezone offset</param>
		/// <returns></returns>

		public string TimeUtcToLocalStr(DateTime dt, bool full)
		{
			return TimeStr(ToLocalTime(dt), full);
		}

		/// <summary>
		/// String formatted date in local time.
		/// </summary>
		/// <param name="dt">local time</param>
		/// <param name="full">include timezone offset</param>
		/// <returns></returns>

		public string DateTimeStr(DateTime dt, bool full)
		{
			// With full set, the result has the form yyyy_MM_ddTHH:mm:ss.fffZ+hh:mm; otherwise a
			// space replaces both T and Z. The sign comes from TotalMinutes and the parts from
			// absolute values. An offset of -5:30 (Hours -5, Minutes -30) becomes -05:30, and a
			// zero offset becomes +00:00. dt must already be local; only the offset text comes
			// from the track.
			string s = dt.ToString("yyyy_MM_dd" + (full ? "T" : " ") + "HH:mm:ss.fff") +
				(full ? "Z" : " ") +
				(this.timeZoneOffset.TotalMinutes < 0d ? "-" : "+") +
				Math.Abs(this.timeZoneOffset.Hours).ToString("d2") + ":" +
				Math.Abs(this.timeZoneOffset.Minutes).ToString("d2");
			return s;
		}

		/// <summary>
		/// String formatted date in local time.
		/// </summary>
		/// <param name="dt">local time</param>
		/// <param name="full">include timezone offset</param>
		/// <returns></returns>

		public string DateStr(DateTime dt, bool full)
		{
			return dt.ToString("yyyy_MM_dd");
		}

		/// <summary>
		/// String formatted time in local time.
		/// </summary>
		/// <param name="dt">local time</param>
		/// <param name="full">include timezone offset</param>
		/// <returns></returns>

		public string TimeStr(DateTime dt, bool full)
		{
			return dt.ToString("HH:mm:ss.fff");
		}

		/// <summary>
		/// Return total duration of track..
		/// </summary>

		public TimeSpan Duration
		{
			// Last stored time minus first in list order, which is negative for an unsorted track
			// whose last point is earlier.
			get { return this.EndTime - this.StartTime; }
		}

		//
		// operations _____________________________________________________________
		//
		// statistics
		// track reduction methods

		/// <summary>
		/// Find all points in a list which are further away from a
		/// line defined by two points then a given tolerance.
		/// </summary>
		/// <param name="points">list of points</param>
		/// <param name="firstPoint">first routepoint in list</param>
		/// <param name="lastPoint">last routpoint in list</param>
		/// <param name="tolerance">tolerance</param>
		/// <param name="pointIndexsToKeep">index</param>
		/// <param name="mode3D">generate two or three dimensional points</param>

		private static void DouglasPeuckerReduction(List<TrackPoint> points, int firstPoint, int lastPoint, double tolerance, ref List<int> pointIndexsToKeep, bool mode3D)
		{
			// One recursive Douglas-Peucker step over the closed range firstPoint..lastPoint. The
			// point farthest from the chord between the two ends is kept if its distance exceeds
			// tolerance, and both halves are then processed the same way. idx stays 0 when no
			// point lies farther than 0 from the chord, which ends the recursion. Kept indexes are
			// appended in discovery order, not in track order.
			double maxDist = 0 ;
			int idx = 0;

			// Find the point with the maximum distance from line between start and end

			for (int i = firstPoint; i < lastPoint; ++i)
			{
				// The loop starts at firstPoint itself and stops before lastPoint. mode3D is
				// passed on to PerpendicularDistance to choose 2D or 3D distance.
				double dist = points[i].PerpendicularDistance(points[firstPoint], points[lastPoint], mode3D);
                if (dist > maxDist)
                {
                   maxDist = dist;
                   idx = i;
                }
			}

			// If max distance is greater than tolerance: recursivly simplify

			if ((maxDist > tolerance) && (idx != 0))
			{
				// The point is inserted in the result list at the right place

				pointIndexsToKeep.Add(idx);

				// Recursivly call. Notice the result list is already in the right order

				DouglasPeuckerReduction(points, firstPoint, idx, tolerance, ref pointIndexsToKeep, mode3D);
				// Both halves share idx as an end point, so idx is measured against neither of
				// their chords.
				DouglasPeuckerReduction(points, idx, lastPoint, tolerance, ref pointIndexsToKeep, mode3D);
			}
		}

		/// <summary>
		/// Determine waypoints to delete using the Douglas-Peucker algorithm.
		/// </summary>
		/// <param name="tolerance">tolerance</param>
		/// <param name="mode3D">use 3D reduction algorithm</param>
		/// <returns>list of indexes to delete</returns>

		public List<int> TrackIdxDelListByDouglasPeucker(double tolerance, bool mode3D)
		{
			// Turns the keep list into a delete list of every point that is neither kept nor
			// flagged as a waypoint. Tracks with fewer than three points give an empty list, so
			// nothing is deleted. kl.Contains scans the keep list for each point, so the cost
			// grows with track length times the number of kept points.
			List<int> kl = this.TrackIdxKeepListByDouglasPeucker(tolerance, mode3D);
			if (kl == null)
			{
				return new List<int>();
			}

			List<int> dl = new List<int>();
			for (int i = 0; i < this.trackPoints.Count; i++)
			{
				if (!this.trackPoints[i].IsWaypoint && !kl.Contains(i))
				{
					dl.Add(i);
				}
			}

			return dl;
		}

		/// <summary>
		/// Determine waypoints to keep using the Douglas-Peucker algorithm.
		/// </summary>
		/// <param name="tolerance">tolerance</param>
		/// <param name="mode3D">use 3D reduction algorithm</param>
		/// <returns>list of indexes to keep</returns>

		public List<int> TrackIdxKeepListByDouglasPeucker(double tolerance, bool mode3D)
		{
			// Needs at least three points; otherwise it returns null, which both callers treat as
			// keeping everything.
			if (this.trackPoints == null  || this.trackPoints.Count < 3)
			{
				return null;
			}

			int firstPoint = 0;
			int lastPoint = this.trackPoints.Count - 1;

			List<int> pointIndexsToKeep = new List<int>();

			// Both ends are always kept, even when lastPoint is moved inward below.
			pointIndexsToKeep.Add(firstPoint);
			pointIndexsToKeep.Add(lastPoint);

			/* Make sure that start and end points are not the same */

			while (this.trackPoints[firstPoint].Equals(this.trackPoints[lastPoint]))
			{
				// The reduction's end point steps back while it Equals the first point, so the
				// chord gets two different ends.
				lastPoint -= 1;
			}

			DouglasPeuckerReduction(this.trackPoints, firstPoint, lastPoint, tolerance, ref pointIndexsToKeep, mode3D);

			return pointIndexsToKeep;
		}

		/// <summary>
		/// Reduce a track using the Douglas-Peucker algorithm.
		/// </summary>
		/// <param name="tolerance">tolerance</param>
		/// <param name="mode3D">use 3D reduction algorithm</param>
		/// <returns>reduced track</returns>

		public List<TrackPoint> TrackReducedByDouglasPeucker(double tolerance, bool mode3D)
		{
			// For fewer than three points this returns the live list itself. Otherwise it returns
			// a new list of the same point objects, sorted back into track order because the
			// reduction collects indexes out of order.
			List<int> iklist = this.TrackIdxKeepListByDouglasPeucker(tolerance, mode3D);
			if (iklist == null)
			{
				return this.trackPoints ;
			}

			List<TrackPoint> tpklist = new List<TrackPoint>();
			iklist.Sort();
			foreach (int tpIdx in iklist)
			{
				tpklist.Add(this.trackPoints[tpIdx]);
			}

			return tpklist ;
		}

		//
		// operations _____________________________________________________________
		//
		// statistics
		// track reduction methods
		//
		// uniform distance
		// creates and returns a reduced track using a uniform distance

		/// <summary>
		/// Build a new list with a track point every X meters.
		/// </summary>
		/// <param name="meters">meters</param>
		/// <returns>track point list</returns>

		public List<TrackPoint> TrackPointListByDistance(double meters)
		{
			// Covers the whole track and needs at least one point.
			return this.TrackPointListByDistance(0, this.trackPoints.Count - 1, meters);
		}

		/// <summary>
		/// Build a new list with a track point every X meters between two indices.
		/// </summary>
		/// <param name="tpStartIdx">start track point index</param>
		/// <param name="tpEndIdx">end track point index</param>
		/// <param name="meters">meters</param>
		/// <returns>track point list</returns>

		public List<TrackPoint> TrackPointListByDistance(int tpStartIdx, int tpEndIdx, double meters)
		{
			// DistAbs is used as the running distance from the track start, so the targets are
			// startDist + meters, + 2·meters and so on up to endDist. meters must be positive,
			// otherwise distNext never passes endDist. Example with meters 100 and DistAbs 0, 80,
			// 130: the target 100 passes 80 and is met at 130, so f = (100 - 80) / (130 - 80) =
			// 0.4.
			List<TrackPoint> tpList = new List<TrackPoint>();
			double startDist = this.trackPoints[tpStartIdx].DistAbs;
			double endDist = this.trackPoints[tpEndIdx].DistAbs;
			// lastPos is where the next scan resumes. It is set to the point that ended the
			// previous scan, so that point is seen again and can bracket the next target together
			// with its predecessor.
			int lastPos = tpStartIdx + 1;
			for  (double distNext = startDist + meters; distNext <= endDist; distNext += meters)
			{
				// minAlt and maxAlt collect the altitude span met since the last emitted point.
				// The i == lastPos test resets them at the first point of each scan, so their 0
				// start values are never used.
				double minAlt = 0;
				double maxAlt = 0;

				for (int i = lastPos; i < this.trackPoints.Count; i++)
				{
					double d = this.trackPoints[i].DistAbs;

					if (d == distNext)
					{
						// An exact hit still goes through CreateInterpolated, with both ends set
						// to the same point and a fraction of 1.0. The call also receives the
						// track's start point, the last emitted point (null for the first) and the
						// new point's list position.
						TrackPoint tp = TrackPoint.CreateInterpolated(this.trackPoints[tpStartIdx],
							tpList.Count > 0 ? tpList[tpList.Count - 1] : null,
							this.trackPoints[i],
							this.trackPoints[i],
							1.0,
							tpList.Count);
						// The emitted point's own altitude joins the span, which is stored on that
						// point as spanMinAlt and spanMaxAlt.
						if (i == lastPos || tp.Altitude < minAlt)
						{
							minAlt = tp.Altitude;
						}
						if (i == lastPos || tp.Altitude > maxAlt)
						{
							maxAlt = tp.Altitude;
						}
						tp.spanMinAlt = minAlt;
						tp.spanMaxAlt = maxAlt;
						tpList.Add(tp);
						lastPos = i;
						break;
					}
					else if (d > distNext)
					{
						double d1 = this.trackPoints[i - 1].DistAbs;
						// f is the fraction of the step from point i-1 to point i at which the
						// target lies, and it is passed to CreateInterpolated.
						double f = (distNext - d1) / (d - d1);
						TrackPoint tp = TrackPoint.CreateInterpolated(this.trackPoints[tpStartIdx],
							tpList.Count > 0 ? tpList[tpList.Count - 1] : null,
							this.trackPoints[i-1],
							this.trackPoints[i],
							f,
							tpList.Count);
						if (i == lastPos || tp.Altitude < minAlt)
						{
							minAlt = tp.Altitude;
						}
						if (i == lastPos || tp.Altitude > maxAlt)
						{
							maxAlt = tp.Altitude;
						}
						tp.spanMinAlt = minAlt;
						tp.spanMaxAlt = maxAlt;
						tpList.Add(tp);
						lastPos = i;
						break;
					}
					else
					{
						// Points passed before the target is reached only widen the altitude span;
						// they are not emitted.
						if (i == lastPos || this.trackPoints[i].Altitude < minAlt)
						{
							minAlt = this.trackPoints[i].Altitude;
						}
						if (i == lastPos || this.trackPoints[i].Altitude > maxAlt)
						{
							maxAlt = this.trackPoints[i].Altitude;
						}
					}
				}
			}
			// The track itself is not changed, and its start point is not among the results
			// because the first target lies one step past it.
			return tpList;
		}

		/// <summary>
		/// Build a new list with a track point every X seconds.
		/// </summary>
		/// <param name="seconds">seconds</param>
		/// <returns>track point list</returns>

		public List<TrackPoint> TrackPointListByTime(ulong seconds)
		{
			// Covers the whole track and needs at least one point.
			return this.TrackPointListByTime(0, this.trackPoints.Count - 1, seconds);
		}

		/// <summary>
		/// Build a new list with a track point every X seconds between two indices.
		/// </summary>
		/// <param name="tpStartIdx">start track point index</param>
		/// <param name="tpEndIdx">end track point index</param>
		/// <param name="seconds">seconds</param>
		/// <returns>track point list</returns>

		public List<TrackPoint> TrackPointListByTime(int tpStartIdx, int tpEndIdx, ulong seconds)
		{
			List<TrackPoint> tpList = new List<TrackPoint>();
			// Times are TimeDeltaAbs rounded to whole seconds, used as seconds since the track
			// start and held as ulong, so the targets are startTime + seconds and its multiples.
			// seconds must be positive for the loop to advance. Example with seconds 10 and
			// rounded times 0, 7, 12: the target 10 is bracketed by 7 and 12, giving f = (10 - 7)
			// / (12 - 7) = 0.6.
			ulong startTime = (ulong)Math.Round(this.trackPoints[tpStartIdx].TimeDeltaAbs.TotalSeconds);
			ulong endTime = (ulong)Math.Round(this.trackPoints[tpEndIdx].TimeDeltaAbs.TotalSeconds);
			int lastPos = tpStartIdx + 1;
			for  (ulong timeNext = startTime + seconds; timeNext <= endTime; timeNext += seconds)
			{
				for (int i = lastPos; i < this.trackPoints.Count; i++)
				{
					// Unlike the distance variant, passed points only move the scan on; no
					// altitude span is recorded.
					ulong time =  (ulong)Math.Round(this.trackPoints[i].TimeDeltaAbs.TotalSeconds);

					if (time == timeNext)
					{
						tpList.Add(TrackPoint.CreateInterpolated(
							this.trackPoints[tpStartIdx],
							tpList.Count > 0 ? tpList[tpList.Count - 1] : null,
							this.trackPoints[i],
							this.trackPoints[i],
							1.0F,
							tpList.Count));
						lastPos = i;
						break;
					}
					else if (time > timeNext)
					{
						// The bracket start is rounded as well, so sub-second offsets never enter
						// f.
						ulong n1 = (ulong)Math.Round(this.trackPoints[i - 1].TimeDeltaAbs.TotalSeconds);
						double f = (double)(timeNext - n1) / (double)(time - n1);
						tpList.Add(TrackPoint.CreateInterpolated(
							this.trackPoints[tpStartIdx],
							tpList.Count > 0 ? tpList[tpList.Count - 1] : null,
							this.trackPoints[i-1],
							this.trackPoints[i],
							f,
							tpList.Count));
						lastPos = i;
						break;
					}
				}
			}
			return tpList;
		}

		//
		// operations _____________________________________________________________
		//
		// statistics
		// generic

		private void GetAltUpDownTimeGrid(int startPoint, int endPoint,
			bool eachPoint, int altThreshold, int timeGrid,
			out double up, out double down)
		{
			// Counts climb and descent on a fixed time grid. Every timeGrid seconds from the
			// start, an altitude is taken, either exactly or interpolated from the bracketing
			// points, and compared with the last counted altitude. Times are truncated to whole
			// seconds here, and point validity is not checked. An interpolated altitude is rounded
			// to a whole number; an exact hit is not.
			up = 0;
			down = 0;
			ulong startTime = (ulong)this.trackPoints[startPoint].TimeDeltaAbs.TotalSeconds;
			ulong endTime = (ulong)this.trackPoints[endPoint].TimeDeltaAbs.TotalSeconds;
			double lastAlt = this.trackPoints[startPoint].Altitude;
			int lastPos = startPoint + 1;
			for (ulong timeNext = startTime + (ulong)timeGrid; timeNext <= endTime; timeNext +=  (ulong)timeGrid)
			{
				double alt = 0;
				int i;
				for (i = lastPos; i <= endPoint; i++)
				{
					ulong time = (ulong)this.trackPoints[i].TimeDeltaAbs.TotalSeconds;
					double ptAlt = this.trackPoints[i].Altitude;
					if (timeNext == time)
					{
						alt = ptAlt;
						lastPos = i;
						break;
					}
					else if (timeNext < time)
					{
						ulong n0 = (ulong)this.trackPoints[i-1].TimeDeltaAbs.TotalSeconds;
						double prevAlt = this.trackPoints[i-1].Altitude;
						double f = (double)(timeNext - n0) / (double)(time - n0);
						alt = (int)Math.Round(prevAlt + (ptAlt - prevAlt) * f);
						lastPos = i;
						break;
					}
				}
				// Same threshold rule as in GetAltUpDown: only changes of at least altThreshold
				// count and move the reference, and eachPoint makes the reference follow every
				// sample.
				double delta = alt - lastAlt;
				if (Math.Abs(delta) >= altThreshold)
				{
					if (delta < 0)
					{
						down -= delta;
					}
					else
					{
						up += delta;
					}
					lastAlt = alt;
				}
				else if (eachPoint)
				{
					lastAlt = alt;
				}
			}
		}

		//
		// operations _____________________________________________________________
		//
		// statistics
		// index check before using counters

		/// <summary>
		/// Find first point with given attributes.
		/// </summary>
		/// <param name="startIdx">search start index</param>
		/// <param name="endIdx">search end index</param>
		/// <param name="attribs">attributes</param>
		/// <returns></returns>

		private int FindStartPoint(int startIdx, int endIdx, TrackPoint.TpAttributes attribs)
		{
			// Skips forward past points missing at least one of attribs, and returns -1 once the
			// search passes endIdx. startIdx itself must be a valid list index, because it is read
			// before any bound check.
			while (this.trackPoints[startIdx].Invalid(attribs, TrackPoint.TpAttribsOption.AtLeastOne))
			{
				startIdx++;
				if (startIdx > endIdx)
				{
					return -1;
				}
			}
			return startIdx;
		}

		/// <summary>
		/// Find last point with given attributes.
		/// </summary>
		/// <param name="startIdx">search start index</param>
		/// <param name="endIdx">search end index</param>
		/// <param name="attribs">attributes</param>
		/// <returns></returns>

		private int FindEndPoint(int startIdx, int endIdx, TrackPoint.TpAttributes attribs)
		{
			// Mirror of FindStartPoint stepping backwards; it returns -1 once endIdx drops below
			// startIdx, and at once when FindStartPoint found nothing (startIdx -1).
			if (startIdx == -1)
			{
				return -1;
			}
			while (this.trackPoints[endIdx].Invalid(attribs, TrackPoint.TpAttribsOption.AtLeastOne))
			{
				endIdx--;
				if (startIdx > endIdx)
				{
					return -1;
				}
			}
			return endIdx;
		}

		/// <summary>
		/// Holds a point reached by a distance search together with the points passed on the way to
		/// it, for averaging. TrackPoint is a reference type, so copies of this struct still write
		/// to the same point objects.
		/// </summary>
		struct TpSegment
		{
			public TrackPoint tp;
			public List<TrackPoint> seenTps;
            
			public TpSegment(TrackPoint tp)
			{
				this.tp = tp;
				this.seenTps = new List<TrackPoint>();
			}
			public TpSegment(TrackPoint tp, List<TrackPoint> seenTps)
			{
				this.tp = tp;
				this.seenTps = seenTps;
			}
			public double DistAbs
			{
				get { return this.tp.DistAbs; }
			}
			public double Altitude
			{
				get { return this.tp.Altitude; }
			}
			public double AltitudeAvg
			{
				get
				{
					// Plain mean of the reached point's altitude and the valid altitudes of the
					// passed points. The reached point's altitude is counted without a validity
					// check.
					double sum = this.tp.Altitude;
					double count = 1;
					foreach (TrackPoint tp in seenTps)
					{
						if (tp.Valid(TrackPoint.TpAttributes.Altitude))
						{
							sum += tp.Altitude;
							count++;
						}
					}
					double alt = sum / count;
					return alt;
				}
			}
			public double AltitudeAvgWeighted
			{
				get
				{
					// Weights altitudes by each point's DistRel, the length of the step leading to
					// it. The total includes passed points whose altitude is invalid, and their
					// share is simply dropped. Example: a reached altitude of 100 with DistRel 10
					// and one passed point at 110 with DistRel 30 give 100·0.25 + 110·0.75 =
					// 107.5. A zero total returns the reached altitude.
					double dist = this.tp.DistRel;
					foreach (TrackPoint tp in seenTps)
					{
						dist += tp.DistRel;
					}
					if (dist == 0)
					{
						return this.tp.Altitude;
					}
					double alt = this.tp.Altitude * (this.tp.DistRel / dist);
					foreach (TrackPoint tp in seenTps)
					{
						if (tp.Valid(TrackPoint.TpAttributes.Altitude))
						{
							alt += tp.Altitude * (tp.DistRel / dist);
						}
					}
					return alt;
				}
			}
		}

		/// <summary>
		/// Track point at a specific distance from the start.
		/// </summary>
		/// <param name="firstTp">first track point</param>
		/// <param name="lastTp">last track point</param>
		/// <param name="endTpIdx">maximum range</param>
		/// <param name="atAbsDist">from first point</param>
		/// <param name="interpolate">interpolation flag</param>
		/// <param name="attribs">valid attributes</param>
		/// <returns>point found</returns>

		private TpSegment GetPointAtDist(TrackPoint firstTp, TrackPoint lastTp, int endTpIdx, double atAbsDist, bool interpolate, TrackPoint.TpAttributes attribs)
		{
			List<TrackPoint> tpl = new List<TrackPoint>();
			// The search resumes after lastTp, or starts at firstTp on the first call, so
			// successive calls move forward along the track. Points missing DistAbs or any of
			// attribs are skipped.
			int firstTpIdx = lastTp != null ? lastTp.Index + 1 : firstTp.Index;
			for (int tpIdx = firstTpIdx; tpIdx <= endTpIdx; tpIdx++)
			{
				TrackPoint tp = this.trackPoints[tpIdx];
				if (tp.Invalid(TrackPoint.TpAttributes.DistAbs | attribs, TrackPoint.TpAttribsOption.AtLeastOne))
				{
					continue;
				}
				// An exact hit returns the stored point with an empty list of passed points.
				if (tp.DistAbs == atAbsDist)
				{
					TrackPoint tpnew = tp;
					return new TpSegment(tpnew);
				}
				if (tp.DistAbs > atAbsDist)
				{
					// tp1 is the last valid point passed, or lastTp when none was passed.
					// SlopeCalcX's first call has no lastTp, but it targets firstTp's own
					// distance, which ends in the exact-hit branch above before any bracket is
					// needed.
					TrackPoint tp1 = tpl.Count > 0 ? tpl[tpl.Count - 1] : lastTp;
					double f = (atAbsDist - tp1.DistAbs) / (tp.DistAbs - tp1.DistAbs);
					TrackPoint tpr;
					if (interpolate)
					{
						tpr = TrackPoint.CreateInterpolated(
							firstTp,
							tp1,
							tp1,
							tp,
							f,
							tp1.Index);
					}
					else
					{
						// Without interpolation, the nearer bracket point itself is returned.
						tpr = (f < 0.5F ? tp1 : tp) ;
					}
                    // The passed list ends with tp1 whenever tp1 was a passed point.
                    return new TpSegment(tpr, tpl);
				}
				tpl.Add(tp);
			}
			// When no point reaches the target, the end point is returned together with copies of
			// the points between lastTp and it, made by the TrackPoint copy constructor.
			tpl.Clear();
			for (int tpIdx = lastTp.Index + 1; tpIdx < endTpIdx; tpIdx++)
			{
				tpl.Add(new TrackPoint(this.trackPoints[tpIdx]));
			}
			return new TpSegment(this.trackPoints[endTpIdx], tpl);
		}

		//
		// operations _____________________________________________________________
		//
		// statistics
		// left segment at point

		private TpSegment LeftSegment(int startTpIdx, int endTpIdx, int curIdx, double dist, TrackPoint.TpAttributes attribs, SlopeOptions opts)
		{
			// Walks backwards from curIdx toward startTpIdx until the points lie dist behind the
			// current one, collecting the valid points passed. Example with the current point at
			// DistAbs 500, dist 50, a passed point at 460 and the next point back at 440: f = (500
			// - 50 - 440) / (460 - 440) = 0.5. With interpolation, a point at 450 is built;
			// otherwise f < 0.5 fails and the passed point at 460 is taken.
			TrackPoint tp1 = this.trackPoints[curIdx];
			List<TrackPoint> tpl = new List<TrackPoint>();
			for (int tpIdx = curIdx - 1; tpIdx >= startTpIdx; tpIdx--)
			{
				TrackPoint tp = this.trackPoints[tpIdx];
				if (tp.Invalid(TrackPoint.TpAttributes.DistAbs | attribs, TrackPoint.TpAttribsOption.AtLeastOne))
				{
					continue;
				}
				if (tp1.DistAbs - tp.DistAbs == dist)
				{
					// Passed points are collected going backwards, so the list is reversed into
					// track order.
					tpl.Reverse();
					return new TpSegment(tp, tpl);
				}
				if (tp1.DistAbs - tp.DistAbs > dist)
				{
					// tp2 is the last point passed, or the current point itself when none was
					// passed; f runs from tp toward tp2.
					TrackPoint tp2 = tpl.Count > 0 ? tpl[tpl.Count - 1] : tp1;
					double f = (tp1.DistAbs - dist - tp.DistAbs) / (tp2.DistAbs - tp.DistAbs);
					TrackPoint tpFound;
					if (opts.endPointMode == SlopeEndpointMode.Interpolate)
					{
						tpFound = TrackPoint.CreateInterpolated(this.trackPoints[startTpIdx], tp, tp, tp2, f, tp.Index);
					}
					else
					{
						tpFound = (f < 0.5 ? tp : tp2);
					}
					tpl.Reverse();
					return new TpSegment(tpFound, tpl);
				}
				tpl.Add(tp);
			}
			// Reaching the start of the range ends the segment at the start point.
			tpl.Clear();
			for (int tpIdx = startTpIdx - 1 ; tpIdx > startTpIdx; tpIdx--)
			{
				tpl.Add(new TrackPoint(this.trackPoints[tpIdx]));
			}
			tpl.Reverse();
			return new TpSegment(this.trackPoints[startTpIdx], tpl);
		}

		//
		// operations _____________________________________________________________
		//
		// statistics
		// right segment at point

		private TpSegment RightSegment(int startTpIdx, int endTpIdx, int curIdx, double dist, TrackPoint.TpAttributes attribs, SlopeOptions opts)
		{
			// Mirror of LeftSegment going forward toward endTpIdx, with the passed points already
			// in track order. Example with the current point at 500, dist 50, a passed point at
			// 540 and the next at 560: f = (550 - 540) / (560 - 540) = 0.5.
			TrackPoint tp1 = this.trackPoints[curIdx];
			List<TrackPoint> tpl = new List<TrackPoint>();
			for (int tpIdx = curIdx + 1; tpIdx <= endTpIdx; tpIdx++)
			{
				TrackPoint tp = this.trackPoints[tpIdx];
				if (tp.Invalid(TrackPoint.TpAttributes.DistAbs | attribs, TrackPoint.TpAttribsOption.AtLeastOne))
				{
					continue;
				}
				if (tp.DistAbs - tp1.DistAbs == dist)
				{
					return new TpSegment(tp, tpl);
				}
				if (tp.DistAbs - tp1.DistAbs > dist)
				{
					TrackPoint tp2 = tpl.Count > 0 ? tpl[tpl.Count - 1] : tp1;
					double f = (tp1.DistAbs + dist - tp2.DistAbs) / (tp.DistAbs - tp2.DistAbs);
					TrackPoint tpFound;
					if (opts.endPointMode == SlopeEndpointMode.Interpolate)
					{
						tpFound = TrackPoint.CreateInterpolated(this.trackPoints[startTpIdx], tp2, tp2, tp, f, tp2.Index);
					}
					else
					{
						tpFound = (f < 0.5 ? tp2 : tp) ;
					}
					return new TpSegment(tpFound, tpl);
				}
				tpl.Add(tp);
			}
			// Reaching the end of the range ends the segment at the end point.
			tpl.Clear();
			for (int tpIdx = startTpIdx + 1 ; tpIdx < startTpIdx; tpIdx++)
			{
				tpl.Add(new TrackPoint(this.trackPoints[tpIdx]));
			}
			return new TpSegment(this.trackPoints[endTpIdx], tpl);
		}

		//
		// operations _____________________________________________________________
		//
		// statistics
		// slopes using around point (kind of strange)

		/// <summary>
		/// Slope around point algortihm.
		/// </summary>
		/// <param name="opts">options</param>

		public void SlopeCalc(SlopeOptions opts)
		{
			// Covers the whole track and needs at least one point.
			this.SlopeCalc(0, this.trackPoints.Count - 1, opts);
		}

		/// <summary>
		/// Slope around point with start and end parameters.
		/// </summary>
		/// <param name="startTpIdx"></param>
		/// <param name="endTpIdx"></param>
		/// <param name="opts"></param>

		public void SlopeCalc(int startTpIdx, int endTpIdx, SlopeOptions opts)
		{
			// The range is narrowed to its first and last points that have both Altitude and
			// DistAbs valid. Nothing is done when no such point exists or only one remains.
			startTpIdx = this.FindStartPoint(startTpIdx, endTpIdx, TrackPoint.TpAttributes.Altitude | TrackPoint.TpAttributes.DistAbs);
			endTpIdx = this.FindEndPoint(startTpIdx, endTpIdx, TrackPoint.TpAttributes.Altitude | TrackPoint.TpAttributes.DistAbs);
			if (startTpIdx == -1 || endTpIdx == -1 || startTpIdx >= endTpIdx)
			{
				return;
			}

			// rangeDistribution is clamped to 0..1 and splits avgRange into a backward and a
			// forward distance: avgRange 100 with 0.3 gives 30 behind and 70 ahead.
			double r = Math.Max(Math.Min(opts.rangeDistribution, 1.0), 0.0);
			double lr = opts.avgRange * r ;
			double rr = opts.avgRange - lr ;

			for (int curIdx = startTpIdx; curIdx <= endTpIdx; curIdx++) {
				TrackPoint tpCurrent = this.trackPoints[curIdx];

				// Double.MinValue marks that no slope was computed, which only Simple mode can
				// leave when the point lacks DistRel or DistVert.
				double result = Double.MinValue;
				if (opts.method == SlopeMode.Simple)
				{
					if (tpCurrent.Valid(TrackPoint.TpAttributes.DistRel | TrackPoint.TpAttributes.DistVert))
					{
						// Simple mode uses only the step into this point, as a percentage: a rise
						// of 3 over 60 gives 5. A zero-length step gives 0.
						result = tpCurrent.DistRel != 0 ? tpCurrent.DistVert / tpCurrent.DistRel * 100.0 : 0;
					}
				}
				else
				{
					TpSegment tpLeft = LeftSegment(startTpIdx, endTpIdx, curIdx, lr, TrackPoint.TpAttributes.Altitude, opts);
					TpSegment tpRight = RightSegment(startTpIdx, endTpIdx, curIdx, rr, TrackPoint.TpAttributes.Altitude, opts);
	
					// The window holds both segment ends, all passed points and the current point,
					// in track order. Each contributes the slope of its own incoming step, so an
					// interpolated end contributes whatever DistRel and DistVert
					// CreateInterpolated gave it.
					List<TrackPoint> all = new List<TrackPoint>();
					all.Add(tpLeft.tp);
					foreach (TrackPoint tp in tpLeft.seenTps)
					{
						all.Add(tp) ;
					}
					all.Add(tpCurrent);
					foreach (TrackPoint tp in tpRight.seenTps)
					{
						all.Add(tp) ;
					};
					all.Add(tpRight.tp);

					result = 0 ;
					// Plain mode averages the step slopes equally; weighted mode weights each by
					// its step length. Example with a slope of 10 over DistRel 10 and 0 over
					// DistRel 30: plain gives 5, weighted gives 10·10/40 = 2.5.
					if (opts.avgMode != SlopeAvgMode.Weighted)
					{
						foreach (TrackPoint tp in all)
						{
							double slope = tp.DistRel != 0 ? tp.DistVert / tp.DistRel * 100.0 : 0 ;
							result += slope / all.Count;
						}						
					}
					else
					{
						double sumDist = 0;
						foreach (TrackPoint tp in all)
						{
							sumDist += tp.DistRel;
						}
						foreach (TrackPoint tp in all)
						{
							double slope = tp.DistRel != 0 ? tp.DistVert / tp.DistRel * 100.0 : 0 ;
							result += slope  * tp.DistRel / sumDist;
						}
					}
				}
				if (result != Double.MinValue)
				{
					tpCurrent.Slope  = result;
				}
				else
				{
					tpCurrent.InvalidSet(TrackPoint.TpAttributes.Slope);
				}
			}
		}

		public void SlopeCalcX(int startTpIdx, int endTpIdx, SlopeOptions opts)
		{
			// Samples the range every half avgRange along DistAbs and gives each sample the slope
			// between its neighbours. A sliding window of three samples sets the middle sample's
			// slope to the difference of the outer samples' distance-weighted altitudes over their
			// distance, times 100. That slope is also copied to the points passed on the way to
			// the middle sample, and then the oldest sample drops out. The first sample gets slope
			// 0 and is marked invalid; the second takes the slope from the first two.
			startTpIdx = this.FindStartPoint(startTpIdx, endTpIdx, TrackPoint.TpAttributes.Altitude | TrackPoint.TpAttributes.DistAbs);
			endTpIdx = this.FindEndPoint(startTpIdx, endTpIdx, TrackPoint.TpAttributes.Altitude | TrackPoint.TpAttributes.DistAbs);
			if (startTpIdx == -1 || endTpIdx == -1 || startTpIdx >= endTpIdx)
			{
				return;
			}

			double minDist = this.trackPoints[startTpIdx].DistAbs;
			double maxDist = this.trackPoints[endTpIdx].DistAbs;
			List<TpSegment> listOfTpSegment = new List<TpSegment>();

			TrackPoint lastTp = null;
			// dist is half of avgRange. The loop limit maxDist + avgRange - 1 keeps sampling past
			// the last point, so samples near the end still get a right-hand neighbour. Example:
			// avgRange 100, minDist 0 and maxDist 230 give samples at 0, 50 … 300, and those past
			// 230 fall back to the end point.
			double dist = opts.avgRange / 2;
			bool interpolate = opts.endPointMode == SlopeEndpointMode.Interpolate;
			for (double currDist = minDist; currDist <= maxDist + (2 * dist) - 1 ; currDist += dist)
			{
				// The first call passes lastTp as null and targets the start point's own distance,
				// which GetPointAtDist meets exactly.
				TpSegment tp = this.GetPointAtDist(this.trackPoints[startTpIdx], lastTp, endTpIdx, currDist, interpolate, TrackPoint.TpAttributes.Altitude);
				if (tp.tp == null)
				{
					break;
				}
				listOfTpSegment.Add(tp);
				lastTp = tp.tp;

				if (listOfTpSegment.Count == 1)
				{
					// Slope is written through the struct copy onto the shared point object.
					TpSegment last = listOfTpSegment[0];
					last.tp.Slope = 0;
					last.tp.InvalidSet(TrackPoint.TpAttributes.Slope) ;
				}
				else if (listOfTpSegment.Count == 2)
				{
					TpSegment tp1 = listOfTpSegment[0];
					TpSegment tp2 = listOfTpSegment[1];
					double deltaAltWeighted = tp2.AltitudeAvgWeighted - tp1.AltitudeAvgWeighted;
					double deltaDist = tp2.DistAbs - tp1.DistAbs;
					// Example: weighted altitudes of 100 and 104 over a distance of 50 give a
					// slope of 8.
					double d = deltaDist != 0 ? deltaAltWeighted / deltaDist * 100.0 : 0 ;
					tp2.tp.Slope = d;
					foreach (TrackPoint seenTp in tp2.seenTps)
					{
						seenTp.Slope = d;
					}
				}
				else if (listOfTpSegment.Count >= 3)
				{
					TpSegment tp1 = listOfTpSegment[0];
					TpSegment tp2 = listOfTpSegment[1];
					TpSegment tp3 = listOfTpSegment[2];
					double deltaAltWeighted = tp3.AltitudeAvgWeighted - tp1.AltitudeAvgWeighted;
					double deltaDist = tp3.DistAbs - tp1.DistAbs;
					double slope = deltaDist != 0 ? deltaAltWeighted / deltaDist * 100.0 : 0 ;
					tp2.tp.Slope = slope;
					foreach (TrackPoint seenTp in tp2.seenTps)
					{
						seenTp.Slope = slope;
					}
					// Dropping the oldest sample keeps the window at three, so each later sample
					// becomes the middle one once.
					listOfTpSegment.RemoveAt(0);
				}
			}
		}

		//
		// operations _____________________________________________________________
		//
		// statistics
		// generic algorithm for ascent and descent using distances

		private void GetAltUpDownDistGrid(int startPoint, int endPoint,
			bool eachPoint, int altThreshold, int distGrid,
			out double up, out double down)
		{
			// Same grid rule as GetAltUpDownTimeGrid but on distance. An altitude is taken every
			// distGrid of DistAbs from the first valid point, points without Altitude or DistAbs
			// are skipped, and interpolated altitudes are not rounded. distGrid must be positive
			// for the loop to advance.
			up = 0;
			down = 0;
			startPoint = this.FindStartPoint(startPoint, endPoint, TrackPoint.TpAttributes.Altitude | TrackPoint.TpAttributes.DistAbs);
			endPoint = this.FindEndPoint(startPoint, endPoint, TrackPoint.TpAttributes.Altitude | TrackPoint.TpAttributes.DistAbs);
			if (startPoint == -1 || endPoint == -1 || startPoint >= endPoint)
			{
				return;
			}
			double minDist = this.trackPoints[startPoint].DistAbs;
			double maxDist = this.trackPoints[endPoint].DistAbs;
			double lastAlt = this.trackPoints[startPoint].Altitude;
			int lastPos = startPoint + 1;
			for (double distNext = minDist + distGrid; distNext <= maxDist; distNext += distGrid)
			{
				double alt = 0;
				int i;
				for (i = lastPos; i <= endPoint; i++)
				{
					if (this.trackPoints[i].Invalid(TrackPoint.TpAttributes.Altitude | TrackPoint.TpAttributes.DistAbs, TrackPoint.TpAttribsOption.AtLeastOne))
					{
						continue;
					}
					double dist = this.trackPoints[i].DistAbs;
					double ptAlt = this.trackPoints[i].Altitude;
					if (distNext == dist)
					{
						alt = ptAlt;
						lastPos = i;
						break;
					}
					else if (distNext < dist)
					{
						double distOld = this.trackPoints[i-1].DistAbs;
						double prevAlt = this.trackPoints[i-1].Altitude;
						double f = (double)(distNext - distOld) / (double)(dist - distOld);
						alt = prevAlt + (ptAlt - prevAlt) * f;
						lastPos = i;
						break;
					}
				}
				double delta = alt - lastAlt;
				if (Math.Abs(delta) >= altThreshold)
				{
					if (delta < 0)
					{
						down -= delta;
					}
					else
					{
						up += delta;
					}
					lastAlt = alt;
				}
				else if (eachPoint)
				{
					lastAlt = alt;
				}
			}
		}

		//
		// operations _____________________________________________________________
		//
		// statistics
		// simple consecutive algorithm for ascent and descent

		private void GetAltUpDown(int startPoint, int endPoint, bool eachPoint, int altThreshold, out double up, out double down)
		{
			// Compares consecutive valid altitudes. Only changes of at least altThreshold count
			// and move the reference altitude; with eachPoint, the reference also follows smaller
			// changes. Example with threshold 5 and altitudes 100, 103, 106: without eachPoint,
			// 103 is ignored and 106 - 100 = 6 counts as climb. With eachPoint, the reference
			// moves to 103, and 106 - 103 = 3 never counts, giving 0.
			up = 0;
			down = 0;
			startPoint = this.FindStartPoint(startPoint, endPoint, TrackPoint.TpAttributes.Altitude | TrackPoint.TpAttributes.DistAbs);
			endPoint = this.FindEndPoint(startPoint, endPoint, TrackPoint.TpAttributes.Altitude | TrackPoint.TpAttributes.DistAbs);
			if (startPoint == -1 || endPoint == -1 || startPoint >= endPoint)
			{
				return;
			}
			double lastAlt = this.trackPoints[startPoint].Altitude;
			for (int i = startPoint + 1; i <= endPoint; i++)
			{
				// Points after the start are filtered on Altitude only, not on DistAbs.
				if (this.trackPoints[i].Invalid(TrackPoint.TpAttributes.Altitude))
				{
					continue;
				}

				double alt = this.trackPoints[i].Altitude;
				double delta = alt - lastAlt;
				if (Math.Abs(delta) >= altThreshold)
				{
					if (delta < 0)
					{
						down -= delta;
					}
					else
					{
						up += delta;
					}
					lastAlt = alt;
				}
				else if (eachPoint)
				{
					lastAlt = alt;
				}
			}
		}

		//
		// operations _____________________________________________________________
		//
		// statistics
		// slicing into moving and resting

		/// <summary>
		/// Set or reset waypoints at the start and the end of each pause period in an track section.
		/// </summary>
		/// <param name="st">statistic parameters</param>
		/// <param name="opts">options</param>

		public void CalcMovingAndPausingTimes(TrackStat st, TrackStatOpts opts)
		{
			// Marks pause runs on the points of the statistic's range and splits its time into
			// moving and resting. A run starts at the point before the first point with SpeedRel
			// at or below pauseSpeed, and ends at the point before the next faster one. Runs
			// lasting at least pauseMinutes count as pauses. Example with pauseMinutes 2, points
			// one minute apart and speeds fast, slow, slow, slow, fast: the run spans points 0 to
			// 3, three minutes. Point 0 becomes Begin, points 1 and 2 True, point 3 End, with
			// PauseCount 1 and RestingTime 3 min.
			TrackPoint tpNotMoving = null;

			st.MovingTime = TimeSpan.Zero;
			st.RestingTime = TimeSpan.Zero;
			st.PauseCount = 0;

			for (int tpIdx = st.StartPoint; tpIdx <= st.EndPoint; tpIdx++)
			{
				// Pause flags in the range are cleared first, so recomputing with other options
				// drops the old marks.
				this.trackPoints[tpIdx].Pause = TrackPoint.TpPause.None;

				// Points without speed or time neither open nor close a run.
				if (this.trackPoints[tpIdx].Invalid(TrackPoint.TpAttributes.SpeedRel))
				{
					continue;
				}

				if (this.trackPoints[tpIdx].Invalid(TrackPoint.TpAttributes.DateTime))
				{
					continue;
				}

				// The end point never counts as slow, so a run still open at the end is closed
				// there.
				if (this.trackPoints[tpIdx].SpeedRel <= opts.pauseSpeed && tpIdx < st.EndPoint) 
				{
					if (tpNotMoving == null)
					{
						// The run's anchor is the point before the first slow one; at the range's
						// first point it is that point itself.
						tpNotMoving = this.trackPoints[tpIdx > st.StartPoint ? tpIdx - 1 : st.StartPoint];
					}
					continue ;
				}

				if (tpNotMoving != null)
				{
					TrackPoint tpMoving = this.trackPoints[tpIdx > 0 ? tpIdx - 1 : 0];
					TimeSpan restingTime = tpMoving.DateTime - tpNotMoving.DateTime;
					if (restingTime.TotalMinutes >= opts.pauseMinutes)
					{
						// The anchor and closing point coincide only when the run starts at index
						// 0 and ends at once; that single point then gets BeginEnd.
						if (tpNotMoving.Index != tpMoving.Index)
						{
							for (int i = tpNotMoving.Index + 1; i < tpMoving.Index; i++)
							{
								this.trackPoints[i].Pause = TrackPoint.TpPause.True;
							}
							tpNotMoving.Pause = TrackPoint.TpPause.Begin ;
							tpMoving.Pause = TrackPoint.TpPause.End ;
						}
						else
						{
							tpNotMoving.Pause = TrackPoint.TpPause.BeginEnd;
						}
						st.PauseCount += 1;
						st.RestingTime += restingTime;
					}
					else
					{
						// A stop shorter than pauseMinutes counts as moving time over its whole
						// span.
						st.MovingTime += restingTime;
					}
					tpNotMoving = null;
				}
				// Each point after the range's first adds its own step time to the moving time,
				// also the one that closes a run.
				if (tpIdx > st.StartPoint)
				{
					st.MovingTime += this.trackPoints[tpIdx].TimeDeltaRel;
				}
			}
		}

		//
		// operations _____________________________________________________________
		//
		// statistics
		// main method

		/// <summary>
		/// Get statistics from a start point to an end point using all points are part of the track.
		/// </summary>
		/// <param name="startPoint">start track point index</param>
		/// <param name="endPoint">end track point index</param>
		/// <param name="opts">options</param>
		/// <returns>statistic parameters</returns>

		public TrackStat GetStat(int startPoint, int endPoint, TrackStatOpts opts)
		{
			// Builds a fresh statistics object for the closed range startPoint..endPoint, and both
			// must be valid indexes. This overload never touches the cache. Besides returning
			// values, it writes pause flags onto the points through CalcMovingAndPausingTimes.
			TrackStat st = new TrackStat();
			st.TrackStatOpts = opts;
			st.StartPoint = startPoint;
			st.EndPoint = endPoint;

			if (this.trackPoints[startPoint].Valid(TrackPoint.TpAttributes.DateTime) && this.trackPoints[endPoint].Valid(TrackPoint.TpAttributes.DateTime))
			{
				st.Duration = this.trackPoints[endPoint].DateTime - this.trackPoints[startPoint].DateTime;
			}

			double up, down;
			// The grid mode picks the climb and descent method. Threshold and grid sizes are cast
			// to int, which drops fractions: 2.9 becomes 2.
			if (opts.gridMode == TrackStatGridMode.TimeGrid)
			{
				this.GetAltUpDownTimeGrid(startPoint, endPoint, opts.useEachPoint, (int)opts.altThreshold, (int)opts.timeGrid, out up, out down);
			}
			else if (opts.gridMode == TrackStatGridMode.DistGrid)
			{
				this.GetAltUpDownDistGrid(startPoint, endPoint, opts.useEachPoint, (int)opts.altThreshold, (int)opts.distGrid, out up, out down);
			}
			else
			{
				this.GetAltUpDown(startPoint, endPoint, opts.useEachPoint, (int)opts.altThreshold, out up, out down);
			}
			st.AltUp = up;
			st.AltDown = down;

			// all other parameters

			for (int i = startPoint; i <= endPoint; i++)
			{
				TrackPoint tp = this.trackPoints[i];

				// Step values (distance, speeds, interval, vertical distance) describe the way
				// from the predecessor, which for startPoint lies outside the range, so they come
				// only from later points. The point values below come from every point.
				if (i > startPoint)
				{
					if (tp.Valid(TrackPoint.TpAttributes.DistRel))
					{
						st.Distance += tp.DistRel;
					}
					if (tp.Valid(TrackPoint.TpAttributes.SpeedRel))
					{
						// Each min and max pair follows one pattern. While the statistic still
						// reports the attribute invalid, the value is taken as is; after that it
						// is combined with Math.Min or Math.Max.
						st.SpeedRelMin = st.Invalid(TrackStatAttribs.SpeedRelMin) ? tp.SpeedRel : Math.Min(st.SpeedRelMin, tp.SpeedRel);
						st.SpeedRelMax = st.Invalid(TrackStatAttribs.SpeedRelMax) ? tp.SpeedRel : Math.Max(st.SpeedRelMax, tp.SpeedRel);
					}
					if (tp.Valid(TrackPoint.TpAttributes.SpeedVert))
					{
						st.SpeedVertMin = st.Invalid(TrackStatAttribs.SpeedVertMin) ? tp.SpeedVert : Math.Min(st.SpeedVertMin, tp.SpeedVert);
						st.SpeedVertMax = st.Invalid(TrackStatAttribs.SpeedVertMax) ? tp.SpeedVert : Math.Max(st.SpeedVertMax, tp.SpeedVert);
					}
					if (tp.Valid(TrackPoint.TpAttributes.TimeDeltaRel))
					{
						if ((st.Invalid(TrackStatAttribs.IntervalMin) || tp.TimeDeltaRel < st.IntervalMin))
						{
							st.IntervalMin = tp.TimeDeltaRel;
						}
						if ((st.Invalid(TrackStatAttribs.IntervalMax) || tp.TimeDeltaRel > st.IntervalMax))
						{
							st.IntervalMax = tp.TimeDeltaRel;
						}
					}
					if (tp.Valid(TrackPoint.TpAttributes.DistRel))
					{
						st.DistMin = st.Invalid(TrackStatAttribs.DistMin) ? tp.DistRel : Math.Min(st.DistMin, tp.DistRel);
						st.DistMax = st.Invalid(TrackStatAttribs.DistMax) ? tp.DistRel : Math.Max(st.DistMax, tp.DistRel);
					}
					if (tp.Valid(TrackPoint.TpAttributes.DistVert))
					{
						st.DistVertMin = st.Invalid(TrackStatAttribs.DistVertMin) ? tp.DistVert : Math.Min(st.DistVertMin, tp.DistVert);
						st.DistVertMax = st.Invalid(TrackStatAttribs.DistVertMax) ? tp.DistVert : Math.Max(st.DistVertMax, tp.DistVert);
					}
				}
				if (tp.Valid(TrackPoint.TpAttributes.Altitude))
				{
					st.AltMin = st.Invalid(TrackStatAttribs.AltMin) ? tp.Altitude : Math.Min(st.AltMin, tp.Altitude);
					st.AltMax = st.Invalid(TrackStatAttribs.AltMax) ? tp.Altitude : Math.Max(st.AltMax, tp.Altitude);
				}
				if (tp.Valid(TrackPoint.TpAttributes.Temperature))
				{
					st.TempMin = st.Invalid(TrackStatAttribs.TempMin) ? tp.Temperature : Math.Min(st.TempMin, tp.Temperature);
					st.TempMax = st.Invalid(TrackStatAttribs.TempMax) ? tp.Temperature : Math.Max(st.TempMax, tp.Temperature);
				}
				if (tp.Valid(TrackPoint.TpAttributes.Pressure))
				{
					st.PressureMin = st.Invalid(TrackStatAttribs.PressureMin) ? tp.Pressure : Math.Min(st.PressureMin, tp.Pressure);
					st.PressureMax = st.Invalid(TrackStatAttribs.PressureMax) ? tp.Pressure : Math.Max(st.PressureMax, tp.Pressure);
				}
				if (tp.Valid(TrackPoint.TpAttributes.HeartRate))
				{
					st.HeartRateMin = st.Invalid(TrackStatAttribs.HeartRateMin) ? tp.HeartRate : Math.Min(st.HeartRateMin, tp.HeartRate);
					st.HeartRateMax = st.Invalid(TrackStatAttribs.HeartRateMax) ? tp.HeartRate : Math.Max(st.HeartRateMax, tp.HeartRate);
				}
				if (tp.Valid(TrackPoint.TpAttributes.AccRel))
				{
					st.AccRelMin = st.Invalid(TrackStatAttribs.AccRelMin) ? tp.AccRel : Math.Min(st.AccRelMin, tp.AccRel);
					st.AccRelMax = st.Invalid(TrackStatAttribs.AccRelMax) ? tp.AccRel : Math.Max(st.AccRelMax, tp.AccRel);
				}
				if (tp.Valid(TrackPoint.TpAttributes.AccVert))
				{
					st.AccVertMin = st.Invalid(TrackStatAttribs.AccVertMin) ? tp.AccVert : Math.Min(st.AccVertMin, tp.AccVert);
					st.AccVertMax = st.Invalid(TrackStatAttribs.AccVertMax) ? tp.AccVert : Math.Max(st.AccVertMax, tp.AccVert);
				}
				if (tp.Valid(TrackPoint.TpAttributes.Latitude))
				{
					st.LatMin = st.Invalid(TrackStatAttribs.LatMin) ? tp.Pos.LatDeg() : Math.Min(st.LatMin, tp.Pos.LatDeg());
					st.LatMax = st.Invalid(TrackStatAttribs.LatMax) ? tp.Pos.LatDeg() : Math.Max(st.LatMax, tp.Pos.LatDeg());
				}
				if (tp.Valid(TrackPoint.TpAttributes.Longitude))
				{
					st.LonMin = st.Invalid(TrackStatAttribs.LonMin) ? tp.Pos.LngDeg() : Math.Min(st.LonMin, tp.Pos.LngDeg());
					st.LonMax = st.Invalid(TrackStatAttribs.LonMax) ? tp.Pos.LngDeg() : Math.Max(st.LonMax, tp.Pos.LngDeg());
				}
				if (tp.Valid(TrackPoint.TpAttributes.PDOP))
				{
					st.PdopMin = st.Invalid(TrackStatAttribs.PdopMin) ? tp.Pdop : Math.Min(st.PdopMin, tp.Pdop);
					st.PdopMax = st.Invalid(TrackStatAttribs.PdopMax) ? tp.Pdop : Math.Max(st.PdopMax, tp.Pdop);
				}
				if (tp.Valid(TrackPoint.TpAttributes.HDOP))
				{
					st.HdopMin = st.Invalid(TrackStatAttribs.HdopMin) ? tp.Hdop : Math.Min(st.HdopMin, tp.Hdop);
					st.HdopMax = st.Invalid(TrackStatAttribs.HdopMax) ? tp.Hdop : Math.Max(st.HdopMax, tp.Hdop);
				}
				if (tp.Valid(TrackPoint.TpAttributes.VDOP))
				{
					st.VdopMin = st.Invalid(TrackStatAttribs.VdopMin) ? tp.Vdop : Math.Min(st.VdopMin, tp.Vdop);
					st.VdopMax = st.Invalid(TrackStatAttribs.VdopMax) ? tp.Vdop : Math.Max(st.VdopMax, tp.Vdop);
				}
				if (tp.Valid(TrackPoint.TpAttributes.SatsInView))
				{
					st.SivMin = st.Invalid(TrackStatAttribs.SivMin) ? tp.SatsInView : Math.Min(st.SivMin, tp.SatsInView);
					st.SivMax = st.Invalid(TrackStatAttribs.SivMax) ? tp.SatsInView : Math.Max(st.SivMax, tp.SatsInView);
				}
				if (tp.Valid(TrackPoint.TpAttributes.SatsInUse))
				{
					st.SiuMin = st.Invalid(TrackStatAttribs.SiuMin) ? tp.SatsInUse : Math.Min(st.SiuMin, tp.SatsInUse);
					st.SiuMax = st.Invalid(TrackStatAttribs.SiuMax) ? tp.SatsInUse : Math.Max(st.SiuMax, tp.SatsInUse);
				}
				if (tp.Valid(TrackPoint.TpAttributes.Slope))
				{
					st.SlopeMin = st.Invalid(TrackStatAttribs.SlopeMin) ? tp.Slope : Math.Min(st.SlopeMin, tp.Slope);
					st.SlopeMax = st.Invalid(TrackStatAttribs.SlopeMax) ? tp.Slope : Math.Max(st.SlopeMax, tp.Slope);
				}
				if (tp.Valid(TrackPoint.TpAttributes.Geoid))
				{
					st.GeoidMin = st.Invalid(TrackStatAttribs.GeoidMin) ? tp.Geoid : Math.Min(st.GeoidMin, tp.Geoid);
					st.GeoidMax = st.Invalid(TrackStatAttribs.GeoidMax) ? tp.Geoid : Math.Max(st.GeoidMax, tp.Geoid);
				}
				if (tp.Valid(TrackPoint.TpAttributes.SpeedOrig))
				{
					st.SpeedOrigMin = st.Invalid(TrackStatAttribs.SpeedOrigMin) ? tp.SpeedOrig : Math.Min(st.SpeedOrigMin, tp.SpeedOrig);
					st.SpeedOrigMax = st.Invalid(TrackStatAttribs.SpeedOrigMax) ? tp.SpeedOrig : Math.Max(st.SpeedOrigMax, tp.SpeedOrig);
				}
			}

			// compute pauses in this section

			this.CalcMovingAndPausingTimes(st, opts);

			// calc average speeds

			if (st.Valid(TrackStatAttribs.Distance | TrackStatAttribs.MovingTime))
			{
				// SpeedNetto divides the distance by moving time only; SpeedBrutto divides the
				// same distance by moving plus resting time.
				st.SpeedNetto = Utils.Speed(st.Distance, st.MovingTime);
			}
			if (st.Valid(TrackStatAttribs.Distance | TrackStatAttribs.MovingTime | TrackStatAttribs.RestingTime))
			{
				st.SpeedBrutto = Utils.Speed(st.Distance, st.MovingTime + st.RestingTime);
			}

			return st;
		}

		/// <summary>
		/// Get statistics from a start point to an end point using cache and default parameters.
		/// </summary>
		/// <param name="startPoint">start track point index</param>
		/// <param name="endPoint">end track point index</param>
		/// <returns>statistic parameters</returns>

		public TrackStat GetStat(int startPoint, int endPoint)
		{
			// The cache is keyed only on the range: a request for another range recomputes the
			// statistic and replaces it, and options set through TrackStatOpts clear it. Edits
			// made outside this class, CalcBaroAlt and the slope methods do not clear it, so
			// ResetStats is needed before cached values reflect them.
			if (this.stat == null || this.stat.StartPoint != startPoint || this.stat.EndPoint != endPoint)
			{
				this.stat = this.GetStat(startPoint, endPoint, this.trackStatOpts);
			}
			return this.stat;
		}

		/// <summary>
		/// Get statistic with cache for the whole track with default parameters.
		/// </summary>
		/// <returns>statistic parameters</returns>

		public TrackStat GetStat()
		{
			// Needs at least one point, because on an empty track GetStat(0, -1) throws. All
			// property accessors below go through this call, so alternating them with range
			// queries recomputes the whole-track statistic each time.
			return this.GetStat(0, this.trackPoints.Count - 1);
		}

		/// <summary>
		/// Get statistics for the whole track with settings.
		/// </summary>
		/// <param name="trackStatOpts">options</param>
		/// <returns>statistic parameters</returns>

		public TrackStat GetStat(TrackStatOpts trackStatOpts)
		{
			// Bypasses the cache entirely.
			return this.GetStat(0, this.trackPoints.Count - 1, trackStatOpts);
		}

		/// <summary>
		/// Options for statistics policy.
		/// </summary>

		public TrackStatOpts TrackStatOpts
		{
			get { return this.trackStatOpts; }
			// Setting new options clears the cache, so the next cached GetStat uses them.
			set { this.trackStatOpts = value; this.stat = null; }
		}

		/// <summary>
		/// Delete cache.
		/// </summary>

		public void ResetStats()
		{
			this.stat = null;
		}

		//
		// custom accessors ______________________________________________________
		//
		// statistics

		/// <summary>
		/// Return true if attrib has valid values by taking a look at the statistics.
		/// </summary>
		/// <param name="attribs">attributes</param>
		/// <returns>true if valid</returns>

		public bool HasValidAttribute(TrackPoint.TpAttributes attribs)
		{
			// For a single flag that has a min/max pair in the statistics, the answer comes from
			// the cached whole-track statistic, which is computed if needed. The switch tests the
			// whole argument, so combined flags and flags without a pair fall through to the scan
			// below. That scan returns true when any point has at least one of the flags valid.
			foreach (TrackPoint.TpAttributes a in Enum.GetValues(typeof(TrackPoint.TpAttributes)))
			{
				if ((attribs & a) != a)
				{
					continue;
				}

				switch (attribs)
				{
					case TrackPoint.TpAttributes.AccRel: 
						return !this.GetStat().Invalid(TrackStatAttribs.AccRelMin | TrackStatAttribs.AccRelMax);
					case TrackPoint.TpAttributes.AccVert:
						return !this.GetStat().Invalid(TrackStatAttribs.AccVertMin | TrackStatAttribs.AccVertMax);
					case TrackPoint.TpAttributes.Altitude:
						return !this.GetStat().Invalid(TrackStatAttribs.AltMin | TrackStatAttribs.AltMax);
					case TrackPoint.TpAttributes.Slope:
						return !this.GetStat().Invalid(TrackStatAttribs.SlopeMin | TrackStatAttribs.SlopeMax);
					case TrackPoint.TpAttributes.DistRel:
						return !this.GetStat().Invalid(TrackStatAttribs.DistMin | TrackStatAttribs.DistMax);
					case TrackPoint.TpAttributes.DistVert:
						return !this.GetStat().Invalid(TrackStatAttribs.DistVertMin | TrackStatAttribs.DistVertMax);
					case TrackPoint.TpAttributes.HDOP:
						return !this.GetStat().Invalid(TrackStatAttribs.HdopMin | TrackStatAttribs.HdopMax);
					case TrackPoint.TpAttributes.HeartRate:
						return !this.GetStat().Invalid(TrackStatAttribs.HeartRateMin | TrackStatAttribs.HeartRateMax);
					case TrackPoint.TpAttributes.Latitude:
						return !this.GetStat().Invalid(TrackStatAttribs.LatMin | TrackStatAttribs.LatMax);
					case TrackPoint.TpAttributes.Longitude:
						return !this.GetStat().Invalid(TrackStatAttribs.LonMin | TrackStatAttribs.LonMax);
					case TrackPoint.TpAttributes.PDOP:
						return !this.GetStat().Invalid(TrackStatAttribs.PdopMin | TrackStatAttribs.PdopMax);
					case TrackPoint.TpAttributes.Pressure:
						return !this.GetStat().Invalid(TrackStatAttribs.PressureMin | TrackStatAttribs.PressureMax);
					case TrackPoint.TpAttributes.SatsInView:
						return !this.GetStat().Invalid(TrackStatAttribs.SivMin | TrackStatAttribs.SivMax);
					case TrackPoint.TpAttributes.SatsInUse:
						return !this.GetStat().Invalid(TrackStatAttribs.SiuMin | TrackStatAttribs.SiuMax);
					case TrackPoint.TpAttributes.SpeedOrig:
						return !this.GetStat().Invalid(TrackStatAttribs.SpeedOrigMin | TrackStatAttribs.SpeedOrigMax);
					case TrackPoint.TpAttributes.SpeedRel:
						return !this.GetStat().Invalid(TrackStatAttribs.SpeedRelMin | TrackStatAttribs.SpeedRelMax);
					case TrackPoint.TpAttributes.SpeedVert:
						return !this.GetStat().Invalid(TrackStatAttribs.SpeedVertMin | TrackStatAttribs.SpeedVertMax);
					case TrackPoint.TpAttributes.Temperature:
						return !this.GetStat().Invalid(TrackStatAttribs.TempMin | TrackStatAttribs.TempMax);
					case TrackPoint.TpAttributes.TimeDeltaRel:
						return !this.GetStat().Invalid(TrackStatAttribs.IntervalMin | TrackStatAttribs.IntervalMax);
					case TrackPoint.TpAttributes.VDOP:
						return !this.GetStat().Invalid(TrackStatAttribs.VdopMin | TrackStatAttribs.VdopMax);
				}
			}

			foreach (TrackPoint tp in this.trackPoints)
			{
				if (tp.Valid(attribs, TrackPoint.TpAttribsOption.AtLeastOne))
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// This and the accessors below read the cached whole-track statistic through GetStat().
		/// </summary>
		public double Distance
		{
			get { return this.GetStat().Distance; }
		}

		public double LatMin
		{
			get { return this.GetStat().LatMin; }
		}

		public double LatMax
		{
			get { return this.GetStat().LatMax; }
		}

		public double LngMin
		{
			get { return this.GetStat().LonMin; }
		}

		public double LngMax
		{
			get { return this.GetStat().LonMax; }
		}

		public double DistMin
		{
			get { return this.GetStat().DistMin; }
		}

		public double DistMax
		{
			get { return this.GetStat().DistMax; }
		}

		public double VertDistMin
		{
			get { return this.GetStat().DistVertMin; }
		}

		public double VertDistMax
		{
			get { return this.GetStat().DistVertMax; }
		}

		public double AltMin
		{
			get { return this.GetStat().AltMin; }
		}

		public double AltMax
		{
			get { return this.GetStat().AltMax; }
		}

		public double AltUp
		{
			get { return this.GetStat().AltUp; }
		}

		public double AltDown
		{
			get { return this.GetStat().AltDown; }
		}

		public double TempMin
		{
			get { return this.GetStat().TempMin; }
		}

		public double TempMax
		{
			get { return this.GetStat().TempMax; }
		}

		public double PressureMin
		{
			get { return this.GetStat().PressureMin; }
		}

		public double PressureMax
		{
			get { return this.GetStat().PressureMax; }
		}

		public int HeartRateMin
		{
			get { return this.GetStat().HeartRateMin; }
		}

		public int HeartRateMax
		{
			get { return this.GetStat().HeartRateMax; }
		}

		public double SpeedMin
		{
			get { return this.GetStat().SpeedRelMin; }
		}

		public double SpeedMax
		{
			get { return this.GetStat().SpeedRelMax; }
		}

		public double SpeedOrigMin
		{
			get { return this.GetStat().SpeedOrigMin; }
		}

		public double SpeedOrigMax
		{
			get { return this.GetStat().SpeedOrigMax; }
		}

		public double VertSpeedMin
		{
			get { return this.GetStat().SpeedVertMin; }
		}

		public double VertSpeedMax
		{
			get { return this.GetStat().SpeedVertMax; }
		}

		public double AccRelMin
		{
			get { return this.GetStat().AccRelMin; }
		}

		public double AccRelMax
		{
			get { return this.GetStat().AccRelMax; }
		}

		public double AccVertMin
		{
			get { return this.GetStat().AccVertMin; }
		}

		public double AccVertMax
		{
			get { return this.GetStat().AccVertMax; }
		}

		public TimeSpan IntervalMin
		{
			get { return this.GetStat().IntervalMin; }
		}

		public TimeSpan IntervalMax
		{
			get { return this.GetStat().IntervalMax; }
		}

		public double PdopMin
		{
			get { return this.GetStat().PdopMin; }
		}

		public double PdopMax
		{
			get { return this.GetStat().PdopMax; }
		}

		public double HdopMin
		{
			get { return this.GetStat().HdopMin; }
		}

		public double HdopMax
		{
			get { return this.GetStat().HdopMax; }
		}

		public double VdopMin
		{
			get { return this.GetStat().VdopMin; }
		}

		public double VdopMax
		{
			get { return this.GetStat().VdopMax; }
		}

		public int SivMin
		{
			get { return this.GetStat().SivMin; }
		}

		public int SivMax
		{
			get { return this.GetStat().SivMax; }
		}

		public int SiuMin
		{
			get { return this.GetStat().SiuMin; }
		}

		public int SiuMax
		{
			get { return this.GetStat().SiuMax; }
		}

		public double GeoidMin
		{
			get { return this.GetStat().GeoidMin; }
		}

		public double GeoidMax
		{
			get { return this.GetStat().GeoidMax; }
		}

		public double SlopeMin
		{
			get { return this.GetStat().SlopeMin; }
		}

		public double SlopeMax
		{
			get { return this.GetStat().SlopeMax; }
		}

		public double SpeedNetto
		{
			get { return this.GetStat().SpeedNetto; }
		}

		public double SpeedBrutto
		{
			get { return this.GetStat().SpeedBrutto; }
		}

		public TimeSpan MovingTime
		{
			get { return this.GetStat().MovingTime; }
		}

		public TimeSpan RestingTime
		{
			get { return this.GetStat().RestingTime; }
		}

		public string GuessLogVersion
		{
			get
			{
				foreach (TrackPoint tp in this.trackPoints)
				{
					// Any point with a valid, nonzero temperature or pressure gives "2.0";
					// otherwise the result is "1.0", also for an empty track.
					if ((tp.Valid(TrackPoint.TpAttributes.Temperature) && tp.Temperature != 0) ||
						(tp.Valid(TrackPoint.TpAttributes.Pressure) && tp.Pressure != 0))
					{
						return "2.0";
					}
				}
				return "1.0";
			}
		}

		//
		// log file attributes
		//

		public string LogVersion
		{
			// The log attributes are plain stored values, and setting them clears nothing.
			get { return this.logVersion; }
			set { this.logVersion = value; }
		}

		public string DeviceName
		{
			get { return this.deviceName; }
			set { this.deviceName = value; }
		}

		public string DeviceInfo
		{
			get { return this.deviceInfo; }
			set { this.deviceInfo = value; }
		}

		public string DeviceSerial
		{
			get { return this.deviceSerial; }
			set { this.deviceSerial = value; }
		}

		public string HwVersion
		{
			get { return this.hwVersion; }
			set { this.hwVersion = value; }
		}

		public string SwVersion
		{
			get { return this.swVersion; }
			set { this.swVersion = value; }
		}

		public string FlashID
		{
			get { return this.flashID; }
			set { this.flashID = value; }
		}

		public string Comment
		{
			get { return this.comment; }
			set { this.comment = value; }
		}

		public DateTime ExportTime
		{
			get { return this.exportTime; }
			set { this.exportTime = value; }
		}

		public TimeSpan TimeZoneOffset
		{
			get { return this.timeZoneOffset; }
			set { this.timeZoneOffset = value; }
		}

		public int WaypointCount
		{
			get
			{
				// Counts the flagged points in a new pass each time the property is read.
				int c = 0;
				for (int tpIdx = 0; tpIdx < this.trackPoints.Count; tpIdx++)
				{
					if (this.trackPoints[tpIdx].IsWaypoint)
					{
						c++;
					}
				}
				return c ;
			}
		}	
	}
}
