/*
 * Reads and writes the .TK1 binary track file. The file is a fixed 1024-byte header, then the
 * 16-byte points of all tracks back to back, then one 24-byte footer per track. Encode sizes one
 * byte array up front and fills header, points and footers in order. Decode validates the header
 * through GetHeader and passes the point block to TrackDecode. GetWaypoints builds on Decode and
 * GetInfo on GetHeader, and both turn any exception into null. Numbers go through BitConverter and
 * follow the machine's byte order.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

namespace IXRIMEX
{
  public class FileTK1 : FileTK
  {
    // .TK1 file
    public struct TK1_Header
    {
      public string logVersion;
      public string swVersion;
      public string hwVersion;
      public string flashID;
      /// <summary>
      /// Read from offset 30 as 16 bits; Encode writes 16 there, the size of one point record.
      /// </summary>
      public UInt16 dataLength;
      public string deviceName;           // TK-102B
      public string deviceInfo;           // GPS TRACKER
      public string deviceSerial;         // 0123456789ABCDEF0123456789ABCDEF
      public DateTime exportTime;
      /// <summary>
      /// Byte offset of the first footer, written by Encode as 1024 + points·16.
      /// </summary>
      public UInt32 trInfoAddr;
      public UInt32 numTracks;
      public List<TK1_TrackInfo> trackInfoList;

    };
    /// <summary>
    /// MagicOK and GetHeader compare this with the ASCII text of the first 16 bytes.
    /// </summary>
    public const string MagicString = "EvmetixLogFormat";
    public const int HeaderLength = 1024;
    public struct TK1_TrackInfo
    {
      /// <summary>
      /// Byte offset of this footer: trInfoAddr + index·24.
      /// </summary>
      public int baseAddr;
      public UInt32 trackNum;
      public UInt32 dataAddr;
      public UInt32 numPoints;
      /// <summary>
      /// Duration in seconds; distance in kilometres, as Encode writes Distance/1000.
      /// </summary>
      public UInt32 duration;
      public double distance;
    };

    /// <summary>
    /// Four 32-bit fields followed by one 8-byte double.
    /// </summary>
    public const int FooterLength = 24;
    public static bool MagicOK( byte [] buf )
    {
      string magic = GetAsciiString( buf, 0, 16 );
      return ( FileTK1.MagicString.Equals( magic ) );
    }

    /// <summary>
    /// A negative saveTrIdx saves every track; otherwise only that one is saved, and its index in
    /// the set is still written to its footer. Returns null for an empty set or when trackData has
    /// the wrong length. Header versions and device text come from the first saved track only.
    /// </summary>
    public static byte [] Encode( TrackSet ts, byte [] trackData, int saveTrIdx )
    {
      if ( ts.Count <= 0 )
        return null;

      int n0, n1, n;
      if ( saveTrIdx < 0 )
      {
        n0 = 0;
        n1 = ts.Count - 1;
        n = ts.Count;
      }
      else
      {
        n0 = saveTrIdx;
        n1 = saveTrIdx;
        n = 1;
      }

      int nPoints = 0;
      for ( int trIdx = n0; trIdx <= n1; trIdx++ )
        nPoints += ts [trIdx].Count;

      // Example: two tracks of 100 and 50 points give 1024 + 2400 = 3424 bytes before the footers
      // and 3424 + 48 = 3472 in total.
      long dataLength = FileTK1.HeaderLength + nPoints * trackPointBytes;
      long fileSize = FileTK1.HeaderLength + nPoints * trackPointBytes + n * FileTK1.FooterLength;

      Track track = ts [n0];
      byte [] buf = new byte [fileSize];
      long bufPtr = 0;
      CopyFromTo( CopyFillBytes( FileTK1.MagicString, 0, 16 ), buf, ref bufPtr );

      float logVersion;
      // An unparsable log version is written as 2; the other versions default to 0.
      if ( !float.TryParse( track.LogVersion, System.Globalization.NumberStyles.Float,
          System.Globalization.CultureInfo.InvariantCulture, out logVersion ) )
        logVersion = 2;
      CopyFromTo( BitConverter.GetBytes( logVersion ), buf, ref bufPtr );
      float swVersion;
      if ( !float.TryParse( track.SwVersion, System.Globalization.NumberStyles.Float,
        System.Globalization.CultureInfo.InvariantCulture, out swVersion ) )
        swVersion = 0.000f;
      CopyFromTo( BitConverter.GetBytes( swVersion ), buf, ref bufPtr );
      float hwVersion;
      if ( !float.TryParse( track.HwVersion, System.Globalization.NumberStyles.Float,
        System.Globalization.CultureInfo.InvariantCulture, out hwVersion ) )
        hwVersion = 0.000f;
      CopyFromTo( BitConverter.GetBytes( hwVersion ), buf, ref bufPtr );

      // The flash ID is parsed as hex, and an empty one becomes FFFF. The next value is the
      // 16-byte point size.
      CopyFromTo( BitConverter.GetBytes( Convert.ToUInt16( track.FlashID == "" ? "FFFF" : track.FlashID, 16 ) ), buf, ref bufPtr );
      CopyFromTo( BitConverter.GetBytes( Convert.ToUInt16( trackPointBytes ) ), buf, ref bufPtr );
      // The total point count goes at offset 32, and the four zero bytes that follow pad the
      // header to offset 40.
      CopyFromTo( BitConverter.GetBytes( nPoints ), buf, ref bufPtr );
      buf [bufPtr++] = 0; buf [bufPtr++] = 0;
      buf [bufPtr++] = 0; buf [bufPtr++] = 0;
      // Fixed-width text fields at offsets 40, 60, 80 and 120, the same offsets GetHeader reads.
      CopyFromTo( CopyFillBytes( track.DeviceName, 0, 20 ), buf, ref bufPtr );
      CopyFromTo( CopyFillBytes( track.DeviceInfo, 0, 20 ), buf, ref bufPtr );
      CopyFromTo( CopyFillBytes( track.DeviceSerial, 0, 40 ), buf, ref bufPtr );
      CopyFromTo( CopyFillBytes( track.ExportTime.ToString( "yyyy_MM_dd_HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture ), 0, 20 ), buf, ref bufPtr );
      // Offset 140 holds the footer start, which GetHeader reads back as trInfoAddr; offset 144
      // holds the track count.
      CopyFromTo( BitConverter.GetBytes( Convert.ToUInt32( dataLength ) ), buf, ref bufPtr );
      CopyFromTo( BitConverter.GetBytes( Convert.ToUInt32( n ) ), buf, ref bufPtr );
      // 148 + 876 = 1024, which completes the fixed header.
      CopyFromTo( FillBytes( 0, 876 ), buf, ref bufPtr );

      // Data offset of each saved track, indexed from 0 even when a single track at another index
      // is saved.
      long[] footerPos = new long[n];

      // データ部
      if ( trackData != null )
      {
        #region MultiBytes の書き込み
        // trackData must hold exactly the points of the saved tracks, in set order. Offsets come
        // from the track counts alone, e.g. 1024 and then 2624 for tracks of 100 and 50 points.
        if ( trackData.Length != nPoints * trackPointBytes )
          return null;
        long pos = bufPtr;
        for ( int trIdx = n0; trIdx <= n1; trIdx++ )
        {
          footerPos [trIdx - n0] = pos;
          pos += ts [trIdx].Count * trackPointBytes;
        }
        CopyFromTo( trackData, buf, ref bufPtr );
        #endregion
      }
      else
      {
        for ( int trIdx = n0; trIdx <= n1; trIdx++ )
        {
          footerPos [trIdx - n0] = bufPtr;
          // Each track's points are written at the current position, which is recorded first as
          // that track's data offset.
          TrackEncode( ts [trIdx], buf, ref bufPtr );
        }
      }

      // ファイルフッター部
      for ( int trIdx = n0; trIdx <= n1; trIdx++ )
      {
        // Footer fields in order: set index, data offset, point count, duration rounded to whole
        // seconds, and distance in kilometres.
        CopyFromTo( BitConverter.GetBytes( Convert.ToUInt32( trIdx ) ), buf, ref bufPtr );
        CopyFromTo( BitConverter.GetBytes( Convert.ToUInt32( footerPos [trIdx - n0] ) ), buf, ref bufPtr );
        CopyFromTo( BitConverter.GetBytes( Convert.ToUInt32( ts [trIdx].Count ) ), buf, ref bufPtr );
        CopyFromTo( BitConverter.GetBytes( Convert.ToUInt32( ts [trIdx].Duration.TotalSeconds ) ), buf, ref bufPtr );
        CopyFromTo( BitConverter.GetBytes( ts [trIdx].Distance / 1000 ), buf, ref bufPtr );
      }

      return buf;
    }
    /// <summary>
    /// Writes the whole encoded file in one call; false when there is nothing to encode.
    /// </summary>
    public static bool Encode( System.IO.Stream fs, TrackSet ts, int trIdx )
    {
      byte [] buf;
      if ( ( buf = Encode( ts, null, trIdx ) ) == null )
        return false;

      fs.Write( buf, 0, buf.Length );
      return true;
    }
    /// <summary>
    /// Parses the fixed header and the footer list. It returns false on a wrong magic, a buffer
    /// shorter than the header, zero tracks, or too few bytes for the footers.
    /// </summary>
    private static bool GetHeader( byte [] buf, out FileTK1.TK1_Header header )
    {
      header = new FileTK1.TK1_Header();

      string magicCode = GetAsciiString( buf, 0, 16 );
      if ( !FileTK1.MagicString.Equals( magicCode ) )
        return false;
      if ( buf.Length < HeaderLength )
        return false;

      // Versions become text with one or three decimals and the flash ID four hex digits, the same
      // form Encode parses back.
      header.logVersion = BitConverter.ToSingle( buf, 16 ).ToString( "0.0", System.Globalization.CultureInfo.InvariantCulture );
      header.swVersion = BitConverter.ToSingle( buf, 20 ).ToString( "0.000", System.Globalization.CultureInfo.InvariantCulture );
      header.hwVersion = BitConverter.ToSingle( buf, 24 ).ToString( "0.000", System.Globalization.CultureInfo.InvariantCulture );
      header.flashID = BitConverter.ToUInt16( buf, 28 ).ToString( "X4", System.Globalization.CultureInfo.InvariantCulture );
      header.dataLength = BitConverter.ToUInt16( buf, 30 );
      header.deviceName = GetAsciiString( buf, 40, 20 );
      header.deviceInfo = GetAsciiString( buf, 60, 20 );
      header.deviceSerial = GetAsciiString( buf, 80, 40 );
      string exportTime = GetAsciiString( buf, 120, 20 );
      // ParseExact throws on any other text; only the stream overload of Decode and GetInfo turn
      // that into null.
      header.exportTime = System.DateTime.ParseExact( exportTime, "yyyy'_'MM'_'dd_HH':'mm':'ss", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AssumeLocal );
      header.trInfoAddr = BitConverter.ToUInt32( buf, 140 );
      header.numTracks = BitConverter.ToUInt32( buf, 144 );
      if ( header.numTracks <= 0 || buf.Length < HeaderLength + header.numTracks * FooterLength )
        return false;

      header.trackInfoList = new List<TK1_TrackInfo>();
      for ( int trIdx = 0; trIdx < header.numTracks; trIdx++ )
      {
        TK1_TrackInfo tInfo = new TK1_TrackInfo();
        // Example: with trInfoAddr 3424 the second footer starts at 3448.
        tInfo.baseAddr = (int)(header.trInfoAddr + trIdx * FooterLength);
        tInfo.trackNum = BitConverter.ToUInt32( buf, tInfo.baseAddr );
        tInfo.dataAddr = BitConverter.ToUInt32( buf, tInfo.baseAddr + 4 );
        tInfo.numPoints = BitConverter.ToUInt32( buf, tInfo.baseAddr + 8 );
        tInfo.duration = BitConverter.ToUInt32( buf, tInfo.baseAddr + 12 );
        tInfo.distance = BitConverter.ToDouble( buf, tInfo.baseAddr + 16 );

        header.trackInfoList.Add( tInfo );
      }
      return true;
    }


    /// <summary>
    /// Returns null when the header is invalid or TrackDecode finds no tracks. The point block runs
    /// from byte 1024 up to trInfoAddr.
    /// </summary>
    public static TrackSet Decode( byte [] buf )
    {
      FileTK1.TK1_Header header;
      if ( !GetHeader( buf, out header ) )
        return null;

      DeviceInfo devInfo = new DeviceInfo();
      devInfo.logVersion = header.logVersion;
      devInfo.swVersion = header.swVersion;
      devInfo.hwVersion = header.hwVersion;
      devInfo.flashID = header.flashID;
      devInfo.name = header.deviceName;
      devInfo.info = header.deviceInfo;
      devInfo.serial = header.deviceSerial;

      TrackSet ts = TrackDecode( buf, HeaderLength, (int)header.trInfoAddr - HeaderLength, devInfo, false );
      if ( ts == null )
        return null;

      ts.Format = TrackFormat.TK1;
      ts.ExportTime = header.exportTime;
      ts.DeviceInfo = devInfo;

      return ts;
    }

    /// <summary>
    /// Reads the whole stream into memory first, so the stream must report its length. Any
    /// exception gives null.
    /// </summary>
    public static TrackSet Decode( System.IO.Stream stream )
    {
      try
      {
        long flen = stream.Length;
        byte [] buf = new byte [flen];
        Utils.ReadWholeArray( stream, buf );
        return Decode( buf );
      }
      catch
      {
      }
      return null;
    }
    /// <summary>
    /// Returns null when decoding fails or the set is empty. It returns an empty list when no point
    /// is flagged as a waypoint.
    /// </summary>
    public static List<TKPoi> GetWaypoints( System.IO.Stream stream )
    {
      List<TKPoi> wayList = new List<TKPoi>();
      try
      {
        TrackSet ts = Decode( stream );
        if ( ts == null || ts.Count <= 0 )
          return null;
        foreach ( Track track in ts )
        {
          foreach ( TrackPoint trPoint in track )
          {
            if ( trPoint.IsWaypoint )
            {
              TKPoi poi = new TKPoi();
              poi.pos = trPoint.Pos;
              poi.altitude = trPoint.Altitude;
              // Numbering follows the order across all tracks: "Waypoint 0", "Waypoint 1" and so
              // on.
              poi.name = "Waypoint " + wayList.Count.ToString();
              poi.symbol = 0;
              wayList.Add( poi );
            }
          }
        }
        return wayList;
      }
      catch
      {
      }
      return null;
    }


    /// <summary>
    /// Only the header is parsed. Waypoint counts of −1 mean they are not counted here, and each
    /// track's start time is set to the current time. Any exception gives null.
    /// </summary>
    public static TrackFileInfo GetInfo( string filename )
    {
      TrackFileInfo info = new TrackFileInfo();

      try
      {
        FileTK1.TK1_Header tk1header;
        using ( System.IO.Stream stream = System.IO.File.Open( filename, System.IO.FileMode.Open, System.IO.FileAccess.Read ) )
        {
          long flen = stream.Length;
          byte [] buf = new byte [flen];
          Utils.ReadWholeArray( stream, buf );
          if ( !GetHeader( buf, out tk1header ) )
            return null;
        }
        info.trackCount = (int)tk1header.numTracks;
        info.fileType = "EvmeTix TK1 File";
        info.waypoints = -1;
        for ( int trIdx = 0; trIdx < info.trackCount; trIdx++ )
        {
          TrackInfo trInfo = new TrackInfo();
          trInfo.startTime = DateTime.Now;
          trInfo.comment = "";
          trInfo.waypoints = -1;
          info.trackInfo.Add( trInfo );
        }
      }
      catch
      {
        return null;
      }
      return info;
    }
  }
}
