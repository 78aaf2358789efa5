/*
 * A WinForms Button that paints itself completely, filling the background flat and then drawing
 * the text, with no border or pressed look drawn in OnPaint. While the button is enabled it uses
 * ForeColor and BackColor. While it is disabled, a fixed colour pair chosen by TypeButton is used
 * instead. TextAlign is turned into TextRenderer flags by GetTextFormatFlags, and OnEnabledChanged
 * repaints the control so the colour switch shows at once.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ClonerMetro.ControlsCustom {
    [DefaultEvent("Click")]
    [ToolboxBitmap(typeof(Button))]
    public class ButtonMetro : Button {
        public enum TypeButtonEnum {

            Normal,
            ListBox
        }
        /// <summary>
        /// This value only affects the disabled colours. Its setter does not invalidate the
        /// control, so a change shows up at the next repaint.
        /// </summary>
        private TypeButtonEnum typeButton;
        public TypeButtonEnum TypeButton {
            get { return typeButton; }
            set { typeButton = value; }
        }

        public ButtonMetro() {
            // UserPaint hands all drawing to OnPaint. ResizeRedraw repaints the control after a
            // resize. AllPaintingInWmPaint together with OptimizedDoubleBuffer draws through an
            // off-screen buffer so the clear-then-draw sequence does not flicker.
            SetStyle(ControlStyles.UserPaint |
                     ControlStyles.ResizeRedraw |
                     ControlStyles.AllPaintingInWmPaint |
                     ControlStyles.OptimizedDoubleBuffer, true);
        }

        protected override void OnPaint(PaintEventArgs e) {
            Color foreColor, backColor;
            // An enabled button ignores TypeButton and falls through to the control's own colours.
            if (!Enabled && typeButton == TypeButtonEnum.Normal) {
                foreColor = Color.FromArgb(255, 255, 255);
                backColor = Color.FromArgb(238, 238, 238);
            }
            else if (!Enabled && typeButton == TypeButtonEnum.ListBox) {
                foreColor = Color.FromArgb(204, 204, 204);
                backColor = Color.FromArgb(255, 255, 255);
            }
            else {
                foreColor = this.ForeColor;
                backColor = this.BackColor;
            }
            // Clear fills the whole client area, including the padding, before the text is drawn
            // on top.
            e.Graphics.Clear(backColor);

            // The text box is the client area minus Padding. For example, with Width 100, Height
            // 40 and a padding of 5 on every side, the box is (5, 5, 90, 30).
            Rectangle rc = new Rectangle(this.Padding.Left,
                                        this.Padding.Top,
                                        this.Width - this.Padding.Horizontal,
                                          this.Height - this.Padding.Vertical);
            // The same backColor is passed in here so the background behind the text matches the
            // fill.
            TextRenderer.DrawText(e.Graphics,
                                 this.Text,
                                 this.Font,
                                rc,
                                foreColor,
                                backColor,
                                GetTextFormatFlags(TextAlign));
        }

        protected override void OnEnabledChanged(EventArgs e) {
            base.OnEnabledChanged(e);
            // The colours depend on Enabled, so without this repaint a toggled button would keep
            // its old look until something else invalidated it.
            Invalidate();
        }

        private TextFormatFlags GetTextFormatFlags(ContentAlignment textAlign) {
            // EndEllipsis is always set, so text that is too long for the box is cut off with an
            // ellipsis. Left and Top are the zero-valued defaults, which is why TopLeft adds
            // nothing. For example, MiddleRight gives EndEllipsis | Right | VerticalCenter.
            TextFormatFlags tff = TextFormatFlags.EndEllipsis;

            switch (textAlign) {
                case ContentAlignment.TopLeft:
                    break;
                case ContentAlignment.TopCenter:
                    tff |= TextFormatFlags.HorizontalCenter;
                    break;
                case ContentAlignment.TopRight:
                    tff |= TextFormatFlags.Right;
                    break;
                case ContentAlignment.MiddleLeft:
                    tff |= TextFormatFlags.VerticalCenter;
                    break;
                case ContentAlignment.MiddleCenter:
                    tff |= TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter;
                    break;
                case ContentAlignment.MiddleRight:
                    tff |= TextFormatFlags.Right | TextFormatFlags.VerticalCenter;
                    break;
                case ContentAlignment.BottomLeft:
                    tff |= TextFormatFlags.Bottom;
                    break;
                case ContentAlignment.BottomCenter:
                    tff |= TextFormatFlags.Bottom | TextFormatFlags.HorizontalCenter;
                    break;
                case ContentAlignment.BottomRight:
                    tff |= TextFormatFlags.Bottom | TextFormatFlags.Right;
                    break;
            }

            return tff;
        }
    }
}
