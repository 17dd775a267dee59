/*
 * Builds and checks a 64-row grid of HSMS port definitions, one row per port number, with
 * protocol, socket mode, TCP port, peer IP, T3 to T8 timers, link test interval and three S9
 * flags. dgv_setup lays the grid out through class_dgv and numbers the rows. disp_info fills a row
 * from port_list for each port whose definition flag is not -1, and check_port_data validates the
 * user's entries row by row, skipping rows with an empty protocol cell. Errors go to the log of
 * the form held in fm, so fm must be set before checking.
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
	// port設定のグリッドビューの操作クラス
	// **********************************************************************
	public class class_dgv_port
	{
		/// <summary>
		/// header, alig and clm_size are indexed by the CLM_ constants and each hold N_CLM entries;
		/// header also names the column in error messages.
		/// </summary>
		private string[] header = { "ﾎﾟｰﾄ", "ﾌﾟﾛﾄｺﾙ", "ﾓｰﾄﾞ", "TCPﾎﾟｰﾄ", "IP(d.d.d.d)",
			"T3(sec)", "T5(sec)", "T6(sec)", "T7(sec)", "T8(sec)",
			"LINKTEST(sec)", "S9Fx", "S9F1", "S9F9"};

		private System.Windows.Forms.DataGridViewContentAlignment[] alig =
			{System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter,
			System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter,
			System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter,
			System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter,
			System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter,
			System.Windows.Forms.DataGridViewContentAlignment.MiddleRight,
			System.Windows.Forms.DataGridViewContentAlignment.MiddleRight,
			System.Windows.Forms.DataGridViewContentAlignment.MiddleRight,
			System.Windows.Forms.DataGridViewContentAlignment.MiddleRight,
			System.Windows.Forms.DataGridViewContentAlignment.MiddleRight,
			System.Windows.Forms.DataGridViewContentAlignment.MiddleRight,
			System.Windows.Forms.DataGridViewContentAlignment.MiddleRight,
			System.Windows.Forms.DataGridViewContentAlignment.MiddleRight,
			System.Windows.Forms.DataGridViewContentAlignment.MiddleRight };

		/// <summary>
		/// These sizes total 107 units, which is 856 pixels at 8 pixels each.
		/// </summary>
		private int[] clm_size = { 5, 10, 10, 8, 13, 7, 7, 7, 7, 7, 11, 5, 5, 5 };
		private const int N_CLM = 14;

		private const int CLM_PORT = 0;
		private const int CLM_PROTOCOL = 1;
		private const int CLM_MODE = 2;
		private const int CLM_TCP_PORT = 3;
		private const int CLM_IP = 4;
		private const int CLM_T3 = 5;
		private const int CLM_T5 = 6;
		private const int CLM_T6 = 7;
		private const int CLM_T7 = 8;
		private const int CLM_T8 = 9;
		private const int CLM_LINK = 10;
		private const int CLM_S9FX = 11;
		private const int CLM_S9F1 = 12;
		private const int CLM_S9F9 = 13;

		/// <summary>
		/// Rows are numbered 0 to 63, and row j is shown from port_list[j].
		/// </summary>
		private const int N_ROW = 64;

		static private int row_count = 10;
		// header area color
		public static Color cl_header = Color.FromArgb(192, 255, 192);
		// item area color
		public static Color cl_item = Color.FromArgb(250, 250, 250);
		// number area color
		public static Color cl_number = Color.FromArgb(220, 220, 220);

		public formMain fm;

		// **********************************************************************
		/// <summary>
		/// port定義の表示を初期化
		/// </summary>
		// **********************************************************************
		public void dgv_setup(DataGridView dgv)
		{
			row_count = N_ROW;				//行数
			class_dgv.dgv_init(dgv, N_CLM, row_count, class_dgv.ROW_HEIGHT, cl_header);
			class_dgv.setup_dgv_list(dgv, N_CLM, clm_size, header, alig, cl_number, cl_item);

			for (int i = 0; i < N_ROW; i++)
			{
				// Column 0 holds the port number, starting at 0, and is read-only.
				dgv[CLM_PORT, i].Value = i.ToString();
				dgv[CLM_PORT, i].ReadOnly = true;
			}

			// 64 rows exceed the 36 visible rows, so calc_dgv_width adds the scroll bar width,
			// giving 876 pixels.
			class_dgv.calc_dgv_width(null, dgv, N_CLM, clm_size, row_count, class_dgv.ROW_LIMIT);
			class_dgv.calc_dgv_height(null, dgv, class_dgv.ROW_HEIGHT, row_count, class_dgv.ROW_LIMIT);
			// Replaces the height just computed, 671 pixels for 36 visible rows, with a fixed 200.
			dgv.Height = 200;
		}
		// **********************************************************************
		/// <summary>
		/// dgvの表示部分をクリアーする
		/// </summary>
		// **********************************************************************
		public void clear_dgv(DataGridView dgv)
		{

			for (int i = 0; i < N_ROW; i++)
			{
				// Every column but the port number is cleared, so row numbering survives a
				// redisplay.
				dgv[CLM_PROTOCOL, i].Value = "";
				dgv[CLM_MODE, i].Value = "";
				dgv[CLM_TCP_PORT, i].Value = "";
				dgv[CLM_IP, i].Value = "";
				dgv[CLM_T3, i].Value = "";
				dgv[CLM_T5, i].Value = "";
				dgv[CLM_T6, i].Value = "";
				dgv[CLM_T7, i].Value = "";
				dgv[CLM_T8, i].Value = "";
				dgv[CLM_LINK, i].Value = "";
				dgv[CLM_S9FX, i].Value = "";
				dgv[CLM_S9F1, i].Value = "";
				dgv[CLM_S9F9, i].Value = "";
			}
		}
		// **********************************************************************
		/// <summary>
		/// タイマー値 1/10秒 からTxの表示に変える
		/// </summary>
		// **********************************************************************
		public string get_tx_str(int v)
		{
			// Timer values are held in tenths of a second: 35 splits into 3 and 5 and shows as
			// 3.5, while 30 shows as 3 with no decimal part.
			int n = v / 10;
			int m = v % 10;
			if (m == 0) return n.ToString();
			return n.ToString() + "." + m.ToString();
		}
		// **********************************************************************
		/// <summary>
		/// port情報をdgvに表示する
		/// </summary>
		// **********************************************************************
		public void disp_info(DataGridView dgv, class_comm_def comm_class)
		{
			clear_dgv(dgv);

			for (int j = 0; j < N_ROW; j++)
			{
				// A flag of -1 marks an undefined port, whose row stays blank from clear_dgv.
				if (comm_class.port_def_flag[j] != -1)
				{
					dgv[CLM_PROTOCOL, j].Value = comm_class.port_list[j].protocol;
					dgv[CLM_MODE, j].Value = comm_class.port_list[j].port_mode;
					string ms = comm_class.port_list[j].port_mode.ToUpper();
					// The peer IP is shown only in ACTIVE mode.
					if (ms == "ACTIVE")
					{
						dgv[CLM_IP, j].Value = comm_class.port_list[j].ip;
					}

					dgv[CLM_TCP_PORT, j].Value = comm_class.port_list[j].tcp_port.ToString();

					// Tx is indexed by timer number, so Tx[3] holds T3; only indices 3 and 5 to 8
					// are shown.
					dgv[CLM_T3, j].Value = get_tx_str(comm_class.port_list[j].Tx[3]);
					dgv[CLM_T5, j].Value = get_tx_str(comm_class.port_list[j].Tx[5]);
					dgv[CLM_T6, j].Value = get_tx_str(comm_class.port_list[j].Tx[6]);
					dgv[CLM_T7, j].Value = get_tx_str(comm_class.port_list[j].Tx[7]);
					dgv[CLM_T8, j].Value = get_tx_str(comm_class.port_list[j].Tx[8]);

					dgv[CLM_LINK, j].Value = comm_class.port_list[j].linktest.ToString();
					// -1 in S9Fx or in S9Fn_list entries 1 and 9 means unset, and the cell is left
					// empty.
					if (comm_class.port_list[j].S9Fx != -1)
					{
						dgv[CLM_S9FX, j].Value = comm_class.port_list[j].S9Fx.ToString();
					}
					if (comm_class.port_list[j].S9Fn_list[1] != -1)
					{
						dgv[CLM_S9F1, j].Value = comm_class.port_list[j].S9Fn_list[1].ToString();
					}
					if (comm_class.port_list[j].S9Fn_list[9] != -1)
					{
						dgv[CLM_S9F9, j].Value = comm_class.port_list[j].S9Fn_list[9].ToString();
					}
				}
			}
		}
		// **********************************************************************
		/// <summary>
		/// port情報をdgvからモデルにコピーする前に設定値チェックする
		/// </summary>
		// **********************************************************************
		public int check_port_data(DataGridView dgv)
		{
			// n is the current row's result, 0 or -1; port_cnt counts rows that passed every
			// check.
			int ret = 0;
			int n = 0;
			int port_cnt = 0;

			string wstr;
			string port_mode = "";
			int tcp_port = 0;
            for (int i = 0; i < N_ROW; i++)
			{
				n = 0;

				wstr = dgv[CLM_PROTOCOL, i].Value.ToString().ToUpper().Trim();
				// protocol が未設定なら抜ける
				if (wstr != "")
				{
					// A wrong protocol fails the row, but checking goes on so that all of the
					// row's errors are logged.
					if (wstr != "HSMS")	// protocol
					{
						out_data_err(dgv, CLM_PROTOCOL, i, "値が適当ではありません。( HSMS )");
						n = -1;
					}
					wstr = dgv[CLM_MODE, i].Value.ToString().ToUpper().Trim();
					if (wstr != "ACTIVE" && wstr != "PASSIVE")	// SOCKET MODE
					{
						n = -1;
						out_data_err(dgv, CLM_MODE, i, "値が適当ではありません。( ACTIVE or PASSIVE )");
					}
					else
					{
						port_mode = wstr;
					}

					wstr = dgv[CLM_TCP_PORT, i].Value.ToString().ToUpper().Trim();
					if (wstr.Length > 0)
					{
						if (class_lib.check_num_hex_string(wstr) == false)
						{
							out_data_err(dgv, CLM_TCP_PORT, i, "数値表現(10進、16進) が間違っています。");
							n = -1;
						}
						else
						{
							// The TCP port accepts decimal or hex text and must be 1024 to 65535.
							tcp_port = class_lib.str_to_int(wstr);
							if (tcp_port < 1024 || tcp_port > 65535)
							{
								out_data_err(dgv, CLM_TCP_PORT, i, "値が適当ではありません。( 1024～65535 )");
								n = -1;
							}
						}
					}
					else
					{
						out_data_err(dgv, CLM_TCP_PORT, i, "値を入力してください。");
						n = -1;
					}
					wstr = dgv[CLM_IP, i].Value.ToString().ToUpper().Trim();
					// ACTIVE mode needs a peer IP that class_lib.ck_ip_data accepts; in other
					// modes an IP only draws a notice and does not fail the row.
					if (port_mode == "ACTIVE")
					{
						if (wstr == "")
						{
							out_data_err(dgv, CLM_IP, i, "値を入力してください。(相手方IP)");
							n = -1;
						}
						else if (class_lib.ck_ip_data(wstr) < 0)
						{
							out_data_err(dgv, CLM_IP, i, "IPの入力値が間違っています。(ddd.ddd.ddd.ddd)");
							n = -1;
						}
					}
					else if (wstr != "")
					{
                        out_data_err(dgv, CLM_IP, i, "IPの設定は必要ありません。");
                    }

                    // tx_no records the timer being checked, so the log names the first one that
                    // fails.
                    int tx_no = 0;
                    int tx_err = -1;
                    tx_no = 3;					// T3
                    // Timers are checked in the order T3, T5, T6, T7, T8, each only if the one
                    // before passed, and tx_err becomes 0 only when all five pass; if T6 fails, T7
                    // and T8 are skipped and the log names T6.
                    if (dgv[CLM_T3, i].Value != null &&
                        check_tx_value(dgv, dgv[CLM_T3, i].Value.ToString().ToUpper().Trim(), CLM_T3, i) >= 0)
                    {
                        tx_no = 5;					// T5
                        if (dgv[CLM_T5, i].Value != null &&
                            check_tx_value(dgv, dgv[CLM_T5, i].Value.ToString().ToUpper().Trim(), CLM_T5, i) >= 0)
                        {
                            tx_no = 6;					// T6
                            if (dgv[CLM_T6, i].Value != null &&
                                check_tx_value(dgv, dgv[CLM_T6, i].Value.ToString().ToUpper().Trim(), CLM_T6, i) >= 0)
                            {
                                tx_no = 7;					// T7
                                if (dgv[CLM_T7, i].Value != null &&
                                    check_tx_value(dgv, dgv[CLM_T7, i].Value.ToString().ToUpper().Trim(), CLM_T7, i) >= 0)
                                {
                                    tx_no = 8;					// T8
                                    if (dgv[CLM_T8, i].Value != null &&
                                        check_tx_value(dgv, dgv[CLM_T8, i].Value.ToString().ToUpper().Trim(), CLM_T8, i) >= 0)
                                    {
                                        tx_err = 0;
                                    }
                                }
                            }
                        }
                    }

                    if (tx_err < 0)
                    {
                        n = -1;
                        fm.out_log("! T" + tx_no.ToString() + " が未設定か間違っています。");
                    }

                    if (dgv[CLM_LINK, i].Value == null)
                    {
                        wstr = "";
                    }
                    else
                    {
                        wstr = dgv[CLM_LINK, i].Value.ToString().ToUpper().Trim();
                    }
                    // An empty link test value is written back as 0 and a notice is logged.
                    if (wstr == "")
                    {
                        dgv[CLM_LINK, i].Value = "0";
                        out_data_err(dgv, CLM_LINK, i, "ﾀｲﾏｰ値を 0 にします。");
                    }
                    if (class_lib.check_int_string(wstr) == false)
                    {
                        out_data_err(dgv, CLM_LINK, i, "ﾀｲﾏｰ値が間違っています。");
                        n = -1;
                    }

                    if (dgv[CLM_S9FX, i].Value == null)
                    {
                        wstr = "";
                    }
                    else
                    {
                        wstr = dgv[CLM_S9FX, i].Value.ToString().ToUpper().Trim();
                    }
                    // Each S9 flag may be empty, 0 or 1; anything else fails the row.
                    if (wstr != "" && wstr != "0" && wstr != "1")
                    {
                        out_data_err(dgv, CLM_S9FX, i, "S9FXの設定値が間違っています。");
                        n = -1;
                    }
                    if (dgv[CLM_S9F1, i].Value == null)
                    {
                        wstr = "";
                    }
                    else
                    {
                        wstr = dgv[CLM_S9F1, i].Value.ToString().ToUpper().Trim();
                    }
                    if (wstr != "" && wstr != "0" && wstr != "1")
                    {
                        out_data_err(dgv, CLM_S9F1, i, "S9F1の設定値が間違っています。");
                        n = -1;
                    }
                    if (dgv[CLM_S9F9, i].Value == null)
                    {
                        wstr = "";
                    }
                    else
                    {
                        wstr = dgv[CLM_S9F9, i].Value.ToString().ToUpper().Trim();
                    }
                    if (wstr != "" && wstr != "0" && wstr != "1")
                    {
                        out_data_err(dgv, CLM_S9F9, i, "S9F9の設定値が間違っています。");
                        n = -1;
                    }

                    if (n == 0)
                    {
                        port_cnt++;
                    }
                }
                // n is 0 or -1, so the OR makes ret -1 once any row fails and keeps it there.
                ret |= n;
			}

			// If no row is valid, the check fails even when every row is blank.
			if (port_cnt == 0)
			{
				fm.out_log("! port定義が抜けています。設定してください。");
				ret = -1;
			}

			return (ret);
		}

		private int check_tx_value(DataGridView dgv, string str, int clm, int row)
		{
			// Timer text must pass class_lib.check_num_string; no range is checked here.
			if (class_lib.check_num_string(str) == false)
			{
				out_data_err(dgv, clm, row, "ﾀｲﾏｰ値が間違っています。");
				return (-1);
			}
			return (0);
		}
		private void out_data_err(DataGridView dgv, int clm, int row, string msg)
		{
			// The log line names the port number, the column header and the cell's current text
			// before the message.
			fm.out_log("! port-" + dgv[CLM_PORT, row].Value.ToString() + " " +
				header[clm] + " " + dgv[clm, row].Value.ToString() + " - " + msg);
		}
	}
}
