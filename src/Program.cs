/*
 * Starts the Windows Forms application and shows formMain until it closes.
 */
using System;
using System.Windows.Forms;

namespace RenviLin
{
	static class Program
	{
		// **********************************************************************
		// アプリケーションのメイン エントリ ポイント
		// **********************************************************************
		[STAThread]
		static void Main()
		{
			Application.EnableVisualStyles();
			// This must run before any window is created, or Windows Forms throws an exception.
			Application.SetCompatibleTextRenderingDefault(false);
			Application.Run(new formMain());
		}
	}
}
