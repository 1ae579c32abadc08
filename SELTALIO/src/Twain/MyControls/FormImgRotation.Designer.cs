namespace Twain.MyControls
{
    partial class FormImgRotation
    {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.PictureBox pbRoImg;
        private System.Windows.Forms.TextBox txtSin;
        private System.Windows.Forms.Button btnOK;
        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.pbRoImg = new System.Windows.Forms.PictureBox();
            this.txtSin = new System.Windows.Forms.TextBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pbRoImg)).BeginInit();
            this.SuspendLayout();
            // 
            // pbRoImg
            // 
            this.pbRoImg.Location = new System.Drawing.Point(9, 10);
            this.pbRoImg.Name = "pbRoImg";
            this.pbRoImg.Size = new System.Drawing.Size(160, 160);
            this.pbRoImg.TabIndex = 1;
            this.pbRoImg.TabStop = false;
            // 
            // txtSin
            // 
            this.txtSin.Location = new System.Drawing.Point(17, 176);
            this.txtSin.MaxLength = 3;
            this.txtSin.Name = "txtSin";
            this.txtSin.Size = new System.Drawing.Size(48, 21);
            this.txtSin.TabIndex = 2;
            this.txtSin.Text = "0";
            // 
            // btnOK
            // 
            this.btnOK.Enabled = false;
            this.btnOK.Location = new System.Drawing.Point(90, 176);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(65, 23);
            this.btnOK.TabIndex = 3;
            this.btnOK.Text = "确定";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(71, 181);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(17, 12);
            this.label1.TabIndex = 4;
            this.label1.Text = "度";
            // 
            // FormImgRotation
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(177, 206);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.txtSin);
            this.Controls.Add(this.pbRoImg);
            this.Name = "FormImgRotation";
            this.Text = "旋转纠偏";
            ((System.ComponentModel.ISupportInitialize)(this.pbRoImg)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.Label label1;
    }
}
