/*
 * Draws one widget tile in a printer list and records the action the user picks for it. The owner
 * sets widgetMode, the item (PRWGItem or SVWGItem) and the state flags, then SetButton (reached
 * from the load handler or SetScale) lays the tile out. Printer mode shows a fixed image and only
 * an uninstall option. Server mode shows the widget icon and chooses among install, uninstall,
 * update and a firmware-needed message. The two checkboxes toggle cmdAction, disable each other so
 * one action is pending at a time, and raise ApplyChangeStatusEvent. A left click on the picture
 * or name raises ShowOverviewEvent in normal server mode.
 */
#region

using System;
using System.Drawing;
using System.Windows.Forms;
using ClonerMetro.Common;
using CommandFile = ClonerMetro.Common.CommandFile;
using ClonerMetro.MetroControlManagement;
using ClonerMetro.Common.JSon;

#endregion

namespace ClonerMetro.PrinterListControl
{
    /// <summary>
    /// Control chua thong tin hien thi ve version app/fw cua widget
    /// </summary>
    public class WidgetManagementButton : UserControl
    {
        /// <summary>
        /// Handlers receive the id copied from the shown widget item.
        /// </summary>
        public delegate void ShowOverviewEventHandler(string id);

        /// <summary>
        /// Handlers receive bButtonChecked after it has been flipped.
        /// </summary>
        public delegate void BtnApply_ChangeStatusEventHandler(bool statusChecked);

        /// <summary>
        /// A click raises ShowOverviewEvent only when this is NORMAL and widgetMode is
        /// WIDGET_SERVER.
        /// </summary>
        public CommandFile.DISPLAY_MODE displayMode = CommandFile.DISPLAY_MODE.NORMAL;
        /// <summary>
        /// Set from the item's ID during layout and passed to ShowOverviewEvent. It stays null
        /// until a layout with a non-null ID has run.
        /// </summary>
        private string id;
        /// <summary>
        /// Pending action for this tile, where BUTTON_NONE means none. Each checkbox change toggles
        /// between BUTTON_NONE and one action, so a second change clears the first.
        /// </summary>
        public CommandFile.DISPLAY_BUTTON cmdAction;
        //Widget mode
        public CommandFile.WIDGET_MODE widgetMode = CommandFile.WIDGET_MODE.WIDGET_SERVER;
        /// <summary>
        /// Read only in server mode, and must be non-null there because its ID is read first.
        /// </summary>
        private WidgetAppInfo svWidgetItem = null;
        /// <summary>
        /// Read only in printer mode, and must be non-null there because its ID is read first.
        /// </summary>
        private Widget prWidgetItem = null;
        /// <summary>
        /// These three flags are write-only inputs read during layout; the first two also drive the
        /// checkbox handlers. Set them before SetButton runs, since changing them later does not
        /// lay the tile out again.
        /// </summary>
        private bool bIsUpdateable = false;
        private bool bIsInstalled = false;
        private bool bNeedFWUpdate = false;
        /// <summary>
        /// NONE shows no result message; any other value selects the message text during layout.
        /// </summary>
        private CommandFile.UPDATE_RESULT updateResult = CommandFile.UPDATE_RESULT.NONE;
        /// <summary>
        /// One flag shared by both checkboxes and flipped on every change of either, so it does not
        /// say which box changed.
        /// </summary>
        private bool bButtonChecked = false;

        private System.ComponentModel.IContainer components = null;
        private PictureBox picBox;
        private Label lb_AppName;
        private Label lblInstallUninstall;
        private Label lblUpdate;
        private Label lblNeedUpdateFW;
        private Label lblStatusUpdated;
        private CheckboxMetro chkInstallUninstall;
        private CheckboxMetro chkUpdate;

        public WidgetManagementButton()
        {
            InitializeComponent();

            //set control to parent picturebox control to paint Transparent
            lb_AppName.Parent = picBox;
            // Both this label and lb_AppName are re-parented onto picBox, so their Transparent
            // background shows the picture behind them. Their Location values now count from
            // picBox's corner.
            lblStatusUpdated.Parent = picBox;

            // Runs after the re-parenting, so it sees the two re-parented labels as children of
            // picBox rather than of this control.
            ManagerFont.ApplyToControls(Controls);
        }

        /// <summary>
        /// Raised without a null check, so a handler must be attached before the tile can be
        /// clicked in normal server mode.
        /// </summary>
        public event ShowOverviewEventHandler ShowOverviewEvent;

