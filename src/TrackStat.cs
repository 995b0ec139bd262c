/*
 * Stores the figures computed for one stretch of a track, together with a 64-bit mask that records
 * which of them currently hold a computed value. Each statistic property writes its backing field
 * and turns on its own mask bit in the same setter, so assigning a value is what marks it valid;
 * the getters never consult the mask. Callers test the mask with Valid or Invalid before trusting
 * a value, and clear bits with SetInvalid when a figure must be recomputed, which leaves the
 * stored number in place. StartPoint, EndPoint and TrackStatOpts are plain storage with no mask
 * bit.
 */
using System;

namespace IXRIMEX {
	/// <summary>
	/// One bit per statistic; combine members with | to query or change several at once. The
	/// underlying type is ulong because the bits run past position 31.
	/// </summary>
	[Flags]
	public enum TrackStatAttribs : ulong {
		None			= 0,
		Distance		= 1UL << 0,
		AltMin			= 1UL << 1,
		AltMax			= 1UL << 2,
		DistMin			= 1UL << 3,
		DistMax			= 1UL << 4,
		AltUp			= 1UL << 5,
		AltDown			= 1UL << 6,
		TempMin			= 1UL << 7,
		TempMax			= 1UL << 8,
		PressureMin		= 1UL << 9,
		PressureMax		= 1UL << 10,
		HeartRateMin	= 1UL << 11,
		HeartRateMax	= 1UL << 12,
		SpeedRelMin		= 1UL << 13,
		SpeedRelMax		= 1UL << 14,
		SpeedOrigMin	= 1UL << 15,
		SpeedOrigMax	= 1UL << 16,
		DistVertMin		= 1UL << 17,
		DistVertMax		= 1UL << 18,
		SpeedVertMin	= 1UL << 19,
		SpeedVertMax	= 1UL << 20,
		SpeedBrutto		= 1UL << 21,
		SpeedNetto		= 1UL << 22,
		AccRelMin		= 1UL << 23,
		AccRelMax		= 1UL << 24,
		AccVertMin		= 1UL << 25,
		AccVertMax		= 1UL << 26,
		Duration		= 1UL << 27,
		RestingTime		= 1UL << 28,
		PauseCount		= 1UL << 29,
		IntervalMin		= 1UL << 30,
		IntervalMax		= 1UL << 31,
		/// <summary>
		/// First member above bit 31; with an int or uint base type this shift would not fit, so
		/// keep ulong when adding members.
		/// </summary>
		MovingTime		= 1UL << 32,
		LatMin			= 1UL << 33,
		LatMax			= 1UL << 34,
		LonMin			= 1UL << 35,
		LonMax			= 1UL << 36,
		PdopMin			= 1UL << 37,
		PdopMax			= 1UL << 38,
		HdopMin			= 1UL << 39,
		HdopMax			= 1UL << 40,
		VdopMin			= 1UL << 41,
		VdopMax			= 1UL << 42,
		SivMin			= 1UL << 43,
		SivMax			= 1UL << 44,
		SiuMin			= 1UL << 45,
		SiuMax			= 1UL << 46,
		GeoidMin		= 1UL << 47,
		GeoidMax		= 1UL << 48,
		SlopeMin		= 1UL << 49,
		SlopeMax		= 1UL << 50,
		/// <summary>
		/// Sets bits 0 through 50, which are exactly the members above. A new member at bit 51 or
		/// higher needs this shift raised, otherwise neither All nor Important will include it.
		/// </summary>
		All				= (1UL << 51) - 1,
		/// <summary>
		/// Removes the six time-related bits 27 to 32 from All, leaving 45 bits, so
		/// Valid(Important) is true once every other statistic is set, even if no time value has
		/// been computed.
		/// </summary>
		Important		= All & ~(Duration | MovingTime | RestingTime | PauseCount | IntervalMin | IntervalMax),
	}

	public class TrackStat {
		/// <summary>
		/// Starts at None because an enum field defaults to zero, so a fresh instance reports every
		/// statistic invalid even though each field already reads as 0.
		/// </summary>
		private TrackStatAttribs attribs;

		/// <summary>
		/// True only if every requested bit is set. Example: with only AltMin set (mask 2),
		/// Valid(AltMin | AltMax) masks 6 down to 2, which differs from 6, so it returns false.
		/// Valid(None) is always true, since 0 equals 0.
		/// </summary>
		public bool Valid(TrackStatAttribs attributes) {
			return	(this.attribs & attributes) == attributes;
		}

		/// <summary>
		/// True as soon as any one of the requested bits is missing, not only when all of them are
		/// missing.
		/// </summary>
		public bool Invalid(TrackStatAttribs attributes) {
			return !Valid(attributes);
		}

