/*
 * Wraps a SerialPort for line- and byte-oriented exchanges with a device. The port's DataReceived
 * event runs on a background thread; it appends every incoming byte to readBuffer, trims it to
 * ReadBufferMaxLen, and then either sets readNotify or calls the handler on top of a stack
 * instead. Read methods on the caller's thread wait on readNotify, recomputing the remaining time
 * after each wake, until a full line or enough bytes are buffered, then remove them from the
 * front. Callers set parameters with SetComPort before Open, and Open succeeds only if the device
 * sends something within two seconds.
 */
using System;
using System.IO.Ports;
using System.Threading;
using System.Collections.Generic;

namespace IXRIMEX
{
  public class SerialDevice
  {
    public delegate void DataReceivedHandler ();

    private SerialPort serPort;
    /// <summary>
    /// Each Set wakes one waiting reader, which rechecks the buffer in a loop rather than relying
    /// on a single wake.
    /// </summary>
    private AutoResetEvent readNotify;
    private TimeSpan defaultTimeout;
    private int readBufferMaxLen;
    /// <summary>
    /// Bytes received but not yet consumed, oldest first; the event thread fills it and the read
    /// methods drain it.
    /// </summary>
    private List<Byte> readBuffer;
    private int debugLevel;

    public event EventHandler portOpened;
    public event EventHandler portClosed;

    /// <summary>
    /// Taken only by Close.
    /// </summary>
    private object readLock = new object ();

    /// <summary>
    /// Serializes WriteLine and Write so output from different threads is not interleaved on the
    /// port.
    /// </summary>
    private object writeLock = new object ();

    /// <summary>
    /// Mono never raises DataReceived: there a poll thread reads the port and calls the handler
    /// instead, and a dispatch thread runs the pushed handlers, as DataReceived's own thread does on
    /// .NET. pollRun marks the running pair; a new one ends the old.
    /// </summary>
    private static readonly bool pollPort = Type.GetType ("Mono.Runtime") != null;
    private object pollRun;
    private AutoResetEvent dispatchNotify = new AutoResetEvent (false);

    /// <summary>
    /// Konstruktor.
    /// </summary>
    public SerialDevice ()
    {
      this.serPort = new SerialPort ();
      this.readNotify = new AutoResetEvent (false);
      this.defaultTimeout = TimeSpan.FromSeconds (2);
      // At most 64 KiB are kept and 8 KiB are preallocated; any excess is trimmed from the oldest
      // end.
      this.readBufferMaxLen = 64 * 1024;
      this.readBuffer = new List<byte> (8 * 1024);
      this.dataReceivedHandlerStack = new Stack<DataReceivedHandler> ();
    }

    /// <summary>
    /// Standardwert für das "ReadTimeout" der Reads.
    /// </summary>
    public TimeSpan DefaultTimeout
    {
      get
      {
        return this.defaultTimeout;
      }
      set
      {
        this.defaultTimeout = value;
      }
    }


    /// <summary>
    /// Länge des readBuffers. Wenn dieser überläuft, werden die ältesten Daten entfernt.
    /// </summary>
    public int ReadBufferMaxLen
    {
      get
      {
        return this.readBufferMaxLen;
      }
      set
      {
        this.readBufferMaxLen = value;
      }
    }

    /// <summary>
    /// Setzt den COM-Port ohne den Port zu öffnen
    /// </summary>
    public void SetComPort (String port, int speed)
    {
      // Ignored while the port is open, so new settings take effect only after Close and a new
      // Open.
      if (!this.serPort.IsOpen) {
        this.serPort.PortName = port;
        this.serPort.BaudRate = speed;
        this.serPort.DataBits = 8;
        this.serPort.StopBits = StopBits.One;
        this.serPort.Parity = Parity.None;
        this.serPort.Handshake = Handshake.None;
        // NewLine is what serPort.WriteLine appends, so every WriteLine sends CR LF.
        this.serPort.NewLine = "\r\n";
        this.serPort.ReadBufferSize = 16384;
        // The infinite read timeout does not stall reads, because the callback only reads
        // BytesToRead; time limits are enforced by waiting on readNotify instead.
        this.serPort.ReadTimeout = -1;
        this.serPort.WriteTimeout = -1;
        // DataReceived is raised for every byte that arrives, so a reply or line end shorter than
        // four bytes is not left in the driver. Mono implements neither setter.
        try {
          this.serPort.ReceivedBytesThreshold = 1;
          this.serPort.DiscardNull = false;
        }
        catch (NotImplementedException) {
        }
      }
    }

