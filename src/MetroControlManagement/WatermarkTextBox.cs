/*
 * A text box that paints grey hint text over itself while it is empty, unfocused and has a hint
 * set. The hint is drawn after the native control has handled each paint message. Text and focus
 * changes invalidate the box, so the hint appears or disappears on the next paint.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ClonerMetro
{
    public class WatermarkTextBox : TextBox
    {
        private const int WM_PAINT = 0x000F;

        private string waterMarkText = string.Empty;
        private Color waterMarkColor = Color.Gray;

        public string WaterMarkText
        {
            get { return waterMarkText; }
            set
            {
                // Null becomes empty, so ShowsWatermark can read Length safely and a null hint
                // shows nothing.
                waterMarkText = value ?? string.Empty;
                Invalidate();
            }
        }

        public Color WaterMarkColor
        {
            get { return waterMarkColor; }
            set
            {
                waterMarkColor = value;
                Invalidate();
            }
        }

        private bool ShowsWatermark
        {
            get { return !this.Focused && this.TextLength == 0 && waterMarkText.Length > 0; }
        }

        /// <summary>
        /// Focuses the box and puts the caret after the last character; the invalidate repaints it
        /// without the hint.
        /// </summary>
        public void SetFocusStatus()
        {
            Select();
            this.SelectionStart = this.TextLength;
            Invalidate();
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            Invalidate();
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            Invalidate();
        }

        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            Invalidate();
        }

        protected override void WndProc(ref Message m)
        {
            // Base handling comes first so the native text drawing does not paint over the hint.
            base.WndProc(ref m);
            if (m.Msg == WM_PAINT && ShowsWatermark)
            {
                using (Graphics graphics = CreateGraphics())
                {
                    TextRenderer.DrawText(graphics, waterMarkText, this.Font, this.ClientRectangle, waterMarkColor,
                        TextFormatFlags.Left | TextFormatFlags.Top | TextFormatFlags.NoPadding | TextFormatFlags.NoPrefix | TextFormatFlags.EndEllipsis);
                }
            }
        }
    }
}
