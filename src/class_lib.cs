/*
 * Static helpers for a console program: beeps, checks that text holds decimal or "x"-prefixed hex
 * integers, IPv4 dotted-quad validation, Shift_JIS conversions and ANSI strings in unmanaged
 * memory. The check_ methods only report whether text can be parsed, while str_to_int throws on
 * bad text, so callers run check_num_hex_string before str_to_int. ck_ip_data builds on
 * get_num_value, which builds on check_int_string. Every pointer returned by get_str_ptr is
 * allocated with CoTaskMem and must be released through free_ptr.
 */
using System;
using System.Text;
using System.IO;

//****************** STD include *******************************
using System.Runtime.InteropServices;		//using DllImport
using System.Data;
using System.Threading;


namespace RenviLin
{
    class class_lib
    {
        //一定鳴動
        public static void beep()
        {
            Console.Beep();                           //確認用
        }
        //二回鳴動
        public static void err_beep()
        {
            // Two beeps 50 ms apart, so an error sounds different from the single beep.
            Console.Beep();
            Thread.Sleep(50);
            Console.Beep();
        }
        //数値チェック
        public static bool check_num_string(string str)
        {
            double v;

            return Double.TryParse(str, out v);
        }
        //整数チェック Convert.ToInt32 で変換できるか
        public static bool check_int_string(string str)
        {
            int v;

            return Int32.TryParse(str, out v);
        }

        /// <summary>
        /// Letters accepted as hex digits once the input is upper-cased; 0-9 pass through
        /// check_num_string instead.
        /// </summary>
        static String[] hex_ch = { "A", "B", "C", "D", "E", "F" };
        //16進チェック
        public static bool check_hex_string(string str)
        {
            str = str.ToUpper();
            // Leading zeros are dropped before counting, so "000FFFFFFFF" still has 8 digits and
            // passes.
            if (str.TrimStart('0').Length > 8) return false;     // int に入らない

            string ch = "";
            bool isAlpha = false ;
            for (int i = 0; i < str.Length; ++i)
            {
                ch = str.Substring(i,1);
                if( ch == string.Empty ){
                    isAlpha = true ;
                    break ;
                }
                // A single digit parses as a double, so only non-digits reach the A-F scan, which
                // needs an exact match.
                if (check_num_string(ch) == false)
                {
                    isAlpha = false ;
                    for (int j = 0; j < 6; j++)
                    {
                        if (hex_ch[j] == ch)
                        {
                            isAlpha = true ;
                        }
                    }
                    if (isAlpha == false)
                    {
                        return false;		// error
                    }
                }
            }

            return true;
        }

        //数値（16進・10進）チェック
        public static bool check_num_hex_string(string str)
        {
            if (str == "") return false ;
            string temp_str = str.Substring(0, 1);
            if (temp_str == "x" || temp_str == "X")
            {
                // Turning the "x" into "0" keeps the value, e.g. "x1F" becomes "01F", which
                // check_hex_string accepts.
                str = str.ToUpper().Replace("X", "0");
                return check_hex_string(str);
            }
            else
            {
                return check_int_string(str);
            }
        }

        //IPの入力チェック。255.255.255.255.で0～255 以外のIPは入力不可
        public static int ck_ip_data(string para)
        {
            int set_data = 0;
            string[] ip_node = para.Split('.');
            if(ip_node.Length != 4 )
            {
                return(-1);
            }
            for (int i=0; i<4 ; ++i )
            {
                if( ip_node[i] == string.Empty ){     // ""
                    return(-1) ;
                }

                // Parts are read as decimal only, so a hex part such as "x10" makes the address
                // invalid.
                if (get_num_value(ip_node[i],ref set_data) < 0)
                {
                    return(-1) ;
                }
                if (set_data < 0 || set_data > 255) {
                    return(-1) ;
                }
            }
            return(0) ;
        }
        //数値取得
        public static int get_num_value(string str, ref int data)
        {
            // On success data holds the value and 0 is returned; on failure data is set to -1 and
            // -1 is returned.
            if (check_int_string(str))
            {		// 数値	
                data = Convert.ToInt32(str);      //#### to_int
                return 0;
            }
            else
            {
                data = -1;
                return -1;
            }
        }

        //文字から数字変換　数字か16進変換
        public static int str_to_int(string str){
            // Empty text gives 0 rather than an exception.
            if (str == "")
            {
                return (0);
            }
            string ch= str.Substring(0, 1);
            if (ch == "x" || ch == "X")
            {
                str = str.ToUpper();
                str = str.Replace("X", "0");
                // For example "x10" becomes "010" and gives 16; "xFFFFFFFF" passes
                // check_hex_string but gives -1, because base-16 Convert treats it as two's
                // complement.
                return Convert.ToInt32(str,16);
            }
            else
            {
                // Non-numeric text throws FormatException here, so validate it first with
                // check_num_hex_string.
                return Convert.ToInt32(str);
            }
        }

