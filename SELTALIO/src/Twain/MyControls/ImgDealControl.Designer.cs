namespace Twain.MyControls
{
    partial class ImgDealControl
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            // Bitmaps and history temp files are not released here; Close or Init releases them
            // through ClosePic.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Item enabled states and the show/hide text are set on each right-click in
        /// m_pbImg_MouseUp before the menu opens.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImgDealControl));
            this.cmsImgTools = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiShowHideTools = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiImgClearWhite = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiImgClearWhiteUnSelect = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiImgSelectAll = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiImgCancelSelect = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiImgCopy = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiImgCut = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiImgPaste = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiImgOnlySelect = new System.Windows.Forms.ToolStripMenuItem();
            this.cmsImgTools.SuspendLayout();
            this.SuspendLayout();
            // 
            // cmsImgTools
            // 
            this.cmsImgTools.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiShowHideTools,
            this.tsmiImgClearWhite,
            this.tsmiImgClearWhiteUnSelect,
            this.tsmiImgSelectAll,
            this.tsmiImgCancelSelect,
            this.tsmiImgOnlySelect,
            this.toolStripMenuItem1,
            this.tsmiImgCopy,
            this.tsmiImgCut,
            this.tsmiImgPaste});
            this.cmsImgTools.Name = "cmsImgTools";
            this.cmsImgTools.Size = new System.Drawing.Size(167, 230);
            // 
            // tsmiShowHideTools
            // 
            this.tsmiShowHideTools.Image = ((System.Drawing.Image)(resources.GetObject("tsmiShowHideTools.Image")));
            this.tsmiShowHideTools.Name = "tsmiShowHideTools";
            this.tsmiShowHideTools.Size = new System.Drawing.Size(166, 22);
            this.tsmiShowHideTools.Text = "显示工具栏";
            this.tsmiShowHideTools.Click += new System.EventHandler(this.tsmiShowHideTools_Click);
            // 
            // tsmiImgClearWhite
            // 
            this.tsmiImgClearWhite.Name = "tsmiImgClearWhite";
            this.tsmiImgClearWhite.Size = new System.Drawing.Size(166, 22);
            this.tsmiImgClearWhite.Text = "移除";
            this.tsmiImgClearWhite.ToolTipText = "Delete";
            this.tsmiImgClearWhite.Click += new System.EventHandler(this.tsmiImgClearWhite_Click);
            // 
            // tsmiImgClearWhiteUnSelect
            // 
            this.tsmiImgClearWhiteUnSelect.Name = "tsmiImgClearWhiteUnSelect";
            this.tsmiImgClearWhiteUnSelect.Size = new System.Drawing.Size(166, 22);
            this.tsmiImgClearWhiteUnSelect.Text = "除选择外全部移除";
            this.tsmiImgClearWhiteUnSelect.Click += new System.EventHandler(this.tsmiImgClearWhiteUnSelect_Click);
            // 
            // tsmiImgSelectAll
            // 
            this.tsmiImgSelectAll.Name = "tsmiImgSelectAll";
            this.tsmiImgSelectAll.Size = new System.Drawing.Size(166, 22);
            this.tsmiImgSelectAll.Text = "全选";
            this.tsmiImgSelectAll.ToolTipText = "Ctrl+A";
            this.tsmiImgSelectAll.Click += new System.EventHandler(this.tsmiImgSelectAll_Click);
            // 
            // tsmiImgCancelSelect
            // 
            this.tsmiImgCancelSelect.Name = "tsmiImgCancelSelect";
            this.tsmiImgCancelSelect.Size = new System.Drawing.Size(166, 22);
            this.tsmiImgCancelSelect.Text = "取消选择";
            this.tsmiImgCancelSelect.Click += new System.EventHandler(this.tsmiImgCancelSelect_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(163, 6);
            // 
            // tsmiImgCopy
            // 
            this.tsmiImgCopy.Image = ((System.Drawing.Image)(resources.GetObject("tsmiImgCopy.Image")));
            this.tsmiImgCopy.Name = "tsmiImgCopy";
            this.tsmiImgCopy.Size = new System.Drawing.Size(166, 22);
            this.tsmiImgCopy.Text = "复制";
            this.tsmiImgCopy.ToolTipText = "Ctrl+C";
            this.tsmiImgCopy.Click += new System.EventHandler(this.tsmiImgCopy_Click);
            // 
            // tsmiImgCut
            // 
            this.tsmiImgCut.Image = ((System.Drawing.Image)(resources.GetObject("tsmiImgCut.Image")));
            this.tsmiImgCut.Name = "tsmiImgCut";
            this.tsmiImgCut.Size = new System.Drawing.Size(166, 22);
            this.tsmiImgCut.Text = "剪切";
            this.tsmiImgCut.ToolTipText = "Ctrl+X";
            this.tsmiImgCut.Click += new System.EventHandler(this.tsmiImgCut_Click);
            // 
            // tsmiImgPaste
            // 
            this.tsmiImgPaste.Image = ((System.Drawing.Image)(resources.GetObject("tsmiImgPaste.Image")));
            this.tsmiImgPaste.Name = "tsmiImgPaste";
            this.tsmiImgPaste.Size = new System.Drawing.Size(166, 22);
            this.tsmiImgPaste.Text = "粘贴";
            this.tsmiImgPaste.ToolTipText = "Ctrl+V";
            this.tsmiImgPaste.Click += new System.EventHandler(this.tsmiImgPaste_Click);
            // 
            // tsmiImgOnlySelect
            // 
            this.tsmiImgOnlySelect.Name = "tsmiImgOnlySelect";
            this.tsmiImgOnlySelect.Size = new System.Drawing.Size(166, 22);
            this.tsmiImgOnlySelect.Text = "仅保留选择部分";
            this.tsmiImgOnlySelect.Click += new System.EventHandler(this.tsmiImgOnlySelect_Click);
            // 
            // ImgDealControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "ImgDealControl";
            this.Size = new System.Drawing.Size(574, 306);
            this.cmsImgTools.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.ContextMenuStrip cmsImgTools;
        private System.Windows.Forms.ToolStripMenuItem tsmiShowHideTools;
        private System.Windows.Forms.ToolStripMenuItem tsmiImgClearWhite;
        private System.Windows.Forms.ToolStripMenuItem tsmiImgClearWhiteUnSelect;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem tsmiImgCopy;
        private System.Windows.Forms.ToolStripMenuItem tsmiImgCut;
        private System.Windows.Forms.ToolStripMenuItem tsmiImgPaste;
        private System.Windows.Forms.ToolStripMenuItem tsmiImgSelectAll;
        private System.Windows.Forms.ToolStripMenuItem tsmiImgCancelSelect;
        private System.Windows.Forms.ToolStripMenuItem tsmiImgOnlySelect;
    }
}
