/*
 * What the photo tool knows of one photo: the values read from its EXIF data, each with a validity
 * flag, and the new values computed from a track (newValid), with the indexes of the two track
 * points the new position lies between.
 */
using System;

namespace IXRIMEX
{
	public class FileProp
	{
		public string filename;

		public DateTime dateTime;
		public bool dateTimeValid;
		public double latitude;
		public bool latitudeValid;
		public double longitude;
		public bool longitudeValid;
		public double altitude;
		public bool altitudeValid;
		public string datum;
		public bool datumValid;
		public int width;
		public bool widthValid;
		public int height;
		public bool heightValid;

		public bool newValid;
		public DateTime newDateTime;
		public double newLatitude;
		public double newLongitude;
		public double newAltitude;
		public string newDatum;
		public int tp1;
		public int tp2;

		public FileProp(string filename)
		{
			this.filename = filename;
			datum = "";
			newDatum = "";
		}

		/// <summary>
		/// True when no new values were computed, so nothing is to be written.
		/// </summary>
		public bool NothingNew()
		{
			return !newValid;
		}
	}
}
