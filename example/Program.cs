// Example host: does the part of the screen editor (which can't be had here) that loads the driver,
// shows one address panel and saves it.
using System;
using System.Drawing;
using System.Windows.Forms;
using BradeVel.BaseClasses.EditDriver;

namespace BradeVel.Drivers.LORLERIO_CMPW.Example
{
	static class Program
	{
		/// <summary>
		/// 使い方: Example.exe [グループ] [機種] [アドレス]   例: Example.exe guibitdevice 0 C00012.05
		/// </summary>
		[STAThread]
		static int Main( string[] args )
		{
			const uint DriverID = 1;
			// Without arguments the word-device panel opens for model 0 with no address. A model
			// that is not a number makes ushort.Parse throw.
			string strGroup = args.Length > 0 ? args[0] : "guiworddevice";
			ushort usModel = args.Length > 1 ? ushort.Parse( args[1] ) : (ushort)0;
			string strAddress = args.Length > 2 ? args[2] : null;

			DriverProperty property = new LORLERIO_CMPW.DriverProperty();
			DriverAPI api = property.DriverAPIs( DriverID );
			// The settings go in before NewGUI because the panel receives this same API object and
			// loads its address from it.
			api["dev,model"] = usModel;
			api["dev,address"] = strAddress;

			Console.WriteLine( "Name: {0}", property.GetPropertyName( DriverID ) );
			Console.WriteLine( "Maker: {0}", property.GetPropertyMakerName( DriverID ) );
			Console.WriteLine( "[node,summary]: {0}", property.GetPropertySummary( DriverID, "[node,summary]" ) );
			Console.WriteLine( "[sio,summary]: {0}", property.GetPropertySummary( DriverID, "[sio,summary]" ) );

			DriverControl panel = (DriverControl)property.NewGUI( DriverID, strGroup );
			if ( panel == null )
			{
				Console.WriteLine( "Unknown group: {0}", strGroup );
				return 1;
			}
			// Initialise first, then load. UpdateData(false) fills the combo and the address box
			// from the settings, or from the default when none is usable.
			panel.ControlInitialize( strGroup, usModel, strAddress );
			panel.UpdateData( false );

			Form form = new Form();
			form.Text = strGroup;
			form.FormBorderStyle = FormBorderStyle.FixedDialog;
			// The form is at least 180 wide so the two 76-pixel buttons fit right-aligned: at 180,
			// OK spans 12 to 88 and Cancel spans 96 to 172.
			form.ClientSize = new Size( Math.Max( panel.Width, 180 ), panel.Height + 40 );
			Button ok = new Button();
			ok.Text = "OK";
			ok.DialogResult = DialogResult.OK;
			ok.SetBounds( form.ClientSize.Width - 168, panel.Height + 8, 76, 23 );
			Button cancel = new Button();
			cancel.Text = "Cancel";
			cancel.DialogResult = DialogResult.Cancel;
			cancel.SetBounds( form.ClientSize.Width - 84, panel.Height + 8, 76, 23 );
			form.Controls.AddRange( new Control[] { panel, ok, cancel } );
			form.CancelButton = cancel;

			// Cancel exits with 0 and saves nothing.
			if ( form.ShowDialog() != DialogResult.OK )
				return 0;
			// A nonzero result means the address was refused and the setting keeps its old value.
			// Otherwise the setting now holds the driver's normalised text, such as C50012.05 for
			// C5 with 12.5.
			if ( panel.UpdateData( true ) != 0 )
			{
				Console.WriteLine( "The driver refused the address." );
				return 1;
			}
			Console.WriteLine( "dev,address: {0}", api["dev,address"] );
			return 0;
		}
	}
}
