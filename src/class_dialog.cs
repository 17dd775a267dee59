/*
 * Shows a file-open dialog with the given title, starting folder, file name and filter, and
 * returns the chosen path, or an empty string if the user cancels.
 */
using System;
using System.Windows.Forms;


/* 
 * 2018/12/12 コードの整理をした
 * 
 */
namespace RenviLin
{
	class class_dialog
	{
		// **********************************************************************
		// dialogを使ってファイル名を取得する。
		// fname : 初期状態のファイル名
		// dir : 初期状態で見ればいいディレクトリ
		// title : ダイアログのタイトル
		// filter : ファイルの種類のフィルター
		// **********************************************************************
		public static string open_dlg(string fname, string dir, string title, string filter)
		{
			string cur_dir = System.Environment.CurrentDirectory;

			OpenFileDialog dlg = new OpenFileDialog();
			string fn = "";

			dlg.Title = title;
			dlg.InitialDirectory = dir;
			dlg.FileName = fname;
			dlg.Filter = filter;
			if (dlg.ShowDialog() == DialogResult.OK)	//OKが押された場合
			{
				fn = dlg.FileName;
			}

			dlg.Dispose();
			// Restores the current directory saved before the dialog, because browsing in it can
			// change that directory.
			System.Environment.CurrentDirectory = cur_dir;
			return (fn);
		}
	}
}
