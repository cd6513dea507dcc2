/*
 * Serves as the driver's factory and property source: NewGUI maps a group string to the control
 * that edits it and attaches the driver's APIs and the group before returning it.
 * GetPropertySummary reuses NewGUI to build a machine or port control only to ask it for its
 * summary. The driver name and maker texts come from the namespace's String resources, the same
 * set DeviceControl reads.
 */
using System;
using System.Resources;
using System.Reflection;
using BradeVel.BaseClasses.EditDriver;

namespace BradeVel.Drivers.LORLERIO_CMPW
{
	public class DriverProperty : BradeVel.BaseClasses.EditDriver.DriverProperty
	{
		public DriverProperty()
		{
		}

        #region IDriverProperty

        /// <summary>
        /// The three device groups share DeviceControl, which reads Group later to choose its
        /// device list and bit handling.
        /// </summary>
        public override IDriverControl NewGUI(uint DriverID, string Group)
        {
            IDriverControl DriverControl = null;

            switch (Group)
            {
                // 接続先ポート
				case "guiportsio":
                    DriverControl = new PortSIOControl();
                    break;

                // 機器前画面
				case "guimachinesio":
                    DriverControl = new MachineSIOControl();
                    break;

				case "guibitdevice":
					DriverControl = new DeviceControl();
					break;
				
				case "guiworddevice":
					DriverControl = new DeviceControl();
					break;

				case "guidsystemdevice":
					DriverControl = new DeviceControl();
					break;

				default:
					// Returning here skips API and group registration, so callers get null for any
					// other group.
					return null;
            }

            // API とグループの登録
            ( (BradeVel.BaseClasses.EditDriver.DriverControl)DriverControl ).DriverAPIs = DriverAPIs(DriverID);
            ( (BradeVel.BaseClasses.EditDriver.DriverControl)DriverControl ).Group = Group;

            // ドライバコントロールを返却
            return DriverControl;
        }


        /// <summary>
        /// ドライバで実装した設定値の取得および保存時のイベントハンドラ. 
        /// </summary>
        /// <returns>成功時、0. 失敗時、それ以外. </returns>
        public override uint InQuiry(uint DriverID, string Key)
        {
            // No keys are handled here; every inquiry goes to the base class.
            return base.InQuiry(DriverID, Key);
        }

        /// <summary>
        /// Gets the property of summary information
        /// </summary>
        /// <param name="DriverID">引数の意味は呼び出し元を参照してください。</param>
        /// <param name="strKey">引数の意味は呼び出し元を参照してください。</param>
        /// <returns>MDF に記述する概要情報を返却します。</returns>
        public override object GetPropertySummary(uint DriverID, string strKey)
        {
            DriverControl driverControl = null;

            // Keys other than the two below leave driverControl null, so the method returns null.
            switch (strKey)
            {
                // 機器
                case "[node,summary]":
                    // Building through NewGUI gives the control its APIs and group before
                    // GetSummary runs.
                    driverControl = NewGUI(DriverID, "guimachinesio") as DriverControl;
                    break;

                // ポート
                case "[sio,summary]":
                    driverControl = NewGUI(DriverID, "guiportsio") as DriverControl;
                    break;
            }

            // 該当するコントロールがなかった
            if (driverControl == null)
                return null;

            // 概要情報を取得します。
            return driverControl.GetSummary();
        }

        /// <summary>
        /// Returns an object of the driver name.
        /// </summary>
        /// <param name="DriverID">引数の意味は呼び出し元を参照してください。</param>
        /// <returns>ドライバ名を返却します。</returns>
        public override object GetPropertyName(uint DriverID)
	{
		// The same resource set DeviceControl reads. GetString returns null if the key is missing.
		string strResObjName = this.GetType().Namespace + ".String";

		// A new ResourceManager is created on each call; nothing is cached between calls.
		ResourceManager resource = new ResourceManager(
			strResObjName,
			System.Reflection.Assembly.GetExecutingAssembly());

		return resource.GetString("Name");
	}

        /// <summary>
        /// Returns an object of the developer's name.
        /// </summary>
        /// <param name="DriverID">引数の意味は呼び出し元を参照してください。</param>
        /// <returns>開発元を返却します。</returns>
        public override object GetPropertyMakerName(uint DriverID)
	{
		string strResObjName = this.GetType().Namespace + ".String";

		ResourceManager resource = new ResourceManager(
			strResObjName,
			System.Reflection.Assembly.GetExecutingAssembly());

		// Reads MakerName from the same resource set as GetPropertyName, with the same null result
		// for a missing key.
		return resource.GetString("MakerName");
	}
        #endregion
	}
}
