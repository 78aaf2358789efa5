/*
 * Shows a borderless band-shaped form that asks for a user ID and passcode, or proxy credentials,
 * with a remember option. Callers set the public fields before showing it and read bDlgResult and
 * the cert_* fields after it closes. The constructor sizes the band to the parent and adds a
 * background form if the parent has none. Load fills localized text, prefills input and installs a
 * keyboard hook. Closing removes the display-change subscription and the hook and disposes the
 * background form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ClonerMetro
{
    public class DlgInputPasscode : Form
    {
        public String sWindowsTitle;
        public String cert_id;
        public String cert_pass;
        public Boolean cert_bSavePass;

        /// <summary>
        /// Set to false in the constructor and to true only by OK, so Cancel leaves it false.
        /// </summary>
        public Boolean bDlgResult;
        public enum TypeInputDialog
        {
            Normal = 0,
            Proxy = 1
        }
        /// <summary>
        /// Stays Normal unless the constructor receives Proxy, because the enum's zero value is
        /// Normal.
        /// </summary>
        private TypeInputDialog typeDialog;
        private BackGroundFormOfMessageBox backgroundForm;
        private System.ComponentModel.IContainer components;
        private Panel pnMainInput;
        private Button btn_cancel;
        private Button btn_OK;
        private WatermarkTextBox txt_ID;
        private WatermarkTextBox txt_passcode;
        private MetroControlManagement.CheckboxMetro chk_SavePasscode;
        private MetroControlManagement.Controls.MetroPanel pnUserID;
        private MetroControlManagement.Controls.MetroPanel pnPasscode;
        private Label lblMessage;
        /// <summary>
        /// When empty, OK returns the values without persisting them.
        /// </summary>
        public string url = string.Empty;
        public DlgInputPasscode(Control parent, TypeInputDialog typedialog = TypeInputDialog.Normal)
        {
            InitializeComponent();

            // Only a Form parent is restored, recentred and given a background form; any other
            // control only sets the width and position below.
            if (parent is Form)
            {
                Form frmParent = (Form)parent;
                Screen screen = Screen.PrimaryScreen;
                FormCollection openForms = Application.OpenForms;
                if (openForms.Count > 0)
                {
                    // Uses the screen of the first open form, falling back to the primary screen.
                    screen = Screen.FromControl(openForms[0]);
                }

                if (frmParent.WindowState == FormWindowState.Minimized)
                {
                    frmParent.WindowState = FormWindowState.Normal;
                }

                // Owned forms are matched by type name so a second background is never stacked;
                // when one exists, backgroundForm stays null.
                bool hasBackGroundForm = false;
                foreach (Form frmOwned in frmParent.OwnedForms)
                {
                    if (frmOwned.Name == typeof(BackGroundFormOfMessageBox).Name)
                    {
                        hasBackGroundForm = true;
                        break;
                    }
                }
                if (!hasBackGroundForm)
                {
                    this.backgroundForm = new BackGroundFormOfMessageBox(parent);
                    this.backgroundForm.Show(parent);
                }
                Point ptParentformBottomRight = new Point(frmParent.Right, frmParent.Bottom);
                Point ptParentformTopLeft = new Point(frmParent.Left, frmParent.Top);
                // If the parent sticks out past any edge of the working area, it is recentred on
                // the primary working area, e.g. 1920x1040 with a 1080x600 parent gives (420,
                // 220).
                if (((screen.WorkingArea.Top > ptParentformTopLeft.Y) || (screen.WorkingArea.Left > ptParentformTopLeft.X))
                    || ((screen.WorkingArea.Bottom < ptParentformBottomRight.Y) || (screen.WorkingArea.Right < ptParentformBottomRight.X)))
                {
                    frmParent.Location = new System.Drawing.Point((Screen.PrimaryScreen.WorkingArea.Width - frmParent.Width) / 2, (Screen.PrimaryScreen.WorkingArea.Height - frmParent.Height) / 2);
                    if (frmParent.OwnedForms != null && frmParent.OwnedForms.Length > 0)
                    {
                        foreach (Form frm in frmParent.OwnedForms)
                        {
                            // Owned forms follow the parent, except ones named like this dialog.
                            if (frm.Name != this.Name)
                            {
                                frm.Location = frmParent.Location;
                            }
                        }
                    }
                }
            }
            // The dialog spans the parent's width and is centred vertically on it, e.g. parent Y
            // 100, height 600 and dialog height 340 give Y 100 + 130 = 230.
            this.Width = parent.Width;
            this.StartPosition = FormStartPosition.Manual;
            this.Location = new Point(parent.Location.X, parent.Location.Y + (parent.Height - this.Height) / 2);
            // Centres the 1080-wide input panel, e.g. a width of 1920 gives X 960 - 540 = 420.
            pnMainInput.Location = new Point(this.Width / 2 - pnMainInput.Width / 2, pnMainInput.Location.Y);
            Common.ManagerFont.ApplyToControls(this.Controls);

            this.bDlgResult = false;
            // This is a static event, so Form_Closed must unsubscribe it or the handler keeps this
            // form reachable.
            Microsoft.Win32.SystemEvents.DisplaySettingsChanged += new EventHandler(SystemEvents_DisplaySettingsChanged);

            if (typedialog == TypeInputDialog.Proxy)
            {
                this.typeDialog = TypeInputDialog.Proxy;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void SystemEvents_DisplaySettingsChanged(object sender, EventArgs e)
        {
            // After a display change the band takes the primary working-area width, not the
            // parent's.
            this.Width = Screen.PrimaryScreen.WorkingArea.Width;
            pnMainInput.Location = new Point(this.Width / 2 - pnMainInput.Width / 2, pnMainInput.Location.Y);
            this.Refresh();
        }

        private void DlgInputPasscode_Load(object sender, EventArgs e)
        {
            string localize = Localize.GetLocalize("IDS_CANCEL");
            btn_cancel.Text = localize;
            localize = Localize.GetLocalize("IDS_OK");
            btn_OK.Text = localize;
            this.Text = sWindowsTitle;
            // Passcode and checkbox are prefilled only together with a non-empty ID.
            if (!string.IsNullOrEmpty(cert_id))
            {
                txt_ID.Text = cert_id;
                txt_passcode.Text = cert_pass;
                chk_SavePasscode.Checked = cert_bSavePass;
            }
            if (this.typeDialog == TypeInputDialog.Proxy)
            {
                // set text information proxy
                localize = Localize.GetLocalize("IDS_MSG_INPUT_PROXY_ENTER_USER_ID");
                txt_ID.WaterMarkText = localize;

                localize = Localize.GetLocalize("IDS_MSG_INPUT_PROXY_ENTER_PASSWORD");
                txt_passcode.WaterMarkText = localize;

                localize = Localize.GetLocalize("IDS_MSG_INPUT_REMEMBER_PASSWORD");
                chk_SavePasscode.Text = localize;

                localize = Localize.GetLocalize("IDS_MSG_INPUT_PROXY_MSG_ENTER_USER_ID_PASSWORD");
                this.lblMessage.Text = localize;
            }
            else
            {
                // Normal mode with no preset ID starts from the application default username.
                if (string.IsNullOrEmpty(cert_id))
                {
                    // Default username
                    txt_ID.Text = AppSetting.gsDefaultUsername;
                }
                // Set Focus for editing
                txt_ID.SetFocusStatus();
                // set text information normal
                localize = Localize.GetLocalize("IDS_DLG_PASSCODE_TXT_PASSCODE");
                txt_passcode.WaterMarkText = localize;

                localize = Localize.GetLocalize("IDS_DLG_PASSCODE_CHK_SAVE_PASSCODE");
                chk_SavePasscode.Text = localize;
                lblMessage.Text = string.Empty;
            }
            // Paired with UnhookWindowsHookEx in Form_Closed.
            Hook.KBHook.SetWindowsHookEx();
        }

        private void Form_Closed(object sender, EventArgs e)
        {
            Microsoft.Win32.SystemEvents.DisplaySettingsChanged -= new EventHandler(SystemEvents_DisplaySettingsChanged);
            Hook.KBHook.UnhookWindowsHookEx();

            // Null when the parent was not a Form or already owned a background.
            if (this.backgroundForm != null)
            {
                this.backgroundForm.Dispose();
                this.backgroundForm.Close();
            }
        }

        private void btn_OK_Click(object sender, EventArgs e)
        {
            this.bDlgResult = true;
            // An ID of only spaces becomes empty and falls back to the watermark, which is the
            // proxy prompt or "Enter Id". The passcode is not trimmed.
            this.cert_id = this.txt_ID.Text.Trim();
            if (string.IsNullOrEmpty(this.cert_id))
            {
                this.cert_id = this.txt_ID.WaterMarkText;
            }
            this.cert_pass = this.txt_passcode.Text;
            this.cert_bSavePass = this.chk_SavePasscode.Checked;

            // Persists the ID, passcode and save flag for url before closing.
            if (!string.IsNullOrEmpty(url))
            {
                Common.SaveIdPasscode.SaveInfoIdPasscode(url
                    , this.cert_id
                    , this.cert_pass
                    , this.cert_bSavePass);
            }
            Close();
        }

        private void btn_cancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Designer layout with controls at fixed coordinates inside a 1080x340 panel. The buttons
        /// also carry DialogResult values, so a modal caller gets OK or Cancel alongside
        /// bDlgResult. FormClosed is wired last.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnMainInput = new Panel();
            this.lblMessage = new Label();
            this.btn_cancel = new Button();
            this.btn_OK = new Button();
            this.pnPasscode = new MetroControlManagement.Controls.MetroPanel();
            this.txt_passcode = new WatermarkTextBox();
            this.pnUserID = new MetroControlManagement.Controls.MetroPanel();
            this.txt_ID = new WatermarkTextBox();
            this.chk_SavePasscode = new MetroControlManagement.CheckboxMetro();
            this.pnMainInput.SuspendLayout();
            this.pnPasscode.SuspendLayout();
            this.pnUserID.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnMainInput
            // 
            this.pnMainInput.Controls.Add(this.lblMessage);
            this.pnMainInput.Controls.Add(this.pnPasscode);
            this.pnMainInput.Controls.Add(this.pnUserID);
            this.pnMainInput.Controls.Add(this.chk_SavePasscode);
            this.pnMainInput.Controls.Add(this.btn_cancel);
            this.pnMainInput.Controls.Add(this.btn_OK);
            this.pnMainInput.Location = new Point(0, 0);
            this.pnMainInput.Name = "pnMainInput";
            this.pnMainInput.Size = new Size(1080, 340);
            this.pnMainInput.TabIndex = 0;
            // 
            // lblMessage
            // 
            this.lblMessage.AutoEllipsis = true;
            this.lblMessage.Font = new Font("Microsoft Sans Serif", 10F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblMessage.ForeColor = Color.White;
            this.lblMessage.Location = new Point(296, 170);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new Size(484, 50);
            this.lblMessage.TabIndex = 10;
            // 
            // btn_cancel
            // 
            this.btn_cancel.AccessibleRole = AccessibleRole.None;
            this.btn_cancel.BackColor = Color.FromArgb(42, 172, 233);
            this.btn_cancel.DialogResult = DialogResult.Cancel;
            this.btn_cancel.FlatAppearance.BorderSize = 0;
            this.btn_cancel.FlatStyle = FlatStyle.Flat;
            this.btn_cancel.Font = new Font("Microsoft Sans Serif", 10F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.btn_cancel.ForeColor = Color.White;
            this.btn_cancel.Location = new Point(528, 244);
            this.btn_cancel.Name = "btn_cancel";
            this.btn_cancel.Size = new Size(120, 34);
            this.btn_cancel.TabIndex = 3;
            this.btn_cancel.Text = "Cancel";
            this.btn_cancel.UseVisualStyleBackColor = false;
            this.btn_cancel.Click += new EventHandler(this.btn_cancel_Click);
            // 
            // btn_OK
            // 
            this.btn_OK.BackColor = Color.FromArgb(42, 172, 233);
            this.btn_OK.DialogResult = DialogResult.OK;
            this.btn_OK.FlatAppearance.BorderSize = 0;
            this.btn_OK.FlatStyle = FlatStyle.Flat;
            this.btn_OK.Font = new Font("Microsoft Sans Serif", 10F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.btn_OK.ForeColor = Color.White;
            this.btn_OK.Location = new Point(660, 244);
            this.btn_OK.Name = "btn_OK";
            this.btn_OK.Size = new Size(120, 34);
            this.btn_OK.TabIndex = 2;
            this.btn_OK.Text = "OK";
            this.btn_OK.UseVisualStyleBackColor = false;
            this.btn_OK.Click += new EventHandler(this.btn_OK_Click);
            // 
            // pnPasscode
            // 
            this.pnPasscode.BorderColor = Color.FromArgb(238, 238, 238);
            this.pnPasscode.BorderSize = 0;
            this.pnPasscode.Controls.Add(this.txt_passcode);
            this.pnPasscode.CustomBackground = false;
            this.pnPasscode.HorizontalScrollbar = false;
            this.pnPasscode.HorizontalScrollbarBarColor = true;
            this.pnPasscode.HorizontalScrollbarHighlightOnWheel = false;
            this.pnPasscode.HorizontalScrollbarSize = 10;
            this.pnPasscode.IsBorder = false;
            this.pnPasscode.Location = new Point(300, 92);
            this.pnPasscode.Name = "pnPasscode";
            this.pnPasscode.Size = new Size(311, 23);
            this.pnPasscode.Style = MetroColorStyle.Blue;
            this.pnPasscode.StyleManager = null;
            this.pnPasscode.TabIndex = 8;
            this.pnPasscode.Theme = MetroThemeStyle.Light;
            this.pnPasscode.VerticalScrollbar = false;
            this.pnPasscode.VerticalScrollbarBarColor = true;
            this.pnPasscode.VerticalScrollbarHighlightOnWheel = false;
            this.pnPasscode.VerticalScrollbarSize = 10;
            // 
            // txt_passcode
            // 
            this.txt_passcode.BackColor = Color.FromArgb(0, 135, 204);
            this.txt_passcode.BorderStyle = BorderStyle.None;
            this.txt_passcode.Font = new Font("Microsoft Sans Serif", 10F, FontStyle.Italic);
            this.txt_passcode.ForeColor = Color.White;
            this.txt_passcode.Location = new Point(1, 1);
            this.txt_passcode.MaxLength = 50;
            this.txt_passcode.Multiline = true;
            this.txt_passcode.Name = "txt_passcode";
            this.txt_passcode.PasswordChar = '*';
            this.txt_passcode.Size = new Size(309, 21);
            this.txt_passcode.TabIndex = 0;
            this.txt_passcode.WaterMarkColor = Color.White;
            this.txt_passcode.WaterMarkText = "Enter passcode";
            // 
            // pnUserID
            // 
            this.pnUserID.BorderColor = Color.White;
            this.pnUserID.BorderSize = 1;
            this.pnUserID.Controls.Add(this.txt_ID);
            this.pnUserID.CustomBackground = false;
            this.pnUserID.HorizontalScrollbar = false;
            this.pnUserID.HorizontalScrollbarBarColor = true;
            this.pnUserID.HorizontalScrollbarHighlightOnWheel = false;
            this.pnUserID.HorizontalScrollbarSize = 10;
            this.pnUserID.IsBorder = true;
            this.pnUserID.Location = new Point(300, 59);
            this.pnUserID.Name = "pnUserID";
            this.pnUserID.Size = new Size(311, 23);
            this.pnUserID.Style = MetroColorStyle.Blue;
            this.pnUserID.StyleManager = null;
            this.pnUserID.TabIndex = 7;
            this.pnUserID.Theme = MetroThemeStyle.Light;
            this.pnUserID.VerticalScrollbar = false;
            this.pnUserID.VerticalScrollbarBarColor = true;
            this.pnUserID.VerticalScrollbarHighlightOnWheel = false;
            this.pnUserID.VerticalScrollbarSize = 10;
            // 
            // txt_ID
            // 
            this.txt_ID.BackColor = Color.FromArgb(0, 135, 204);
            this.txt_ID.BorderStyle = BorderStyle.None;
            this.txt_ID.Font = new Font("Microsoft Sans Serif", 10F, FontStyle.Italic);
            this.txt_ID.ForeColor = Color.White;
            this.txt_ID.Location = new Point(1, 1);
            this.txt_ID.MaxLength = 50;
            this.txt_ID.Multiline = true;
            this.txt_ID.Name = "txt_ID";
            this.txt_ID.Size = new Size(309, 21);
            this.txt_ID.TabIndex = 0;
            this.txt_ID.WaterMarkColor = Color.White;
            this.txt_ID.WaterMarkText = "Enter Id";
            this.txt_ID.WordWrap = false;
            // 
            // chk_SavePasscode
            // 
            this.chk_SavePasscode.AutoSize = true;
            this.chk_SavePasscode.Font = new Font("Microsoft Sans Serif", 10F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.chk_SavePasscode.ForeColor = Color.White;
            this.chk_SavePasscode.Location = new Point(300, 122);
            this.chk_SavePasscode.Name = "chk_SavePasscode";
            this.chk_SavePasscode.Size = new Size(158, 23);
            this.chk_SavePasscode.TabIndex = 1;
            this.chk_SavePasscode.Text = "Remember passcode";
            this.chk_SavePasscode.TypeCheckbox = MetroControlManagement.CheckboxMetro.TypeCheckBox.TypeMessage;
            this.chk_SavePasscode.UseVisualStyleBackColor = true;
            // 
            // DlgInputPasscode
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.FromArgb(0, 135, 204);
            this.ClientSize = new Size(1080, 340);
            this.ControlBox = false;
            this.Controls.Add(this.pnMainInput);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "DlgInputPasscode";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Load += new EventHandler(this.DlgInputPasscode_Load);
            this.pnMainInput.ResumeLayout(false);
            this.pnMainInput.PerformLayout();
            this.pnPasscode.ResumeLayout(false);
            this.pnPasscode.PerformLayout();
            this.pnUserID.ResumeLayout(false);
            this.pnUserID.PerformLayout();
            this.ResumeLayout(false);
            this.FormClosed += new FormClosedEventHandler(this.Form_Closed);
        }
    }
}
