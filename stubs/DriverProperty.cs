// Stand-in for the screen editor's SDK (BradeVel.BaseClasses.EditDriver), which can't be had here:
// the base of the class that the editor creates to load a driver.
using System.Collections.Generic;

namespace BradeVel.BaseClasses.EditDriver
{
	/// <summary>
	/// ドライバのプロパティ. 同じドライバIDには同じ API を返すため、設定はパネル間で保持されます.
	/// </summary>
	public abstract class DriverProperty
	{
		private Dictionary<uint, DriverAPI> m_apis = new Dictionary<uint, DriverAPI>();

		public abstract IDriverControl NewGUI( uint DriverID, string Group );

		public DriverAPI DriverAPIs( uint DriverID )
		{
			DriverAPI api;
			if ( !m_apis.TryGetValue( DriverID, out api ) )
				m_apis[DriverID] = api = new DriverAPI();
			return api;
		}

		public virtual uint InQuiry( uint DriverID, string Key )
		{
			return 0;
		}

		public virtual object GetPropertySummary( uint DriverID, string strKey )
		{
			return null;
		}

		public virtual object GetPropertyName( uint DriverID )
		{
			return null;
		}

		public virtual object GetPropertyMakerName( uint DriverID )
		{
			return null;
		}
	}
}