    private void OpenComPortChecker (object sender, SerialDataReceivedEventArgs e)
    {
      // Used only during Open: it discards the probe data and signals that the device is sending.
      if (this.serPort.IsOpen) {
        this.serPort.ReadExisting ();
      }
      this.readNotify.Set ();
    }

    /// <summary>
    /// ComPort öffnen (für schon parametrisierten Port).
    /// </summary>
    public bool Open ()
    {
      try {
        if (this.serPort.IsOpen) {
          return true;
        }

        this.serPort.Open ();
        if (!this.serPort.IsOpen) {
          return false;
        }

        // Resets the event, listens with the probe handler, and waits up to 2000 ms (fixed, not
        // DefaultTimeout) for any data, then detaches the handler; if nothing arrives, the port is
        // closed and the open fails.
        this.readNotify.Reset ();
        AddReceivedHandler (OpenComPortChecker);
        bool ok = this.readNotify.WaitOne (2000, false);
        RemoveReceivedHandler (OpenComPortChecker);
        if (!ok) {
          this.serPort.Close ();
          return false;
        }

        // A late probe signal may still be set, so resetting here keeps the first real read from
        // waking for nothing before the normal callback takes over.
        this.readNotify.Reset ();
        AddReceivedHandler (DataReceivedCallback);
      }
      catch {
        // Any exception while opening, such as a busy or missing port, returns false without
        // raising portOpened.
        return false;
      }

      // Raised only after a fresh successful open, not when the port was already open.
      if (portOpened != null) {
        portOpened (this, new EventArgs ());
      }

      return true;
    }

    private void DataReceivedHandlerInternal ()
    {
      this.readNotify.Set();
    }

    private void AddReceivedHandler (SerialDataReceivedEventHandler handler)
    {
      if (!pollPort) {
        this.serPort.DataReceived += handler;
        return;
      }
      object run = this.pollRun = new object ();
      new Thread (() => PollPort (run, handler)) { IsBackground = true }.Start ();
      new Thread (() => DispatchHandlers (run)) { IsBackground = true }.Start ();
    }

    private void RemoveReceivedHandler (SerialDataReceivedEventHandler handler)
    {
      if (!pollPort) {
        this.serPort.DataReceived -= handler;
        return;
      }
      this.pollRun = null;
      this.dispatchNotify.Set ();
    }

    private void PollPort (object run, SerialDataReceivedEventHandler handler)
    {
      while (this.pollRun == run) {
        try {
          if (this.serPort.IsOpen && this.serPort.BytesToRead > 0) {
            handler (this.serPort, null);
            continue;
          }
        }
        catch {
        }
        Thread.Sleep (5);
      }
    }

    private void DispatchHandlers (object run)
    {
      while (this.pollRun == run) {
        if (this.dispatchNotify.WaitOne (100, false) && this.pollRun == run) {
          DataReceivedHandler handler = TopHandler ();
          if (handler != null && !handler.Equals (new DataReceivedHandler (DataReceivedHandlerInternal))) {
            // A handler failing here, e.g. invoking on a form already gone while the program
            // exits, ends this call only.
            try {
              handler.Invoke ();
            }
            catch (Exception e) {
              FormConsole.WriteLine ("DataReceived handler: {0}", e.Message);
            }
          }
        }
      }
    }

    private DataReceivedHandler TopHandler ()
    {
      lock (this.dataReceivedHandlerStack) {
        return ( this.dataReceivedHandlerStack.Count > 0 ? this.dataReceivedHandlerStack.Peek () : null );
      }
    }

