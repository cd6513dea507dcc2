/*
 * Shows a dialog that lists signal entries for one device type and lets the user pick one as the
 * control's address. The entries come from the text file at deviceControl.path, taken from between
 * that device type's start and end marker lines. The constructor records the current address, and
 * ControlInitialize then fills the list and preselects the entry that matches it. Each selection
 * change writes the chosen address into deviceControl at once and redraws it; Select keeps it,
 * while Cancel or closing the window restores the recorded one. The static
 * DeviceControl.SignalFlag tells the Closing handler whether that restore is still due.
 */
namespace BradeVel.Drivers.LORLERIO_CMPW
{
	using System;
	using System.IO;
	using System.Text;
	using System.Reflection;
	using System.Resources;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;

	public class SignalName : System.Windows.Forms.Form
	{
		/// <summary>
		/// Address the control had when the dialog opened; Cancel and the close box put it back.
		/// </summary>
		private string oldstrAddress;
		private ResourceManager m_resxString;
		private System.Windows.Forms.ListBox lbSignalName;
		private System.Windows.Forms.TextBox tbSearch;
		private System.Windows.Forms.Button btSearch;
		private System.Windows.Forms.Button btSelect;
		private System.Windows.Forms.Button btCancle;
		/// <summary>
		/// One-shot flag: set once loading succeeds, so the first Paint scrolls the preselected
		/// item to the top, then cleared.
		/// </summary>
		private bool bPaint = false;

		private DeviceControl deviceControl;
		/// <summary>
		/// Form size at the last resize, so ReferenceSizeChange can move controls by the difference
		/// only.
		/// </summary>
		private int iWindowWidth = 0, iWindowHeight = 0;
		/// <summary>
		/// Vertical gap between the list's bottom and the Select button, measured at setup;
		/// resizing never lets the list come closer than this.
		/// </summary>
		private int iFixedDistance = 0;

		private Container components = null;

