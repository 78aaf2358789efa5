using System;
using System.Drawing;
using System.Windows.Forms;

namespace ClonerMetro.MetroControlManagement.Forms
{
    public enum ShadowType
    {
        None
    }

    public class MetroForm : Form
    {
        private bool displayHeader;
        private bool resizable = true;

        public MetroForm()
        {
            SetStyle(ControlStyles.ResizeRedraw, true);
            this.BackColor = Color.White;
            this.FormBorderStyle = FormBorderStyle.Sizable;
            this.ShadowType = ShadowType.None;
        }

        public bool DisplayHeader
        {
            get { return displayHeader; }
            set
            {
                displayHeader = value;
                Invalidate();
            }
        }

        public bool Resizable
        {
            get { return resizable; }
            set
            {
                resizable = value;
                this.FormBorderStyle = value ? FormBorderStyle.Sizable : FormBorderStyle.FixedSingle;
            }
        }

        public ShadowType ShadowType { get; set; }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            if (displayHeader)
            {
                Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (!displayHeader || string.IsNullOrEmpty(this.Text))
            {
                return;
            }

            using (Font headerFont = new Font(this.Font.FontFamily, 24F))
            {
                Rectangle headerBounds = new Rectangle(20, 20, Math.Max(0, this.ClientSize.Width - 40), 40);
                TextRenderer.DrawText(e.Graphics, this.Text, headerFont, headerBounds, this.ForeColor, TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
            }
        }
    }
}
