using System;
using System.Reflection;
using System.Windows.Forms;
using IXRIMEX;
using Xunit;

// The track tool's options screen, where GPSBabel formats are typed one per line.
public class GpsBabelOptionsTests
{
	[Fact]
	public void EnterInTheGpsBabelFormatsDoesNotPressOK()
	{
		using (TrackFormOptions f = new TrackFormOptions()) {
			f.Show();
			TextBox tb = (TextBox)f.GetType().GetField("tbGpsBabelDefs", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f);
			tb.Focus();
			// the key as the message loop hands it over before the box sees it
			Message m = Message.Create(tb.Handle, 0x100, (IntPtr)Keys.Return, IntPtr.Zero);
			tb.PreProcessMessage(ref m);
			Assert.Equal(DialogResult.None, f.DialogResult);
			Assert.True(f.Visible);
		}
	}
}
