/*
 * Reads track points from a raw ADM storage image made of 8192-byte pages of sixteen 512-byte
 * sectors. Decode checks the boot sector and skips one sector. It then hands the stream, now at
 * the third sector, to ReadDirectories, which follows page pointers to file header sectors and
 * lists each file's name and pages. Decode seeks to USERDATATRK, skips its leading bytes and turns
 * 21-byte records into points with DecodeEntry until an end record. A short read anywhere makes
 * the whole decode return null, and the points are sorted by time into one track.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace IXRIMEX
{
	/// <summary>
	/// Decoder for ADM-format GPS track data. The image starts with a boot sector
	/// (signature 0x55 0xaa), followed by a directory block whose page pointers lead to
	/// the file entries. Track points are read from the USERDATATRK file as 21-byte records.
	/// </summary>
	class FileGarminADM
	{
		/// <summary>
		/// A page number times this size gives its byte offset; for example, page 3 starts at
		/// 24576.
		/// </summary>
		private const int PageSize = 8192;

		private struct BootSect
		{
		}
		
		private struct AdmFile
		{
			public string filename;
			public int[] pages;  // page numbers of the file data
		}
		
		/// <summary>
		/// Decodes the given file.
		/// </summary>
		/// <param name="filename"></param>
		/// <param name="errors"></param>
		/// <param name="warnings"></param>
		/// <returns></returns>
		public static TrackSet Decode(string filename, out List<string> errors, out List<string> warnings)
		{
			TrackSet trackSet = null;
			try {
				using (Stream stream = File.Open(filename, FileMode.Open, FileAccess.Read)) {
					trackSet = Decode(stream, out errors, out warnings);
				}				
			} catch (Exception ex) {
				errors = new List<string>();
				warnings = new List<string>();
				errors.Add(string.Format("ERROR: {0}", ex.Message));
				trackSet = null;
			}
			return trackSet;
		}
		
		/// <summary>
		/// Consumes the first 512 bytes and accepts them only if the last two match the signature.
		/// The returned struct carries no data.
		/// </summary>
		private static bool ReadBootSect(Stream stream, out FileGarminADM.BootSect bootSect) 
		{
			bootSect = new FileGarminADM.BootSect();
			
			byte[] bootFields = new byte[512];
			if (stream.Read(bootFields, 0, bootFields.Length) != bootFields.Length) {
				return false;
			}
			if (bootFields[0x1fe] != 0x55 || bootFields[0x1ff] != 0xaa) {
				return false;
			}
			return true;
		}
		
		/// <summary>
		/// Expects the stream to sit at the directory pointer sector. It seeks while reading, so
		/// the stream position afterwards is not defined for the caller.
		/// </summary>
		private static bool ReadDirectories(Stream stream, out List<AdmFile> dirList) 
		{
			dirList = new List<AdmFile>();
			const int pagePointersOffset = 32;  // offset of the page pointers in an entry

			byte[] pageChunk = new byte[512];

			if (stream.Read(pageChunk, 0, pageChunk.Length) != pageChunk.Length) {
				return false;
			}
			
			List<int> dirsPageNo = new List<int>();
			
			// Page pointers of the directory
			for (int pn = pagePointersOffset; pn < pageChunk.Length; pn += 2) {           
			    // The pointer list ends at 0xff 0xff; without it, up to 240 pointers are read from
			    // bytes 32 to 511.
			    if (pageChunk[pn] == 0xff && pageChunk[pn+1] == 0xff) {            
			        break;        
			    }       
			    // Two-byte little-endian page number; bytes 0x03 0x00 give page 3.
			    int pno = pageChunk[pn] | pageChunk[pn+1] << 8; 
			    dirsPageNo.Add(pno);
			}	

			foreach (int dirPageNo in dirsPageNo) {
				int dirPageBaseFileOffset = dirPageNo * PageSize;
				for (int sectorInPage = 0; sectorInPage < 16; sectorInPage++) {
					// The first sectors of page 0 hold no file entries
					if (dirPageNo == 0 && sectorInPage <= 2) {
						// On page 0, sectors 0 to 2 are the boot sector, the skipped sector and
						// the pointer sector already read.
						continue;
					}
				
					int sectorBaseFileOffset = dirPageBaseFileOffset + sectorInPage * 512;
					stream.Seek(sectorBaseFileOffset, SeekOrigin.Begin);
					byte[] headerRecord = new byte[512];
					if (stream.Read(headerRecord, 0, headerRecord.Length) != headerRecord.Length) {
						return false;
					}
					// Only sectors whose first byte is 1 are taken as file headers.
					if (headerRecord[0] != 1) {
						continue;
					}

					AdmFile file = new AdmFile();
					List<byte> nameBytes = new List<byte>();
					// The name is up to 11 ASCII bytes starting at offset 1 and ends early at a
					// zero byte.
					for (int i = 0; i < 11; i++) {
						if (headerRecord[1 + i] == 0) {
							break;
						}
						nameBytes.Add(headerRecord[1 + i]);
					}	
					file.filename = System.Text.Encoding.ASCII.GetString(nameBytes.ToArray());
		
					List<int> valPages = new List<int>();
					// Page pointers use the same layout and 0xffff terminator as the directory
					// pointer sector.
					for (int pn = pagePointersOffset; pn < headerRecord.Length; pn += 2) {
						if ((headerRecord[pn] == 0xff) && (headerRecord[pn + 1] == 0xff)) {
							break;
						}				
						int pno = headerRecord[pn] | headerRecord[pn + 1] << 8;
						valPages.Add(pno);
					}
				
					file.pages = valPages.ToArray();
					dirList.Add(file);
				}
			}
	
			return true;
		}
		
		/// <summary>
		/// Record layout: latitude at 0, longitude at 4, seconds at 8, altitude in millimetres at
		/// 12, heart rate at 16, speed at 17, 21 bytes in all. Only position and time reach the
		/// point.
		/// </summary>
		private static TrackPoint DecodeEntry(byte[] record)
		{
			double lat = Utils.SemiCircleToDeg(BitConverter.ToInt32(record, 0));
			double lng = Utils.SemiCircleToDeg(BitConverter.ToInt32(record, 4));
			int secondsSince1989 = BitConverter.ToInt32(record, 8);	
			int altitude_mm = BitConverter.ToInt32(record, 12);
			byte heartRateBPM = record[16];
			int speed_mmps = BitConverter.ToInt32(record, 17);
			
			// A zero altitude or speed marks the end of the list, so such a record yields null.
			if (altitude_mm == 0 || speed_mmps == 0) {
				return null;
			}

			// Seconds count from UTC midnight of this date; a value of 86400 lands one day
			// later.
			DateTime referenceDate = new DateTime (1989, 12, 31, 0, 0, 0, DateTimeKind.Utc);
			TrackPoint tp = new TrackPoint() {
				Pos = new Position(lat, lng),
				DateTime = referenceDate.AddSeconds(secondsSince1989)
			};
			return tp;
		}
		
		/// <summary>
		/// Decodes the track points of the USERDATATRK file into a single track.
		/// Returns null if the stream cannot be read completely.
		/// </summary>
		public static TrackSet Decode(Stream stream, out List<string> errors, out List<string> warnings)
		{
			TrackSet trackSet = new TrackSet();
			trackSet.Format = TrackFormat.GARMIN_ADM;
			errors = new List<string>();
			warnings = new List<string>();
	
			BootSect bootSect;
			if (!ReadBootSect(stream, out bootSect)) {
				return null;
			}
			
			byte[] sectorBuf = new byte[512];
						
			if (stream.Read(sectorBuf, 0, sectorBuf.Length) != sectorBuf.Length) {
				return null;
			}
			List<AdmFile> dirList;
			if (!ReadDirectories(stream, out dirList)) {
				return null;
			}
			
			const string sought = "USERDATATRK";
			// When no entry matches, Find returns a default struct whose filename is null, and the
			// comparison below rejects it without a null dereference.
			AdmFile dataFile = dirList.Find((x) => x.filename.Equals(sought));
			if (dataFile.filename != sought) {
				return null;
			}
			
			// Reading begins at the file's first listed page and continues straight on through the
			// stream.
			int dataFilePageOffset = dataFile.pages[0] * PageSize;
				
			stream.Seek(dataFilePageOffset, SeekOrigin.Begin);
			// An 89-byte block and then one 21-byte record come before the point records and are
			// skipped.
			byte[] entryUSERTRK1 = new byte[89];
			if (stream.Read(entryUSERTRK1, 0, entryUSERTRK1.Length) != entryUSERTRK1.Length) {
				return null;
			}
				
			byte[] entryUSERTRK2 = new byte[21];
			if (stream.Read(entryUSERTRK2, 0, entryUSERTRK2.Length) != entryUSERTRK2.Length) {
				return null;
			}

			Track track = new Track();
				
			List<TrackPoint> trackPointList = new List<TrackPoint>();

			byte[] entryUSERTRK3 = new byte[21]; // a record with zero altitude or speed ends the list

			// Ends only on an end record; running out of data first discards every point read so
			// far.
			while (true) {
				if (stream.Read(entryUSERTRK3, 0, entryUSERTRK3.Length) != entryUSERTRK3.Length) {
					return null;
				}
				TrackPoint tp = DecodeEntry(entryUSERTRK3);
				if (tp == null) {
					break;
				}
				tp.ModifiedReset();
				trackPointList.Add(tp);
			}
				
			// order by time
			trackPointList.Sort((a, b) => a.DateTime.CompareTo(b.DateTime));
				
			foreach (TrackPoint tp in trackPointList) {
				track.AddPoint(tp);
			}
				
			// An empty point list adds no track, so a set with no tracks is returned.
			if (track != null && track.Count > 0) {
				trackSet.AddTrack(track);
			}
			
			return trackSet;
		}
	}
}
