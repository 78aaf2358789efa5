/*
 * A CheckBox drawn entirely by its own OnPaint: a 14-pixel square box near the left edge, centred
 * vertically, a three-segment tick when the box is checked, and the text to its right.
 * TypeCheckbox chooses only the colour of the box border. GetPreferredSize measures the text with
 * no size limit and adds space for the box.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ClonerMetro.MetroControlManagement {
    [ToolboxBitmap(typeof(CheckBox))]
    public class CheckboxMetro : CheckBox {

        public enum TypeCheckBox {
            Normal,
            TypeMessage,
            TypeInputPasscode,
        }

        private TypeCheckBox typeCheckbox;
        public TypeCheckBox TypeCheckbox {
            get { return typeCheckbox; }
            set {
                typeCheckbox = value;
            }
        }

        public CheckboxMetro() {
            SetStyle(ControlStyles.UserPaint |
                     ControlStyles.ResizeRedraw |
                     ControlStyles.AllPaintingInWmPaint |
                     ControlStyles.OptimizedDoubleBuffer, true);
        }

        protected override void OnPaint(PaintEventArgs e) {
            e.Graphics.Clear(this.BackColor);

            Color borderColor;
            // TypeMessage gives a white border, TypeInputPasscode a light grey one, and any other
            // value a dark grey one.
            if (typeCheckbox == TypeCheckBox.TypeMessage) {
                borderColor = Color.FromArgb(255, 255, 255);
            }
            else if (typeCheckbox == TypeCheckBox.TypeInputPasscode) {
                borderColor = Color.FromArgb(204, 204, 204);
            }
            else {
                borderColor = Color.FromArgb(68, 68, 68);
            }

            using (Pen pen = new Pen(borderColor, 2f)) {
                // The box is centred on the control's midline. For example, Height 24 places it at
                // y = 5, spanning 5 to 19. The 2-pixel pen straddles the rectangle's edge.
                Rectangle rc = new Rectangle(1, this.Height / 2 - 7, 14, 14);

                e.Graphics.DrawRectangle(pen, rc);

                if (this.Checked) {
                    // Checked is also true when CheckState is Indeterminate, so an indeterminate
                    // box draws the same tick, in dark grey instead of blue.
                    Color penColor = (this.CheckState == CheckState.Indeterminate) ?
                              Color.FromArgb(68, 68, 68) :
                              Color.FromArgb(42, 172, 233);

                    using (Pen pen2 = new Pen(penColor, 2f)) {
                        // With rc.Y = 5 the tick runs through (2,14), (7,19) and (13,13), which
                        // keeps it inside the 14-pixel box.
                        Point p1 = new Point(2, rc.Y + rc.Height / 2 + 2);
                        Point p2 = new Point(rc.Width / 2, rc.Y + rc.Height);
                        Point p3 = new Point(rc.Width - 1, rc.Y + 8);

                        e.Graphics.DrawLines(pen2, new Point[] { p1, p2, p3 });
                    }
                }

                // The text starts at x = 16, just past the box, which covers 1 to 15.
                Rectangle rcText = new Rectangle(16, 0, this.Width - 18, this.Height);

                TextRenderer.DrawText(e.Graphics,
                                      this.Text,
                                        this.Font,
                                        rcText,
                                        this.ForeColor,
                                        this.BackColor,
                                        TextFormatFlags.VerticalCenter);
            }
        }

        public override Size GetPreferredSize(Size proposedSize) {
            base.GetPreferredSize(proposedSize);
            Size retSize;

            using (Graphics g = this.CreateGraphics()) {
                // The proposed size is replaced with an unbounded one, so the text is measured on
                // a single line. The +16 leaves room for the box and the +6 adds vertical space.
                // For example, text measuring 50×15 gives 66×21.
                proposedSize = new Size(int.MaxValue, int.MaxValue);
                retSize = TextRenderer.MeasureText(g,
                                                   this.Text,
                                                   this.Font,
                                                   proposedSize);
                retSize.Width += 16;
                retSize.Height += 6;
            }

            return retSize;
        }
    }
}
