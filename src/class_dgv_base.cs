/*
 * Builds and checks a fixed eight-row grid of general communication settings, one row per setting,
 * with columns for number, item name, command name, value and comment. dgv_setup lays the grid out
 * through class_dgv and fills the read-only label columns. disp_info copies the current values
 * from a class_comm_def into the value column, and check_base_data validates what the user typed
 * there. Each failed check is logged through the form held in fm and checking carries on, so fm
 * must be set before checking.
 */
using System;
using System.Drawing;
using System.Windows.Forms;


/* 
 * 2018/12/12 コードの整理をした
 * 
 */
namespace RenviLin
{
	// **********************************************************************
	// FC、設定等のセル操作クラス
	// **********************************************************************
	public class class_dgv_base
	{
		// header area color
		public static Color cl_header = Color.FromArgb(192, 255, 255);
		// item area color
		public static Color cl_item = Color.FromArgb(250, 250, 250);
		// number area color
		public static Color cl_number = Color.FromArgb(220, 220, 220);
		// item area color
		public static Color cl_value = Color.FromArgb(255, 255, 255);
		// item area color
		public static Color cl_cell_item = Color.FromArgb(245, 245, 245);

		/// <summary>
		/// header, alig and clm_size are indexed by column and must each hold N_CLM entries.
		/// </summary>
		private string[] header = {"番号", "項目名", "ｺﾏﾝﾄﾞ名", "設定値", "ｺﾒﾝﾄ" };
		private System.Windows.Forms.DataGridViewContentAlignment[] alig =
			{System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter,
			System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft,
			System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft,
			System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter,
			System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft};

			private int[] clm_size = { 5, 18, 15, 32, 40 };
		/// <summary>
		/// header_item, header_cmd and header_comment are indexed by row and must each hold N_ROW
		/// entries, in the order of the ROW_ constants.
		/// </summary>
		private string[] header_item = { "ﾒｯｾｰｼﾞ最大長(ﾊﾞｲﾄ)", "管理ﾄﾗﾝｻﾞｸｼｮﾝ最大数", "ﾛｸﾞﾌｧｲﾙ名", "ﾛｸﾞ収集ﾓｰﾄﾞ",
			"ﾛｸﾞ保存最大行数", "ﾛｸﾞﾌｧｲﾙ保存月数", "ﾛｸﾞ日付時刻表現形式", "ﾓﾆﾀｰ使用TCPﾎﾟｰﾄ" };

		private string[] header_cmd = { "MAX_MSG_SIZE", "MAX_TRANSACTION", "LOG_FILE", "LOG_MODE",
			"LOG_LINE", "LOG_LIFE", "TIME_FORMAT", "MON_PORT" };

		private string[] header_comment =
		{"SECS-IIﾒｯｾｰｼﾞ許容ﾊﾞｲﾄ数",
			"同時に管理できるﾄﾗﾝｻﾞｸｼｮﾝ数(256, 512 or 1024)",
			"ﾛｸﾞﾌｧｲﾙ名 ﾓｰﾄﾞ=2(DAILY)でﾃﾞｨﾚｸﾄﾘ部分を使用",
			"DAILY or 2=日付別ﾌｧｲﾙ  0,1=指定ﾌｧｲﾙ名に保存",
			"0,1 ﾓｰﾄﾞでの保存最大行数",
			"DAILYﾓｰﾄﾞでの過去ﾌｧｲﾙの保存月数",
			"ﾛｸﾞ日付時刻形式 YYYY/MM/DD HH:NN:SS.CC",
			"HSMS通信ﾒｯｾｰｼﾞﾓﾆﾀｰが使用するTCPﾎﾟｰﾄ"};

		private const int N_CLM = 5;
		private const int N_ROW = 8;
		private const int CLM_ITEM = 1;
		private const int CLM_CMD = 2;
		public	const int CLM_VAL = 3;
		private const int CLM_CMT = 4;
		private const int ROW_MAX_MSG = 0;
		private const int ROW_MAX_TRANS = 1;
		public	const int ROW_LOG_FILE = 2;
		private const int ROW_LOG_MODE = 3;
		private const int ROW_LOG_LINE = 4;
		private const int ROW_LOG_LIFE = 5;
		private const int ROW_LOG_TIME = 6;
		private const int ROW_MON_PORT = 7;
		/// <summary>
		/// Static, so every instance shares it; dgv_setup resets it to N_ROW before sizing the
		/// grid.
		/// </summary>
		static private int row_count = 9;

		public formMain fm;