        public static int get_str_byte_length(string str)
        {
            Encoding shiftEncoding = Encoding.GetEncoding("Shift_JIS");

            // Counts the bytes in Shift_JIS form, e.g. 1 per ASCII character and 2 per full-width
            // kana.
            int len = shiftEncoding.GetByteCount(str);

            return (len);
        }
        public static string convert_to_shift_jis(string str)
        {
            Encoding shiftEncoding = Encoding.GetEncoding("Shift_JIS");
            // Shift_JIS bytes are decoded as UTF-16, so each pair of bytes becomes one char in the
            // result.
            byte[] strByte = shiftEncoding.GetBytes(str);

            return System.Text.Encoding.Unicode.GetString(strByte);
        }

        public static string ToShiftJis(string unicodeStrings)
        {
            //変換前と変換後の文字コード情報を取得する
            Encoding unicode = System.Text.Encoding.Unicode;
            // Round-trips the text through Shift_JIS; with the default fallback, characters
            // Shift_JIS cannot represent come back as '?'.
            Encoding shiftjis = System.Text.Encoding.GetEncoding("shift_jis");

            //文字列をUTF-16バイト配列に変換する
            byte[] unicodeBytes = unicode.GetBytes(unicodeStrings);
            //UTF-16バイト配列をSHIFT-JISバイト配列に変換する
            byte[] shiftjisBytes = Encoding.Convert(unicode, shiftjis, unicodeBytes);

            //SHIFT-JIS文字列に変換し戻す
            char[] shiftjisChar = new char[shiftjis.GetCharCount(shiftjisBytes, 0, shiftjisBytes.Length)];
            shiftjis.GetChars(shiftjisBytes, 0, shiftjisBytes.Length, shiftjisChar, 0);

            return new string(shiftjisChar);
        }
        public static int WriteToShiftJis(System.IO.StreamWriter strmW,string src_str)
        {
            //変換前と変換後の文字コード情報を取得する
            Encoding unicode = System.Text.Encoding.Unicode;
            Encoding shiftjis = System.Text.Encoding.GetEncoding("shift_jis");

            //文字列をUTF-16バイト配列に変換する
            byte[] unicodeBytes = unicode.GetBytes(src_str);
            //UTF-16バイト配列をSHIFT-JISバイト配列に変換する
            byte[] shiftjisBytes = Encoding.Convert(unicode, shiftjis, unicodeBytes);

            //SHIFT-JIS文字列に変換し戻す
            char[] shiftjisChar = new char[(unicodeBytes.Length) * 8 ];

            // The unmanaged block holds as many bytes as the UTF-16 form, and Shift_JIS uses no
            // more than 2 bytes per character.
            IntPtr ptr = Marshal.AllocCoTaskMem((unicodeBytes.Length) + 2);

            Marshal.Copy(shiftjisBytes, 0, ptr, shiftjisBytes.Length);
            
            for (int i = 0; i < shiftjisBytes.Length; i++)
            {
                // Each Shift_JIS byte is written as one char, so the writer's own encoding decides
                // the bytes that reach the stream.
                shiftjisChar[i] = (char)Marshal.ReadByte(ptr, i);    // 1ﾊﾞｲﾄを1文字に
                strmW.Write(shiftjisChar[i]);
            }
            char[] addp = { '\r', '\r' };
             
            strmW.Write(addp[0]);
            strmW.Write(addp[1]);

            Marshal.FreeCoTaskMem(ptr);
            // Returns the Shift_JIS byte count without the two '\r' chars, e.g. "A" gives 1.
            return (shiftjisBytes.Length);
        }

        public static void DoBeep(int n)
        {
        }

        public static string get_ptr_str(IntPtr ptr)
        {
            if (ptr == IntPtr.Zero)
            {
                return (""); 
            }
            // A null pointer gives ""; otherwise the bytes up to the first zero are read as ANSI
            // text.
            return (Marshal.PtrToStringAnsi(ptr));
        }

        public static IntPtr get_str_ptr(string str)
        {
            IntPtr ptr= IntPtr.Zero;

            if (str == "")
            {
                // Empty text still gets its own zeroed 2-byte block, so the caller receives a
                // valid terminated string and not IntPtr.Zero.
                ptr = Marshal.AllocCoTaskMem(2);
                Marshal.WriteInt16(ptr, 0);
            }
            else
            {
                ptr = Marshal.StringToCoTaskMemAnsi(str);
            }
            return(ptr);
        }

        public static void free_ptr(IntPtr ptr)
        {
            // IntPtr.Zero is ignored, so get_ptr_str and free_ptr both accept an unset pointer.
            if (ptr == IntPtr.Zero) return;

            Marshal.FreeCoTaskMem(ptr);

        }

    }
}
