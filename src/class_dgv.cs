/*
 * Static helpers that size, style and fill WinForms DataGridView grids for the settings screens. A
 * caller first runs dgv_init to create the columns and rows, then setup_dgv_list to apply headers,
 * widths, alignments, colours and empty-string values to every cell, and then calc_dgv_width and
 * calc_dgv_height to fit the grid, and optionally its form, to the content. Column sizes are given
 * in character units and converted at 8 pixels each. The put_*_id_list methods keep a pair of
 * caller-owned parallel arrays and the grid rows in step, adding or updating one ID per call.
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
	// dgv のセットアップ

	class class_dgv
	{
		/// <summary>
		/// Visible-row limit that callers pass to calc_dgv_width and calc_dgv_height; more rows
		/// than this brings a vertical scroll bar.
		/// </summary>
		public const int ROW_LIMIT = 36;		// 行リミット
		public const int ROW_HEIGHT = 18;		// 行(ロウ)の高さ
		public const int ROW_MAX = 1024;

		//水平方向の配置
		public const System.Windows.Forms.DataGridViewContentAlignment ALIGN_CENTER =
			System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
		public const System.Windows.Forms.DataGridViewContentAlignment ALIGN_LEFT =
			System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
		public const System.Windows.Forms.DataGridViewContentAlignment ALIGN_RIGHT =
			System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;

		public const string STR_CHG_DELETE = "delete";
		public const string STR_CHG_UPDATE = "update";

		public static int TITLE_BAR_H = 0;
		/// <summary>
		/// Pixel width added by calc_dgv_width when rows outnumber the visible rows, leaving room
		/// for the vertical scroll bar.
		/// </summary>
		public static int W_V_SCROLL_BAR = 16;
		public static int H_V_SCROLL_BAR = 16;
		public static int DEFAULT_ROWS = 36;


		// dgvの初期化 dgv:DataGridViewオブジェクト
		public static void dgv_init(DataGridView dgv, int clm_count, int row_count,
                                    int row_height, Color cl_hbg)
		{
			dgv.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.EnableResizing;
			dgv.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.EnableResizing;
			dgv.AllowUserToResizeRows = false;
			// Setting ColumnCount and RowCount here creates the cells that setup_dgv_list indexes
			// into, so this call must come first.
			dgv.ColumnCount = clm_count;
			dgv.ColumnHeadersHeight = row_height + 2;
			dgv.RowCount = row_count;

			// Header visual styles are switched off so that the header back colour set next is
			// actually drawn.
			dgv.EnableHeadersVisualStyles = false;
			dgv.ColumnHeadersDefaultCellStyle.BackColor = cl_hbg;
			dgv.MultiSelect = false;
		}
		// dgvのリスト形式の初期化(3クラム以上)
		public static void setup_dgv_list(DataGridView dgv, int clm_n, int[] clm_size,
			string[] header_str, System.Windows.Forms.DataGridViewContentAlignment[] alig,
			System.Drawing.Color cl_num, System.Drawing.Color cl_data)
		{
			// clm_size, header_str and alig must each hold at least clm_n entries; each size unit
			// becomes 8 pixels, so a size of 5 gives a 40-pixel column.
			for (int i = 0; i < clm_n; i++)
			{
				dgv.Columns[i].HeaderCell.Style.Alignment = alig[i];
				dgv.Columns[i].HeaderText = header_str[i];
				dgv.Columns[i].Width = clm_size[i] * 8;
				dgv.Columns[i].SortMode = DataGridViewColumnSortMode.NotSortable;
			}
			for (int i = 0; i < dgv.RowCount; i++)
			{
				dgv.Columns[0].DefaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
				dgv.Rows[i].Height = ROW_HEIGHT;
				for (int j = 0; j < clm_n; j++)
				{
					// Every cell starts as an empty string rather than null, which lets later code
					// call Value.ToString() on it without a null check.
					dgv[j, i].Value = "";
					if (j == 0)
					{
						dgv[j, i].Style.BackColor = cl_num;
					}
					else
					{
						dgv[j, i].Style.BackColor = cl_data;
					}
					dgv[j, i].Style.Alignment = alig[j];
				}
			}
		}
		// **********************************************************************
		// dgv の cell文字列を戻す
		// **********************************************************************
		public static string get_dgv_cell_str(DataGridView dgv, int c, int r)
		{
			// A cell that was never assigned holds null; this maps it to an empty string.
			if( dgv[c, r].Value == null )
			{
				return ("");
			}
			return (dgv[c, r].Value.ToString());
		}

		// **********************************************************************
		// dgvの各行の高さと配置を設定する
		// **********************************************************************
		public static void setup_dgv_align(DataGridView dgv, int row_count,
			System.Windows.Forms.DataGridViewContentAlignment[] alig, int acount)
		{
			for (int i = 0; i < row_count; i++)
			{
				dgv.Rows[i].Height = ROW_HEIGHT;
				for (int j = 0; j < acount; j++)
				{
					dgv[j, i].Style.Alignment = alig[j];
				}
			}
		}
		// **********************************************************************
		// dgvの横幅を設定する
		// **********************************************************************
		public static void setup_dgv_width(DataGridView dgv, int clm_count, int[] clm_size, int v_count, int r_max)
		{
			dgv.SelectionMode = DataGridViewSelectionMode.FullRowSelect;

			//左側に寄せる
			dgv.Left = 0;

			int clm = dgv.ColumnCount;
			int row = dgv.RowCount;
			for (int r = 0; r < row; r++)
			{
				for (int c = 0; c < clm; c++)
				{
					dgv[c, r].Value = "";
				}
			}

			dgv.AllowUserToResizeColumns = true;

			// Width is the plain sum of column sizes at 8 pixels each, with no scroll bar or
			// border allowance, unlike calc_dgv_width.
			int sum = 0;
			for (int c = 0; c < clm_count; c++)
			{
				sum += clm_size[c] * 8;
			}
			dgv.Width = sum;
			dgv.ClearSelection();

			dgv.ScrollBars = ScrollBars.Both;
		}
		// **********************************************************************
		// dgvのサイズを計算して幅を決める
		// form : 横幅を変更したいフォーム名、dgv幅が小さくなる場合にresizeイベントが起きる
		// **********************************************************************
		public static int calc_dgv_width(Form form, DataGridView dgv, int n_clm, int[] clm_size, int r_count, int v_count)
		{
			// Example: sizes 5,18,15,32,40 sum to 110 units, or 880 pixels; with 8 rows against 36
			// visible no scroll bar is added, so the grid is 884 wide.
			int sum = 0;
			for (int i = 0; i < n_clm; i++)
			{
				sum += clm_size[i] * 8;
			}
			// The scroll bar width is added only when rows outnumber the visible rows; 64 rows
			// against 36 adds 16 pixels.
			if (r_count > v_count)
			{
				sum += W_V_SCROLL_BAR;          //縦のスクロールバー
			}
			// Four pixels are added for the border; when a form is passed it is made 10 pixels
			// wider than the grid's right edge, and null sizes only the grid.
			dgv.Width = sum + 4;

			//dgvのサイズからformのサイズを決める
			if( form != null )
				form.Width = dgv.Left + sum + 4 + 10;
			return (dgv.Width);
		}
		// **********************************************************************
		// dgvのサイズを計算して高さを決める
		// form : 高さを変更したいフォーム名、dgv高さが小さくなる場合にresizeイベントが起きる
		// **********************************************************************
		public static int calc_dgv_height(Form form, DataGridView dgv, int r_height, int r_count, int v_count)
		{
			// The smaller of the row count and the visible limit is used, so short lists get a
			// short grid.
			int h = v_count;
			if (r_count < v_count)
			{
				h = r_count;
			}
			// The extra row covers the column header: 8 rows at 18 pixels give 9*18+5 = 167, while
			// 64 rows are capped at 36 and give 37*18+5 = 671.
			int cx = (h + 1) * r_height + 5;
			dgv.Height = cx;
			//dgvのサイズからformのサイズを決める
			if (form != null)
				form.Height = dgv.Top + dgv.Height + TITLE_BAR_H + 2;
			return (dgv.Height);
		}

		// **********************************************************************
		// リストにIDと名称表示する
		// **********************************************************************
		public static void put_bin_id_list(DataGridView dgvList, ref int row_list,
			string id, string name, ref int id_count, int[] id_list, string[] name_list)
		{
			int i = -1;
			// IDs are compared as integers, so "007" and "7" find the same entry; a non-numeric id
			// makes Convert.ToInt32 throw before any array or grid change.
			int uid = Convert.ToInt32(id);

			for (int n = 0; n < id_count; n++)
			{
				if (uid == id_list[n])
				{
					i = n;
					break;
				}
			}

			//登録
			if (i == -1)
			{
				// A new ID is appended at index id_count and the count is raised through the ref
				// parameter; the arrays must have room for it.
				i = id_count;
				id_list[id_count] = uid;
				name_list[id_count++] = name;
			}
			else
			{
				// A duplicate ID keeps its position and only its name is replaced.
				name_list[i] = name;
			}

			// The grid row equals the array index, so the written row is reported back through
			// row_list.
			dgvList[1, i].Value = id;
			dgvList[2, i].Value = name;

			row_list = i;
		}

		// **********************************************************************
		// リストにIDと名称表示する
		// **********************************************************************
		public static void put_str_id_list(DataGridView dgvList, ref int row_list,
			string id, string name, ref int id_count, string[] id_list, string[] name_list)
		{
			int i = -1;

			// Same as put_bin_id_list except IDs are matched as exact strings, so "007" and "7"
			// become separate entries.
			for (int n = 0; n < id_count; n++)
			{
				if (id == id_list[n])
				{
					i = n;
					break;
				}
			}

			//登録
			if (i == -1)
			{
				i = id_count;
				id_list[id_count] = id;
				name_list[id_count++] = name;
			}
			else
			{
				name_list[i] = name;
			}

			dgvList[1, i].Value = id;
			dgvList[2, i].Value = name;

			row_list = i;
		}
	}
}