        /// <summary>
        /// Raised without a null check on every checkbox change, so a handler must be attached
        /// first.
        /// </summary>
        public event BtnApply_ChangeStatusEventHandler ApplyChangeStatusEvent;

        /// <summary>
        /// Nhan trang thai widget update hay ko
        /// </summary>
        public bool IsUpdateable
        {
            set { bIsUpdateable = value; }
        }

        /// <summary>
        /// Nhan trang thai widget cai dat chua
        /// </summary>
        public bool IsInstalled
        {
            set { bIsInstalled = value; }
        }

        /// <summary>
        /// Nhan trang thai widget da can cap nhat firmware
        /// </summary>
        public bool IsNeedFWUpdate
        {
            set { bNeedFWUpdate = value; }
        }

        /// <summary>
        /// Object chua printer'widget list
        /// </summary>
        public Widget PRWGItem
        {
            get { return prWidgetItem; }
            set { prWidgetItem = value; }
        }

        /// <summary>
        /// Object chua server'widget list
        /// </summary>
        public WidgetAppInfo SVWGItem
        {
            get { return svWidgetItem; }
            set { svWidgetItem = value; }
        }

        /// <summary>
        /// Nhan ket qua tu cac phep Install/Uninstall/Update widget ap vao control
        /// </summary>
        public CommandFile.UPDATE_RESULT UpdateResult
        {
            set { updateResult = value; }
        }

        /// <summary>
        /// Lays the tile out at scale 1.
        /// </summary>
        private void WidgetManagementButton_Load(object sender, EventArgs e)
        {
            SetButton();
        }

        /// <summary>
        /// Returns the client width, which reflects any scaling SetScale has already applied.
        /// </summary>
        public int GetWidgetWidth()
        {
            return ClientRectangle.Width;
        }

        /// <summary>
        /// Lays the whole tile out again. Scale and the font rebuild both multiply current sizes,
        /// so repeated calls compound: SetScale(1.5) twice turns a 12pt name font into 18pt and
        /// then 27pt.
        /// </summary>
        public void SetScale(float scale)
        {
            SetButton(scale);
        }

        /// <summary>
        /// Khoi tao control
        /// </summary>
        private void SetButton(float scale = 1)
        {
            if (widgetMode == CommandFile.WIDGET_MODE.WIDGET_PRINTER)
            {
                SetPrinterWidgetButton(scale);
            }
            else if (widgetMode == CommandFile.WIDGET_MODE.WIDGET_SERVER)
            {
                SetServerWidgetButton(scale);
            }
        }

        /// <summary>
        /// Does nothing when the item's ID is null. Otherwise it shows the shared empty-widget
        /// image and the item's name with only the uninstall option.
        /// </summary>
        private void SetPrinterWidgetButton(float scale = 1)
        {
            string sLocalize = String.Empty;

            if (prWidgetItem.ID != null)
            {
                id = prWidgetItem.ID;

                // The image is built from an in-memory copy of the bytes, so the image does not
                // keep the file on disk open.
                System.Drawing.Image image = System.Drawing.Image.FromStream(new System.IO.MemoryStream(System.IO.File.ReadAllBytes(AppSetting.gsWidgetsFolderEmpty)));
                // The previous image is disposed before replacement, so repeated layouts do not
                // pile up GDI images.
                if (picBox.Image != null)
                {
                    picBox.Image.Dispose();
                }
                picBox.Image = image;
                picBox.SizeMode = PictureBoxSizeMode.StretchImage;

                prWidgetItem.Lang = WidgetButton.CurrentLanguage();

                lb_AppName.Text = prWidgetItem.TextName;

                //Scale control FONT
                Scale(scale);

                // Fonts are scaled separately from bounds. Each one is rebuilt at SizeInPoints
                // times scale (10pt at 1.2 gives 12pt), and the old font is disposed after the
                // swap.
                Font fontTempTextName = lb_AppName.Font;
                lb_AppName.Font = new Font(fontTempTextName.FontFamily, fontTempTextName.SizeInPoints * scale,
                    fontTempTextName.Style, GraphicsUnit.Point, fontTempTextName.GdiCharSet, fontTempTextName.GdiVerticalFont);
                fontTempTextName.Dispose();

                fontTempTextName = lblInstallUninstall.Font;
                lblInstallUninstall.Font = new Font(fontTempTextName.FontFamily, fontTempTextName.SizeInPoints * scale,
                    fontTempTextName.Style, GraphicsUnit.Point, fontTempTextName.GdiCharSet, fontTempTextName.GdiVerticalFont);
                fontTempTextName.Dispose();

                //Update va NeedUpdateFW ko duoc su dung cho Printer Mode
                lblNeedUpdateFW.Visible = false;
                chkUpdate.Visible = false;
                lblUpdate.Visible = false;

                // When the lookup returns empty, the designer text "Uninstall" stays.
                sLocalize = Localize.GetLocalize("IDS_BTN_PRINTERLIST_UNINSTALL");
                if (!String.IsNullOrEmpty(sLocalize))
                {
                    lblInstallUninstall.Text = sLocalize;
                }
                // A result message replaces the widget name on a light green background, whether
                // it reports success or failure.
                if (updateResult != CommandFile.UPDATE_RESULT.NONE)
                {
                    if (updateResult == CommandFile.UPDATE_RESULT.UNINSTALL_SUCCESS)
                    {
                        sLocalize = Localize.GetLocalize("MSG_PRINTER_LIST_MSG_UNINSTALL_SUCCESS");
                    }
                    if (updateResult == CommandFile.UPDATE_RESULT.UNINSTALL_FAIL)
                    {
                        sLocalize = Localize.GetLocalize("MSG_PRINTER_LIST_MSG_UNINSTALL_FAIL");
                    }

                    if (!String.IsNullOrEmpty(sLocalize))
                    {
                        lb_AppName.Text = sLocalize;
                        lb_AppName.BackColor = Color.LightGreen;
                    }
                }
            }
        }

