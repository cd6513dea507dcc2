/*
 * Exercises the driver the way the editor does and checks what it leaves in the settings and on
 * the panels. Every test works through one DriverAPI, taken for driver ID 1 and shared with each
 * panel NewGUI creates, so a test sets the stored model and address by writing api before it
 * creates a panel. The signal-list tests open the SignalName dialog non-modally after filling the
 * panel fields and SignalFlag, and they read SDF files from a folder beside the test assembly.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BradeVel.BaseClasses.EditDriver;
using Xunit;

namespace BradeVel.Drivers.LORLERIO_CMPW.Tests
{
	/// <summary>
	/// エディタと同じ順でドライバを使います: DriverProperty → NewGUI → ControlInitialize → UpdateData.
	/// </summary>
	public class DriverTests
	{
		private const string Model1 = "C4 C5 C6 C7 C8 C9 CA CB CC CD CE CF D0 D1 D2 D3";
		/// <summary>
		/// This resolves to the driver's own DriverProperty in the enclosing namespace, since the
		/// SDK one is abstract. xUnit builds a new instance for each test, so settings never carry
		/// over between tests.
		/// </summary>
		private readonly DriverProperty property = new DriverProperty();
		private readonly DriverAPI api;

		public DriverTests()
		{
			api = property.DriverAPIs( 1 );
		}

		/// <summary>
		/// Follows the editor's order: settings first, then the panel, then ControlInitialize. It
		/// does not load, so callers that read the controls call UpdateData(false) themselves.
		/// </summary>
		private DeviceControl Panel( string strGroup, ushort usModel, string strAddress )
		{
			api["dev,model"] = usModel;
			api["dev,address"] = strAddress;
			DeviceControl panel = (DeviceControl)property.NewGUI( 1, strGroup );
			panel.ControlInitialize( strGroup, usModel, strAddress );
			return panel;
		}

		private static string Text( Control control, string strName )
		{
			return control.Controls[strName].Text;
		}

		// bnDetails_Click と同じ準備をして一覧を開きます (ShowDialog の代わりに Show).
		private SignalName OpenList( string strGroup, ushort usModel, string strAddress, string strFile, out DeviceControl panel, string strType = null )
		{
			panel = Panel( strGroup, usModel, strAddress );
			Assert.Equal( 0u, panel.UpdateData( false ) );
			// A given strType replaces the combo text and stands for a type typed by hand. The
			// dialog is opened with Show so the test keeps control while it is open.
			panel.strDeviceType = strType ?? Text( panel, "ComboDeviceType" );
			panel.strAddress = Text( panel, "EditAddress" );
			panel.path = Path.Combine( Path.GetDirectoryName( typeof( SignalName ).Assembly.Location ), "SDF", strFile );
			DeviceControl.SignalFlag = true;
			SignalName dlg = new SignalName( panel );
			dlg.Show();
			return dlg;
		}

		private static void Click( Form dlg, string strButton )
		{
			( (Button)dlg.Controls[strButton] ).PerformClick();
		}

		[Fact]
		public void NameAndMakerComeFromTheStringResources()
		{
			Assert.Equal( "LORLERIO CMPW", property.GetPropertyName( 1 ) );
			Assert.Equal( "LORLERIO", property.GetPropertyMakerName( 1 ) );
		}

		[Fact]
		public void NewGUIGivesEachGroupItsPanelWithApiAndGroup()
		{
			string[] groups = { "guiportsio", "guimachinesio", "guibitdevice", "guiworddevice", "guidsystemdevice" };
			Type[] types = { typeof( PortSIOControl ), typeof( MachineSIOControl ), typeof( DeviceControl ), typeof( DeviceControl ), typeof( DeviceControl ) };
			for ( int i = 0; i < groups.Length; i++ )
			{
				DriverControl panel = (DriverControl)property.NewGUI( 1, groups[i] );
				Assert.IsType( types[i], panel );
				Assert.Equal( groups[i], panel.Group );
				Assert.Same( api, panel.DriverAPIs );
			}
			Assert.Null( property.NewGUI( 1, "guiunknown" ) );
		}

		[Fact]
		public void SummariesOfNodeAndPortOnly()
		{
			// Only dev,model is set, so each summary is the panel's group name followed by that
			// single key=value pair. The device summary key gives null.
			api["dev,model"] = (ushort)1;
			Assert.Equal( "guimachinesio dev,model=1", property.GetPropertySummary( 1, "[node,summary]" ) );
			Assert.Equal( "guiportsio dev,model=1", property.GetPropertySummary( 1, "[sio,summary]" ) );
			Assert.Null( property.GetPropertySummary( 1, "[dev,summary]" ) );
		}

		/// <summary>
		/// Model 0 offers C0 C1 C3, model 1 offers C0 C1 plus C4 to D3, and model 2 offers C0 C1 C3
		/// C5 C7. The bit and word groups add A; the system group does not.
		/// </summary>
		[Theory]
		[InlineData( "guidsystemdevice", 0, "C0 C1 C3" )]
		[InlineData( "guidsystemdevice", 1, "C0 C1 " + Model1 )]
		[InlineData( "guidsystemdevice", 2, "C0 C1 C3 C5 C7" )]
		[InlineData( "guibitdevice", 0, "C0 C1 C3 A" )]
		[InlineData( "guibitdevice", 1, "C0 C1 " + Model1 + " A" )]
		[InlineData( "guibitdevice", 2, "C0 C1 C3 C5 C7 A" )]
		[InlineData( "guiworddevice", 0, "C0 C1 C3 A" )]
		[InlineData( "guiworddevice", 1, "C0 C1 " + Model1 + " A" )]
		[InlineData( "guiworddevice", 2, "C0 C1 C3 C5 C7 A" )]
		public void ControlInitializeOffersTheModelsDeviceTypes( string strGroup, ushort usModel, string strTypes )
		{
			DeviceControl panel = Panel( strGroup, usModel, null );
			ComboBox combo = (ComboBox)panel.ControlGet( "ComboDeviceType" );
			Assert.Equal( strTypes, string.Join( " ", combo.Items.Cast<string>() ) );
			// 全種別が変換表にあり、保存できること
			foreach ( string strType in combo.Items )
			{
				combo.Text = strType;
				panel.ControlGet( "EditAddress" ).Text = strGroup == "guibitdevice" ? "1.2" : "1";
				Assert.Equal( 0u, panel.UpdateData( true ) );
			}
			// Only the bit group shows the separator button and labels it "."; the other groups
			// hide it and leave its text empty.
			bool bBit = strGroup == "guibitdevice";
			Assert.Equal( bBit, panel.ControlGet( "BtnSep" ).Visible );
			Assert.Equal( bBit ? "." : "", Text( panel, "BtnSep" ) );
		}

		/// <summary>
		/// A valid CA12.5 is shown padded as CA and 0012.05 but is stored unchanged. C5 is not a
		/// model 0 type, so the word panel falls back to C0 0000 and stores C00000. C10012 has no
		/// bit part, so the bit panel falls back to C00000.00.
		/// </summary>
		[Theory]
		[InlineData( "guibitdevice", 1, "CA12.5", "CA", "0012.05", "CA12.5" )]
		[InlineData( "guiworddevice", 0, "C50012", "C0", "0000", "C00000" )]
		[InlineData( "guibitdevice", 0, "C10012", "C0", "0000.00", "C00000.00" )]
		public void LoadShowsTheAddressOrFallsBackToTheDefault( string strGroup, ushort usModel, string strAddress, string strType, string strNumber, string strStored )
		{
			DeviceControl panel = Panel( strGroup, usModel, strAddress );
			Assert.Equal( 0u, panel.UpdateData( false ) );
			Assert.Equal( strType, Text( panel, "ComboDeviceType" ) );
			Assert.Equal( strNumber, Text( panel, "EditAddress" ) );
			Assert.Equal( strStored, api["dev,address"] );
		}

		[Theory]
		[InlineData( "C5", "12.5", 0u, "C50012.05" )]
		[InlineData( "C5", "12", 0xffffffffu, "C00000.00" )]
		[InlineData( "C4", "12.05", 0xffffffffu, "C00000.00" )]
		public void SaveStoresOnlyTheDriversNormalisedText( string strType, string strNumber, uint uResult, string strStored )
		{
			// This is the model 2 bit panel. C5 with 12.5 is stored as C50012.05. A bare 12 lacks
			// a bit part, and C4 is not offered by model 2, so both return 0xffffffff and the
			// loaded default stays.
			DeviceControl panel = Panel( "guibitdevice", 2, null );
			panel.UpdateData( false );
			panel.ControlGet( "ComboDeviceType" ).Text = strType;
			panel.ControlGet( "EditAddress" ).Text = strNumber;
			Assert.Equal( uResult, panel.UpdateData( true ) );
			Assert.Equal( strStored, api["dev,address"] );
		}

		[Theory]
		[InlineData( "guibitdevice", 0, "C00001.01", "E5_N.sdf", 4, 2, "0001.01" )]
		[InlineData( "guibitdevice", 2, "C10001.03", "E5ZN.sdf", 2, 1, "0001.00" )]
		[InlineData( "guiworddevice", 1, "CA0001", "E5_R.sdf", 2, 1, "0001" )]
		[InlineData( "guiworddevice", 2, "A0001", "E5ZN.sdf", 2, 1, "0001" )]
		public void DetailsListsTheTypesSignalsAndPreviewsTheSelection( string strGroup, ushort usModel, string strAddress, string strFile, int iCount, int iSelected, string strPreview )
		{
			// Opening the list selects an entry and already writes that entry's number into
			// panel.strAddress. That number can differ from the loaded one: 0001.03 becomes
			// 0001.00.
			DeviceControl panel;
			using ( SignalName dlg = OpenList( strGroup, usModel, strAddress, strFile, out panel ) )
			{
				ListBox list = (ListBox)dlg.Controls["lbSignalName"];
				Assert.Equal( iCount, list.Items.Count );
				Assert.Equal( iSelected, list.SelectedIndex );
				Assert.Equal( strPreview, panel.strAddress );
			}
		}

		// strButton が null のときは閉じるボックスと同じ Close で閉じます
		[Theory]
		[InlineData( "btSelect", "0000.00" )]
		[InlineData( "btCancle", "0001.01" )]
		[InlineData( null, "0001.01" )]
		public void SelectKeepsTheChoiceAndCancelOrClosePutsTheAddressBack( string strButton, string strAddress )
		{
			// Picking entry 0 writes 0000.00. Select keeps it, while Cancel or Close restores the
			// address the list opened with, and every way out clears SignalFlag.
			DeviceControl panel;
			using ( SignalName dlg = OpenList( "guibitdevice", 0, "C00001.01", "E5_N.sdf", out panel ) )
			{
				( (ListBox)dlg.Controls["lbSignalName"] ).SelectedIndex = 0;
				if ( strButton == null )
					dlg.Close();
				else
					Click( dlg, strButton );
				Assert.Equal( strAddress, panel.strAddress );
				Assert.False( DeviceControl.SignalFlag );
			}
		}

		// 一覧に無い種別 (コンボに手入力) では一覧が空のまま
		[Fact]
		public void SelectOnAnEmptyListKeepsTheAddress()
		{
			DeviceControl panel;
			// C2 is in no model's combo list, so it can only come from this override.
			using ( SignalName dlg = OpenList( "guibitdevice", 0, "C00001.01", "E5_N.sdf", out panel, "C2" ) )
			{
				Assert.Equal( 0, ( (ListBox)dlg.Controls["lbSignalName"] ).Items.Count );
				Click( dlg, "btSelect" );
				Assert.Equal( "0001.01", panel.strAddress );
				Assert.False( DeviceControl.SignalFlag );
			}
		}

		// btSearch_Click は見つからないときメッセージボックスを出すため、その下の検索を直接呼びます
		[Fact]
		public void SearchIgnoresCaseGoesOnFromTheSelectionAndWraps()
		{
			DeviceControl panel;
			using ( SignalName dlg = OpenList( "guiworddevice", 1, "CA0000", "E5_R.sdf", out panel ) )
			{
				ListBox list = (ListBox)dlg.Controls["lbSignalName"];
				MethodInfo search = typeof( SignalName ).GetMethod( "SearchIdentifer", BindingFlags.NonPublic | BindingFlags.Instance );
				// The search starts after the current selection: the first hit is entry 1, the
				// next one wraps round to entry 0, and text that is not in the list gives false.
				Assert.True( (bool)search.Invoke( dlg, new object[] { "value", false } ) );
				Assert.Equal( 1, list.SelectedIndex );
				Assert.True( (bool)search.Invoke( dlg, new object[] { "value", false } ) );
				Assert.Equal( 0, list.SelectedIndex );
				Assert.False( (bool)search.Invoke( dlg, new object[] { "zzz", false } ) );
			}
		}
	}
}
