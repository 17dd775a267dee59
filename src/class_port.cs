using System;

namespace RenviLin
{
    public class class_port
    {
        public int port;
        public string protocol = "";         /* HSMS */
        public string port_mode = "";        /* ACTIVE or PASSIVE */
        public int tcp_port;
        public string ip = "";               /* ACTIVE の相手方IP */
        public int[] Tx = new int[10];       /* T3,T5～T8 (1/10秒単位) */
        public int linktest;
        public int S9Fx;
        public int[] S9Fn_list = new int[10];    /* S9F1, S9F9 */
    }
}
