/*
 * Shows a borderless modal message strip with localized buttons, either across the screen's
 * working area or across a parent control. The static Show methods build the dialog, set its text,
 * add buttons, install the keyboard hook and run it modally. The DialogResult returned is the one
 * set on whichever button is clicked. For a Form parent, the constructor restores and may recentre
 * it, and dims it with an owned semi-transparent form. Form_Closed undoes the shared state in the
 * reverse direction: it detaches the static display-settings handler, removes the hook and
 * disposes that background form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using ClonerMetro.Common;

namespace ClonerMetro
{
    /// <summary>
    /// This form to effect to mussagebox
    /// </summary>
    public class DlgMessageBox : Form
    {
        /// <summary>
        /// Variium to declare background form of messagebox
        /// </summary>
        private BackGroundFormOfMessageBox backgroundForm = null;

        /// <summary>
        /// Control that the messagebox is shown relative to, null when it is shown to center screen
        /// </summary>
        private Control parrentControl = null;

        /// <summary>
        /// Buttons of messagebox
        /// </summary>
        public enum enumMessageButton
        {
            /// <summary>
            /// Each value selects one case in AddButton. In the two-button values, the word Default
            /// marks the button given TabIndex 0, which comes first in the panel's tab order. OK
            /// adds a single button, and UpdateCancel puts Cancel first.
            /// </summary>
            OK = 0,
            OKDefaultCancel = 1,
            OKCancelDefault = 2,
            YesDefaultNo = 3,
            YesNoDefault = 4,
            UpdateCancel = 5
        }

        /// <summary>
        /// Used by the screen-centred Show. The dialog spans the working-area width of its screen,
        /// and the designer's CenterScreen start position places it vertically.
        /// </summary>
        public DlgMessageBox()
        {
            InitializeComponent();
            // The form has no position yet, so the screen it maps to is used, with the primary
            // screen as a fallback.
            Screen currentScreen = Screen.FromControl(this);
            if (currentScreen == null)
            {
                currentScreen = Screen.PrimaryScreen;
            }
            // For example, a working area 1920 wide makes the dialog 1920 wide, while its height
            // stays at the designer's 340.
            this.Width = currentScreen.WorkingArea.Width;


            // The button panel's left edge goes to the horizontal middle, so the right-aligned
            // buttons sit in the right half. For a width of 1920, the panel X is 960 and the
            // 1080-wide label X is 960 - 540 = 420.
            this.pnlButton.Location = new System.Drawing.Point(this.Width / 2, this.pnlButton.Location.Y);
            this.lblText.Location = new System.Drawing.Point(this.Width / 2 - this.lblText.Width / 2, this.lblText.Location.Y);

            // This is a static event, so it keeps this form referenced until Form_Closed removes
            // the handler. Every dialog must therefore be closed, not just dropped.
            Microsoft.Win32.SystemEvents.DisplaySettingsChanged += new EventHandler(SystemEvents_DisplaySettingsChanged);

            //Change font follow settting
            ClonerMetro.Common.ManagerFont.ApplyToControls(Controls);
        }

        /// <summary>
        /// Constructer of confirm message box(show to center parrent form).
        /// </summary>
        public DlgMessageBox(Control parrent)
        {
            // The parent decides the dialog's screen, width and vertical centre, and it is kept so
            // the display handler can resize against it later.
            InitializeComponent();
            parrentControl = parrent;
            Screen currentScreen = Screen.FromControl(parrent);
            if (currentScreen == null)
            {
                currentScreen = Screen.PrimaryScreen;
            }

            // Only a Form parent is restored, dimmed and pulled back on screen; any other control
            // only supplies the size and position.
            if (parrent is Form)
            {
                Form tmpParrentForm = (Form)parrent;
                // A minimized form does not report its visible bounds, so it is restored before
                // its Right, Bottom and Location are read below.
                if (tmpParrentForm.WindowState == FormWindowState.Minimized)
                {
                    tmpParrentForm.WindowState = FormWindowState.Normal;
                }

                bool alreadyHaveBackground = false;
                // The lookup is by Name, which BackGroundFormOfMessageBox sets to its type name. A
                // message box opened over an already dimmed parent reuses that layer instead of
                // stacking another. In that case backgroundForm stays null, and this dialog leaves
                // the layer alone when it closes.
                foreach (Form childForm in tmpParrentForm.OwnedForms)
                {
                    if (childForm.Name == typeof(BackGroundFormOfMessageBox).Name)
                    {
                        alreadyHaveBackground = true;
                        break;
                    }
                }
                if (!alreadyHaveBackground)
                {
                    backgroundForm = new BackGroundFormOfMessageBox(parrent);
                    // The layer is shown non-modally and owned by the parent, so it stays above
                    // the parent. This dialog is then shown modally over it.
                    backgroundForm.Show(parrent);//This is solution for: DialogMessageBox type DefaultCancelButton has been overlap
                }

                Point ptRightBottom = new Point(tmpParrentForm.Right, tmpParrentForm.Bottom);
                Point ptlefttop = new Point(tmpParrentForm.Left, tmpParrentForm.Top);

                // The test is true when any edge of the parent lies outside its screen's working
                // area, for example when Left is -50 or Bottom is beyond the working area's
                // bottom.
                if (currentScreen.WorkingArea.Top > ptlefttop.Y || currentScreen.WorkingArea.Left > ptlefttop.X || currentScreen.WorkingArea.Bottom < ptRightBottom.Y || currentScreen.WorkingArea.Right < ptRightBottom.X)
                {
                    // Move the parent form to the center when it keeps out of the screen
                    tmpParrentForm.Location = new Point((Screen.PrimaryScreen.WorkingArea.Width - tmpParrentForm.Width) / 2, (Screen.PrimaryScreen.WorkingArea.Height - tmpParrentForm.Height) / 2);
                    // Owned forms, including a dim layer made just above, are moved to the
                    // parent's new top-left corner so they still cover it.
                    if (tmpParrentForm.OwnedForms != null && tmpParrentForm.OwnedForms.Length > 0)
                    {
                        foreach (Form form in tmpParrentForm.OwnedForms)
                        {
                            // Other owned forms named like this dialog, meaning other message
                            // boxes, keep their position. This dialog is not owned yet, so the
                            // check does not apply to it.
                            if (form.Name != this.Name)
                            {
                                form.Location = tmpParrentForm.Location;
                            }
                        }
                    }
                }
            }
          
            // The width matches the parent, and the top is placed so the dialog is centred
            // vertically on it. For a parent at Y 50 with height 800 and a dialog height of 340,
            // the top is 50 + 230 = 280.
            this.Width = parrent.Width;
            // Manual placement makes the Location above take effect instead of the designer's
            // CenterScreen.
            this.StartPosition = FormStartPosition.Manual;
            this.Location = new Point(parrent.Location.X, parrent.Location.Y + (parrent.Height - this.Height) / 2);

            // The panel and label are recentred for the parent's width, just as in the
            // screen-centred constructor.
            this.pnlButton.Location = new System.Drawing.Point(this.Width / 2, this.pnlButton.Location.Y);
            this.lblText.Location = new System.Drawing.Point(this.Width / 2 - this.lblText.Width / 2, this.lblText.Location.Y);

            Microsoft.Win32.SystemEvents.DisplaySettingsChanged += new EventHandler(SystemEvents_DisplaySettingsChanged);

            //Change font follow settting
            ClonerMetro.Common.ManagerFont.ApplyToControls(Controls);
        }

        /// <summary>
        /// Reapplies the width and recentres the panel and label after a resolution or monitor
        /// change. The dialog's own Location is not moved.
        /// </summary>
        private void SystemEvents_DisplaySettingsChanged(object sender, EventArgs e)
        {
            // Without a parent, the primary screen's working area is used, even if the dialog was
            // first sized from another screen.
            this.Width = parrentControl == null ? Screen.PrimaryScreen.WorkingArea.Width : parrentControl.Width;
            this.pnlButton.Location = new System.Drawing.Point(this.Width / 2, this.pnlButton.Location.Y);
            this.lblText.Location = new System.Drawing.Point(this.Width / 2 - this.lblText.Width / 2, this.lblText.Location.Y);
            this.Refresh();
        }
        /// <summary>
        /// Add button to message dialog
        /// </summary>
        /// <param name="MessageButton">type of messagebox is using(MessageButton is enumMessageButton enum)</param>
        private void AddButton(enumMessageButton MessageButton)
        {
            // The buttons are right-aligned inside the 539-wide pnlButton. The first one goes at
            // 539 - 121 = 418, and a second goes 132 pixels to its left at 286, which leaves a
            // 12-pixel gap.
            switch (MessageButton)
            {
                //Ok button
                case enumMessageButton.OK:
                    {
                        System.Windows.Forms.Button ok = new System.Windows.Forms.Button();
                        ok.Text = Localize.GetLocalize("IDS_OK");
                        // Clicking a button with a DialogResult ends the modal loop, and
                        // ShowDialog returns that value.
                        ok.DialogResult = System.Windows.Forms.DialogResult.OK;
                        ok.FlatStyle = FlatStyle.Flat;
                        ok.FlatAppearance.BorderSize = 0;
                        ok.BackColor = System.Drawing.Color.FromArgb(42, 172, 233);
                        ok.ForeColor = System.Drawing.Color.White;
                        ok.Font = new System.Drawing.Font(this.Font.FontFamily, 10);
                        ClonerMetro.Common.ManagerFont.ApplyFont("Museo Sans For Dell", ok);
                        ok.SetBounds((this.pnlButton.ClientSize.Width) - 121, 0, 120, 34);
                        this.pnlButton.Controls.Add(ok);
                        break;
                    }
                //Ok Button Defalut and Cancel
                case enumMessageButton.OKDefaultCancel:
                    {
                        System.Windows.Forms.Button ok = new System.Windows.Forms.Button();
                        ok.Text = Localize.GetLocalize("IDS_OK");
                        ok.DialogResult = System.Windows.Forms.DialogResult.OK;
                        ok.FlatStyle = FlatStyle.Flat;
                        ok.FlatAppearance.BorderSize = 0;
                        ok.BackColor = System.Drawing.Color.FromArgb(42, 172, 233);
                        ok.ForeColor = System.Drawing.Color.White;
                        ok.Font = new System.Drawing.Font(this.Font.FontFamily, 10);
                        ClonerMetro.Common.ManagerFont.ApplyFont("Museo Sans For Dell", ok);
                        ok.SetBounds((this.pnlButton.ClientSize.Width) - 121, 0, 120, 34);
                        // OK is first in the panel's tab order, which matches the OKDefaultCancel
                        // name.
                        ok.TabIndex = 0;
                        this.pnlButton.Controls.Add(ok);

                        System.Windows.Forms.Button cancel = new System.Windows.Forms.Button();
                        cancel.Text = Localize.GetLocalize("IDS_CANCEL");
                        cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                        cancel.FlatStyle = FlatStyle.Flat;
                        cancel.FlatAppearance.BorderSize = 0;
                        cancel.BackColor = System.Drawing.Color.FromArgb(42, 172, 233);
                        cancel.ForeColor = System.Drawing.Color.White;
                        cancel.Font = new System.Drawing.Font(this.Font.FontFamily, 10);
                        ClonerMetro.Common.ManagerFont.ApplyFont("Museo Sans For Dell", cancel);
                        // Cancel is placed relative to OK's position, so OK must be positioned
                        // before this line runs.
                        cancel.SetBounds(ok.Location.X - 132, 0, 120, 34);
                        cancel.TabIndex = 1;
                        this.pnlButton.Controls.Add(cancel);
                        break;
                    }

                //Ok Button and Cancel Default
                case enumMessageButton.OKCancelDefault:
                    {
                        System.Windows.Forms.Button ok = new System.Windows.Forms.Button();
                        ok.Text = Localize.GetLocalize("IDS_OK");
                        ok.DialogResult = System.Windows.Forms.DialogResult.OK;
                        ok.BackColor = System.Drawing.Color.FromArgb(42, 172, 233);
                        ok.ForeColor = System.Drawing.Color.White;
                        ok.FlatStyle = FlatStyle.Flat;
                        ok.FlatAppearance.BorderSize = 0;
                        ok.Font = new System.Drawing.Font(this.Font.FontFamily, 10);
                        ClonerMetro.Common.ManagerFont.ApplyFont("Museo Sans For Dell", ok);
                        ok.SetBounds((this.pnlButton.ClientSize.Width) - 121, 0, 120, 34);
                        // Here the tab order is reversed: Cancel gets 0 and OK gets 1.
                        ok.TabIndex = 1;
                        this.pnlButton.Controls.Add(ok);

                        System.Windows.Forms.Button cancel = new System.Windows.Forms.Button();
                        cancel.Text = Localize.GetLocalize("IDS_CANCEL");
                        cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                        cancel.BackColor = System.Drawing.Color.FromArgb(42, 172, 233);
                        cancel.ForeColor = System.Drawing.Color.White;
                        cancel.FlatStyle = FlatStyle.Flat;
                        cancel.FlatAppearance.BorderSize = 0;
                        cancel.Font = new System.Drawing.Font(this.Font.FontFamily, 10);
                        ClonerMetro.Common.ManagerFont.ApplyFont("Museo Sans For Dell", cancel);
                        cancel.SetBounds(ok.Location.X - 132, 0, 120, 34);
                        cancel.TabIndex = 0;
                        this.pnlButton.Controls.Add(cancel);
                        break;
                    }

                //Yes Button Default And No
                case enumMessageButton.YesDefaultNo:
                    {
                        System.Windows.Forms.Button yes = new System.Windows.Forms.Button();
                        yes.Text = Localize.GetLocalize("IDS_YES");
                        yes.DialogResult = System.Windows.Forms.DialogResult.Yes;
                        yes.FlatStyle = FlatStyle.Flat;
                        yes.FlatAppearance.BorderSize = 0;
                        yes.BackColor = System.Drawing.Color.FromArgb(42, 172, 233);
                        yes.ForeColor = System.Drawing.Color.White;
                        yes.Font = new System.Drawing.Font(this.Font.FontFamily, 10);
                        ClonerMetro.Common.ManagerFont.ApplyFont("Museo Sans For Dell", yes);
                        yes.SetBounds((this.pnlButton.ClientSize.Width) - 121, 0, 120, 34);
                        // Yes comes first in the tab order, and No is placed 132 pixels to its
                        // left.
                        yes.TabIndex = 0;
                        this.pnlButton.Controls.Add(yes);

                        System.Windows.Forms.Button no = new System.Windows.Forms.Button();
                        no.Text = Localize.GetLocalize("IDS_NO");
                        no.DialogResult = System.Windows.Forms.DialogResult.No;
                        no.FlatStyle = FlatStyle.Flat;
                        no.FlatAppearance.BorderSize = 0;
                        no.BackColor = System.Drawing.Color.FromArgb(42, 172, 233);
                        no.ForeColor = System.Drawing.Color.White;
                        no.Font = new System.Drawing.Font(this.Font.FontFamily, 10);
                        ClonerMetro.Common.ManagerFont.ApplyFont("Museo Sans For Dell", no);
                        no.SetBounds(yes.Location.X - 132, 0, 120, 34);
                        no.TabIndex = 1;
                        this.pnlButton.Controls.Add(no);
                        break;
                    }

                //Yes Button And No Default
                case enumMessageButton.YesNoDefault:
                    {
                        System.Windows.Forms.Button yes = new System.Windows.Forms.Button();
                        yes.Text = Localize.GetLocalize("IDS_YES");
                        yes.DialogResult = System.Windows.Forms.DialogResult.Yes;
                        yes.FlatStyle = FlatStyle.Flat;
                        yes.FlatAppearance.BorderSize = 0;
                        yes.BackColor = System.Drawing.Color.FromArgb(42, 172, 233);
                        yes.ForeColor = System.Drawing.Color.White;
                        yes.Font = new System.Drawing.Font(this.Font.FontFamily, 10);
                        ClonerMetro.Common.ManagerFont.ApplyFont("Museo Sans For Dell", yes);
                        yes.SetBounds((this.pnlButton.ClientSize.Width) - 121, 0, 121, 34);
                        // No gets TabIndex 0, so it comes before Yes in the tab order.
                        yes.TabIndex = 1;
                        this.pnlButton.Controls.Add(yes);

                        System.Windows.Forms.Button no = new System.Windows.Forms.Button();
                        no.Text = Localize.GetLocalize("IDS_NO");
                        no.DialogResult = System.Windows.Forms.DialogResult.No;
                        no.FlatStyle = FlatStyle.Flat;
                        no.FlatAppearance.BorderSize = 0;
                        no.BackColor = System.Drawing.Color.FromArgb(42, 172, 233);
                        no.ForeColor = System.Drawing.Color.White;
                        no.Font = new System.Drawing.Font(this.Font.FontFamily, 10);
                        ClonerMetro.Common.ManagerFont.ApplyFont("Museo Sans For Dell", no);
                        no.SetBounds(yes.Location.X - 132, 0, 120, 34);
                        no.TabIndex = 0;
                        this.pnlButton.Controls.Add(no);
                        break;
                    }
                // This case makes a wider primary button (160) with a 1-pixel border, which
                // returns OK, beside a normal Cancel.
                case enumMessageButton.UpdateCancel:
                    {
                        System.Windows.Forms.Button ok = new System.Windows.Forms.Button();
                        ok.Text = Localize.GetLocalize("IDS_UPDATE_FIRMWARE");
                        ok.DialogResult = System.Windows.Forms.DialogResult.OK;
                        ok.FlatStyle = FlatStyle.Flat;
                        ok.FlatAppearance.BorderSize = 1;
                        ok.BackColor = System.Drawing.Color.FromArgb(42, 172, 233);
                        ok.ForeColor = System.Drawing.Color.White;
                        ok.Font = new System.Drawing.Font(this.Font.FontFamily, 10);
                        ClonerMetro.Common.ManagerFont.ApplyFont("Museo Sans For Dell", ok);
                        // The button is 160 wide at 539 - 161 = 378, so Cancel lands at 378 - 132
                        // = 246.
                        ok.SetBounds((this.pnlButton.ClientSize.Width) - 161, 0, 160, 34);
                        ok.TabIndex = 1;
                        this.pnlButton.Controls.Add(ok);

                        System.Windows.Forms.Button cancel = new System.Windows.Forms.Button();
                        cancel.Text = Localize.GetLocalize("IDS_CANCEL");
                        cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                        cancel.FlatStyle = FlatStyle.Flat;
                        cancel.FlatAppearance.BorderSize = 0;
                        cancel.BackColor = System.Drawing.Color.FromArgb(42, 172, 233);
                        cancel.ForeColor = System.Drawing.Color.White;
                        cancel.Font = new System.Drawing.Font(this.Font.FontFamily, 10);
                        ClonerMetro.Common.ManagerFont.ApplyFont("Museo Sans For Dell", cancel);
                        cancel.SetBounds(ok.Location.X - 132, 0, 120, 34);
                        cancel.TabIndex = 0;
                        this.pnlButton.Controls.Add(cancel);
                        break;
                    }
                //No add button
                default:
                    // Any other value adds no buttons, which leaves the panel empty.
                    break;
            }
        }

        /// <summary>
        /// Set message text to messagebox
        /// </summary>
        /// <param name="messageText">Messge text</param>
        private void setMessage(string messageText)
        {
            // The label is fixed at 1080 by 216, so the text is laid out inside those bounds,
            // whatever the dialog's width.
            this.lblText.Text = messageText;
        }

        /// <summary>
        /// Show messagebox(start position= center screen)
        /// </summary>
        /// <param name="messageText">message content</param>
        /// <param name="messageButton">button or buttons are include in message box</param>
        public static DialogResult Show(string messageText, enumMessageButton messageButton)
        {
            // The using block disposes the dialog after ShowDialog returns, even though the return
            // sits inside the block.
            using (DlgMessageBox dlgMessagebox = new DlgMessageBox())
            {
                dlgMessagebox.setMessage(messageText);
                dlgMessagebox.AddButton(messageButton);
                // Only this variant is made TopMost, because it has no owner to keep it in front.
                dlgMessagebox.TopMost = true;
                // The hook is installed just before the modal loop starts and is removed in
                // Form_Closed. While it is set, Up is swallowed whenever a Windows key is held
                // down.
                Hook.KBHook.SetWindowsHookEx();
                return dlgMessagebox.ShowDialog();
            }
        }

        /// <summary>
        /// Show messagebox (start position= relation to parrent form)
        /// </summary>
        /// <param name="messageText">message content</param>
        /// <param name="messageButton">button or buttons are include in message box</param>
        /// <param name="parrent">parrent form of dialog</param>
        public static DialogResult Show(string messageText, enumMessageButton messageButton, Control parrent)
        {
            using (DlgMessageBox dlgMessagebox = new DlgMessageBox(parrent))
            {
                dlgMessagebox.setMessage(messageText);
                dlgMessagebox.AddButton(messageButton);
                Hook.KBHook.SetWindowsHookEx();
                // Passing the parent as owner keeps the dialog in front of it for the duration of
                // the modal loop.
                return dlgMessagebox.ShowDialog(parrent);
            }
        }

        /// <summary>
        /// Close event of form
        /// </summary>
        private void Form_Closed(object sender, EventArgs e)
        {
            // A new delegate for the same method and target compares equal, so this removes the
            // handler that the constructor added.
            Microsoft.Win32.SystemEvents.DisplaySettingsChanged -= new EventHandler(SystemEvents_DisplaySettingsChanged);
            Hook.KBHook.UnhookWindowsHookEx();
            // The field is set only when this instance created the dim layer, so a layer reused
            // from another dialog survives.
            if (backgroundForm != null)
            {
                backgroundForm.Dispose();
                backgroundForm.Close();
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only designer components are released here. The event handler and the hook are
            // handled in Form_Closed.
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// lblText is 1080 by 216 at Y 30, and pnlButton is 539 by 34, anchored bottom-right at Y
        /// 278.
        /// </summary>
        private System.Windows.Forms.Label lblText;
        private System.Windows.Forms.Panel pnlButton;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DlgMessageBox));
            this.lblText = new System.Windows.Forms.Label();
            this.pnlButton = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // lblText
            // 
            this.lblText.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblText.ForeColor = System.Drawing.Color.White;
            this.lblText.Location = new System.Drawing.Point(0, 30);
            this.lblText.Margin = new System.Windows.Forms.Padding(0);
            this.lblText.Name = "lblText";
            this.lblText.Size = new System.Drawing.Size(1080, 216);
            this.lblText.TabIndex = 2;
            this.lblText.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pnlButton
            // 
            this.pnlButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlButton.Location = new System.Drawing.Point(540, 278);
            this.pnlButton.Name = "pnlButton";
            this.pnlButton.Size = new System.Drawing.Size(539, 34);
            this.pnlButton.TabIndex = 3;
            // 
            // DlgMessageBox
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(0, 135, 204);
            this.ClientSize = new System.Drawing.Size(1080, 340);
            this.ControlBox = false;
            this.Controls.Add(this.pnlButton);
            this.Controls.Add(this.lblText);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DlgMessageBox";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Form2";
            this.ResumeLayout(false);

            this.FormClosed += new FormClosedEventHandler(Form_Closed);
        }
    }

    /// <summary>
    /// Class to create background form when show dialog message of clonermetro
    /// </summary>
    public class BackGroundFormOfMessageBox : System.Windows.Forms.Form
    {
        /// <summary>
        /// Builds a dimming layer: black at 82 percent opacity, borderless, with the parent's size
        /// and location. The cast below requires the parent to be a Form, which holds because the
        /// constructor only calls this inside its Form branch.
        /// </summary>
        public BackGroundFormOfMessageBox(Control parent)
        {
            this.BackColor = System.Drawing.Color.Black;
            this.Opacity = 0.82;
            this.Width = parent.Width;
            this.Height = parent.Height;
            this.StartPosition = FormStartPosition.Manual;
            this.Location = parent.Location;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.ShowInTaskbar = false;
            this.Owner = (Form)parent;
            // This Name is what the message box constructor searches the parent's OwnedForms for,
            // to avoid creating a second layer.
            this.Name = this.GetType().Name;
        }
    }
}
