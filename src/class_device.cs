/*
 * Holds one device's number, session ID and link port as plain integers.
 */
using System;

namespace RenviLin
{
    public class class_device
    {
        public int device;
        public int dvid;                     /* SessionID */
        public int port_no;                  /* ﾘﾝｸ･ﾎﾟｰﾄ */
    }
}
