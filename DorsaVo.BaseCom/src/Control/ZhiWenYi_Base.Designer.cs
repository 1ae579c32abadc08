namespace DorsaVo.BaseCom.Control
{
    partial class ZhiWenYi_Base
    {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.picZEImg = new System.Windows.Forms.PictureBox();
            this.labStatus = new System.Windows.Forms.Label();
            this.gbZWY = new System.Windows.Forms.GroupBox();
            this.labGetStatus = new System.Windows.Forms.Label();
            this.btnCloseSB = new System.Windows.Forms.Button();
            this.btnCancleValue = new System.Windows.Forms.Button();
            this.btnReConnect = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.picZEImg)).BeginInit();
            this.gbZWY.SuspendLayout();
            this.SuspendLayout();
            // 
            // picZEImg
            // 
            this.picZEImg.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.picZEImg.Location = new System.Drawing.Point(15, 20);
            this.picZEImg.Name = "picZEImg";
            this.picZEImg.Size = new System.Drawing.Size(120, 145);
            this.picZEImg.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picZEImg.TabIndex = 0;
            this.picZEImg.TabStop = false;
            // 
            // labStatus
            // 
            this.labStatus.AutoSize = true;
            this.labStatus.Location = new System.Drawing.Point(63, 84);
            this.labStatus.Name = "labStatus";
            this.labStatus.Size = new System.Drawing.Size(0, 12);
            this.labStatus.TabIndex = 2;
            // 
            // gbZWY
            // 
            this.gbZWY.Controls.Add(this.labGetStatus);
            this.gbZWY.Controls.Add(this.btnCloseSB);
            this.gbZWY.Controls.Add(this.btnCancleValue);
            this.gbZWY.Controls.Add(this.btnReConnect);
            this.gbZWY.Controls.Add(this.picZEImg);
            this.gbZWY.Location = new System.Drawing.Point(3, 3);
            this.gbZWY.Name = "gbZWY";
            this.gbZWY.Size = new System.Drawing.Size(233, 181);
            this.gbZWY.TabIndex = 3;
            this.gbZWY.TabStop = false;
            this.gbZWY.Text = "groupBox1";
            // 
            // labGetStatus
            // 
            this.labGetStatus.AutoSize = true;
            this.labGetStatus.Location = new System.Drawing.Point(145, 117);
            this.labGetStatus.Name = "labGetStatus";
            this.labGetStatus.Size = new System.Drawing.Size(41, 12);
            this.labGetStatus.TabIndex = 10;
            this.labGetStatus.Text = "已获取";
            // 
            // btnCloseSB
            // 
            this.btnCloseSB.Location = new System.Drawing.Point(141, 49);
            this.btnCloseSB.Name = "btnCloseSB";
            this.btnCloseSB.Size = new System.Drawing.Size(75, 23);
            this.btnCloseSB.TabIndex = 9;
            this.btnCloseSB.Text = "关闭连接";
            this.btnCloseSB.UseVisualStyleBackColor = true;
            this.btnCloseSB.Click += new System.EventHandler(this.btnCloseSB_Click);
            // 
            // btnCancleValue
            // 
            this.btnCancleValue.Location = new System.Drawing.Point(141, 138);
            this.btnCancleValue.Name = "btnCancleValue";
            this.btnCancleValue.Size = new System.Drawing.Size(75, 23);
            this.btnCancleValue.TabIndex = 8;
            this.btnCancleValue.Text = "取消";
            this.btnCancleValue.UseVisualStyleBackColor = true;
            this.btnCancleValue.Click += new System.EventHandler(this.btnCancleValue_Click);
            // 
            // btnReConnect
            // 
            this.btnReConnect.Location = new System.Drawing.Point(141, 20);
            this.btnReConnect.Name = "btnReConnect";
            this.btnReConnect.Size = new System.Drawing.Size(75, 23);
            this.btnReConnect.TabIndex = 6;
            this.btnReConnect.Text = "重新连接";
            this.btnReConnect.UseVisualStyleBackColor = true;
            this.btnReConnect.Click += new System.EventHandler(this.btnReConnect_Click);
            // 
            // ZhiWenYi_Base
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labStatus);
            this.Controls.Add(this.gbZWY);
            this.Name = "ZhiWenYi_Base";
            this.Size = new System.Drawing.Size(239, 187);
            ((System.ComponentModel.ISupportInitialize)(this.picZEImg)).EndInit();
            this.gbZWY.ResumeLayout(false);
            this.gbZWY.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.PictureBox picZEImg;
        private System.Windows.Forms.Label labStatus;
        private System.Windows.Forms.GroupBox gbZWY;
        private System.Windows.Forms.Button btnCloseSB;
        private System.Windows.Forms.Button btnCancleValue;
        private System.Windows.Forms.Button btnReConnect;
        private System.Windows.Forms.Label labGetStatus;

    }
}
