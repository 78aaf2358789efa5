/*
 * A clickable tile that shows one widget's icon, name and short description, and raises
 * ShowOverviewEvent with the widget id when it is left-clicked in normal mode. The owner assigns
 * WgItem first; SetButton then fills the tile from that item or, when the item has no ID, blanks,
 * disables and hides the tile. SetScale rebuilds the tile at a scale factor, scaling the control
 * and each label font. The current language is read from the settings file and stored on the item
 * before its text is shown.
 */
namespace ClonerMetro
{
    using System;
    using System.IO;
    using System.Drawing;
    using System.Windows.Forms;
    using ClonerMetro.Common;
    using ClonerMetro.Common.JSon;
    using ClonerMetro.Common.CommandFile;

    public partial class WidgetButton : UserControl
    {
        public const int MODE_NORMAL = 0;
        public const int MODE_OVERVIEW = 1;

        public delegate void ShowOverviewEventHandler(string id);
        /// <summary>
        /// Raised with the tile's stored id, and only while the tile is in normal mode.
        /// </summary>
        public event ShowOverviewEventHandler ShowOverviewEvent;

        public DISPLAY_MODE displayMode;
        string id;
        WidgetAppInfo wgItem;

        public WidgetButton()
        {
            InitializeComponent();
            // Parenting the on-picture name label to the picture box lets its transparent
            // background show the icon instead of the tile.
            lb_AppNameOnPic.Parent = picBox;
            ManagerFont.ApplyToControls(this.Controls);
        }

        public WidgetAppInfo WgItem
        {
            set
            {
                this.wgItem = value;
            }
        }

        private void WidgetButton_Load(object sender, EventArgs e)
        {
            SetButton();
        }


        public static string CurrentLanguage()
        {
            string curLanguage = string.Empty;
            // In debug mode the plain settings file is read directly; otherwise the encoded file
            // is decoded to the plain path, read, and then the plain copy is deleted.
            if (AppSetting.isFileDebug)
            {
                curLanguage = IniSetting.GetSetting(AppSetting.initialSectionLanguage, Localize.gCurrentLangCode.ToString(), AppSetting.gAppSettingFile);
            }
            else
            {
                NativeMethods.DecodeXMLFile(AppSetting.gAppSettingFileEncode, AppSetting.gAppSettingFile);
                curLanguage = IniSetting.GetSetting(AppSetting.initialSectionLanguage, Localize.gCurrentLangCode.ToString(), AppSetting.gAppSettingFile);
                if (File.Exists(AppSetting.gAppSettingFile)) File.Delete(AppSetting.gAppSettingFile);
            }
            return curLanguage;
        }

        public int GetWGBtnWidth()
        {
            return this.ClientRectangle.Width;
        }

        public int GetWGBtnHeight()
        {
            return this.ClientRectangle.Height;
        }

        public void SetScale(float fScale)
        {
            SetButton(fScale);
        }

        public void SetInfoEmpty()
        {
            wgItem.Lang = CurrentLanguage();
            lb_AppName.Text = string.Empty;
            lb_AppNameOnPic.Text = string.Empty;
            lb_LongDescr.Text = string.Empty;
        }

        public string GetWGName()
        {
            return wgItem.TextName;
        }
        private void SetButton(float fScale = 1)
        {
            if (wgItem.ID != null)
            {
                this.id = wgItem.ID;
                if (picBox.Image != null)
                {
                    // The previous image is disposed before it is replaced, because SetButton runs
                    // again through SetScale.
                    picBox.Image.Dispose();
                }
                // The icon file is read fully into memory first, so no handle stays open on the
                // icon file after loading.
                picBox.Image = Image.FromStream(new System.IO.MemoryStream(System.IO.File.ReadAllBytes(wgItem.Icon_LocalPath)));
                picBox.SizeMode = PictureBoxSizeMode.StretchImage;
                wgItem.Lang = CurrentLanguage();
                lb_AppName.Text = wgItem.TextName;
                lb_AppNameOnPic.Text = wgItem.TextName;
                lb_LongDescr.Text = wgItem.TextShort_Description;

                // Scale resizes and moves the child controls but does not change their fonts, so
                // each label font is rebuilt below at the scaled point size.
                this.Scale(fScale);
                if(this.displayMode == ClonerMetro.Common.CommandFile.DISPLAY_MODE.MODE_OVERVIEW)
                {
                    this.lb_AppName.Visible = false;
                    // In overview mode the title is hidden and the description moves up into its
                    // place.
                    this.lb_LongDescr.Location = this.lb_AppName.Location;
                }
                Font curFont = lb_AppName.Font;
                lb_AppName.Font = new Font(curFont.FontFamily, curFont.SizeInPoints * fScale, curFont.Style, GraphicsUnit.Point, curFont.GdiCharSet, curFont.GdiVerticalFont);
                // The old font is disposed once the label holds the new one; for example, a 12 pt
                // font at scale 1.5 becomes 18 pt.
                curFont.Dispose();
                curFont = lb_LongDescr.Font;
                lb_LongDescr.Font = new Font(curFont.FontFamily, curFont.SizeInPoints * fScale, curFont.Style, GraphicsUnit.Point, curFont.GdiCharSet, curFont.GdiVerticalFont);
                curFont.Dispose();

                // Limits the description to the space between its top-left corner and the tile's
                // bottom-right edge, so it cannot grow past the tile.
                lb_LongDescr.MaximumSize = new Size(this.ClientRectangle.Right - lb_LongDescr.Left, this.ClientRectangle.Bottom - lb_LongDescr.Top);

                curFont = lb_AppNameOnPic.Font;
                lb_AppNameOnPic.Font = new Font(curFont.FontFamily, curFont.SizeInPoints * fScale, curFont.Style, GraphicsUnit.Point, curFont.GdiCharSet, curFont.GdiVerticalFont);
                curFont.Dispose();
            }
            else
            {
                SetInfoEmpty();
                panel2.Visible = false;
                this.Enabled = false;
                this.Scale(fScale);
                this.Visible = false;
            }
        }

        private void WidgetButton_MouseUp(object sender, MouseEventArgs e)
        {
            // Only a left-button release inside the tile's client area counts as a click.
            if (e.Button != System.Windows.Forms.MouseButtons.Left)
                return;
            Point click = new Point(e.X, e.Y);
            if (!this.ClientRectangle.Contains(click))
                return;
            if (this.displayMode == DISPLAY_MODE.MODE_NORMAL)
            {                
                ShowOverviewEvent(this.id);
            }
        }
    }
}