    /// <summary>
    /// Alle eingegangenen Daten im Port in den Readbuffer kopieren.
    /// </summary>
    private void DataReceivedCallback (object sender, SerialDataReceivedEventArgs e)
    {
      // Eof notifications and callbacks that race a Close are ignored.
      if ((e != null && e.EventType != SerialData.Chars) || !this.serPort.IsOpen) {
        return;
      }

      //Daten im buffer lesen
      lock (this.readBuffer) {
      if (this.serPort.BytesToRead > 0) {
        // Reads exactly the bytes available at this moment, so Read returns without waiting
        // despite the infinite ReadTimeout.
        byte[] ba = new byte[this.serPort.BytesToRead];
        this.serPort.Read (ba, 0, ba.Length);
        this.readBuffer.AddRange (ba);

        //Buffer ggf. wieder verkleinern
        if (this.readBuffer.Count > this.readBufferMaxLen) {
          // Drops the oldest bytes: with a 65536 limit and 65600 bytes buffered, the first 64 are
          // removed.
          this.readBuffer.RemoveRange (0, this.readBuffer.Count - this.readBufferMaxLen);
        }
      }
      }

      // A pushed handler replaces the default signal, so readers blocked in ReadLine or ReadBytes
      // are woken only while the stack is empty or the internal handler is on top.
      var handler = TopHandler ();
      if (handler == null) {
        DataReceivedHandlerInternal ();
      }
      else if (pollPort && !handler.Equals (new DataReceivedHandler (DataReceivedHandlerInternal))) {
        this.dispatchNotify.Set ();
      }
      else {
        handler.Invoke ();
      }
    }
    /// <summary>
    /// Port schließen.
    /// </summary>
    public void Close ()
    {
      if (!this.serPort.IsOpen) {
        return;
      }

      try {
        lock (this.readLock) {
          // Detaching first stops new data from landing in readBuffer; the event is then set and
          // reset, leaving it unsignalled for a later Open.
          RemoveReceivedHandler (DataReceivedCallback);
          this.readNotify.Set();    
          this.readNotify.Reset();
          this.serPort.Close ();
        }
      }
      catch { //so oder so muss der device-Zugriff weg sein

      }

      // Raised even if closing threw, but only when the port had been open.
      if (portClosed != null) {
        portClosed (this, new EventArgs ());
      }
    }

    /// <summary>
    /// Status des ComPorts.
    /// </summary>
    public Boolean IsOpen
    {
      get
      {
        return this.serPort.IsOpen;
      }
    }

    /// <summary>
    /// Readbuffer leeren. 
    /// </summary>
    public void DiscardInBuffer ()
    {
      // Clears the driver's queue and then readBuffer; readBuffer is cleared even when the port is
      // closed. The lock keeps the receiving thread from reading between the two.
      lock (this.readBuffer) {
        if (this.serPort.IsOpen) {
          this.serPort.DiscardInBuffer();
        }

        this.readBuffer.Clear ();
      }
    }

    //der oberste Handler im Stack wird ausgeführt, um die Daten z.B. zu decodieren
    Stack<DataReceivedHandler> dataReceivedHandlerStack;

    /// <summary>
    /// Einen eigenen Handler für einen Eingangsstunt installieren (anstelle des default - einfach Setzen des readNotify)
    /// </summary>
    public void PushDataReceivedHandler (DataReceivedHandler handler)
    {
      // Handlers form a stack, so the most recent push wins until it is popped.
      lock (this.dataReceivedHandlerStack) {
        this.dataReceivedHandlerStack.Push (handler);
      }
    }

    /// <summary>
    /// Einen eigenen Handler für einen Eingangsstunt installieren (hier der interne, um z.B. das normal Verhalten zu erreichen)
    /// </summary>
    public void PushDataReceivedHandlerInternal ()
    {
      lock (this.dataReceivedHandlerStack) {
        this.dataReceivedHandlerStack.Push (new DataReceivedHandler (DataReceivedHandlerInternal));
      }
    }

    /// <summary>
    /// Installierten Handler entfernen.
    /// </summary>
    public void PopDataReceivedHandler ()
    {
      // Stack.Pop throws InvalidOperationException when no handler has been pushed.
      lock (this.dataReceivedHandlerStack) {
        this.dataReceivedHandlerStack.Pop ();
      }
    }

    /// <summary>
    /// True if readBuffer holds count bytes, or an LF for count -1.
    /// </summary>
    private bool BufferHolds (int count)
    {
      lock (this.readBuffer) {
        return count < 0 ? this.readBuffer.Contains (0x0A) : this.readBuffer.Count >= count;
      }
    }

