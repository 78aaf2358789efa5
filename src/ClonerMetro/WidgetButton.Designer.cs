namespace ClonerMetro
{
    partial class WidgetButton
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.picBox = new System.Windows.Forms.PictureBox();
            this.lb_AppName = new System.Windows.Forms.Label();
            this.lb_LongDescr = new System.Windows.Forms.Label();
            this.lb_AppNameOnPic = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.picBox)).BeginInit();
            this.SuspendLayout();
            // 
            // picBox
            // 
            this.picBox.Location = new System.Drawing.Point(-1, -1);
            this.picBox.Margin = new System.Windows.Forms.Padding(0);
            this.picBox.Name = "picBox";
            this.picBox.Size = new System.Drawing.Size(161, 101);
            this.picBox.TabIndex = 0;
            this.picBox.TabStop = false;
            this.picBox.MouseUp += new System.Windows.Forms.MouseEventHandler(this.WidgetButton_MouseUp);
            // 
            // lb_AppName
            // 
            this.lb_AppName.AutoSize = true;
            this.lb_AppName.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lb_AppName.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.lb_AppName.Location = new System.Drawing.Point(160, 6);
            this.lb_AppName.Name = "lb_AppName";
            this.lb_AppName.Size = new System.Drawing.Size(92, 20);
            this.lb_AppName.TabIndex = 3;
            this.lb_AppName.Text = "[App Name]";
            this.lb_AppName.MouseUp += new System.Windows.Forms.MouseEventHandler(this.WidgetButton_MouseUp);
            // 
            // lb_LongDescr
            // 
            this.lb_LongDescr.AutoEllipsis = true;
            this.lb_LongDescr.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lb_LongDescr.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.lb_LongDescr.Location = new System.Drawing.Point(160, 36);
            this.lb_LongDescr.Margin = new System.Windows.Forms.Padding(0);
            this.lb_LongDescr.Name = "lb_LongDescr";
            this.lb_LongDescr.Size = new System.Drawing.Size(207, 58);
            this.lb_LongDescr.TabIndex = 4;
            this.lb_LongDescr.Text = "[Decription]";
            this.lb_LongDescr.MouseUp += new System.Windows.Forms.MouseEventHandler(this.WidgetButton_MouseUp);
            // 
            // lb_AppNameOnPic
            // 
            this.lb_AppNameOnPic.AutoSize = true;
            this.lb_AppNameOnPic.BackColor = System.Drawing.Color.Transparent;
            this.lb_AppNameOnPic.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lb_AppNameOnPic.ForeColor = System.Drawing.Color.White;
            this.lb_AppNameOnPic.Location = new System.Drawing.Point(11, 71);
            this.lb_AppNameOnPic.Name = "lb_AppNameOnPic";
            this.lb_AppNameOnPic.Size = new System.Drawing.Size(92, 20);
            this.lb_AppNameOnPic.TabIndex = 5;
            this.lb_AppNameOnPic.Text = "[App Name]";
            this.lb_AppNameOnPic.MouseUp += new System.Windows.Forms.MouseEventHandler(this.WidgetButton_MouseUp);
            // 
            // panel2
            // 
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(160, 100);
            this.panel2.TabIndex = 6;
            // 
            // WidgetButton
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(238)))), ((int)(((byte)(238)))));
            this.Controls.Add(this.lb_AppNameOnPic);
            this.Controls.Add(this.picBox);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.lb_AppName);
            this.Controls.Add(this.lb_LongDescr);
            this.Name = "WidgetButton";
            this.Size = new System.Drawing.Size(370, 100);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.WidgetButton_MouseUp);
            ((System.ComponentModel.ISupportInitialize)(this.picBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.PictureBox picBox;
        private System.Windows.Forms.Label lb_AppName;
        private System.Windows.Forms.Label lb_LongDescr;
        private System.Windows.Forms.Label lb_AppNameOnPic;
        private System.Windows.Forms.Panel panel2;
    }
}
