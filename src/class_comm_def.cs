/*
 * Holds communication settings (message and transaction limits, logging, monitor port, time
 * format) plus 64-slot port and device tables. The constructor runs init, which resets every
 * setting to its default and flags each table slot -1; a later init call leaves port_list and
 * device_list entries untouched.
 */
using System;

namespace RenviLin
{
    public class class_comm_def
    {
        public const int MAX_PORT = 64;
        public const int MAX_DEVICE = 64;

        public int log_level;
        public int max_msg_size = 1048576;     /* 1 M Byte */
        public int max_transaction = 512;
        public string log_mode = "";           /* ﾛｸﾞの作成ﾓｰﾄﾞ */
        public string log_file = "";           /* ﾛｸﾞﾌｧｲﾙ名 */
        public int log_life = 6;               /* ﾛｸﾞ存続期間１～６ヶ月 */
        public int max_log_line = 100000;      /* １日のﾛｸﾞ行数 */
        public int mon_port = 9999;            /* ﾓﾆﾀｰｲﾝﾀｰﾌｪｲｽ待ち受け番号 */
        public string time_format = "YYYY/MM/DD HH:NN:SS.CC";


        /// <summary>
        /// A flag of -1 marks the matching port_list slot as undefined; the list entries themselves
        /// start null.
        /// </summary>
        public int[] port_def_flag = new int[MAX_PORT];
        public class_port[] port_list = new class_port[MAX_PORT];
        public int[] device_def_flag = new int[MAX_DEVICE];
        public class_device[] device_list = new class_device[MAX_DEVICE];

        public class_comm_def()
        {
            init();
        }
        public void init()
        {
            // This overrides the field initializer, so each new instance holds 65536, not 1048576.
            max_msg_size = 65536;
            max_transaction = 512;
            log_mode = "DAILY";           /* ﾛｸﾞの作成ﾓｰﾄﾞ */
            log_file = "";           /* ﾛｸﾞﾌｧｲﾙ名 */
            log_life = 6;             /* ﾛｸﾞ存続期間１～６ヶ月 */
            max_log_line = 100000;         /* １日のﾛｸﾞ行数 */
            mon_port = 9999;            /* ﾓﾆﾀｰｲﾝﾀｰﾌｪｲｽ待ち受け番号 */
            log_level = 0;
            time_format = "YYYY/MM/DD HH:NN:SS.CC";

            for (int i = 0; i < MAX_PORT; i++)
            {
                port_def_flag[i] = -1;
            }

            for (int i = 0; i < MAX_DEVICE; i++)
            {
                device_def_flag[i] = -1;
            }
        }
    }
}
