// Stand-in for the screen editor's SDK (BradeVel.BaseClasses.EditDriver), which can't be had here:
// the base of every settings panel.
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

namespace BradeVel.BaseClasses.EditDriver
{
	/// <summary>
	/// 設定パネルの基底クラス. DriverAPIs と Group はエディタが生成後に設定します.
	/// </summary>
	public class DriverControl : UserControl, IDriverControl
	{
		protected DriverAPI m_api;

		public DriverAPI DriverAPIs
		{
			get { return m_api; }
			set { m_api = value; }
		}

		public string Group { get; set; }

		public virtual void ControlInitialize( string strGroup, ushort usModel, string strAddress )
		{
		}

		/// <summary>
		/// bSave が true のときパネルから設定へ, false のとき設定からパネルへ反映します. 成功時 0.
		/// </summary>
		public virtual uint DoDataExchange( bool bSave )
		{
			return 0;
		}

		public uint UpdateData( bool bSave )
		{
			return DoDataExchange( bSave );
		}

		public Control ControlGet( string strName )
		{
			return Controls[strName];
		}

		public void ControlShow( string strName, bool bShow )
		{
			Controls[strName].Visible = bShow;
		}

		/// <summary>
		/// グループ名と設定値 (key=value) からなる概要.
		/// </summary>
		public virtual string GetSummary()
		{
			StringBuilder summary = new StringBuilder( Group );
			foreach ( KeyValuePair<string, object> setting in m_api.Settings )
				summary.AppendFormat( " {0}={1}", setting.Key, setting.Value );
			return summary.ToString();
		}
	}

	/// <summary>
	/// 接続先ポートの設定パネル.
	/// </summary>
	public class PortSIOControl : DriverControl
	{
	}

	/// <summary>
	/// 機器の設定パネル.
	/// </summary>
	public class MachineSIOControl : DriverControl
	{
	}
}