        private void SetServerWidgetButton(float scale = 1)
        {
            // Set before the ID check, so the text is in place even on a disabled tile.
            string sLocalize = Localize.GetLocalize("IDS_BTN_PRINTERLIST_MSG_NEED_UPDATE_FW");
            if (!String.IsNullOrEmpty(sLocalize))
            {
                lblNeedUpdateFW.Text = sLocalize;
            }

            if (svWidgetItem.ID != null)
            {
                id = svWidgetItem.ID;

                // Loaded the same in-memory way as in printer mode, but from the widget's local
                // icon path.
                System.Drawing.Image image = System.Drawing.Image.FromStream(new System.IO.MemoryStream(System.IO.File.ReadAllBytes(svWidgetItem.Icon_LocalPath)));
                if (picBox.Image != null)
                {
                    picBox.Image.Dispose();
                }
                picBox.Image = image;
                picBox.SizeMode = PictureBoxSizeMode.StretchImage;

                svWidgetItem.Lang = WidgetButton.CurrentLanguage();
                lb_AppName.Text = svWidgetItem.TextName.Trim();

                //Scale control FONT
                Scale(scale);

                // The same rebuild-and-dispose of fonts as in printer mode, applied here to all
                // four text labels.
                Font fontTempTextName = lb_AppName.Font;
                lb_AppName.Font = new Font(fontTempTextName.FontFamily, fontTempTextName.SizeInPoints * scale,
                    fontTempTextName.Style, GraphicsUnit.Point, fontTempTextName.GdiCharSet, fontTempTextName.GdiVerticalFont);
                fontTempTextName.Dispose();

                fontTempTextName = lblInstallUninstall.Font;
                lblInstallUninstall.Font = new Font(fontTempTextName.FontFamily, fontTempTextName.SizeInPoints * scale,
                    fontTempTextName.Style, GraphicsUnit.Point, fontTempTextName.GdiCharSet, fontTempTextName.GdiVerticalFont);
                fontTempTextName.Dispose();

                fontTempTextName = lblUpdate.Font;
                lblUpdate.Font = new Font(fontTempTextName.FontFamily, fontTempTextName.SizeInPoints * scale,
                    fontTempTextName.Style, GraphicsUnit.Point, fontTempTextName.GdiCharSet, fontTempTextName.GdiVerticalFont);
                fontTempTextName.Dispose();

                fontTempTextName = lblNeedUpdateFW.Font;
                lblNeedUpdateFW.Font = new Font(fontTempTextName.FontFamily, fontTempTextName.SizeInPoints * scale,
                    fontTempTextName.Style, GraphicsUnit.Point, fontTempTextName.GdiCharSet, fontTempTextName.GdiVerticalFont);
                fontTempTextName.Dispose();

                sLocalize = Localize.GetLocalize("IDS_BTN_PRINTERLIST_UPDATE");
                if (!String.IsNullOrEmpty(sLocalize))
                {
                    lblUpdate.Text = sLocalize;
                }
                // The result message goes into lblStatusUpdated over the picture and leaves the
                // name in place. Each outcome maps to its own message key.
                if (updateResult != CommandFile.UPDATE_RESULT.NONE)
                {
                    if (updateResult == CommandFile.UPDATE_RESULT.INSTALL_SUCCESS)
                    {
                        sLocalize = Localize.GetLocalize("MSG_PRINTER_LIST_MSG_INSTALL_SUCCESS");
                    }
                    if (updateResult == CommandFile.UPDATE_RESULT.INSTALL_FAIL)
                    {
                        sLocalize = Localize.GetLocalize("MSG_PRINTER_LIST_MSG_INSTALL_FAIL");
                    }
                    if (updateResult == CommandFile.UPDATE_RESULT.UPDATE_SUCCESS)
                    {
                        sLocalize = Localize.GetLocalize("MSG_PRINTER_LIST_MSG_UPDATE_SUCCESS");
                    }
                    if (updateResult == CommandFile.UPDATE_RESULT.UPDATE_FAIL)
                    {
                        sLocalize = Localize.GetLocalize("MSG_PRINTER_LIST_MSG_UPDATE_FAIL");
                    }
                    if (updateResult == CommandFile.UPDATE_RESULT.UNINSTALL_SUCCESS)
                    {
                        sLocalize = Localize.GetLocalize("MSG_PRINTER_LIST_MSG_UNINSTALL_SUCCESS");
                    }
                    if (updateResult == CommandFile.UPDATE_RESULT.UNINSTALL_FAIL)
                    {
                        sLocalize = Localize.GetLocalize("MSG_PRINTER_LIST_MSG_UNINSTALL_FAIL");
                    }

                    if (!String.IsNullOrEmpty(sLocalize))
                    {
                        lblStatusUpdated.Text = sLocalize;
                        lblStatusUpdated.Visible = true;
                    }
                }

                // Visibility works as a table. Not installed and needing firmware shows only the
                // firmware message. Not installed and current shows the install option. Installed
                // and needing firmware shows the firmware message plus uninstall. Installed and
                // current shows uninstall, plus update when bIsUpdateable. lblNeedUpdateFW sits on
                // the update row, so the two are never shown together.
                if (!bIsInstalled)
                {
                    if (bNeedFWUpdate)
                    {
                        lblNeedUpdateFW.Visible = true;
                        lblInstallUninstall.Visible = false;
                        chkInstallUninstall.Visible = false;
                    }
                    else
                    {
                        lblNeedUpdateFW.Visible = false;

                        sLocalize = Localize.GetLocalize("IDS_BTN_PRINTERLIST_INSTALL");
                        // If the install text lookup is empty, the install label and checkbox keep
                        // their earlier text and visibility.
                        if (!String.IsNullOrEmpty(sLocalize))
                        {
                            lblInstallUninstall.Text = sLocalize;//Allow to use when NOT needUpdateFW and NOT installed
                            lblInstallUninstall.Visible = true;
                            chkInstallUninstall.Visible = true;
                        }
                    }

                    lblUpdate.Visible = false;
                    chkUpdate.Visible = false;
                }
                else
                {
                    if (bNeedFWUpdate)
                    {
                        lblNeedUpdateFW.Visible = true;

                        lblUpdate.Visible = false;
                        chkUpdate.Visible = false;
                    }
                    else
                    {
                        lblNeedUpdateFW.Visible = false;
                        lblUpdate.Visible = bIsUpdateable;
                        chkUpdate.Visible = bIsUpdateable;
                    }

                    // This branch does not set chkInstallUninstall visibility, so it keeps its
                    // previous state, which is visible in the designer layout.
                    sLocalize = Localize.GetLocalize("IDS_BTN_PRINTERLIST_UNINSTALL");
                    if (!String.IsNullOrEmpty(sLocalize))
                    {
                        lblInstallUninstall.Text = sLocalize;//Allow to use when needUpdateFW and installed
                    }
                }
            }
            else
            {
                // A null ID gives a blank, disabled tile with no picture or options. It is still
                // scaled, so it keeps the same size as the tiles beside it.
                picBox.Visible = false;
                this.Enabled = false;

                lblInstallUninstall.Visible = false;
                chkInstallUninstall.Visible = false;
                lblUpdate.Visible = false;
                chkUpdate.Visible = false;

                Scale(scale);
            }
        }

