namespace DorsaVo.BaseCom.Control
{
    partial class UsbCamera3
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
            this.panel1 = new AForge.Controls.VideoSourcePlayer();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)));
            this.panel1.Location = new System.Drawing.Point(1, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(242, 170);
            this.panel1.TabIndex = 1;
            this.panel1.Text = "videoSourcePlayer1";
            this.panel1.VideoSource = null;
            // 
            // UsbCamera3
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.Controls.Add(this.panel1);
            this.Name = "UsbCamera3";
            this.Size = new System.Drawing.Size(245, 170);
            this.ResumeLayout(false);
        }

        private AForge.Controls.VideoSourcePlayer panel1;
    }
}
