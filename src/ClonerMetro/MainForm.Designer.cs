namespace ClonerMetro
{
    partial class MainForm
    {
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.labelTitle = new System.Windows.Forms.Label();
            this.pnApp = new ClonerMetro.MetroControlManagement.Controls.MetroPanel();
            this.lb_Connecting = new System.Windows.Forms.Label();
            this.pnPrinter = new ClonerMetro.MetroControlManagement.Controls.MetroPanel();
            this.pnListPrinter = new ClonerMetro.MetroControlManagement.Controls.MetroPanel();
            this.mPanel = new ClonerMetro.MetroControlManagement.Controls.MetroPanel();
            this.btn_DeletePrinter = new System.Windows.Forms.Button();
            this.panel_DataMng = new ClonerMetro.MetroControlManagement.Controls.MetroPanel();
            this.pnTableBackup = new System.Windows.Forms.Panel();
            this.pnDataBackup = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.lblFwVersionData = new System.Windows.Forms.Label();
            this.lblPrinterNameData = new System.Windows.Forms.Label();
            this.lblDateData = new System.Windows.Forms.Label();
            this.btnBackup = new System.Windows.Forms.Button();
            this.lblTitleBackup = new System.Windows.Forms.Label();
            this.panel_FWInfo = new ClonerMetro.MetroControlManagement.Controls.MetroPanel();
            this.chkBox_RememberPass = new ClonerMetro.MetroControlManagement.CheckboxMetro();
            this.btn_UpdateFW = new System.Windows.Forms.Button();
            this.lb_FWver = new System.Windows.Forms.Label();
            this.lb_MacAdress = new System.Windows.Forms.Label();
            this.lb_IP = new System.Windows.Forms.Label();
            this.lb_PrinterName = new System.Windows.Forms.Label();
            this.panel_WidgetMng = new ClonerMetro.MetroControlManagement.Controls.MetroPanel();
            this.label_WidgetInfo = new System.Windows.Forms.Label();
            this.btnApply = new System.Windows.Forms.Button();
            this.lblAppTitleWidget = new System.Windows.Forms.Label();
            this.label_InfoMessage = new System.Windows.Forms.Label();
            this.btn_AddPrinter = new System.Windows.Forms.Button();
            this.panel_Backup = new System.Windows.Forms.Panel();
            this.btnCancel = new System.Windows.Forms.Button();
            this.lbl_message_backup_restore = new System.Windows.Forms.Label();
            this.lblApp = new System.Windows.Forms.Label();
            this.lblPrinter = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.pnUnderlinerApp = new System.Windows.Forms.Panel();
            this.pnUnderlinePrinter = new System.Windows.Forms.Panel();
            this.timer_Connect = new System.Windows.Forms.Timer(this.components);
            this.timer_CheckServer = new System.Windows.Forms.Timer(this.components);
            this.timer_GetPrinterInfo = new System.Windows.Forms.Timer(this.components);
            this.timer_UpdateFW = new System.Windows.Forms.Timer(this.components);
            this.timer_Backup = new System.Windows.Forms.Timer(this.components);
            this.timer_CopyOrRestore = new System.Windows.Forms.Timer(this.components);
            this.timer_CheckMibAccess = new System.Windows.Forms.Timer(this.components);
            this.timer_CheckAccessMIB_UpdateFW = new System.Windows.Forms.Timer(this.components);
            this.timer_CheckConnect = new System.Windows.Forms.Timer(this.components);
            this.timer_InstallUninstallUpdateWidget = new System.Windows.Forms.Timer(this.components);
            this.timer_printerRespondAfterUpdate = new System.Windows.Forms.Timer(this.components);
            this.pnApp.SuspendLayout();
            this.pnPrinter.SuspendLayout();
            this.mPanel.SuspendLayout();
            this.panel_DataMng.SuspendLayout();
            this.pnTableBackup.SuspendLayout();
            this.panel_FWInfo.SuspendLayout();
            this.panel_WidgetMng.SuspendLayout();
            this.panel_Backup.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelTitle
            // 
            this.labelTitle.AutoSize = true;
            this.labelTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 36F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelTitle.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(204)))), ((int)(((byte)(204)))), ((int)(((byte)(204)))));
            this.labelTitle.Location = new System.Drawing.Point(90, 49);
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.Size = new System.Drawing.Size(626, 55);
            this.labelTitle.TabIndex = 3;
            this.labelTitle.Text = "App Manager - Sample Printer";
            // 
            // pnApp
            // 
            this.pnApp.AutoScroll = true;
            this.pnApp.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(238)))), ((int)(((byte)(238)))));
            this.pnApp.BorderSize = 0;
            this.pnApp.Controls.Add(this.lb_Connecting);
            this.pnApp.CustomBackground = false;
            this.pnApp.HorizontalScrollbar = true;
            this.pnApp.HorizontalScrollbarBarColor = true;
            this.pnApp.HorizontalScrollbarHighlightOnWheel = false;
            this.pnApp.HorizontalScrollbarSize = 16;
            this.pnApp.IsBorder = false;
            this.pnApp.Location = new System.Drawing.Point(3, 200);
            this.pnApp.Name = "pnApp";
            this.pnApp.Size = new System.Drawing.Size(1273, 514);
            this.pnApp.Style = MetroColorStyle.Blue;
            this.pnApp.StyleManager = null;
            this.pnApp.TabIndex = 4;
            this.pnApp.Theme = MetroThemeStyle.Light;
            this.pnApp.VerticalScrollbar = false;
            this.pnApp.VerticalScrollbarBarColor = true;
            this.pnApp.VerticalScrollbarHighlightOnWheel = false;
            this.pnApp.VerticalScrollbarSize = 10;
            // 
            // lb_Connecting
            // 
            this.lb_Connecting.AutoSize = true;
            this.lb_Connecting.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lb_Connecting.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.lb_Connecting.Location = new System.Drawing.Point(520, 150);
            this.lb_Connecting.Name = "lb_Connecting";
            this.lb_Connecting.Size = new System.Drawing.Size(79, 17);
            this.lb_Connecting.TabIndex = 2;
            this.lb_Connecting.Text = "Connecting";
            // 
            // pnPrinter
            // 
            this.pnPrinter.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(238)))), ((int)(((byte)(238)))));
            this.pnPrinter.BorderSize = 0;
            this.pnPrinter.Controls.Add(this.pnListPrinter);
            this.pnPrinter.Controls.Add(this.mPanel);
            this.pnPrinter.Controls.Add(this.btn_AddPrinter);
            this.pnPrinter.Controls.Add(this.panel_Backup);
            this.pnPrinter.CustomBackground = false;
            this.pnPrinter.HorizontalScrollbar = false;
            this.pnPrinter.HorizontalScrollbarBarColor = true;
            this.pnPrinter.HorizontalScrollbarHighlightOnWheel = false;
            this.pnPrinter.HorizontalScrollbarSize = 10;
            this.pnPrinter.IsBorder = false;
            this.pnPrinter.Location = new System.Drawing.Point(3, 197);
            this.pnPrinter.Name = "pnPrinter";
            this.pnPrinter.Size = new System.Drawing.Size(1273, 514);
            this.pnPrinter.Style = MetroColorStyle.Blue;
            this.pnPrinter.StyleManager = null;
            this.pnPrinter.TabIndex = 8;
            this.pnPrinter.Theme = MetroThemeStyle.Light;
            this.pnPrinter.VerticalScrollbar = false;
            this.pnPrinter.VerticalScrollbarBarColor = true;
            this.pnPrinter.VerticalScrollbarHighlightOnWheel = false;
            this.pnPrinter.VerticalScrollbarSize = 10;
            this.pnPrinter.Visible = false;
            // 
            // pnListPrinter
            // 
            this.pnListPrinter.AutoScroll = true;
            this.pnListPrinter.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(238)))), ((int)(((byte)(238)))));
            this.pnListPrinter.BorderSize = 0;
            this.pnListPrinter.CustomBackground = false;
            this.pnListPrinter.HorizontalScrollbar = false;
            this.pnListPrinter.HorizontalScrollbarBarColor = true;
            this.pnListPrinter.HorizontalScrollbarHighlightOnWheel = false;
            this.pnListPrinter.HorizontalScrollbarSize = 10;
            this.pnListPrinter.IsBorder = false;
            this.pnListPrinter.Location = new System.Drawing.Point(77, 3);
            this.pnListPrinter.Name = "pnListPrinter";
            this.pnListPrinter.Size = new System.Drawing.Size(350, 420);
            this.pnListPrinter.Style = MetroColorStyle.Blue;
            this.pnListPrinter.StyleManager = null;
            this.pnListPrinter.TabIndex = 15;
            this.pnListPrinter.Theme = MetroThemeStyle.Light;
            this.pnListPrinter.VerticalScrollbar = true;
            this.pnListPrinter.VerticalScrollbarBarColor = true;
            this.pnListPrinter.VerticalScrollbarHighlightOnWheel = false;
            this.pnListPrinter.VerticalScrollbarSize = 16;
            // 
            // mPanel
            // 
            this.mPanel.AutoScroll = true;
            this.mPanel.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(238)))), ((int)(((byte)(238)))));
            this.mPanel.BorderSize = 0;
            this.mPanel.Controls.Add(this.btn_DeletePrinter);
            this.mPanel.Controls.Add(this.panel_DataMng);
            this.mPanel.Controls.Add(this.panel_FWInfo);
            this.mPanel.Controls.Add(this.panel_WidgetMng);
            this.mPanel.Controls.Add(this.label_InfoMessage);
            this.mPanel.CustomBackground = false;
            this.mPanel.HorizontalScrollbar = false;
            this.mPanel.HorizontalScrollbarBarColor = true;
            this.mPanel.HorizontalScrollbarHighlightOnWheel = false;
            this.mPanel.HorizontalScrollbarSize = 10;
            this.mPanel.IsBorder = false;
            this.mPanel.Location = new System.Drawing.Point(447, 3);
            this.mPanel.Name = "mPanel";
            this.mPanel.Size = new System.Drawing.Size(800, 490);
            this.mPanel.Style = MetroColorStyle.Blue;
            this.mPanel.StyleManager = null;
            this.mPanel.TabIndex = 3;
            this.mPanel.Theme = MetroThemeStyle.Light;
            this.mPanel.VerticalScrollbar = true;
            this.mPanel.VerticalScrollbarBarColor = true;
            this.mPanel.VerticalScrollbarHighlightOnWheel = false;
            this.mPanel.VerticalScrollbarSize = 16;
            this.mPanel.Visible = false;
            // 
            // btn_DeletePrinter
            // 
            this.btn_DeletePrinter.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(204)))), ((int)(((byte)(204)))), ((int)(((byte)(204)))));
            this.btn_DeletePrinter.FlatAppearance.BorderSize = 0;
            this.btn_DeletePrinter.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_DeletePrinter.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btn_DeletePrinter.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.btn_DeletePrinter.Location = new System.Drawing.Point(615, 2);
            this.btn_DeletePrinter.Name = "btn_DeletePrinter";
            this.btn_DeletePrinter.Size = new System.Drawing.Size(125, 42);
            this.btn_DeletePrinter.TabIndex = 7;
            this.btn_DeletePrinter.Text = "Remove Printer";
            this.btn_DeletePrinter.UseVisualStyleBackColor = false;
            this.btn_DeletePrinter.Click += new System.EventHandler(this.btn_DeletePrinter_Click);
            // 
            // panel_DataMng
            // 
            this.panel_DataMng.AutoSize = true;
            this.panel_DataMng.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(238)))), ((int)(((byte)(238)))));
            this.panel_DataMng.BorderSize = 0;
            this.panel_DataMng.Controls.Add(this.pnTableBackup);
            this.panel_DataMng.Controls.Add(this.btnBackup);
            this.panel_DataMng.Controls.Add(this.lblTitleBackup);
            this.panel_DataMng.CustomBackground = false;
            this.panel_DataMng.HorizontalScrollbar = false;
            this.panel_DataMng.HorizontalScrollbarBarColor = true;
            this.panel_DataMng.HorizontalScrollbarHighlightOnWheel = false;
            this.panel_DataMng.HorizontalScrollbarSize = 10;
            this.panel_DataMng.IsBorder = false;
            this.panel_DataMng.Location = new System.Drawing.Point(0, 282);
            this.panel_DataMng.Name = "panel_DataMng";
            this.panel_DataMng.Size = new System.Drawing.Size(781, 203);
            this.panel_DataMng.Style = MetroColorStyle.Blue;
            this.panel_DataMng.StyleManager = null;
            this.panel_DataMng.TabIndex = 4;
            this.panel_DataMng.Theme = MetroThemeStyle.Light;
            this.panel_DataMng.VerticalScrollbar = false;
            this.panel_DataMng.VerticalScrollbarBarColor = true;
            this.panel_DataMng.VerticalScrollbarHighlightOnWheel = false;
            this.panel_DataMng.VerticalScrollbarSize = 10;
            // 
            // pnTableBackup
            // 
            this.pnTableBackup.AutoSize = true;
            this.pnTableBackup.Controls.Add(this.pnDataBackup);
            this.pnTableBackup.Controls.Add(this.panel3);
            this.pnTableBackup.Controls.Add(this.lblFwVersionData);
            this.pnTableBackup.Controls.Add(this.lblPrinterNameData);
            this.pnTableBackup.Controls.Add(this.lblDateData);
            this.pnTableBackup.Location = new System.Drawing.Point(0, 77);
            this.pnTableBackup.Name = "pnTableBackup";
            this.pnTableBackup.Size = new System.Drawing.Size(778, 85);
            this.pnTableBackup.TabIndex = 11;
            this.pnTableBackup.Visible = false;
            // 
            // pnDataBackup
            // 
            this.pnDataBackup.AutoSize = true;
            this.pnDataBackup.Location = new System.Drawing.Point(8, 39);
            this.pnDataBackup.Name = "pnDataBackup";
            this.pnDataBackup.Size = new System.Drawing.Size(762, 31);
            this.pnDataBackup.TabIndex = 2;
            // 
            // panel3
            // 
            this.panel3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(238)))), ((int)(((byte)(238)))));
            this.panel3.Location = new System.Drawing.Point(10, 31);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(700, 3);
            this.panel3.TabIndex = 1;
            // 
            // lblFwVersionData
            // 
            this.lblFwVersionData.AutoSize = true;
            this.lblFwVersionData.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFwVersionData.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.lblFwVersionData.Location = new System.Drawing.Point(465, 7);
            this.lblFwVersionData.Name = "lblFwVersionData";
            this.lblFwVersionData.Size = new System.Drawing.Size(132, 20);
            this.lblFwVersionData.TabIndex = 0;
            this.lblFwVersionData.Text = "Firmware Version";
            // 
            // lblPrinterNameData
            // 
            this.lblPrinterNameData.AutoSize = true;
            this.lblPrinterNameData.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPrinterNameData.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.lblPrinterNameData.Location = new System.Drawing.Point(205, 7);
            this.lblPrinterNameData.Name = "lblPrinterNameData";
            this.lblPrinterNameData.Size = new System.Drawing.Size(101, 20);
            this.lblPrinterNameData.TabIndex = 0;
            this.lblPrinterNameData.Text = "Printer Name";
            // 
            // lblDateData
            // 
            this.lblDateData.AutoSize = true;
            this.lblDateData.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDateData.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.lblDateData.Location = new System.Drawing.Point(5, 7);
            this.lblDateData.Name = "lblDateData";
            this.lblDateData.Size = new System.Drawing.Size(44, 20);
            this.lblDateData.TabIndex = 0;
            this.lblDateData.Text = "Date";
            // 
            // btnBackup
            // 
            this.btnBackup.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(204)))), ((int)(((byte)(204)))), ((int)(((byte)(204)))));
            this.btnBackup.FlatAppearance.BorderSize = 0;
            this.btnBackup.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnBackup.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnBackup.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.btnBackup.Location = new System.Drawing.Point(615, 12);
            this.btnBackup.Name = "btnBackup";
            this.btnBackup.Size = new System.Drawing.Size(125, 42);
            this.btnBackup.TabIndex = 10;
            this.btnBackup.Text = "Backup now";
            this.btnBackup.UseVisualStyleBackColor = false;
            this.btnBackup.Click += new System.EventHandler(this.btnBackup_Click);
            // 
            // lblTitleBackup
            // 
            this.lblTitleBackup.Font = new System.Drawing.Font("Microsoft Sans Serif", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitleBackup.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.lblTitleBackup.Location = new System.Drawing.Point(3, 13);
            this.lblTitleBackup.Margin = new System.Windows.Forms.Padding(0);
            this.lblTitleBackup.Name = "lblTitleBackup";
            this.lblTitleBackup.Size = new System.Drawing.Size(609, 60);
            this.lblTitleBackup.TabIndex = 4;
            this.lblTitleBackup.Text = "Backup printer settings and user profiles";
            // 
            // panel_FWInfo
            // 
            this.panel_FWInfo.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(238)))), ((int)(((byte)(238)))));
            this.panel_FWInfo.BorderSize = 0;
            this.panel_FWInfo.Controls.Add(this.chkBox_RememberPass);
            this.panel_FWInfo.Controls.Add(this.btn_UpdateFW);
            this.panel_FWInfo.Controls.Add(this.lb_FWver);
            this.panel_FWInfo.Controls.Add(this.lb_MacAdress);
            this.panel_FWInfo.Controls.Add(this.lb_IP);
            this.panel_FWInfo.Controls.Add(this.lb_PrinterName);
            this.panel_FWInfo.CustomBackground = false;
            this.panel_FWInfo.HorizontalScrollbar = false;
            this.panel_FWInfo.HorizontalScrollbarBarColor = true;
            this.panel_FWInfo.HorizontalScrollbarHighlightOnWheel = false;
            this.panel_FWInfo.HorizontalScrollbarSize = 10;
            this.panel_FWInfo.IsBorder = false;
            this.panel_FWInfo.Location = new System.Drawing.Point(0, 1);
            this.panel_FWInfo.Name = "panel_FWInfo";
            this.panel_FWInfo.Size = new System.Drawing.Size(778, 133);
            this.panel_FWInfo.Style = MetroColorStyle.Blue;
            this.panel_FWInfo.StyleManager = null;
            this.panel_FWInfo.TabIndex = 2;
            this.panel_FWInfo.Theme = MetroThemeStyle.Light;
            this.panel_FWInfo.VerticalScrollbar = false;
            this.panel_FWInfo.VerticalScrollbarBarColor = true;
            this.panel_FWInfo.VerticalScrollbarHighlightOnWheel = false;
            this.panel_FWInfo.VerticalScrollbarSize = 10;
            // 
            // chkBox_RememberPass
            // 
            this.chkBox_RememberPass.AutoSize = true;
            this.chkBox_RememberPass.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkBox_RememberPass.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.chkBox_RememberPass.Location = new System.Drawing.Point(10, 106);
            this.chkBox_RememberPass.Name = "chkBox_RememberPass";
            this.chkBox_RememberPass.Size = new System.Drawing.Size(158, 23);
            this.chkBox_RememberPass.TabIndex = 9;
            this.chkBox_RememberPass.Text = "Remember passcode";
            this.chkBox_RememberPass.TypeCheckbox = ClonerMetro.MetroControlManagement.CheckboxMetro.TypeCheckBox.Normal;
            this.chkBox_RememberPass.UseVisualStyleBackColor = true;
            this.chkBox_RememberPass.CheckedChanged += new System.EventHandler(this.chkBox_RememberPass_CheckedChanged);
            // 
            // btn_UpdateFW
            // 
            this.btn_UpdateFW.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(204)))), ((int)(((byte)(204)))), ((int)(((byte)(204)))));
            this.btn_UpdateFW.FlatAppearance.BorderSize = 0;
            this.btn_UpdateFW.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_UpdateFW.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btn_UpdateFW.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.btn_UpdateFW.Location = new System.Drawing.Point(615, 55);
            this.btn_UpdateFW.Name = "btn_UpdateFW";
            this.btn_UpdateFW.Size = new System.Drawing.Size(125, 42);
            this.btn_UpdateFW.TabIndex = 8;
            this.btn_UpdateFW.Text = "Update Firmware";
            this.btn_UpdateFW.UseVisualStyleBackColor = false;
            this.btn_UpdateFW.Click += new System.EventHandler(this.btn_UpdateFW_Click);
            // 
            // lb_FWver
            // 
            this.lb_FWver.AutoSize = true;
            this.lb_FWver.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lb_FWver.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.lb_FWver.Location = new System.Drawing.Point(6, 75);
            this.lb_FWver.Name = "lb_FWver";
            this.lb_FWver.Size = new System.Drawing.Size(129, 17);
            this.lb_FWver.TabIndex = 5;
            this.lb_FWver.Text = "[Firmware Version:]";
            // 
            // lb_MacAdress
            // 
            this.lb_MacAdress.AutoSize = true;
            this.lb_MacAdress.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lb_MacAdress.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.lb_MacAdress.Location = new System.Drawing.Point(6, 55);
            this.lb_MacAdress.Name = "lb_MacAdress";
            this.lb_MacAdress.Size = new System.Drawing.Size(80, 17);
            this.lb_MacAdress.TabIndex = 4;
            this.lb_MacAdress.Text = "[Decription]";
            // 
            // lb_IP
            // 
            this.lb_IP.AutoSize = true;
            this.lb_IP.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lb_IP.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(42)))), ((int)(((byte)(172)))), ((int)(((byte)(233)))));
            this.lb_IP.Location = new System.Drawing.Point(6, 35);
            this.lb_IP.Name = "lb_IP";
            this.lb_IP.Size = new System.Drawing.Size(81, 17);
            this.lb_IP.TabIndex = 3;
            this.lb_IP.Text = "[IP Adrress]";
            // 
            // lb_PrinterName
            // 
            this.lb_PrinterName.AutoSize = true;
            this.lb_PrinterName.Font = new System.Drawing.Font("Microsoft Sans Serif", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lb_PrinterName.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.lb_PrinterName.Location = new System.Drawing.Point(3, 4);
            this.lb_PrinterName.Name = "lb_PrinterName";
            this.lb_PrinterName.Size = new System.Drawing.Size(169, 29);
            this.lb_PrinterName.TabIndex = 2;
            this.lb_PrinterName.Text = "[Printer Name]";
            // 
            // panel_WidgetMng
            // 
            this.panel_WidgetMng.AutoSize = true;
            this.panel_WidgetMng.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(238)))), ((int)(((byte)(238)))));
            this.panel_WidgetMng.BorderSize = 0;
            this.panel_WidgetMng.Controls.Add(this.label_WidgetInfo);
            this.panel_WidgetMng.Controls.Add(this.btnApply);
            this.panel_WidgetMng.Controls.Add(this.lblAppTitleWidget);
            this.panel_WidgetMng.CustomBackground = false;
            this.panel_WidgetMng.HorizontalScrollbar = false;
            this.panel_WidgetMng.HorizontalScrollbarBarColor = true;
            this.panel_WidgetMng.HorizontalScrollbarHighlightOnWheel = false;
            this.panel_WidgetMng.HorizontalScrollbarSize = 10;
            this.panel_WidgetMng.IsBorder = false;
            this.panel_WidgetMng.Location = new System.Drawing.Point(0, 136);
            this.panel_WidgetMng.Name = "panel_WidgetMng";
            this.panel_WidgetMng.Size = new System.Drawing.Size(778, 203);
            this.panel_WidgetMng.Style = MetroColorStyle.Blue;
            this.panel_WidgetMng.StyleManager = null;
            this.panel_WidgetMng.TabIndex = 3;
            this.panel_WidgetMng.Theme = MetroThemeStyle.Light;
            this.panel_WidgetMng.VerticalScrollbar = false;
            this.panel_WidgetMng.VerticalScrollbarBarColor = true;
            this.panel_WidgetMng.VerticalScrollbarHighlightOnWheel = false;
            this.panel_WidgetMng.VerticalScrollbarSize = 10;
            // 
            // label_WidgetInfo
            // 
            this.label_WidgetInfo.AutoSize = true;
            this.label_WidgetInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_WidgetInfo.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.label_WidgetInfo.Location = new System.Drawing.Point(6, 69);
            this.label_WidgetInfo.Name = "label_WidgetInfo";
            this.label_WidgetInfo.Size = new System.Drawing.Size(113, 17);
            this.label_WidgetInfo.TabIndex = 13;
            this.label_WidgetInfo.Text = "label_WidgetInfo";
            this.label_WidgetInfo.Visible = false;
            // 
            // btnApply
            // 
            this.btnApply.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(204)))), ((int)(((byte)(204)))), ((int)(((byte)(204)))));
            this.btnApply.FlatAppearance.BorderSize = 0;
            this.btnApply.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnApply.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnApply.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.btnApply.Location = new System.Drawing.Point(615, 4);
            this.btnApply.Name = "btnApply";
            this.btnApply.Size = new System.Drawing.Size(125, 42);
            this.btnApply.TabIndex = 9;
            this.btnApply.Text = "Apply";
            this.btnApply.UseVisualStyleBackColor = false;
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // lblAppTitleWidget
            // 
            this.lblAppTitleWidget.AutoSize = true;
            this.lblAppTitleWidget.Font = new System.Drawing.Font("Microsoft Sans Serif", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAppTitleWidget.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.lblAppTitleWidget.Location = new System.Drawing.Point(5, 9);
            this.lblAppTitleWidget.Margin = new System.Windows.Forms.Padding(0);
            this.lblAppTitleWidget.Name = "lblAppTitleWidget";
            this.lblAppTitleWidget.Size = new System.Drawing.Size(68, 29);
            this.lblAppTitleWidget.TabIndex = 3;
            this.lblAppTitleWidget.Text = "Apps";
            // 
            // label_InfoMessage
            // 
            this.label_InfoMessage.AutoEllipsis = true;
            this.label_InfoMessage.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_InfoMessage.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.label_InfoMessage.Location = new System.Drawing.Point(100, 150);
            this.label_InfoMessage.Name = "label_InfoMessage";
            this.label_InfoMessage.Size = new System.Drawing.Size(600, 200);
            this.label_InfoMessage.TabIndex = 9;
            this.label_InfoMessage.Text = "label_InfoMessage";
            this.label_InfoMessage.Visible = false;
            // 
            // btn_AddPrinter
            // 
            this.btn_AddPrinter.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(204)))), ((int)(((byte)(204)))), ((int)(((byte)(204)))));
            this.btn_AddPrinter.FlatAppearance.BorderSize = 0;
            this.btn_AddPrinter.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_AddPrinter.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btn_AddPrinter.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.btn_AddPrinter.Location = new System.Drawing.Point(97, 453);
            this.btn_AddPrinter.Name = "btn_AddPrinter";
            this.btn_AddPrinter.Size = new System.Drawing.Size(125, 42);
            this.btn_AddPrinter.TabIndex = 3;
            this.btn_AddPrinter.Text = "Add Printer";
            this.btn_AddPrinter.UseVisualStyleBackColor = false;
            this.btn_AddPrinter.Click += new System.EventHandler(this.btn_AddPrinter_Click);
            // 
            // panel_Backup
            // 
            this.panel_Backup.Controls.Add(this.btnCancel);
            this.panel_Backup.Controls.Add(this.lbl_message_backup_restore);
            this.panel_Backup.Location = new System.Drawing.Point(433, 8);
            this.panel_Backup.Name = "panel_Backup";
            this.panel_Backup.Size = new System.Drawing.Size(826, 492);
            this.panel_Backup.TabIndex = 14;
            // 
            // btnCancel
            // 
            this.btnCancel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(204)))), ((int)(((byte)(204)))), ((int)(((byte)(204)))));
            this.btnCancel.FlatAppearance.BorderSize = 0;
            this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnCancel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.btnCancel.Location = new System.Drawing.Point(676, 366);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(80, 34);
            this.btnCancel.TabIndex = 16;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = false;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // lbl_message_backup_restore
            // 
            this.lbl_message_backup_restore.AutoEllipsis = true;
            this.lbl_message_backup_restore.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_message_backup_restore.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.lbl_message_backup_restore.Location = new System.Drawing.Point(108, 110);
            this.lbl_message_backup_restore.Name = "lbl_message_backup_restore";
            this.lbl_message_backup_restore.Size = new System.Drawing.Size(654, 232);
            this.lbl_message_backup_restore.TabIndex = 15;
            this.lbl_message_backup_restore.Text = "lbl_message_backup_restore";
            // 
            // lblApp
            // 
            this.lblApp.AutoSize = true;
            this.lblApp.Font = new System.Drawing.Font("Microsoft Sans Serif", 22F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblApp.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(42)))), ((int)(((byte)(172)))), ((int)(((byte)(233)))));
            this.lblApp.Location = new System.Drawing.Point(94, 123);
            this.lblApp.Name = "lblApp";
            this.lblApp.Size = new System.Drawing.Size(85, 36);
            this.lblApp.TabIndex = 9;
            this.lblApp.Text = "Apps";
            this.lblApp.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblApp.Click += new System.EventHandler(this.lblApp_Click);
            // 
            // lblPrinter
            // 
            this.lblPrinter.AutoSize = true;
            this.lblPrinter.Font = new System.Drawing.Font("Microsoft Sans Serif", 22F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPrinter.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.lblPrinter.Location = new System.Drawing.Point(193, 123);
            this.lblPrinter.Name = "lblPrinter";
            this.lblPrinter.Size = new System.Drawing.Size(118, 36);
            this.lblPrinter.TabIndex = 10;
            this.lblPrinter.Text = "Printers";
            this.lblPrinter.Click += new System.EventHandler(this.lblPrinter_Click);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(238)))), ((int)(((byte)(238)))));
            this.panel1.Location = new System.Drawing.Point(100, 172);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(520, 3);
            this.panel1.TabIndex = 11;
            // 
            // pnUnderlinerApp
            // 
            this.pnUnderlinerApp.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(42)))), ((int)(((byte)(172)))), ((int)(((byte)(233)))));
            this.pnUnderlinerApp.Location = new System.Drawing.Point(100, 172);
            this.pnUnderlinerApp.Name = "pnUnderlinerApp";
            this.pnUnderlinerApp.Size = new System.Drawing.Size(70, 3);
            this.pnUnderlinerApp.TabIndex = 12;
            // 
            // pnUnderlinePrinter
            // 
            this.pnUnderlinePrinter.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(42)))), ((int)(((byte)(172)))), ((int)(((byte)(233)))));
            this.pnUnderlinePrinter.Location = new System.Drawing.Point(200, 172);
            this.pnUnderlinePrinter.Name = "pnUnderlinePrinter";
            this.pnUnderlinePrinter.Size = new System.Drawing.Size(105, 3);
            this.pnUnderlinePrinter.TabIndex = 13;
            this.pnUnderlinePrinter.Visible = false;
            // 
            // timers
            // 
            this.timer_Connect.Tick += new System.EventHandler(this.timer_Connect_Tick);
            this.timer_CheckServer.Tick += new System.EventHandler(this.timer_CheckServer_Tick);
            this.timer_GetPrinterInfo.Tick += new System.EventHandler(this.timer_GetPrinterInfo_Tick);
            this.timer_UpdateFW.Tick += new System.EventHandler(this.timer_UpdateFW_Tick);
            this.timer_Backup.Tick += new System.EventHandler(this.BackupTimer_Tick);
            this.timer_CopyOrRestore.Tick += new System.EventHandler(this.timer_CopyOrRestore_Tick);
            this.timer_CheckMibAccess.Tick += new System.EventHandler(this.timer_CheckMibAccess_Tick);
            this.timer_CheckAccessMIB_UpdateFW.Tick += new System.EventHandler(this.timer_CheckAccessMIB_UpdateFW_Tick);
            this.timer_CheckConnect.Tick += new System.EventHandler(this.timer_CheckConnect_Tick);
            this.timer_InstallUninstallUpdateWidget.Tick += new System.EventHandler(this.timer_InstallUninstallUpdateWidget_Tick);
            this.timer_printerRespondAfterUpdate.Tick += new System.EventHandler(this.timer_printerRespondAfterUpdate_Tick);
            // 
            // MainForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(1280, 720);
            this.Controls.Add(this.pnUnderlinePrinter);
            this.Controls.Add(this.pnUnderlinerApp);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.lblPrinter);
            this.Controls.Add(this.lblApp);
            this.Controls.Add(this.labelTitle);
            this.Controls.Add(this.pnPrinter);
            this.Controls.Add(this.pnApp);
            this.DisplayHeader = false;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Location = new System.Drawing.Point(0, 0);
            this.MaximizeBox = false;
            this.Name = "MainForm";
            this.Padding = new System.Windows.Forms.Padding(20, 30, 20, 20);
            this.Resizable = false;
            this.ShadowType = ClonerMetro.MetroControlManagement.Forms.ShadowType.None;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Activated += new System.EventHandler(this.MainForm_Activated);
            this.Deactivate += new System.EventHandler(this.MainForm_Deactivate);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.pnApp.ResumeLayout(false);
            this.pnApp.PerformLayout();
            this.pnPrinter.ResumeLayout(false);
            this.mPanel.ResumeLayout(false);
            this.mPanel.PerformLayout();
            this.panel_DataMng.ResumeLayout(false);
            this.panel_DataMng.PerformLayout();
            this.pnTableBackup.ResumeLayout(false);
            this.pnTableBackup.PerformLayout();
            this.panel_FWInfo.ResumeLayout(false);
            this.panel_FWInfo.PerformLayout();
            this.panel_WidgetMng.ResumeLayout(false);
            this.panel_WidgetMng.PerformLayout();
            this.panel_Backup.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