        /// <summary>
        /// Coordinates are relative to the control that raised the event, picBox or lb_AppName.
        /// They are checked against this tile's client rectangle, so a press released off the tile
        /// raises nothing.
        /// </summary>
        private void picBox_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                var currentPosition = new Point(e.X, e.Y);
                if (ClientRectangle.Contains(currentPosition))
                {
                    if ((displayMode == CommandFile.DISPLAY_MODE.NORMAL) &&
                        (widgetMode == CommandFile.WIDGET_MODE.WIDGET_SERVER))
                    {
                        ShowOverviewEvent(id);
                    }
                }
            }
        }

        /// <summary>
        /// The action follows the install state. For an installed widget, the first change sets
        /// BUTTON_UNINSTALL and disables chkUpdate; the next change returns to BUTTON_NONE and
        /// enables it again.
        /// </summary>
        private void chkInstallUninstall_CheckedChanged(object sender, EventArgs e)
        {
            bButtonChecked = !bButtonChecked;
            ApplyChangeStatusEvent(bButtonChecked);

            if (bIsInstalled)
            {
                cmdAction = ((cmdAction == CommandFile.DISPLAY_BUTTON.BUTTON_NONE) ?
                    CommandFile.DISPLAY_BUTTON.BUTTON_UNINSTALL : CommandFile.DISPLAY_BUTTON.BUTTON_NONE);
            }
            else
            {
                cmdAction = ((cmdAction == CommandFile.DISPLAY_BUTTON.BUTTON_NONE) ?
                    CommandFile.DISPLAY_BUTTON.BUTTON_INSTALL : CommandFile.DISPLAY_BUTTON.BUTTON_NONE);
            }

            // Disabling the other checkbox while an action is pending keeps each tile to a single
            // action.
            chkUpdate.Enabled = ((cmdAction == CommandFile.DISPLAY_BUTTON.BUTTON_NONE) ? true : false);
        }

        private void chkUpdate_CheckedChanged(object sender, EventArgs e)
        {
            bButtonChecked = !bButtonChecked;
            ApplyChangeStatusEvent(bButtonChecked);

            // When the widget is not updateable, cmdAction is left unchanged, but bButtonChecked
            // still flips and the event is still raised.
            if (bIsUpdateable)
            {
                cmdAction = ((cmdAction == CommandFile.DISPLAY_BUTTON.BUTTON_NONE) ?
                    CommandFile.DISPLAY_BUTTON.BUTTON_UPDATE : CommandFile.DISPLAY_BUTTON.BUTTON_NONE);
            }

            chkInstallUninstall.Enabled = ((cmdAction == CommandFile.DISPLAY_BUTTON.BUTTON_NONE) ? true : false);
        }

        /// <summary>
        /// Only the designer components container is disposed here; the child controls in Controls
        /// are disposed by the base class.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Designer layout for a 190×158 tile. The picture sits on top with the name near its lower
        /// edge. Below it are the install/uninstall and update rows, each a checkbox next to a
        /// label, with the firmware message sharing the update row. Both picBox and lb_AppName
        /// route MouseUp to picBox_MouseUp. Controls added first sit higher in z-order, so the
        /// checkboxes and labels are drawn above picBox.
        /// </summary>
        private void InitializeComponent()
        {
            this.picBox = new PictureBox();
            this.lb_AppName = new Label();
            this.lblInstallUninstall = new Label();
            this.lblUpdate = new Label();
            this.lblNeedUpdateFW = new Label();
            this.lblStatusUpdated = new Label();
            this.chkUpdate = new CheckboxMetro();
            this.chkInstallUninstall = new CheckboxMetro();
            ((System.ComponentModel.ISupportInitialize)(this.picBox)).BeginInit();
            this.SuspendLayout();
            // 
            // picBox
            // 
            this.picBox.Location = new Point(0, 0);
            this.picBox.Name = "picBox";
            this.picBox.Size = new Size(160, 100);
            this.picBox.TabIndex = 1;
            this.picBox.TabStop = false;
            this.picBox.MouseUp += new MouseEventHandler(this.picBox_MouseUp);
            // 
            // lb_AppName
            // 
            this.lb_AppName.AutoEllipsis = true;
            this.lb_AppName.BackColor = Color.Transparent;
            this.lb_AppName.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lb_AppName.ForeColor = Color.White;
            this.lb_AppName.Location = new Point(5, 76);
            this.lb_AppName.Name = "lb_AppName";
            this.lb_AppName.Size = new Size(150, 19);
            this.lb_AppName.TabIndex = 6;
            this.lb_AppName.Text = "[App Name]";
            this.lb_AppName.MouseUp += new MouseEventHandler(this.picBox_MouseUp);
            // 
            // lblInstallUninstall
            // 
            this.lblInstallUninstall.AutoSize = true;
            this.lblInstallUninstall.Font = new Font("Microsoft Sans Serif", 10F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblInstallUninstall.ForeColor = Color.FromArgb(68, 68, 68);
            this.lblInstallUninstall.Location = new Point(22, 103);
            this.lblInstallUninstall.Name = "lblInstallUninstall";
            this.lblInstallUninstall.Size = new Size(62, 17);
            this.lblInstallUninstall.TabIndex = 8;
            this.lblInstallUninstall.Text = "Uninstall";
            // 
            // lblUpdate
            // 
            this.lblUpdate.AutoSize = true;
            this.lblUpdate.Font = new Font("Microsoft Sans Serif", 10F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblUpdate.ForeColor = Color.FromArgb(68, 68, 68);
            this.lblUpdate.Location = new Point(22, 123);
            this.lblUpdate.Name = "lblUpdate";
            this.lblUpdate.Size = new Size(54, 17);
            this.lblUpdate.TabIndex = 10;
            this.lblUpdate.Text = "Update";
            // 
            // lblNeedUpdateFW
            // 
            this.lblNeedUpdateFW.Font = new Font("Microsoft Sans Serif", 10F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblNeedUpdateFW.ForeColor = Color.FromArgb(68, 68, 68);
            this.lblNeedUpdateFW.Location = new Point(-3, 123);
            this.lblNeedUpdateFW.Name = "lblNeedUpdateFW";
            this.lblNeedUpdateFW.Size = new Size(178, 34);
            this.lblNeedUpdateFW.TabIndex = 11;
            this.lblNeedUpdateFW.Text = "Update Firmware Now";
            this.lblNeedUpdateFW.Visible = false;
            // 
            // lblStatusUpdated
            // 
            this.lblStatusUpdated.AutoEllipsis = true;
            this.lblStatusUpdated.BackColor = Color.Transparent;
            this.lblStatusUpdated.Font = new Font("Microsoft Sans Serif", 10F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblStatusUpdated.ForeColor = Color.White;
            this.lblStatusUpdated.Location = new Point(5, 16);
            this.lblStatusUpdated.Name = "lblStatusUpdated";
            this.lblStatusUpdated.Size = new Size(150, 54);
            this.lblStatusUpdated.TabIndex = 12;
            this.lblStatusUpdated.Text = "Update completed";
            this.lblStatusUpdated.Visible = false;
            // 
            // chkUpdate
            // 
            this.chkUpdate.Font = new Font("Microsoft Sans Serif", 10F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.chkUpdate.ForeColor = Color.FromArgb(68, 68, 68);
            this.chkUpdate.Location = new Point(0, 121);
            this.chkUpdate.Name = "chkUpdate";
            this.chkUpdate.Size = new Size(18, 23);
            this.chkUpdate.TabIndex = 13;
            this.chkUpdate.TypeCheckbox = CheckboxMetro.TypeCheckBox.Normal;
            this.chkUpdate.UseVisualStyleBackColor = true;
            this.chkUpdate.CheckedChanged += new EventHandler(this.chkUpdate_CheckedChanged);
            // 
            // chkInstallUninstall
            // 
            this.chkInstallUninstall.Font = new Font("Microsoft Sans Serif", 10F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.chkInstallUninstall.ForeColor = Color.FromArgb(68, 68, 68);
            this.chkInstallUninstall.Location = new Point(0, 101);
            this.chkInstallUninstall.Name = "chkInstallUninstall";
            this.chkInstallUninstall.Size = new Size(18, 23);
            this.chkInstallUninstall.TabIndex = 13;
            this.chkInstallUninstall.TypeCheckbox = CheckboxMetro.TypeCheckBox.Normal;
            this.chkInstallUninstall.UseVisualStyleBackColor = true;
            this.chkInstallUninstall.CheckedChanged += new EventHandler(this.chkInstallUninstall_CheckedChanged);
            // 
            // WidgetManagementButton
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.chkUpdate);
            this.Controls.Add(this.chkInstallUninstall);
            this.Controls.Add(this.lblStatusUpdated);
            this.Controls.Add(this.lblUpdate);
            this.Controls.Add(this.lblInstallUninstall);
            this.Controls.Add(this.lb_AppName);
            this.Controls.Add(this.picBox);
            this.Controls.Add(this.lblNeedUpdateFW);
            this.Name = "WidgetManagementButton";
            this.Size = new Size(190, 158);
            ((System.ComponentModel.ISupportInitialize)(this.picBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
