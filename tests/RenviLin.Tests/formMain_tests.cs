using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RenviLin.Tests
{
	// **********************************************************************
	// formMain をXvfb上で表示し、ボタンとグリッドを通して使う
	// **********************************************************************
	public class formMain_tests : IDisposable
	{
		const string DEF_TEXT =
			"# test definition\n" +
			"START PRILAVEL\n" +
			"    MAX_MSG_SIZE     = x100000\n" +
			"    MAX_TRANSACTION  = 256\n" +
			"    LOG_FILE         = /tmp/hsms/comm.log\n" +
			"    LOG_MODE         = DAILY\n" +
			"    LOG_LINE         = 50000\n" +
			"    LOG_LIFE         = 3\n" +
			"    TIME_FORMAT      = \"YYYY/MM/DD HH:NN:SS\"\n" +
			"    MON_PORT         = 9000\n" +
			"END\n" +
			"START PORT\n" +
			"    PORT             = 0\n" +
			"    PROTOCOL         = HSMS\n" +
			"    PORT_MODE        = ACTIVE\n" +
			"    TCP_PORT         = 5000\n" +
			"    IP               = 127.0.0.1\n" +
			"    T3               = 45.0\n" +
			"    T5               = 10.0\n" +
			"    T6               = 5.0\n" +
			"    T7               = 10.0\n" +
			"    T8               = 5.5\n" +
			"    LINKTEST         = 60\n" +
			"    S9F1             = 1\n" +
			"END\n" +
			"START PORT\n" +
			"    PORT             = 2\n" +
			"    PROTOCOL         = HSMS\n" +
			"    PORT_MODE        = PASSIVE\n" +
			"    TCP_PORT         = 5001\n" +
			"    T3 = 45\n    T5 = 10\n    T6 = 5\n    T7 = 10\n    T8 = 5\n" +
			"    LINKTEST         = 0\n" +
			"END\n" +
			"START DEVICE\n" +
			"    DEVICE           = 0\n" +
			"    DVID             = x5000\n" +
			"    PORT             = 0\n" +
			"END\n" +
			"START DEVICE\n" +
			"    DEVICE           = 3\n" +
			"    DVID             = 10\n" +
			"    PORT             = 2\n" +
			"END\n";

		/// <summary>
		/// xUnit builds a new instance per test, so each test gets its own form and its own temp
		/// folder.
		/// </summary>
		formMain fm = new formMain();
		string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

		public formMain_tests()
		{
			Directory.CreateDirectory(dir);
			// PerformClick raises Click only on a visible, enabled button, so the form must be
			// shown first.
			fm.Show();
		}
		public void Dispose()
		{
			fm.Dispose();
			Directory.Delete(dir, true);
		}

		DataGridView dgv(string name) { return (DataGridView)fm.Controls[name]; }
		/// <summary>
		/// Value.ToString() throws on null, so the checked cells must hold strings, empty or not.
		/// </summary>
		string cell(string name, int c, int r) { return dgv(name)[c, r].Value.ToString(); }
		string[] log() { return ((ListBox)fm.Controls["lstLog"]).Items.Cast<string>().ToArray(); }
		void click(string name, string fname)
		{
			fm.Controls["txtFileName"].Text = fname;
			((Button)fm.Controls[name]).PerformClick();
		}
		string write(string name, string text)
		{
			string fname = Path.Combine(dir, name);
			File.WriteAllText(fname, text);
			return fname;
		}

		[Fact]
		public void new_form_shows_the_default_settings()
		{
			string[] cmd = { "MAX_MSG_SIZE", "MAX_TRANSACTION", "LOG_FILE", "LOG_MODE",
				"LOG_LINE", "LOG_LIFE", "TIME_FORMAT", "MON_PORT" };
			string[] val = { "x10000", "512", "", "DAILY", "100000", "6", "YYYY/MM/DD HH:NN:SS.CC", "9999" };

			Assert.Equal(8, dgv("dgvBase").RowCount);
			for (int i = 0; i < 8; i++)
			{
				Assert.Equal(cmd[i], cell("dgvBase", 2, i));
				Assert.Equal(val[i], cell("dgvBase", 3, i));
			}
			// Ports and devices each have 64 rows, numbered 0 to 63 by row index.
			Assert.Equal(64, dgv("dgvPort").RowCount);
			Assert.Equal("63", cell("dgvPort", 0, 63));
			Assert.Equal(64, dgv("dgvDevice").RowCount);
			Assert.Equal("63", cell("dgvDevice", 0, 63));
			Assert.Empty(log());
		}

		[Fact]
		public void read_fills_the_three_grids()
		{
			click("btnRead", write("comm.cfg", DEF_TEXT));

			Assert.Empty(log());
			Assert.Equal("x100000", cell("dgvBase", 3, 0));
			Assert.Equal("/tmp/hsms/comm.log", cell("dgvBase", 3, 2));
			Assert.Equal("YYYY/MM/DD HH:NN:SS", cell("dgvBase", 3, 6));
			Assert.Equal("9000", cell("dgvBase", 3, 7));
			// Timer values read back normalised, 45.0 as 45, while 5.5 stays. Columns 11 and 13
			// are empty.
			string[] port0 = { "0", "HSMS", "ACTIVE", "5000", "127.0.0.1", "45", "10", "5", "10", "5.5", "60", "", "1", "" };
			for (int c = 0; c < port0.Length; c++)
			{
				Assert.Equal(port0[c], cell("dgvPort", c, 0));
			}
			// The row index is the PORT number. Port 1 has no block, so its row stays blank.
			Assert.Equal("", cell("dgvPort", 1, 1));
			Assert.Equal("PASSIVE", cell("dgvPort", 2, 2));
			Assert.Equal("x5000", cell("dgvDevice", 1, 0));
			// A decimal DVID of 10 is shown in hex as xA.
			Assert.Equal("xA", cell("dgvDevice", 1, 3));
			Assert.Equal("2", cell("dgvDevice", 2, 3));
		}

		[Fact]
		public void read_names_each_bad_line_and_keeps_the_grids_for_a_missing_file()
		{
			// Inserting UNKNOWN_KEY pushes every later line down by one, so the IP line is 18,
			// LINKTEST 24 and DVID 41.
			string bad = DEF_TEXT.Replace("LOG_MODE         = DAILY", "LOG_MODE = 3")
				.Replace("IP               = 127.0.0.1", "IP = 300.1.1.1")
				.Replace("MON_PORT         = 9000", "MON_PORT = 9000\n    UNKNOWN_KEY = 1")
				.Replace("x100000", "x100000000")				// int に入らない16進
				.Replace("LINKTEST         = 60", "LINKTEST = 60.5")	// 整数でない
				.Replace("DVID             = x5000", "DVID");		// 値なし
			string fname = write("bad.cfg", bad);

			click("btnRead", fname);
			// Reading the same file twice appends a second set of errors, so every message below
			// is expected twice.
			click("btnRead", fname);		// 読み直しても行番号は1から

			string[] err = log();
			Assert.Equal(14, err.Length);
			Assert.Equal(2, err.Count(s => s.StartsWith("3行目がｴﾗｰです。 ")));
			Assert.Equal(2, err.Count(s => s.StartsWith("24行目が数値ｴﾗｰです。 ")));
			Assert.Equal(4, err.Count(s => s.StartsWith("41行目が")));
			Assert.Equal(2, err.Count(s => s.StartsWith("6行目がｴﾗｰです。 ") && s.Contains("LOG_MODE = 3")));
			Assert.Equal(2, err.Count(s => s.StartsWith("11行目がｴﾗｰです。 ") && s.Contains("UNKNOWN_KEY")));
			Assert.Equal(2, err.Count(s => s.StartsWith("18行目がｴﾗｰです。 ") && s.Contains("300.1.1.1")));
			Assert.Equal("DAILY", cell("dgvBase", 3, 3));		// 既定値のまま
			// The rejected IP leaves the cell empty, while the rest of that port block still
			// loads.
			Assert.Equal("", cell("dgvPort", 4, 0));
			Assert.Equal("5000", cell("dgvPort", 3, 0));

			// A missing file only logs an error. The grids keep the previous read.
			click("btnRead", Path.Combine(dir, "none.cfg"));
			Assert.EndsWith("none.cfg ﾌｧｲﾙが見つかりません", log().Last());
			Assert.Equal("5000", cell("dgvPort", 3, 0));
			Assert.Equal("xA", cell("dgvDevice", 1, 3));
		}

		[Fact]
		public void saved_grids_read_back_with_the_change()
		{
			string org = write("comm.cfg", DEF_TEXT);
			string copy = Path.Combine(dir, "copy.cfg");
			click("btnRead", org);
			dgv("dgvPort")[3, 2].Value = "6000";
			click("btnSave", copy);
			// The second save turns the first copy into copy.bak. Both saves hold the same data,
			// so the two files match.
			click("btnSave", copy);

			// Re-reading the original resets the grid, so 6000 can only come from the copy.
			click("btnRead", org);
			Assert.Equal("5001", cell("dgvPort", 3, 2));
			click("btnRead", copy);
			Assert.Equal("6000", cell("dgvPort", 3, 2));
			Assert.Equal("5.5", cell("dgvPort", 9, 0));
			Assert.Equal("x5000", cell("dgvDevice", 1, 0));
			Assert.Equal("/tmp/hsms/comm.log", cell("dgvBase", 3, 2));
			Assert.Equal("----- " + copy + " を保存しました。", log().Last());
			Assert.Equal(File.ReadAllText(copy), File.ReadAllText(Path.Combine(dir, "copy.bak")));
		}

		[Fact]
		public void save_refuses_bad_grids_naming_each_mistake()
		{
			string copy = Path.Combine(dir, "copy.cfg");
			click("btnRead", write("comm.cfg", DEF_TEXT));
			dgv("dgvBase")[3, 2].Value = "";			// LOG_FILE
			dgv("dgvPort")[4, 0].Value = "";			// ACTIVE の IP
			dgv("dgvDevice")[2, 3].Value = "5";		// 未定義のﾎﾟｰﾄ
			click("btnSave", copy);

			string[] err = log();
			Assert.Contains(err, s => s.StartsWith("! ｺﾏﾝﾄﾞ LOG_FILE = "));
			Assert.Contains(err, s => s.StartsWith("! port-0 IP(d.d.d.d)  - 値を入力してください。"));
			Assert.Contains(err, s => s.StartsWith("! device-3 ﾘﾝｸ･ﾎﾟｰﾄ 5 - "));
			Assert.False(File.Exists(copy));

			// An empty file name adds exactly one log line and writes nothing.
			click("btnSave", "");
			Assert.Equal(err.Length + 1, log().Length);
			Assert.Empty(Directory.GetFiles(dir, "copy*"));

			// 1つだけの誤りでも保存しない
			var one = new[] { ("dgvBase", 3, 0, "500"), ("dgvBase", 3, 0, "1.5"), ("dgvBase", 3, 4, "10"),
				("dgvBase", 3, 4, "1.5"), ("dgvBase", 3, 5, "30"), ("dgvBase", 3, 5, "1.5"), ("dgvBase", 3, 7, "80"),
				("dgvBase", 3, 7, "1.5"), ("dgvPort", 3, 0, "abc"), ("dgvPort", 3, 0, "80"), ("dgvPort", 4, 0, "1e2.0.0.1"),
				("dgvPort", 10, 0, "10.5"), ("dgvDevice", 1, 0, "1.5") };
			foreach (var (grid, c, r, v) in one)
			{
				// Reloading before each case leaves exactly one bad cell per save.
				click("btnRead", Path.Combine(dir, "comm.cfg"));
				dgv(grid)[c, r].Value = v;
				click("btnSave", copy);
				Assert.False(File.Exists(copy), grid + " " + v);
			}
		}
	}
}
