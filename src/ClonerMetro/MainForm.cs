/*
 * Sets up MainForm and runs its Apps tab. At start it loads the native library, creates the
 * app-data folder and printer settings, then checks the widget-catalogue server on a worker thread
 * polled by timer_CheckServer. When that ends, DisplayWidgets runs the auto-update check and
 * builds one WidgetButton per catalogue entry on another worker, and timer_Connect adds them to
 * the Apps panel. DisplayMessage maps each APP_ERROR to a localized dialog for both tabs, and
 * QuitApp deletes temporary and setting files and ends the process.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using System.Security.Permissions;
using System.Threading;
using ClonerMetro.PrinterListControl;
using ClonerMetro.WidgetManagement;
using ClonerMetro.WidgetInstallUninstallUpdate;
using ClonerMetro.Hook;
using ClonerMetro.PrinterManagement;
using ClonerMetro.WidgetCatalog;
using ClonerMetro.Common;
using ClonerMetro.ControlsCustom;
using ClonerMetro.AutoUpdate;
using ClonerMetro.Common.CommandFile;
using ClonerMetro.Common.Logger.LogData;
using ClonerMetro.Common.Downloader;
using ClonerMetro.Common.JSon;
using ClonerMetro.Common.Extension;
using ClonerMetro.HandleException;

namespace ClonerMetro
{
    public partial class MainForm : ClonerMetro.MetroControlManagement.Forms.MetroForm
    {
        /// <summary>
        /// File name each stored backup's data takes inside its folder; reloadBackupTable lists
        /// only folders that contain it.
        /// </summary>
        private const string BackupDataFile = "BackupData.data";
        private const string colum_resultOfRequest = "resultOfRequest";
        private const string colum_requestType = "requestType";
        /// <summary>
        /// Timestamp part of backup folder names. btnBackup_Click writes it, and the backup listing
        /// and pruning parse it back.
        /// </summary>
        private const string stringDateFormat = "yy_MM_dd HH_mm_ss";
        /// <summary>
        /// Top offset in pixels of the first backup row inside pnDataBackup.
        /// </summary>
        private const int _DETAIL_TOP_GAP = 8;
        private const int _DETAIL_EDIT_HEIGHT = 52;

        private System.IO.DirectoryInfo newDirectoryInfo;
        private bool deleteOldestFolderFlg;
        /// <summary>
        /// Connection-check result as an rsOfConnection value, written by the check thread and read
        /// by ContinueBackup on the UI thread.
        /// </summary>
        private int result;
        private DataTable resultTable;
        /// <summary>
        /// Set by btn_DeletePrinter_Click for the whole deletion; timer_GetPrinterInfo_Tick does
        /// nothing while it is true.
        /// </summary>
        private bool bDeletingPrinter;
        /// <summary>
        /// True when a deletion aborted the info thread, so the next info tick stops the timer
        /// instead of displaying.
        /// </summary>
        private bool bDeletedPrinter;
        /// <summary>
        /// Selected printer's fetched details. It is static because worker threads and static
        /// helpers read and replace it.
        /// </summary>
        private static PRINT_SETTING gThreadGetPrinterInfo_Data;
        private Dictionary<WidgetCatalogInfo, DISPLAY_BUTTON> dicWidgetWithButtonFromServer;
        private Dictionary<Widget, DISPLAY_BUTTON> dicWidgetWithButtonFromPrinter;
        private int timeTick_accessPrinterWgInfo;
        private int timeTick_accessBkupData;
        /// <summary>
        /// Milliseconds of widget-response polling so far, summed from tick intervals.
        /// </summary>
        private int timeTick_waitRespond;
        /// <summary>
        /// Number of widget buttons currently checked; Apply is enabled only while it is above 0.
        /// </summary>
        private int buttonCheckedCount;
        private System.Windows.Forms.Label[] mDate;
        private System.Windows.Forms.Label[] mPrinterName;
        private System.Windows.Forms.Label[] mFirmwareVersion;
        /// <summary>
        /// Restore/Copy buttons; index i matches row i of backupTableStore.
        /// </summary>
        private System.Windows.Forms.Button[] mRestoreCopy;
        /// <summary>
        /// List rows; index i matches PrinterData.gPrinterList[i].
        /// </summary>
        private ButtonMetro[] itemList;
        private ClonerMetro.MetroControlManagement.Controls.MetroPanel pnPrinterList;
        private APP_ERROR connectToServer_Result;
        private bool isServerConnected;
        /// <summary>
        /// The main form, set in the constructor; DisplayMessage uses it as the owner of most
        /// dialogs.
        /// </summary>
        public static System.Windows.Forms.Form parrent;

        /// <summary>
        /// Existing backups of the current printer, oldest first, kept from btnBackup_Click for
        /// BackupTimer_Tick.
        /// </summary>
        private DataTable DirectoryNamePathSorted = new DataTable();
        private string BackupFolderSysOID = string.Empty;
        private DataTable backupTableStore = new DataTable();
        private string httpOrHttpsUrl = string.Empty;
        private string newDirectoryNamePath = string.Empty;
        private string ip = string.Empty;
        private string port = string.Empty;
        private string fw = string.Empty;
        private string mac = string.Empty;
        private string sysOID = string.Empty;
        /// <summary>
        /// Credentials for the backup requests; reEnterUserPass replaces them.
        /// </summary>
        private string userID = string.Empty;
        private string userPass = string.Empty;
        private string PrintName = string.Empty;
        /// <summary>
        /// Serializes the body of timer_printerRespondAfterUpdate_Tick.
        /// </summary>
        private object afterInstallUninstallUpdateLock = new object();
        /// <summary>
        /// Starts signalled, so the info thread runs freely; btn_DeletePrinter_Click resets it to
        /// hold the thread at a checkpoint.
        /// </summary>
        private ManualResetEvent mreThreadGetPrinterInfo = new ManualResetEvent(true);
        private bool mbNeedCloseConfirm = true;
        /// <summary>
        /// Outcome of the last widget command for each trimmed widget ID; filled by
        /// displayWidgetAfterUpdate and cleared by FinishUpdate.
        /// </summary>
        private Dictionary<string, UPDATE_RESULT> dicWidgetUpdateResult = new Dictionary<string, UPDATE_RESULT>();
        private PRINT_SETTING printerInfoBeforeUpdate = default(PRINT_SETTING);
        private PRINT_SETTING printerInfoAfterUpdate = default(PRINT_SETTING);
        private List<WidgetButton> listWidgetButtons = new List<WidgetButton>();

        private static string ipVersion = string.Empty;
        private static Thread gThreadCheckConnect = null;
        /// <summary>
        /// Mirrors the Remember passcode checkbox. It starts true, so nothing is removed before the
        /// first printer is displayed.
        /// </summary>
        private static bool isRemember = true;
        private static Thread gThreadBackup = null;
        private static Thread gThreadCopyRestore = null;
        private static Thread gThreadGetPrinterInfo = null;
        /// <summary>
        /// Selected list index, or -1 when nothing is selected; the worker threads read it too.
        /// </summary>
        private static int gThreadGetPrinterInfo_Index = -1;
        private static APP_ERROR gThreadBackup_result = APP_ERROR.APP_NO_ERROR;
        private static APP_ERROR gThreadCopyRestore_result = APP_ERROR.APP_NO_ERROR;
        private static APP_ERROR gThreadGetPrinterInfo_Result = APP_ERROR.APP_NO_ERROR;
        private static bool bNoFWversionInfo = false;
        private static Thread gThreadUpdateFW = null;
        private static bool hasUpdateFW = false;
        private static List<WidgetManagementButton> listWidgetWithButton = new List<WidgetManagementButton>();
        /// <summary>
        /// Source of the widget area's buttons; WIDGET_NONE means the printer sent no widget data.
        /// </summary>
        private static WIDGET_MODE wgMode = WIDGET_MODE.WIDGET_SERVER;
        private static Thread gThreadInstallUninstallUpdateWidget = null;
        private static APP_ERROR gThreadInstallUninstallUpdateWidget_result = APP_ERROR.APP_NO_ERROR;
        /// <summary>
        /// Named after AppSetting.AppName. With initiallyOwned true, the constructing thread owns
        /// it only when this call creates it. QuitApp releases it.
        /// </summary>
        private static readonly Mutex mutex = new Mutex(true, AppSetting.AppName);
        private static Thread gThreadConnectToServer = null;
        private static Thread gThreadCheckServer = null;
        /// <summary>
        /// True while DisplayMessage has a dialog open.
        /// </summary>
        public static bool gbDisplayMessageIsShowing = false;

        /// <summary>
        /// Delegate type used to marshal the auto-update call onto the UI thread.
        /// </summary>
        private delegate void ActionUpdate();

        /// <summary>
        /// Views that displayControlWhileUpdateWidget switches between during a widget command.
        /// </summary>
        private enum ControlStatus
        {
            hideAll = 0,
            selectable = 1,
            showAll = 2,
        }

        /// <summary>
        /// Connection-check outcomes. Thread_Backup compares the stored value as text, so OK must
        /// stay 0.
        /// </summary>
        private enum rsOfConnection
        {
            OK = 0,
            Cancel = 1,
            CannotAccess = 2,
        }

        /// <summary>
        /// Builds the form, places it at the left edge centred vertically in the working area, and
        /// loads the native library. A load failure shows a message and exits before anything else
        /// is set up.
        /// </summary>
        public MainForm()
        {
            InitializeComponent();
            // For a 1040-pixel working area and a 720-pixel form, the top is 520 - 360 = 160.
            this.Location = new Point(0, SystemInformation.WorkingArea.Height / 2 - this.Height / 2);
            MainForm.parrent = this;
            connectToServer_Result = APP_ERROR.APP_NO_ERROR;

            // Load library
            try
            {
                NativeMethods.DllInit();
            }
            catch
            {
                DisplayMessage(APP_ERROR.APP_ERR_CAN_NOT_LOAD_DLL);
                // QuitApp ends the process, so construction stops here.
                QuitApp();
            }

            // Create application data folder
            if (!System.IO.Directory.Exists(AppSetting.gsAppDataFolder)) System.IO.Directory.CreateDirectory(AppSetting.gsAppDataFolder);

            // Init and load printer setting table
            PrinterData.InitSetting();

            // Apply font
            ManagerFont.ApplyToControls(this.Controls);

            // Set parent form for download chain
            BaseDownloadChain.parrent = this;
        }
        
        /// <summary>
        /// Ends the application. It releases the named mutex, deletes the temp folder, the printer
        /// setting file and, unless isFileDebug is set, the app setting file, then clears
        /// unremembered credentials and exits with code 0. A failure in any of these steps is
        /// reported but does not stop the exit.
        /// </summary>
        public static void QuitApp()
        {
            try
            {
                mutex.ReleaseMutex();
                if (System.IO.Directory.Exists(AppSetting.gsTempAppDataFolder)) System.IO.Directory.Delete(AppSetting.gsTempAppDataFolder, true);
                if (System.IO.File.Exists(PrinterData.gPrinterSettingFile)) System.IO.File.Delete(PrinterData.gPrinterSettingFile);
                if ((!AppSetting.isFileDebug) && (System.IO.File.Exists(AppSetting.gAppSettingFile))) System.IO.File.Delete(AppSetting.gAppSettingFile);

                RemoveIdPasscode(isRemember);
            }
            catch (Exception ex)
            {
                HandleExceptionHelper.ProcessException(ex, "Error");
            }

            System.Environment.Exit(0);
        }

        /// <summary>
        /// Shows the dialog for an error code and returns the user's choice. APP_NO_ERROR shows
        /// nothing and returns OK. Each case uses the localized text, falling back to built-in
        /// English when it is empty. Only the cases that assign result return the dialog's answer;
        /// the others return OK. A code without a case shows nothing.
        /// </summary>
        public static DialogResult DisplayMessage(APP_ERROR err)
        {
            DialogResult result = DialogResult.OK;
            if (err == APP_ERROR.APP_NO_ERROR) // No error
                return result;

            gbDisplayMessageIsShowing = true;

            string msg = "No error!";
            switch (err)
            {
                case APP_ERROR.APP_ERR_CAN_NOT_LOAD_DLL:
                    msg = Localize.GetLocalize("MSG_START_ERROR_FOUND_NOT_FILE");
                    // The localized text may contain {0}, which is filled with the configured
                    // printer name. The empty-string fallback is checked after formatting.
                    msg = string.Format(msg, AppSetting.gAppSetting.printerName);
                    if (msg.Length == 0) msg = "Cannot configure settings. Information incorrect.";
                    DlgMessageBox.Show(msg, DlgMessageBox.enumMessageButton.OK);
                    break;
                case APP_ERROR.APP_ERR_CAN_NOT_LOAD_SETTING:
                    msg = Localize.GetLocalize("MSG_START_ERROR_FOUND_NOT_FILE");
                    // Here {0} gets an empty value and ' - ' is removed, so the text reads without
                    // the separator.
                    msg = string.Format(msg, "").Replace(" - ","");
                    if (msg.Length == 0) msg = "Cannot configure settings. Information incorrect.";
                    DlgMessageBox.Show(msg, DlgMessageBox.enumMessageButton.OK);
                    break;
                case APP_ERROR.APP_ERR_CAN_NOT_CONNECT_SERVER:
                    msg = Localize.GetLocalize("MSG_PRINTER_LIST_PRN_CANNOT_ACCESS_SERVER");
                    if (msg.Length == 0) msg = "Cannot connect to Repository server.";
                    DlgMessageBox.Show(msg, DlgMessageBox.enumMessageButton.OK, MainForm.parrent);
                    break;
                case APP_ERROR.APP_ERR_CAN_NOT_LOAD_WIDGET:
                    msg = Localize.GetLocalize("MSG_START_ERROR_NO_WIDGET");
                    if (msg.Length == 0) msg = "Cannot load widget catalogue.";
                    DlgMessageBox.Show(msg, DlgMessageBox.enumMessageButton.OK, MainForm.parrent);
                    break;
                case APP_ERROR.APP_ERR_ALREADY_START:
                    msg = Localize.GetLocalize("APP_ERR_ALREADY_START");
                    msg = string.Format(msg, AppSetting.gAppSetting.printerName);
                    if (msg.Length == 0) msg = "This application is already running.";
                    DlgMessageBox.Show(msg, DlgMessageBox.enumMessageButton.OK);
                    break;
                case APP_ERROR.APP_WRN_CONFIRM_END:
                    msg = Localize.GetLocalize("MSG_END_CONFIRM");
                    msg = string.Format(msg, AppSetting.gAppSetting.printerName);
                    if (msg.Length == 0) msg = "Are you sure you want to exit?";
                    result = DlgMessageBox.Show(msg, DlgMessageBox.enumMessageButton.OKCancelDefault, MainForm.parrent);
                    break;
                case APP_ERROR.APP_ERR_NO_PRINTER:
                    msg = Localize.GetLocalize("IDS_DLG_ADD_PRINTER_MSG_ERROR_NOTFOUND_PRINTER");
                    if (msg.Length == 0) msg = "Printer not found.";
                    DlgMessageBox.Show(msg, DlgMessageBox.enumMessageButton.OK, MainForm.parrent);
                    break;
                case APP_ERROR.APP_ERR_PRINTER_MAX:
                    msg = Localize.GetLocalize("MSG_PRINTER_MAX");
                    if (msg.Length == 0) msg = "Could not add more printer.";
                    DlgMessageBox.Show(msg, DlgMessageBox.enumMessageButton.OK, MainForm.parrent);
                    break;
                case APP_ERROR.APP_MSG_PRINTER_ADDRESS_NG:
                    msg = Localize.GetLocalize("IDS_DLG_ADD_PRINTER_MSG_ERROR_INPUT_INCORRECT");
                    if (msg.Length == 0) msg = "Printer address is invalid.";
                    DlgMessageBox.Show(msg, DlgMessageBox.enumMessageButton.OK, MainForm.parrent);
                    break;
                case APP_ERROR.APP_MSG_PRINTER_DISCONNECT:
                    msg = Localize.GetLocalize("IDS_DLG_ADD_PRINTER_MSG_ERROR_PERMISSION");
                    if (msg.Length == 0) msg = "Printer is disconnected.";
                    DlgMessageBox.Show(msg, DlgMessageBox.enumMessageButton.OK, MainForm.parrent);
                    break;
                case APP_ERROR.APP_MSG_PRINTER_NOT_SUPPORT:
                    msg = Localize.GetLocalize("IDS_DLG_ADD_PRINTER_MSG_ERROR_NOTFOUND_PRINTER");
                    if (msg.Length == 0) msg = "Printer is not suppoted.";
                    DlgMessageBox.Show(msg, DlgMessageBox.enumMessageButton.OK, MainForm.parrent);
                    break;
                case APP_ERROR.APP_MSG_PRINTER_ALREADY_ADD:
                    msg = Localize.GetLocalize("IDS_DLG_ADD_PRINTER_MSG_ERROR_REGISTER_ALREADY");
                    if (msg.Length == 0) msg = "Printed was already registered.";
                    DlgMessageBox.Show(msg, DlgMessageBox.enumMessageButton.OK, MainForm.parrent);
                    break;
                case APP_ERROR.APP_MSG_PRINTER_LIST_PRN_DISCONNECT:
                    msg = Localize.GetLocalize("MSG_PRINTER_LIST_PRN_CANNOT_ACCESS_PRINTER");
                    if (msg.Length == 0) msg = "Printer is not found.";
                    DlgMessageBox.Show(msg, DlgMessageBox.enumMessageButton.OK, MainForm.parrent);
                    break;
                case APP_ERROR.APP_MSG_PRINTER_LIST_DIFFERENCE_REGITER:
                    msg = Localize.GetLocalize("MSG_PRINTER_LIST_PRN_ERROR_IP");
                    if (msg.Length == 0) msg = "The target printer is different from the printer when registered.Check the IP Address.";
                    DlgMessageBox.Show(msg, DlgMessageBox.enumMessageButton.OK, MainForm.parrent);
                    break;
                case APP_ERROR.APP_MSG_PRINTER_LIST_CONNECT_DIFFERENCE_REGITER:
                    msg = Localize.GetLocalize("MSG_PRINTER_LIST_MSG_ERROR_IP");
                    if (msg.Length == 0) msg = "You are trying to connect to a registered printer with a different IP address.Check the printer IP address entered during registration.";
                    DlgMessageBox.Show(msg, DlgMessageBox.enumMessageButton.OK, MainForm.parrent);
                    break;
                case APP_ERROR.APP_MSG_PRINTER_LIST_PRN_SYSNAME_CHANGE:
                    msg = Localize.GetLocalize("MSG_PRINTER_LIST_PRN_PRINTER_NAME_CHANGE");
                    if (msg.Length == 0) msg = "Printer name was changed.";
                    result = DlgMessageBox.Show(msg, DlgMessageBox.enumMessageButton.OKCancelDefault, MainForm.parrent);
                    break;
                case APP_ERROR.APP_MSG_PRINTER_LIST_PRN_FW_NEED_UPDATE:
                    msg = Localize.GetLocalize("MSG_PRINTER_LIST_PRN_FW_NEED_UPDATE");
                    if (msg.Length == 0) msg = "There is a newer Printer firmware version.";
                    result = DlgMessageBox.Show(msg, DlgMessageBox.enumMessageButton.UpdateCancel, MainForm.parrent);
                    break;
                case APP_ERROR.APP_PRINTER_LIST_PRN_NOT_INFO_WIDGET:
                    msg = Localize.GetLocalize("MSG_PRINTER_LIST_PRN_NOT_INFO_WIDGET");
                    if (msg.Length == 0) msg = "Was not possible to get the information of the printer Widget.";
                    result = DlgMessageBox.Show(msg, DlgMessageBox.enumMessageButton.UpdateCancel, MainForm.parrent);
                    break;
                case APP_ERROR.APP_PRINTER_LIST_PRN_WIDGET_NOT_WORK:
                    msg = Localize.GetLocalize("MSG_PRINTER_LIST_MSG_WIDGET_NOT_WORK");
                    if (msg.Length == 0) msg = "Because was not able to access the Widget App file, was not possible to operate the Install / Update / Delete";
                    result = DlgMessageBox.Show(msg, DlgMessageBox.enumMessageButton.OK, MainForm.parrent);
                    break;
                case APP_ERROR.APP_PRINTER_LIST_PRN_NOT_ACCESS_PRINTER:
                    msg = Localize.GetLocalize("MSG_PRINTER_LIST_MSG_CANNOT_ACCESS_PRINTER");
                    if (msg.Length == 0) msg = "Please check the status of the printer that could not connect to the printer";
                    result = DlgMessageBox.Show(msg, DlgMessageBox.enumMessageButton.OK, MainForm.parrent);
                    break;
                case APP_ERROR.APP_PRINTER_LIST_ERROR_GET_STATUS_UPDATE_WIDGET:
                    msg = Localize.GetLocalize("MSG_PRINTER_LIST_MSG_ERROR_GET_STATUS_UPDATE_WIDGET");
                    if (msg.Length == 0) msg = "Not possible to get the update status of Widget App.";
                    result = DlgMessageBox.Show(msg, DlgMessageBox.enumMessageButton.OK, MainForm.parrent);
                    break;
                case APP_ERROR.APP_MSG_PRINTER_DELETE_CONFIRM:
                    msg = Localize.GetLocalize("MSG_PRINTER_LIST_MSG_REMOVE_PRINTER");
                    if (msg.Length == 0) msg = "Are you sure you want to delete the printer?";
                    result = DlgMessageBox.Show(msg, DlgMessageBox.enumMessageButton.OKCancelDefault, MainForm.parrent);
                    break;
                case APP_ERROR.APP_ERR_UPDATER_ALREADY_START:
                    msg = Localize.GetLocalize("MSG_ERR_UPDATE_FIRMWARE_ALREADY");
                    if (msg.Length == 0) msg = "Updating firmware for other printer...Please wait and try to update again later.";
                    result = DlgMessageBox.Show(msg, DlgMessageBox.enumMessageButton.OK, MainForm.parrent);
                    break;
                case APP_ERROR.APP_ERR_WRITE_SETTING:
                    msg = Localize.GetLocalize("MSG_WRITE_ERROR");
                    if (msg.Length == 0) msg = "Could not write to setting file.";
                    DlgMessageBox.Show(msg, DlgMessageBox.enumMessageButton.OK, MainForm.parrent);
                    break;

                default:
                    break;
            }

            gbDisplayMessageIsShowing = false;
            return result;
        }
        
        /// <summary>
        /// Localizes the form, keeps the Printers tab disabled and shows a connecting message, then
        /// starts the server check on gThreadCheckServer, polled every 10 ms by timer_CheckServer.
        /// </summary>
        private void MainForm_Load(object sender, EventArgs e)
        {
            InitLocalize();

            KeyPreview = true;
            pnApp.VerticalScroll.Enabled = false;
            pnApp.VerticalScroll.Visible = false;
            this.lblPrinter.Enabled = false;
            this.lb_Connecting.Visible = true;
            this.lb_Connecting.Text = Localize.GetLocalize("MSG_START_INFO_GET_WIDGET");
            this.btnApply.Enabled = false;

            Activate();

            // Check server status
            gThreadCheckServer = new Thread(new ThreadStart(CheckServer));
            gThreadCheckServer.Start();
            timer_CheckServer.Interval = 10;
            timer_CheckServer.Start();
        }

        /// <summary>
        /// Sets the localized titles and re-lays out the tab headers: Printers sits 15 pixels right
        /// of Apps, and each underline is 14 pixels narrower than its label. An Apps label 85
        /// pixels wide gets a 71-pixel underline.
        /// </summary>
        private void InitLocalize()
        {
            // MainForm
            string sMsg = Localize.GetLocalize("IDS_DLG_MAIN_TITLE");
            sMsg = string.Format(sMsg, AppSetting.gAppSetting.printerName);
            labelTitle.Text = sMsg;
            this.Text = sMsg;

            // App
            sMsg = Localize.GetLocalize("IDS_DLG_MAIN_PRINTER_LINK");
            this.lblPrinter.Text = sMsg;

            sMsg = Localize.GetLocalize("IDS_DLG_MAIN_APPS_TITLE");
            // Of the two tab labels, only Apps keeps its designer text when the localized string
            // is empty.
            if (sMsg.Length > 0)
                this.lblApp.Text = sMsg;

            this.lblPrinter.Location = new Point(this.lblApp.Right + 15, lblPrinter.Location.Y);
            pnUnderlinePrinter.Location = new Point(this.lblPrinter.Location.X + 7, pnUnderlinePrinter.Location.Y);
            pnUnderlinerApp.Width = this.lblApp.Width - 14;
            pnUnderlinePrinter.Width = this.lblPrinter.Width - 14;
        }

        /// <summary>
        /// Restores a minimized window so the confirmation can be seen, and cancels the close
        /// unless the user confirms. Otherwise the process ends through QuitApp.
        /// </summary>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (WindowState == FormWindowState.Minimized)
            {
                WindowState = FormWindowState.Normal;
            }

            // Ask to close
            if (MainForm.DisplayMessage(APP_ERROR.APP_WRN_CONFIRM_END) != DialogResult.OK)
            {
                e.Cancel = true;
                return;
            }

            QuitApp();
        }

        //Handle Escape key
        [SecurityPermissionAttribute(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        protected override Boolean ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Escape closes the form, which goes through the same confirmation in
            // MainForm_FormClosing; the key is still passed to the base handler.
            if (keyData == Keys.Escape)
            {
                this.Close();
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Runs once the server check has finished. An unreachable server is reported, but loading
        /// still continues. The auto-update check and widget creation run on
        /// gThreadConnectToServer, and timer_Connect, ticking every 10 ms, adds the result to the
        /// Apps tab.
        /// </summary>
        private void DisplayWidgets()
        {
            lb_Connecting.Enabled = true;
            labelTitle.Enabled = false;
            lblPrinter.Enabled = false;
            connectToServer_Result = APP_ERROR.APP_NO_ERROR;

            try
            {
                if (!isServerConnected)
                {
                    connectToServer_Result = APP_ERROR.APP_ERR_CAN_NOT_CONNECT_SERVER;
                    MainForm.DisplayMessage(connectToServer_Result);
                }

                timer_Connect.Interval = 10;
                timer_Connect.Start();
                gThreadConnectToServer = new Thread(delegate()
                {
                    ProcessUpdate();
                    // Get widget application
                    getWgAppInfo();
                });
                gThreadConnectToServer.Start();
            }
            catch (Exception ex)
            {
                HandleExceptionHelper.ProcessException(ex, "Error");
            }
        }

        private void ProcessUpdate()
        {
            // Runs on the worker thread, so the auto-update work is marshalled to the UI thread
            // with Invoke, which blocks until that work finishes. The work is skipped when the
            // server is unreachable.
            System.Diagnostics.Trace.WriteLine(new AutoUpdateStartLogData());

            // Check update
            if (isServerConnected && InvokeRequired)
            {
                ActionUpdate action = delegate() { AutoUpdateHelper.ProcessUpdate(this); };
                Invoke(action);
            }

            System.Diagnostics.Trace.WriteLine(new AutoUpdateFinishLogData());
        }
        
        /// <summary>
        /// Creates one WidgetButton per catalogue entry and places them column by column. Button
        /// height is (panel height - scrollbar - 98) / NUM_PANEL_ROW, so the 514-pixel panel and
        /// 16-pixel scrollbar give 400 / NUM_PANEL_ROW, for example 200 for 2 rows. Buttons sit at
        /// x = l + 100, starting from l = -3. Each button moves the next one down by its height
        /// plus 20, and every NUM_PANEL_ROW-th button starts a new column at its right edge minus
        /// 80.
        /// </summary>
        private void getWgAppInfo()
        {
            this.connectToServer_Result = APP_ERROR.APP_NO_ERROR;
            int nAppCount = 1;
            int nMetroAppHeight = this.pnApp.Height;
            int nPaddingLeft = 98;
            int nWidgetHeight = (nMetroAppHeight - pnApp.HorizontalScrollbarSize - nPaddingLeft) / AppSetting.NUM_PANEL_ROW;
            
            int l = this.ClientRectangle.Left - 3;
            int t = this.ClientRectangle.Top;
            int nAppTopPos = 100;
            int nAppHeight = 20;

            float scale = 0.0f;

            int nAppRight = 80;

            // Create controls of widget in ClonerMetro
            try
            {
                Trace.WriteLine(new WidgetManagementStartLogData());

                foreach (WidgetCatalogInfo wgInstance in WidgetManager.Instance.ServerWidgetInfos.WidgetCatalog.ListWidgetCatalogInfo)
                {
                    try
                    {
                        WidgetButton metroAppInList = new WidgetButton();
                        metroAppInList.ShowOverviewEvent += new WidgetButton.ShowOverviewEventHandler(ShowOverview);
                        // An entry without app info gets an empty WidgetAppInfo but takes the same
                        // place in the grid.
                        if (wgInstance.WidgetAppInfo != null)
                        {
                            // Get data for corrent widget application
                            metroAppInList.WgItem = wgInstance.WidgetAppInfo.WidgetAppInfo;
                            if (wgInstance.WidgetAppInfo.WidgetAppInfo == null)
                            {
                                metroAppInList.SetInfoEmpty();
                            }

                            // Get scale
                            if (scale == 0)
                            {
                                // The scale is taken once, from the first button's natural height,
                                // and applied to every button.
                                scale = (float)nWidgetHeight / (float)metroAppInList.GetWGBtnHeight();
                            }

                            // Set display mode
                            metroAppInList.displayMode = DISPLAY_MODE.MODE_NORMAL;

                            // Make background
                            metroAppInList.SetScale(scale);

                            // Create one line by three metro application and reset top, left, right position variants
                            if ((nAppCount % AppSetting.NUM_PANEL_ROW) == 0)
                            {
                                metroAppInList.Location = new Point(l + nAppTopPos, t);   // Change location
                                l = metroAppInList.Right - nAppRight;       // Change left
                                t = this.ClientRectangle.Top;   // Change top
                            }
                            else
                            {
                                metroAppInList.Location = new Point(l + nAppTopPos, t);   // Change location
                                t = metroAppInList.Bottom + nAppHeight;                          // Change top
                            }
                        }
                        else
                        {
                            // Get data for corrent widget application
                            metroAppInList.WgItem = new WidgetAppInfo();

                            // Get scale
                            if (scale == 0)
                            {
                                scale = (float)nWidgetHeight / (float)metroAppInList.GetWGBtnHeight();
                            }

                            // Set display mode
                            metroAppInList.displayMode = DISPLAY_MODE.MODE_NORMAL;

                            // Make background
                            metroAppInList.SetScale(scale);

                            // Create one line by three metro application and reset top, left, right position variants
                            if ((nAppCount % AppSetting.NUM_PANEL_ROW) == 0)
                            {
                                metroAppInList.Location = new Point(l + nAppTopPos, t);   // Change location
                                l = metroAppInList.Right - nAppRight;       // Change left
                                t = this.ClientRectangle.Top;   // Change top
                            }
                            else
                            {
                                metroAppInList.Location = new Point(l + nAppTopPos, t);   // Change location
                                t = metroAppInList.Bottom + nAppHeight;                          // Change top
                            }
                        }
                        // Add to metroApplicationBoard
                        listWidgetButtons.Add(metroAppInList);
                        nAppCount++;
                    }
                    catch (Exception ex)
                    {
                        HandleExceptionHelper.ProcessException(ex, "Error");
                    }
                }

                Trace.WriteLine(new WidgetManagementFinishLogData());
            }
            catch (Exception ex)
            {
                HandleExceptionHelper.ProcessException(ex, "Error");
            }

            // No buttons at all, including when the catalogue could not be read, means the Apps
            // tab shows an error.
            if (listWidgetButtons.Count == 0)
            {
                this.connectToServer_Result = APP_ERROR.APP_ERR_CAN_NOT_LOAD_WIDGET;
            }
            else
            {
                this.connectToServer_Result = APP_ERROR.APP_NO_ERROR;
            }
        }

        /// <summary>
        /// After the widget worker ends, enables the title and Printers tab, then either shows the
        /// no-widget message or adds buttons to pnApp. Only the first bMaxNum_SupportWidget buttons
        /// are added: with a limit of 12, the 13th iteration breaks out.
        /// </summary>
        private void timer_Connect_Tick(object sender, EventArgs e)
        {
            if ((gThreadConnectToServer != null) && gThreadConnectToServer.IsAlive) return;
            gThreadConnectToServer = null;
            timer_Connect.Stop();

            labelTitle.Enabled = true;
            lblPrinter.Enabled = true;
            lb_Connecting.Visible = false;

            if (connectToServer_Result == APP_ERROR.APP_ERR_CAN_NOT_LOAD_WIDGET)
            {
                // Display error no widget
                this.lb_Connecting.Text = Localize.GetLocalize("MSG_NOT_DISPLAY_WIDGET");
                lb_Connecting.Visible = true;

                return;
            }

            // Display widget
            try
            {
                int nAppCount = 1;
                foreach (var btn in listWidgetButtons)
                {
                    if (nAppCount > AppSetting.gAppSetting.bMaxNum_SupportWidget) break;
                    pnApp.Controls.Add(btn);
                    nAppCount ++;
                }
            }
            catch (Exception ex)
            {
                HandleExceptionHelper.ProcessException(ex, "Error");
            }
        }
        
        private void ShowOverview(string id)
        {
            // Opens the app overview modeless at the main form's position; MoveForm keeps the main
            // form under the dialog while it is dragged.
            DlgAppOverView dlg = new DlgAppOverView();
            dlg.SetWidgetId(id);
            dlg.Location = this.Location;
            dlg.MoveForm += new DlgAppOverView.MoveEventHandler(MoveMainForm);
            dlg.Owner = this;
            dlg.Show();
            this.Location = dlg.Location;
            this.Show();
        }

        private void MoveMainForm(Point point)
        {
            this.Location = point;
        }

        //cap nhat trang thai cho nut Apply khi thay doi gia tri check/unchecked
        private void btnApply_ChangeStatus(bool btnChecked)
        {
            // Each check adds one and each uncheck subtracts one, so Apply is enabled only while
            // at least one widget is checked. FinishUpdate resets the count to 0.
            if (btnChecked == true)
            {
                buttonCheckedCount++;
            }
            else
            {
                buttonCheckedCount--;
            }

            if (buttonCheckedCount <= 0)
                this.btnApply.Enabled = false;
            else
                this.btnApply.Enabled = true;
        }

        private void CheckServer()
        {
            // Worker body: records whether the widget-catalogue URL answers. DisplayWidgets reads
            // isServerConnected after timer_CheckServer sees the thread end.
            CheckServerConnectionEnable chkExist = new CheckServerConnectionEnable();
            isServerConnected = chkExist.IsServerConnectionEnable(AppSetting.gAppSetting.urlWidgetCatalog);
        }

        private void timer_CheckServer_Tick(object sender, EventArgs e)
        {
            // Wait until thread stop
            if ((gThreadCheckServer != null) && gThreadCheckServer.IsAlive) return;
            gThreadCheckServer = null;
            timer_CheckServer.Stop();

            DisplayWidgets();
        }

        private void lblApp_Click(object sender, EventArgs e)
        {
            // Switches to the Apps tab. It clears unremembered credentials, swaps the highlight
            // and underline, hides the printer panels, drops the list panel and stops a pending
            // post-firmware check.
            RemoveIdPasscode(isRemember);

            lblApp.ForeColor = Color.FromArgb(42, 172, 233);
            pnUnderlinerApp.Visible = true;
            lblPrinter.ForeColor = Color.FromArgb(68, 68, 68);
            pnUnderlinePrinter.Visible = false;
            this.pnPrinter.Visible = false;
            this.mPanel.Visible = false;
            this.pnApp.Visible = true;
            this.pnPrinter.Controls.Remove(this.pnPrinterList);
            timer_CheckAccessMIB_UpdateFW.Stop();
            this.mPanel.AutoScroll = false;
        }

        private void lblPrinter_Click(object sender, EventArgs e)
        {
            PrinterListPanelLoad();
        }

        public void PrinterListPanelLoad()
        {
            // Switches to the Printers tab and starts from a clean state. Thread references,
            // selection and result codes are reset, so no printer is selected until a row gets
            // focus, and then the list is rebuilt.
            lblPrinter.ForeColor = Color.FromArgb(42, 172, 233);
            pnUnderlinerApp.Visible = false;
            lblApp.ForeColor = Color.FromArgb(68, 68, 68);
            pnUnderlinePrinter.Visible = true;
            pnApp.Visible = false;
            pnPrinter.Visible = true;
            mPanel.Visible = true;

            mbNeedCloseConfirm = true;
            gThreadGetPrinterInfo = null;
            gThreadInstallUninstallUpdateWidget = null;
            gThreadGetPrinterInfo_Index = -1;
            gThreadGetPrinterInfo_Result = APP_ERROR.APP_NO_ERROR;
            gThreadInstallUninstallUpdateWidget_result = APP_ERROR.APP_NO_ERROR;

            DlgPrinterList_Load();
            if (pnPrinter.Controls.Contains(pnPrinterList) == true)
            {
                pnPrinter.Controls.Remove(pnPrinterList);
            }
            UpdatePrintList();
        }

        private void MainForm_Deactivate(object sender, EventArgs e)
        {
            // The keyboard hook is installed only while the form is active and removed when it
            // loses activation.
            KBHook.UnhookWindowsHookEx();
        }

        private void MainForm_Activated(object sender, EventArgs e)
        {
            KBHook.SetWindowsHookEx();
        }
        
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer's components only when disposing; the keyboard hook is removed
            // in either case.
            if (disposing && components != null)
            {
                components.Dispose();
            }

            Hook.KBHook.UnhookWindowsHookEx();

            base.Dispose(disposing);
        }
    }
}
