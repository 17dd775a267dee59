/*
 * Reads and writes the communication definition file. read_comm_def looks for START lines and
 * passes the shared StreamReader to proc_base, proc_port or proc_device. Each of those parses key
 * = value lines up to END and stores the results in the class_comm_def it was given. Text after
 * '#' is dropped by remove_sharp, and each bad line is logged with the running line number from
 * count, beeps and is skipped instead of aborting the read. save_comm_file goes the other way: it
 * renames any existing file to .bak and writes the base, port and device sections from three
 * DataGridViews in the text form the reader accepts.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace RenviLin
{
    public class class_comm_file
    {
        //--------------------
        const int CLM_ITEM = 1;
        const int CLM_CMD = 2;
        /// <summary>
        /// save_base reads every base setting from this column, at the ROW_ row indexes below.
        /// </summary>
        const int CLM_VAL = 3;
        const int CLM_CMT = 4;

        //--------------------
        const int ROW_MAX_MSG = 0;
        const int ROW_MAX_TRANS = 1;
        const int ROW_LOG_FILE = 2;
        const int ROW_LOG_MODE = 3;
        const int ROW_LOG_LINE = 4;
        const int ROW_LOG_LIFE = 5;
        const int ROW_LOG_TIME = 6;
        const int ROW_MON_PORT = 7;

        //--------------------
        const int CLM_ADJ = 40;

        //--------------------
        const int CLM_PORT = 0;
        /// <summary>
        /// Column indexes of the port grid read by save_port. CLM_LINK (10) also sets the length of
        /// the timer and S9Fn arrays in proc_port.
        /// </summary>
        const int CLM_PROTOCOL = 1;
        const int CLM_MODE = 2;
        const int CLM_TCP_PORT = 3;
        const int CLM_IP = 4;
        const int CLM_T3 = 5;
        const int CLM_T5 = 6;
        const int CLM_T6 = 7;
        const int CLM_T7 = 8;
        const int CLM_T8 = 9;
        const int CLM_LINK = 10;
        const int CLM_S9FX = 11;
        const int CLM_S9F1 = 12;
        const int CLM_S9F9 = 13;

        //--------------------
        const int CLM_DEVICE = 0;
        /// <summary>
        /// Column indexes of the device grid read by save_device.
        /// </summary>
        const int CLM_DVID = 1;
        const int CLM_PORT_NO = 2;
        /// <summary>
        /// Every error and status message goes through fm.out_log, so fm must be assigned before
        /// any read or save.
        /// </summary>
        public formMain fm;
        //---------------------
        StreamReader strmR;
        /// <summary>
        /// str and strmR are shared by read_comm_def and the proc_ section readers. Each one pulls
        /// the next line from the same stream, so a section consumes its lines through END and the
        /// outer loop carries on after that block.
        /// </summary>
        string str = "";

        /// <summary>
        /// Result of the most recent section handled. read_comm_def returns it, so only the last
        /// section decides the outcome; a file with no sections returns whatever ei already held.
        /// </summary>
        int ei;
        /// <summary>
        /// Running line number quoted in log messages. It is only ever incremented, so the section
        /// readers continue the numbering, and a second read on the same instance starts from the
        /// previous total.
        /// </summary>
        int count;
        /// <summary>
        /// Untrimmed copy of the current line, so log messages show the line as written.
        /// </summary>
        string str_org;
        /// <summary>
        /// Set by save_comm_file before save_base writes it into the header comment.
        /// </summary>
        string def_file_name = "";
        string[] s_list;

        /************************************************************/
        /*  定義ﾌｧｲﾙ読み込み                                        */
        /*      fname        : 定義ﾌｧｲﾙ名                           */
        /*      comm_class   : 通信設定情報格納場所                 */
        /* 戻り値    0 - 正常                                       */
        /*                -1 - ｴﾗｰ                                  */
        /************************************************************/
        public int read_comm_def(string fname, class_comm_def comm_class)
        {
            // ﾌｧｲﾙｵｰﾌﾟﾝ
            if (!System.IO.File.Exists(fname))
            {
                fm.out_log(fname + " ﾌｧｲﾙが見つかりません");
                class_lib.err_beep();
                return (-1);
            }
            // Only START lines are handled at this level. After a recognised START, the section
            // reader consumes lines through its END, and this loop continues from the line after
            // it.
            strmR = new StreamReader(fname);
            while (true)
            {
                str = strmR.ReadLine();
                if (str == null)
                {
                    break;
                }
                str_org = str;
                // The count goes up before the blank-line check, so blank lines are numbered too
                // and the logged numbers match the file.
                count++;
                str = str.Trim();
                if (str != "")
                {
                    string wk_str;
                    // A line that is only a comment comes back empty and is skipped here.
                    wk_str = remove_sharp(str);
                    if (wk_str == "")
                    {
                        continue;
                    }

                    // The split is on single spaces only. "START  PORT" with two spaces gives an
                    // empty second token and is logged as an error, and "START\tPORT" stays one
                    // token that is not START.
                    s_list = wk_str.Split(' ');
                    wk_str = s_list[0];

                    if( wk_str == string.Empty)
                    {
                        continue;
                    }
                    wk_str = wk_str.ToUpper();
                    // Stray lines outside any section, such as a key = value after an END, are
                    // logged and ignored.
                    if( wk_str != "START" )
                    {
                        fm.out_log(count.ToString() + "行目がｴﾗｰです。 " + str_org);
                        class_lib.err_beep();
                        continue;
                    }
                    wk_str = s_list.Length >= 2 ? s_list[1] : string.Empty;
                    if( wk_str == string.Empty)
                    {
                        fm.out_log(count.ToString() + "行目がｴﾗｰです。 " + str_org);
                        class_lib.err_beep();
                        continue;
                    }
                    wk_str = wk_str.ToUpper();
                    // Section names are compared after ToUpper. PRILAVEL is the spelling save_base
                    // writes for the base section.
                    if (wk_str == "PRILAVEL")
                    {
                        // ei is overwritten by each section, so a failed earlier section is hidden
                        // by a later one that reaches END.
                        ei = proc_base(comm_class);
                    }
                    else if (wk_str == "PORT")
                    {
                        ei = proc_port(comm_class);
                    }
                    else if (wk_str == "DEVICE")
                    {
                        ei = proc_device(comm_class);
                    }
                    else
                    {
                        fm.out_log(count.ToString() + "行目がｴﾗｰです。 " + str_org);
                        class_lib.err_beep();
                    }
                }
            }
            strmR.Close();      // ﾌｧｲﾙｸﾛｰｽﾞ
            return ei;
        }

        /************************************************************/
        /*  数値文字列変換                                          */
        /************************************************************/
        private int get_num_value(string str, ref int data )
        {
            // Logs and returns -1 when class_lib.check_int_string rejects the text. Callers treat
            // any negative return as failure, so an accepted negative number is dropped by them as
            // well.
            if (!class_lib.check_int_string(str))
            {
                fm.out_log(count.ToString() + "行目が数値ｴﾗｰです。 " + str_org);
                class_lib.err_beep();
                data = -1;
            }
            else
            {
                data = Convert.ToInt32(str);
            }
            return (data);
        }
        /************************************************************/
        /*  IPﾃﾞｰﾀﾁｪｯｸ                                              */
        /*      0 - 正常        -1 - 異常                           */
        /************************************************************/
        private int ck_ip_data(string para)
        {
            int data = 0;
            string[] str_list = para.Split('.');

            if (str_list.Length != 4)
            {
                return (-1);
            }

            for (int i = 0; i < 4; i++)
            {
                if (str_list[i] == string.Empty)
                {
                    return (-1);
                }
                // A non-numeric octet is already logged by get_num_value before -1 is returned.
                if (get_num_value(str_list[i], ref data) < 0)
                {
                    return (-1);
                }
                if (data < 0 || data > 255)
                {
                    return (-1);
                }
            }
            return 0;
        }

        /************************************************************/
        // 基本設定                                                 */
        /************************************************************/
        private int proc_base(class_comm_def comm_class)
        {
            // Stays -1 unless END is reached. At end of file without END, -1 is returned, but
            // settings stored before that point stay in comm_class.
            int ei = -1;
            string wk_str = "";
            int data = 0;

            while (true)
            {
                str = strmR.ReadLine();
                if (str == null)
                {
                    break;
                }
                str_org = str;
                count++;
                str = str.Trim();
                if (str == "")
                {
                    continue;
                }
                wk_str = remove_sharp(str);
                if (wk_str == "")
                {
                    continue;
                }

                // Only s_list[1] is used as the value, so a value holding a second '=' is cut
                // there: "A = b=c" yields "b".
                s_list = wk_str.Split('=');
                wk_str = s_list[0];
                if (wk_str == string.Empty)
                {
                    continue;
                }

                if (s_list.Length >= 2)
                {
                    wk_str = s_list[1];
                }
                else
                {
                    // A line with no '=' gets a single-space value so it passes the empty check
                    // below and reaches the command match. This is how END, which has no '=', is
                    // recognised; after Trim the value is "".
                    wk_str = " ";
                }
                // "KEY =" splits to ["KEY ", ""], so a key with nothing after '=' is skipped
                // silently without a log message.
                if (wk_str == string.Empty)
                {
                    continue;
                }
                wk_str = wk_str.Trim();
                string wk_cmd = s_list[0];

                // Keys are case-insensitive and may have spaces around them: "log_file " becomes
                // "LOG_FILE".
                wk_cmd = wk_cmd.ToUpper().Trim();
                // ﾒｯｾｰｼﾞｻｲｽﾞ
                if (wk_cmd == "MAX_MSG_SIZE")
                {
                    // The accepted number formats are those of class_lib.check_num_hex_string,
                    // converted with class_lib.str_to_int. A rejected value leaves the earlier
                    // value in comm_class.
                    if (class_lib.check_num_hex_string(wk_str))
                    {
                        data = class_lib.str_to_int(wk_str);
                        comm_class.max_msg_size = data;
                    }
                    else
                    {
                        fm.out_log(count.ToString() + "行目がｴﾗｰです。 " + str_org);
                        class_lib.err_beep();
                    }
                }
                // ﾄﾗﾝｻｸｼｮﾝ
                else if (wk_cmd == "MAX_TRANSACTION")
                {
                    if (class_lib.check_num_hex_string(wk_str))
                    {
                        data = class_lib.str_to_int(wk_str);
                        comm_class.max_transaction = data;
                    }
                    else
                    {
                        fm.out_log(count.ToString() + "行目がｴﾗｰです。 " + str_org);
                        class_lib.err_beep();
                    }
                }
                // ﾛｸﾞ行数
                else if (wk_cmd == "LOG_LINE")
                {
                    if (class_lib.check_num_hex_string(wk_str))
                    {
                        data = class_lib.str_to_int(wk_str);
                        comm_class.max_log_line = data;
                    }
                    else
                    {
                        fm.out_log(count.ToString() + "行目がｴﾗｰです。 " + str_org);
                        class_lib.err_beep();
                    }
                }
                // ﾛｸﾞﾓｰﾄﾞ
                else if (wk_cmd == "LOG_MODE")
                {
                    // Checked case-insensitively against 0, 1, 2 and DAILY, but the original text
                    // is stored, so "daily" is kept as written.
                    string str_work = wk_str.ToUpper();
                    if (str_work == "0" ||
                        str_work == "1" ||
                        str_work == "2" ||
                        str_work == "DAILY")
                    {
                        comm_class.log_mode = wk_str;
                    }
                    else
                    {
                        fm.out_log(count.ToString() + "行目がｴﾗｰです。 " + str_org);
                        class_lib.err_beep();
                    }
                }
                // ﾛｸﾞﾌｧｲﾙ名
                else if (wk_cmd == "LOG_FILE")
                {
                    // Stored without any check, exactly as trimmed.
                    comm_class.log_file = wk_str;
                }
                // ﾛｸﾞ存続期間
                else if (wk_cmd == "LOG_LIFE")
                {
                    // Decimal only, through get_num_value, which logs its own error. A failed or
                    // negative value leaves log_life unchanged.
                    if (get_num_value(wk_str, ref data) >= 0)
                    {
                        comm_class.log_life = data;
                    }
                }
                // ﾓﾆﾀｰﾎﾟｰﾄ番号
                else if (wk_cmd == "MON_PORT")
                {
                    if (get_num_value(wk_str, ref data) >= 0)
                    {
                        comm_class.mon_port = data;
                    }
                }
                // ﾛｸﾞﾚﾍﾞﾙ
                else if (wk_cmd == "LOG_LEVEL")
                {
                    if (get_num_value(wk_str, ref data) >= 0)
                    {
                        comm_class.log_level = data;
                    }
                }
                // ﾛｸﾞﾀｲﾌﾟ
                else if (wk_cmd == "LOG_TYPE")
                {
                    // LOG_TYPE is recognised but its value is thrown away; the line is logged as
                    // ignored rather than as an error.
                    fm.out_log(count.ToString() + "行目を無視します。 " + str_org);
                    class_lib.err_beep();
                }
                else if (wk_cmd == "TIME_FORMAT")
                {
                    // Removes every double quote, which undoes the quoting save_base adds:
                    // "\"HH:mm:ss\"" becomes HH:mm:ss. A '#' inside the format would already have
                    // been cut by remove_sharp.
                    wk_str = wk_str.Replace("\"", "");
                    comm_class.time_format = wk_str;
                }
                else if (wk_cmd == "END")
                {
                    ei = 0;
                    break;
                }
                else
                {
                    // Unknown keys are logged and parsing continues. If an END is missing, the
                    // next "START PORT" line lands here as an unknown key, and that block's keys
                    // are then read as part of this section.
                    fm.out_log(count.ToString() + "行目がｴﾗｰです。 " + str_org);
                    class_lib.err_beep();
                }
            }
            return ei;
        }

        /************************************************************/
        // Port 設定                                                */
        /************************************************************/
        private int proc_port(class_comm_def comm_class)
        {
            // Set to 0 only by END. All values are collected in locals first and written to
            // comm_class once the loop ends.
            int ei = -1;
            string wk_str = "";
            string wk_str2 = "";
            int data = 0;
            // -1 and "" mean not given. They are stored as-is when the block omits the key, except
            // Port, which must be given.
            int Port = -1;
            string Protocol = "";
            int TcpPort = -1;
            string IP = "";
            string PortMode = "";
            // Indexed by timer number, so only slots 3, 5, 6, 7 and 8 can be filled; the others
            // stay -1.
            int[] tx_data = new int[CLM_LINK];
            int linktest = 0;
            int S9Fx = 0;
            // Indexed by function number, so only slots 1 and 9 are set, by S9F1 and S9F9.
            int[] S9Fn_list = new int[CLM_LINK];

            for (int i = 0; i < CLM_LINK; i++)
            {
                tx_data[i] = -1;
            }
            S9Fx = -1;
            for (int i = 0; i < CLM_LINK; i++)
            {
                S9Fn_list[i] = -1;
            }
            while (true)
            {
                str = strmR.ReadLine();
                if (str == null)
                {
                    break;
                }
                str_org = str;
                count++;
                str = str.Trim();
                if (str == "")
                {
                    continue;
                }
                wk_str = remove_sharp(str);
                if (wk_str == "")
                {
                    continue;
                }

                s_list = wk_str.Split('=');
                wk_str = s_list[0];
                if (wk_str == string.Empty)
                {
                    continue;
                }

                if (s_list.Length >= 2)
                {
                    wk_str = s_list[1];
                }
                else
                {
                    wk_str = " ";
                }
                if (wk_str == string.Empty)
                {
                    continue;
                }
                wk_str = wk_str.Trim();
                wk_str2 = wk_str.ToUpper();
                string wk_cmd = s_list[0].ToUpper().Trim();

                // 指定ﾎﾟｰﾄ
                if (wk_cmd == "PORT")
                {
                    if (get_num_value(wk_str, ref data) >= 0)
                    {
                        // Port must be in 0 to MAX_PORT-1. An out-of-range value is logged and
                        // Port keeps any earlier value.
                        if (!(data < 0 || data >= class_comm_def.MAX_PORT))
                        {
                            Port = data;
                        }
                        else
                        {
                            fm.out_log(count.ToString() + "行目がｴﾗｰです。 " + str_org);
                            class_lib.err_beep();
                        }
                    }
                }
                // ﾌﾟﾛﾄｺﾙ
                else if (wk_cmd == "PROTOCOL")
                {
                    // HSMS is the only protocol accepted (any case). The text is stored as
                    // written.
                    if (wk_str2 == "HSMS")
                    {
                        Protocol = wk_str;
                    }
                    else
                    {
                        fm.out_log(count.ToString() + "行目がｴﾗｰです。 " + str_org);
                        class_lib.err_beep();
                    }
                }
                // ﾎﾟｰﾄ動作ﾓｰﾄﾞ
                else if (wk_cmd == "PORT_MODE")
                {
                    if (wk_str2 == "ACTIVE" || wk_str2 == "PASSIVE")
                    {
                        PortMode = wk_str;
                    }
                    else
                    {
                        fm.out_log(count.ToString() + "行目がｴﾗｰです。 " + str_org);
                        class_lib.err_beep();
                    }
                }
                // TCP ﾎﾟｰﾄ番号
                else if (wk_cmd == "TCP_PORT")
                {
                    // Values from 0 through 65535 are accepted.
                    if (get_num_value(wk_str, ref data) >= 0)
                    {
                        // 0 - 65535
                        if (data < 0 || data >= 65536)
                        {
                            fm.out_log(count.ToString() + "行目がｴﾗｰです。 " + str_org);
                            class_lib.err_beep();
                        }
                        else
                        {
                            TcpPort = data;
                        }
                    }
                }
                // IP
                else if (wk_cmd == "IP")
                {
                    if (ck_ip_data(wk_str) == 0)
                    {
                        IP = wk_str;
                    }
                    else
                    {
                        fm.out_log(count.ToString() + "行目がｴﾗｰです。 " + str_org);
                        class_lib.err_beep();
                    }
                }
                // T3
                // T5
                // T6 
                // T7 
                // T8 
                else if (wk_cmd == "T3" ||
                    wk_cmd == "T5" ||
                    wk_cmd == "T6" ||
                    wk_cmd == "T7" ||
                    wk_cmd == "T8")
                {
                    // Takes the digit from the key: "T5" gives slot 5.
                    string tNo = wk_cmd.Substring(1, 1);
                    int tx_no = Convert.ToInt32(tNo);

                    if (class_lib.check_num_string(wk_str))
                    {
                        double d_data;
                        d_data = Convert.ToDouble(wk_str);
                        d_data = d_data * 10;        // CONFIG.INI 0.1 Sec 単位
                        data = Convert.ToInt32(d_data);
                        tx_data[tx_no] = data;
                    }
                    else
                    {
                        fm.out_log(count.ToString() + "行目がｴﾗｰです。 " + str_org);
                        class_lib.err_beep();
                    }
                }
                // LINKTEST
                else if (wk_cmd == "LINKTEST")
                {
                    if (get_num_value(wk_str, ref data) >= 0)
                    {
                        linktest = data;
                    }
                }
                // S9FX
                // S9F1, S9F9
                else if (wk_cmd == "S9FX" ||
                         wk_cmd == "S9F1" ||
                         wk_cmd == "S9F9")
                {
                    // The fourth character of the key: 'X' for S9FX, or '1' or '9' for S9F1 and
                    // S9F9.
                    string tNo = wk_cmd.Substring(3, 1);
                    if (get_num_value(wk_str, ref data) >= 0)
                    {
                        // Any positive value is reduced to the flag 1, and 0 stays 0. "S9F1 = 5"
                        // stores 1 in slot 1.
                        if (data > 0)
                        {
                            data = 1;
                        }
                        if (tNo == "X")
                        {
                            S9Fx = data;
                        }
                        else
                        {
                            int tx_no = Convert.ToInt32(tNo);
                            S9Fn_list[tx_no] = data;
                        }
                    }
                    else
                    {
                        fm.out_log(count.ToString() + "行目がｴﾗｰです。 " + str_org);
                        class_lib.err_beep();
                    }
                }
                // END
                else if (wk_cmd == "END")
                {
                    ei = 0;
                    break;
                }
                else
                {
                    fm.out_log(count.ToString() + "行目がｴﾗｰです。 " + str_org);
                    class_lib.err_beep();
                }
            }
            // Without a valid PORT key the whole block is dropped and nothing is written to
            // comm_class, even if END was read.
            if (Port == -1)
            {
                return -1;
            }

            // Stored even when END was missing (ei is then -1). A later block with the same port
            // number replaces this one.
            comm_class.port_def_flag[Port] = 1;
            comm_class.port_list[Port] = new class_port();
            comm_class.port_list[Port].port = Port;
            comm_class.port_list[Port].port_mode = PortMode;
            comm_class.port_list[Port].ip = IP;
            comm_class.port_list[Port].tcp_port = TcpPort;
            comm_class.port_list[Port].protocol = Protocol;
            comm_class.port_list[Port].linktest = linktest;
            comm_class.port_list[Port].S9Fx = S9Fx;

            // Copies element by element, so class_port's Tx and S9Fn_list must each have at least
            // CLM_LINK (10) elements.
            for (int i = 0; i < CLM_LINK; i++)
            {
                comm_class.port_list[Port].Tx[i] = tx_data[i];
            }
            for (int i = 0; i < CLM_LINK; i++)
            {
                comm_class.port_list[Port].S9Fn_list[i] = S9Fn_list[i];
            }
            return ei;
        }
        /************************************************************/
        // DEVICE 設定                                              */
        /************************************************************/
        private int proc_device(class_comm_def comm_class)
        {
            // Set to 0 only by END. Device, Dvid and Port stay -1 until a valid key sets them.
            int ei = -1;
            string wk_str = "";
            int data = 0;
            int Device = -1;
            int Dvid = -1;
            int Port = -1;

            while (true)
            {
                str = strmR.ReadLine();
                if (str == null)
                {
                    break;
                }
                str_org = str;
                count++;
                str = str.Trim();
                if (str == "")
                {
                    continue;
                }
                wk_str = remove_sharp(str);
                if (wk_str == "")
                {
                    continue;
                }

                s_list = wk_str.Split('=');
                wk_str = s_list[0];
                if (wk_str == string.Empty)
                {
                    continue;
                }
                if (s_list.Length >= 2)
                {
                    wk_str = s_list[1];
                }
                else
                {
                    wk_str = " ";
                }
                if (wk_str == string.Empty)
                {
                    continue;
                }
                wk_str = wk_str.Trim();

                string wk_cmd = s_list[0].ToUpper().Trim();

                if (wk_cmd == "DEVICE")
                {
                    if (get_num_value(wk_str, ref data) >= 0)
                    {
                        // Device must be in 0 to MAX_DEVICE-1, since it is used directly as the
                        // index into device_def_flag and device_list.
                        if (!(data < 0 || data >= class_comm_def.MAX_DEVICE))
                        {
                            Device = data;
                        }
                        else
                        {
                            fm.out_log(count.ToString() + "行目がｴﾗｰです。 " + str_org);
                            class_lib.err_beep();
                        }
                    }
                }
                else if (wk_cmd == "PORT")
                {
                    if (get_num_value(wk_str, ref data) >= 0)
                    {
                        // Only the range is checked. Nothing here checks that a PORT block for
                        // this number exists.
                        if (!(data < 0 || data >= class_comm_def.MAX_PORT))
                        {
                            Port = data;
                        }
                        else
                        {
                            fm.out_log(count.ToString() + "行目がｴﾗｰです。 " + str_org);
                            class_lib.err_beep();
                        }
                    }
                }
                else if (wk_cmd == "DVID")
                {
                    wk_str = wk_str.ToUpper();
                    // The value is already upper-case here, so a leading 'x' or 'X' both select
                    // the hexadecimal branch.
                    string str_work = wk_str.Length > 0 ? wk_str.Substring(0, 1).ToUpper() : "";
                    if (str_work == "X")
                    {
                        // Every X is replaced, not just the first: "x5000" becomes "05000", which
                        // parses as 0x5000 = 20480.
                        str_work = wk_str.Replace("X", "0");    // x -> 0 Hexadecimal
                        if (class_lib.check_hex_string(str_work))
                        {
                            Dvid = Convert.ToInt32(str_work, 16);
                        }
                        else
                        {
                            fm.out_log(count.ToString() + "行目がｴﾗｰです。 " + str_org);
                            class_lib.err_beep();
                        }
                    }
                    else
                    {
                        // Without a leading X the value is decimal, so "20480" gives the same DVID
                        // as "x5000".
                        if (get_num_value(wk_str, ref data) >= 0)
                        {
                            Dvid = data;
                        }
                        else
                        {
                            fm.out_log(count.ToString() + "行目がｴﾗｰです。 " + str_org);
                            class_lib.err_beep();
                        }
                    }
                }
                else if (wk_cmd == "END")
                {
                    ei = 0;
                    break;
                }
                else
                {
                    fm.out_log(count.ToString() + "行目がｴﾗｰです。 " + str_org);
                    class_lib.err_beep();
                }

            }
            // Stored only when DEVICE was given; DVID and PORT may still be -1. A later block with
            // the same device number replaces this one. ei is returned separately, so a missing
            // END still stores the device.
            if (Device != -1)
            {
                comm_class.device_def_flag[Device] = 1;
                comm_class.device_list[Device] = new class_device();
                comm_class.device_list[Device].device = Device;
                comm_class.device_list[Device].dvid = Dvid;
                comm_class.device_list[Device].port_no = Port;
            }
            return ei;
        }

        // #以下削除
        private string remove_sharp(string str)
        {
            string wk_str;

            // Returns the trimmed text before the first '#', or the input unchanged if there is
            // none. "LOG_FILE = a.log # main" becomes "LOG_FILE = a.log". There is no quoting, so
            // a '#' inside a value also ends it.
            for (int i = 0; i < str.Length; i++)
            {
                wk_str = str.Substring(i, 1);
                if (wk_str == string.Empty)
                {
                    break;
                }
                else if (wk_str == "#")
                {
                    wk_str = str.Substring(0, i);
                    return (wk_str.Trim());
                }
            }
            return str;
        }

        /****************************************************/
        public int save_comm_file(DataGridView dgvBase, DataGridView dgvPort, DataGridView dgvDevice, string fname)
        {
            string bak_file;

            // ﾌｧｲﾙｵｰﾌﾟﾝ
            if (System.IO.File.Exists(fname))
            {
                // "comm.def" is backed up as "comm.bak". Any old .bak is deleted first because
                // File.Move throws when the destination already exists.
                bak_file = Path.ChangeExtension(fname, ".bak");
                if (System.IO.File.Exists(bak_file))
                {
                    System.IO.File.Delete(bak_file);
                }
                System.IO.File.Move(fname, bak_file);
            }
            // Must be set before save_base runs, because save_base writes it into the header.
            def_file_name = fname;
            StreamWriter strmW = new StreamWriter(fname);
            int ei = -1;
            // The && chain stops at the first negative result. All three save methods here return
            // 0, so ei becomes 0 unless a write throws.
            if (save_base(strmW, dgvBase) >= 0 &&
                save_port(strmW, dgvPort) >= 0 &&
                save_device(strmW, dgvDevice) >= 0)
            {
                ei = 0;
            }

            strmW.Close();      // ﾌｧｲﾙｸﾛｰｽﾞ
            // The saved message is logged whatever ei is.
            fm.out_log("----- " + fname + " を保存しました。");
            return ei;
        }
        /********************************************************/
        // 基本パラメータＦ保存
        /********************************************************/
        private int save_base(StreamWriter strmW, DataGridView dgv)
        {
            string wk_str;

            // These header lines start with '#', so remove_sharp empties them and the reader skips
            // them.
            strmW.WriteLine("#------------------------------------------------");
            strmW.WriteLine("# DSHDR2 Communication Definition File ");
            strmW.WriteLine("#    FileName : " + def_file_name);
            strmW.WriteLine("#------------------------------------------------");

            strmW.WriteLine("START PRILAVEL");
            // Each value cell must be non-null, since Value.ToString() is called on it directly.
            strmW.WriteLine("    MAX_MSG_SIZE     = " + dgv[CLM_VAL, ROW_MAX_MSG].Value.ToString());
            strmW.WriteLine("    MAX_TRANSACTION  = " + dgv[CLM_VAL, ROW_MAX_TRANS].Value.ToString());
            strmW.WriteLine("    LOG_FILE         = " + dgv[CLM_VAL, ROW_LOG_FILE].Value.ToString());
            strmW.WriteLine("    LOG_MODE         = " + dgv[CLM_VAL, ROW_LOG_MODE].Value.ToString());
            wk_str = dgv[CLM_VAL, ROW_LOG_LINE].Value.ToString().Trim();
            // An empty or "0" LOG_LINE is left out of the file, so reading it back leaves
            // max_log_line as comm_class already held it.
            if (!(wk_str == "" || wk_str == "0"))
            {
                strmW.WriteLine("    LOG_LINE         = " + wk_str);
            }
            wk_str = dgv[CLM_VAL, ROW_LOG_LIFE].Value.ToString();
            if (!(wk_str == "" || wk_str == "0"))
            {
                strmW.WriteLine("    LOG_LIFE         = " + wk_str);
            }
            wk_str = dgv[CLM_VAL, ROW_LOG_TIME].Value.ToString();
            if (wk_str != "")
            {
                // The value is wrapped in quotes here; proc_base strips them again when reading.
                strmW.WriteLine("    TIME_FORMAT      = \"" + wk_str + "\"");
            }
            wk_str = dgv[CLM_VAL, ROW_MON_PORT].Value.ToString();
            if (wk_str != "")
            {
                strmW.WriteLine("    MON_PORT         = " + wk_str);
            }
            strmW.WriteLine("END");
            return 0;
        }
        /********************************************************/
        // Port データＦ保存
        /********************************************************/
        private int save_port(StreamWriter strmW, DataGridView dgv)
        {
            string wk_str = "";
            int port_cnt = 0;

            // #---------------------------------------
            // # Port Definition
            // #---------------------------------------
            // START PORT
            //     PORT             = 0
            //     PROTOCOL         = HSMS
            //     PORT_MODE        = ACTIVE
            //     TCP_PORT         = 5000
            //     T3               = 45.0
            //     T5               = 10.0
            //     T6               = 5.0
            //     T7               = 10.0
            //     T8               = 5.0
            //     LINKTEST         = 10
            //     S9FX             = 1
            //     S9F1             = 0       # S9F1 は出力するか？
            //     S9F9             = 0       # S9F9 は出力するか？
            // END

            strmW.WriteLine("");
            // Separator and title lines are '#' comments and are ignored when reading.
            strmW.WriteLine("#------------------------------------------------");
            strmW.WriteLine("# PORT Definition");
            strmW.WriteLine("#------------------------------------------------");
            // The grid must have at least MAX_PORT rows, since every row index up to that count is
            // read.
            for (int i = 0; i < class_comm_def.MAX_PORT; i++)    // ポート数 
            {
                // A row with a blank protocol counts as an undefined port and is not written.
                if (dgv[CLM_PROTOCOL, i].Value.ToString().Trim() == "")
                {
                    continue;
                }
                // A blank line and a separator go before every block except the first.
                if (port_cnt > 0)
                {
                    strmW.WriteLine("");
                    strmW.WriteLine("#------------------------------------------------");
                }
                strmW.WriteLine("START PORT");
                strmW.WriteLine("    PORT             = " + dgv[CLM_PORT, i].Value.ToString());
                strmW.WriteLine("    PROTOCOL         = " + dgv[CLM_PROTOCOL, i].Value.ToString());
                strmW.WriteLine("    PORT_MODE        = " + dgv[CLM_MODE, i].Value.ToString());
                strmW.WriteLine("    TCP_PORT         = " + dgv[CLM_TCP_PORT, i].Value.ToString());
                string UpMode = dgv[CLM_MODE, i].Value.ToString().Trim().ToUpper();
                wk_str = dgv[CLM_IP, i].Value.ToString().Trim();
                if (wk_str != "")
                {
                    // For modes other than ACTIVE, the IP is written behind "##". The reader trims
                    // the line and then empties it at the '#', so the address stays in the file
                    // but is not loaded.
                    if (UpMode != "ACTIVE")
                    {
                        strmW.WriteLine("##    IP               = " + wk_str);
                    }
                    else
                    {
                        strmW.WriteLine("    IP               = " + wk_str);
                    }
                }
                // Timers are written as the grid text in seconds; proc_port multiplies by 10 on
                // reading, so 45.0 comes back as 450.
                strmW.WriteLine("    T3               = " + dgv[CLM_T3, i].Value.ToString().Trim());
                strmW.WriteLine("    T5               = " + dgv[CLM_T5, i].Value.ToString().Trim());
                strmW.WriteLine("    T6               = " + dgv[CLM_T6, i].Value.ToString().Trim());
                strmW.WriteLine("    T7               = " + dgv[CLM_T7, i].Value.ToString().Trim());
                strmW.WriteLine("    T8               = " + dgv[CLM_T8, i].Value.ToString().Trim());
                strmW.WriteLine("    LINKTEST         = " + dgv[CLM_LINK, i].Value.ToString().Trim());
                // The S9 lines are written only when their cell is non-empty, so proc_port keeps
                // -1 for missing ones.
                wk_str = dgv[CLM_S9FX, i].Value.ToString().Trim();
                if (wk_str != "")
                {
                    strmW.WriteLine("    S9FX             = " + wk_str);
                }
                wk_str = dgv[CLM_S9F1, i].Value.ToString().Trim();
                if (wk_str != "")
                {
                    strmW.WriteLine("    S9F1             = " + wk_str);
                }
                wk_str = dgv[CLM_S9F9, i].Value.ToString().Trim();
                if (wk_str != "")
                {
                    strmW.WriteLine("    S9F9             = " + wk_str);
                }
                port_cnt++;
                strmW.WriteLine("END");
            }
            return 0;
        }

        /********************************************************/
        // Device データＦ保存
        /********************************************************/
        private int save_device(StreamWriter strmW, DataGridView dgv)
        {
            // #---------------------------------------
            // # Device Definition
            // #---------------------------------------
            // START DEVICE
            //     DEVICE           = 0
            //     DVID             = x5000
            //     PORT             = 0
            // END

            int ei = 0;
            // Counts written blocks, only so that separators go between them.
            int dev_cnt = 0;

            strmW.WriteLine("");
            strmW.WriteLine("#------------------------------------------------");
            strmW.WriteLine("# DEVICE Definition");
            strmW.WriteLine("#------------------------------------------------");
            // The grid must have at least MAX_DEVICE rows.
            for (int i = 0; i < class_comm_def.MAX_DEVICE; i++)
            {
                // A row with a blank DVID counts as an undefined device and is not written.
                if (dgv[CLM_DVID, i].Value.ToString().Trim() == "")
                {
                    continue;
                }
                if (dev_cnt > 0)
                {
                    strmW.WriteLine("");
                    strmW.WriteLine("#------------------------------------------------");
                }
                strmW.WriteLine("START DEVICE");
                strmW.WriteLine("    DEVICE           = " + dgv[CLM_DEVICE, i].Value.ToString());
                // Written as the grid text. disp_info shows DVIDs as "x" plus hex, e.g. "x5000",
                // which proc_device reads back as hexadecimal.
                strmW.WriteLine("    DVID             = " + dgv[CLM_DVID, i].Value.ToString());
                strmW.WriteLine("    PORT             = " + dgv[CLM_PORT_NO, i].Value.ToString());
                dev_cnt++;
                strmW.WriteLine("END");
            }
            return ei;
        }
    }
}
