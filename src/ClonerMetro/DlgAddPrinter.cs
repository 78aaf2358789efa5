/*
 * Lists printers found on the network and lets the user add one of them, with an ID and passcode,
 * to the application's saved printer list. On load it starts a native background search filtered
 * by the configured system OID list. timerSearch polls until that search stops, then feeds each
 * result through append_new_Printer into the static gCurrentSearchPrinterList. An address typed by
 * hand is first checked by IsValidPrinterAddress and split into host and port. It is then looked
 * up on a worker thread that writes the static gThreadGetPrinterInfo_* fields, and timer_AddManual
 * reads those fields on the UI thread only once the thread has ended. Both paths then call
 * SyncSearchResultToGlobalPrintData to push fresher network details into saved printers, and
 * UpdateSearchResult to redraw the rows.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Linq;
using System.Diagnostics;
using System.Drawing;
using System.Reflection;
using System.Security.Permissions;
using System.Text;
using System.Threading;
using System.IO;
using System.Windows.Forms;
using ClonerMetro.Common;
using ClonerMetro.Properties;
using ClonerMetro.ControlsCustom;
using ClonerMetro.MetroControlManagement.Forms;
using ClonerMetro.Common.Downloader;
using ClonerMetro.Hook;

using System.Text.RegularExpressions;

namespace ClonerMetro
{
	public class DlgAddPrinter : MetroForm
	{
		/// <summary>
		/// Vertical offset of the first result row inside mPanel; rows are 60 px apart, so rows sit
		/// at y = 20, 80, 140 and so on.
		/// </summary>
		private const int _DETAIL_TOP_GAP = 20;
		/// <summary>
		/// Height given to each result label; the row pitch of 60 leaves a 20 px gap between rows.
		/// </summary>
		private const int _DETAIL_EDIT_HEIGHT = 40;


		/// <summary>
		/// Static, so it outlives the dialog instance. Index i matches row i of the mDetail_*
		/// arrays and the itemIndex used when adding. It is cleared only when Load starts a new
		/// native search.
		/// </summary>
		public static List< PRINT_SETTING > gCurrentSearchPrinterList = new List< PRINT_SETTING >( );

		/// <summary>
		/// Stays true until Load finishes, so Move events raised during construction and first
		/// placement do not raise MoveForm.
		/// </summary>
		private bool isLoad = true;
		public string url = string.Empty;

		public delegate void MoveEventHandler( System.Drawing.Point location );
		public event MoveEventHandler MoveForm;

		/// <summary>
		/// Row capacity. The constructor replaces it from settings, and it caps both how many
		/// search results are collected and how many rows are drawn.
		/// </summary>
		int nMAX_RESULT_ITEM = 10;

		/// <summary>
		/// When false, FormClosing skips the quit confirmation; the Back button clears it so that
		/// returning to the owner does not ask to end the app.
		/// </summary>
		bool mbNeedCloseConfirm = true;

		/// <summary>
		/// Four parallel arrays with one slot per result row. UpdateSearchResult creates the
		/// controls on first use and afterwards only hides, moves or reuses them.
		/// </summary>
		Label [ ] mDetail_Name;
		Label [ ] mDetail_Model;
		Label [ ] mDetail_IP;
		ButtonMetro [ ] mDetail_Add;

		Form mFormAdd;
		/// <summary>
		/// Row chosen in AddPrinterClickHandle and read later by btn_OK_Click. item is the copy
		/// being added, which btn_OK_Click fills and btn_cancel_Click marks.
		/// </summary>
		static int itemIndex;
		static PRINT_SETTING item;

		public string sWindowsTitle;

		public string cert_id;
		public string cert_pass;
		public bool cert_bSavePass = false;

		/// <summary>
		/// State shared with the lookup thread. Name and Port are inputs set on the UI thread
		/// before the thread starts. Error and Result are written by the thread and read by
		/// timer_AddManual_Tick only once IsAlive is false.
		/// </summary>
		private static Thread gThreadGetPrinterInfo = null;
		private static string gThreadGetPrinterInfo_Name = null;
		private static string gThreadGetPrinterInfo_Port = null;
		private static APP_ERROR gThreadGetPrinterInfo_Error = APP_ERROR.APP_NO_ERROR;
		private static PRINT_SETTING gThreadGetPrinterInfo_Result = new PRINT_SETTING( );


		public DlgAddPrinter( )
		{
			InitializeComponent( );

			Assembly _assembly = Assembly.GetExecutingAssembly( );
			Stream _btn_imageStream_active = _assembly.GetManifestResourceStream( "Cloner.Resource.IconOK.png" );
			Stream _btn_imageStream_normal = _assembly.GetManifestResourceStream( "Cloner.Resource.IconOK.png" );
			Stream _btn_imageStream_Back = _assembly.GetManifestResourceStream( "Cloner.Resource.IconBack.png" );

			// The static worker fields survive from any earlier dialog, so they are reset here
			// before this instance can read them.
			mbNeedCloseConfirm = true;
			gThreadGetPrinterInfo = null;
			gThreadGetPrinterInfo_Name = null;
			gThreadGetPrinterInfo_Port = null;
			gThreadGetPrinterInfo_Error = APP_ERROR.APP_NO_ERROR;

			// Each array gets ten spare slots beyond the configured maximum; only indexes below
			// nMAX_RESULT_ITEM are ever used.
			nMAX_RESULT_ITEM = AppSetting.gAppSetting.bMaxNum_ShowSearchPrinter;
			mDetail_Name = new Label [ nMAX_RESULT_ITEM + 10 ];
			mDetail_Model = new Label [ nMAX_RESULT_ITEM + 10 ];
			mDetail_IP = new Label [ nMAX_RESULT_ITEM + 10 ];
			mDetail_Add = new ButtonMetro [ nMAX_RESULT_ITEM + 10 ];
			for ( int i = 0; i < nMAX_RESULT_ITEM; i++ )
			{
				mDetail_Name [ i ] = null;
				mDetail_Model [ i ] = null;
				mDetail_IP [ i ] = null;
				mDetail_Add [ i ] = null;
			}

			MinimizeBox = false;

			ManagerFont.ApplyToControls( Controls );


		}

		private void btn_Back_Click( object sender, EventArgs e )
		{
			// Cleared before Close so FormClosing returns at once instead of asking to quit.
			mbNeedCloseConfirm = false;
			MainForm _owner = (MainForm)Owner;
			if ( _owner != null )
			{
				// The owner main form reloads its printer list panel before it is shown again, so
				// a printer added here appears there.
				_owner.PrinterListPanelLoad( );
			}
			Owner.Show( );
			Close( );
		}

		private void DlgAddPrinter_Load( object sender, EventArgs e )
		{
			string sText = Localize.GetLocalize("IDS_DLG_MAIN_TITLE");
			sText = string.Format(sText, AppSetting.gAppSetting.printerName);
			labelTitle.Text = sText;


			sText = Localize.GetLocalize("IDS_DLG_ADD_PRINTER");
			labelSubTitle.Text = sText;

			// labelSubTitle is AutoSize and its text is localized. The search button is therefore
			// placed 10 px after its right edge, and the address box directly after the button.
			this.btn_Search.Location = new Point(this.labelSubTitle.Right + 10, this.btn_Search.Location.Y);
			this.pnTextSearch.Location = new Point(this.btn_Search.Right, this.pnTextSearch.Location.Y);
			sText = Localize.GetLocalize("IDS_APP_TITLE");
			// An empty localized string keeps the designer text for the title and the three column
			// headers.
			if (sText.Length > 0)
			{
				this.Text = sText;
			}
			sText = Localize.GetLocalize("IDS_DLG_ADD_PRINTER_NAME");
			if (sText.Length > 0)
			{
				this.lable_PrinterName.Text = sText;
			}
			sText = Localize.GetLocalize("IDS_DLG_ADD_PRINTER_MODEL");
			if (sText.Length > 0)
			{
				this.label_ModelNumber.Text = sText;
			}
			sText = Localize.GetLocalize("IDS_DLG_ADD_PRINTER_IP");
			if (sText.Length > 0)
			{
				this.label_IPAddress.Text = sText;
			}

			KeyPreview = true;
			isLoad = false;
			// A new search is started only when none is running. The OIDs are joined with
			// newlines, so ["a","b"] becomes "a\nb".
			if ( NativeMethods.PrinterSearch_Is_Running( ) == 0 )
			{
				string sPrinterSysOIDList = "";
				for ( int i = 0; i < AppSetting.gAppSetting.printerSysOIDList.Count( ); i++ )
				{
					if ( sPrinterSysOIDList.Length == 0 )
					{
						sPrinterSysOIDList = AppSetting.gAppSetting.printerSysOIDList[ i ];
					}
					else
					{
						sPrinterSysOIDList += "\n";
						sPrinterSysOIDList += AppSetting.gAppSetting.printerSysOIDList[ i ];
					}
				}


				NativeMethods.PrinterSearch_REQ_Start( sPrinterSysOIDList );
				// The old results are dropped only when a new search starts. If a search was
				// already running, the existing list is kept and timerSearch collects into it.
				gCurrentSearchPrinterList.Clear( );
			}

			// Starts polling in both cases; timerSearch_Tick stops the timer once the native
			// search reports that it has finished.
			timerSearch.Start( );
		}




		private void DlgAddPrinter_FormClosing( object sender, FormClosingEventArgs e )
		{
			if ( mbNeedCloseConfirm == false )
			{
				return;
			}
			// Only closes not caused by the owner closing ask for confirmation. OK quits the whole
			// application through MainForm.QuitApp; any other answer cancels the close and returns
			// focus to the address box.
			if ( e.CloseReason != CloseReason.FormOwnerClosing )
			{
				DialogResult dlgResult = MainForm.DisplayMessage( APP_ERROR.APP_WRN_CONFIRM_END );
				if ( dlgResult != DialogResult.OK )
				{
					txtManualAddress.Focus( );
					e.Cancel = true;
				}
				else
				{
					MainForm.QuitApp( );
				}
			}
		}

		private void btn_Search_Click( object sender, EventArgs e )
		{
			// Ignores clicks while a lookup thread is still running.
			if ( gThreadGetPrinterInfo != null && gThreadGetPrinterInfo.IsAlive )
			{
				return;
			}

			string sText = txtManualAddress.Text;
			if ( sText.Length == 0 )
			{
				sText = "";
			}

			sText = sText.Trim( );

			if ( sText.Length == 0 )
			{
				sText = "";
			}

			string sOut_IpV4 = "";
			string sOut_IpV6 = "";
			// An invalid address sets the error and calls the timer handler directly. With no live
			// thread, that handler at once re-enables the buttons, refreshes the rows and shows
			// the message.
			if ( IsValidPrinterAddress( sText, out sOut_IpV4, out sOut_IpV6 ) == false )
			{
				gThreadGetPrinterInfo_Error = APP_ERROR.APP_MSG_PRINTER_ADDRESS_NG;
				timer_AddManual_Tick( null, null );
				return;
			}

			// clear recent printer
			if ( mPanel.HasChildren )
			{
				// Hides every child of mPanel, including result rows and the popup. All but the
				// progress label are moved to the origin, and the label is then reused to show
				// progress text.
				foreach ( Control item in mPanel.Controls )
				{
					item.Visible = false;
					if ( item != this.label_PrinterErrorMessage )
					{
						item.Location = new Point( 0, 0 );
					}
				}
			}


			label_PrinterErrorMessage.Text = Localize.GetLocalize("IDS_BTN_PRINTERLIST_GET_PRINTER_INFO");
			label_PrinterErrorMessage.Visible = true;

			// Back and Search stay disabled until timer_AddManual_Tick sees that the thread has
			// ended.
			btn_Back.BackgroundImage = Resources.Back_disabled;
			btn_Search.Enabled = false;
			btn_Back.Enabled = false;

			gThreadGetPrinterInfo_Name = string.Empty;
			gThreadGetPrinterInfo_Port = string.Empty;
			// For IP literals, ParseHostPort splits host and port, and port 0 is stored as null,
			// meaning none. For host names the text is split at the last colon:
			// "printer.example.com:631" gives name "printer.example.com" and port "631", and with
			// no colon the port is null.
			if ( sOut_IpV4 != "" || sOut_IpV6 != "" )
			{
				if ( ClonerMetro.Common.Utilities.ParseHostPort( sText ) != null )
				{
					gThreadGetPrinterInfo_Name = ClonerMetro.Common.Utilities.ParseHostPort( sText ).Address.ToString( );
					gThreadGetPrinterInfo_Port = ClonerMetro.Common.Utilities.ParseHostPort( sText ).Port == 0 ? null : ClonerMetro.Common.Utilities.ParseHostPort( sText ).Port.ToString( );
				}
			}
			else
			{
				int nPos1 = sText.LastIndexOf( ':' );
				gThreadGetPrinterInfo_Name = nPos1 >= 0 ? sText.Remove( nPos1 ) : sText;
				gThreadGetPrinterInfo_Port = nPos1 >= 0 ? sText.Remove( 0, nPos1 + 1 ) : null;
			}


			// Reset just before the start, so the timer reads only what this thread writes.
			gThreadGetPrinterInfo_Error = APP_ERROR.APP_NO_ERROR;
			gThreadGetPrinterInfo = new Thread( ThreadFunc_GetPrinterInfo );
			gThreadGetPrinterInfo.Start( );
			timer_AddManual.Start( );

		}


		/// <summary>
		/// 有効なプリンタアドレスか確認します
		/// </summary>
		/// <param name="s">アドレス</param>
		/// <returns>true:有効なアドレス false:無効なアドレス</returns>
		static private bool IsValidPrinterAddress( string s, out string sOut_IpV4, out string sOut_IpV6 )
		{
			// Both outputs are empty for a valid host name, and exactly one is set for a valid
			// IPv4 or IPv6 literal; callers use this to tell the cases apart.
			sOut_IpV4 = "";
			sOut_IpV6 = "";

			if ( s == null || s.Length == 0 )
			{
				return false;
			}

			string sV4 = "";
			string sV6 = "";

			bool bResult = false;
			try
			{
				if ( ( !bResult ) )
				{
					string sAddress = s;
					bool bSkip = false;
					// Host name pass: any text after the last colon must be a valid port,
					// otherwise the regex test is skipped. This also happens for bare IPv6 text,
					// whose last segment is not a decimal port.
					int nPos1 = s.LastIndexOf( ':' );
					if ( nPos1 >= 0 )
					{
						sAddress = s.Remove( nPos1 );
						string sPort = s.Remove( 0, nPos1 + 1 );
						bool bIsValid = IsValidPort( sPort );
						if ( bIsValid == false )
						{
							bSkip = true;
						}
					}

					if ( bSkip == false )
					{
						bResult = Regex.IsMatch( sAddress, @"(?=^.{1,254}$)(^(?:(?!\d+\.)[a-zA-Z0-9_\-]{1,63}\.?)+(?:[a-zA-Z]{2,})$)" );
					}
				}

				if ( bResult == false )
				{
					Uri u;
					IPAddress iAddress;
					IPAddress iAddress2;
					if ( IPAddress.TryParse( s, out iAddress2 ) && iAddress2.AddressFamily == AddressFamily.InterNetworkV6 )
					{
						if ( s.Contains( "]" ) == false )
						{
							s = GetIPTypeUrl.GetIpTypeUrl( s, true );
						}
					}
					if ( System.Uri.TryCreate( string.Format( "http://{0}", s ), UriKind.Absolute, out u )
						&& IPAddress.TryParse( u.Host, out iAddress ) && IsValidPort( u.Port ) )
					{
						if ( iAddress.AddressFamily == AddressFamily.InterNetwork )
						{
							sV4 = s;
						}
						else if ( iAddress.AddressFamily == AddressFamily.InterNetworkV6 )
						{
							sV6 = s;
						}
						bResult = true;
					}
				}
			}
			catch
			{
				bResult = false;
			}
			if ( bResult == false )
			{
				return false;
			}
			// The outputs are set only on success, so on failure both stay empty.
			sOut_IpV4 = sV4;
			sOut_IpV6 = sV6;
			return true;
		}


		static private bool IsValidPort( string sPort )
		{
			int nTemp;
			// Null, empty or non-integer text is rejected.
			if ( string.IsNullOrEmpty( sPort ) || !int.TryParse( sPort, out nTemp ) )
			{
				return false;
			}
			// int.TryParse accepts leading whitespace, so text like " 80" is rejected here
			// explicitly.
			if ( Char.IsWhiteSpace( sPort, 0 ) )
			{
				return false;
			}
			return IsValidPort( nTemp );
		}


		static private bool IsValidPort( int nPort )
		{
			// Accepts 0 through 65535 inclusive; 0 is allowed.
			Double nMax = Math.Pow( 2, 16 ) - 1;
			Double nMin = 0;
			if ( nPort < nMin || nPort > nMax )
			{
				return false;
			}
			return true;
		}

		static private void ThreadFunc_GetPrinterInfo( )
		{
			// Starts as a generic error, so any early return leaves a failure for the timer to
			// report.
			gThreadGetPrinterInfo_Error = APP_ERROR.APP_ERR_OTHER;
			string sIpV4 = "";
			string sIpV6 = "";
			// The name holds no port here, so a host name only has to pass the regex.
			if ( IsValidPrinterAddress( gThreadGetPrinterInfo_Name, out sIpV4, out sIpV6 ) == false )
			{
				gThreadGetPrinterInfo_Error = APP_ERROR.APP_MSG_PRINTER_ADDRESS_NG;
				return;
			}

			IPAddress ipAddress = null;
			// Runs for host names and IPv6 literals. The first IPv4 address found is preferred;
			// otherwise the first address of any family is stored as the IPv6 string.
			if ( sIpV4.Length == 0 )
			{
				try
				{
					IPAddress[ ] ipAddressList = Dns.GetHostAddresses( gThreadGetPrinterInfo_Name );

					// IPv4おAドレスが見つからなかったらIPv6アドレスを使用します
					foreach ( IPAddress item in ipAddressList )
					{
						if ( item != null && item.AddressFamily == AddressFamily.InterNetwork )
						{
							ipAddress = item;
							sIpV4 = ipAddress.ToString( );
							break;
						}
					}
					if ( ipAddress == null )
					{
						foreach ( IPAddress item in ipAddressList )
						{
							if ( item != null )
							{
								ipAddress = item;
								sIpV6 = ipAddress.ToString( );
								break;
							}
						}
					}
				}
				catch
				{
					// A failed lookup falls through to the check below and is reported as a
					// disconnect.
					ipAddress = null;
				}
			}

			if ( sIpV4.Length == 0 && sIpV6.Length == 0 )
			{
				gThreadGetPrinterInfo_Error = APP_ERROR.APP_MSG_PRINTER_DISCONNECT;
				return;
			}


			// Fixed-capacity buffers that the native call fills; the two address buffers are not
			// passed.
			StringBuilder sb_szMacAddress = new StringBuilder( 3100 );
			StringBuilder sb_szSystemOid = new StringBuilder( 3100 );

			StringBuilder sb_szSysDescr = new StringBuilder( 3100 ); //3100
			StringBuilder sb_szSysName = new StringBuilder( 3100 ); //3100
			StringBuilder sb_szSysLocation = new StringBuilder( 3100 ); //3100
			StringBuilder sb_szHrDeviceDescr = new StringBuilder( 3100 ); //3100
			StringBuilder sb_szPrinterIpv4Address = new StringBuilder( 3100 );
			StringBuilder sb_szPrinterIpv6Address = new StringBuilder( 3100 );

			// IPv4 is preferred when both addresses are known.
			string sIpAddress = sIpV4;
			if ( sIpAddress.Length == 0 )
			{
				sIpAddress = sIpV6;
			}

			int nReturn_Printer_GetInfo_From_Address = NativeMethods.Printer_GetInfo_From_Address(
				sIpAddress,
				AppSetting.gAppSetting.mibCommunity,
				sb_szMacAddress,
				sb_szSystemOid,
				sb_szSysDescr,
				sb_szSysName,
				sb_szSysLocation,
				sb_szHrDeviceDescr,
				null );

			// A zero return means the printer did not answer, which is reported as a disconnect.
			if ( nReturn_Printer_GetInfo_From_Address == 0 )
			{
				gThreadGetPrinterInfo_Error = APP_ERROR.APP_MSG_PRINTER_DISCONNECT;
				return;
			}
			// Built from the buffers, with the port taken from the input, which is null when none
			// was typed, and with empty credentials. The error is set to no-error only as the last
			// step.
			gThreadGetPrinterInfo_Result = new PRINT_SETTING( );
			gThreadGetPrinterInfo_Result.macAddress = sb_szMacAddress.ToString( );
			gThreadGetPrinterInfo_Result.sysOID = sb_szSystemOid.ToString( );

			gThreadGetPrinterInfo_Result.sysDescr = sb_szSysDescr.ToString( );
			gThreadGetPrinterInfo_Result.sysName = sb_szSysName.ToString( );
			gThreadGetPrinterInfo_Result.sysLocation = sb_szSysLocation.ToString( );
			gThreadGetPrinterInfo_Result.hrDeviceDescr = sb_szHrDeviceDescr.ToString( );

			gThreadGetPrinterInfo_Result.ipv4Address = sIpV4;
			gThreadGetPrinterInfo_Result.ipv6Address = sIpV6;
			gThreadGetPrinterInfo_Result.port = gThreadGetPrinterInfo_Port;
			gThreadGetPrinterInfo_Result.cert_id = "";
			gThreadGetPrinterInfo_Result.cert_pass = "";
			gThreadGetPrinterInfo_Result.cert_bSavePass = false;

			gThreadGetPrinterInfo_Error = APP_ERROR.APP_NO_ERROR;
		}



		private void timer_AddManual_Tick( object sender, EventArgs e )
		{
			// Set on every tick, so the icon stays disabled while the thread runs.
			btn_Search.BackgroundImage = Resources.Search_disabled;
			if ( gThreadGetPrinterInfo != null && gThreadGetPrinterInfo.IsAlive )
			{
				return;
			}

			if ( MainForm.gbDisplayMessageIsShowing )
			{
				//ダイアログ表示中は削除しない
				return;
			}
			// Clearing the thread and stopping the timer make the rest of this handler run once
			// per lookup.
			gThreadGetPrinterInfo = null;
			timer_AddManual.Stop( );

			label_PrinterErrorMessage.Visible = false;

			btn_Back.BackgroundImage = Resources.Back_normal;
			btn_Search.BackgroundImage = Resources.Search_Normal;
			btn_Search.Enabled = true;
			btn_Back.Enabled = true;

			// Support is decided by an exact string match of the reported sysOID against the
			// configured list.
			if ( gThreadGetPrinterInfo_Error == APP_ERROR.APP_NO_ERROR )
			{
				bool bIsMatch = false;
				// 見つかったp情報が ・対応プリンタ ・このアプリで動作可能 か確認する
				for ( int i = 0; i < AppSetting.gAppSetting.printerSysOIDList.Count( ); i++ )
				{
					string sOID = AppSetting.gAppSetting.printerSysOIDList[ i ];
					if ( gThreadGetPrinterInfo_Result.sysOID == sOID )
					{
						bIsMatch = true;
						break;
					}
				}

				// このプリンタは現在使用出来ません
				if ( bIsMatch == false )
				{
					gThreadGetPrinterInfo_Error = APP_ERROR.APP_MSG_PRINTER_NOT_SUPPORT;
				}
			}

			if ( gThreadGetPrinterInfo_Error == APP_ERROR.APP_NO_ERROR )
			{
				// The result is merged into the list before the duplicate check, so its row still
				// appears even when the already-added error is shown.
				append_new_Printer( gThreadGetPrinterInfo_Result, false );

				// すでに追加しているプリンタ＆portで2台以上は追加できない
				for ( int i = 0; i < PrinterData.gPrinterList.Count( ); i++ )
				{
					// A duplicate means the same MAC and the same port string; a null port and an
					// empty one do not match.
					if ( PrinterData.gPrinterList[ i ].macAddress.Equals( gThreadGetPrinterInfo_Result.macAddress ) &&
						gThreadGetPrinterInfo_Result.port == PrinterData.gPrinterList[ i ].port )
					{

						gThreadGetPrinterInfo_Error = APP_ERROR.APP_MSG_PRINTER_ALREADY_ADD;
						break;
					}
				}
			}

			SyncSearchResultToGlobalPrintData( );
			UpdateSearchResult( );

			//エラー表示
			if ( gThreadGetPrinterInfo_Error != APP_ERROR.APP_NO_ERROR )
			{
				// The message is shown once, then the error is cleared so later calls do not
				// repeat it, and the address text is selected for retyping.
				MainForm.DisplayMessage( gThreadGetPrinterInfo_Error );
				txtManualAddress.Focus( );
				gThreadGetPrinterInfo_Error = APP_ERROR.APP_NO_ERROR;
				txtManualAddress.SelectAll( );
				this.ActiveControl = txtManualAddress;
			}
		}



		private void append_new_Printer( PRINT_SETTING item, bool isAutoSearch = true )
		{
			// The MAC is the identity key, so entries without a MAC, or without any address, are
			// dropped.
			if ( item.macAddress.Length == 0 )
			{
				return;
			}
			if ( item.ipv4Address.Length == 0 && item.ipv6Address.Length == 0 )
			{
				return;
			}


			bool bIsExist = false;
			// The same MAC and port means the entry is already listed, and nothing changes. For
			// the same MAC with a different port, a manual entry overwrites the listed port, while
			// an auto-search entry writes back the listed port unchanged.
			for ( int i = 0; i < gCurrentSearchPrinterList.Count( ); i++ )
			{
				if ( gCurrentSearchPrinterList[ i ].macAddress.Equals( item.macAddress ) )
				{
					if ( gCurrentSearchPrinterList [ i ].port == item.port )
					{
						bIsExist = true;
						break;
					}
					else
					{
						// The entry is read out, changed and stored back at index i.
						PRINT_SETTING t = gCurrentSearchPrinterList[i];
						if ( isAutoSearch )
						{
							t.port = gCurrentSearchPrinterList[ i ].port;
						}
						else
						{
							t.port = item.port;
						}
						gCurrentSearchPrinterList[ i ] = t;
					}
				}
			}
			if ( bIsExist == true )
			{
				return;
			}

			// The status becomes PORT_DIFFERENCE when a saved printer has the same MAC, and
			// ALREADY_ADDED when its port also matches. Saved credentials are copied over and
			// registered under the IPv4 address or the bracketed IPv6 address.
			item.status = AddStatus.NEW_PRINTER;
			for ( int i = 0; i < PrinterData.gPrinterList.Count( ); i++ )
			{
				if ( PrinterData.gPrinterList[ i ].macAddress.Equals( item.macAddress ) )
				{
					item.status = AddStatus.ALREADY_ADDED_PORT_DIFFERENCE;

					item.cert_id = PrinterData.gPrinterList[ i ].cert_id;
					item.cert_pass = PrinterData.gPrinterList[ i ].cert_pass;
					item.cert_bSavePass = PrinterData.gPrinterList[ i ].cert_bSavePass;

					if ( string.IsNullOrEmpty( item.ipv4Address ) == false )
					{
						ClonerMetro.Common.Downloader.ServersConnected.AddServerConnectionInfo(item.ipv4Address, item.cert_id, item.cert_pass, true);
					}
					else if ( string.IsNullOrEmpty( item.ipv6Address ) == false )
					{
						string _tempIPv6 = "["+ item.ipv6Address + "]";
						ClonerMetro.Common.Downloader.ServersConnected.AddServerConnectionInfo(_tempIPv6, item.cert_id, item.cert_pass, true);
					}

					if ( PrinterData.gPrinterList[ i ].port == item.port )
					{
						item.status = AddStatus.ALREADY_ADDED;
						break;
					}
				}
			}

			// Added only when no listed entry has this MAC. For example, listed (MAC A, port null)
			// plus manual (MAC A, "8080") updates that row to "8080" and adds no second row.
			if(gCurrentSearchPrinterList.Any(t => t.macAddress == item.macAddress) == false)
				gCurrentSearchPrinterList.Add(item);
		}

		private void timerSearch_Tick( object sender, EventArgs e )
		{
			// Results are read only after the native search has finished, and the timer stops so
			// they are read once.
			if ( NativeMethods.PrinterSearch_Is_Running( ) == 0 )
			{
				timerSearch.Stop( );
				int printerCount = NativeMethods.PrinterSearch_Result_GetNum( );
				for ( int i = 0; i < printerCount; i++ )
				{
					StringBuilder sb_szMacAddress = new StringBuilder( 3100 );
					StringBuilder sb_szSystemOid = new StringBuilder( 3100 );
					StringBuilder sb_szSysDescr = new StringBuilder( 3100 ); //3100
					StringBuilder sb_szSysName = new StringBuilder( 3100 ); //3100
					StringBuilder sb_szSysLocation = new StringBuilder( 3100 ); //3100
					StringBuilder sb_szHrDeviceDescr = new StringBuilder( 3100 ); //3100
					StringBuilder sb_szPrinterIpv4Address = new StringBuilder( 3100 );
					StringBuilder sb_szPrinterIpv6Address = new StringBuilder( 3100 );

					int ret = NativeMethods.PrinterSearch_Result_GetInfo(
							i,
							sb_szMacAddress,
							sb_szSystemOid,
							sb_szSysDescr,
							sb_szSysName,
							sb_szSysLocation,
							sb_szHrDeviceDescr,
							sb_szPrinterIpv4Address,
							sb_szPrinterIpv6Address );
					if ( ret != 0 )
					{
						PRINT_SETTING printData = new PRINT_SETTING( );
						printData.macAddress = sb_szMacAddress.ToString( );
						printData.sysOID = sb_szSystemOid.ToString( );
						printData.sysDescr = sb_szSysDescr.ToString( ).Trim();
						printData.sysName = sb_szSysName.ToString().Trim();
						printData.sysLocation = sb_szSysLocation.ToString().Trim();
						printData.hrDeviceDescr = sb_szHrDeviceDescr.ToString().Trim();
						printData.ipv4Address = sb_szPrinterIpv4Address.ToString( );
						printData.ipv6Address = sb_szPrinterIpv6Address.ToString( );
						printData.cert_id = "";
						printData.cert_pass = "";
						printData.cert_bSavePass = false;
						printData.status = AddStatus.NEW_PRINTER;

						append_new_Printer( printData );

						// Stops reading once the list reaches row capacity; the remaining native
						// results are skipped.
						if ( gCurrentSearchPrinterList.Count( ) >= nMAX_RESULT_ITEM )
						{
							break;
						}
					}

				}

			}

			// While a manual lookup runs, the rows stay hidden behind the progress label;
			// timer_AddManual_Tick refreshes them when the lookup ends.
			if ( gThreadGetPrinterInfo != null && gThreadGetPrinterInfo.IsAlive )
			{
				return;
			}
			// Runs on every tick, including while the search is still running.
			SyncSearchResultToGlobalPrintData( );
			UpdateSearchResult( );

		}


		private void SyncSearchResultToGlobalPrintData( )
		{
			// Nothing to merge when either list is empty.
			if ( PrinterData.gPrinterList.Count( ) == 0 )
			{
				return;
			}
			if ( gCurrentSearchPrinterList.Count( ) == 0 )
			{
				return;
			}

			for ( int i = 0; i < gCurrentSearchPrinterList.Count( ); i++ )
			{
				PRINT_SETTING t1 = gCurrentSearchPrinterList[ i ];

				for ( int j = 0; j < PrinterData.gPrinterList.Count( ); j++ )
				{
					PRINT_SETTING t2 = PrinterData.gPrinterList[ j ];

					// Entries are matched by MAC, and saved entries with an empty MAC are skipped.
					if ( t2.macAddress != t1.macAddress )
					{
						continue;
					}
					if ( t2.macAddress.Length == 0 )
					{
						continue;
					}
					//already added device
					if ( t2.sysOID != t1.sysOID || t2.sysDescr != t1.sysDescr || t2.sysName != t1.sysName
						|| t2.sysLocation != t1.sysLocation || t2.hrDeviceDescr != t1.hrDeviceDescr
						|| t2.ipv4Address != t1.ipv4Address || t2.ipv6Address != t1.ipv6Address 
						|| t2.port != t1.port )
					{
						// A clone of the saved entry takes the latest network fields from the
						// search result and keeps its credentials, then replaces the saved entry
						// at index j.
						PRINT_SETTING t3 = t2.Clone( );
						{
							t3.sysOID = t1.sysOID;
							t3.sysDescr = t1.sysDescr;
							t3.sysName = t1.sysName;
							t3.sysLocation = t1.sysLocation;
							t3.hrDeviceDescr = t1.hrDeviceDescr;
							t3.ipv4Address = t1.ipv4Address;
							t3.ipv6Address = t1.ipv6Address;
							t3.port = t1.port;
							// After a successful replace, the cached connection for the old widget
							// list URL is removed and the temp folder named after the MAC is
							// deleted, so stale data is not reused.
							if ( PrinterData.Replace( t3, j ) )
							{
								string ipConnected = string.Empty;
								string ipPort = string.Empty;
								ipPort = Utilities.PreparePortStringForUrl(t1.port);
								if(String.IsNullOrEmpty(t1.ipv4Address) && String.IsNullOrEmpty(t1.ipv6Address))
								{
									// Throws when the search entry has no address of either
									// family.
									throw new ClonerMetro.HandleException.Exceptions.InvalidURLException();
								}
								if (String.IsNullOrEmpty(t1.ipv6Address) == false ||
									String.IsNullOrEmpty(t2.ipv6Address) == false)
								{
									string tempIPv6Address = string.Empty;
									if (String.IsNullOrEmpty(t1.ipv6Address) == false)
									{
										tempIPv6Address = GetIPTypeUrl.GetIpTypeUrl(t1.ipv6Address, true);
									}
									else
									{
										tempIPv6Address = GetIPTypeUrl.GetIpTypeUrl(t2.ipv6Address, true);
									}
									if (tempIPv6Address.Contains("http://"))
									{
										ipConnected = tempIPv6Address + ipPort + AppSetting.PRINTER_INFO_FILE_PATH + AppSetting.PRINTER_INFO_WIDGET_LIST;
									}
									else
									{
										ipConnected = "http://" + tempIPv6Address + ipPort + AppSetting.PRINTER_INFO_FILE_PATH + AppSetting.PRINTER_INFO_WIDGET_LIST;
									}
								}
								else if (String.IsNullOrEmpty(t1.ipv4Address) == false ||
									String.IsNullOrEmpty(t2.ipv4Address) == false)
								{
									string tempIPv4Address = string.Empty;
									if (String.IsNullOrEmpty(t1.ipv4Address) == false)
									{
										tempIPv4Address = GetIPTypeUrl.GetIpTypeUrl(t1.ipv4Address, true);
									}
									else
									{
										tempIPv4Address = GetIPTypeUrl.GetIpTypeUrl(t2.ipv4Address, true);
									}
									if (tempIPv4Address.Contains("http://"))
									{
										ipConnected = tempIPv4Address + ipPort + AppSetting.PRINTER_INFO_FILE_PATH + AppSetting.PRINTER_INFO_WIDGET_LIST;
									}
									else
									{
										ipConnected = "http://" + tempIPv4Address + ipPort + AppSetting.PRINTER_INFO_FILE_PATH + AppSetting.PRINTER_INFO_WIDGET_LIST;
                                    }
								}
								ClonerMetro.Common.Downloader.ServersConnected.RemoveServerConnectionInfo(ipConnected, null, null);

								if (System.IO.Directory.Exists( System.IO.Path.Combine(AppSetting.gsTempAppDataFolder, t1.macAddress) ))
								{
									System.IO.Directory.Delete( System.IO.Path.Combine(AppSetting.gsTempAppDataFolder, t1.macAddress), true );
                                }
							}
						}
					}
				}
			}
		}


		private void UpdateSearchResult( )
		{
			string sText = Localize.GetLocalize("IDS_DLG_ADD_PRINTER_BUTTON_ADD");
			EventHandler _eventHandler_AddPrinter = null;
			// Visits every row slot. Slots past the end of the list are hidden and moved to the
			// origin but kept for reuse.
			for ( int i = 0; i < nMAX_RESULT_ITEM; i++ )
			{
				if ( i >= gCurrentSearchPrinterList.Count( ) )
				{
					if ( mDetail_Name [ i ] != null )
					{
						mDetail_Name [ i ].Hide( );
						mDetail_Name [ i ].Location = new Point( 0, 0 );
					}
					if ( mDetail_Model [ i ] != null )
					{
						mDetail_Model [ i ].Hide( );
						mDetail_Model [ i ].Location = new Point( 0, 0 );
					}
					if ( mDetail_IP [ i ] != null )
					{
						mDetail_IP [ i ].Hide( );
						mDetail_IP [ i ].Location = new Point( 0, 0 );
					}
					if ( mDetail_Add [ i ] != null )
					{
						mDetail_Add [ i ].Hide( );
						mDetail_Add [ i ].Location = new Point( 0, 0 );
					}
					continue;
				}

				// The four controls of a row are created together, so a null name label means the
				// whole row is new. One click handler is shared by all Add buttons created in this
				// call.
				if ( mDetail_Name [ i ] == null )
				{
					mDetail_Name [ i ] = new Label( );
					mDetail_Name [ i ].AutoSize = false;
					mDetail_Name[ i ].Font = new Font( "Museo Sans For Torritix", 12f );
					mPanel.Controls.Add( mDetail_Name [ i ] );

					mDetail_Model [ i ] = new Label( );
					mDetail_Model [ i ].AutoSize = false;
					mDetail_Model[ i ].Font = new Font( "Museo Sans For Torritix", 12f );
					mPanel.Controls.Add( mDetail_Model [ i ] );

					mDetail_IP [ i ] = new Label( );
					mDetail_IP [ i ].AutoSize = false;
					mDetail_IP[ i ].Font = new Font( "Museo Sans For Torritix", 12f );
					mPanel.Controls.Add( mDetail_IP [ i ] );

					mDetail_Add [ i ] = new ButtonMetro( );
					mDetail_Add [ i ].Text = sText;
					mDetail_Add [ i ].TabStop = false;
					mDetail_Add[ i ].Font = new Font( "Museo Sans For Torritix", 10f );
					mPanel.Controls.Add( mDetail_Add [ i ] );

					if ( _eventHandler_AddPrinter == null )
					{
						_eventHandler_AddPrinter = new EventHandler( AddPrinterClickHandle );
					}

					mDetail_Add [ i ].Click += _eventHandler_AddPrinter;
				}
				// Columns line up with the header labels: x is the header X minus mPanel X, and
				// width reaches to the next header. Row 2 gets y = 20 + 2*60 = 140, and the name
				// column x = 95 - 100 = -5 with width 295 - 95 = 200.
				mDetail_Name[ i ].Location = new Point(lable_PrinterName.Location.X - mPanel.Location.X, _DETAIL_TOP_GAP + i * 60);
				mDetail_Name[ i ].Size = new Size(label_ModelNumber.Location.X - lable_PrinterName.Location.X, _DETAIL_EDIT_HEIGHT);
				ClonerMetro.Common.ManagerFont.ApplyFont( "Museo Sans For Torritix", mDetail_Name [ i ]);
				mDetail_Name [ i ].ForeColor = Color.FromArgb( 68, 68, 68 );
				mDetail_Name [ i ].Show( );
				mDetail_Name [ i ].Text = gCurrentSearchPrinterList [ i ].sysName;

				mDetail_Model[ i ].Location = new Point(label_ModelNumber.Location.X - mPanel.Location.X, _DETAIL_TOP_GAP + i * 60);
				mDetail_Model[ i ].Size = new Size(label_IPAddress.Location.X - label_ModelNumber.Location.X, _DETAIL_EDIT_HEIGHT);
				ClonerMetro.Common.ManagerFont.ApplyFont( "Museo Sans For Torritix", mDetail_Model [ i ]);
				mDetail_Model [ i ].ForeColor = Color.FromArgb( 68, 68, 68 );
				mDetail_Model [ i ].Show( );
				// sysDescr is shown when present; otherwise hrDeviceDescr is used.
				if ( gCurrentSearchPrinterList [ i ].sysDescr.Length > 0 )
				{
					mDetail_Model [ i ].Text = gCurrentSearchPrinterList [ i ].sysDescr;
				}
				else
				{
					mDetail_Model [ i ].Text = gCurrentSearchPrinterList [ i ].hrDeviceDescr;
				}

				string sIP = gCurrentSearchPrinterList [ i ].ipv4Address;
				if ( sIP.Length == 0 )
				{
					sIP = gCurrentSearchPrinterList [ i ].ipv6Address;
				}

				mDetail_IP[ i ].Location = new Point(label_IPAddress.Location.X - mPanel.Location.X, _DETAIL_TOP_GAP + i * 60);
				mDetail_IP[ i ].Size = new Size(btn_AddSample.Location.X - label_IPAddress.Location.X, _DETAIL_EDIT_HEIGHT);
				ClonerMetro.Common.ManagerFont.ApplyFont( "Museo Sans For Torritix", mDetail_IP [ i ]);
				mDetail_IP [ i ].ForeColor = Color.FromArgb( 68, 68, 68 );
				mDetail_IP [ i ].Show( );
				mDetail_IP [ i ].Text =  sIP + ( !string.IsNullOrEmpty( gCurrentSearchPrinterList [ i ].port ) ? ( ":" + gCurrentSearchPrinterList [ i ].port ) : string.Empty );
				// The hidden btn_AddSample gives the button's column and size; the button sits 4
				// px above its row.
				mDetail_Add[ i ].Location = new Point(btn_AddSample.Location.X - mPanel.Location.X, _DETAIL_TOP_GAP + i * 60 - 4);
				mDetail_Add[ i ].Size = btn_AddSample.Size;
				ClonerMetro.Common.ManagerFont.ApplyFont("Museo Sans For Torritix", mDetail_Add[i]);

				mDetail_Add [ i ].ForeColor = Color.FromArgb( 255, 255, 255 );
				mDetail_Add [ i ].FlatStyle = FlatStyle.Flat;
				mDetail_Add [ i ].FlatAppearance.BorderSize = 0;
				mDetail_Add [ i ].BackColor = Color.FromArgb( 42, 172, 233 );
				mDetail_Add [ i ].Show( );

				// Printers already saved, on any port, cannot be added again from their row.
				if ( gCurrentSearchPrinterList [ i ].status == AddStatus.ALREADY_ADDED ||
					gCurrentSearchPrinterList [ i ].status == AddStatus.ALREADY_ADDED_PORT_DIFFERENCE )
				{
					mDetail_Add [ i ].Enabled = false;
				}
				else
				{
					mDetail_Add [ i ].Enabled = true;
				}
			}

		}

		private void AddPrinterClickHandle( object sender, EventArgs e )
		{
			// The saved-printer limit is checked before anything else is done.
			if ( PrinterData.gPrinterList.Count( ) >= AppSetting.gAppSetting.bMaxNum_SupportPrinter )
			{
				MainForm.DisplayMessage( APP_ERROR.APP_ERR_PRINTER_MAX );
				return;
			}

			// The row is found by comparing the sender with each Add button; an unknown sender
			// leaves -1 and the handler returns.
			itemIndex = -1;
			if ( sender == null )
			{
				return;
			}
			for ( int i = 0; i < gCurrentSearchPrinterList.Count( ); i++ )
			{
				if ( sender == mDetail_Add [ i ] )
				{
					itemIndex = i;
					break;
				}
			}

			if ( itemIndex < 0 )
			{
				return;
			}

			mPanel.Controls.Add( pnAddPrinter );

			pnAddPrinter.Visible = true;
			// The form is pre-filled with the default user name, an empty passcode and Remember
			// unchecked.
			txt_ID.Text = AppSetting.gsDefaultUsername;
			txt_passcode.Text = "";

			txt_ID.Focus();
			txt_passcode.Focus( );
			txt_ID.Focus( );

			chk_SavePasscode.Checked = false;

			txt_ID.WaterMarkText = Localize.GetLocalize("IDS_DLG_PASSCODE_TXT_ID");
			txt_passcode.WaterMarkText = Localize.GetLocalize("IDS_DLG_PASSCODE_TXT_PASSCODE");

			txt_passcode.PasswordChar = '*';

			// The popup is 143 px high, half is 71, and x is always the button x + 119. When the
			// button centre is above 71 the popup top is button y - 10. When it is within 71 of
			// mPanel's bottom the top is y - 98, otherwise y - 54. Row 0 has y 16, centre 37, so
			// the popup top is 6.
			if ( ( mDetail_Add [ itemIndex ].Height / 2 + mDetail_Add [ itemIndex ].Location.Y ) < pnAddPrinter.Height / 2 )
			{
				pnAddPrinter.Location = new Point( mDetail_Add [ itemIndex ].Location.X + 119,
												  mDetail_Add [ itemIndex ].Location.Y - 10 );
				pnArrow.Location = new Point( mDetail_Add [ itemIndex ].Location.X + 112, mDetail_Add [ itemIndex ].Location.Y );
				pnArrow.Show( );
				pnAddPrinter.Show( );
			}

			else if ( ( mPanel.Height - ( mDetail_Add [ itemIndex ].Location.Y + ( mDetail_Add [ itemIndex ].Height ) / 2 ) ) < ( pnAddPrinter.Height / 2 ) )
			{
				pnAddPrinter.Location = new Point( mDetail_Add [ itemIndex ].Location.X + 119,
				  mDetail_Add [ itemIndex ].Location.Y - 142 + 44 );
				pnArrow.Location = new Point( mDetail_Add [ itemIndex ].Location.X + 112, mDetail_Add [ itemIndex ].Location.Y );
				pnArrow.Show( );
				pnAddPrinter.Show( );
			}

			else
			{
				pnAddPrinter.Location = new Point( mDetail_Add [ itemIndex ].Location.X + 119,
				  mDetail_Add [ itemIndex ].Location.Y - 71 + 17 );

				pnArrow.Location = new Point( mDetail_Add [ itemIndex ].Location.X + 112, mDetail_Add [ itemIndex ].Location.Y );
				pnArrow.Show( );
				pnAddPrinter.Show( );
			}
		}

		[SecurityPermission( SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode )]
		protected override bool ProcessCmdKey( ref Message msg, Keys keyData )
		{
			// Escape closes the form, which goes through the FormClosing confirmation; the key is
			// still passed on to the base handler.
			if ( keyData == Keys.Escape )
			{
				Close( );
			}
			return base.ProcessCmdKey( ref msg, keyData );
		}

		private void pnAddPrinter_Paint( object sender, PaintEventArgs e )
		{
			// Captions are re-read from localization on every paint of the popup, and the window
			// title is set from sWindowsTitle.
			string sText = Localize.GetLocalize("IDS_DLG_PASSCODE_CHK_SAVE_PASSCODE");
			chk_SavePasscode.Text = sText;
			sText = Localize.GetLocalize("IDS_CANCEL");
			btn_cancel.Text = sText;
			sText = Localize.GetLocalize("IDS_OK");
			btn_OK.Text = sText;
			this.Text = sWindowsTitle;
		}

		private void btn_OK_Click( object sender, EventArgs e )
		{
			Trace.WriteLine("BEGIN ADD PRINTER");
			// Saves this form's own cert_* fields for url when url is set; the values typed in the
			// popup are applied to the item below.
			if ( string.IsNullOrEmpty( url ) == false )
			{
				ClonerMetro.Common.SaveIdPasscode.SaveInfoIdPasscode( url,
																	 cert_id, cert_pass,
																	 cert_bSavePass );
			}

			// A clone of the chosen row takes the trimmed ID, the passcode and the Remember flag.
			item = gCurrentSearchPrinterList[ itemIndex ].Clone( );
			item.cert_id = txt_ID.Text.Trim();
			item.cert_bSavePass = chk_SavePasscode.Checked;
			item.cert_pass = txt_passcode.Text;

			// Registered with the full passcode before it may be cleared below, so the connection
			// can use it even when it is not saved.
			if ( string.IsNullOrEmpty( item.ipv4Address ) == false )
			{
				ClonerMetro.Common.Downloader.ServersConnected.AddServerConnectionInfo( item.ipv4Address, item.cert_id, item.cert_pass, true );
			}
			else if ( string.IsNullOrEmpty( item.ipv6Address ) == false )
			{
				string _tempIPv6 = "["+ item.ipv6Address + "]";
				ClonerMetro.Common.Downloader.ServersConnected.AddServerConnectionInfo( _tempIPv6, item.cert_id, item.cert_pass, true );
			}

			// Without Remember, the passcode is not kept in the stored item.
			if (chk_SavePasscode.Checked == false)
			{
				item.cert_pass = string.Empty;
			}

			Trace.WriteLine(string.Format("Printer Name: {0} - IP: {1}", item.sysName, (string.IsNullOrEmpty(item.ipv4Address) ? item.ipv6Address : item.ipv4Address)));
			// Only NEW_PRINTER entries are appended; they are marked ALREADY_ADDED first so that
			// their row disables on refresh.
			if (item.status == AddStatus.NEW_PRINTER)
			{
				item.status = AddStatus.ALREADY_ADDED;
				PrinterData.AppendItem( item );
			}
			Trace.WriteLine("Add printer successful.");
			Trace.WriteLine("END ADD PRINTER");

			// Written back so UpdateSearchResult sees the new status.
			gCurrentSearchPrinterList[ itemIndex ] = item;
			pnAddPrinter.Visible = false;
			pnArrow.Visible = false;
			UpdateSearchResult( );
		}

		private void btn_cancel_Click( object sender, EventArgs e )
		{
			// Marks the static item, not the list entry, and hides the popup and its arrow.
			item.status = AddStatus.ADD_ERROR;
			pnAddPrinter.Visible = false;
			pnArrow.Visible = false;
		}

		/// <summary>
		/// The mouse handlers swap the button images for hover, press and normal states and repaint
		/// at once.
		/// </summary>
		private void btn_Search_MouseEnter( object sender, EventArgs e )
		{
			btn_Search.BackgroundImage = Resources.Search_hover;
			btn_Search.Refresh( );
		}

		private void btn_Search_MouseLeave( object sender, EventArgs e )
		{
			btn_Search.BackgroundImage = Resources.Search_Normal;
			btn_Search.Refresh( );
		}
		private void btn_Search_MouseDown( object sender, MouseEventArgs e )
		{
			btn_Search.BackgroundImage = Resources.Search_focus;
			btn_Search.Refresh( );
		}

		private void btn_Back_MouseEnter( object sender, EventArgs e )
		{
			btn_Back.BackgroundImage = Resources.Back_hover;
			// Keeps the flat button's hover background transparent so only the image changes.
			btn_Back.FlatAppearance.MouseOverBackColor = Color.Transparent;
			btn_Back.Refresh( );
		}

		private void btn_Back_MouseLeave( object sender, EventArgs e )
		{
			btn_Back.BackgroundImage = Resources.Back_normal;
			btn_Back.Refresh( );
		}

		private void btn_Back_MouseDown( object sender, MouseEventArgs e )
		{
			btn_Back.BackgroundImage = Resources.Back_focus;
			btn_Back.Refresh( );
		}



		private void DlgAddPrinter_Move( object sender, EventArgs e )
		{
			// Raises MoveForm with the new location only after Load has run.
			if ( !isLoad )
			{
				this.MoveForm( this.Location );
			}
		}

		private void DlgAddPrinter_Activated(object sender, EventArgs e)
		{
			// The keyboard hook is set while this form is active and removed on deactivation and
			// in Dispose.
			KBHook.SetWindowsHookEx();
		}

		private void DlgAddPrinter_Deactivate(object sender, EventArgs e)
		{
			KBHook.UnhookWindowsHookEx();
		}

		protected override void Dispose( bool disposing )
		{
			if ( disposing && ( components != null ) )
			{
				components.Dispose( );
			}
			// Unhooks even when disposing is false.
			KBHook.UnhookWindowsHookEx();
			base.Dispose( disposing );
		}

		/// <summary>
		/// Builds the layout that UpdateSearchResult reads at run time: the header labels define
		/// the columns, and btn_AddSample is a hidden template for the Add buttons. pnAddPrinter
		/// and pnArrow sit hidden inside mPanel, and AcceptButton makes Enter start a manual
		/// lookup.
		/// </summary>
		private void InitializeComponent( )
		{
			components = new System.ComponentModel.Container( );
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( DlgAddPrinter ) );
			labelTitle = new Label( );
			labelSubTitle = new Label( );
			txtManualAddress = new TextBox( );
			mPanel = new ClonerMetro.MetroControlManagement.Controls.MetroPanel( );
			pnAddPrinter = new ClonerMetro.MetroControlManagement.Controls.MetroPanel( );
			chk_SavePasscode = new ClonerMetro.MetroControlManagement.CheckboxMetro( );
			btn_OK = new Button( );
			btn_cancel = new Button( );
			pnPasscode = new ClonerMetro.MetroControlManagement.Controls.MetroPanel( );
			txt_passcode = new WatermarkTextBox( );
			pnUserId = new ClonerMetro.MetroControlManagement.Controls.MetroPanel( );
			txt_ID = new WatermarkTextBox( );
			pnArrow = new Panel( );
			pictureBox1 = new PictureBox( );
			label_PrinterErrorMessage = new Label( );
			label_ModelNumber = new Label( );
			label_IPAddress = new Label( );
			metroPanel4 = new ClonerMetro.MetroControlManagement.Controls.MetroPanel( );
			lable_PrinterName = new Label( );
			timerSearch = new System.Windows.Forms.Timer( components );
			timer_AddManual = new System.Windows.Forms.Timer( components );
			metroPanel1 = new ClonerMetro.MetroControlManagement.Controls.MetroPanel( );
			btn_Search = new Button( );
			btn_Back = new Button( );
			btn_AddSample = new ButtonMetro( );
			pnTextSearch = new ClonerMetro.MetroControlManagement.Controls.MetroPanel( );
			mPanel.SuspendLayout( );
			pnAddPrinter.SuspendLayout( );
			pnPasscode.SuspendLayout( );
			pnUserId.SuspendLayout( );
			pnArrow.SuspendLayout( );
			( (System.ComponentModel.ISupportInitialize)pictureBox1 ).BeginInit( );
			pnTextSearch.SuspendLayout( );
			this.SuspendLayout( );
			// 
			// labelTitle
			// 
			labelTitle.AutoSize = true;
			labelTitle.Font = new Font( "Microsoft Sans Serif", 36F, FontStyle.Regular, GraphicsUnit.Point, 0 );
			labelTitle.ForeColor = Color.FromArgb( 204, 204, 204 );
			labelTitle.Location = new Point( 89, 49 );
			labelTitle.Name = "labelTitle";
			labelTitle.Size = new Size( 626, 55 );
			labelTitle.TabIndex = 5;
			labelTitle.Text = "App Manager - Torritix 2665dnf";
			// 
			// labelSubTitle
			// 
			labelSubTitle.AutoSize = true;
			labelSubTitle.Font = new Font( "Microsoft Sans Serif", 22F, FontStyle.Regular, GraphicsUnit.Point, 0 );
			labelSubTitle.ForeColor = Color.FromArgb( 42, 172, 233 );
			labelSubTitle.Location = new Point( 93, 123 );
			labelSubTitle.Name = "labelSubTitle";
			labelSubTitle.Size = new Size( 166, 36 );
			labelSubTitle.TabIndex = 10;
			labelSubTitle.Text = "Add Printer";
			labelSubTitle.TextAlign = ContentAlignment.MiddleLeft;
			// 
			// txtManualAddress
			// 
			txtManualAddress.BorderStyle = BorderStyle.None;
			txtManualAddress.Font = new Font( "Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, 0 );
			txtManualAddress.ForeColor = Color.FromArgb( 68, 68, 68 );
			txtManualAddress.Location = new Point( 5, 4 );
			txtManualAddress.MaxLength = 50;
			txtManualAddress.Name = "txtManualAddress";
			txtManualAddress.Size = new Size( 296, 19 );
			txtManualAddress.TabIndex = 12;
			// 
			// mPanel
			// 
			mPanel.AutoScroll = true;
			mPanel.BackgroundImage = (Image)resources.GetObject( "mPanel.BackgroundImage" );
			mPanel.BorderColor = Color.FromArgb( 238, 238, 238 );
			mPanel.BorderSize = 0;
			mPanel.Controls.Add( pnAddPrinter );
			mPanel.Controls.Add( pnArrow );
			mPanel.Controls.Add( label_PrinterErrorMessage );
			mPanel.Cursor = Cursors.Arrow;
			mPanel.CustomBackground = false;
			mPanel.HorizontalScrollbar = false;
			mPanel.HorizontalScrollbarBarColor = true;
			mPanel.HorizontalScrollbarHighlightOnWheel = false;
			mPanel.HorizontalScrollbarSize = 10;
			mPanel.IsBorder = false;
			mPanel.Location = new Point( 100, 226 );
			mPanel.Name = "mPanel";
			mPanel.Size = new Size( 1120, 484 );
			mPanel.Style = MetroColorStyle.Blue;
			mPanel.StyleManager = null;
			mPanel.TabIndex = 0;
			mPanel.Theme = MetroThemeStyle.Light;
			mPanel.VerticalScrollbar = true;
			mPanel.VerticalScrollbarBarColor = true;
			mPanel.VerticalScrollbarHighlightOnWheel = false;
			mPanel.VerticalScrollbarSize = 16;
			// 
			// pnAddPrinter
			// 
			pnAddPrinter.BorderColor = Color.FromArgb( 238, 238, 238 );
			pnAddPrinter.BorderSize = 2;
			pnAddPrinter.Controls.Add( chk_SavePasscode );
			pnAddPrinter.Controls.Add( btn_OK );
			pnAddPrinter.Controls.Add( btn_cancel );
			pnAddPrinter.Controls.Add( pnPasscode );
			pnAddPrinter.Controls.Add( pnUserId );
			pnAddPrinter.CustomBackground = false;
			pnAddPrinter.HorizontalScrollbar = false;
			pnAddPrinter.HorizontalScrollbarBarColor = true;
			pnAddPrinter.HorizontalScrollbarHighlightOnWheel = false;
			pnAddPrinter.HorizontalScrollbarSize = 10;
			pnAddPrinter.IsBorder = true;
			pnAddPrinter.Location = new Point( 759, 55 );
			pnAddPrinter.Name = "pnAddPrinter";
			pnAddPrinter.Size = new Size( 335, 143 );
			pnAddPrinter.Style = MetroColorStyle.Blue;
			pnAddPrinter.StyleManager = null;
			pnAddPrinter.TabIndex = 23;
			pnAddPrinter.Theme = MetroThemeStyle.Light;
			pnAddPrinter.VerticalScrollbar = false;
			pnAddPrinter.VerticalScrollbarBarColor = true;
			pnAddPrinter.VerticalScrollbarHighlightOnWheel = false;
			pnAddPrinter.VerticalScrollbarSize = 10;
			pnAddPrinter.Visible = false;
			// 
			// chk_SavePasscode
			// 
			chk_SavePasscode.AutoSize = true;
			chk_SavePasscode.Font = new Font( "Microsoft Sans Serif", 10F, FontStyle.Regular, GraphicsUnit.Point, 0 );
			chk_SavePasscode.ForeColor = Color.FromArgb( 204, 204, 204 );
			chk_SavePasscode.Location = new Point( 10, 73 );
			chk_SavePasscode.Name = "chk_SavePasscode";
			chk_SavePasscode.Size = new Size( 158, 23 );
			chk_SavePasscode.TabIndex = 2;
			chk_SavePasscode.Text = "Remember passcode";
			chk_SavePasscode.TypeCheckbox = ClonerMetro.MetroControlManagement.CheckboxMetro.TypeCheckBox.TypeInputPasscode;
			chk_SavePasscode.UseVisualStyleBackColor = true;
			// 
			// btn_OK
			// 
			btn_OK.BackColor = Color.FromArgb( 42, 172, 233 );
			btn_OK.FlatAppearance.BorderSize = 0;
			btn_OK.FlatStyle = FlatStyle.Flat;
			btn_OK.Font = new Font( "Microsoft Sans Serif", 10F, FontStyle.Regular, GraphicsUnit.Point, 0 );
			btn_OK.ForeColor = Color.White;
			btn_OK.Location = new Point( 200, 98 );
			btn_OK.Name = "btn_OK";
			btn_OK.Size = new Size( 120, 34 );
			btn_OK.TabIndex = 3;
			btn_OK.Text = "OK";
			btn_OK.UseVisualStyleBackColor = false;
			btn_OK.Click += new EventHandler( btn_OK_Click );
			// 
			// btn_cancel
			// 
			btn_cancel.BackColor = Color.FromArgb( 42, 172, 233 );
			btn_cancel.FlatAppearance.BorderSize = 0;
			btn_cancel.FlatStyle = FlatStyle.Flat;
			btn_cancel.Font = new Font( "Microsoft Sans Serif", 10F, FontStyle.Regular, GraphicsUnit.Point, 0 );
			btn_cancel.ForeColor = Color.White;
			btn_cancel.Location = new Point( 63, 98 );
			btn_cancel.Name = "btn_cancel";
			btn_cancel.Size = new Size( 120, 34 );
			btn_cancel.TabIndex = 4;
			btn_cancel.Text = "Cancel";
			btn_cancel.UseVisualStyleBackColor = false;
			btn_cancel.Click += new EventHandler( btn_cancel_Click );
			// 
			// pnPasscode
			// 
			pnPasscode.BorderColor = Color.FromArgb( 204, 204, 204 );
			pnPasscode.BorderSize = 1;
			pnPasscode.Controls.Add( txt_passcode );
			pnPasscode.CustomBackground = false;
			pnPasscode.HorizontalScrollbar = false;
			pnPasscode.HorizontalScrollbarBarColor = true;
			pnPasscode.HorizontalScrollbarHighlightOnWheel = false;
			pnPasscode.HorizontalScrollbarSize = 10;
			pnPasscode.IsBorder = true;
			pnPasscode.Location = new Point( 9, 42 );
			pnPasscode.Name = "pnPasscode";
			pnPasscode.Size = new Size( 311, 24 );
			pnPasscode.Style = MetroColorStyle.Blue;
			pnPasscode.StyleManager = null;
			pnPasscode.TabIndex = 1;
			pnPasscode.Theme = MetroThemeStyle.Light;
			pnPasscode.VerticalScrollbar = false;
			pnPasscode.VerticalScrollbarBarColor = true;
			pnPasscode.VerticalScrollbarHighlightOnWheel = false;
			pnPasscode.VerticalScrollbarSize = 10;
			// 
			// txt_passcode
			// 
			txt_passcode.BackColor = Color.White;
			txt_passcode.BorderStyle = BorderStyle.None;
			txt_passcode.Font = new Font( "Microsoft Sans Serif", 10F, FontStyle.Italic, GraphicsUnit.Point, 0 );
			txt_passcode.ForeColor = Color.FromArgb( 68, 68, 68 );
			txt_passcode.Location = new Point( 3, 4 );
			txt_passcode.MaxLength = 50;
			txt_passcode.Name = "txt_passcode";
			txt_passcode.Size = new Size( 305, 16 );
			txt_passcode.TabIndex = 0;
			txt_passcode.WaterMarkColor = Color.FromArgb( 238, 238, 238 );
			txt_passcode.WaterMarkText = "Enter passcode";
			// 
			// pnUserId
			// 
			pnUserId.BorderColor = Color.FromArgb( 204, 204, 204 );
			pnUserId.BorderSize = 1;
			pnUserId.Controls.Add( txt_ID );
			pnUserId.CustomBackground = false;
			pnUserId.HorizontalScrollbar = false;
			pnUserId.HorizontalScrollbarBarColor = true;
			pnUserId.HorizontalScrollbarHighlightOnWheel = false;
			pnUserId.HorizontalScrollbarSize = 10;
			pnUserId.IsBorder = true;
			pnUserId.Location = new Point( 9, 9 );
			pnUserId.Name = "pnUserId";
			pnUserId.Size = new Size( 311, 24 );
			pnUserId.Style = MetroColorStyle.Blue;
			pnUserId.StyleManager = null;
			pnUserId.TabIndex = 0;
			pnUserId.Theme = MetroThemeStyle.Light;
			pnUserId.VerticalScrollbar = false;
			pnUserId.VerticalScrollbarBarColor = true;
			pnUserId.VerticalScrollbarHighlightOnWheel = false;
			pnUserId.VerticalScrollbarSize = 10;
			// 
			// txt_ID
			// 
			txt_ID.BackColor = Color.White;
			txt_ID.BorderStyle = BorderStyle.None;
			txt_ID.Font = new Font( "Microsoft Sans Serif", 10F, FontStyle.Italic, GraphicsUnit.Point, 0 );
			txt_ID.ForeColor = Color.FromArgb( 68, 68, 68 );
			txt_ID.Location = new Point( 2, 4 );
			txt_ID.MaxLength = 50;
			txt_ID.Name = "txt_ID";
			txt_ID.Size = new Size( 306, 16 );
			txt_ID.TabIndex = 0;
			txt_ID.WaterMarkColor = Color.FromArgb( 238, 238, 238 );
			txt_ID.WaterMarkText = "Enter ID";
			// 
			// pnArrow
			// 
			pnArrow.Controls.Add( pictureBox1 );
			pnArrow.Location = new Point( 658, 130 );
			pnArrow.Name = "pnArrow";
			pnArrow.Size = new Size( 11, 34 );
			pnArrow.TabIndex = 22;
			pnArrow.Visible = false;
			// 
			// pictureBox1
			// 
			pictureBox1.BackgroundImage = (Image)resources.GetObject( "pictureBox1.BackgroundImage" );
			pictureBox1.BackgroundImageLayout = ImageLayout.Center;
			pictureBox1.Location = new Point( 0, 0 );
			pictureBox1.Name = "pictureBox1";
			pictureBox1.Size = new Size( 10, 34 );
			pictureBox1.TabIndex = 21;
			pictureBox1.TabStop = false;
			// 
			// label_PrinterErrorMessage
			// 
			label_PrinterErrorMessage.AutoSize = true;
			label_PrinterErrorMessage.Font = new Font( "Microsoft Sans Serif", 10F, FontStyle.Regular, GraphicsUnit.Point, 0 );
			label_PrinterErrorMessage.ForeColor = Color.FromArgb( 68, 68, 68 );
			label_PrinterErrorMessage.Location = new Point( 450, 217 );
			label_PrinterErrorMessage.Name = "label_PrinterErrorMessage";
			label_PrinterErrorMessage.Size = new Size( 177, 17 );
			label_PrinterErrorMessage.TabIndex = 19;
			label_PrinterErrorMessage.Text = "label_PrinterErrorMessage";
			label_PrinterErrorMessage.Visible = false;
			// 
			// label_ModelNumber
			// 
			label_ModelNumber.AutoSize = true;
			label_ModelNumber.Font = new Font( "Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, 0 );
			label_ModelNumber.ForeColor = Color.FromArgb( 68, 68, 68 );
			label_ModelNumber.Location = new Point( 295, 196 );
			label_ModelNumber.Name = "label_ModelNumber";
			label_ModelNumber.Size = new Size( 112, 20 );
			label_ModelNumber.TabIndex = 15;
			label_ModelNumber.Text = "Model Number";
			// 
			// label_IPAddress
			// 
			label_IPAddress.AutoSize = true;
			label_IPAddress.Font = new Font( "Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, 0 );
			label_IPAddress.ForeColor = Color.FromArgb( 68, 68, 68 );
			label_IPAddress.Location = new Point( 535, 196 );
			label_IPAddress.Name = "label_IPAddress";
			label_IPAddress.Size = new Size( 86, 20 );
			label_IPAddress.TabIndex = 16;
			label_IPAddress.Text = "Ip Address";
			// 
			// metroPanel4
			// 
			metroPanel4.BackColor = Color.FromArgb( 238, 238, 238 );
			metroPanel4.BorderColor = Color.FromArgb( 238, 238, 238 );
			metroPanel4.BorderSize = 0;
			metroPanel4.CustomBackground = true;
			metroPanel4.HorizontalScrollbar = false;
			metroPanel4.HorizontalScrollbarBarColor = true;
			metroPanel4.HorizontalScrollbarHighlightOnWheel = false;
			metroPanel4.HorizontalScrollbarSize = 10;
			metroPanel4.IsBorder = false;
			metroPanel4.Location = new Point( 100, 172 );
			metroPanel4.Name = "metroPanel4";
			metroPanel4.Size = new Size( 520, 3 );
			metroPanel4.Style = MetroColorStyle.Blue;
			metroPanel4.StyleManager = null;
			metroPanel4.TabIndex = 20;
			metroPanel4.Theme = MetroThemeStyle.Light;
			metroPanel4.VerticalScrollbar = false;
			metroPanel4.VerticalScrollbarBarColor = true;
			metroPanel4.VerticalScrollbarHighlightOnWheel = false;
			metroPanel4.VerticalScrollbarSize = 10;
			// 
			// lable_PrinterName
			// 
			lable_PrinterName.AutoSize = true;
			lable_PrinterName.Font = new Font( "Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, 0 );
			lable_PrinterName.ForeColor = Color.FromArgb( 68, 68, 68 );
			lable_PrinterName.Location = new Point( 95, 196 );
			lable_PrinterName.Name = "lable_PrinterName";
			lable_PrinterName.Size = new Size( 101, 20 );
			lable_PrinterName.TabIndex = 21;
			lable_PrinterName.Text = "Printer Name";
			// 
			// timerSearch
			// 
			timerSearch.Tick += new EventHandler( timerSearch_Tick );
			// 
			// timer_AddManual
			// 
			timer_AddManual.Tick += new EventHandler( timer_AddManual_Tick );
			// 
			// metroPanel1
			// 
			metroPanel1.BackColor = Color.FromArgb( 238, 238, 238 );
			metroPanel1.BorderColor = Color.FromArgb( 238, 238, 238 );
			metroPanel1.BorderSize = 0;
			metroPanel1.CustomBackground = true;
			metroPanel1.HorizontalScrollbar = false;
			metroPanel1.HorizontalScrollbarBarColor = true;
			metroPanel1.HorizontalScrollbarHighlightOnWheel = false;
			metroPanel1.HorizontalScrollbarSize = 10;
			metroPanel1.IsBorder = false;
			metroPanel1.Location = new Point( 100, 220 );
			metroPanel1.Name = "metroPanel1";
			metroPanel1.Size = new Size( 1070, 3 );
			metroPanel1.Style = MetroColorStyle.Blue;
			metroPanel1.StyleManager = null;
			metroPanel1.TabIndex = 23;
			metroPanel1.Theme = MetroThemeStyle.Light;
			metroPanel1.VerticalScrollbar = false;
			metroPanel1.VerticalScrollbarBarColor = true;
			metroPanel1.VerticalScrollbarHighlightOnWheel = false;
			metroPanel1.VerticalScrollbarSize = 10;
			// 
			// btn_Search
			// 
			btn_Search.BackColor = Color.White;
			btn_Search.BackgroundImage = Resources.Search_Normal;
			btn_Search.BackgroundImageLayout = ImageLayout.Center;
			btn_Search.FlatAppearance.BorderSize = 0;
			btn_Search.FlatStyle = FlatStyle.Flat;
			btn_Search.ForeColor = Color.White;
			btn_Search.Location = new Point( 276, 137 );
			btn_Search.Name = "btn_Search";
			btn_Search.Size = new Size( 32, 32 );
			btn_Search.TabIndex = 9;
			btn_Search.UseVisualStyleBackColor = false;
			btn_Search.Click += new EventHandler( btn_Search_Click );
			btn_Search.MouseDown += new MouseEventHandler( btn_Search_MouseDown );
			btn_Search.MouseEnter += new EventHandler( btn_Search_MouseEnter );
			btn_Search.MouseLeave += new EventHandler( btn_Search_MouseLeave );
			// 
			// btn_Back
			// 
			btn_Back.BackgroundImage = Resources.Back_normal;
			btn_Back.BackgroundImageLayout = ImageLayout.Center;
			btn_Back.FlatAppearance.BorderSize = 0;
			btn_Back.FlatAppearance.MouseDownBackColor = Color.Transparent;
			btn_Back.FlatAppearance.MouseOverBackColor = Color.Transparent;
			btn_Back.FlatStyle = FlatStyle.Flat;
			btn_Back.ForeColor = SystemColors.Control;
			btn_Back.Location = new Point( 39, 129 );
			btn_Back.Name = "btn_Back";
			btn_Back.Size = new Size( 39, 39 );
			btn_Back.TabIndex = 9;
			btn_Back.TabStop = false;
			btn_Back.UseVisualStyleBackColor = false;
			btn_Back.Click += new EventHandler( btn_Back_Click );
			btn_Back.MouseDown += new MouseEventHandler( btn_Back_MouseDown );
			btn_Back.MouseEnter += new EventHandler( btn_Back_MouseEnter );
			btn_Back.MouseLeave += new EventHandler( btn_Back_MouseLeave );
			// 
			// btn_AddSample
			// 
			btn_AddSample.BackColor = Color.FromArgb( 42, 172, 233 );
			btn_AddSample.Font = new Font( "Microsoft Sans Serif", 10F, FontStyle.Regular, GraphicsUnit.Point, 0 );
			btn_AddSample.ForeColor = Color.White;
			btn_AddSample.Location = new Point( 730, 200 );
			btn_AddSample.Name = "btn_AddSample";
			btn_AddSample.Size = new Size( 100, 42 );
			btn_AddSample.TabIndex = 24;
			btn_AddSample.Text = "Add";
			btn_AddSample.TypeButton = ButtonMetro.TypeButtonEnum.Normal;
			btn_AddSample.UseVisualStyleBackColor = false;
			btn_AddSample.Visible = false;
			// 
			// pnTextSearch
			// 
			pnTextSearch.BorderColor = Color.FromArgb( 238, 238, 238 );
			pnTextSearch.BorderSize = 3;
			pnTextSearch.Controls.Add( txtManualAddress );
			pnTextSearch.CustomBackground = false;
			pnTextSearch.HorizontalScrollbar = false;
			pnTextSearch.HorizontalScrollbarBarColor = true;
			pnTextSearch.HorizontalScrollbarHighlightOnWheel = false;
			pnTextSearch.HorizontalScrollbarSize = 10;
			pnTextSearch.IsBorder = true;
			pnTextSearch.Location = new Point( 310, 140 );
			pnTextSearch.Name = "pnTextSearch";
			pnTextSearch.Size = new Size( 307, 29 );
			pnTextSearch.Style = MetroColorStyle.Blue;
			pnTextSearch.StyleManager = null;
			pnTextSearch.TabIndex = 25;
			pnTextSearch.Theme = MetroThemeStyle.Light;
			pnTextSearch.VerticalScrollbar = false;
			pnTextSearch.VerticalScrollbarBarColor = true;
			pnTextSearch.VerticalScrollbarHighlightOnWheel = false;
			pnTextSearch.VerticalScrollbarSize = 10;
			// 
			// DlgAddPrinter
			// 
			AcceptButton = btn_Search;
			this.AutoScaleMode = AutoScaleMode.None;
			this.ClientSize = new Size( 1280, 720 );
			this.Controls.Add( pnTextSearch );
			this.Controls.Add( btn_AddSample );
			this.Controls.Add( metroPanel1 );
			this.Controls.Add( btn_Search );
			this.Controls.Add( lable_PrinterName );
			this.Controls.Add( metroPanel4 );
			this.Controls.Add( label_IPAddress );
			this.Controls.Add( label_ModelNumber );
			this.Controls.Add( mPanel );
			this.Controls.Add( labelSubTitle );
			this.Controls.Add( btn_Back );
			this.Controls.Add( labelTitle );
			Icon = (System.Drawing.Icon)resources.GetObject( "$this.Icon" );
			Location = new Point( 0, 0 );
			MaximizeBox = false;
			this.Name = "DlgAddPrinter";
			Resizable = false;
			ShadowType = ClonerMetro.MetroControlManagement.Forms.ShadowType.None;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.Manual;
			Activated += new EventHandler( DlgAddPrinter_Activated );
			Deactivate += new EventHandler( DlgAddPrinter_Deactivate );
			FormClosing += new FormClosingEventHandler( DlgAddPrinter_FormClosing );
			Load += new EventHandler( DlgAddPrinter_Load );
			this.Move += new EventHandler( DlgAddPrinter_Move );
			mPanel.ResumeLayout( false );
			mPanel.PerformLayout( );
			pnAddPrinter.ResumeLayout( false );
			pnAddPrinter.PerformLayout( );
			pnPasscode.ResumeLayout( false );
			pnPasscode.PerformLayout( );
			pnUserId.ResumeLayout( false );
			pnUserId.PerformLayout( );
			pnArrow.ResumeLayout( false );
			( (System.ComponentModel.ISupportInitialize)pictureBox1 ).EndInit( );
			pnTextSearch.ResumeLayout( false );
			pnTextSearch.PerformLayout( );
			this.ResumeLayout( false );
			this.PerformLayout( );
		}

		/// <summary>
		/// Owns the two timers and is disposed in Dispose.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Label labelTitle;
		private Label labelSubTitle;
		private Button btn_Back;
		private TextBox txtManualAddress;
		private Label lable_PrinterName;
		private ClonerMetro.MetroControlManagement.Controls.MetroPanel mPanel;
		private Label label_PrinterErrorMessage;
		private Label label_ModelNumber;
		private Label label_IPAddress;
		private ClonerMetro.MetroControlManagement.Controls.MetroPanel metroPanel4;
		private Button btn_Search;
		private System.Windows.Forms.Timer timerSearch;
		private System.Windows.Forms.Timer timer_AddManual;
		private PictureBox pictureBox1;
		private Panel pnArrow;
		private ClonerMetro.MetroControlManagement.Controls.MetroPanel metroPanel1;
		private ClonerMetro.MetroControlManagement.Controls.MetroPanel pnAddPrinter;
		private WatermarkTextBox txt_ID;
		private WatermarkTextBox txt_passcode;
		private ClonerMetro.MetroControlManagement.Controls.MetroPanel pnPasscode;
		private ClonerMetro.MetroControlManagement.Controls.MetroPanel pnUserId;
		private ClonerMetro.MetroControlManagement.CheckboxMetro chk_SavePasscode;
		private Button btn_cancel;
		private Button btn_OK;
		/// <summary>
		/// Never shown; it only supplies the column position and size for the Add buttons.
		/// </summary>
		private ButtonMetro btn_AddSample;
		private ClonerMetro.MetroControlManagement.Controls.MetroPanel pnTextSearch;
    }
}