    /// <summary>
    /// Eine neue Zeile bzw. String von 0x0D/0x0A terminiert einlesen.
    /// </summary>
    /// <param name="timeout">Wartezeit auf Terminierung des Readbuffers.</param>
    public string ReadLine (TimeSpan timeout)
    {
      // Waits until an LF byte is buffered, recomputing the remaining time from the start after
      // every wake: with a 2 s timeout and a wake after 0.5 s with no LF, it waits at most 1.5 s
      // more.
      TimeSpan timeoutRest = timeout;
      string line = null;
      try {
        DateTime StartTimePoint = DateTime.Now;

        while (!BufferHolds (-1)) {
          if (timeoutRest <= TimeSpan.Zero) {
            return null; //Timeout
          }
          if (!this.readNotify.WaitOne (timeoutRest, false)) {
            return null; //Timeout
          }
          //Zeit entsprechend nachführen
          timeoutRest = timeout - (DateTime.Now - StartTimePoint);
        }

        lock (this.readBuffer) {
        int idx = this.readBuffer.IndexOf (0x0A);
        // Decodes the bytes up to and including the first LF as ASCII, then strips every CR and
        // LF, so the bytes O K CR LF give OK.
        line = System.Text.Encoding.ASCII.GetString (this.readBuffer.ToArray (), 0, idx + 1);

        //Terminierung aus der Zeile entfernen
        line = line.Replace ("\r", "").Replace ("\n", "");
        this.readBuffer.RemoveRange (0, idx + 1);
        }
      }
      finally {
        // Logging skips only zero-timeout misses, so polling through ReadLineNoWait with no line
        // buffered writes nothing.
        if ((line != null) || !timeout.Equals (TimeSpan.Zero)) {
          FormConsole.WriteLine ("ReadLine(): '{0}'", (line != null ? line : "<TIMEOUT>"));
        }
      }

      return line;
    }

    /// <summary>
    /// Eine neue Zeile bzw. String von 0x0D/0x0A terminiert einlesen.
    /// </summary>
    public string ReadLine ()
    {
      return ReadLine (this.defaultTimeout);
    }

    /// <summary>
    /// Readbuffer einlesen, ohne zu warten, ob dieser mit 0x0D/0x0A endet.
    /// </summary>
    public string ReadLineNoWait ()
    {
      // Returns a line only if a complete LF-terminated one is already buffered; otherwise it
      // returns null at once.
      return ReadLine (TimeSpan.Zero);
    }

    /// <summary>
    /// Eine Anzahl Bytes aus dem ReadBuffer lesen.
    /// </summary>
    /// <param name="count">Anzahl der Bytes die gelesen werden sollen.</param>
    /// <param name="timeout">Maximale Wartezeit auf die Bytes.</param>
    public byte[] ReadBytes (int count, TimeSpan timeout)
    {
      TimeSpan timeoutRest = timeout;
      byte[] ba = null;
      try {
        DateTime StartTimePoint = DateTime.Now;

        // A count above ReadBufferMaxLen can never be met, because trimming keeps Count at or
        // below that limit, so such a call always ends in a timeout.
        while (!BufferHolds (count)) {
          if (timeoutRest <= TimeSpan.Zero) {
            return null; //Timeout
          }
          if (!this.readNotify.WaitOne (timeoutRest, false)) {
            return null; //Timeout
          }
          //Zeit entsprechend nachführen
          timeoutRest = timeout - (DateTime.Now - StartTimePoint);
        }

        //Byte-Buffer erzeugen
        ba = new byte[count];
        // Copies the first count bytes and then removes them; a count of 0 returns an empty array
        // without waiting.
        lock (this.readBuffer) {
          Array.Copy (this.readBuffer.ToArray (), ba, count);
          this.readBuffer.RemoveRange (0, count);
        }
      }
      finally {
        if ((ba != null) || !timeout.Equals (TimeSpan.Zero)) {
          FormConsole.WriteLine ("ReadBytes({0} bytes): return {1}", count, (ba != null ? ba.Length.ToString() + " bytes" : "<TIMEOUT>"));
        }
      }

      return ba;
    }

    /// <summary>
    /// Eine Anzahl Bytes aus dem ReadBuffer in ein Byte-Array kopieren.
    /// </summary>
    /// <param name="buffer">Das Byte-Array in welches kopiert wird.</param>
    /// <param name="bufStartIdx">Erstes zu schreibendes Element im buffer.</param>
    /// <param name="count">Anzahl der Elemente im buffer die geschrieben werden sollen.</param>
    /// <param name="timeout">Maximale Wartezeit auf die Bytes.</param>
    public bool ReadBytes (byte[] buffer, int bufStartIdx, int count, TimeSpan timeout)
    {
      TimeSpan timeoutRest = timeout;
      bool ok = false;
      try {
        DateTime StartTimePoint = DateTime.Now;

        while (!BufferHolds (count)) {
          if (timeoutRest <= TimeSpan.Zero) {
            return false; //Timeout
          }
          if (!this.readNotify.WaitOne (timeoutRest, false)) {
            return false; //Timeout
          }
          //Zeit entsprechend nachführen
          timeoutRest = timeout - (DateTime.Now - StartTimePoint);
        }

        //Byte-Buffer erzeugen
        lock (this.readBuffer) {
          Array.Copy (this.readBuffer.ToArray (), 0, buffer, bufStartIdx, count);
          // If buffer lacks room for bufStartIdx + count, Array.Copy throws before this removal, so
          // the bytes stay buffered.
          this.readBuffer.RemoveRange (0, count);
        }
        ok = true;
      }
      finally {
        if (ok || !timeout.Equals (TimeSpan.Zero)) {
          FormConsole.WriteLine ("ReadBytes({0} bytes): return {1}", count, (ok ? count.ToString() + " bytes" : "<TIMEOUT>"));
        }
      }

      return ok;
    }