		// **********************************************************************
		// dgvの表示設定
		// **********************************************************************
		public void dgv_setup(DataGridView dgv)
		{
			row_count = N_ROW;				//行数
			class_dgv.dgv_init(dgv, N_CLM, row_count, class_dgv.ROW_HEIGHT, cl_header);
			// Sets every cell to an empty string, so the value column holds text rather than null
			// when it is checked later.
			class_dgv.setup_dgv_list(dgv, N_CLM, clm_size, header, alig, cl_number, cl_item);

			for (int i = 0; i < N_ROW; i++)
			{
				dgv[0, i].Value = (i + 1).ToString();
				dgv[CLM_ITEM, i].Value = header_item[i];
				dgv[CLM_CMD, i].Value = header_cmd[i];
				dgv[CLM_CMT, i].Value = header_comment[i];
				// Only the value column stays editable; the number, item, command and comment
				// cells are locked.
				dgv[0, i].ReadOnly = true;
				dgv[CLM_ITEM, i].ReadOnly = true;
				dgv[CLM_CMD, i].ReadOnly = true;
				dgv[CLM_CMT, i].ReadOnly = true;
			}
			clear_dgv(dgv);

			// Passing null sizes only the grid; 8 rows under the 36-row limit add no scroll bar
			// width.
			class_dgv.calc_dgv_width(null, dgv, N_CLM, clm_size, row_count, class_dgv.ROW_LIMIT);
			class_dgv.calc_dgv_height(null, dgv, class_dgv.ROW_HEIGHT, row_count, class_dgv.ROW_LIMIT);
		}
		// **********************************************************************
		// dgvの表示部分をクリアーする
		// **********************************************************************
		public void clear_dgv(DataGridView dgv)
		{
			for (int i = 0; i < N_ROW; i++)
			{
				dgv[CLM_VAL, i].Value = "";
				// Colours are reset along with the text, so each redisplay starts from the default
				// styling.
				dgv[CLM_VAL, i].Style.BackColor = cl_value;
				dgv[CLM_ITEM, i].Style.BackColor = cl_cell_item;
				dgv[CLM_CMT, i].Style.BackColor = cl_cell_item;
			}
		}
		// **********************************************************************
		// SEMI-FC情報をdgvに表示する
		// **********************************************************************
		public void disp_info(DataGridView dgv, class_comm_def comm_class)
		{
			clear_dgv(dgv);

			// The maximum message size is shown in hex with an x prefix, so 4096 appears as x1000.
			dgv[CLM_VAL, ROW_MAX_MSG].Value = "x" + comm_class.max_msg_size.ToString("X");	//MAX_MSG_SIZE
			dgv[CLM_VAL, ROW_MAX_TRANS].Value = comm_class.max_transaction.ToString();			//MAX_TRANSACTION
			dgv[CLM_VAL, ROW_LOG_FILE].Value = comm_class.log_file;								//LOG_FILE
			// Shown upper-cased and trimmed, matching the forms check_base_data compares against.
			dgv[CLM_VAL, ROW_LOG_MODE].Value = comm_class.log_mode.ToUpper().Trim();			//LOG_MODE
			dgv[CLM_VAL, ROW_LOG_LINE].Value = comm_class.max_log_line.ToString();				//LOG_LINE
            dgv[CLM_VAL, ROW_LOG_LIFE].Value = comm_class.log_life.ToString();                  //LOG_LIFE
            dgv[CLM_VAL, ROW_LOG_TIME].Value = comm_class.time_format;							//TIME_FORMAT
			dgv[CLM_VAL, ROW_MON_PORT].Value = comm_class.mon_port;								//MON_PORT
		}
		// **********************************************************************
		// cfg_secsに設定された情報をdgvからモデルにコピーする前に設定値チェックする
		// **********************************************************************
		public int check_base_data(DataGridView dgv)
		{
			// ret starts at 0 and any failed check sets it to -1.
			int ret = 0;
			string wstr;
			int number;

			// An empty value gets its own message; otherwise the text must be a decimal or hex
			// number for class_lib and at least 1000.
			wstr = dgv[CLM_VAL, ROW_MAX_MSG].Value.ToString().ToUpper();	// MAX_MSG_SIZE
			if (wstr.Length > 0)
			{
				if (class_lib.check_num_hex_string(wstr) == false)
				{
					out_data_err(dgv, ROW_MAX_MSG, "数値表現(10進、16進) が間違っています。");
					ret = -1;
				}
				else
				{
					number = class_lib.str_to_int(wstr);
					if (number < 1000)
					{
						out_data_err(dgv, ROW_MAX_MSG, "値が適当ではありません。( 1000以上 )");
						ret = -1;
					}
				}
			}
			else
			{
				out_data_err(dgv, ROW_MAX_MSG, "値を入力してください。");
				ret = -1;
			}

            wstr = dgv[CLM_VAL, ROW_MAX_TRANS].Value.ToString().Trim().ToUpper();	// MAX_TRANSACTION
			// Only these exact spellings pass; X100 and X200 are hex forms of 256 and 512.
			if (wstr != "256" && wstr != "512" && wstr != "1024"
				&& wstr != "X100" && wstr != "X200" && wstr != "400")
			{
				out_data_err(dgv, ROW_MAX_TRANS, "256, 512 or 1024に設定してください。");
				ret = -1;
			}

            wstr = dgv[CLM_VAL, ROW_LOG_FILE].Value.ToString().Trim();				// LOG_FILE
			if (wstr == "")
			{
				out_data_err(dgv, ROW_LOG_FILE, "ﾌｧｲﾙ名を指定してください。");
				ret = -1;
			}
            wstr = dgv[CLM_VAL, ROW_LOG_MODE].Value.ToString().Trim().ToUpper();	// LOG_MODE
			// Per the row comments, DAILY and 2 give per-date files, while 0 and 1 keep one named
			// file.
			if (wstr != "0" && wstr != "1" && wstr != "2" && wstr != "DAILY")
			{
				out_data_err(dgv, ROW_LOG_MODE, "0,1,2 or DAILY を設定してください。");
				ret = -1;
			}

			wstr = dgv[CLM_VAL, ROW_LOG_LINE].Value.ToString().ToUpper();			// LOG_LINE
			if (wstr.Length > 0)
			{
				if (class_lib.check_num_hex_string(wstr) == false)
				{
					out_data_err(dgv, ROW_LOG_LINE, "数値表現(10進、16進) が間違っています。");
					ret = -1;
				}
				else
				{
					number = class_lib.str_to_int(wstr);
					if (number < 1000)
					{
						out_data_err(dgv, ROW_LOG_LINE, "値が適当ではありません。( 1000以上 )");
						ret = -1;
                    }

				}
			}
			else
			{
				out_data_err(dgv, ROW_LOG_LINE, "値を入力してください。");
				ret = -1;
			}

            wstr = dgv[CLM_VAL, ROW_LOG_LIFE].Value.ToString().ToUpper();            // LOG_LIFE
            if (wstr.Length > 0)
            {
                if (class_lib.check_num_hex_string(wstr) == false)
                {
                    out_data_err(dgv, ROW_LOG_LIFE, "数値表現(10進、16進) が間違っています。");
                    ret = -1;
                }
                else
                {
                    number = class_lib.str_to_int(wstr);
                    // Log life must be 1 to 24 inclusive, so both 0 and 25 fail.
                    if (number < 1 || number > 24)
                    {
                        out_data_err(dgv, ROW_LOG_LIFE, "値が適当ではありません。( 1～24 )");
                        ret = -1;
                    }

                }
            }
            else
            {
                out_data_err(dgv, ROW_LOG_LIFE, "値を入力してください。");
                ret = -1;
            }

            wstr = dgv[CLM_VAL, ROW_MON_PORT].Value.ToString().ToUpper();			// MON_PORT
			if (wstr.Length > 0)
			{
				if (class_lib.check_num_hex_string(wstr) == false)
				{
					out_data_err(dgv, ROW_MON_PORT, "数値表現(10進、16進) が間違っています。");
					ret = -1;
				}
				else
				{
					number = class_lib.str_to_int(wstr);
					// The monitor port must lie between 1024 and 65535 inclusive.
					if (number < 1024 || number > 65535)
					{
						out_data_err(dgv, ROW_MON_PORT, "値が適当ではありません。( 1024～65535 )");
						ret = -1;
					}
				}
			}
			else
			{
				out_data_err(dgv, ROW_MON_PORT, "値を入力してください。");
				ret = -1;
			}

			return (ret);
		}
		/// <summary>
		/// Logs one line with the row's command name and current value before the message, for
		/// example "! ｺﾏﾝﾄﾞ LOG_LIFE = 30 - " followed by the range message.
		/// </summary>
		private void out_data_err(DataGridView dgv, int row, string msg)
		{
			fm.out_log("! ｺﾏﾝﾄﾞ " + dgv[CLM_CMD, row].Value.ToString()
				+ " = " + dgv[CLM_VAL, row].Value.ToString() + " - " + msg);
		}
	}
}
