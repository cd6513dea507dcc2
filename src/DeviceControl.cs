/*
 * Edits one device address for this driver as a device-type prefix picked from a combo box plus an
 * address typed in a text box. ControlInitialize fills the combo box and the m_Tbl code-to-prefix
 * table by group and model series. DoDataExchange uses that table to split addresses that the
 * driver API has validated and normalized by a string-to-item-to-string round trip, and on load it
 * falls back to the API's default address. The details button saves the current prefix and address
 * in public fields and the static SignalFlag, then opens SignalName with this control.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;
using System.Reflection;
using System.IO;
using BradeVel.BaseClasses.EditDriver;

namespace BradeVel.Drivers.LORLERIO_CMPW
{
	public class DeviceControl : BradeVel.BaseClasses.EditDriver.DeviceControl
	{
		/// <summary>
		/// Reads the String resources beside this class for the details button's directory and
		/// message texts.
		/// </summary>
		private System.Resources.ResourceManager m_resxString;
		
		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Button bnDetails;
		private System.Windows.Forms.ComboBox ComboDeviceType;
		private System.Windows.Forms.TextBox EditAddress;
		private string FileName;
		/// <summary>
		/// Set only for bit addresses to the text from the fifth character of strAddress; for
		/// "0000.00" it holds ".00".
		/// </summary>
		public string bitStr = null;
		/// <summary>
		/// Static, so when one instance sets it, every DeviceControl's paint handler sees it.
		/// </summary>
		public static bool SignalFlag = false;
		/// <summary>
		/// True for the bit group; it decides whether placeholder addresses take the "0000.00" or
		/// the "0000" form.
		/// </summary>
		public bool BitFlag=false;
		public string strDeviceType;
		public string strAddress;
		public string path;
		/// <summary>
		/// Model series from ControlInitialize; it chooses which .sdf file the details button looks
		/// for.
		/// </summary>
		public ushort usModelSeries;

		public DeviceControl()
		{
			// The combo box and text box come from the base class by name, not from
			// InitializeComponent, which only creates the details button.
			ComboDeviceType = (ComboBox)ControlGet( "ComboDeviceType" );
			EditAddress = (TextBox)ControlGet( "EditAddress" );

			// この呼び出しは、Windows フォーム デザイナで必要です。
			InitializeComponent();
			// Starts empty; DoDataExchange treats an empty table as failure, so a group
			// ControlInitialize does not recognise leaves the control unable to exchange data.
			m_Tbl = new Hashtable();
			m_resxString = new ResourceManager(this.GetType().Namespace + ".String", Assembly.GetExecutingAssembly());
		}

		protected override void Dispose(bool disposing)
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}


		#region コンポーネント デザイナで生成されたコード 
		private void InitializeComponent()
		{
			ResourceManager resources = new ResourceManager(typeof(DeviceControl));
			this.bnDetails = new System.Windows.Forms.Button();
			this.SuspendLayout();
			this.bnDetails.AccessibleDescription = resources.GetString("bnDetails.AccessibleDescription");
			this.bnDetails.AccessibleName = resources.GetString("bnDetails.AccessibleName");
			this.bnDetails.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("bnDetails.Anchor")));
			this.bnDetails.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("bnDetails.BackgroundImage")));
			this.bnDetails.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("bnDetails.Dock")));
			this.bnDetails.Enabled = ((bool)(resources.GetObject("bnDetails.Enabled")));
			this.bnDetails.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("bnDetails.FlatStyle")));
			this.bnDetails.Font = ((System.Drawing.Font)(resources.GetObject("bnDetails.Font")));
			this.bnDetails.Image = ((System.Drawing.Image)(resources.GetObject("bnDetails.Image")));
			this.bnDetails.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("bnDetails.ImageAlign")));
			this.bnDetails.ImageIndex = ((int)(resources.GetObject("bnDetails.ImageIndex")));
			this.bnDetails.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("bnDetails.ImeMode")));
			this.bnDetails.Location = ((System.Drawing.Point)(resources.GetObject("bnDetails.Location")));
			this.bnDetails.Name = "bnDetails";
			this.bnDetails.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("bnDetails.RightToLeft")));
			this.bnDetails.Size = ((System.Drawing.Size)(resources.GetObject("bnDetails.Size")));
			this.bnDetails.TabIndex = ((int)(resources.GetObject("bnDetails.TabIndex")));
			this.bnDetails.Text = resources.GetString("bnDetails.Text");
			this.bnDetails.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("bnDetails.TextAlign")));
			this.bnDetails.Visible = ((bool)(resources.GetObject("bnDetails.Visible")));
			this.bnDetails.Click += new System.EventHandler(this.bnDetails_Click);
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.Controls.Add(this.bnDetails);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.Name = "DeviceControl";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.EditAddress_Paint);
			this.Controls.SetChildIndex(this.bnDetails, 0);
			this.ResumeLayout(false);

		}
		#endregion

		public override void ControlInitialize( string strGroup, ushort usModel, string strAddress )
		{
			// Each group adds the same C-prefixes per model: C0 and C1 always, C3 for model 0, C4
			// through D3 for model 1, and C3, C5, C7 for any other model, each keyed by its
			// device-type code in m_Tbl.
			ComboBox cb = (ComboBox)ControlGet( "ComboDeviceType" );
			usModelSeries = usModel;

			if ( strGroup == "guidsystemdevice" )
			{		//比率固定デバイスコントロール		c3追加
				// The system group hides the separator button; the bit group sets "." as its
				// separator instead.
				ControlShow("BtnSep",false);
				cb.Items.Add( "C0" );	m_Tbl[0x80] = "C0";
				cb.Items.Add( "C1" );	m_Tbl[0x81] = "C1";
				if ( usModel == 0 ){
					cb.Items.Add( "C3" );	m_Tbl[0x82] = "C3";
				}
				//接続対象を判定し,使用可能なデバイスを表示(設定)
				//E8,E6,NRの班数に合わせてデバイスを追加
				else if ( usModel == 1 ){
					cb.Items.Add( "C4" );	m_Tbl[0x83] = "C4";
					cb.Items.Add( "C5" );	m_Tbl[0x84] = "C5";
					cb.Items.Add( "C6" );	m_Tbl[0x85] = "C6";
					cb.Items.Add( "C7" );	m_Tbl[0x86] = "C7";
					cb.Items.Add( "C8" );	m_Tbl[0x87] = "C8";
					cb.Items.Add( "C9" );	m_Tbl[0x88] = "C9";
					cb.Items.Add( "CA" );	m_Tbl[0x89] = "CA";
					cb.Items.Add( "CB" );	m_Tbl[0x8a] = "CB";
					cb.Items.Add( "CC" );	m_Tbl[0x8b] = "CC";
					cb.Items.Add( "CD" );	m_Tbl[0x8c] = "CD";
					cb.Items.Add( "CE" );	m_Tbl[0x8d] = "CE";
					cb.Items.Add( "CF" );	m_Tbl[0x8e] = "CF";
					cb.Items.Add( "D0" );	m_Tbl[0x8f] = "D0";
					cb.Items.Add( "D1" );	m_Tbl[0x90] = "D1";
					cb.Items.Add( "D2" );	m_Tbl[0x91] = "D2";
					cb.Items.Add( "D3" );	m_Tbl[0x92] = "D3";
				}
				else{
					cb.Items.Add( "C3" );	m_Tbl[0x82] = "C3";
					cb.Items.Add( "C5" );	m_Tbl[0x84] = "C5";
					cb.Items.Add( "C7" );	m_Tbl[0x86] = "C7";
				}
			}
			else if ( strGroup == "guibitdevice" )
			{		//ビットデバイスコントロール
				SetSeparator(".");
				cb.Items.Add( "C0" );	m_Tbl[0x80] = "C0";
				cb.Items.Add( "C1" );	m_Tbl[0x81] = "C1";
				if ( usModel == 0 ){
					cb.Items.Add( "C3" );	m_Tbl[0x82] = "C3";
				}
				else if ( usModel == 1 ){
					cb.Items.Add( "C4" );	m_Tbl[0x83] = "C4";
					cb.Items.Add( "C5" );	m_Tbl[0x84] = "C5";
					cb.Items.Add( "C6" );	m_Tbl[0x85] = "C6";
					cb.Items.Add( "C7" );	m_Tbl[0x86] = "C7";
					cb.Items.Add( "C8" );	m_Tbl[0x87] = "C8";
					cb.Items.Add( "C9" );	m_Tbl[0x88] = "C9";
					cb.Items.Add( "CA" );	m_Tbl[0x89] = "CA";
					cb.Items.Add( "CB" );	m_Tbl[0x8a] = "CB";
					cb.Items.Add( "CC" );	m_Tbl[0x8b] = "CC";
					cb.Items.Add( "CD" );	m_Tbl[0x8c] = "CD";
					cb.Items.Add( "CE" );	m_Tbl[0x8d] = "CE";
					cb.Items.Add( "CF" );	m_Tbl[0x8e] = "CF";
					cb.Items.Add( "D0" );	m_Tbl[0x8f] = "D0";
					cb.Items.Add( "D1" );	m_Tbl[0x90] = "D1";
					cb.Items.Add( "D2" );	m_Tbl[0x91] = "D2";
					cb.Items.Add( "D3" );	m_Tbl[0x92] = "D3";
				}
				else{
					cb.Items.Add( "C3" );	m_Tbl[0x82] = "C3";
					cb.Items.Add( "C5" );	m_Tbl[0x84] = "C5";
					cb.Items.Add( "C7" );	m_Tbl[0x86] = "C7";
				}
				// Only the bit and word groups offer "A", registered under code 0.
				cb.Items.Add( "A" );	m_Tbl[0x00] = "A";
			}
			else if ( strGroup == "guiworddevice" ){
				this.ControlShow("BtnSep",false);
				cb.Items.Add( "C0" );	m_Tbl[0x80] = "C0";
				cb.Items.Add( "C1" );	m_Tbl[0x81] = "C1";
				if ( usModel == 0 ){
					cb.Items.Add( "C3" );	m_Tbl[0x82] = "C3";
				}
				//接続対象を判定し,使用可能なデバイスを表示(設定)
				//E8,E6,NRの班数に合わせてデバイスを追加
				else if ( usModel == 1 ){
					cb.Items.Add( "C4" );	m_Tbl[0x83] = "C4";
					cb.Items.Add( "C5" );	m_Tbl[0x84] = "C5";
					cb.Items.Add( "C6" );	m_Tbl[0x85] = "C6";
					cb.Items.Add( "C7" );	m_Tbl[0x86] = "C7";
					cb.Items.Add( "C8" );	m_Tbl[0x87] = "C8";
					cb.Items.Add( "C9" );	m_Tbl[0x88] = "C9";
					cb.Items.Add( "CA" );	m_Tbl[0x89] = "CA";
					cb.Items.Add( "CB" );	m_Tbl[0x8a] = "CB";
					cb.Items.Add( "CC" );	m_Tbl[0x8b] = "CC";
					cb.Items.Add( "CD" );	m_Tbl[0x8c] = "CD";
					cb.Items.Add( "CE" );	m_Tbl[0x8d] = "CE";
					cb.Items.Add( "CF" );	m_Tbl[0x8e] = "CF";
					cb.Items.Add( "D0" );	m_Tbl[0x8f] = "D0";
					cb.Items.Add( "D1" );	m_Tbl[0x90] = "D1";
					cb.Items.Add( "D2" );	m_Tbl[0x91] = "D2";
					cb.Items.Add( "D3" );	m_Tbl[0x92] = "D3";
				}
				else{
					cb.Items.Add( "C3" );	m_Tbl[0x82] = "C3";
					cb.Items.Add( "C5" );	m_Tbl[0x84] = "C5";
					cb.Items.Add( "C7" );	m_Tbl[0x86] = "C7";
				}
				cb.Items.Add( "A" );	m_Tbl[0x00] = "A";
			}
		}



		/// <summary>
		/// Returns 0 on success and 0xffffffff on failure; bSave true writes the dialog into
		/// dev,address, false fills the dialog from it.
		/// </summary>
		public override uint DoDataExchange( bool bSave )
		{
			// ドライバIDを取得します。
			if ( 0 == m_Tbl.Count )
				return 0xffffffff;

			ushort DriverId = Convert.ToUInt16( m_api["dev,model"] );

			string Address;

			bool bit=false;

			if ( bSave )
			{	// ダイアログ側からドライバ側への反映
				byte[] DeviceItem;

				// The full address is the prefix followed by the typed text; in the bit group it
				// is parsed as a bit address.
				Address = ((ComboBox)ControlGet( "ComboDeviceType" )).Text + ((TextBox)ControlGet( "EditAddress" )).Text;
				if ( Group == "guibitdevice"){
					bit = true;
					BitFlag = true;
				}

				// SOC<- STR変換(ドライバから受けた文字列の正当性を確認)             
				if ( 0 != m_api.StringToDeviceItem( DriverId, Address, out DeviceItem, bit ) )
				{
					return 0xffffffff;
				}
				// STR<- SOC変換
				if ( m_api.DeviceItemToString( DriverId, DeviceItem, out Address, bit ) != 0 )
				{
					// エラーのため失敗
					return 0xffffffff;
				}

				// 成功のため、個別項目に戻す
				ushort DevType;
				// Bytes 2 and 3 of the device item hold the device-type code, low byte first; 0x81
				// and 0x00 give 0x81, which looks up "C1".
				DevType = DeviceItem[2];
				DevType |= (ushort)(DeviceItem[3] << 8);
				
				string cmbDevTypeText = (string)m_Tbl[(int)DevType];
				
				// A code with no table entry is a prefix not offered for this group and model, so
				// the save is rejected.
				if ( cmbDevTypeText == null || cmbDevTypeText == "" )
					return 0xffffffff;

				((ComboBox)ControlGet( "ComboDeviceType" )).Text= cmbDevTypeText;

				((TextBox)ControlGet( "EditAddress" )).Text= Address.Substring( cmbDevTypeText.Length ); 

				// Only the normalized string from the round trip is stored, and both boxes have
				// already been refreshed to match it.
				m_api[ "dev,address" ] = Address;
				return 0;
			}
			else
			{	// ドライバ側からダイアログへの反映
				// Every branch below overwrites this initial value; the chosen number is the group
				// passed to GetDefaultAddress.
				byte EventGroup=3; //whereUse_0(0)=FixedDevice, whereUse_1(1)=BitDevice, whereUse_2(2)=CommonDevice, whereUse_3(3)=WordDevice


				if (this.Group == "guidsystemdevice"){
					EventGroup=0;
					BitFlag=false;
				}
				else if (this.Group == "guibitdevice"){
					EventGroup=1;
					BitFlag=true;
				}
				else{
					EventGroup=2;
					BitFlag=false;
				}

				Address = (string)m_api[ "dev,address" ];
				byte[] DeviceItem;
				bool Pbit = false;	//Pitデバイス判別用

				
				if (this.Group == "guibitdevice"){
					Pbit = true;
				}
				
				// SOC<- STR変換(ドライバから受けた文字列の正当性を確認)
				if ( 0 == m_api.StringToDeviceItem( DriverId, Address, out DeviceItem, Pbit ) )
				{
					// STR<- SOC変換
					m_api.DeviceItemToString( DriverId, DeviceItem, out Address, Pbit );

					// SOC<- STR変換できたため、個別項目に戻す
					ushort DevType;
					DevType = DeviceItem[2];
					DevType |= (ushort)(DeviceItem[3] << 8);

					// Same lookup as the save path; a stored address whose type is not in m_Tbl
					// falls through to the default address.
					string cmbDevTypeText = (string)m_Tbl[(int)DevType];

					if ( cmbDevTypeText != null && cmbDevTypeText != "" )
					{
						((ComboBox)ControlGet( "ComboDeviceType" )).Text= cmbDevTypeText;
						((TextBox)ControlGet( "EditAddress" )).Text= Address.Substring( cmbDevTypeText.Length ); 
						// ダイアログ反映できたため、終了
						return 0;
					}
				}

				// 反映できなかったため、アドレスのデフォルト初期化を要求.
				m_api.GetDefaultAddress( DriverId, EventGroup, out DeviceItem );

				// STR<- SOC変換
				m_api.DeviceItemToString( DriverId, DeviceItem, out Address, Pbit );

				// アドレスを置き換えて、再度、反映
				m_api[ "dev,address" ] = Address;
				// Runs the load path again with the default address now written into dev,address.
				return DoDataExchange( bSave );
			}
		}

// Event処理
		private void bnDetails_Click(object sender, System.EventArgs e)
		{

			this.UpdateData(true );
			// Models 0 and 1 each have their own file; every other model uses the third.
			if ( usModelSeries == 0 )
				FileName = "E5_N.sdf";
			else if ( usModelSeries == 1 )
				FileName = "E5_R.sdf";
			else
				FileName = "E5ZN.sdf";
		
			Assembly Asm = Assembly.GetAssembly(this.GetType());
			// The path is the assembly's directory, then the SDFDir resource string, then the file
			// name.
			this.path = string.Format("{0}{1}", System.IO.Path.GetDirectoryName(Asm.Location), System.IO.Path.DirectorySeparatorChar);
			path=path+m_resxString.GetString("SDFDir")+FileName;

			// Without the file a warning is shown and no dialog opens.
			if(File.Exists(path)== false){
				MessageBox.Show(this,m_resxString.GetString( "NotExists" ),
					m_resxString.GetString( "TitleWarn" ), MessageBoxButtons.OK, MessageBoxIcon.Warning );
				return;
			}

			// A nonzero result from committing the dialog replaces the address text with a zero
			// placeholder in the bit or word form.
			if(this.UpdateData(true)!=0){
				if(BitFlag)
					EditAddress.Text = "0000.00";				
				else
					EditAddress.Text = "0000";
			}
			// SignalName receives this control, and these fields hold the prefix and address it
			// was opened with.
			DeviceControl.SignalFlag=true;
			strDeviceType = ComboDeviceType.Text;
			strAddress = EditAddress.Text;
			if(BitFlag){
				bitStr = strAddress.Substring(4);
			}
			SignalName dlg = new SignalName(this);
			// ShowDialog blocks until the dialog closes, and only then is it disposed.
			dlg.ShowDialog(); 
			dlg.Dispose();
		}

	//*****************
	//C3内蔵Cpuデバイスののデバイス番号表示

		private void EditAddress_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{	
			// Attached to the control's own Paint event; once SignalFlag is set, every repaint
			// overwrites the address box with strAddress, or with a zero placeholder while it is
			// null.
			if(SignalFlag==true){
				if(strAddress == null){	//nullのとき0000が入るようにｘxxxxを入ｌれている
					if(BitFlag)
						EditAddress.Text = "0000.00";				
					else
						EditAddress.Text = "0000";
				}
				else
					EditAddress.Text = strAddress;
			}
		}	
	}
}
