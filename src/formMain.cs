/*
 * Shows communication settings in three grids (base, port, device), loads them from a definition
 * file, and checks them before saving them back to a file. The constructor gives each grid helper
 * this form and has it prepare its grid, then shows a default settings object. Reading fills a new
 * settings object and redisplays all three grids. Saving runs all three checks before any file is
 * written. Messages go to a list box that scrolls to its newest line.
 */
using System;
using System.IO;
using System.Windows.Forms;


namespace RenviLin
{
	public partial class formMain : Form
	{
		class_dgv_base dgv_base = new class_dgv_base();
		class_dgv_port dgv_port = new class_dgv_port();
		class_dgv_device dgv_device = new class_dgv_device();

		public formMain()
		{
			InitializeComponent();

			// Each helper gets its fm link before any setup or display call.
			dgv_base.fm = this;
			dgv_port.fm = this;
			dgv_device.fm = this;
			dgv_base.dgv_setup(dgvBase);
			dgv_port.dgv_setup(dgvPort);
			dgv_device.dgv_setup(dgvDevice);

			disp_comm_def(new class_comm_def());		// 初期値を表示
		}
		// **********************************************************************
		// ログ欄に1行追加し、最新行を表示する
		// **********************************************************************
		public void out_log(string msg)
		{
			lstLog.Items.Add(msg);
			// Setting TopIndex to the last index scrolls the list so the line just added is
			// visible.
			lstLog.TopIndex = lstLog.Items.Count - 1;
		}
		// **********************************************************************
		// 通信設定情報を3つのdgvに表示する
		// **********************************************************************
		private void disp_comm_def(class_comm_def comm_def)
		{
			dgv_base.disp_info(dgvBase, comm_def);
			dgv_port.disp_info(dgvPort, comm_def);
			dgv_device.disp_info(dgvDevice, comm_def);
		}
		// **********************************************************************
		// ダイアログでファイル名を選ぶ。ｷｬﾝｾﾙなら元のファイル名を戻す
		// **********************************************************************
		private string select_file(string fname, string title, string filter)
		{
			string dir = "";
			// A blank name gives no starting directory, so Path.GetDirectoryName is called only on
			// a real name.
			if (fname.Trim() != "")
			{
				dir = Path.GetDirectoryName(fname);
			}
			string fn = class_dialog.open_dlg(fname, dir, title, filter);
			// An empty result from the dialog keeps the previous name.
			return (fn == "" ? fname : fn);
		}
		// **********************************************************************
		// 定義ﾌｧｲﾙ名の参照
		// **********************************************************************
		private void btnBrowse_Click(object sender, EventArgs e)
		{
			txtFileName.Text = select_file(txtFileName.Text, "定義ﾌｧｲﾙを開く",
				"定義ﾌｧｲﾙ(*.cfg;*.ini)|*.cfg;*.ini|全てのﾌｧｲﾙ(*.*)|*.*");
		}
		// **********************************************************************
		// 定義ﾌｧｲﾙ読み込み ﾌｧｲﾙが無ければ表示はそのまま
		// **********************************************************************
		private void btnRead_Click(object sender, EventArgs e)
		{
			string fname = txtFileName.Text.Trim();
			class_comm_def comm_def = new class_comm_def();
			class_comm_file comm_file = new class_comm_file();
			comm_file.fm = this;
			// Display is skipped only when the read fails and the file does not exist. A failed
			// read of an existing file still shows whatever was put into comm_def.
			if (comm_file.read_comm_def(fname, comm_def) < 0 && !File.Exists(fname))
			{
				return;
			}
			disp_comm_def(comm_def);
		}
		// **********************************************************************
		// 設定値をチェックして定義ﾌｧｲﾙに保存
		// **********************************************************************
		private void btnSave_Click(object sender, EventArgs e)
		{
			string fname = txtFileName.Text.Trim();
			if (fname == "")
			{
				out_log("! 保存するﾌｧｲﾙ名を指定してください。");
				return;
			}
			int ret = dgv_base.check_base_data(dgvBase);
			// Negative values have the sign bit set, so OR-ing keeps ret negative if any check
			// fails. For example, 0 | -1 | 0 = -1. All three checks still run.
			ret |= dgv_port.check_port_data(dgvPort);
			ret |= dgv_device.check_device_data(dgvDevice, dgvPort);
			if (ret < 0)
			{
				out_log("! 設定値にｴﾗｰがあるため " + fname + " は保存しませんでした。");
				return;
			}
			class_comm_file comm_file = new class_comm_file();
			comm_file.fm = this;
			comm_file.save_comm_file(dgvBase, dgvPort, dgvDevice, fname);
		}
		// **********************************************************************
		// LOG_FILE の設定値をダブルクリックしたらダイアログで選ぶ
		// **********************************************************************
		private void dgvBase_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
		{
			if (e.ColumnIndex != class_dgv_base.CLM_VAL || e.RowIndex != class_dgv_base.ROW_LOG_FILE)
			{
				return;
			}
			// Ending the edit first keeps a pending edit from overwriting the chosen file name.
			dgvBase.EndEdit();
			DataGridViewCell cell = dgvBase[e.ColumnIndex, e.RowIndex];
			cell.Value = select_file(cell.Value.ToString(), "ﾛｸﾞﾌｧｲﾙ名",
				"ﾛｸﾞﾌｧｲﾙ(*.log)|*.log|全てのﾌｧｲﾙ(*.*)|*.*");
		}
	}
}
