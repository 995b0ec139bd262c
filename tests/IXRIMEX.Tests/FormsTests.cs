/*
 * Drives several of the program's windows from test code, without showing them. Each test looks up
 * controls by name with Ctl and runs button handlers through Reflect's Click and Call, so the
 * handlers run exactly as a click would run them. Then it checks the controls, the stored options
 * or the files written. The options and waypoint tests change shared state: the global options or
 * a temporary folder. They put it back afterwards.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using IXRIMEX;
using Xunit;
using static Reflect;

public class FormsTests
{
	/// <summary>
	/// Searches nested containers too and takes the first control with that name; if no control
	/// matches, indexing the empty array throws.
	/// </summary>
	static T Ctl<T>(Control form, string name) where T : Control
	{
		return (T)form.Controls.Find(name, true)[0];
	}

	static string Nmea(string body)
	{
		// The checksum is the XOR of every character of the body, written as two upper-case hex
		// digits; for example, "AB" gives 0x41 ^ 0x42 = 0x03, so the result is "$AB*03".
		int cs = 0;
		foreach (char c in body)
			cs ^= c;
		return "$" + body + "*" + cs.ToString("X2");
	}

	[Fact]
	public void UtmCalculatorConvertsPositionAndRejectsInvalidText()
	{
		using (UtmCalcForm f = new UtmCalcForm()) {
			Ctl<TextBox>(f, "tbInput").Text = "47.5:8.25";
			Click(f, "BtnConvert_Click");
			Assert.Equal("Converted.", Ctl<Label>(f, "labStatus").Text);
			// The read-only text boxes are taken as the result fields; only direct children of the
			// form are searched, so boxes inside nested containers are not included.
			List<TextBox> results = f.Controls.OfType<TextBox>().Where(tb => tb.ReadOnly).ToList();
			Assert.Contains(results, tb => tb.Text == "32T 0443515 5261002");
			Assert.Contains(results, tb => tb.Text == "32T MT 43515 61002");
			Assert.Contains(results, tb => tb.Text == "47.4999972:8.2499992");

			// Bad input must turn the status red and empty every result field filled by the good
			// conversion above.
			Ctl<TextBox>(f, "tbInput").Text = "95x:abc";
			Click(f, "BtnConvert_Click");
			Assert.Equal(Color.Red, Ctl<Label>(f, "labStatus").ForeColor);
			Assert.All(results, tb => Assert.Equal("", tb.Text));
		}
	}

	[Fact]
	public void CsvReadColumnsOfferAndMoveSkipPlaceholders()
	{
		using (OptionsFileCsvRead f = new OptionsFileCsvRead()) {
			ListBox avail = Ctl<ListBox>(f, "lbColAvail"), sel = Ctl<ListBox>(f, "lbColSel");
			// The selection is cleared first so that only index i is selected when a move or
			// delete handler runs.
			Action<int> select = i => { sel.ClearSelected(); sel.SelectedIndex = i; };
			// the stored list holds a skip column, and one is still offered: added twice, the first
			// of the two then goes up two places
			avail.SelectedIndex = Enumerable.Range(0, avail.Items.Count).First(i => avail.Items[i].ToString() == "<Ignore colName>");
			Click(f, "btnAdd_Click");
			Click(f, "btnAdd_Click");
			// After the two adds, the two new placeholders sit at last - 1 and last.
			int last = sel.Items.Count - 1;
			select(last - 1);
			Click(f, "btnUP_Click");
			Click(f, "btnUP_Click");
			// The placeholders look alike, so Assert.Same below checks them by reference: the
			// handlers must move the selected object, not the first equal item.
			object first = sel.Items[last - 3], second = sel.Items[last];

			// moving or removing the second leaves the first in its place
			select(last);
			Click(f, "btnUP_Click");
			Assert.Same(second, sel.Items[last - 1]);
			Assert.Same(first, sel.Items[last - 3]);
			Click(f, "btnDown_Click");
			Assert.Same(second, sel.Items[last]);
			Assert.Same(first, sel.Items[last - 3]);
			Click(f, "btnDel_Click");
			// The count was last + 1 before the delete, so exactly one item was removed.
			Assert.Equal(last, sel.Items.Count);
			Assert.Same(first, sel.Items[last - 3]);
		}
	}

	[Fact]
	public void OptionsSurviveSaveAndRead()
	{
		string file = Path.GetTempFileName(), backup = Path.GetTempFileName();
		// A marker entry is set before the backup is written and removed after it is read back in
		// the finally block.
		OptionManager.SetVal("FormsTests", "Backup", true);
		Assert.True(OptionManager.SaveTo(backup));
		try {
			using (OptionsForm f = new OptionsForm()) {
				Ctl<ComboBox>(f, "cbLanguage").SelectedIndex = 1;
				Ctl<TextBox>(f, "tbBaseDir").Text = "/tmp/ixrimex-data";
				Ctl<CheckBox>(f, "cbUseGoogleMaps").Checked = false;
				Click(f, "BtnOK_Click");
			}
			Assert.True(OptionManager.SaveTo(file));
			// Changing the language after saving means the check below only passes if ReadFrom
			// really loads "de" from the file.
			OptionManager.SetVal("Main", "Language", "en");
			Assert.True(OptionManager.ReadFrom(file));

			Assert.Equal("de", OptionManager.GetVal("Main", "Language", ""));
			Assert.Equal("/tmp/ixrimex-data", OptionManager.GetVal("Main", "BaseDir", ""));
			Assert.False(OptionManager.GetVal("Main", "UseGoogleMaps", true));
			// A fresh dialog must show the stored language at index 1, the index chosen above.
			using (OptionsForm f = new OptionsForm())
				Assert.Equal(1, Ctl<ComboBox>(f, "cbLanguage").SelectedIndex);
		}
		finally {
			OptionManager.ReadFrom(backup);
			OptionManager.SetVal("FormsTests", "Backup", null);
			File.Delete(file);
			File.Delete(backup);
		}
	}

	[Fact]
	public void WaypointToolEditsListAndReadsFilesByExtension()
	{
		using (PoiForm f = new PoiForm(new EvmeTixDevice())) {
			Ctl<TextBox>(f, "tbName").Text = "Summit";
			Ctl<TextBox>(f, "tbPos").Text = "47.5:8.25";
			Ctl<NumericUpDown>(f, "nudAlt").Value = 1200;
			Call(f, "AddOrUpdate", false);
			Ctl<TextBox>(f, "tbPos").Text = "no position";
			// A position that cannot be parsed must turn the status red and add nothing, so the
			// list still holds only "Summit".
			Call(f, "AddOrUpdate", false);
			Assert.Equal(Color.Red, Ctl<Label>(f, "labStatus").ForeColor);
			ListView lv = Ctl<ListView>(f, "lvPois");
			Assert.Single(lv.Items);
			Assert.Equal("Summit", lv.Items[0].SubItems[1].Text);
			Assert.Equal("1200", lv.Items[0].SubItems[4].Text);
		}

		TKPoi poi = new TKPoi { name = "Lake", pos = new Position(46.5, 7.25), altitude = 560.5, symbol = 3 };
		string dir = Path.Combine(Path.GetTempPath(), "ixrimex-poi");
		Directory.CreateDirectory(dir);
		string tk4 = Path.Combine(dir, "w.tk4"), gpx = Path.Combine(dir, "w.gpx");
		using (Stream s = File.Create(tk4))
			FileTK4.Encode(s, new List<TKPoi> { poi }, true);
		using (Stream s = File.Create(gpx))
			FileGPX.SaveWaypoints(s, new List<TKPoi> { poi });
		// ReadWaypoints is private and static; it chooses the reader by the file's extension, and
		// the loop runs it on both formats.
		MethodInfo read = typeof(PoiForm).GetMethod("ReadWaypoints", BindingFlags.Static | BindingFlags.NonPublic);
		foreach (string file in new[] { tk4, gpx }) {
			List<TKPoi> back = (List<TKPoi>)read.Invoke(null, new object[] { file });
			Assert.Single(back);
			Assert.Equal("Lake", back[0].name);
			Assert.Equal(7.25, back[0].pos.LngDeg(), 5);
			Assert.Equal(3, back[0].symbol);
			if (file == tk4) Assert.Equal(560.5, back[0].altitude);     // GPX keeps whole metres
		}
		// A file that does not exist gives null rather than an empty list.
		Assert.Null(read.Invoke(null, new object[] { Path.Combine(dir, "missing.gpx") }));
		Directory.Delete(dir, true);
	}

	[Fact]
	public void NmeaDetailWindowShowsSentenceFields()
	{
		MainForm.TvNmeaEntry entry = new MainForm.TvNmeaEntry("GPRMC", Nmea("GPRMC,123519,A,4807.038,N,01131.000,E,022.4,084.4,230394,003.1,W"));
		using (NmeaDetailForm f = new NmeaDetailForm(entry)) {
			Assert.Equal("GPRMC", f.Text);
			ListView lv = Ctl<ListView>(f, "lvDetails");
			Assert.Equal("123519", lv.Items[0].SubItems[1].Text);
			entry.msg = Nmea("GPRMC,123520,V,4807.040,N,01131.000,E,022.4,084.4,230394,003.1,W");
			// Display reads entry.msg again, so the changed sentence replaces the rows already
			// shown.
			f.Display();
			Assert.Equal("123520", lv.Items[0].SubItems[1].Text);
			Assert.Equal("V", lv.Items[1].SubItems[1].Text);
		}
	}

	[Fact]
	public void TruncatedNmeaLineGoesUnderError()
	{
		using (MainForm m = new MainForm()) {
			m.ShowText("$GP");
			TreeView tv = Ctl<TreeView>(m, "tvNmea");
			// Nodes["ERROR"] looks up the node by its key, which holds the unparsable line in its
			// Tag.
			Assert.Contains("$GP", ((MainForm.TvNmeaEntry)tv.Nodes["ERROR"].Tag).msg);
		}
	}
}