    /// <summary>
    /// Eine Anzahl Bytes aus dem ReadBuffer lesen.
    /// </summary>
    /// <param name="count">Anzahl der Bytes die gelesen werden sollen.</param>
    public byte[] ReadBytes (int count)
    {
      return ReadBytes (count, this.defaultTimeout);
    }

    /// <summary>
    /// Eine ganze Zeile inclusive Term-Char (CR-LF) senden.
    /// </summary>
    /// <param name="line">Die zu sendende Zeile.</param>
    public bool WriteLine (string line)
    {
      // When the port is closed, returns false without sending or logging.
      lock (this.writeLock) {
        if (!this.serPort.IsOpen) {
          return false;
        }

        FormConsole.WriteLine ("WriteLine(): '{0}'", line);
        this.serPort.WriteLine (line);
      }

      return true;
    }

    /// <summary>
    /// Einen Formatstring senden.
    /// </summary>
    /// <param name="format">Formatstring wie in String.Format() verwendet.</param>
    /// <param name="list">Argumentenliste (params).</param>
    public bool WriteLine (string format, params object[] list)
    {
      // String.Format runs before anything is sent and throws on a malformed format, so in that
      // case nothing is written.
      return WriteLine (String.Format (format, list));
    }

    /// <summary>
    /// Daten im Byte Format senden
    /// </summary>
    public bool Write (byte[] ba, int offset, int count)
    {
      // Sends the raw bytes unchanged under the same lock as WriteLine.
      lock (this.writeLock) {
        if (!this.serPort.IsOpen) {
          return false;
        }

        FormConsole.WriteLine ("Write(): {0} bytes", count);
        this.serPort.Write (ba, offset, count);
      }

      return true;
    }

    /// <summary>
    /// Einen Text an ComPort senden und auf ein Token (prefix) im Empfang warten. Wenn timeout erreicht wird ein Timeout returnt.
    /// </summary>
    /// <returns>Die erste empfangene Zeile mit dem Prefix (bzw. die erste empfangene Zeile bei leerem Prefix). null steht für Timeout.</returns>
    public string SendAndWaitForPrefix (string cmd, string prefix, TimeSpan timeout, StringComparison comparisonType)
    {
      // With a command, pending input is discarded first so only replies to it are examined; a
      // null cmd just listens to whatever is buffered or arrives.
      if (cmd != null) {
        this.DiscardInBuffer ();

        if (!this.WriteLine (cmd)) {
          return null;
        }
      }

      int retryCnt = 10; //die ersten empfangenen 10 Zeilen sind i.d.R. "Leerzeilen" um die Antenne in die richtige Betriebsart zu versetzen (synchronisieren)
      TimeSpan timeoutRest = timeout;
      DateTime StartTimePoint = DateTime.Now;
      string reply = null;
      // Reads up to 10 lines within the shared timeout and returns the first one starting with
      // prefix, or simply the first line when prefix is null or empty. For example, prefix OK with
      // lines "", "" and "OK 1" returns "OK 1" after three reads; ten lines without a match, or a
      // timeout, return null.
      for (int i = 0; i < retryCnt; i++) {
        if (timeoutRest <= TimeSpan.Zero) {
          break; //timed out
        }
        string resp;
        resp = this.ReadLine (timeoutRest);
        if (resp == null) {
          break; //timed out
        }
        timeoutRest = timeout - (DateTime.Now - StartTimePoint);
        if ((prefix == null) || (prefix.Length == 0) || resp.StartsWith (prefix, comparisonType)) {
          reply = resp;
          break;
        }
      }

      return reply;
    }

    public string SendAndWaitForPrefix (string cmd, string prefix)
    {
      // Uses the default timeout and case-insensitive current-culture matching.
      return SendAndWaitForPrefix (cmd, prefix, this.defaultTimeout, StringComparison.CurrentCultureIgnoreCase);
    }

    public string SendAndWaitForPrefix (string cmd)
    {
      // Expects the reply to start with the command text itself.
      return SendAndWaitForPrefix (cmd, cmd);
    }
  }
}
