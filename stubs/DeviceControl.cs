// Stand-in for the screen editor's SDK (BradeVel.BaseClasses.EditDriver), which can't be had here:
// the base address panel with its device-type combo, address box and separator button.
using System.Collections;
using System.Windows.Forms;

namespace BradeVel.BaseClasses.EditDriver
{
	/// <summary>
	/// アドレス設定パネルの基底クラス. m_Tbl はデバイス種別コードからコンボの文字列への表です.
	/// </summary>
	public class DeviceControl : DriverControl
	{
		protected Hashtable m_Tbl = new Hashtable();

		public DeviceControl()
		{
			ComboBox ComboDeviceType = new ComboBox();
			ComboDeviceType.Name = "ComboDeviceType";
			ComboDeviceType.SetBounds( 8, 8, 56, 21 );
			TextBox EditAddress = new TextBox();
			EditAddress.Name = "EditAddress";
			EditAddress.SetBounds( 68, 8, 72, 21 );
			Button BtnSep = new Button();
			BtnSep.Name = "BtnSep";
			BtnSep.SetBounds( 144, 7, 24, 23 );
			// 区切り文字をアドレスの末尾に追加
			BtnSep.Click += delegate { EditAddress.AppendText( BtnSep.Text ); EditAddress.Focus(); };
			Controls.AddRange( new Control[] { ComboDeviceType, EditAddress, BtnSep } );
		}

		public void SetSeparator( string strSeparator )
		{
			ControlGet( "BtnSep" ).Text = strSeparator;
		}
	}
}
