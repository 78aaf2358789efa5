/*
 * A white form whose Resizable flag drives the border: true keeps a sizable border, and false
 * switches to a fixed single border so the edges can no longer be dragged.
 */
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
        private bool resizable = true;

        public MetroForm()
        {
            this.BackColor = Color.White;
            this.FormBorderStyle = FormBorderStyle.Sizable;
        }

        public bool DisplayHeader { get; set; }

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
    }
}
