/*
 * Holds an ordered list of GPS tracks with file-level metadata and offers the operations that act
 * on the whole set. Sort orders tracks by start time, and AutoSplit repeatedly cuts tracks at gaps
 * longer than a given span, appends each new piece to the set and re-sorts. DefaultFileBaseName
 * and the four coordinate bounds read across all tracks, so they reflect whatever tracks are
 * currently held.
 */
using System;
using System.Collections.Generic;

namespace IXRIMEX
{
	public class TrackSet
	{
		TrackFormat format;
		List<Track> tracks;
		DateTime exportTime;
		DeviceInfo devInfo;
		String filename;

		public TrackSet()
		{
			format = TrackFormat.Unset;
			tracks = new List<Track>();
			exportTime = DateTime.MinValue;
			devInfo = new DeviceInfo();
			filename = "";
		}

		public Track this[int trIdx]
		{
			get
			{
				return tracks[trIdx];
			}
			set
			{
				tracks[trIdx] = value;
			}
		}

		public IEnumerator<Track> GetEnumerator()
		{
			return tracks.GetEnumerator();
		}

		public TrackFormat Format
		{
			get { return format; }
			set { format = value; }
		}

		public string Filename
		{
			get { return filename; }
			set { filename = value; }
		}

		/// <summary>
		/// The name is built from the first point of the first track and the last point of the last
		/// track, so it spans the whole set only after Sort. Each time is shifted by its track's
		/// TimeZoneOffset and written in the form yyyyMMdd_HHmmss-yyyyMMdd_HHmmss-#count. With no
		/// tracks, the current time and #0 are used instead.
		/// </summary>
		public string DefaultFileBaseName()
		{
			if (tracks.Count > 0)
			{
				Track firstTrack = tracks[0];
				DateTime tr1FirstTPTime = firstTrack.TrackPoints[0].DateTime;
				DateTime startTime = tr1FirstTPTime.Add(firstTrack.TimeZoneOffset);

				Track lastTrack = tracks[tracks.Count - 1];
				DateTime trLastTPTime = lastTrack.TrackPoints[lastTrack.TrackPoints.Count - 1].DateTime;
				DateTime endTime = trLastTPTime.Add(lastTrack.TimeZoneOffset);

				return startTime.ToString("yyyyMMdd_HHmmss") + "-" + endTime.ToString("yyyyMMdd_HHmmss") + "-#" + tracks.Count.ToString();
			}
			else
			{
				DateTime fileBaseNameDate = DateTime.Now;
				return fileBaseNameDate.ToString("yyyyMMdd_HHmmss") + "-#0";
			}
		}

		public int Count
		{
			get { return tracks.Count; }
		}

		public void AddTrack(Track track)
		{
			tracks.Add(track);
		}

		public void RemoveAt(int trIdx)
		{
			// An index outside the list is ignored rather than throwing.
			if (trIdx >= 0 && trIdx < tracks.Count)
			{
				tracks.RemoveAt(trIdx);
			}
		}

		public void Remove(Track tr)
		{
			if (tr != null)
			{
				tracks.Remove(tr);
			}
		}

		/// <summary>
		/// One shared delegate orders tracks by ascending StartTime.
		/// </summary>
		static Comparison<Track> startTimeComparison =
		delegate(Track a, Track b) { return a.StartTime.CompareTo(b.StartTime); };

		public void Sort()
		{
			tracks.Sort(startTimeComparison);
		}

		private Track SplitTrack(Track track, TimeSpan tSpan)
		{
			Track newTrack = null;

			// IntervalMax is checked first so that tracks with no large gap skip the point scan.
			if (track.IntervalMax > tSpan)
			{
				foreach (TrackPoint tp in track)
				{
					if (tp.TimeDeltaRel > tSpan)
					{
						newTrack = track.Split(tp.Index);
						if (newTrack != null)
							break;
					}
				}
			}
			return newTrack;
		}

		private void AutoSplit(List<Track> startTrackSet, TimeSpan tSpan)
		{
			// Iterating a copy lets the method add pieces to tracks, even when startTrackSet is
			// that same list, without invalidating the foreach. New pieces also join this copy, so
			// they are searched for further gaps.
			List<Track> activeTrackSet = new List<Track>(startTrackSet);
			bool changed = true;
			while (changed)
			{
				changed = false;
				foreach (Track track in activeTrackSet)
				{
					Track newTrack = SplitTrack(track, tSpan);
					if (newTrack != null)
					{
						activeTrackSet.Add(newTrack);
						tracks.Add(newTrack);
						changed = true;
						// Adding to the list ends this foreach, so the scan restarts from the
						// beginning. The loop stops once no track yields a split.
						break;
					}
				}
			}
			Sort();
		}

		public void AutoSplit(Track track, TimeSpan tSpan)
		{
			if (track == null)
				return;

			if (!tracks.Contains(track))
				return;

			List<Track> activeTrackSet = new List<Track>();
			activeTrackSet.Add(track);
			AutoSplit(activeTrackSet, tSpan);
		}

		public void AutoSplit(TimeSpan tSpan)
		{
			AutoSplit(tracks, tSpan);
		}

		public DeviceInfo DeviceInfo
		{
			get { return devInfo; }
			set { devInfo = value; }
		}

		public DateTime ExportTime
		{
			get { return exportTime; }
			set { exportTime = value; }
		}

		public float LatMin
		{
			get
			{
				// With no tracks this returns float.MaxValue. LatMax and LngMax then return
				// float.MinValue, and LngMin returns float.MaxValue.
				float lat = float.MaxValue;
				foreach (Track tr in tracks)
					lat = Math.Min(lat, (float)tr.LatMin);
				return lat;
			}
		}

		public float LatMax
		{
			get
			{
				float lat = float.MinValue;
				foreach (Track tr in tracks)
					lat = Math.Max(lat, (float)tr.LatMax);
				return lat;
			}
		}

		public float LngMin
		{
			get
			{
				float lng = float.MaxValue;
				foreach (Track tr in tracks)
					lng = Math.Min(lng, (float)tr.LngMin); 
				return lng;
			}
		}

		public float LngMax
		{
			get
			{
				float lng = float.MinValue;
				foreach (Track tr in tracks)
					lng = Math.Max(lng, (float)tr.LngMax); 
				return lng;
			}
		}

	}

}