		public SignalName(DeviceControl control)
		{
			InitializeComponent();
			deviceControl = control;
			// Captured before ControlInitialize, because preselecting an item there already writes
			// a new strAddress through lb_SelectedIndexChange.
			oldstrAddress = deviceControl.strAddress;
			m_resxString = new ResourceManager("BradeVel.Drivers.LORLERIO_CMPW.String",Assembly.GetExecutingAssembly());
			// Must follow InitializeComponent, since it measures control positions and fills the
			// list.
			ControlInitialize();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(SignalName));
			this.lbSignalName = new System.Windows.Forms.ListBox();
			this.tbSearch = new System.Windows.Forms.TextBox();
			this.btSearch = new System.Windows.Forms.Button();
			this.btSelect = new System.Windows.Forms.Button();
			this.btCancle = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lbSignalName
			// 
			this.lbSignalName.AccessibleDescription = ((string)(resources.GetObject("lbSignalName.AccessibleDescription")));
			this.lbSignalName.AccessibleName = ((string)(resources.GetObject("lbSignalName.AccessibleName")));
			this.lbSignalName.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lbSignalName.Anchor")));
			this.lbSignalName.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("lbSignalName.BackgroundImage")));
			this.lbSignalName.ColumnWidth = ((int)(resources.GetObject("lbSignalName.ColumnWidth")));
			this.lbSignalName.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lbSignalName.Dock")));
			this.lbSignalName.Enabled = ((bool)(resources.GetObject("lbSignalName.Enabled")));
			this.lbSignalName.Font = ((System.Drawing.Font)(resources.GetObject("lbSignalName.Font")));
			this.lbSignalName.HorizontalExtent = ((int)(resources.GetObject("lbSignalName.HorizontalExtent")));
			this.lbSignalName.HorizontalScrollbar = ((bool)(resources.GetObject("lbSignalName.HorizontalScrollbar")));
			this.lbSignalName.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lbSignalName.ImeMode")));
			this.lbSignalName.IntegralHeight = ((bool)(resources.GetObject("lbSignalName.IntegralHeight")));
			this.lbSignalName.ItemHeight = ((int)(resources.GetObject("lbSignalName.ItemHeight")));
			this.lbSignalName.Location = ((System.Drawing.Point)(resources.GetObject("lbSignalName.Location")));
			this.lbSignalName.Name = "lbSignalName";
			this.lbSignalName.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lbSignalName.RightToLeft")));
			this.lbSignalName.ScrollAlwaysVisible = ((bool)(resources.GetObject("lbSignalName.ScrollAlwaysVisible")));
			this.lbSignalName.Size = ((System.Drawing.Size)(resources.GetObject("lbSignalName.Size")));
			this.lbSignalName.TabIndex = ((int)(resources.GetObject("lbSignalName.TabIndex")));
			this.lbSignalName.Visible = ((bool)(resources.GetObject("lbSignalName.Visible")));
			this.lbSignalName.DoubleClick += new System.EventHandler(this.lb_DoubleClick);
			this.lbSignalName.SelectedIndexChanged += new System.EventHandler(this.lb_SelectedIndexChange);
			// 
			// tbSearch
			// 
			this.tbSearch.AccessibleDescription = ((string)(resources.GetObject("tbSearch.AccessibleDescription")));
			this.tbSearch.AccessibleName = ((string)(resources.GetObject("tbSearch.AccessibleName")));
			this.tbSearch.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("tbSearch.Anchor")));
			this.tbSearch.AutoSize = ((bool)(resources.GetObject("tbSearch.AutoSize")));
			this.tbSearch.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("tbSearch.BackgroundImage")));
			this.tbSearch.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("tbSearch.Dock")));
			this.tbSearch.Enabled = ((bool)(resources.GetObject("tbSearch.Enabled")));
			this.tbSearch.Font = ((System.Drawing.Font)(resources.GetObject("tbSearch.Font")));
			this.tbSearch.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("tbSearch.ImeMode")));
			this.tbSearch.Location = ((System.Drawing.Point)(resources.GetObject("tbSearch.Location")));
			this.tbSearch.MaxLength = ((int)(resources.GetObject("tbSearch.MaxLength")));
			this.tbSearch.Multiline = ((bool)(resources.GetObject("tbSearch.Multiline")));
			this.tbSearch.Name = "tbSearch";
			this.tbSearch.PasswordChar = ((char)(resources.GetObject("tbSearch.PasswordChar")));
			this.tbSearch.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("tbSearch.RightToLeft")));
			this.tbSearch.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("tbSearch.ScrollBars")));
			this.tbSearch.Size = ((System.Drawing.Size)(resources.GetObject("tbSearch.Size")));
			this.tbSearch.TabIndex = ((int)(resources.GetObject("tbSearch.TabIndex")));
			this.tbSearch.Text = resources.GetString("tbSearch.Text");
			this.tbSearch.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("tbSearch.TextAlign")));
			this.tbSearch.Visible = ((bool)(resources.GetObject("tbSearch.Visible")));
			this.tbSearch.WordWrap = ((bool)(resources.GetObject("tbSearch.WordWrap")));
			this.tbSearch.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tbSearch_KeyDown);
			this.tbSearch.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.tbSearch_PreviewKeyDown);
			// 
			// btSearch
			// 
			this.btSearch.AccessibleDescription = ((string)(resources.GetObject("btSearch.AccessibleDescription")));
			this.btSearch.AccessibleName = ((string)(resources.GetObject("btSearch.AccessibleName")));
			this.btSearch.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btSearch.Anchor")));
			this.btSearch.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btSearch.BackgroundImage")));
			this.btSearch.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btSearch.Dock")));
			this.btSearch.Enabled = ((bool)(resources.GetObject("btSearch.Enabled")));
			this.btSearch.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("btSearch.FlatStyle")));
			this.btSearch.Font = ((System.Drawing.Font)(resources.GetObject("btSearch.Font")));
			this.btSearch.Image = ((System.Drawing.Image)(resources.GetObject("btSearch.Image")));
			this.btSearch.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btSearch.ImageAlign")));
			this.btSearch.ImageIndex = ((int)(resources.GetObject("btSearch.ImageIndex")));
			this.btSearch.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btSearch.ImeMode")));
			this.btSearch.Location = ((System.Drawing.Point)(resources.GetObject("btSearch.Location")));
			this.btSearch.Name = "btSearch";
			this.btSearch.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btSearch.RightToLeft")));
			this.btSearch.Size = ((System.Drawing.Size)(resources.GetObject("btSearch.Size")));
			this.btSearch.TabIndex = ((int)(resources.GetObject("btSearch.TabIndex")));
			this.btSearch.Text = resources.GetString("btSearch.Text");
			this.btSearch.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btSearch.TextAlign")));
			this.btSearch.Visible = ((bool)(resources.GetObject("btSearch.Visible")));
			this.btSearch.Click += new System.EventHandler(this.btSearch_Click);
			// 
			// btSelect
			// 
			this.btSelect.AccessibleDescription = ((string)(resources.GetObject("btSelect.AccessibleDescription")));
			this.btSelect.AccessibleName = ((string)(resources.GetObject("btSelect.AccessibleName")));
			this.btSelect.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btSelect.Anchor")));
			this.btSelect.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btSelect.BackgroundImage")));
			this.btSelect.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btSelect.Dock")));
			this.btSelect.Enabled = ((bool)(resources.GetObject("btSelect.Enabled")));
			this.btSelect.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("btSelect.FlatStyle")));
			this.btSelect.Font = ((System.Drawing.Font)(resources.GetObject("btSelect.Font")));
			this.btSelect.Image = ((System.Drawing.Image)(resources.GetObject("btSelect.Image")));
			this.btSelect.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btSelect.ImageAlign")));
			this.btSelect.ImageIndex = ((int)(resources.GetObject("btSelect.ImageIndex")));
			this.btSelect.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btSelect.ImeMode")));
			this.btSelect.Location = ((System.Drawing.Point)(resources.GetObject("btSelect.Location")));
			this.btSelect.Name = "btSelect";
			this.btSelect.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btSelect.RightToLeft")));
			this.btSelect.Size = ((System.Drawing.Size)(resources.GetObject("btSelect.Size")));
			this.btSelect.TabIndex = ((int)(resources.GetObject("btSelect.TabIndex")));
			this.btSelect.Text = resources.GetString("btSelect.Text");
			this.btSelect.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btSelect.TextAlign")));
			this.btSelect.Visible = ((bool)(resources.GetObject("btSelect.Visible")));
			this.btSelect.Click += new System.EventHandler(this.btSelect_Click);
			// 
			// btCancle
			// 
			this.btCancle.AccessibleDescription = ((string)(resources.GetObject("btCancle.AccessibleDescription")));
			this.btCancle.AccessibleName = ((string)(resources.GetObject("btCancle.AccessibleName")));
			this.btCancle.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btCancle.Anchor")));
			this.btCancle.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btCancle.BackgroundImage")));
			this.btCancle.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btCancle.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btCancle.Dock")));
			this.btCancle.Enabled = ((bool)(resources.GetObject("btCancle.Enabled")));
			this.btCancle.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("btCancle.FlatStyle")));
			this.btCancle.Font = ((System.Drawing.Font)(resources.GetObject("btCancle.Font")));
			this.btCancle.Image = ((System.Drawing.Image)(resources.GetObject("btCancle.Image")));
			this.btCancle.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btCancle.ImageAlign")));
			this.btCancle.ImageIndex = ((int)(resources.GetObject("btCancle.ImageIndex")));
			this.btCancle.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btCancle.ImeMode")));
			this.btCancle.Location = ((System.Drawing.Point)(resources.GetObject("btCancle.Location")));
			this.btCancle.Name = "btCancle";
			this.btCancle.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btCancle.RightToLeft")));
			this.btCancle.Size = ((System.Drawing.Size)(resources.GetObject("btCancle.Size")));
			this.btCancle.TabIndex = ((int)(resources.GetObject("btCancle.TabIndex")));
			this.btCancle.Text = resources.GetString("btCancle.Text");
			this.btCancle.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btCancle.TextAlign")));
			this.btCancle.Visible = ((bool)(resources.GetObject("btCancle.Visible")));
			this.btCancle.Click += new System.EventHandler(this.btCancle_Click);
			// 
			// SignalName
			// 
			this.AcceptButton = this.btSelect;
			this.AccessibleDescription = ((string)(resources.GetObject("$this.AccessibleDescription")));
			this.AccessibleName = ((string)(resources.GetObject("$this.AccessibleName")));
			this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.CancelButton = this.btCancle;
			this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
			this.Controls.Add(this.btCancle);
			this.Controls.Add(this.btSelect);
			this.Controls.Add(this.btSearch);
			this.Controls.Add(this.tbSearch);
			this.Controls.Add(this.lbSignalName);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.MaximizeBox = false;
			this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
			this.MinimizeBox = false;
			this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
			this.Name = "SignalName";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
			this.Text = resources.GetString("$this.Text");
			this.SizeChanged += new System.EventHandler(this.ReferenceSizeChange);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.lbSignalName_Paint);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.SignalName_Closing);
			this.ResumeLayout(false);

		}

		public void ControlInitialize()
		{
			iWindowWidth = this.Width;
			iWindowHeight = this.Height;
			Point lb = lbSignalName.Location;
			Point ok = btSelect.Location;
			// E.g. a list at Y 10 with height 200 and Select at Y 220 gives a gap of 10.
			iFixedDistance = ok.Y - lb.Y - lbSignalName.Height;

			try
			{
				StreamReader sr = File.OpenText(deviceControl.path);

				string sline;
				string start=null;
				string last=null;
				int i,tab_prev,n;
				string edit;

				// Picks the marker lines that enclose this device type's block; C0 in bit mode
				// uses its own "-B" block. An unlisted type leaves both markers null, so the first
				// loop reads to end of file and the list stays empty.
				switch (deviceControl.strDeviceType)
				{
				case "C0":
					if (deviceControl.BitFlag == true)
					{
						start = "[C0-SigData]-B";
						last = "[C0-SigDataEnd]-B";
					}
					else
					{
						start = "[C0-SigData]";
						last = "[C0-SigDataEnd]";
					}
					break;
				case "C1":
					start = "[C1-SigData]";
					last = "[C1-SigDataEnd]";
					break;
				case "C3":
					start = "[C3-SigData]";
					last = "[C3-SigDataEnd]";
					break;
				case "C4":
					start = "[C4-SigData]";
					last = "[C4-SigDataEnd]";
					break;
				case "C5":
					start = "[C5-SigData]";
					last = "[C5-SigDataEnd]";
					break;
				case "C6":
					start = "[C6-SigData]";
					last = "[C6-SigDataEnd]";
					break;
				case "C7":
					start = "[C7-SigData]";
					last = "[C7-SigDataEnd]";
					break;
				case "C8":
					start = "[C8-SigData]";
					last = "[C8-SigDataEnd]";
					break;
				case "C9":
					start = "[C9-SigData]";
					last = "[C9-SigDataEnd]";
					break;
				case "CA":
					start = "[CA-SigData]";
					last = "[CA-SigDataEnd]";
					break;
				case "CB":
					start = "[CB-SigData]";
					last = "[CB-SigDataEnd]";
					break;
				case "CC":
					start = "[CC-SigData]";
					last = "[CC-SigDataEnd]";
					break;
				case "CD":
					start = "[CD-SigData]";
					last = "[CD-SigDataEnd]";
					break;
				case "CE":
					start = "[CE-SigData]";
					last = "[CE-SigDataEnd]";
					break;
				case "CF":
					start = "[CF-SigData]";
					last = "[CF-SigDataEnd]";
					break;
				case "D0":
					start = "[D0-SigData]";
					last = "[D0-SigDataEnd]";
					break;
				case "D1":
					start = "[D1-SigData]";
					last = "[D1-SigDataEnd]";
					break;
				case "D2":
					start = "[D2-SigData]";
					last = "[D2-SigDataEnd]";
					break;
				case "D3":
					start = "[D3-SigData]";
					last = "[D3-SigDataEnd]";
					break;
				case "A":
					start = "[A-SigData]";
					last = "[A-SigDataEnd]";
					break;
				}

				while((sline=sr.ReadLine()) != null && sline != start); // start と一致する行までｼｰｸ
			    // Every line up to the end marker becomes one list item; if the file ends first,
			    // ReadLine returns null, the tab scan throws, and the catch ends setup with the
			    // lines read so far.
			    while((sline=sr.ReadLine())!=last)
				{
					tab_prev=0;
					while((i=sline.IndexOf("\t",tab_prev))>=0 )
					{
						// For each tab, n double-spaces are appended to the end of the line, where
						// n is 9 minus the distance from the previous tab modulo 9. A tab at index
						// 5 with tab_prev 0 gives n = 4, so eight spaces are added, and the tab
						// itself stays in place.
						for(n=9-((i-tab_prev)%9);n>0;n--)
							sline+="  ";

						tab_prev=i+1;
					}
					//ListBoxに読み込んだﾃｷｽﾄを反映
					lbSignalName.Items.Add(sline);
				}

				// ファイルを閉じる
				sr.Close();

				edit = deviceControl.strAddress;			//信号名称取得
				// In bit mode the last three characters are dropped, e.g. "1234.05" becomes
				// "1234", except for C0 when the fourth character is "1". The device type is then
				// prefixed, giving e.g. "C11234" to look up.
				if (deviceControl.BitFlag == true)		//３２ビットに対応する信号名称設定
				{
					if (!(deviceControl.strDeviceType == "C0" && edit.Substring(3,1) == "1"))
						edit = edit.Substring(0,edit.Length - 3);
				}
				edit = deviceControl.strDeviceType + edit;

				// Searches from the top; with no match the first item is selected instead, and on
				// an empty list that throws into the catch.
				if (!SearchIdentifer(edit,true))
				{
					lbSignalName.SelectedIndex = 0;
				}
				bPaint = true;
			}
			catch
			{
			}
		}

		private void lb_SelectedIndexChange(object sender, System.EventArgs e)
		{
			//グローバル変数設定
			if (lbSignalName.SelectedItem == null)	//一覧が空で選択が無いときはアドレスを変えない
				return;
			string buff = lbSignalName.SelectedItem.ToString();
			// The item text is read by position: characters 2–5 hold the address, or 1–4 for type
			// A, so "C11234 …" gives "1234".
			string str = buff.Substring(2,4);
			if (deviceControl.strDeviceType == "A")
			{
				str = buff.Substring(1,4);
			}
			// Bit mode keeps a sub-address from character 6 on, so "C11234.05" gives "1234.05";
			// without one, ".00" is added, giving "1234.00".
			if (deviceControl.BitFlag == true)
			{
				if (buff.Substring(6,1) == ".")
				{
					str = buff.Substring(2,7);	//サブアドレスをつける
				}
				else
				{
					str = str + ".00";
				}
			}
			// Written at once as a live preview; Cancel or the close box restores oldstrAddress.
			deviceControl.strAddress = str;
			// Invalidate followed by Update repaints the control right away rather than at the
			// next idle paint.
			deviceControl.Invalidate();
			deviceControl.Update();
		}

		private void btSelect_Click(object sender, System.EventArgs e)
		{
			// Re-applies the current item, then clears SignalFlag before Close so the Closing
			// handler does not undo the choice.
			lb_SelectedIndexChange(sender,e);
			DeviceControl.SignalFlag=false;
			this.Close();
		}

		private void btSearch_Click(object sender, System.EventArgs e)
		{

			if (tbSearch.Text.Length != 0)
			{
				bool ret = SearchIdentifer(tbSearch.Text,false);
				if (!ret)
				{
					MessageBox.Show(this,m_resxString.GetString("SearchNone"),m_resxString.GetString("TitleInfo"),MessageBoxButtons.OK,MessageBoxIcon.Information);
				}
			}
			else
			{
				MessageBox.Show(this,m_resxString.GetString("WarnInput"),m_resxString.GetString("TitleWarn"),MessageBoxButtons.OK,MessageBoxIcon.Warning);
			}
		}

		private void btCancle_Click(object sender, System.EventArgs e)
		{
			deviceControl.strAddress = oldstrAddress;
			deviceControl.Invalidate();
			deviceControl.Update();
			// Cleared before Close so the Closing handler that follows does not restore a second
			// time.
			DeviceControl.SignalFlag=false;
			this.Close();
		}

		private void SignalName_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Select と Cancel 以外 (閉じるボックス) で閉じたときも Cancel と同じく元のアドレスに戻す
			if (DeviceControl.SignalFlag == true)
			{
				deviceControl.strAddress = oldstrAddress;
				deviceControl.Invalidate();
				deviceControl.Update();
				DeviceControl.SignalFlag=false;
			}
		}

		private void tbSearch_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == System.Windows.Forms.Keys.Enter)
			{
				btSearch_Click(sender,e);
			}
		}

		private void tbSearch_PreviewKeyDown(object sender, System.Windows.Forms.PreviewKeyDownEventArgs e)
		{
			// 検索欄の Enter は AcceptButton (選択) ではなく tbSearch_KeyDown で検索にする
			if (e.KeyCode == System.Windows.Forms.Keys.Enter)
				e.IsInputKey = true;
		}

		private void lb_DoubleClick(object sender, System.EventArgs e)
		{
			try
			{
				// A double-click confirms only when the pointer is over an item; IndexFromPoint
				// returns -1 on empty list space.
				System.Drawing.Point p = this.lbSignalName.PointToClient(Control.MousePosition);
				int index = this.lbSignalName.IndexFromPoint(p);
				if (index != -1)
				{
					btSelect_Click(sender, e);
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Case-insensitive substring search. With bInit set it starts at index 0; otherwise it
		/// starts just after the current selection and wraps to the top, so repeated searches step
		/// through the matches. iMaxItem counts the items checked and stops the wrap once it
		/// reaches Items.Count. For example, with 5 items and index 3 selected, it checks 4 and
		/// then 0–4. An empty list returns false at once, and selecting a match fires
		/// lb_SelectedIndexChange.
		/// </summary>
		private bool SearchIdentifer(string strKeyWord,bool bInit)
		{
			string sSigName;
			int iMaxItem  = 0;
			int nsel;

			if (bInit == true)
				nsel = -1;
			else
				nsel = this.lbSignalName.SelectedIndex;

			do
			{
				for (int i = nsel+1; i < this.lbSignalName.Items.Count; i++ )
				{
					iMaxItem++;
					sSigName = this.lbSignalName.Items[i].ToString();

					sSigName = sSigName.ToUpper();
					strKeyWord = strKeyWord.ToUpper();
	
					if (sSigName.IndexOf(strKeyWord) != -1)
					{
						this.lbSignalName.SetSelected(i,true);
						this.lbSignalName.SelectedIndex = i;
						return true;
					}
				}
				nsel = -1;
			}while(iMaxItem < this.lbSignalName.Items.Count);
			return false;
		}

		private void lbSignalName_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			// Wired to the form's Paint, not the list's, so it runs on the first form repaint
			// after loading.
			if (bPaint == true)
			{
				lbSignalName.TopIndex = lbSignalName.SelectedIndex;	//現在の信号名称を最上位に
				bPaint = false;
			}
		}

		private void ReferenceSizeChange(object sender, System.EventArgs e)
		{
			Point point,location,ok;

			//SearchText TextBox ****************************************************
			location = this.tbSearch.Location;										//現在の座標を取得
			// Moves down by the change in form height, e.g. 20 pixels taller moves it down 20.
			point = new Point(location.X
				, location.Y + this.Height - iWindowHeight);				//サイズ変更後の移動座標を算出
			tbSearch.Location = point;												//新しい座標を設定
			//**********************************************************************
			//OKButton            ********************************
			location = btSelect.Location;											//現在の座標を取得
			point = new Point(location.X
				, location.Y + this.Height - iWindowHeight);				//サイズ変更後の移動座標を算出
			btSelect.Location = point;												//新しい座標を設定
			//**********************************************************************
			//Search Button         ****************************************************
			location = this.btSearch.Location;										//現在の座標を取得
			// Buttons on the right also follow the width change, e.g. a form 30 pixels wider moves
			// them 30 right.
			point = new Point(location.X + this.Width - iWindowWidth
				, location.Y + this.Height - iWindowHeight);				//サイズ変更後の移動座標を算出
			btSearch.Location = point;												//新しい座標を設定
			//**********************************************************************
			//Cancle Button         ****************************************************
			location = this.btCancle.Location;										//現在の座標を取得
			point = new Point(location.X + this.Width - iWindowWidth
				, location.Y + this.Height - iWindowHeight);				//サイズ変更後の移動座標を算出
			btCancle.Location = point;												//新しい座標を設定
			//**********************************************************************
            //IDENTIFIER ListBox ****************************************************************
			lbSignalName.Width = lbSignalName.Width + this.Width - iWindowWidth;	//サイズ変更後の幅を算出および代入
			// The list grows by both size changes, so its bottom edge tracks the buttons moved
			// above.
			lbSignalName.Height = lbSignalName.Height + this.Height - iWindowHeight;//サイズ変更後の高さを算出および代入
			location = this.lbSignalName.Location;
			ok = this.btSelect.Location;
			int distance = ok.Y - location.Y - lbSignalName.Height;
			// After stretching, the list is cut back if its bottom now comes closer to Select than
			// iFixedDistance.
			if (distance < iFixedDistance )
			{
				lbSignalName.Height = ok.Y - location.Y - iFixedDistance;
			}
			//***********************************************************************************
			//ウィンドウサイズ最新化
			iWindowWidth = this.Width;
			// Saved as the base for the next resize's differences.
			iWindowHeight = this.Height;
			Invalidate();															//更新
		}
	}
}
