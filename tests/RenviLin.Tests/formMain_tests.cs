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

		formMain fm = new formMain();
		string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

		public formMain_tests()
		{
			Directory.CreateDirectory(dir);
			fm.Show();
		}
		public void Dispose()
		{
			fm.Dispose();
			Directory.Delete(dir, true);
		}

		DataGridView dgv(string name) { return (DataGridView)fm.Controls[name]; }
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
			Assert.Equal(64, dgv("dgvPort").RowCount);
			Assert.Equal("63", cell("dgvPort", 0, 63));
			Assert.Equal(64, dgv("dgvDevice").RowCount);
			Assert.Equal("63", cell("dgvDevice", 0, 63));
			Assert.Empty(log());
		}
	}
}
