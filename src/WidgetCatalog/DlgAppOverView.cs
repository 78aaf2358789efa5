namespace ClonerMetro.WidgetCatalog
{
    using System;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using ClonerMetro.Common.CommandFile;
    using ClonerMetro.Common.JSon;
    using ClonerMetro.Properties;
    using ClonerMetro.WidgetManagement;

    /// <summary>
    /// Overview of one widget of the catalogue
    /// </summary>
    public class DlgAppOverView : ClonerMetro.MetroControlManagement.Forms.MetroForm
    {
        public delegate void MoveEventHandler(Point location);
        public event MoveEventHandler MoveForm;

        private Label labelTitle;
        private Button btn_Back;
        private WidgetButton widgetButton;
        private Label lb_LongDescr;
        private Label lb_Version;
        private Label lb_Copyright;

        public DlgAppOverView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Looks the ID up in the widget catalogue, which WidgetManager.Instance loads on first
        /// use. An unknown ID or missing app info leaves every control as it was.
        /// </summary>
        public void SetWidgetId(string id)
        {
            WidgetCatalogInfo catalogInfo = WidgetManager.Instance.ServerWidgetInfos.WidgetCatalog.ListWidgetCatalogInfo.FirstOrDefault(t => t.ID == id);
            if (catalogInfo == null || catalogInfo.WidgetAppInfo == null || catalogInfo.WidgetAppInfo.WidgetAppInfo == null)
            {
                return;
            }
            WidgetAppInfo wgItem = catalogInfo.WidgetAppInfo.WidgetAppInfo;
            wgItem.Lang = WidgetButton.CurrentLanguage();
            widgetButton.displayMode = DISPLAY_MODE.MODE_OVERVIEW;
            widgetButton.WgItem = wgItem;
            widgetButton.SetScale(1);
            lb_LongDescr.Text = wgItem.TextLong_Description;
            if (wgItem.Version != null)
            {
                // Only three parts are shown: Major 2, Minor 1 and Revision 5 give 2.1.5.
                lb_Version.Text = string.Format("{0}.{1}.{2}", wgItem.Version.Major, wgItem.Version.Minor, wgItem.Version.Revision);
            }
            lb_Copyright.Text = wgItem.Copyright;
        }

        private void DlgAppOverView_Load(object sender, EventArgs e)
        {
            labelTitle.Text = string.Format(Localize.GetLocalize("IDS_DLG_MAIN_TITLE"), AppSetting.gAppSetting.printerName);
            // Owner must be set before Load, since this line and the Back button both use it; the
            // dialog takes the owner's size.
            Size = Owner.Size;
        }

        private void btn_Back_Click(object sender, EventArgs e)
        {
            Owner.Show();
            Close();
        }

        private void DlgAppOverView_Move(object sender, EventArgs e)
        {
            if (MoveForm != null)
            {
                MoveForm(Location);
            }
        }

        private void InitializeComponent()
        {
            labelTitle = new Label();
            btn_Back = new Button();
            widgetButton = new WidgetButton();
            lb_LongDescr = new Label();
            lb_Version = new Label();
            lb_Copyright = new Label();
            SuspendLayout();

            labelTitle.AutoSize = true;
            labelTitle.Font = new Font("Microsoft Sans Serif", 36F, FontStyle.Regular, GraphicsUnit.Point, 0);
            labelTitle.ForeColor = Color.FromArgb(204, 204, 204);
            labelTitle.Location = new Point(89, 49);

            btn_Back.BackgroundImage = Resources.Back_normal;
            btn_Back.BackgroundImageLayout = ImageLayout.Stretch;
            btn_Back.FlatAppearance.BorderSize = 0;
            btn_Back.FlatStyle = FlatStyle.Flat;
            btn_Back.Location = new Point(39, 129);
            btn_Back.Size = new Size(39, 39);
            btn_Back.TabStop = false;
            btn_Back.Click += new EventHandler(btn_Back_Click);

            widgetButton.Location = new Point(93, 129);

            lb_LongDescr.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            lb_LongDescr.Location = new Point(93, 260);
            lb_LongDescr.Size = new Size(800, 120);

            lb_Version.AutoSize = true;
            lb_Version.Location = new Point(93, 390);

            lb_Copyright.AutoSize = true;
            lb_Copyright.Location = new Point(93, 415);

            BackColor = Color.White;
            ClientSize = new Size(1024, 640);
            Controls.Add(labelTitle);
            Controls.Add(btn_Back);
            Controls.Add(widgetButton);
            Controls.Add(lb_LongDescr);
            Controls.Add(lb_Version);
            Controls.Add(lb_Copyright);
            MaximizeBox = false;
            MinimizeBox = false;
            Resizable = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            Load += new EventHandler(DlgAppOverView_Load);
            Move += new EventHandler(DlgAppOverView_Move);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
