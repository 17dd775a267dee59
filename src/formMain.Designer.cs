namespace RenviLin
{
	partial class formMain
	{
		/// <summary>
		/// 必要なデザイナー変数です。
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// 使用中のリソースをすべてクリーンアップします。
		/// </summary>
		/// <param name="disposing">マネージド リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows フォーム デザイナーで生成されたコード

		/// <summary>
		/// デザイナー サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディターで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			this.txtFileName = new System.Windows.Forms.TextBox();
			this.btnBrowse = new System.Windows.Forms.Button();
			this.btnRead = new System.Windows.Forms.Button();
			this.btnSave = new System.Windows.Forms.Button();
			this.dgvBase = new System.Windows.Forms.DataGridView();
			this.dgvPort = new System.Windows.Forms.DataGridView();
			this.dgvDevice = new System.Windows.Forms.DataGridView();
			this.lstLog = new System.Windows.Forms.ListBox();
			((System.ComponentModel.ISupportInitialize)(this.dgvBase)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dgvPort)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dgvDevice)).BeginInit();
			this.SuspendLayout();
			// 
			// txtFileName
			// 
			this.txtFileName.Location = new System.Drawing.Point(8, 10);
			this.txtFileName.Name = "txtFileName";
			this.txtFileName.Size = new System.Drawing.Size(560, 19);
			this.txtFileName.TabIndex = 0;
			// 
			// btnBrowse
			// 
			this.btnBrowse.Location = new System.Drawing.Point(576, 8);
			this.btnBrowse.Name = "btnBrowse";
			this.btnBrowse.Size = new System.Drawing.Size(96, 24);
			this.btnBrowse.TabIndex = 1;
			this.btnBrowse.Text = "参照...";
			this.btnBrowse.UseVisualStyleBackColor = true;
			this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
			// 
			// btnRead
			// 
			this.btnRead.Location = new System.Drawing.Point(680, 8);
			this.btnRead.Name = "btnRead";
			this.btnRead.Size = new System.Drawing.Size(96, 24);
			this.btnRead.TabIndex = 2;
			this.btnRead.Text = "読込";
			this.btnRead.UseVisualStyleBackColor = true;
			this.btnRead.Click += new System.EventHandler(this.btnRead_Click);
			// 
			// btnSave
			// 
			this.btnSave.Location = new System.Drawing.Point(784, 8);
			this.btnSave.Name = "btnSave";
			this.btnSave.Size = new System.Drawing.Size(96, 24);
			this.btnSave.TabIndex = 3;
			this.btnSave.Text = "保存";
			this.btnSave.UseVisualStyleBackColor = true;
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			// 
			// dgvBase
			// 
			this.dgvBase.AllowUserToAddRows = false;
			this.dgvBase.Location = new System.Drawing.Point(8, 40);
			this.dgvBase.Name = "dgvBase";
			this.dgvBase.RowHeadersVisible = false;
			this.dgvBase.Size = new System.Drawing.Size(884, 167);
			this.dgvBase.TabIndex = 4;
			this.dgvBase.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvBase_CellDoubleClick);
			// 
			// dgvPort
			// 
			this.dgvPort.AllowUserToAddRows = false;
			this.dgvPort.Location = new System.Drawing.Point(8, 216);
			this.dgvPort.Name = "dgvPort";
			this.dgvPort.RowHeadersVisible = false;
			this.dgvPort.Size = new System.Drawing.Size(876, 200);
			this.dgvPort.TabIndex = 5;
			// 
			// dgvDevice
			// 
			this.dgvDevice.AllowUserToAddRows = false;
			this.dgvDevice.Location = new System.Drawing.Point(8, 424);
			this.dgvDevice.Name = "dgvDevice";
			this.dgvDevice.RowHeadersVisible = false;
			this.dgvDevice.Size = new System.Drawing.Size(268, 200);
			this.dgvDevice.TabIndex = 6;
			// 
			// lstLog
			// 
			this.lstLog.HorizontalScrollbar = true;
			this.lstLog.IntegralHeight = false;
			this.lstLog.Location = new System.Drawing.Point(284, 424);
			this.lstLog.Name = "lstLog";
			this.lstLog.Size = new System.Drawing.Size(608, 200);
			this.lstLog.TabIndex = 7;
			// 
			// formMain
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.ClientSize = new System.Drawing.Size(900, 632);
			this.Controls.Add(this.lstLog);
			this.Controls.Add(this.dgvDevice);
			this.Controls.Add(this.dgvPort);
			this.Controls.Add(this.dgvBase);
			this.Controls.Add(this.btnSave);
			this.Controls.Add(this.btnRead);
			this.Controls.Add(this.btnBrowse);
			this.Controls.Add(this.txtFileName);
			this.Name = "formMain";
			this.Text = "RenviLin 通信定義ﾌｧｲﾙ編集";
			((System.ComponentModel.ISupportInitialize)(this.dgvBase)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dgvPort)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dgvDevice)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.TextBox txtFileName;
		private System.Windows.Forms.Button btnBrowse;
		private System.Windows.Forms.Button btnRead;
		private System.Windows.Forms.Button btnSave;
		private System.Windows.Forms.DataGridView dgvBase;
		private System.Windows.Forms.DataGridView dgvPort;
		private System.Windows.Forms.DataGridView dgvDevice;
		private System.Windows.Forms.ListBox lstLog;
	}
}
