/*
 * Sets up and fills a 64-row, three-column DataGridView for device definitions, where the row
 * number is the device number and each row holds a DVID and a link port. dgv_setup builds the grid
 * through the class_dgv helpers and must run before the other methods, which assume N_ROW rows.
 * disp_info loads device_list from a class_comm_def, shown as "x"-prefixed hex, and
 * check_device_data checks each filled row against the port grid and logs each problem through fm.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace RenviLin
{
    public class class_dgv_device
    {
        /// <summary>
        /// Column count, matching the three entries in header, alig and clm_size.
        /// </summary>
        private const int N_CLM = 3;

        private const int CLM_DEVICE = 0;
        private const int CLM_DVID = 1;
        private const int CLM_PORT = 2;

        /// <summary>
        /// Number of rows, and so of device numbers 0–63. check_device_data also uses it as the
        /// limit for link port numbers.
        /// </summary>
        private const int N_ROW = 64;

        /// <summary>
        /// Column titles, also used by out_data_err to name the column in error messages.
        /// </summary>
        private string[] header = {"ﾃﾞﾊﾞｲｽ", "DVID(SessionID)16進", "ﾘﾝｸ･ﾎﾟｰﾄ" };
        private DataGridViewContentAlignment[] alig = { 
			DataGridViewContentAlignment.MiddleCenter,
			DataGridViewContentAlignment.MiddleCenter,
			DataGridViewContentAlignment.MiddleCenter
		};
		private Int32[] clm_size = { 5, 16, 10};
		public static Color cl_header = Color.FromArgb( 255, 255, 192 );
		public static Color cl_item = Color.FromArgb( 250, 250, 250);
		public static Color cl_number = Color.FromArgb( 220, 220, 220);
		/// <summary>
		/// Replaced by N_ROW in dgv_setup before it is used for sizing.
		/// </summary>
		private static int row_count = 10;

        public formMain fm;

        /************************************************************/
        /* ﾃﾞｰﾀｸﾞﾘｯﾄﾞ初期設定                                          */
        /************************************************************/
        public void dgv_setup(DataGridView dgv)
        {
            // 行数取得
            row_count = N_ROW;

            // Order matters: the grid is created with its rows first, then columns and colours are
            // applied, and only then are the cells filled.
            class_dgv.dgv_init(dgv,
                 N_CLM,       // colum count
                 row_count,   // row count
                 class_dgv.ROW_HEIGHT, // height
                 cl_header);  // header color

            class_dgv.setup_dgv_list(dgv, N_CLM,       // colum count
                                        clm_size, 	   // StringArray of Widthsize
                                        header, 	   // StringArray of ItemText
                                        alig, 		   // Alignment of clm item
                                        cl_number,     // color of Number Cell
                                        cl_item);      // color of Item Cell

            // Address の設定
            for (int i = 0; i < N_ROW; i++)
            {
                // The device column always shows the row index and is read-only, so row i is
                // device i; save_device writes this text as DEVICE.
                dgv[CLM_DEVICE, i].Value = i.ToString();
                dgv[CLM_DEVICE, i].ReadOnly = true;
            }

            // データグリッド幅調整
            class_dgv.calc_dgv_width(null, dgv, N_CLM, clm_size, row_count, class_dgv.ROW_LIMIT);
            // データグリッド高調整
            class_dgv.calc_dgv_height(null, dgv, class_dgv.ROW_HEIGHT, row_count, class_dgv.ROW_LIMIT);

            // Set last, so this height replaces whatever the sizing calls above produced.
            dgv.Height = 200;
            return;
        }

        /*****************************************/
        /* ﾃﾞｰﾀ消去                              */
        /*****************************************/
        public void clear_dgv(DataGridView dgv)
        {
            // Only DVID and PORT are cleared; the device numbers set by dgv_setup stay.
            for (int i = 0; i < N_ROW; i++)
            {
                dgv[CLM_DVID, i].Value = "";
                dgv[CLM_PORT, i].Value = "";
            }
        }

        /*****************************************/
        /* ﾃﾞｰﾀ表示                              */
        /*****************************************/
        public void disp_info(DataGridView dgv, class_comm_def comm_class)
        {
            // ﾃﾞｰﾀ消去
            clear_dgv(dgv);

            for (int i = 0; i < N_ROW; i++)
            {
                // Any flag other than -1 counts as defined, and proc_device sets 1. The flag and
                // list arrays need at least 64 entries, and device_list[i] must be non-null
                // wherever the flag is not -1. A dvid of 20480 shows as "x5000".
                if (comm_class.device_def_flag[i] != -1)
                {
                    dgv[CLM_DVID, i].Value = "x" + comm_class.device_list[i].dvid.ToString("X");
                    dgv[CLM_PORT, i].Value = comm_class.device_list[i].port_no.ToString();
                }
            }
        }

        /************************************************************/
        /* 対象データ･チェック                                      */
        /* 戻り値:   0 - 正常                                       */
        /*          -1 - ｴﾗｰ                                        */
        /************************************************************/
        public int check_device_data(DataGridView dgv, DataGridView dgvPort)
        {
            // Starts at 0, and after the loop it is -1 if any row failed. Every problem is logged
            // instead of stopping at the first one.
            int ei = 0;
            int clm_err = 0;
            int data_count = 0;
            string wk_str;
            int data = 0;

            for (int i = 0; i < N_ROW; i++)
            {
                clm_err = 0;
                // Rows with an empty DVID are treated as unused and not checked.
                wk_str = dgv[CLM_DVID, i].Value.ToString().ToUpper().Trim();
                if (wk_str != "")
                {
                    // DVID
                    if (!class_lib.check_num_hex_string(wk_str))
                    {
                        out_data_err(dgv, CLM_DVID, i, "数値表現(10進、16進) が間違っています。");
                        clm_err = -1;
                    }
                    else
                    {
                        data = class_lib.str_to_int(wk_str);
                        // DVIDs from 0 through 0xfffd are accepted; 0xfffe and above, and
                        // negatives, are rejected.
                        if (data < 0 || data >= 0xfffe)
                        {
                            out_data_err(dgv, CLM_DVID, i, "値が適当ではありません。( 0 - 0xfffe )");
                            clm_err = -1;
                        }
                    }

                    // A DVID without a link port is an error.
                    wk_str = dgv[CLM_PORT, i].Value.ToString().ToUpper().Trim();
                    if (wk_str == "")
                    {
                        out_data_err(dgv, CLM_PORT, i, "ﾘﾝｸﾎﾟｰﾄを設定してください。");
                        clm_err = -1;
                    }
                    else if (!class_lib.check_num_hex_string(wk_str))
                    {
                        out_data_err(dgv, CLM_PORT, i, "数値表現(10進、16進) が間違っています。");
                        clm_err = -1;
                    }
                    else
                    {
                        data = class_lib.str_to_int(wk_str);
                        // The port must be a row of the 64-row port grid, 0–63.
                        if (data < 0 || data >= N_ROW)
                        {
                            out_data_err(dgv, CLM_PORT, i, "ﾘﾝｸﾎﾟｰﾄの値が間違っています。(0-63)");
                            clm_err = -1;
                        }
                        else
                        {
                            // Column 1 of the port grid is the column save_port checks
                            // (CLM_PROTOCOL there). A device may only link to a port whose
                            // protocol is filled in, so the port is also written to the file.
                            wk_str = dgvPort[1, data].Value.ToString().Trim();
                            if (wk_str == "")
                            {
                                out_data_err(dgv, CLM_PORT, i, "指定されたﾎﾟｰﾄが定義されていません。");
                                clm_err = -1;
                            }
                        }
                    }

                    if (clm_err == 0)
                    {
                        data_count++;
                    }
                    // -1 OR'd with 0 stays -1, so once any row fails the result stays -1.
                    ei = ei | clm_err;
                }
            }

            return ei;
        }
        /************************************************************/
        /*  ｴﾗｰ時ﾃﾞｰﾀ出力                                           */
        /*      対象フィールドのインデックス                        */
        /************************************************************/
        private void out_data_err(DataGridView dgv, int clm, int row, string msg)
        {
            // The message names the device number, the column title and the rejected cell text, so
            // the cell at dgv[clm, row] must be non-null.
            fm.out_log("! device-" + dgv[CLM_DEVICE, row].Value.ToString() + 
                    " " + header[clm] + " " + dgv[clm, row].Value.ToString() + " - " + msg);
        }
    }
}