		/// <summary>
		/// Adds bits without touching any value; the property setters call this after storing.
		/// Setting a bit that is already set changes nothing.
		/// </summary>
		public void SetValid(TrackStatAttribs attributes) {
			this.attribs |= attributes;
		}

		/// <summary>
		/// Clears only the given bits. The stored numbers stay and the getters still return them,
		/// so callers must check Valid rather than judge by the value.
		/// </summary>
		public void SetInvalid(TrackStatAttribs attributes) {
			this.attribs &= ~attributes;
		}

		/// <summary>
		/// No mask bit exists for this option, nor for StartPoint and EndPoint, so their validity
		/// cannot be queried through Valid.
		/// </summary>
		private TrackStatOpts	trackStatOpts;	// attributes of calculation
		/// <summary>
		/// Indices of the first and last track points the statistic covers; nothing here checks
		/// their order or range.
		/// </summary>
		private int				startPoint,				// start track point
								endPoint;				// end track point
		private double			distance;				// length/m
		private TimeSpan		duration;				// travel time
		private double			altMin,					// min altitude
								altMax,					// max altitude
								distMin,				// min distance difference on earth surface
								distMax,				// max distance difference on earth surface
								altUp,					// Overall ascent
								altDown;				// Overall descent
		private double			tempMin,				// min temperature
								tempMax,				// max temperature
								pressureMin,			// min pressure
								pressureMax;			// max pressure
		private int				heartRateMin,			// min heart rate
								heartRateMax;			// max heart rate
		private double			speedRelMin,			// relative speed compared to previous point
								speedRelMax,			// same
								speedOrigMin,			// original speed of track (avoidance of recalculation)
								speedOrigMax;			// same
		// vertical motion
		private double			distVertMin,			// min vertical traveling distance per second
								distVertMax,			// max vertical traveling distance per second
								speedVertMin,			// min vertical speed
								speedVertMax;			// max vertical speed
		// speed brutto & netto
		private double			speedBrutto,			// distance_total / time_elapsed
								speedNetto;				// distance_total / time_moving
		private TimeSpan		movingTime,				// total time moving
								restingTime;			// total time stopped
		private int				pauseCount;				// number of pauses
		// min and max time span to next track point
		private TimeSpan		intervalMin,			// minimum time between two location points
								intervalMax;			// maximum time between two location points
		// min and max lat/lon value of track
		private double			latMin,					// minimum latitude
								latMax,					// maximum latitude
								lonMin,					// minimum longitude
								lonMax;					// maximum longitude
		private double			pdopMin,				// positional accuracy
								pdopMax,				// positional accuracy
								hdopMin,				// horizontal accuracy
								hdopMax,				// horizontal accuracy
								vdopMin,				// vertical accuracy
								vdopMax;				// vertical accuracy
		private int				sivMin,					// count of active satellites
								sivMax,					// count of active satellites
								siuMin,					// used satellites
								siuMax;					// used satellites
		private double			geoidMin,				// difference between WGS84 earth ellipsoid and mean sea level
								geoidMax;				// difference between WGS84 earth ellipsoid and mean sea level
		// acceleration
		private double			accRelMin,				// min forward acceleration
								accRelMax,				// max forward acceleration
								accVertMin,				// min vertical acceleration
								accVertMax;				// max vertical acceleration
		// maximum slope of track during statistic timespan
		private double			slopeMin,				// maximum negative slope
								slopeMax;				// maximum positive slope

		public TrackStatOpts TrackStatOpts {
			get { return this.trackStatOpts; }
			set { this.trackStatOpts = value; }
		}

		public int StartPoint {
			get { return this.startPoint; }
			set { this.startPoint = value; }
		}

		public int EndPoint {
			get { return this.endPoint; }
			set { this.endPoint = value; }
		}

		/// <summary>
		/// Same pattern as every statistic property below: store first, then mark valid, so an
		/// assignment of 0 or NaN still counts as a computed value.
		/// </summary>
		public double Distance {
			get { return this.distance; }
			set { 
				this.distance = value;
				SetValid(TrackStatAttribs.Distance);
			}
		}

		/// <summary>
		/// Not part of Important, so Valid(Important) can be true while Duration has never been
		/// set.
		/// </summary>
		public TimeSpan Duration {
			get { return this.duration; }
			set {
				this.duration = value;
				SetValid(TrackStatAttribs.Duration);
			}
		}

		public double AltMin {
			get { return this.altMin; }
			set {
				this.altMin = value;
				SetValid(TrackStatAttribs.AltMin);
			}
		}

		public double AltMax {
			get { return this.altMax; }
			set {
				this.altMax = value;
				SetValid(TrackStatAttribs.AltMax);
			}
		}

