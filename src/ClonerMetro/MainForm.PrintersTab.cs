/*
 * Runs the Printers tab of MainForm. It builds the printer list, fetches the selected printer's
 * details on a worker thread, and then shows firmware, widget and backup panels for that printer.
 * Each long job (info fetch, firmware update, connection check, backup download, restore, widget
 * command) runs on a Thread and is watched by a WinForms timer; the timer's Tick handler returns
 * while the thread is alive and then updates the UI on the UI thread. Jobs and handlers share
 * state through fields such as gThreadGetPrinterInfo_Index, gThreadGetPrinterInfo_Data and the
 * per-job result codes, so each result is written before its thread ends and read only after the
 * timer sees the thread stop. While a job runs, DisableListPrinter and the tab labels lock
 * navigation so the selected index stays fixed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.IO;
using System.Globalization;
using System.Text;
using System.Diagnostics;
using System.Security.Permissions;
using System.Net;
using System.Threading;
using ClonerMetro.PrinterListControl;
using ClonerMetro.WidgetManagement;
using ClonerMetro.WidgetInstallUninstallUpdate;
using ClonerMetro.Hook;
using ClonerMetro.PrinterManagement;
using ClonerMetro.WidgetCatalog;
using ClonerMetro.AutoUpdate;
using ClonerMetro.Common;
using ClonerMetro.Common.CommandFile;
using ClonerMetro.Common.Downloader;
using ClonerMetro.Common.Extension;
using ClonerMetro.Common.JSon;
using ClonerMetro.HandleException;
using ClonerMetro.ControlsCustom;

namespace ClonerMetro
{
    public partial class MainForm : ClonerMetro.MetroControlManagement.Forms.MetroForm
    {
        /// <summary>
        /// Container the designer passes to every Timer it creates, so disposing the form with
        /// disposing set also disposes all eleven timers.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Declare controls
        private System.Windows.Forms.Label labelTitle;
        private ClonerMetro.MetroControlManagement.Controls.MetroPanel pnApp;
        /// <summary>
        /// Hosts the printer list, the detail area and the backup overlay. It starts hidden and
        /// PrinterListPanelLoad shows it.
        /// </summary>
        private ClonerMetro.MetroControlManagement.Controls.MetroPanel pnPrinter;
        /// <summary>
        /// Scrollable detail area for the selected printer. Its child panels are hidden and shown
        /// as a group by the info, firmware, backup and widget flows.
        /// </summary>
        private ClonerMetro.MetroControlManagement.Controls.MetroPanel mPanel;
        private System.Windows.Forms.Button btn_AddPrinter;
        private ClonerMetro.MetroControlManagement.Controls.MetroPanel panel_FWInfo;
        private System.Windows.Forms.Button btn_DeletePrinter;
        private System.Windows.Forms.Label lb_FWver;
        private System.Windows.Forms.Label lb_MacAdress;
        private System.Windows.Forms.Label lb_IP;
        private System.Windows.Forms.Label lb_PrinterName;
        private System.Windows.Forms.Button btn_UpdateFW;
        private ClonerMetro.MetroControlManagement.Controls.MetroPanel panel_WidgetMng;
        private System.Windows.Forms.Label lblAppTitleWidget;
        private ClonerMetro.MetroControlManagement.Controls.MetroPanel panel_DataMng;
        private System.Windows.Forms.Button btnBackup;
        private System.Windows.Forms.Label lblTitleBackup;
        private System.Windows.Forms.Button btnApply;
        private Label lblApp;
        private Label lblPrinter;
        private Panel panel1;
        private Panel pnUnderlinerApp;
        private Panel pnUnderlinePrinter;
        private Panel pnTableBackup;
        private Panel pnDataBackup;
        private Panel panel3;
        private Label lblFwVersionData;
        private Label lblPrinterNameData;
        private Label lblDateData;
        /// <summary>
        /// Every timer below polls a worker thread or the printer. The designer sets no Interval on
        /// any of them, so the WinForms default of 100 ms applies until code assigns one.
        /// </summary>
        private System.Windows.Forms.Timer timer_Connect;
        private System.Windows.Forms.Timer timer_CheckServer;
        private System.Windows.Forms.Label lb_Connecting;
        private Label label_InfoMessage;
        private System.Windows.Forms.Timer timer_GetPrinterInfo;
        private System.Windows.Forms.Timer timer_UpdateFW;
        private System.Windows.Forms.Timer timer_Backup;
        private System.Windows.Forms.Timer timer_CopyOrRestore; 
        private System.Windows.Forms.Timer timer_CheckMibAccess;
        private System.Windows.Forms.Timer timer_CheckAccessMIB_UpdateFW;
        private System.Windows.Forms.Timer timer_CheckConnect;
        private System.Windows.Forms.Timer timer_InstallUninstallUpdateWidget;
        private System.Windows.Forms.Timer timer_printerRespondAfterUpdate;
        private Label label_WidgetInfo;
        private Panel panel_Backup;
        private Button btnCancel;
        private Label lbl_message_backup_restore;
        /// <summary>
        /// Designer-placed list panel. UpdatePrintList hides it and adds its own pnPrinterList at
        /// the same location and size in its place.
        /// </summary>
        private ClonerMetro.MetroControlManagement.Controls.MetroPanel pnListPrinter;
        /// <summary>
        /// Its state is mirrored into the static isRemember, which RemoveIdPasscode reads.
        /// </summary>
        private ClonerMetro.MetroControlManagement.CheckboxMetro chkBox_RememberPass;
        #endregion

        /// <summary>
        /// Rebuilds the printer list from PrinterData.gPrinterList, with one 60-pixel ButtonMetro
        /// per printer inside a newly created pnPrinterList. Each call adds a new panel to
        /// pnPrinter, so every caller removes the previous pnPrinterList first. itemList is
        /// reallocated to the current printer count and filled in list order, so an index into
        /// itemList is always the same index into gPrinterList.
        /// </summary>
        private void UpdatePrintList()
        {
            this.itemList = new ButtonMetro[PrinterData.gPrinterList.Count()];
            pnPrinterList = new ClonerMetro.MetroControlManagement.Controls.MetroPanel();
            pnPrinterList.AutoScroll = true;
            pnPrinterList.VerticalScrollbarSize = 16;
            pnPrinterList.HorizontalScrollbar = false;
            pnPrinterList.Location = new Point(77, 3);
            pnPrinterList.Size = new Size(350, 420);
            pnListPrinter.Visible = false;
            pnPrinter.Controls.Add(pnPrinterList);

            if(pnPrinterList.HasChildren)
            {
                for (int i = pnPrinterList.Controls.Count - 1; i >= 0; i--)
                {
                    if (pnPrinterList.Controls[i] is ButtonMetro)
                    {
                        pnPrinterList.Controls.RemoveAt(i);
                    }
                }
            }

            int width = 0;
            // Rows are 60 pixels high, and when they overflow the 420-pixel panel the buttons
            // leave room for the 16-pixel scrollbar. With 7 printers, 420 is not greater than 420,
            // so each button is 349 wide. With 8 printers, 480 > 420, so each button is 350 - 16 =
            // 334 wide.
            if ((itemList.Length * 60) > pnPrinterList.Height)
            {
                pnPrinterList.AutoScroll = true;
                width = pnPrinterList.Width - pnPrinterList.VerticalScrollbarSize;
            }
            else
            {
                pnPrinterList.AutoScroll = false;
                width = pnPrinterList.Width - 1;
            }

            for (int i = 0; i < PrinterData.gPrinterList.Count(); i++)
            {
                this.itemList[i] = new ButtonMetro();
                this.itemList[i].Height = 60;
                // Buttons stack from the top, with button i at y = i * 60, so the fourth printer
                // (i = 3) starts at y 180.
                this.itemList[i].Location = new Point(0, i * this.itemList[i].Height);
                this.itemList[i].Width = width;
                this.itemList[i].Text = PrinterData.gPrinterList[i].sysName;
                this.itemList[i].Padding = new Padding(13, 15, 0, 0);
                this.itemList[i].Font = new Font(this.Font.FontFamily, 18F);
                ManagerFont.ApplyFont("Museo Sans For Dell", this.itemList[i]);
                this.itemList[i].TextAlign = ContentAlignment.TopLeft;
                this.itemList[i].BackColor = Color.FromArgb(255, 255, 255);
                this.itemList[i].ForeColor = Color.FromArgb(68, 68, 68);
                this.itemList[i].TypeButton = ButtonMetro.TypeButtonEnum.ListBox;
                // Selection is driven by GotFocus, which fires for keyboard focus as well as
                // clicks. The Click handler adds nothing.
                this.itemList[i].GotFocus += new System.EventHandler(ItemGotFocusEvent);
                this.itemList[i].Click += new System.EventHandler(ItemClickEvent);
                pnPrinterList.Controls.Add(itemList[i]);
            }
        }
        
        //change color of item focused 
        private void ItemGotFocusEvent(object sender, EventArgs e)
        {
            // The sender's position in itemList is found by reference. That position is also the
            // printer's index in gPrinterList, because UpdatePrintList fills both in the same
            // order.
            int index = -1;

            if (sender == null)
            {
                return;
            }

            
            for (int i = 0; i < itemList.Length; i++)
            {
                if (sender == itemList[i])
                {
                    index = i;
                    break;
                }
            }
            
            // A sender that is not one of the current buttons leaves index at -1 and changes
            // nothing.
            if (index < 0)
            {
                return;
            }

            // The focused row turns accent blue with white text and every other row returns to
            // white with dark grey text, so at most one row looks selected.
            itemList[index].BackColor = Color.FromArgb(42, 172, 233);
            itemList[index].ForeColor = Color.FromArgb(255, 255, 255);
            for (int i = 0; i < itemList.Length; i++)
            {
                if (i != index)
                {
                    itemList[i].BackColor = Color.FromArgb(255, 255, 255);
                    itemList[i].ForeColor = Color.FromArgb(68, 68, 68);
                }
            }

            // Update current printer
            this.UpdateCurrentPrinterList(index);
        }
        
        //Update current printer
        private void UpdateCurrentPrinterList(int itemIndex)
        {
            // Nếu click chuột vào mục đã có thông tin, ko làm gì cả
            if (gThreadGetPrinterInfo_Index == itemIndex)
            {
                return;
            }

            // This runs while gThreadGetPrinterInfo_Index still points at the previous printer, so
            // it is that printer's saved ID and passcode that are cleared when Remember passcode
            // is off. Moving it below the next line would clear the newly selected printer
            // instead.
            RemoveIdPasscode(isRemember);

            gThreadGetPrinterInfo_Index = itemIndex;

            // A response poll still running for the previous printer would otherwise keep checking
            // gThreadGetPrinterInfo_Data for the wrong printer.
            if (this.timer_printerRespondAfterUpdate.Enabled)
            {
                this.timer_printerRespondAfterUpdate.Stop();
            }

            // dicUpdatingPrinter holds, by list index, printers that were sent a widget command
            // and have not reported back yet. For such a printer the saved PRINT_SETTING is
            // restored and the response poll resumes at 1000 ms instead of a fresh fetch, so the
            // pending outcome is still collected.
            if (InstallUninstallUpdateWidgetData.dicUpdatingPrinter.ContainsKey(gThreadGetPrinterInfo_Index))
            {
                try
                {
                    KeyValuePair<PRINT_SETTING, DateTime> value = new KeyValuePair<PRINT_SETTING, DateTime>();
                    InstallUninstallUpdateWidgetData.dicUpdatingPrinter.TryGetValue(gThreadGetPrinterInfo_Index, out value);
                    gThreadGetPrinterInfo_Data = value.Key;
                    timer_printerRespondAfterUpdate.Interval = 1000;
                    timer_printerRespondAfterUpdate.Start();
                }
                catch (System.Exception ex)
                {
                    HandleExceptionHelper.ProcessException(ex, "Error");
                }
            }
            else
            {
                // Any other printer gets a fresh fetch for the new index.
                this.UpdateCurrentPrinterInfo();
            }
        }

        /// <summary>
        /// A click also gives the button focus, which ItemGotFocusEvent handles, so this handler
        /// has nothing to add.
        /// </summary>
        private void ItemClickEvent(object sender, EventArgs e)
        {
        }
        
        // Set enable/disable 
        private void DisableListPrinter(bool isDisable)
        {
            // True locks every row except the selected one, so the busy printer stays visible, and
            // also locks the MetroScrollBar children of pnPrinterList. False unlocks every row and
            // scrollbar. Both branches expect itemList to have been built by UpdatePrintList.
            if (isDisable)
            {
                for (int i = 0; i < itemList.Length; i++)
                {
                    if (i != gThreadGetPrinterInfo_Index)
                        itemList[i].Enabled = false;
                }
                if (this.pnPrinterList.HasChildren)
                {
                    // The scrollbars are found among the panel's child controls by type and walked
                    // from the end.
                    for (int i = pnPrinterList.Controls.Count - 1; i >= 0; i--)
                    {
                        if (pnPrinterList.Controls[i] is MetroControlManagement.Controls.MetroScrollBar)
                        {
                            pnPrinterList.Controls[i].Enabled=false;
                        }
                    }
                }
            }
            else 
            {
                for (int i = 0; i < itemList.Length; i++)
                {
                    itemList[i].Enabled = true;
                }
                if (this.pnPrinterList.HasChildren)
                {
                    for (int i = pnPrinterList.Controls.Count - 1; i >= 0; i--)
                    {
                        if (pnPrinterList.Controls[i] is MetroControlManagement.Controls.MetroScrollBar)
                        {
                            pnPrinterList.Controls[i].Enabled = true;
                        }
                    }
                }
            }
        }
        
        //Add printer button
        private void btn_AddPrinter_Click(object sender, EventArgs e)
        {
            // Clears the current printer's saved credentials first, while
            // gThreadGetPrinterInfo_Index still names that printer.
            RemoveIdPasscode(isRemember);

            // Returns the detail area to its empty state and drops the list. Setting the index to
            // -1 makes the next row focus count as a new selection.
            this.panel_DataMng.Hide();
            this.panel_FWInfo.Hide();
            this.panel_WidgetMng.Hide();
            this.label_InfoMessage.Visible = false;
            this.btn_DeletePrinter.Visible = false;
            this.mPanel.Hide();
            this.panel_Backup.Hide();
            this.pnPrinter.Controls.Remove(pnPrinterList);
            gThreadGetPrinterInfo_Index = -1;
            // The add dialog opens modeless at the main form's position, and its MoveForm event
            // drags the main form along with it.
            DlgAddPrinter dlg = new DlgAddPrinter();
            dlg.Location = this.Location;
            dlg.Owner = this;
            dlg.MoveForm += new DlgAddPrinter.MoveEventHandler(MoveMainForm);
            dlg.Show();
            this.Location = dlg.Location;
            this.Show();

            // update
            UpdatePrintList();
        }

        //Delete Printer button
        private void btn_DeletePrinter_Click(object sender, EventArgs e)
        {
            // Deletion runs on the UI thread in a fixed order: pause the info thread, validate and
            // confirm, abort the thread, wait for it to end, drop the cached connection and temp
            // files, remove the printer, then rebuild the list. bDeletingPrinter keeps
            // timer_GetPrinterInfo_Tick from touching the UI during these steps.
            System.Diagnostics.Trace.WriteLine("BEGIN DELETE PRINTER");
            this.bDeletingPrinter = true;
            this.bDeletedPrinter = false;

            // This thread will be continue, wait until it finish and then continue
            if ((gThreadGetPrinterInfo != null) && (gThreadGetPrinterInfo.IsAlive))
            {
                // Resetting the event holds the info thread at its next WaitOne checkpoint, so it
                // does not advance while the confirmation dialog is open.
                this.mreThreadGetPrinterInfo.Reset();//Thread go to wait state
            }

            // Check index
            if ((gThreadGetPrinterInfo_Index < 0) || (gThreadGetPrinterInfo_Index >= PrinterData.gPrinterList.Count))
            {
                // Nothing is selected or the index is out of range, so there is nothing to delete.
                this.bDeletingPrinter = false;
                return;
            }

            // Confirm
            if (MainForm.DisplayMessage(APP_ERROR.APP_MSG_PRINTER_DELETE_CONFIRM) != DialogResult.OK)
            {
                //Now allow Thread running
                this.bDeletingPrinter = false;
                // On cancel the event is signalled again, so a paused info thread carries on from
                // its checkpoint.
                if ((gThreadGetPrinterInfo != null) && (gThreadGetPrinterInfo.IsAlive))
                {
                    this.mreThreadGetPrinterInfo.Set();
                }

                System.Diagnostics.Trace.WriteLine("Delete printer is canceled");
                System.Diagnostics.Trace.WriteLine("END DELETE PRINTER");

               // Do nothing is cancelled
                return;
            }
            
            // Kill thread
            if ((gThreadGetPrinterInfo != null) && (gThreadGetPrinterInfo.IsAlive))
            {
                // bDeletedPrinter tells a later timer_GetPrinterInfo_Tick to stop the timer and
                // skip displaying the aborted fetch.
                this.bDeletedPrinter = true;
                this.btn_DeletePrinter.Visible = false;

                // Display message
                string msg = Localize.GetLocalize("MSG_PRINTER_LIST_MSG_REMOVING_PRINTER");
                this.label_InfoMessage.Text = msg;
                // Update repaints the label immediately, since the UI thread stays busy until the
                // deletion ends.
                this.label_InfoMessage.Update();

                // Abort raises ThreadAbortException in the info thread.
                gThreadGetPrinterInfo.Abort();

                if (this.timer_GetPrinterInfo.Enabled)
                {
                    this.timer_GetPrinterInfo.Stop();
                }

                // The aborted fetch will show nothing, so every detail control is hidden.
                if (this.mPanel.HasChildren)
                {
                    foreach (Control ctl in this.mPanel.Controls)
                    {
                        ctl.Visible = false;
                    }
                }

                // The fetch will not finish normally, so the navigation that
                // UpdateCurrentPrinterInfo locked is unlocked here.
                btn_AddPrinter.Enabled = true;
                this.lblApp.Enabled = true;
                this.lblPrinter.Enabled = true;
                this.DisableListPrinter(false);
                this.label_InfoMessage.Visible = false;

                btn_UpdateFW.Visible = false;
            }

            // Spins on the UI thread until the aborted thread has ended, so
            // gThreadGetPrinterInfo_Data is no longer being written when the next steps read it.
            while ((gThreadGetPrinterInfo != null) && (gThreadGetPrinterInfo.IsAlive))
            {
            }

            // Remove connection from socHandle list
            if (!string.IsNullOrEmpty(gThreadGetPrinterInfo_Data.ipv4Address))
            {
                // Drops any cached connection for the printer, keyed by its IPv4 address, or by
                // its IPv6 address when it has no IPv4 one.
                ClonerMetro.Common.Downloader.ServersConnected.RemoveServerConnectionInfo(gThreadGetPrinterInfo_Data.ipv4Address, null, null);
            }
            else if (!string.IsNullOrEmpty(gThreadGetPrinterInfo_Data.ipv6Address))
            {
                ClonerMetro.Common.Downloader.ServersConnected.RemoveServerConnectionInfo(gThreadGetPrinterInfo_Data.ipv6Address, null, null);
            }

            
            // Delete firmware files in temp folder
            string folderTempData = AppSetting.gsTempAppDataFolder + "\\" + gThreadGetPrinterInfo_Data.macAddress;
            // Temporary files for a printer live in a folder named after its MAC address under the
            // temp app-data folder, and that folder is deleted with everything in it.
            if (System.IO.Directory.Exists(folderTempData))
            {
                System.IO.Directory.Delete(folderTempData, true);
            }
            
            //Update Setting
            string ipAdress = string.IsNullOrEmpty(PrinterData.gPrinterList[gThreadGetPrinterInfo_Index].ipv4Address) ? PrinterData.gPrinterList[gThreadGetPrinterInfo_Index].ipv6Address : PrinterData.gPrinterList[gThreadGetPrinterInfo_Index].ipv4Address;
            System.Diagnostics.Trace.WriteLine(string.Format("Printer Name: {0} - IP: {1}", PrinterData.gPrinterList[gThreadGetPrinterInfo_Index].sysName, ipAdress));
            // Removing an entry shifts every later printer down one index, which is why the index
            // is reset and the list rebuilt right after.
            PrinterData.RemoveItem(gThreadGetPrinterInfo_Index);
            
            //Update printer list
            System.Diagnostics.Trace.WriteLine("Delete printer successful.");
            System.Diagnostics.Trace.WriteLine("END DELETE PRINTER");
            this.pnPrinter.Controls.Remove(pnPrinterList);
            gThreadGetPrinterInfo_Index = -1;
            UpdatePrintList();
            // With the index at -1, this hides the detail controls and returns at its range check,
            // leaving an empty detail area.
            UpdateCurrentPrinterInfo();

            // Leaves the event signalled so the next info thread, which starts with WaitOne, is
            // not held.
            this.mreThreadGetPrinterInfo.Set();//Thread go to run state
            this.bDeletingPrinter = false;
            this.bDeletedPrinter = false;
        }
        
        /// <summary>
        /// Puts localized text on the Printers-tab controls and returns the detail area to its
        /// empty state. Only the window title keeps its current text when the localized string is
        /// empty; every other control takes the lookup result as is.
        /// </summary>
        private void DlgPrinterList_Load()
        {
            //localize button
            string sMsg = Localize.GetLocalize("IDS_BTN_ADD_PRINTER");
            this.btn_AddPrinter.Text = sMsg;

            sMsg = Localize.GetLocalize("IDS_APP_TITLE");
            if (sMsg.Length > 0)
                this.Text = sMsg;

            sMsg = Localize.GetLocalize("IDS_DLG_MAIN_APPS_TITLE");
            lblAppTitleWidget.Text = sMsg;

            sMsg = Localize.GetLocalize("IDS_BTN_PRINTERLIST_REMOVE");
            btn_DeletePrinter.Text = sMsg;

            sMsg = Localize.GetLocalize("IDS_UPDATE_FIRMWARE");
            btn_UpdateFW.Text = sMsg;

            //cai dat cho nut Apply
            sMsg = Localize.GetLocalize("IDS_BTN_PRINTERLIST_APPLY");
            btnApply.Text = sMsg;

            // Backups 
            sMsg = Localize.GetLocalize("IDS_BTN_PRINTERLIST_BACKUPNOW");
            btnBackup.Text = sMsg;
            sMsg = Localize.GetLocalize("IDS_DLG_PASSCODE_CHK_SAVE_PASSCODE");
            chkBox_RememberPass.Text = sMsg;

            sMsg = Localize.GetLocalize("IDS_LABEL_PRINTERLIST_BACKUP_USER_PROFILE");
            lblTitleBackup.Text = sMsg;
            sMsg = Localize.GetLocalize("IDS_LABEL_PRINTERLIST_DATE");
            lblDateData.Text = sMsg;
            sMsg = Localize.GetLocalize("IDS_LABEL_PRINTERLIST_PRINTER_NAME");
            lblPrinterNameData.Text = sMsg;
            sMsg = Localize.GetLocalize("IDS_LABEL_PRINTERLIST_FW_VERSION");
            lblFwVersionData.Text = sMsg;

            this.KeyPreview = true;

            // The detail sub-panels stay hidden until a printer's info arrives. mPanel itself is
            // shown so label_InfoMessage can appear inside it.
            this.panel_DataMng.Hide();
            this.panel_FWInfo.Hide();
            this.panel_WidgetMng.Hide();
            this.panel_Backup.Hide();
            this.mPanel.Show();
            this.mPanel.AutoScroll = true;
            this.label_InfoMessage.Visible = false;
            this.btn_DeletePrinter.Visible = false;
        }

        /// <summary>
        /// Starts fetching details for gThreadGetPrinterInfo_Index on a worker thread, and starts
        /// timer_GetPrinterInfo to collect the result. Firmware-update state and both MIB polling
        /// timers are reset before any early return, so a pending post-firmware or post-restore
        /// check is dropped even when no new fetch starts.
        /// </summary>
        private void UpdateCurrentPrinterInfo()
        {
            try
            {
                this.mPanel.HorizontalScroll.Enabled = false;
                this.mPanel.Show();
                this.mPanel.Refresh();

                gThreadUpdateFW = null;
                hasUpdateFW = false;

                //stop timer
                timer_CheckAccessMIB_UpdateFW.Stop();
                this.timer_CheckMibAccess.Stop();

                // if Thread is alive, don't allow excute new thread
                if ((gThreadGetPrinterInfo != null) && (gThreadGetPrinterInfo.IsAlive == true))
                    return;

                // Display panel
                if (this.mPanel.HasChildren)
                {
                    foreach (Control ctl in this.mPanel.Controls)
                    {
                        ctl.Visible = false;
                    }
                }

                // An index of -1, or one past the end of the list, leaves the detail area empty.
                // Callers use this after a deletion and when nothing is selected.
                if ((gThreadGetPrinterInfo_Index < 0) ||
                    (gThreadGetPrinterInfo_Index >= PrinterData.gPrinterList.Count))
                {
                    return;
                }

                label_InfoMessage.Text = Localize.GetLocalize("IDS_BTN_PRINTERLIST_GET_PRINTER_INFO");
                label_InfoMessage.Visible = true;
                // Navigation and the other rows stay locked until timer_GetPrinterInfo_Tick sees
                // the thread finish. Remove stays visible, and btn_DeletePrinter_Click handles a
                // fetch thread that is still alive.
                btn_AddPrinter.Enabled = false;
                this.lblApp.Enabled = false;
                this.lblPrinter.Enabled = false;
                btn_DeletePrinter.Visible = true;
                DisableListPrinter(true);
                // The result is reset before the thread starts, because the thread writes it only
                // on mismatch, disconnect and firmware paths.
                gThreadGetPrinterInfo_Result = APP_ERROR.APP_NO_ERROR;
                gThreadGetPrinterInfo = new System.Threading.Thread(this.ThreadFunc_GetPrinterInfo);
                gThreadGetPrinterInfo.Start();
                this.timer_GetPrinterInfo.Start();
            }
            catch (Exception ex)
            {
                HandleExceptionHelper.ProcessException(ex, "Error");
            }
        }

        /// <summary>
        /// Copies the fetched gThreadGetPrinterInfo_Data into the form fields that the info labels,
        /// backup and restore use. It then shows the detail panels, rebuilds the widget area and
        /// reloads the backup table. It must run only after a fetch has filled
        /// gThreadGetPrinterInfo_Data for the current index.
        /// </summary>
        private void displayPrinterInfo(UPDATE_STATUS nStatus = UPDATE_STATUS.STATUS_NORMAL)
        {
            try
            {
                PrintName = gThreadGetPrinterInfo_Data.sysName;
                mac = gThreadGetPrinterInfo_Data.macAddress;

                // The shown address prefers IPv4 and falls back to IPv6, with ':port' appended
                // when a port is stored. An address A with port 8080 becomes 'A:8080'; without a
                // port it stays 'A'.
                if (string.IsNullOrEmpty(gThreadGetPrinterInfo_Data.ipv4Address))
                {
                    ip = gThreadGetPrinterInfo_Data.ipv6Address +
                        (!string.IsNullOrEmpty(gThreadGetPrinterInfo_Data.port) ? string.Format(":{0}",gThreadGetPrinterInfo_Data.port):string.Empty);                    
                }
                else
                {
                    ip = gThreadGetPrinterInfo_Data.ipv4Address +
                        (!string.IsNullOrEmpty(gThreadGetPrinterInfo_Data.port) ? string.Format(":{0}", gThreadGetPrinterInfo_Data.port) : string.Empty); 
                }
                port = gThreadGetPrinterInfo_Data.port;
                // fw is derived from the MIB system and device descriptions. mergeBinToDataFile
                // later writes this same value into a backup's firmware.txt.
                fw = ExtractFWFromInfoMIB.GetFWFromInfoMIB(gThreadGetPrinterInfo_Data.sysDescr, gThreadGetPrinterInfo_Data.hrDeviceDescr);
                sysOID = gThreadGetPrinterInfo_Data.sysOID;
                userID = gThreadGetPrinterInfo_Data.cert_id;
                userPass = gThreadGetPrinterInfo_Data.cert_pass;
                // The save-passcode flag comes from the stored list entry rather than from the
                // fetch, so the checkbox shows what the user saved, and isRemember follows it.
                gThreadGetPrinterInfo_Data.cert_bSavePass = PrinterData.gPrinterList[gThreadGetPrinterInfo_Index].cert_bSavePass;
                this.chkBox_RememberPass.Checked = gThreadGetPrinterInfo_Data.cert_bSavePass;
                isRemember = chkBox_RememberPass.Checked;

                displayFWInfo(PrintName, ip, mac, fw);
                this.panel_DataMng.Show();
                this.panel_FWInfo.Show();
                this.panel_WidgetMng.Show();
                btn_DeletePrinter.Visible = true;

                // STATUS_NORMAL lays out widgets from the fetched data. STATUS_UPDATED, used after
                // a widget command, lays out from printerInfoAfterUpdate and marks each commanded
                // widget with its outcome.
                if (nStatus == UPDATE_STATUS.STATUS_NORMAL)
                {
                    getListWidgetWithButton(gThreadGetPrinterInfo_Data);
                    displayWidgetWithButton();
                }
                else if (nStatus == UPDATE_STATUS.STATUS_UPDATED)
                {
                    getListWidgetWithButton(printerInfoAfterUpdate);
                    displayWidgetAfterUpdate(printerInfoAfterUpdate);
                }
                // Backups are grouped by sysOID: every printer with the same sysOID shares
                // AppData\Bkup\<sysOID>. That is why reloadBackupTable can list other printers'
                // backups for copying.
                BackupFolderSysOID = AppSetting.gsAppDataFolder + "\\Bkup\\" + sysOID;
                reloadBackupTable(BackupFolderSysOID);
            }
            catch (Exception ex)
            {
                HandleExceptionHelper.ProcessException(ex, "Error");
            }
        }

        private void displayFWInfo(string printName, string ip, string mac, string fw)
        {
            lb_PrinterName.Text = printName;
            lb_IP.Text = ip;
            lb_MacAdress.Text = Localize.GetLocalize("IDS_PRINTER_LIST_MAC_ADDRESS") + ": " + mac;
            lb_FWver.Text = Localize.GetLocalize("IDS_LABEL_PRINTERLIST_FW_VERSION") + ": " + fw;
        }

        /// <summary>
        /// Worker body for the info fetch. It queries the printer, adds data-file info, fetches the
        /// firmware catalogue when the update server answers, then compares the result with the
        /// registered entry. Each WaitOne is a checkpoint where btn_DeletePrinter_Click can hold
        /// the thread. Results go only into static fields that timer_GetPrinterInfo_Tick reads
        /// after the thread ends.
        /// </summary>
        private void ThreadFunc_GetPrinterInfo()
        {
            // The index is copied once, so the comparisons below check against the printer this
            // fetch started for.
            int itemIndex = gThreadGetPrinterInfo_Index;

            // Check printer index
            if ((itemIndex < 0) || (itemIndex >= PrinterData.gPrinterList.Count))
            {
                return;
            }
            // First checkpoint, before any network work starts.
            mreThreadGetPrinterInfo.WaitOne();//Thread go to suspended
            
            //Check Server connection is enable or not
            CheckServerConnectionEnable check = new CheckServerConnectionEnable();
            
            // Get printer informations
            gThreadGetPrinterInfo_Data = GetInfoFromPrinter.GetPrinterInfo(gThreadGetPrinterInfo_Index);


            // Checkpoint after the printer query.
            mreThreadGetPrinterInfo.WaitOne();//Thread go to suspended

            ClonerMetro.Common.Downloader.BaseDownloadChain.parrent = this;

            GetPrinterInfoFromDataFile getPrinterInfoFromDataFile = new GetPrinterInfoFromDataFile();
            gThreadGetPrinterInfo_Data = getPrinterInfoFromDataFile.GetPrinterInfo(gThreadGetPrinterInfo_Data);

            // Check connection is error ?
            mreThreadGetPrinterInfo.WaitOne();//Thread go to suspended
            string urlUpdateXmlFile = AppSetting.gAppSetting.urlUpdateXmlFile;
            // When the update server does not answer, bNoFWversionInfo is set and the firmware
            // comparison below is skipped. Otherwise the firmware catalogue is fetched for this
            // printer.
            if (!check.IsServerConnectionEnable(urlUpdateXmlFile))
            {                
                bNoFWversionInfo = true;
            }
            else
            {
                bNoFWversionInfo = false;
                System.Diagnostics.Trace.WriteLine("BEGIN RECEIVE FILE INFORMATION FIRMWARE");
                GetFWServer.GetFirmwareServer(gThreadGetPrinterInfo_Index);
                System.Diagnostics.Trace.WriteLine("Communicate successful");
                System.Diagnostics.Trace.WriteLine("END RECEIVE FILE INFORMATION FIRMWARE");
            }

            // Check printer exists
            if (string.IsNullOrEmpty(gThreadGetPrinterInfo_Data.macAddress) == true)
            {
                // An empty MAC means the printer gave no answer. The fetch ends here with the
                // disconnect result and no firmware check.
                gThreadGetPrinterInfo_Result = APP_ERROR.APP_MSG_PRINTER_LIST_PRN_DISCONNECT;
                return;
            }

            // Compare with registered device - Check device information conform with server information
            if (PrinterData.gPrinterList[itemIndex].sysOID != gThreadGetPrinterInfo_Data.sysOID)
            {
                // The checks run in a fixed order and only the first mismatch is reported: sysOID,
                // then MAC, then system name. A changed name is the only mismatch the tick handler
                // lets the user accept.
                gThreadGetPrinterInfo_Result = APP_ERROR.APP_MSG_PRINTER_LIST_DIFFERENCE_REGITER;
            }
            else if (PrinterData.gPrinterList[itemIndex].macAddress != gThreadGetPrinterInfo_Data.macAddress)
            {
                gThreadGetPrinterInfo_Result= APP_ERROR.APP_MSG_PRINTER_LIST_CONNECT_DIFFERENCE_REGITER;
            }
            else if (PrinterData.gPrinterList[itemIndex].sysName != gThreadGetPrinterInfo_Data.sysName)
            {
                gThreadGetPrinterInfo_Result= APP_ERROR.APP_MSG_PRINTER_LIST_PRN_SYSNAME_CHANGE;
            }
            else
            {
                // Detect to update a firmware
                string fwVersion = ExtractFWFromInfoMIB.GetFWFromInfoMIB(gThreadGetPrinterInfo_Data.sysDescr,
                    gThreadGetPrinterInfo_Data.hrDeviceDescr);
                // The firmware check runs only when everything matched and a server firmware entry
                // exists.
                if (GetFWServer.fwObject != null)
                {
                    if (!bNoFWversionInfo && !string.IsNullOrEmpty(fwVersion) && !string.IsNullOrEmpty(GetFWServer.fwObject.FWVersion))
                    {
                        long fwVersionPrinter;
                        long fwVersionServer;
                        // Versions become comparable numbers by left-padding each dot-separated
                        // part to four digits and joining the parts. '1.2.30' gives '000100020030'
                        // (100020030) and '1.10.0' gives '000100100000' (100100000), so 1.10.0
                        // compares greater. A part that is not all digits makes TryParse fail, and
                        // then no update is offered.
                        Boolean bFwVersionPrinterIsNumber = long.TryParse(string.Concat(fwVersion.Split('.').Select(t => t.PadLeft(4, '0'))), out fwVersionPrinter);
                        Boolean bFwVersionServerIsNumber = long.TryParse(string.Concat(GetFWServer.fwObject.FWVersion.Split('.').Select(t => t.PadLeft(4, '0'))), out fwVersionServer);
                        if (bFwVersionPrinterIsNumber)
                        {
                            if (bFwVersionServerIsNumber && (fwVersionPrinter < fwVersionServer))
                            {
                                // Only a strictly newer server version flags an update.
                                // hasUpdateFW later makes the Update Firmware button visible.
                                gThreadGetPrinterInfo_Result = APP_ERROR.APP_MSG_PRINTER_LIST_PRN_FW_NEED_UPDATE;
                                hasUpdateFW = true;
                            }
                        }
                    }
                    else
                    {
                        // Reached when the server is unreachable or either version string is
                        // empty; no update is offered.
                        gThreadGetPrinterInfo_Result = APP_ERROR.APP_NO_ERROR;
                        hasUpdateFW = false;
                    }
                }
            }
            // Last checkpoint before the thread ends and the tick handler takes over.
            mreThreadGetPrinterInfo.WaitOne();//Thread exit suspedned
        }

        /// <summary>
        /// Runs on the UI thread on every tick of timer_GetPrinterInfo until the info thread has
        /// ended, then unlocks navigation and acts on gThreadGetPrinterInfo_Result. Identity
        /// mismatches show a message and leave the detail area hidden. A renamed printer can be
        /// accepted, and a newer firmware can be installed. Anything that ends as APP_NO_ERROR is
        /// displayed.
        /// </summary>
        private void timer_GetPrinterInfo_Tick(object sender, EventArgs e)
        {
            // Printer is being deleted
            if ((gThreadGetPrinterInfo != null) && gThreadGetPrinterInfo.IsAlive)
            {
                return;
            }
            // While a deletion is in progress the timer keeps ticking without doing anything.
            if (bDeletingPrinter == true)
            {
                return;
            }
            if (bDeletedPrinter == true)
            {
                // After a deletion aborted the fetch, the partial data is discarded instead of
                // displayed.
                this.timer_GetPrinterInfo.Stop();
                bDeletedPrinter = false;
                return;
            }
            gThreadGetPrinterInfo = null;
            this.timer_GetPrinterInfo.Stop();
            btn_AddPrinter.Enabled = true;
            this.lblApp.Enabled = true;
            this.lblPrinter.Enabled = true;
            DisableListPrinter(false);
            label_InfoMessage.Visible = false;
            // Apply is made visible again here; the widget branch below hides it when no widget
            // data arrived.
            this.btnApply.Visible = true;

            // Update firmware ?
            if (hasUpdateFW)
            {
                // The Update Firmware button follows the flag the thread set.
                btn_UpdateFW.Visible = true;
            }
            else
            {
                btn_UpdateFW.Visible = false;
            }

            // These identity errors are final for this fetch: only the message is shown and the
            // detail panels stay hidden.
            if ((gThreadGetPrinterInfo_Result == APP_ERROR.APP_MSG_PRINTER_LIST_PRN_DISCONNECT) ||
                 (gThreadGetPrinterInfo_Result == APP_ERROR.APP_MSG_PRINTER_LIST_DIFFERENCE_REGITER) ||
                 (gThreadGetPrinterInfo_Result == APP_ERROR.APP_MSG_PRINTER_LIST_CONNECT_DIFFERENCE_REGITER))
            {
                // Display message
                MainForm.DisplayMessage(gThreadGetPrinterInfo_Result);
                return;
            }
            else if (gThreadGetPrinterInfo_Result == APP_ERROR.APP_MSG_PRINTER_LIST_PRN_SYSNAME_CHANGE)
            {
                // Display message
                DialogResult res = MainForm.DisplayMessage(gThreadGetPrinterInfo_Result);

                // Continue update
                if ((res == DialogResult.OK) || (res == DialogResult.Yes))
                {
                    // Change name
                    int itemIndex = gThreadGetPrinterInfo_Index;
                    if ((itemIndex < 0) || (itemIndex >= PrinterData.gPrinterList.Count))
                    {
                        return;
                    }
                    // The stored PRINT_SETTING is copied out, renamed to the name the printer now
                    // reports and written back. The list is then rebuilt so the row shows the new
                    // name.
                    PRINT_SETTING printer = PrinterData.gPrinterList[itemIndex];
                    printer.sysName = gThreadGetPrinterInfo_Data.sysName;
                    PrinterData.Replace(printer, itemIndex);
                    this.pnPrinter.Controls.Remove(pnPrinterList);
                    UpdatePrintList();

                    //  Re-update
                    gThreadGetPrinterInfo_Index = -1;
                    // With the index at -1, this only clears the detail area and returns at its
                    // range check. Focusing the row again starts a fresh fetch, which now matches
                    // the stored name.
                    this.UpdateCurrentPrinterInfo();
                }
                return;
            }
            else if (gThreadGetPrinterInfo_Result == APP_ERROR.APP_MSG_PRINTER_LIST_PRN_FW_NEED_UPDATE)
            {
                // Display message
                DialogResult res = MainForm.DisplayMessage(gThreadGetPrinterInfo_Result);

                // Continue update
                if ((res == DialogResult.OK) || (res == DialogResult.Yes))
                {
                    // Update FW
                    this.ProcessUpdateFw();
                    // The firmware flow takes over the detail area, so nothing is displayed here.
                    return;
                }
                else
                {
                    // Display new information
                    gThreadGetPrinterInfo_Result = APP_ERROR.APP_NO_ERROR;
                }
            }

            // Check widget information load is success or fail
            if (gThreadGetPrinterInfo_Data.currentPrinterInfo == null)
            {
                // No widget data came back, so the widget area shows a message instead of buttons
                // and Apply is hidden. WIDGET_NONE makes displayWidgetWithButton keep that
                // message, because getListWidgetWithButton returns early without changing the
                // mode.
                label_WidgetInfo.Text = Localize.GetLocalize("MSG_PRINTER_LIST_PRN_NOT_GET_INFO_WIDGET");
                label_WidgetInfo.Visible = true;
                btnApply.Visible = false;
                wgMode = WIDGET_MODE.WIDGET_NONE;
            }

            // Only APP_NO_ERROR reaches the display; a rename or firmware branch has already
            // returned.
            if (gThreadGetPrinterInfo_Result == APP_ERROR.APP_NO_ERROR)
            {
                // open panel
                displayPrinterInfo();
            }
        }

        /// <summary>
        /// Starts a firmware update for the selected printer on gThreadUpdateFW and lets
        /// timer_UpdateFW poll it. The list, the tabs, Add and Remove are locked first and stay
        /// locked until timer_UpdateFW_Tick runs.
        /// </summary>
        private void ProcessUpdateFw()
        {
            int itemIndex = gThreadGetPrinterInfo_Index;

            label_InfoMessage.Text = Localize.GetLocalize("IDS_MSG_PRINTERLIST_WAIT_UPDATE_FIRMWARE");
            label_InfoMessage.Visible = true;
            DisableListPrinter(true);
            this.lblApp.Enabled = false;
            this.lblPrinter.Enabled = false;
            this.btn_DeletePrinter.Visible = false;
            this.btn_AddPrinter.Enabled = false;

            //Process update firmware
            string fwFullPath = AppSetting.gsTempAppDataFolder + "\\" + GetFWServer.fwObject.File;
            // The firmware file is the catalogue's file name under the temp app-data folder. The
            // target address comes from the stored list entry, IPv4 first, then IPv6.
            string ipForUpdate = string.Empty;
            if (string.IsNullOrEmpty(PrinterData.gPrinterList[itemIndex].ipv4Address))
            {
                ipForUpdate = PrinterData.gPrinterList[itemIndex].ipv6Address;
            }
            else 
            {
                ipForUpdate = PrinterData.gPrinterList[itemIndex].ipv4Address;
            }
            // The path and address reach UpdateFirmware through its static fields, so both are set
            // before the thread starts.
            UpdateFirmware.filePath = fwFullPath;
            UpdateFirmware.ip = ipForUpdate;
            //Extract firmware
            System.Diagnostics.Trace.WriteLine("BEGIN UPDATE FIRMWARE");
            gThreadUpdateFW = new Thread(UpdateFirmware.ExtractFirmware);
            gThreadUpdateFW.Start();
            this.timer_UpdateFW.Start();
        }

        /// <summary>
        /// After the firmware thread ends, unlocks the UI and acts on
        /// UpdateFirmware.getFirmware_result. An update already running for another printer, or a
        /// failed firmware download, shows a message and redisplays the old info. Otherwise the
        /// printer gets timeWaitUpdateFirmware milliseconds before timer_CheckAccessMIB_UpdateFW
        /// starts asking whether it answers again.
        /// </summary>
        private void timer_UpdateFW_Tick(object sender, EventArgs e)
        {          
            // Wait
            if ((gThreadUpdateFW != null) && (gThreadUpdateFW.IsAlive == true))
                return;

            System.Diagnostics.Trace.WriteLine("Communicate to server OK");

            gThreadUpdateFW = null;
            this.timer_UpdateFW.Stop();
            // The flag is cleared here so the button stays hidden until a later fetch finds a
            // newer version again.
            hasUpdateFW = false;
            this.pnPrinterList.Enabled = true;

            this.lblPrinter.Enabled = true;
            this.lblApp.Enabled = true;
            this.btn_AddPrinter.Enabled = true;

            this.DisableListPrinter(false);

            // Update firmware - A printer
            if (UpdateFirmware.getFirmware_result == APP_ERROR.APP_ERR_UPDATER_ALREADY_START)
            {
                MainForm.DisplayMessage(APP_ERROR.APP_ERR_UPDATER_ALREADY_START);
                this.label_InfoMessage.Visible = false;
                this.displayPrinterInfo();
                return;
            }
            else if (UpdateFirmware.getFirmware_result == APP_ERROR.APP_ERR_FAIL_GET_FIRMWARE)
            {
                // Display message
                string message = Localize.GetLocalize("MSG_PRINTER_LIST_MSG_FAIL_GET_FIRMWARE");
                DlgMessageBox.Show(message, DlgMessageBox.enumMessageButton.OK, this);
                label_InfoMessage.Visible = false;
                this.displayPrinterInfo();
                return;
            }

            // Check MIB access after the update
            System.Diagnostics.Trace.WriteLine(string.Format("Printer Name: {0} - Address: {1}", 
                gThreadGetPrinterInfo_Data.sysName, string.IsNullOrEmpty(gThreadGetPrinterInfo_Data.ipv4Address) ? gThreadGetPrinterInfo_Data.ipv6Address : gThreadGetPrinterInfo_Data.ipv4Address));
            System.Diagnostics.Trace.WriteLine("Update firmware successful.");
            System.Diagnostics.Trace.WriteLine("END UPDATE FIRMWARE");
            int time = 0;
            // The configured wait is stored as text and becomes the MIB timer's Interval, so the
            // first check comes one full wait after the update.
            int.TryParse(AppSetting.gAppSetting.timeWaitUpdateFirmware, out time);
            timer_CheckAccessMIB_UpdateFW.Interval = time;
            timer_CheckAccessMIB_UpdateFW.Start();
        }
        
        /// <summary>
        /// Hides every detail control, clears the current printer's credentials unless they are
        /// remembered, and runs the same firmware flow as accepting the update prompt.
        /// </summary>
        private void btn_UpdateFW_Click(object sender, EventArgs e)
        {
            if (this.mPanel.HasChildren)
            {
                foreach (Control ctl in this.mPanel.Controls)
                {
                    ctl.Visible = false;
                }
            }
            RemoveIdPasscode(isRemember);
            this.ProcessUpdateFw();
        }

        /// <summary>
        /// Repeats at the configured wait until CheckResultAccessMIB returns non-zero, then
        /// refetches the printer's details so the new firmware version is shown.
        /// </summary>
        private void timer_CheckAccessMIB_UpdateFW_Tick(object sender, EventArgs e)
        {
            //check result response from GetInfo using MIB
            int result = CheckResultAccessMIB();
            if (result == 0)
            {
                return;
            }

            this.timer_CheckAccessMIB_UpdateFW.Stop();
            this.label_InfoMessage.Visible = false;
            this.UpdateCurrentPrinterInfo();
        }
        
        /// <summary>
        /// Finishes a backup once Thread_Backup has ended. A failed download deletes the new
        /// folder. On success, the oldest backup is deleted if the user agreed to replace it, the
        /// downloaded data is merged into BackupDataFile, and the detail area is redisplayed, which
        /// reloads the backup table.
        /// </summary>
        private void BackupTimer_Tick(object sender, EventArgs e)
        {
            if ((gThreadBackup != null) && gThreadBackup.IsAlive) return;
            timer_Backup.Stop();

            // Request command fail by server or timeout
            if (gThreadBackup_result == APP_ERROR.APP_BKP_BACKUP_CANNOT_GET_DATA)
            {
                string msg = Localize.GetLocalize("MSG_PRINTER_LIST_MSG_BACKUP_UNSUCCESS_GET_DATA");
                DlgMessageBox.Show(msg, DlgMessageBox.enumMessageButton.OK, this);

                // The new folder is removed so no incomplete backup is left on disk.
                DeleteFolder(newDirectoryInfo);
                hideShowControlsWhileBackup(false);
                System.Diagnostics.Trace.WriteLine("End time get data");
                System.Diagnostics.Trace.WriteLine("Get data failed");
                System.Diagnostics.Trace.WriteLine("END PROCESS BACKUP");

                return;
            }
            // Row 0 of DirectoryNamePathSorted is the oldest backup, because the table was sorted
            // by timestamp ascending. It is deleted only now, after the new download has
            // succeeded.
            if (deleteOldestFolderFlg && DirectoryNamePathSorted.Rows.Count > 0)
            {
                System.IO.DirectoryInfo removeDict = new System.IO.DirectoryInfo(DirectoryNamePathSorted.Rows[0][0].ToString());
                DeleteFolder(removeDict);
            }

            // A merge failure also discards the new folder, so a backup without BackupDataFile is
            // not kept.
            if (!mergeBinToDataFile(newDirectoryInfo, fw))
            {
                DlgMessageBox.Show(Localize.GetLocalize("MSG_PRINTER_LIST_MSG_BACKUP_UNSUCCESS_GET_DATA"), DlgMessageBox.enumMessageButton.OK, this);
                DeleteFolder(newDirectoryInfo);
                hideShowControlsWhileBackup(false);
                return;
            }

            // Display information
            hideShowControlsWhileBackup(false);
            // displayPrinterInfo reloads the backup table, so the new backup appears in the list.
            displayPrinterInfo();

            // Success message
            string msgComplete = Localize.GetLocalize("MSG_PRINTER_LIST_MSG_COMPLETE_BACKUP");
            DlgMessageBox.Show(msgComplete, DlgMessageBox.enumMessageButton.OK, this);
            System.Diagnostics.Trace.WriteLine("End time get data");
            System.Diagnostics.Trace.WriteLine("Get data successful");
            System.Diagnostics.Trace.WriteLine("END PROCESS BACKUP");
        }

        /// <summary>
        /// Cancels a running backup download by aborting its thread and stops timer_Backup, so
        /// BackupTimer_Tick never reports it. The UI is then returned to normal. The new folder is
        /// not deleted here; reloadBackupTable removes any backup folder lacking BackupDataFile the
        /// next time it runs.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Kill backup thread
            if ((gThreadBackup != null) && gThreadBackup.IsAlive)
            {
                gThreadBackup.Abort();
            }
            timer_Backup.Stop();

            // The result is cleared so a later tick or run does not act on a half-finished
            // download.
            gThreadBackup_result = APP_ERROR.APP_NO_ERROR;

            // Cancel message
            string msgComplete = Localize.GetLocalize("MSG_PRINTER_LIST_MSG_CANCEL_BACKUP");
            DlgMessageBox.Show(msgComplete, DlgMessageBox.enumMessageButton.OK, this);

            System.Diagnostics.Trace.WriteLine("End time get data");
            System.Diagnostics.Trace.WriteLine("Backup is canceled.");
            System.Diagnostics.Trace.WriteLine("END PROCESS BACKUP");

            hideShowControlsWhileBackup(false);
        }
        
        /// <summary>
        /// Prepares a backup of the selected printer. It builds the target folder &lt;sysOID
        /// folder&gt;\&lt;mac&gt;_&lt;timestamp&gt;, enforces the per-printer backup limit and a
        /// 500 MB free-space floor, then starts the connection check on gThreadCheckConnect. The
        /// rest happens in timer_CheckConnect_Tick, ContinueBackup, Thread_Backup and
        /// BackupTimer_Tick.
        /// </summary>
        private void btnBackup_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Trace.WriteLine("BEGIN PROCESS BACKUP");
            System.Diagnostics.Trace.WriteLine(string.Format("Printer Name: {0} - Address: {1}", PrintName, ip));

            // Huy Icon guild setting. 
            RemoveIdPasscode(isRemember);

            // Each run starts without pruning; only the limit check below can turn it on.
            this.deleteOldestFolderFlg = false;
            BackupFolderSysOID = AppSetting.gsAppDataFolder + "\\Bkup\\" + sysOID;
            // ipVersion is the printer's address in URL form (IPv4 first, else IPv6), plus ':port'
            // when a port is set. It is kept in a static field because the check-connect and
            // backup threads read it.
            ipVersion = GetIPTypeUrl.GetIpTypeUrl(string.IsNullOrEmpty(gThreadGetPrinterInfo_Data.ipv4Address) ? gThreadGetPrinterInfo_Data.ipv6Address : gThreadGetPrinterInfo_Data.ipv4Address, true)
                + (string.IsNullOrEmpty(port) ? string.Empty : ":" + port);
            DateTime dateTimeBackup = DateTime.Now;
            // The timestamp uses stringDateFormat (yy_MM_dd HH_mm_ss). The backup listing and
            // pruning parse it back with the same format.
            string strBackupDatetime = dateTimeBackup.ToString(stringDateFormat);
            string newDirectoryNamePath = BackupFolderSysOID + @"\" + mac + "_" + strBackupDatetime;
            // Kept in the field because timer_CheckConnect_Tick passes it on to ContinueBackup
            // later.
            this.newDirectoryNamePath = newDirectoryNamePath;
            try
            {
                this.hideShowControlsWhileBackup(true);

                // Pruning is considered only when the listed backups already reach
                // bMaxNum_BackupPrinter and the folder exists. Subfolders whose names contain this
                // printer's MAC are collected with their timestamps as yyyyMMddHHmmss numbers,
                // then sorted oldest first.
                if ((this.backupTableStore.Rows.Count >= AppSetting.gAppSetting.bMaxNum_BackupPrinter) &&
                    (System.IO.Directory.Exists(BackupFolderSysOID)))
                {
                    string[] folderPath = System.IO.Directory.GetDirectories(BackupFolderSysOID);
                    long lasDT = 0;
                    DataTable DirectoryNamePath = new DataTable();

                    DirectoryNamePath.Columns.Add("Path", typeof(string));
                    DirectoryNamePath.Columns.Add("DatetimeCreated", typeof(System.Int64));
                    DirectoryNamePath.Columns.Add("OldestFlag", typeof(int));

                    if (folderPath.Length > 0)
                    {
                        foreach (string directory in folderPath)
                        {
                            DirectoryInfo dr = new DirectoryInfo(directory);
                            string directoryNameEx = dr.Name;
                            if (directoryNameEx.IndexOf(mac) != -1)
                            {
                                // Everything after the first underscore is the timestamp, so for a
                                // name '<mac>_<yy_MM_dd HH_mm_ss>' the substring is the stamp
                                // alone, re-rendered as a sortable number. A name that does not
                                // parse throws and ends in the catch below.
                                int nLen = directoryNameEx.Length - (directoryNameEx.IndexOf('_') + 1);
                                string directoryNameEx2 = directoryNameEx.Substring(directoryNameEx.IndexOf('_') + 1, nLen).Trim();
                                Int64.TryParse(DateTime.ParseExact(directoryNameEx2, stringDateFormat, CultureInfo.InvariantCulture).ToString("yyyyMMddHHmmss"),out lasDT);
                                if (lasDT > 0)
                                {
                                    DirectoryNamePath.Rows.Add(directory, lasDT, 0);
                                }
                            }
                        }
                        DirectoryNamePath.DefaultView.Sort = "DatetimeCreated ASC";
                        this.DirectoryNamePathSorted = DirectoryNamePath.DefaultView.ToTable();
                    }
                    // At the limit the user chooses. No aborts the backup. Yes only sets
                    // deleteOldestFolderFlg; the oldest folder is deleted later, in
                    // BackupTimer_Tick, once the new backup succeeds.
                    if (this.DirectoryNamePathSorted.Rows.Count >= AppSetting.gAppSetting.bMaxNum_BackupPrinter)
                    {
                        // Append backup ?
                        string result = Localize.GetLocalize("MSG_PRINTER_LIST_MSG_CONFIRM_BACKUP");
                        DialogResult yesNoBackUp = DlgMessageBox.Show(result, DlgMessageBox.enumMessageButton.YesDefaultNo, this);
                        if (yesNoBackUp == DialogResult.No)  // Yes, No
                        {
                            hideShowControlsWhileBackup(false);
                            return;
                        }

                        this.deleteOldestFolderFlg = true;
                    }
                }
                if (!System.IO.Directory.Exists(newDirectoryNamePath))
                {
                    System.IO.Directory.CreateDirectory(newDirectoryNamePath);
                }

                // newDirectoryInfo is what BackupTimer_Tick and ContinueBackup delete when the
                // backup fails.
                newDirectoryInfo = new DirectoryInfo(newDirectoryNamePath);

                DriveInfo destination = new DriveInfo(Path.GetPathRoot(AppSetting.gsAppDataFolder));
                // Free space is compared in whole mebibytes. 524,288,000 free bytes gives 500,
                // which is at the floor and aborts the backup.
                long destFreeSpace = destination.TotalFreeSpace / 1048576;
                if (destFreeSpace <= 500)
                {
                    string msg = Localize.GetLocalize("MSG_PRINTER_LIST_MSG_ERROR_NOT_ENOUGH_SPACE");
                    DlgMessageBox.Show(msg, DlgMessageBox.enumMessageButton.OK, this);

                    newDirectoryInfo.Delete();
                    hideShowControlsWhileBackup(false);
                    return;
                }

                // resultTable gets one row per file to download. Thread_Backup takes the URL
                // scheme from requestType and downloads only the rows whose resultOfRequest is 0.
                resultTable = new DataTable();
                resultTable.Columns.Add(colum_requestType, typeof(String));
                resultTable.Columns.Add(colum_resultOfRequest, typeof(Int32));
                resultTable.Columns.Add("dataFile", typeof(String));

                // The connection check runs off the UI thread; timer_CheckConnect_Tick waits for
                // it and then calls ContinueBackup.
                gThreadCheckConnect = new Thread(() => { Thread_CheckConnect(ipVersion); });
                gThreadCheckConnect.Start();
                this.timer_CheckConnect.Start();
            }
            catch (Exception)
            {
                // Any failure while preparing removes the new folder and restores the UI before
                // reporting that the printer could not be accessed.
                DeleteFolder(new DirectoryInfo(newDirectoryNamePath));
                hideShowControlsWhileBackup(false);
                DlgMessageBox.Show(Localize.GetLocalize("MSG_PRINTER_LIST_MSG_BACKUP_UNSUCCESS_ACCESS_PRINTER"), DlgMessageBox.enumMessageButton.OK, this);
            }
        }

        /// <summary>
        /// Worker body of the connection check. It sets httpOrHttpsUrl to empty and result to 0,
        /// and ContinueBackup reads a result of 0 as rsOfConnection.OK.
        /// </summary>
        private void Thread_CheckConnect(string ipVersion)
        {
            httpOrHttpsUrl = string.Empty;
            result = 0;

            result = 0;
        }

        /// <summary>
        /// Records the connection check as the single row of resultTable: the scheme, the result
        /// code and the printer's backup data file name. OK starts Thread_Backup with timer_Backup
        /// polling every 100 ms. Cancel or any other code deletes the new folder, restores the UI
        /// and shows the matching message.
        /// </summary>
        private void ContinueBackup(DataTable resultTable, string ipVersion, string newDirectoryName)
        {
            Boolean result_suscces = false;
            Boolean result_cancle = false;
            DataRow row = resultTable.NewRow();
            row[colum_resultOfRequest] = result;
            row[colum_requestType] = httpOrHttpsUrl;
            row["dataFile"] = AppSetting.PRINTER_INFO_DATA_BACKUP;
            resultTable.Rows.Add(row);
            // Only OK and Cancel are told apart; CannotAccess, -1 and any other value fall through
            // as a failed access.
            if (result == (int)rsOfConnection.OK) // OK
            {
                result_suscces = true;
            }
            else if (result == (int)rsOfConnection.Cancel) // Cancel
            {
                result_cancle = true;
            }

            // Cannot access printer
            if (result_suscces != true)
            {
                DeleteFolder(newDirectoryInfo);
                hideShowControlsWhileBackup(false);

                if (result_cancle)
                {
                    DlgMessageBox.Show(Localize.GetLocalize("MSG_PRINTER_LIST_MSG_CANCEL_BACKUP"), DlgMessageBox.enumMessageButton.OK, this);
                    System.Diagnostics.Trace.WriteLine("Backup is canceled.");
                    System.Diagnostics.Trace.WriteLine("END PROCESS BACKUP");
                }
                else
                {
                    DlgMessageBox.Show(Localize.GetLocalize("MSG_PRINTER_LIST_MSG_BACKUP_UNSUCCESS_ACCESS_PRINTER"), DlgMessageBox.enumMessageButton.OK, this);
                    System.Diagnostics.Trace.WriteLine("Backup failed.");
                    System.Diagnostics.Trace.WriteLine("END PROCESS BACKUP");
                }
            }
            else
            {// Printer can be accessed, start the download thread
                // The thread reads the userID and userPass fields when it starts, so credentials
                // entered through reEnterUserPass during the check are the ones the download
                // begins with.
                gThreadBackup = new Thread(() => { Thread_Backup(resultTable, ipVersion, newDirectoryName, userID, userPass); });
                gThreadBackup.Start();
                this.timer_Backup.Interval = 100;
                this.timer_Backup.Start();
            }
        }

        /// <summary>
        /// Waits for gThreadCheckConnect to end, then continues the backup on the UI thread using
        /// the fields that btnBackup_Click and the check thread filled in.
        /// </summary>
        private void timer_CheckConnect_Tick(object sender, EventArgs e)
        {
            // Wait for thread finish
            if ((gThreadCheckConnect != null) && gThreadCheckConnect.IsAlive)
            {
                return;
            }
            gThreadCheckConnect.Abort();

            this.timer_CheckConnect.Stop();

            ContinueBackup(resultTable, ipVersion, newDirectoryNamePath);
        }

        // Check connection before backup execution
        private int checkConnectionBeforeBackup(string ipVersion, out string httpOrHttpsUrl, string fileName)
        {
            httpOrHttpsUrl = "http://";

            HttpWebRequest req = null;
            try
            {
                req = WebRequest.Create(httpOrHttpsUrl + ipVersion + "/data/" + fileName) as HttpWebRequest;
            }
            catch
            {
                // A malformed address makes Create throw, which is reported as CannotAccess.
                return (int)rsOfConnection.CannotAccess;
            }

            req.Timeout = AppSetting.gAppSetting.accessBkupFileTimeout;
            req.UserAgent = AppSetting.gAppSetting.defaultUserAgent;
            // Credentials are attached when either the ID or the passcode is non-empty.
            if (!(string.IsNullOrEmpty(userID) && string.IsNullOrEmpty(userPass)))
            {
                req.Credentials = new NetworkCredential(userID, userPass);
            }

            // Get response from httpRequest
            try
            {
                using (HttpWebResponse res = req.BetterGetResponse() as HttpWebResponse)
                {
                    // Waiting for user entered password. It's going to backup process with password.
                    System.Threading.Thread.Sleep(300000);
                    return (int)rsOfConnection.OK;
                }
            }
            catch (WebException ex)
            {
                // Return to true if protocol error is forbidden
                using (HttpWebResponse resp = (HttpWebResponse)ex.Response)
                {
                    // A WebException without a response, such as a timeout or refused connection,
                    // counts as the printer being unreachable.
                    if (resp == null)
                    {
                        return (int)rsOfConnection.CannotAccess;
                    }

                    // Forbidden over http leads to a single https attempt with the same path and
                    // credentials.
                    if (resp.StatusCode == HttpStatusCode.Forbidden)
                    {
                        httpOrHttpsUrl = "https://";
                        HttpWebRequest reqSecurity = WebRequest.Create(httpOrHttpsUrl + ipVersion+ "/data/" + fileName) as HttpWebRequest;
                        reqSecurity.Timeout = AppSetting.gAppSetting.accessURLTimeout;
                        if (!(string.IsNullOrEmpty(userID) && string.IsNullOrEmpty(userPass)))
                        {
                            reqSecurity.Credentials = new NetworkCredential(userID, userPass);
                        }

                        try
                        {
                            HttpWebResponse ressSecurity = (HttpWebResponse)reqSecurity.GetResponse();
                            return (int)rsOfConnection.OK;
                        }
                        catch (WebException exSecurity)
                        {
                            HttpWebResponse respSecurity = (HttpWebResponse)exSecurity.Response;
                            if (respSecurity == null)
                            {
                                return (int)rsOfConnection.CannotAccess;
                            }
                            else if (respSecurity.StatusCode == HttpStatusCode.Unauthorized)
                            {
                                // Unauthorized over https asks for new credentials, the same as
                                // the http case below.
                                if (reEnterUserPass())
                                {
                                    return checkConnectionBeforeBackup(ipVersion, out httpOrHttpsUrl, fileName);
                                }
                                else
                                {
                                    return (int)rsOfConnection.Cancel;
                                }
                            }
                            else
                            {// return error code
                                return (int)rsOfConnection.CannotAccess;
                            }
                        }
                    }
                    else if (resp.StatusCode == HttpStatusCode.Unauthorized)
                    {
                        // Recursion repeats until the printer accepts the credentials, refuses in
                        // another way, or the user closes the dialog.
                        if (reEnterUserPass())
                        {
                            return checkConnectionBeforeBackup(ipVersion, out httpOrHttpsUrl, fileName);
                        }
                        else
                        {
                            return (int)rsOfConnection.Cancel;
                        }
                    }
                    else
                    {
                        return (int)rsOfConnection.CannotAccess;
                    }
                }
            }
            catch (Exception ex)
            {
                HandleExceptionHelper.ProcessException(ex, "Error");
                return -1;
            }
        }

        /// <summary>
        /// Asks for an ID and passcode in a modal dialog owned by this form. On OK they replace the
        /// userID and userPass fields that later requests and the backup thread use. Closing the
        /// dialog, or an error, returns false, which callers turn into a cancel.
        /// </summary>
        private bool reEnterUserPass()
        {
            try
            {
                DlgInputPasscode msg = new DlgInputPasscode(this, DlgInputPasscode.TypeInputDialog.Normal);
                if (msg.ShowDialog(this) == DialogResult.OK)
                {
                    userID = msg.cert_id;
                    userPass = msg.cert_pass;
                    return true;
                }
                //bấm nút x hoặc close thi return false, cancle về màn hình printerlist
                return false;
            }
            catch (Exception ex)
            {
                HandleExceptionHelper.ProcessException(ex, "Error");
                return false;
            }
        }

        /// <summary>
        /// Deletes a folder's top-level files, waiting in 500 ms steps while each one is locked,
        /// then deletes the folder itself without recursion, so a folder that still has subfolders
        /// makes Delete throw. Every exception is reported through HandleExceptionHelper and
        /// swallowed. A folder that does not exist is left alone.
        /// </summary>
        private static void DeleteFolder(System.IO.DirectoryInfo directoryInfo)
        {
            try
            {
                if (directoryInfo.Exists)
                {
                    foreach (System.IO.FileInfo file in directoryInfo.GetFiles())
                    {
                        if (file.Exists)
                        {
                            // Waits until the file can be opened for writing before deleting it.
                            while (isFileLocked(file))
                            {
                                System.Threading.Thread.Sleep(500);
                            }
                            file.Delete();
                        }
                    }
                    directoryInfo.Delete();
                }
            }
            catch (System.Exception ex)
            {
                HandleExceptionHelper.ProcessException(ex, "Error");
            }
        }

        // Check file is locked or not
        private static Boolean isFileLocked(FileInfo file)
        {
            FileStream stream = null;
            try
            {
                stream = file.Open(FileMode.Open);
            }
            catch (IOException ex)
            {
                HandleExceptionHelper.ProcessException(ex, "Error");
                return true;
            }
            finally
            {
                if (stream != null) stream.Close();
            }
            return false;
        }

        // Backup thread
        private void Thread_Backup(DataTable resultTable, string ipVersion, string newDirectoryName, string userID, string userPass)
        {
            DownloadResult downloaded;
            string dataFile = string.Empty;
            bool isDataBackup = false;

            // Reset first, because BackupTimer_Tick reads this static result after the thread ends
            // and an earlier run may have left a failure in it.
            gThreadBackup_result = APP_ERROR.APP_NO_ERROR;
            try
            {
                // Download file from printer with filename = dataFile parameter in resultTable
                for (int i = 0; i < resultTable.Rows.Count; i++)
                {
                    // '0' is rsOfConnection.OK as text, since the Int32 column is compared through
                    // ToString.
                    if (resultTable.Rows[i][colum_resultOfRequest].ToString().Equals("0")  // succeesfully 
                        && resultTable.Rows[i]["dataFile"] != null)
                    {
                        dataFile = resultTable.Rows[i]["dataFile"].ToString();

                        // Download file
                        IClonerDownloader downloader = new DownloadFactory().CreateDownloader();
                        //Start time get data
                        System.Diagnostics.Trace.WriteLine("Start time get data");


                        string url = string.Empty;
                        url = resultTable.Rows[i][colum_requestType].ToString() + ipVersion + "/data/" + dataFile;
                        if (ClonerMetro.Common.Utilities.IsWellFormedUriString(url))
                        {
                            // Cached credentials for the URL override those passed in, for this
                            // row and every later one.
                            ServerConnectionInfo serverConnInfo = ServersConnected.GetServerConnectionInfo(url, null, null);
                            if (serverConnInfo != null)
                            {
                                userID = serverConnInfo.UserName;
                                userPass = serverConnInfo.Password;
                            }
                        }

                        ClonerMetro.Common.Downloader.BaseDownloadChain.parrent = this;
                        downloaded = downloader.DownloadFile(resultTable.Rows[i][colum_requestType] + ipVersion + "/data/" + dataFile,
                            newDirectoryName, dataFile, userID, userPass,
                            ServerType.Printer, TimeoutType.BackupTimeout);

                        // One successful row is enough for the whole backup to count as
                        // successful.
                        if (downloaded == DownloadResult.Successfully)
                        {
                            isDataBackup = true;
                        }
                    }
                }

                // Final result
                if (isDataBackup != true)
                {
                    // General error
                    gThreadBackup_result = APP_ERROR.APP_BKP_BACKUP_CANNOT_GET_DATA;
                    return;
                }
            }
            catch (Exception)
            {
                gThreadBackup_result = APP_ERROR.APP_BKP_BACKUP_CANNOT_GET_DATA;
            }
        }

        /// <summary>
        /// True covers the detail area with panel_Backup, showing a wait message and a Cancel
        /// button, and locks the list, the tabs and Add. False reverses this and clears the
        /// message.
        /// </summary>
        private void hideShowControlsWhileBackup(bool backup)
        {
            if (backup)
            {
                this.panel_Backup.Show();
                lbl_message_backup_restore.Text = Localize.GetLocalize("IDS_MSG_PRINTERLIST_WAIT_BACKUP");
                btnCancel.Text = Localize.GetLocalize("IDS_CANCEL");
                btnCancel.Visible = true;
                lbl_message_backup_restore.Visible = true;
                this.mPanel.Hide();
                panel_DataMng.Hide();
                panel_WidgetMng.Hide();
                btn_AddPrinter.Enabled = false;
                this.DisableListPrinter(true);
                this.lblApp.Enabled = false;
                this.lblPrinter.Enabled = false;
            }
            else
            {
                lbl_message_backup_restore.Visible = false;
                this.panel_Backup.Hide();
                lbl_message_backup_restore.Text = string.Empty;
                this.mPanel.Show();
                panel_DataMng.Show();
                panel_WidgetMng.Show();
                btn_AddPrinter.Enabled = true;
                this.DisableListPrinter(false);
                this.lblApp.Enabled = true;
                this.lblPrinter.Enabled = true;
            }
        }
        
        /// <summary>
        /// Same overlay as the backup one but with the restore message; Cancel stays hidden, so a
        /// restore runs to its end.
        /// </summary>
        private void hideShowControlsWhileRestore(bool restore)
        {
            if (restore)
            {
                this.panel_Backup.Show();
                lbl_message_backup_restore.Text = Localize.GetLocalize("MSG_PRINTER_LIST_MSG_SEND_DATA_BACKUP");
                lbl_message_backup_restore.Visible = true;
                btnCancel.Visible = false;
                this.mPanel.Hide();
                panel_DataMng.Hide();
                panel_WidgetMng.Hide();
                btn_AddPrinter.Enabled = false;
                this.DisableListPrinter(true);
                this.lblApp.Enabled = false;
                this.lblPrinter.Enabled = false;
            }
            else
            {
                panel_Backup.Hide();
                lbl_message_backup_restore.Text = string.Empty;
                lbl_message_backup_restore.Visible = false;
                btnCancel.Visible = false;
                this.mPanel.Show();
                panel_DataMng.Show();
                panel_WidgetMng.Show();
                btn_AddPrinter.Enabled = true;
                this.DisableListPrinter(false);
                this.lblApp.Enabled = true;
                this.lblPrinter.Enabled = true;
            }
        }

        /// <summary>
        /// Lists the backups under the given sysOID folder and rebuilds the rows under the backup
        /// header. A subfolder counts only if it holds BackupDataFile; any other subfolder is
        /// deleted on the spot. Each row gets the date parsed from the folder name, a printer name,
        /// the first line of firmware.txt (or '-'), and Restore for this printer's MAC or Copy for
        /// another printer's. Any exception is reported and leaves the table hidden.
        /// </summary>
        private void reloadBackupTable(string BackupFolderSysOID)
        {
            try
            {
                DataTable backupTable = new DataTable();
                backupTable.Columns.Add("BackupDate", typeof(string));
                backupTable.Columns.Add("PrinterName", typeof(string));
                backupTable.Columns.Add("FirmwareVersion", typeof(string));
                backupTable.Columns.Add("RestoreOrCopy", typeof(string));
                backupTable.Columns.Add("SubDirectoryName", typeof(string));

                // The old rows are dropped and the table hidden first, so an empty or failed scan
                // shows no stale rows.
                pnTableBackup.Visible = false;
                pnDataBackup.Controls.Clear();

                this.panel_DataMng.Height = 85;
                if (System.IO.Directory.Exists(BackupFolderSysOID))
                {

                    string[] subDirectory = System.IO.Directory.GetDirectories(BackupFolderSysOID);
                    if (subDirectory.Length > 0)
                    {
                        foreach (string dictPath in subDirectory)
                            if (System.IO.File.Exists(dictPath + "\\" + BackupDataFile))
                            {
                                DirectoryInfo dr = new DirectoryInfo(dictPath);
                                string subDict = dr.Name;
                                DataRow row = backupTable.NewRow();
                                row["SubDirectoryName"] = dictPath;
                                #region convert from yymmdd_hhmmss to yyyy/mm/dd hh:mmss
                                // The folder name is '<mac>_<yy_MM_dd HH_mm_ss>'. The text after
                                // the first underscore is parsed with stringDateFormat and shown
                                // as yyyy/MM/dd HH:mm.
                                int nLen = subDict.Length - (subDict.IndexOf('_') + 1);
                                string subDateTime = subDict.Substring(subDict.IndexOf('_') + 1, nLen).Trim();
                                row["BackupDate"] = DateTime.ParseExact(subDateTime, stringDateFormat, CultureInfo.InvariantCulture).ToString("yyyy/MM/dd HH:mm");
                                #endregion

                                // A folder whose name contains the selected printer's MAC is that
                                // printer's own backup. It is offered for restore under the
                                // current name, or '-' when the name is empty.
                                if (subDict.IndexOf(mac) != -1)
                                {
                                    if (string.IsNullOrEmpty(PrintName))
                                    {
                                        row["PrinterName"] = "-";
                                    }
                                    else
                                    {
                                        row["PrinterName"] = PrintName;
                                    }
                                    row["RestoreOrCopy"] = Localize.GetLocalize("IDS_BTN_PRINTERLIST_RESTORE");
                                }
                                else
                                {
                                    // For another printer's backup, the MAC is the text before the
                                    // first underscore. Its name comes from the registered list,
                                    // or '-' when no registered printer has that MAC.
                                    string subMac = subDict.Substring(0, subDict.IndexOf('_'));
                                    string backupPrinterName = string.Empty;
                                    for (int i = 0; i < PrinterData.gPrinterList.Count; i++)
                                    {
                                        if (PrinterData.gPrinterList[i].macAddress == subMac)
                                        {
                                            backupPrinterName = PrinterData.gPrinterList[i].sysName;
                                            break;
                                        }
                                    }
                                    if (string.IsNullOrEmpty(backupPrinterName))
                                    {
                                        row["PrinterName"] = "-";
                                    }
                                    else
                                    {
                                        row["PrinterName"] = backupPrinterName;
                                    }
                                    row["RestoreOrCopy"] = Localize.GetLocalize("IDS_BTN_PRINTERLIST_COPY");
                                }

                                // firmware.txt is written by mergeBinToDataFile. A missing file or
                                // an empty first line shows '-'.
                                if (System.IO.File.Exists(dictPath + "\\" + "firmware.txt"))
                                {
                                    StreamReader streamReader = new StreamReader(dictPath + "\\" + "firmware.txt");
                                    string firmwareVersion = streamReader.ReadLine();
                                    if (string.IsNullOrEmpty(firmwareVersion))
                                    {
                                        row["FirmwareVersion"] = "-";
                                    }
                                    else
                                    {
                                        row["FirmwareVersion"] = firmwareVersion;
                                    }
                                    streamReader.Close();
                                }
                                else
                                {
                                    row["FirmwareVersion"] = "-";
                                }

                                backupTable.Rows.Add(row);
                            }
                            else
                            {
                                // A folder without BackupDataFile, such as one left by a cancelled
                                // backup, is removed.
                                DeleteFolder(new DirectoryInfo(dictPath));
                            }
                    }
                    // backupTableStore is replaced only when at least one backup was found.
                    // RestoreCopyClick maps a clicked button back to a row of this table by index.
                    if (backupTable.Rows.Count > 0)
                    {
                        // Clear backup table data
                        backupTableStore.Clear();// clear data in rows

                        backupTableStore = backupTable;
                        pnTableBackup.Visible = true;
                        UpdateBackupResult(backupTable);
                    }
                    else
                    {
                        this.panel_DataMng.Height = 85;
                    }
                }
            }
            catch (System.Exception ex)
            {
                HandleExceptionHelper.ProcessException(ex, "Error");
            }
        }

        /// <summary>
        /// Turns a downloaded backup into its stored form. The downloaded PRINTER_INFO_DATA_BACKUP
        /// file is converted through RESTORE_CMD_FILE into BackupDataFile, the firmware version is
        /// written to firmware.txt, and the .bin files that were in the folder before these writes
        /// are deleted. Returns true on success and false after reporting any exception.
        /// </summary>
        private static bool mergeBinToDataFile(System.IO.DirectoryInfo folderPath, string firmwareVersion)
        {
            bool isFireWareFile = true;
            try
            {
                string firmeareFile = folderPath + @"\firmware.txt";
                // The file list is taken before anything is written, so only files present after
                // the download are candidates for deletion.
                string[] srcFiles = System.IO.Directory.GetFiles(folderPath.ToString());

                // method create file first
                if (string.IsNullOrEmpty(folderPath + @"\" + AppSetting.PRINTER_INFO_DATA_BACKUP)) return false;

                RESTORE_CMD_FILE restoreFile = new RESTORE_CMD_FILE(folderPath + @"\" + AppSetting.PRINTER_INFO_DATA_BACKUP);
                byte[] dataArray = restoreFile.ToByteArray();

                ClonerMetro.Common.FileCreator.CreatorFile fileCreator = new Common.FileCreator.CreatorFile();
                // BackupDataFile is the file reloadBackupTable looks for and restore sends to the
                // printer.
                fileCreator.CreateFile(dataArray, folderPath + @"\" + BackupDataFile);

                // Merge firmeware version to file
                using (System.IO.FileStream fs = System.IO.File.Create(firmeareFile))
                {
                    // UTF8Encoding(true).GetBytes emits no byte-order mark, so the file holds only
                    // the version text that reloadBackupTable reads as its first line.
                    Byte[] firmwareData = new UTF8Encoding(true).GetBytes(firmwareVersion);
                    fs.Write(firmwareData, 0, firmwareData.Length);
                    fs.Close();
                }
                for (int i = 0; i < srcFiles.Length; i++)
                {
                    System.IO.FileInfo fileDelete = new System.IO.FileInfo(srcFiles[i]);
                    // The extension test is case-sensitive, so only files ending exactly in '.bin'
                    // are removed, each after waiting until it is no longer locked.
                    if (fileDelete.Exists && fileDelete.Extension.Equals(".bin"))
                    {
                        while (isFileLocked(fileDelete))
                        {
                            System.Threading.Thread.Sleep(500);
                        }
                        fileDelete.Delete();
                    }

                }
                return isFireWareFile;
            }
            catch (System.Exception ex)
            {
                HandleExceptionHelper.ProcessException(ex, "Error");
                return false;
            }
        }

        /// <summary>
        /// Retore and copy file
        /// </summary>
        /// <param name="folderBackupData"></param>
        /// <param name="ipAddress"></param>
        /// <param name="DataFile"></param>
        private static void Thread_CopyRestoreAction(string folderBackupData, string ipAddress, string DataFile)
        {
            // Sends BackupDataFile from the chosen backup folder to the printer through
            // NativeMethods.Printer_SendData_ViaPort9100. A return of 0 is recorded as
            // APP_ERR_OTHER and anything else as success, in the static gThreadCopyRestore_result
            // that timer_CopyOrRestore_Tick reads.
            int iret;
            try
            {
                iret = NativeMethods.Printer_SendData_ViaPort9100(ipAddress, folderBackupData + @"\" + DataFile);
                gThreadCopyRestore_result = (iret == 0) ? APP_ERROR.APP_ERR_OTHER : APP_ERROR.APP_NO_ERROR;
            }
            catch (Exception)
            {
                gThreadCopyRestore_result = APP_ERROR.APP_ERR_OTHER;
            }
        }

        /// <summary>
        /// Runs after the restore thread ends. A failure closes the overlay and shows the restore
        /// error. Success unlocks the list and tabs but keeps panel_Backup up, then starts
        /// timer_CheckMibAccess after timeWaitRestore milliseconds; that timer's tick hides the
        /// overlay once the printer answers again.
        /// </summary>
        private void timer_CopyOrRestore_Tick(object sender, EventArgs e)
        {
            try
            {
                if ((gThreadCopyRestore != null) && gThreadCopyRestore.IsAlive) return;

                this.timer_CopyOrRestore.Stop();

                if (gThreadCopyRestore_result == APP_ERROR.APP_ERR_OTHER)
                {
                    hideShowControlsWhileRestore(false);
                    DlgMessageBox.Show(Localize.GetLocalize("MSG_PRINTERLIST_RESTORE_FAIL"), DlgMessageBox.enumMessageButton.OK, this);
                    System.Diagnostics.Trace.WriteLine("Restore failed ");
                    System.Diagnostics.Trace.WriteLine("END PROCESS RESTORE");
                }
                else
                {
                    System.Diagnostics.Trace.WriteLine("Restore successful ");
                    System.Diagnostics.Trace.WriteLine("END PROCESS RESTORE");
                    this.btn_AddPrinter.Enabled = true;
                    this.DisableListPrinter(false);
                    this.lblApp.Enabled = true;
                    this.lblPrinter.Enabled = true;

                    // After restore, request MIB like update
                    int time = 0;
                    int.TryParse(AppSetting.gAppSetting.timeWaitRestore, out time);
                    this.timer_CheckMibAccess.Interval = time;
                    this.timer_CheckMibAccess.Start();
                }
            }
            catch (Exception)
            {
                hideShowControlsWhileRestore(false);
                DlgMessageBox.Show(Localize.GetLocalize("MSG_PRINTERLIST_RESTORE_FAIL"), DlgMessageBox.enumMessageButton.OK, this);
                System.Diagnostics.Trace.WriteLine("Restore failed ");
                System.Diagnostics.Trace.WriteLine("END PROCESS RESTORE");
            }
        }

        /// <summary>
        /// Repeats at the restore wait until CheckResultAccessMIB returns non-zero, then hides the
        /// overlay and refetches the printer's details.
        /// </summary>
        private void timer_CheckMibAccess_Tick(object sender, EventArgs e)
        {         
            try
            {
                //check result response from GetInfo using MIB
                int result = CheckResultAccessMIB();
                if (result == 0)
                {
                    return;
                }
                this.timer_CheckMibAccess.Stop();
                this.panel_Backup.Hide();
                this.UpdateCurrentPrinterInfo();
            }
            catch (Exception ex)
            {
                HandleExceptionHelper.ProcessException(ex, "Error");
            }
        }

        //call MIB
        private int CheckResultAccessMIB()
        {
            System.Text.StringBuilder macAddress = new System.Text.StringBuilder(3100);
            System.Text.StringBuilder sysOID = new System.Text.StringBuilder(3100);
            System.Text.StringBuilder sysDescr = new System.Text.StringBuilder(3100);
            System.Text.StringBuilder sysName = new System.Text.StringBuilder(3100);
            System.Text.StringBuilder sysLocation = new System.Text.StringBuilder(3100);
            System.Text.StringBuilder hrDeviceDescr = new System.Text.StringBuilder(3100);
            string hosttoip = gThreadGetPrinterInfo_Data.ipv4Address;
            if (string.IsNullOrEmpty(hosttoip))
            {
                hosttoip = GetIPTypeUrl.GetIpTypeUrl(gThreadGetPrinterInfo_Data.ipv6Address, true);
            }
            return NativeMethods.Printer_GetInfo_From_Address(
                hosttoip,
                AppSetting.gAppSetting.mibCommunity,
                macAddress, sysOID, sysDescr, sysName, sysLocation, hrDeviceDescr, null);
        }

        /// <summary>
        /// Click handler shared by every Restore/Copy button. It finds the clicked button's index
        /// in mRestoreCopy, takes that row's folder from backupTableStore, and sends the folder's
        /// BackupDataFile to the selected printer on gThreadCopyRestore, polled every 100 ms.
        /// Restore and Copy behave the same; the label only tells whether the backup came from this
        /// printer.
        /// </summary>
        private void RestoreCopyClick(object sender, EventArgs e)
        {            
            try
            {
                System.Diagnostics.Trace.WriteLine("BEGIN PROCESS RESTORE");
                System.Diagnostics.Trace.WriteLine(string.Format("Printer Name: {0} - Address: {1}", PrintName, ip));
                hideShowControlsWhileRestore(true);
                RemoveIdPasscode(isRemember);
                int itemIndex = -1;
                if (sender == null) return;
                for (int i = 0; i < backupTableStore.Rows.Count; i++)
                {
                    if (sender == mRestoreCopy[i])
                    {
                        itemIndex = i;
                        break;
                    }
                }
                if (itemIndex < 0) return;
                // The row's SubDirectoryName holds the full path of the backup folder.
                string folderBackupData = backupTableStore.Rows[itemIndex]["SubDirectoryName"].ToString();

                #region Function for thread delegate
                // ip is the address string built in displayPrinterInfo, including ':port' when the
                // printer has one.
                gThreadCopyRestore = new Thread(() => { Thread_CopyRestoreAction(folderBackupData, ip, BackupDataFile); });
                #endregion

                // Start restore thread
                gThreadCopyRestore.Start();
                this.timer_CopyOrRestore.Interval = 100;
                this.timer_CopyOrRestore.Start();

            }
            catch (System.Exception)
            {
                hideShowControlsWhileRestore(false);
                DlgMessageBox.Show(Localize.GetLocalize("MSG_PRINTERLIST_RESTORE_FAIL"), DlgMessageBox.enumMessageButton.OK, this);
            }
        }

        /// <summary>
        /// Creates one row of controls per backup in pnDataBackup: the date, the printer name, the
        /// firmware version and a Restore/Copy button. Columns sit 8 pixels left of their header
        /// labels, and rows are 60 pixels apart starting at _DETAIL_TOP_GAP. Row 2 therefore sits
        /// at y = 8 + 2 * 60 = 128, with its button 2 pixels higher at 126.
        /// </summary>
        private void UpdateBackupResult(DataTable backupTable)
        {
            mDate = new Label[backupTable.Rows.Count + 1];
            mPrinterName = new Label[backupTable.Rows.Count + 1];
            mFirmwareVersion = new Label[backupTable.Rows.Count + 1];
            mRestoreCopy = new Button[backupTable.Rows.Count + 1];

            for (int i = 0; i < backupTable.Rows.Count; i++)
            {
                mDate[i] = null;
                mPrinterName[i] = null;
                mFirmwareVersion[i] = null;
                mRestoreCopy[i] = null;
            }

            #region Local Handle
            // All buttons share one handler; RestoreCopyClick tells them apart by reference.
            EventHandler copyRestoreHandleDelegate = delegate { };
            copyRestoreHandleDelegate = new EventHandler(this.RestoreCopyClick);
            #endregion
            for (int i = 0; i < backupTable.Rows.Count; i++)
            {
                #region Create Control
                if (mDate[i] == null)
                {
                    mDate[i] = new Label();
                    mDate[i].AutoSize = false;
                    this.pnDataBackup.Controls.Add(mDate[i]);

                    mPrinterName[i] = new Label();
                    mPrinterName[i].AutoSize = false;
                    this.pnDataBackup.Controls.Add(mPrinterName[i]);

                    mFirmwareVersion[i] = new Label();
                    mFirmwareVersion[i].AutoSize = false;
                    this.pnDataBackup.Controls.Add(mFirmwareVersion[i]);

                    mRestoreCopy[i] = new Button();
                    mRestoreCopy[i].Text = "Restore";
                    mRestoreCopy[i].TabStop = false;
                    mRestoreCopy[i].Font = new Font("Museo Sans For Dell", 10f);
                    ManagerFont.ApplyFont("Museo Sans For Dell", mRestoreCopy[i]);
                    this.pnDataBackup.Controls.Add(mRestoreCopy[i]);
                    mRestoreCopy[i].Click += copyRestoreHandleDelegate;
                }
                #endregion

                #region Label - Backup Date
                mDate[i].Location = new Point(lblDateData.Location.X - 8, _DETAIL_TOP_GAP + i * 60);
                mDate[i].Font = new Font(this.Font.FontFamily, 12F);
                ManagerFont.ApplyFont("Museo Sans For Dell", mDate[i]);
                mDate[i].ForeColor = Color.FromArgb(68, 68, 68);
                mDate[i].AutoSize = true;
                mDate[i].Show();
                mDate[i].Text = backupTable.Rows[i]["BackupDate"].ToString();
                #endregion

                #region Label - Printer Name
                mPrinterName[i].Location = new Point(lblPrinterNameData.Location.X - 8, _DETAIL_TOP_GAP + i * 60);
                mPrinterName[i].Font = new Font(this.Font.FontFamily, 12F);
                ManagerFont.ApplyFont("Museo Sans For Dell", mPrinterName[i]);
                mPrinterName[i].ForeColor = Color.FromArgb(68, 68, 68);
                mPrinterName[i].AutoSize = true;
                mPrinterName[i].Show();
                mPrinterName[i].Text = backupTable.Rows[i]["PrinterName"].ToString();
                #endregion

                #region Label - Firmware Version
                mFirmwareVersion[i].Location = new Point(lblFwVersionData.Location.X - 8, _DETAIL_TOP_GAP + i * 60);
                mFirmwareVersion[i].Font = new Font(this.Font.FontFamily, 12F);
                ManagerFont.ApplyFont("Museo Sans For Dell", mFirmwareVersion[i]);
                mFirmwareVersion[i].ForeColor = Color.FromArgb(68, 68, 68);
                mFirmwareVersion[i].AutoSize = true;
                mFirmwareVersion[i].Show();
                mFirmwareVersion[i].Text = backupTable.Rows[i]["FirmwareVersion"].ToString();
                #endregion

                #region Button - Restore or Copy
                // The button column lines up under btnBackup, shifted left by the same 8 pixels as
                // the label columns.
                mRestoreCopy[i].Location = new Point(btnBackup.Location.X - 8, _DETAIL_TOP_GAP + i * 60 - 2);
                mRestoreCopy[i].Size = new Size(100, 42);
                mRestoreCopy[i].Font = new Font(this.Font.FontFamily, 10F);
                ManagerFont.ApplyFont("Museo Sans For Dell", mRestoreCopy[i]);
                mRestoreCopy[i].ForeColor = Color.FromArgb(68, 68, 68);
                mRestoreCopy[i].BackColor = Color.FromArgb(204, 204, 204);
                mRestoreCopy[i].FlatStyle = FlatStyle.Flat;
                mRestoreCopy[i].FlatAppearance.BorderSize = 0;
                mRestoreCopy[i].Text = backupTable.Rows[i]["RestoreOrCopy"].ToString();
                mRestoreCopy[i].Show();
                #endregion
            }
        }

        /// <summary>
        /// Sends the widget changes the user picked. It clears credentials unless remembered, hides
        /// the detail area behind a sending message, and runs Thread_InstallUninstallUpdateWidget
        /// while timer_InstallUninstallUpdateWidget polls it. Nothing happens while Apply is
        /// disabled.
        /// </summary>
        private void btnApply_Click(object sender, EventArgs e)
        {
            if (!btnApply.Enabled)
            {
                return;
            }

            RemoveIdPasscode(isRemember);

            displayControlWhileUpdateWidget(ControlStatus.hideAll);

            gThreadInstallUninstallUpdateWidget = new Thread(Thread_InstallUninstallUpdateWidget);
            gThreadInstallUninstallUpdateWidget.Start();
            timer_InstallUninstallUpdateWidget.Start();
        }

        /// <summary>
        /// Worker body. It is static and works only on static state: the checked widget buttons
        /// become listCommand, an operation command file is written, and the file is sent to the
        /// printer. With a bad index or no widget data it returns quietly; a missing command file
        /// sets APP_PRINTER_LIST_PRN_WIDGET_NOT_WORK. gThreadGetPrinterInfo_Data is reassigned
        /// after each step, because each step returns an updated PRINT_SETTING.
        /// </summary>
        private static void Thread_InstallUninstallUpdateWidget()
        {
            // Index is not correct
            int itemIndex = gThreadGetPrinterInfo_Index;
            if ((itemIndex < 0) || (itemIndex >= PrinterData.gPrinterList.Count))
            {
                return;
            }
            if (gThreadGetPrinterInfo_Data.currentPrinterInfo == null)
            {
                return;
            }

            gThreadGetPrinterInfo_Data = getListCommand(gThreadGetPrinterInfo_Data);

            gThreadGetPrinterInfo_Data = createOperationCommandFile(gThreadGetPrinterInfo_Data);

            // The command file path is set by the creator only on success, so its absence is how a
            // failed creation shows up.
            if (!File.Exists(gThreadGetPrinterInfo_Data.operationCommandFilePath))
            {
                gThreadInstallUninstallUpdateWidget_result = APP_ERROR.APP_PRINTER_LIST_PRN_WIDGET_NOT_WORK;
                return;
            }

            // isUpdating is set before sending and cleared again by FinishUpdate.
            gThreadGetPrinterInfo_Data.isUpdating = true;
            gThreadGetPrinterInfo_Data = sendOperationCommandFileToPrinter(gThreadGetPrinterInfo_Data);
        }
        
        /// <summary>
        /// Once the send thread ends, unlocks navigation and shows a wait message. After a
        /// command-file failure it shows the error and, on OK, restores the normal view. Otherwise
        /// it records the printer as pending and, after timeWaitActionWidget milliseconds, starts
        /// polling the printer for the outcome.
        /// </summary>
        private void timer_InstallUninstallUpdateWidget_Tick(object sender, EventArgs e)
        {
            // Task is executing, please wait
            if ((gThreadInstallUninstallUpdateWidget != null) && gThreadInstallUninstallUpdateWidget.IsAlive)
            {
                return;
            }
            gThreadInstallUninstallUpdateWidget = null;

            this.timer_InstallUninstallUpdateWidget.Stop();
            this.displayControlWhileUpdateWidget(ControlStatus.selectable);

            if (gThreadInstallUninstallUpdateWidget_result == APP_ERROR.APP_PRINTER_LIST_PRN_WIDGET_NOT_WORK)
            {
                var result = DisplayMessage(gThreadInstallUninstallUpdateWidget_result);
                if ((result == DialogResult.OK) || (result == DialogResult.Yes))
                {
                    FinishUpdate(UPDATE_STATUS.STATUS_NORMAL);
                }
                return;
            }
            
            KeyValuePair<PRINT_SETTING, DateTime> value = new KeyValuePair<PRINT_SETTING, DateTime>(gThreadGetPrinterInfo_Data, DateTime.Now);
            // The entry stores the sent PRINT_SETTING and the send time under the list index. Add
            // requires that index to be absent, and FinishUpdate removes it.
            // UpdateCurrentPrinterList uses the entry to resume polling when the user comes back
            // to this printer.
            InstallUninstallUpdateWidgetData.dicUpdatingPrinter.Add(gThreadGetPrinterInfo_Index, value);
            int timeInterval = 0;
            int.TryParse(AppSetting.gAppSetting.timeWaitActionWidget, out timeInterval);

            int itemIndex = gThreadGetPrinterInfo_Index;
            // Elapsed poll time starts over for this command.
            timeTick_waitRespond = 0;
            // The delayed start runs back on the UI thread and starts the poll only if the same
            // printer is still selected; otherwise polling resumes when the user selects it again.
            // The poll's Interval is whatever was last set: 1000 ms by UpdateCurrentPrinterList,
            // or otherwise the 100 ms default.
            System.Threading.Tasks.Task.Delay(timeInterval).ContinueWith(t =>
            {
                if (itemIndex == gThreadGetPrinterInfo_Index)
                {
                    this.timer_printerRespondAfterUpdate.Start();
                }
            }, System.Threading.Tasks.TaskScheduler.FromCurrentSynchronizationContext());
        }
        
        /// <summary>
        /// Each tick asks the printer for its state after a widget command and decides whether the
        /// command has taken effect. Before the timeout, an update time within 2000 of the earlier
        /// one, or an empty sysOID, means wait for the next tick. A changed sysOID or MAC, or
        /// missing widget data, shows an error; otherwise the new widget data is kept and shown as
        /// STATUS_UPDATED. On timeout the poll stops and an error is shown.
        /// </summary>
        private void timer_printerRespondAfterUpdate_Tick(object sender, EventArgs e)
        {
            lock (afterInstallUninstallUpdateLock)
            {
                // Time is counted by adding the timer's Interval on every tick, so five ticks at
                // 1000 ms add 5000.
                timeTick_waitRespond = timeTick_waitRespond + this.timer_printerRespondAfterUpdate.Interval;//waiting time for printer

                //main
                GetPrinterInfoAfterInstallUninstallUpdateWidget ret = new GetPrinterInfoAfterInstallUninstallUpdateWidget();
                ret.ProcessRequest(gThreadGetPrinterInfo_Data);

                UPDATE_STATUS nStatus = UPDATE_STATUS.STATUS_NORMAL;
                KeyValuePair<PRINT_SETTING, DateTime> value = new KeyValuePair<PRINT_SETTING, DateTime>();
                // The send time comes from dicUpdatingPrinter. If the index is missing,
                // TryGetValue yields DateTime.MinValue, which makes the wall-clock test report a
                // timeout.
                InstallUninstallUpdateWidgetData.dicUpdatingPrinter.TryGetValue(gThreadGetPrinterInfo_Index, out value);
                if (!isPrinterUpdateWidgetTimeout(this.timeTick_waitRespond, value.Value))
                {
                    printerInfoBeforeUpdate = ret.PrinterBeforeInstallUninstallUpdateWidget;
                    printerInfoAfterUpdate = ret.PrinterAfterInstallUninstallUpdateWidget;

                    // time update check
                    if (compareTimeUpdate(this.printerInfoBeforeUpdate.timeUpdate, this.printerInfoAfterUpdate.timeUpdate) || printerInfoAfterUpdate.sysOID == string.Empty)
                    {
                        // Not updated yet; the next tick asks again.
                        return;
                    }

                    // The outcome is final from here on, so the poll stops before any modal
                    // message opens and no further tick runs while it is shown.
                    this.timer_printerRespondAfterUpdate.Stop();

                    // Printer error comparereRegitered
                    if (printerInfoBeforeUpdate.sysOID != printerInfoAfterUpdate.sysOID)
                    {
                        gThreadGetPrinterInfo_Result = APP_ERROR.APP_MSG_PRINTER_LIST_DIFFERENCE_REGITER;
                        MainForm.DisplayMessage(gThreadGetPrinterInfo_Result);
                    }
                    else if (printerInfoBeforeUpdate.macAddress != printerInfoAfterUpdate.macAddress)
                    {
                        gThreadGetPrinterInfo_Result = APP_ERROR.APP_MSG_PRINTER_LIST_CONNECT_DIFFERENCE_REGITER;
                        MainForm.DisplayMessage(gThreadGetPrinterInfo_Result);
                    }

                    //Get printer information error
                    else if (printerInfoAfterUpdate.currentPrinterInfo == null)
                    {
                        gThreadGetPrinterInfo_Result = APP_ERROR.APP_PRINTER_LIST_ERROR_GET_STATUS_UPDATE_WIDGET;
                        MainForm.DisplayMessage(gThreadGetPrinterInfo_Result);
                    }

                    //update widget success
                    else
                    {
                        // Only this branch keeps the printer's new widget list, and STATUS_UPDATED
                        // makes the redraw show per-widget results.
                        nStatus = UPDATE_STATUS.STATUS_UPDATED;
                        gThreadGetPrinterInfo_Data.currentPrinterInfo = printerInfoAfterUpdate.currentPrinterInfo;
                    }

                    // hide - update button message
                    FinishUpdate(nStatus);
                }
                else
                {
                    this.timer_printerRespondAfterUpdate.Stop();
                    // Display DLG update fail
                    gThreadInstallUninstallUpdateWidget_result = APP_ERROR.APP_PRINTER_LIST_ERROR_GET_STATUS_UPDATE_WIDGET;
                    DialogResult result = DisplayMessage(gThreadInstallUninstallUpdateWidget_result);

                    // Continue
                    if ((result == DialogResult.OK) || (result == DialogResult.Yes))
                    {
                        // hide - update button message
                        FinishUpdate(UPDATE_STATUS.STATUS_NORMAL);
                    }
                }
            }
        }

        /// <summary>
        /// Reports a timeout when either the summed tick intervals or the wall-clock seconds since
        /// the send multiplied by 10 exceed installWidgetTimeout. With installWidgetTimeout 600 and
        /// 100 ms ticks, the tick sum passes 600 on the seventh tick, while the wall-clock test
        /// alone would trip after 60 seconds.
        /// </summary>
        private bool isPrinterUpdateWidgetTimeout(int nTimetick, DateTime timeStart)
        {
            if (nTimetick > AppSetting.gAppSetting.installWidgetTimeout)
            {
                return true;
            }

            DateTime end = DateTime.Now;

            if ((end - timeStart).TotalSeconds * 10d > AppSetting.gAppSetting.installWidgetTimeout)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// hideAll locks everything and shows the sending message while the command thread runs.
        /// selectable unlocks the list and tabs but keeps the detail panels hidden behind a waiting
        /// message. showAll restores the full detail view, with Apply visible but disabled until a
        /// widget is checked again, and the firmware button only when hasUpdateFW is set.
        /// </summary>
        private void displayControlWhileUpdateWidget(ControlStatus nStatus)
        {
            if (nStatus == ControlStatus.hideAll)
            {
                DisableListPrinter(true);
                btn_DeletePrinter.Visible = false;
                btn_AddPrinter.Enabled = false;
                panel_FWInfo.Visible = false;
                lblApp.Enabled = false;
                lblPrinter.Enabled = false;
                panel_WidgetMng.Visible = false;
                btnApply.Enabled = false;
                btnApply.Visible = false;
                mPanel.AutoScroll = false;
                panel_DataMng.Visible = false;
                label_InfoMessage.Visible = true;
                label_InfoMessage.Text = Localize.GetLocalize("MSG_PRINTER_LIST_MSG_SEND_COMMAND");
            }
            else if (nStatus == ControlStatus.selectable)
            {
                DisableListPrinter(false);
                btn_AddPrinter.Enabled = true;
                lblApp.Enabled = true;
                lblPrinter.Enabled = true;
                mPanel.AutoScroll = true;
                label_InfoMessage.Visible = true;
                label_InfoMessage.Text = Localize.GetLocalize("MSG_PRINTER_LIST_MSG_WAIT_UPDATE_WIDGET");
            }
            else if (nStatus == ControlStatus.showAll)
            {
                DisableListPrinter(false);
                btn_AddPrinter.Enabled = true;
                lblApp.Enabled = true;
                lblPrinter.Enabled = true;
                mPanel.AutoScroll = true;
                btn_DeletePrinter.Visible = true;
                panel_FWInfo.Visible = true;
                panel_WidgetMng.Visible = true;
                panel_DataMng.Visible = true;
                btnApply.Visible = true;
                btnApply.Enabled = false;
                label_InfoMessage.Visible = false;
                if (hasUpdateFW)
                {
                    btn_UpdateFW.Visible = true;
                }
                else
                {
                    btn_UpdateFW.Visible = false;
                }
            }
        }

        /// <summary>
        /// Builds listCommand from the actions chosen on the widget buttons, replacing any earlier
        /// list. In printer mode only uninstall is possible, and the key is a new WidgetAppInfo
        /// carrying just the ID. In server mode, uninstall, install and update map to DELETE,
        /// INSTALL and UPGRADE, with the server entry as the key. Buttons with any other action add
        /// nothing.
        /// </summary>
        private static PRINT_SETTING getListCommand(PRINT_SETTING iprinter)
        {
            iprinter.listCommand = new Dictionary<WidgetAppInfo, E_WOPS_CMD>();
            foreach (WidgetManagementButton btn in listWidgetWithButton)
            {
                if (wgMode == WIDGET_MODE.WIDGET_PRINTER)
                {
                    WidgetAppInfo wg = new WidgetAppInfo { ID = btn.PRWGItem.ID };
                    if (btn.cmdAction == DISPLAY_BUTTON.BUTTON_UNINSTALL)
                    {
                        iprinter.listCommand.Add(wg, ClonerMetro.Common.CommandFile.E_WOPS_CMD.WOPS_CMD_DELETE);
                    }
                    continue;
                }
                if (btn.cmdAction == DISPLAY_BUTTON.BUTTON_UNINSTALL)
                {
                    iprinter.listCommand.Add(btn.SVWGItem, ClonerMetro.Common.CommandFile.E_WOPS_CMD.WOPS_CMD_DELETE);
                    continue;
                }
                if (btn.cmdAction == DISPLAY_BUTTON.BUTTON_INSTALL)
                {
                    iprinter.listCommand.Add(btn.SVWGItem, ClonerMetro.Common.CommandFile.E_WOPS_CMD.WOPS_CMD_INSTALL);
                    continue;
                }
                if (btn.cmdAction == DISPLAY_BUTTON.BUTTON_UPDATE)
                {
                    iprinter.listCommand.Add(btn.SVWGItem, ClonerMetro.Common.CommandFile.E_WOPS_CMD.WOPS_CMD_UPGRADE);
                    continue;
                }
            }
            return iprinter;
        }

        /// <summary>
        /// Returns the creator's updated PRINT_SETTING when it reports success, and the unchanged
        /// input otherwise. Exceptions are reported, and the caller then detects the failure by the
        /// missing command file.
        /// </summary>
        private static PRINT_SETTING createOperationCommandFile(PRINT_SETTING iprinter)
        {
            CreateInstallUninstallUpdateCommandFile commandFileCreator = new CreateInstallUninstallUpdateCommandFile();
            try
            {
                if (commandFileCreator.ProcessRequest(iprinter))
                {
                    iprinter = commandFileCreator.Printer;
                }
            }
            catch (Exception ex)
            {
                HandleExceptionHelper.ProcessException(ex, "Error");
            }
            return iprinter;
        }

        /// <summary>
        /// Returns the sender's updated PRINT_SETTING on success and the input otherwise;
        /// exceptions are not caught here.
        /// </summary>
        private static PRINT_SETTING sendOperationCommandFileToPrinter(PRINT_SETTING iprinter)
        {
            SendWidgetToPrinter sendWidgetToPrinter = new SendWidgetToPrinter();
            if (sendWidgetToPrinter.ProcessRequest(iprinter))
            {
                iprinter = sendWidgetToPrinter.Printer;
            }
            return iprinter;
        }

        /// <summary>
        /// True means unchanged: the two update times differ by at most 2000. For 10000 and 11500
        /// the gap is 1500, so the printer counts as not updated yet; for 10000 and 12500 the gap
        /// is 2500, so it counts as updated.
        /// </summary>
        private bool compareTimeUpdate(long timeBefore, long timeAfter)
        {
            if (Math.Abs(timeAfter - timeBefore) <= 2000)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Chooses the widget source. Without a sysOID or widget data it returns and leaves wgMode
        /// untouched. With no server catalogue it lists only the printer's installed widgets
        /// (WIDGET_PRINTER); otherwise it matches the catalogue against the printer
        /// (WIDGET_SERVER).
        /// </summary>
        private void getListWidgetWithButton(PRINT_SETTING iprinter)
        {
            if (string.IsNullOrEmpty(iprinter.sysOID))
            {
                return;
            }
            PrinterInfo wgPrinterInfo = iprinter.currentPrinterInfo;
            if (wgPrinterInfo == null)
            {
                return;
            }
            if (WidgetManager.Instance.ServerWidgetInfos.WidgetCatalog == null)
            {
                getListWidgetWithButtonFromPrinter(wgPrinterInfo);
                wgMode = WIDGET_MODE.WIDGET_PRINTER;
                return;
            }
            getListWidgetWithButtonFromServer(wgPrinterInfo);
            wgMode = WIDGET_MODE.WIDGET_SERVER;
        }

        /// <summary>
        /// Every installed widget gets an uninstall action, the only one possible without the
        /// catalogue. A null entry is skipped, and a duplicate key is reported and skipped by the
        /// per-item catch.
        /// </summary>
        private void getListWidgetWithButtonFromPrinter(PrinterInfo wgPrinterInfo)
        {
            dicWidgetWithButtonFromPrinter = new Dictionary<Widget, DISPLAY_BUTTON>();
            foreach (Widget wgItem in wgPrinterInfo.Widget)
            {
                try
                {
                    if (wgItem != null)
                    {
                        dicWidgetWithButtonFromPrinter.Add(wgItem, DISPLAY_BUTTON.BUTTON_UNINSTALL);
                    }
                }
                catch (Exception ex)
                {
                    HandleExceptionHelper.ProcessException(ex, "Error");
                }
            }
        }

        /// <summary>
        /// Gives each catalogue widget one display action. If it is installed and the server
        /// version is newer, it gets UPDATE when the printer's framework is new enough and
        /// UNINSTALL_MSG otherwise. If it is installed and not newer, it gets UNINSTALL. If it is
        /// not installed, it gets INSTALL when the framework fits and MESSAGE_UPDATE otherwise.
        /// Flags are reset for each entry, and an error on one entry is reported without stopping
        /// the rest.
        /// </summary>
        private void getListWidgetWithButtonFromServer(PrinterInfo wgPrinterInfo)
        {
            dicWidgetWithButtonFromServer = new Dictionary<WidgetCatalogInfo, DISPLAY_BUTTON>();
            bool install = false;
            bool update = false;
            bool updateMsg = false;
            bool installable = false;
            String wgIDServer = String.Empty;
            Widget wgItem = new Widget();
            WidgetCatalogInfo wgCatalogInfo = new WidgetCatalogInfo();
            WidgetAppInfo wgAppInfo;

            foreach (var innerWidgetCatalogInfo in WidgetManager.Instance.ServerWidgetInfos.WidgetCatalog.ListWidgetCatalogInfo)
            {
                install = false;
                update = false;
                installable = false;
                updateMsg = false;

                wgIDServer = innerWidgetCatalogInfo.ID;

                // The installed copy is found by ID; null means the widget is not on the printer.
                wgItem = getWidgetInList(wgIDServer, wgPrinterInfo.Widget);
                try
                {
                    wgCatalogInfo = innerWidgetCatalogInfo;
                    if (innerWidgetCatalogInfo.WidgetAppInfo != null)
                    {
                        wgAppInfo = wgCatalogInfo.WidgetAppInfo.WidgetAppInfo;
                        if (wgItem != null)
                        {
                            install = true;
                            if (compareWidgetVersion(wgAppInfo, wgItem) == VERSION_COMPARE.VERSION_SUPPORT)
                            {
                                if (compareWidgetFrameWork(wgAppInfo, wgPrinterInfo))
                                {
                                    update = true;
                                }
                                else
                                {
                                    update = false;
                                    updateMsg = true;
                                }
                            }
                            else
                            {
                                update = false;
                            }
                        }
                        else
                        {
                            install = false;
                            if (compareWidgetFrameWork(wgAppInfo, wgPrinterInfo))
                            {
                                installable = true;
                            }
                            else
                            {
                                installable = false;    // Widget not support
                            }
                        }
                    }
                    else
                    {
                        // A catalogue entry without app info has its ID cleared and ends as
                        // MESSAGE_UPDATE; the display loops then give it an empty widget.
                        wgCatalogInfo.ID = String.Empty;
                    }

                    if (install)
                    {
                        if (update)
                        {
                            dicWidgetWithButtonFromServer.Add(wgCatalogInfo, DISPLAY_BUTTON.BUTTON_UPDATE);
                        }
                        else if (updateMsg)
                        {
                            dicWidgetWithButtonFromServer.Add(wgCatalogInfo, DISPLAY_BUTTON.BUTTON_UNINSTALL_MSG);
                        }
                        else
                        {
                            dicWidgetWithButtonFromServer.Add(wgCatalogInfo, DISPLAY_BUTTON.BUTTON_UNINSTALL);
                        }
                    }
                    else if (installable)
                    {
                        dicWidgetWithButtonFromServer.Add(wgCatalogInfo, DISPLAY_BUTTON.BUTTON_INSTALL);
                    }
                    else
                    {
                        dicWidgetWithButtonFromServer.Add(wgCatalogInfo, DISPLAY_BUTTON.MESSAGE_UPDATE);
                    }
                }
                catch (Exception ex)
                {
                    HandleExceptionHelper.ProcessException(ex, "Error");
                }
            }
        }

        /// <summary>
        /// Returns the first widget whose ID equals sID after trimming both, or null when none
        /// does.
        /// </summary>
        private Widget getWidgetInList(string sID, List<Widget> wgList)
        {
            Widget wgInList = null;
            foreach (Widget wg in wgList)
            {
                if (wg.ID.Trim() == sID.Trim())
                {
                    return wg;
                }
            }
            return wgInList;
        }

        // compare widget framework with printer framework
        private bool compareWidgetFrameWork(WidgetAppInfo widgetServerInfo, PrinterInfo widgetPrinterInfo)
        {
            string major_Widget = widgetServerInfo.Framework.Major;
            string minor_Widget = widgetServerInfo.Framework.Minor;
            string revision_Widget = widgetServerInfo.Framework.Revision;

            string major_Printer = widgetPrinterInfo.DevicesInfo.Framework.Major;
            string minor_Printer = widgetPrinterInfo.DevicesInfo.Framework.Minor;
            string revision_Printer = widgetPrinterInfo.DevicesInfo.Framework.Revision;

            int num_MajorW; int num_MinorW; int num_RevisionW;
            int num_MajorP; int num_MinorP; int num_RevisionP;

            if (!((int.TryParse(major_Widget, out num_MajorW))
                && (int.TryParse(minor_Widget, out num_MinorW))
                && (int.TryParse(revision_Widget, out num_RevisionW))
                && (int.TryParse(major_Printer, out num_MajorP))
                && (int.TryParse(minor_Printer, out num_MinorP))
                && (int.TryParse(revision_Printer, out num_RevisionP))))
            {
                // parse number error
                return false;
            }

            if ((num_MajorP > num_MajorW)
                || ((num_MajorP == num_MajorW) && (num_MinorP > num_MinorW))
                || ((num_MajorP == num_MajorW) && (num_MinorP == num_MinorW) && (num_RevisionP >= num_RevisionW)))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        // compare widget version from printer and on Cloner server
        private VERSION_COMPARE compareWidgetVersion(WidgetAppInfo widgetServerInfo, Widget wg)
        {
            string major_Widget = widgetServerInfo.Version.Major;
            string minor_Widget = widgetServerInfo.Version.Minor;
            string revision_Widget = widgetServerInfo.Version.Revision;

            string major_Printer = wg.Version.Major;
            string minor_Printer = wg.Version.Minor;
            string revision_Printer = wg.Version.Revision;

            int num_Major_W, num_Minor_W, num_Revision_W;
            int num_Major_P, num_Minor_P, num_Revision_P;

            if (!((int.TryParse(major_Widget, out num_Major_W))
                && (int.TryParse(minor_Widget, out num_Minor_W))
                && (int.TryParse(revision_Widget, out num_Revision_W))
                && (int.TryParse(major_Printer, out num_Major_P))
                && (int.TryParse(minor_Printer, out num_Minor_P))
                && (int.TryParse(revision_Printer, out num_Revision_P))))
            {
                // parse number error
                return VERSION_COMPARE.VERSION_NOT_SUPPORT;
            }

            if (num_Major_W > num_Major_P)
            {
                return VERSION_COMPARE.VERSION_SUPPORT;
            }
            else if (num_Major_W < num_Major_P)
            {
                return VERSION_COMPARE.VERSION_NOT_SUPPORT;
            }
            else
            {
                if (num_Minor_W > num_Minor_P)
                {
                    return VERSION_COMPARE.VERSION_SUPPORT;
                }
                else if (num_Minor_W < num_Minor_P)
                {
                    return VERSION_COMPARE.VERSION_NOT_SUPPORT;
                }
                else
                {
                    if (num_Revision_W > num_Revision_P)
                    {
                        return VERSION_COMPARE.VERSION_SUPPORT;
                    }
                    else if (num_Revision_W < num_Revision_P)
                    {
                        return VERSION_COMPARE.VERSION_NOT_SUPPORT;
                    }
                    else
                    {
                        return VERSION_COMPARE.VERSION_EQUAL;
                    }
                }
            }
        }

        /// <summary>
        /// Clears the widget area and redraws it for wgMode. In WIDGET_NONE it re-adds
        /// label_WidgetInfo, which clearWidgetButton removed, with the no-widget-info message.
        /// </summary>
        private void displayWidgetWithButton()
        {
            clearWidgetButton();

            if (wgMode == WIDGET_MODE.WIDGET_NONE)
            {
                label_WidgetInfo.Text = Localize.GetLocalize("MSG_PRINTER_LIST_PRN_NOT_GET_INFO_WIDGET");
                label_WidgetInfo.Visible = true;
                panel_WidgetMng.Controls.Add(label_WidgetInfo);
                return;
            }

            if (wgMode == WIDGET_MODE.WIDGET_PRINTER)
            {
                displayWidgetWithButtonFromPrinter();
                return;
            }

            if (wgMode == WIDGET_MODE.WIDGET_SERVER)
            {
                displayWidgetWithButtonFromServer();
                return;
            }
        }
        
        /// <summary>
        /// Controls.Clear drops every child, so only Apply and the title are put back. The button
        /// list is emptied, and the data panel moves up to the shrunken widget panel's bottom.
        /// </summary>
        private void clearWidgetButton()
        {
            panel_WidgetMng.Controls.Clear();
            panel_WidgetMng.Controls.Add(btnApply);
            panel_WidgetMng.Controls.Add(lblAppTitleWidget);
            listWidgetWithButton.Clear();

            panel_DataMng.Top = panel_WidgetMng.Bottom;
        }
        
        /// <summary>
        /// Lays the printer-mode buttons out in rows of NUM_MNGPANEL_COL, each scaled to about one
        /// column's width. colsInRow is the column width minus 4 (the division happens first): a
        /// 778-pixel panel with 3 columns gives 259 - 4 = 255, and scale = 255 / the button's
        /// natural width. Rows start 10 pixels from the left (ClientRectangle.Left is 0) and 17
        /// below the title. After every NUM_MNGPANEL_COL-th button the next row starts 2 pixels
        /// below.
        /// </summary>
        private void displayWidgetWithButtonFromPrinter()
        {
            if (dicWidgetWithButtonFromPrinter.Count <= 0)
            {
                return;
            }

            int appCount = 1;
            int paddinLeft = 10;
            int btnWidth = panel_WidgetMng.Width;
            int colsInRow = btnWidth / AppSetting.NUM_MNGPANEL_COL - 4;
            float scale = 0.0f;
            int leftStart = 17;
            
            Rectangle clientRec = this.ClientRectangle;
            int l = clientRec.Left + paddinLeft;
            int t = lblAppTitleWidget.Bottom + leftStart;
            WidgetManagementButton wgButton = new WidgetManagementButton();
            foreach (KeyValuePair<Widget, DISPLAY_BUTTON> btnItem in dicWidgetWithButtonFromPrinter)
            {
                try
                {
                    wgButton = new WidgetManagementButton();
                    wgButton.ShowOverviewEvent += new WidgetManagementButton.ShowOverviewEventHandler(ShowOverview);
                    // Set mode mngPanel
                    wgButton.widgetMode = wgMode;

                    // Set displayMode for innerWidgetPanel
                    wgButton.displayMode = DISPLAY_MODE.MODE_NORMAL;

                    #region Add prtWidget
                    if (!string.IsNullOrEmpty(btnItem.Key.ID))
                    {
                        wgButton.PRWGItem = btnItem.Key;
                    }
                    else
                    {
                        wgButton.PRWGItem = new Widget();
                    }
                    #endregion

                    // Get scale
                    if (scale == 0)
                    {
                        // The scale is computed once from the first button, and every button uses
                        // it.
                        scale = (float)colsInRow / (float)wgButton.GetWidgetWidth();
                    }

                    #region Check widget update result flag
                    if (!string.IsNullOrEmpty(btnItem.Key.ID))
                    {
                        UPDATE_RESULT nUpdateResult;
                        #region Update widget result
                        // Results from the last widget command are keyed by trimmed ID.
                        // TryGetValue yields the enum's default value when the widget had no
                        // command.
                        dicWidgetUpdateResult.TryGetValue(btnItem.Key.ID.Trim(), out nUpdateResult);

                        wgButton.UpdateResult = UPDATE_RESULT.PROCESS_NONE;
                        if (nUpdateResult != UPDATE_RESULT.PROCESS_NONE)
                            wgButton.UpdateResult = nUpdateResult;
                        #endregion
                        // A widget with no pending result is shown as installed, and the
                        // message-type actions also mark it as needing a firmware update.
                        if (nUpdateResult == UPDATE_RESULT.PROCESS_NONE)
                        {
                            wgButton.IsInstalled = true;
                            if ((btnItem.Value == DISPLAY_BUTTON.BUTTON_UNINSTALL_MSG) || (btnItem.Value == DISPLAY_BUTTON.MESSAGE_UPDATE))
                            {
                                wgButton.IsNeedFWUpdate = true;
                            }
                        }
                    }
                    #endregion
                    // Make background
                    wgButton.SetScale(scale);

                    // Create one line by three metro application and reset top, left, right position variants
                    wgButton.Location = new Point(l, t);   // Change location
                    // Each button starts at the previous one's right edge, so the buttons sit side
                    // by side without a gap.
                    l = wgButton.Right;                    // Change left

                    if (((appCount > 1) && (appCount % AppSetting.NUM_MNGPANEL_COL == 0)))
                    {
                        l = this.ClientRectangle.Left + paddinLeft;
                        t = wgButton.Bottom + 2;
                    }

                    // Add button to listPanel
                    listWidgetWithButton.Add(wgButton);
                    appCount++;
                }
                catch (Exception ex)
                {
                    HandleExceptionHelper.ProcessException(ex, "Error");
                }
            }
            try
            {
                // Buttons are added only after all of them are placed. Each check change updates
                // buttonCheckedCount through btnApply_ChangeStatus. The data panel then moves
                // below the grown widget panel.
                foreach (var item in listWidgetWithButton)
                {
                    item.ApplyChangeStatusEvent += new WidgetManagementButton.BtnApply_ChangeStatusEventHandler(btnApply_ChangeStatus);
                    panel_WidgetMng.Controls.Add(item);
                }

                l = this.ClientRectangle.Left;
                t = panel_WidgetMng.Bottom;
                panel_DataMng.Location = new Point(l, t);
            }
            catch (Exception ex)
            {
                HandleExceptionHelper.ProcessException(ex, "Error");
            }
        }
        
        /// <summary>
        /// Uses the same layout as the printer-mode version, with the row gap written as paddinLeft
        /// - paddingDataPanelTop = 10 - 8 = 2 pixels. The display action sets three flags: INSTALL
        /// is not installed; UNINSTALL is installed; UPDATE is installed and updateable;
        /// UNINSTALL_MSG is installed but needs firmware; MESSAGE_UPDATE is not installed and needs
        /// firmware. An entry with an empty ID keeps a blank WidgetAppInfo and none of these flags.
        /// </summary>
        private void displayWidgetWithButtonFromServer()
        {
            if (dicWidgetWithButtonFromServer.Count <= 0)
            {
                return;
            }
            
            int appCount = 1;
            int paddinLeft = 10;
            int btnWidth = panel_WidgetMng.Width;
            int colsInRow = btnWidth / AppSetting.NUM_MNGPANEL_COL - 4;
            float scale = 0.0f;
            int leaveRight = 17; // ManagementPanelWidth - leaveRight = MPanelAppWidth
            int paddingDataPanelTop = 8;// = dataPanelTop - mngPanelWidht

            Rectangle clientRec = this.ClientRectangle;
            int l = clientRec.Left + paddinLeft;
            int t = lblAppTitleWidget.Bottom + leaveRight;
            WidgetManagementButton wgButton = new WidgetManagementButton();
            foreach (KeyValuePair<WidgetCatalogInfo, DISPLAY_BUTTON> btnItem in dicWidgetWithButtonFromServer)
            {
                try
                {
                    wgButton = new WidgetManagementButton();
                    wgButton.ShowOverviewEvent += new WidgetManagementButton.ShowOverviewEventHandler(ShowOverview);
                    // Set mode mngPanel
                    wgButton.widgetMode = wgMode;

                    // Set displayMode for innerWidgetPanel
                    wgButton.displayMode = DISPLAY_MODE.MODE_NORMAL;

                    #region Add svWidget
                    if (!string.IsNullOrEmpty(btnItem.Key.ID))
                    {
                        wgButton.SVWGItem = btnItem.Key.WidgetAppInfo.WidgetAppInfo;
                    }
                    else
                    {
                        wgButton.SVWGItem = new WidgetAppInfo();
                    }
                    #endregion

                    // Get scale
                    if (scale == 0)
                    {
                        scale = (float)colsInRow / (float)wgButton.GetWidgetWidth();
                    }

                    #region Check widget have installed or not
                    if (!string.IsNullOrEmpty(btnItem.Key.ID))
                    {
                        UPDATE_RESULT nUpdateResult;
                        dicWidgetUpdateResult.TryGetValue(btnItem.Key.WidgetAppInfo.WidgetAppInfo.ID, out nUpdateResult);

                        #region Update widget result
                        wgButton.UpdateResult = UPDATE_RESULT.PROCESS_NONE;
                        if (nUpdateResult != UPDATE_RESULT.PROCESS_NONE)
                            wgButton.UpdateResult = nUpdateResult;
                        #endregion

                        if (btnItem.Value == DISPLAY_BUTTON.BUTTON_INSTALL)
                        {
                            wgButton.IsInstalled = false;
                            wgButton.IsUpdateable = false;
                            wgButton.IsNeedFWUpdate = false;
                        }

                        if (btnItem.Value == DISPLAY_BUTTON.BUTTON_UNINSTALL)
                        {
                            wgButton.IsInstalled = true;
                            wgButton.IsUpdateable = false;
                            wgButton.IsNeedFWUpdate = false;
                        }

                        if (btnItem.Value == DISPLAY_BUTTON.BUTTON_UPDATE)
                        {
                            wgButton.IsInstalled = true;
                            wgButton.IsUpdateable = true;
                            wgButton.IsNeedFWUpdate = false;
                        }

                        if (btnItem.Value == DISPLAY_BUTTON.BUTTON_UNINSTALL_MSG)
                        {
                            wgButton.IsInstalled = true;
                            wgButton.IsUpdateable = false;
                            wgButton.IsNeedFWUpdate = true;
                        }

                        if (btnItem.Value == DISPLAY_BUTTON.MESSAGE_UPDATE)
                        {
                            wgButton.IsInstalled = false;
                            wgButton.IsUpdateable = false;
                            wgButton.IsNeedFWUpdate = true;
                        }
                    }
                    #endregion

                    // Make background
                    wgButton.SetScale(scale);

                    // Create one line by three metro application and reset top, left, right position variants
                    wgButton.Location = new Point(l, t);   // Change location
                    l = wgButton.Right;                    // Change left

                    if (((appCount > 1) && (appCount % AppSetting.NUM_MNGPANEL_COL == 0)))
                    {
                        l = this.ClientRectangle.Left + paddinLeft;
                        t = wgButton.Bottom + paddinLeft - paddingDataPanelTop;
                    }

                    // Add button to listPanel
                    listWidgetWithButton.Add(wgButton);
                    appCount++;
                }
                catch (Exception ex)
                {
                    HandleExceptionHelper.ProcessException(ex, "Error");
                }
            }
            try
            {
                foreach (var item in listWidgetWithButton)
                {
                    item.ApplyChangeStatusEvent += new WidgetManagementButton.BtnApply_ChangeStatusEventHandler(btnApply_ChangeStatus);
                    panel_WidgetMng.Controls.Add(item);
                }

                l = this.ClientRectangle.Left;
                t = panel_WidgetMng.Bottom;
                panel_DataMng.Location = new Point(l, t);
            }
            catch (Exception ex)
            {
                HandleExceptionHelper.ProcessException(ex, "Error");
            }
        }
        
        /// <summary>
        /// Ends a widget-command cycle. It resets the checked count, the updating flag, the result
        /// and the command file, restores the full view and redraws with nStatus. The pending entry
        /// is removed and the per-widget results are cleared only after the redraw, so
        /// STATUS_UPDATED results are drawn once and the next ordinary redraw shows none.
        /// </summary>
        private void FinishUpdate(UPDATE_STATUS nStatus = UPDATE_STATUS.STATUS_NORMAL)
        {
            // Reset flag
            buttonCheckedCount = 0;
            // Reset value
            gThreadGetPrinterInfo_Data.isUpdating = false;
            gThreadInstallUninstallUpdateWidget_result = APP_ERROR.APP_NO_ERROR;
            if (File.Exists(gThreadGetPrinterInfo_Data.operationCommandFilePath))
            {
                File.Delete(gThreadGetPrinterInfo_Data.operationCommandFilePath);
            }

            // The view is restored before the redraw, because displayPrinterInfo shows the panels
            // that showAll has just made visible again.
            displayControlWhileUpdateWidget(ControlStatus.showAll);
            this.displayPrinterInfo(nStatus);

            if (InstallUninstallUpdateWidgetData.dicUpdatingPrinter.ContainsKey(gThreadGetPrinterInfo_Index))
            {
                InstallUninstallUpdateWidgetData.dicUpdatingPrinter.Remove(gThreadGetPrinterInfo_Index);
            }

            if (dicWidgetUpdateResult.Count > 0)
            {
                dicWidgetUpdateResult.Clear();
            }
        }

        /// <summary>
        /// Works out each commanded widget's outcome from printerInfoBeforeUpdate.listCommand and
        /// the printer's new widget list. An install succeeded if the ID is now present, a delete
        /// if it is now absent, and an upgrade if the ID is present with a version EQUAL to the one
        /// sent. Results go into a fresh dicWidgetUpdateResult keyed by trimmed ID, which the
        /// redraw reads. This method is reached only with STATUS_UPDATED, where currentPrinterInfo
        /// was already checked to be non-null.
        /// </summary>
        private void displayWidgetAfterUpdate(PRINT_SETTING iprinter)
        {
            UPDATE_RESULT btnUpdateResult = UPDATE_RESULT.PROCESS_NONE;
            dicWidgetUpdateResult = new Dictionary<string, UPDATE_RESULT>();
            foreach (KeyValuePair<WidgetAppInfo, E_WOPS_CMD> item in printerInfoBeforeUpdate.listCommand)
            {
                if (item.Key != null)
                {
                    string widgetId = item.Key.ID.Trim();
                    if (item.Value == E_WOPS_CMD.WOPS_CMD_INSTALL)
                    {
                        btnUpdateResult = UPDATE_RESULT.INSTALL_FAIL;
                        if (iprinter.currentPrinterInfo != null)
                        {
                            foreach (Widget wgItem in iprinter.currentPrinterInfo.Widget)
                            {
                                if (wgItem.ID.Trim() == widgetId)
                                {
                                    btnUpdateResult = UPDATE_RESULT.INSTALL_SUCCESS;
                                }
                            }
                        }
                    }
                    else if (item.Value == E_WOPS_CMD.WOPS_CMD_DELETE)
                    {
                        // A delete starts as success and flips to failure as soon as the widget is
                        // still found.
                        btnUpdateResult = UPDATE_RESULT.UNINSTALL_SUCCESS;
                        if (iprinter.currentPrinterInfo != null)
                        {
                            foreach (Widget wgItem in iprinter.currentPrinterInfo.Widget)
                            {
                                if (wgItem.ID.Trim() == widgetId.Trim())
                                {
                                    btnUpdateResult = UPDATE_RESULT.UNINSTALL_FAIL;
                                    break;
                                }
                            }
                        }
                    }
                    else if (item.Value == E_WOPS_CMD.WOPS_CMD_UPGRADE)
                    {
                        btnUpdateResult = UPDATE_RESULT.UPDATE_FAIL;
                        //compare version
                        foreach (Widget wgItem in iprinter.currentPrinterInfo.Widget)
                        {
                            if ((item.Key.ID == wgItem.ID) && (compareWidgetVersion(item.Key, wgItem) == VERSION_COMPARE.VERSION_EQUAL))
                            {
                                btnUpdateResult = UPDATE_RESULT.UPDATE_SUCCESS;
                            }
                        }
                    }
                    dicWidgetUpdateResult.Add(widgetId, btnUpdateResult);
                }
            }

            // Display widget
            displayWidgetWithButton();
        }

        /// <summary>
        /// Remove the saved ID and passcode of the current printer
        /// </summary>
        private static void RemoveIdPasscode(bool isCheck)
        {
            // Acts only when Remember passcode is off and the current printer has a saved
            // passcode. A clone with an empty ID and passcode and the save flag off then replaces
            // the stored entry. With no printer selected (index -1) nothing is written. Callers
            // run this before the selection changes, since it uses the current index.
            if (isCheck != true)
            {
                if (gThreadGetPrinterInfo_Data.cert_bSavePass == true)
                {
                    PRINT_SETTING printer2 = gThreadGetPrinterInfo_Data.Clone();
                    printer2.cert_id = "";
                    printer2.cert_pass = "";
                    printer2.cert_bSavePass = false;
                    if (gThreadGetPrinterInfo_Index != -1)
                    {
                        PrinterData.Replace(printer2, gThreadGetPrinterInfo_Index);

                    }
                }
            }
        }

        /// <summary>
        /// Keeps the static isRemember in step with the checkbox. The saved credentials are removed
        /// later, by RemoveIdPasscode, not here.
        /// </summary>
        private void chkBox_RememberPass_CheckedChanged(object sender, EventArgs e)
        {
            if (chkBox_RememberPass.Checked == true)
            {
                isRemember = true;
            }
            else
            {
                isRemember = false;
            }
        }
    }
}
