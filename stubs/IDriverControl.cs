// Stand-in for the screen editor's SDK (BradeVel.BaseClasses.EditDriver), which can't be had here:
// the panel interface that the editor drives.
namespace BradeVel.BaseClasses.EditDriver
{
	/// <summary>
	/// エディタが設定パネルを扱うためのインターフェイス.
	/// </summary>
	public interface IDriverControl
	{
		void ControlInitialize( string strGroup, ushort usModel, string strAddress );

		uint UpdateData( bool bSave );
	}
}