		public double DistMin {
			get { return this.distMin; }
			set {
				this.distMin = value;
				SetValid(TrackStatAttribs.DistMin);
			}
		}

		public double DistMax {
			get { return this.distMax; }
			set {
				this.distMax = value;
				SetValid(TrackStatAttribs.DistMax);
			}
		}

		public double AltUp {
			get { return this.altUp; }
			set {
				this.altUp = value;
				SetValid(TrackStatAttribs.AltUp);
			}
		}

		public double AltDown {
			get { return this.altDown; }
			set {
				this.altDown = value;
				SetValid(TrackStatAttribs.AltDown);
			}
		}

		public double TempMin {
			get { return this.tempMin; }
			set {
				this.tempMin = value;
				SetValid(TrackStatAttribs.TempMin);
			}
		}

		public double TempMax {
			get { return this.tempMax; }
			set {
				this.tempMax = value;
				SetValid(TrackStatAttribs.TempMax);
			}
		}

		public double PressureMin {
			get { return this.pressureMin; }
			set {
				this.pressureMin = value;
				SetValid(TrackStatAttribs.PressureMin);
			}
		}

		public double PressureMax {
			get { return this.pressureMax; }
			set {
				this.pressureMax = value;
				SetValid(TrackStatAttribs.PressureMax);
			}
		}

		public int HeartRateMin {
			get { return this.heartRateMin; }
			set {
				this.heartRateMin = value;
				SetValid(TrackStatAttribs.HeartRateMin);
			}
		}

		public int HeartRateMax {
			get { return this.heartRateMax; }
			set {
				this.heartRateMax = value;
				SetValid(TrackStatAttribs.HeartRateMax);
			}
		}

		public double SpeedRelMin {
			get { return this.speedRelMin; }
			set {
				this.speedRelMin = value;
				SetValid(TrackStatAttribs.SpeedRelMin);
			}
		}

		public double SpeedRelMax {
			get { return this.speedRelMax; }
			set {
				this.speedRelMax = value;
				SetValid(TrackStatAttribs.SpeedRelMax);
			}
		}

		/// <summary>
		/// Has its own pair of bits apart from SpeedRelMin and SpeedRelMax, so one pair can be
		/// valid while the other is not.
		/// </summary>
		public double SpeedOrigMin {
			get { return this.speedOrigMin; }
			set {
				this.speedOrigMin = value;
				SetValid(TrackStatAttribs.SpeedOrigMin);
			}
		}

		public double SpeedOrigMax {
			get { return this.speedOrigMax; }
			set {
				this.speedOrigMax = value;
				SetValid(TrackStatAttribs.SpeedOrigMax);
			}
		}

		public double DistVertMin {
			get { return this.distVertMin; }
			set {
				this.distVertMin = value;
				SetValid(TrackStatAttribs.DistVertMin);
			}
		}

		public double DistVertMax {
			get { return this.distVertMax; }
			set {
				this.distVertMax = value;
				SetValid(TrackStatAttribs.DistVertMax);
			}
		}

		public double SpeedVertMin {
			get { return this.speedVertMin; }
			set {
				this.speedVertMin = value;
				SetValid(TrackStatAttribs.SpeedVertMin);
			}
		}

		public double SpeedVertMax {
			get { return this.speedVertMax; }
			set {
				this.speedVertMax = value;
				SetValid(TrackStatAttribs.SpeedVertMax);
			}
		}

		public double AccRelMin {
			get { return this.accRelMin; }
			set {
				this.accRelMin = value;
				SetValid(TrackStatAttribs.AccRelMin);
			}
		}

		public double AccRelMax {
			get { return this.accRelMax; }
			set {
				this.accRelMax = value;
				SetValid(TrackStatAttribs.AccRelMax);
			}
		}

		public double AccVertMin {
			get { return this.accVertMin; }
			set {
				this.accVertMin = value;
				SetValid(TrackStatAttribs.AccVertMin);
			}
		}

		public double AccVertMax {
			get { return this.accVertMax; }
			set {
				this.accVertMax = value;
				SetValid(TrackStatAttribs.AccVertMax);
			}
		}

		/// <summary>
		/// Assigned directly; nothing here derives it from Distance and Duration, so keeping these
		/// values consistent is up to whoever sets them.
		/// </summary>
		public double SpeedBrutto {
			get { return this.speedBrutto; }
			set {
				this.speedBrutto = value;
				SetValid(TrackStatAttribs.SpeedBrutto);
			}
		}

		public double SpeedNetto {
			get { return this.speedNetto; }
			set {
				this.speedNetto = value;
				SetValid(TrackStatAttribs.SpeedNetto);
			}
		}

