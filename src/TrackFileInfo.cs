/*
 * A short description of a track file, read without decoding it fully: its type, how many tracks
 * and waypoints it holds (a negative count is unknown) and the start time and comment of each
 * track.
 */
using System;
using System.Collections.Generic;

namespace IXRIMEX
{
	public class TrackFileInfo
	{
		public string fileType;
		public int trackCount;
		public int waypoints;
		public List<TrackInfo> trackInfo;

		public TrackFileInfo()
		{
			fileType = "";
			waypoints = -1;
			trackInfo = new List<TrackInfo>();
		}
	}

	public class TrackInfo
	{
		public DateTime startTime;
		public string comment;
		public int waypoints;
	}
}