		/// <summary>
		/// MovingTime and RestingTime are independent fields; nothing here keeps them summing to
		/// Duration or updates SpeedNetto when they change.
		/// </summary>
		public TimeSpan MovingTime {
			get { return this.movingTime; }
			set {
				this.movingTime = value;
				SetValid(TrackStatAttribs.MovingTime);
			}
		}

		public TimeSpan RestingTime {
			get { return this.restingTime; }
			set {
				this.restingTime = value;
				SetValid(TrackStatAttribs.RestingTime);
			}
		}

		public int PauseCount {
			get { return this.pauseCount; }
			set {
				this.pauseCount = value;
				SetValid(TrackStatAttribs.PauseCount);
			}
		}

		/// <summary>
		/// Like the other time spans, this bit is excluded from Important and must be checked on
		/// its own.
		/// </summary>
		public TimeSpan IntervalMin {
			get { return this.intervalMin; }
			set {
				this.intervalMin = value;
				SetValid(TrackStatAttribs.IntervalMin);
			}
		}

		public TimeSpan IntervalMax {
			get { return this.intervalMax; }
			set {
				this.intervalMax = value;
				SetValid(TrackStatAttribs.IntervalMax);
			}
		}

		/// <summary>
		/// One corner of the bounding box of the covered points. LatMin, LatMax, LonMin and LonMax
		/// are four separate bits, so test Valid(LatMin | LatMax | LonMin | LonMax) before using
		/// the box.
		/// </summary>
		public double LatMin {
			get { return this.latMin; }
			set {
				this.latMin = value;
				SetValid(TrackStatAttribs.LatMin);
			}
		}

		public double LatMax {
			get { return this.latMax; }
			set {
				this.latMax = value;
				SetValid(TrackStatAttribs.LatMax);
			}
		}

		public double LonMin {
			get { return this.lonMin; }
			set {
				this.lonMin = value;
				SetValid(TrackStatAttribs.LonMin);
			}
		}

		public double LonMax {
			get { return this.lonMax; }
			set {
				this.lonMax = value;
				SetValid(TrackStatAttribs.LonMax);
			}
		}

		public double PdopMin {
			get { return this.pdopMin; }
			set {
				this.pdopMin = value;
				SetValid(TrackStatAttribs.PdopMin);
			}
		}

		public double PdopMax {
			get { return this.pdopMax; }
			set {
				this.pdopMax = value;
				SetValid(TrackStatAttribs.PdopMax);
			}
		}

		public double HdopMin {
			get { return this.hdopMin; }
			set {
				this.hdopMin = value;
				SetValid(TrackStatAttribs.HdopMin);
			}
		}

		public double HdopMax {
			get { return this.hdopMax; }
			set {
				this.hdopMax = value;
				SetValid(TrackStatAttribs.HdopMax);
			}
		}

		public double VdopMin {
			get { return this.vdopMin; }
			set {
				this.vdopMin = value;
				SetValid(TrackStatAttribs.VdopMin);
			}
		}

		public double VdopMax {
			get { return this.vdopMax; }
			set {
				this.vdopMax = value;
				SetValid(TrackStatAttribs.VdopMax);
			}
		}

		/// <summary>
		/// Whole counts stored as int; their mask bits behave the same as those of the double
		/// values.
		/// </summary>
		public int SivMin {
			get { return this.sivMin; }
			set {
				this.sivMin = value;
				SetValid(TrackStatAttribs.SivMin);
			}
		}

		public int SivMax {
			get { return this.sivMax; }
			set {
				this.sivMax = value;
				SetValid(TrackStatAttribs.SivMax);
			}
		}

		public int SiuMin {
			get { return this.siuMin; }
			set {
				this.siuMin = value;
				SetValid(TrackStatAttribs.SiuMin);
			}
		}

		public int SiuMax {
			get { return this.siuMax; }
			set {
				this.siuMax = value;
				SetValid(TrackStatAttribs.SiuMax);
			}
		}

		public double GeoidMin {
			get { return this.geoidMin; }
			set {
				this.geoidMin = value;
				SetValid(TrackStatAttribs.GeoidMin);
			}
		}

		public double GeoidMax {
			get { return this.geoidMax; }
			set {
				this.geoidMax = value;
				SetValid(TrackStatAttribs.GeoidMax);
			}
		}

		/// <summary>
		/// An unset slope reads as 0, which is indistinguishable from a flat track, so check
		/// Valid(SlopeMin | SlopeMax) before comparing the two.
		/// </summary>
		public double SlopeMin {
			get { return this.slopeMin; }
			set {
				this.slopeMin = value;
				SetValid(TrackStatAttribs.SlopeMin);
			}
		}

		public double SlopeMax {
			get { return this.slopeMax; }
			set {
				this.slopeMax = value;
				SetValid(TrackStatAttribs.SlopeMax);
			}
		}
	}
}
