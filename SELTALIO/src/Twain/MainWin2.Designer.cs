namespace Twain
{
    partial class MainWin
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
        #region Windows 窗体设计器生成的代码

        private System.Windows.Forms.MenuStrip menuMain;
        private System.Windows.Forms.SplitContainer splitMainContainer;
        private System.Windows.Forms.TreeView tvCatalog;
        private System.Windows.Forms.ContextMenuStrip cmsP;
        private System.Windows.Forms.ToolStripMenuItem tsmiCmsPInsertP;
        private System.Windows.Forms.ToolStripMenuItem tsmiCmsPScanP;
        private System.Windows.Forms.ToolStripMenuItem tsmiCmsPEditPic;
        private System.Windows.Forms.ToolStripMenuItem menuScan;
        private System.Windows.Forms.ToolStripMenuItem tsmiMenuScanChoose;
        private System.Windows.Forms.ToolStripMenuItem tsmiMenuScanSet;
        private System.Windows.Forms.ToolStripMenuItem menuPic;
        private System.Windows.Forms.ToolStripMenuItem tsmiMenuPicRotate90;
        private System.Windows.Forms.ToolStripMenuItem tsmiMenuPicRotate180;
        private System.Windows.Forms.ToolStripMenuItem tsmiMenuPicRotate270;
        private System.Windows.Forms.ToolStripMenuItem tsmiCmsPDeletePic;
        private System.Windows.Forms.ToolStripMenuItem menuDeal;
        private System.Windows.Forms.ContextMenuStrip cmsD;
        private System.Windows.Forms.ToolStripMenuItem tsmiCmsDAddP;
        private System.Windows.Forms.ToolStripMenuItem tsmiCmsDClearP;
        private System.Windows.Forms.ToolStripMenuItem tsmiMenuDealSave;
        private System.Windows.Forms.ToolStripMenuItem tsmiMenuDealExit;
        private System.Windows.Forms.ToolStripMenuItem tsmiCmsDScan;
        private System.Windows.Forms.ToolStripMenuItem tsmiCmsPDeletePage;
        private System.Windows.Forms.ToolStripMenuItem tsmiCmsPImportImg;

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainWin));
            this.menuMain = new System.Windows.Forms.MenuStrip();
            this.menuDeal = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiMenuDealSave = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiMenuDealExit = new System.Windows.Forms.ToolStripMenuItem();
            this.menuPic = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiMenuPicRotate90 = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiMenuPicRotate180 = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiMenuPicRotate270 = new System.Windows.Forms.ToolStripMenuItem();
            this.menuScan = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiMenuScanChoose = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiMenuScanSet = new System.Windows.Forms.ToolStripMenuItem();
            this.splitMainContainer = new System.Windows.Forms.SplitContainer();
            this.tvCatalog = new System.Windows.Forms.TreeView();
            this.cmsP = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiCmsPScanP = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiCmsPInsertP = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiCmsPDeletePage = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiCmsPImportImg = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiCmsPEditPic = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiCmsPDeletePic = new System.Windows.Forms.ToolStripMenuItem();
            this.cmsD = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiCmsDScan = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiCmsDAddP = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiCmsDClearP = new System.Windows.Forms.ToolStripMenuItem();
            this.menuMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitMainContainer)).BeginInit();
            this.splitMainContainer.Panel1.SuspendLayout();
            this.splitMainContainer.SuspendLayout();
            this.cmsP.SuspendLayout();
            this.cmsD.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuMain
            // 
            this.menuMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuDeal,
            this.menuPic,
            this.menuScan});
            this.menuMain.Location = new System.Drawing.Point(0, 0);
            this.menuMain.Name = "menuMain";
            this.menuMain.Size = new System.Drawing.Size(919, 24);
            this.menuMain.TabIndex = 0;
            this.menuMain.Text = "menuStrip1";
            // 
            // menuDeal
            // 
            this.menuDeal.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiMenuDealSave,
            this.tsmiMenuDealExit});
            this.menuDeal.Name = "menuDeal";
            this.menuDeal.Size = new System.Drawing.Size(59, 20);
            this.menuDeal.Text = "操作(&F)";
            // 
            // tsmiMenuDealSave
            // 
            this.tsmiMenuDealSave.Name = "tsmiMenuDealSave";
            this.tsmiMenuDealSave.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S)));
            this.tsmiMenuDealSave.Size = new System.Drawing.Size(207, 22);
            this.tsmiMenuDealSave.Text = "保存（完成扫描）";
            // 
            // tsmiMenuDealExit
            // 
            this.tsmiMenuDealExit.Name = "tsmiMenuDealExit";
            this.tsmiMenuDealExit.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Q)));
            this.tsmiMenuDealExit.Size = new System.Drawing.Size(207, 22);
            this.tsmiMenuDealExit.Text = "退出";
            // 
            // menuPic
            // 
            this.menuPic.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiMenuPicRotate90,
            this.tsmiMenuPicRotate180,
            this.tsmiMenuPicRotate270});
            this.menuPic.Name = "menuPic";
            this.menuPic.Size = new System.Drawing.Size(83, 20);
            this.menuPic.Text = "图像编辑(&E)";
            // 
            // tsmiMenuPicRotate90
            // 
            this.tsmiMenuPicRotate90.Name = "tsmiMenuPicRotate90";
            this.tsmiMenuPicRotate90.Size = new System.Drawing.Size(152, 22);
            this.tsmiMenuPicRotate90.Text = "右旋转90度(&R)";
            // 
            // tsmiMenuPicRotate180
            // 
            this.tsmiMenuPicRotate180.Name = "tsmiMenuPicRotate180";
            this.tsmiMenuPicRotate180.Size = new System.Drawing.Size(152, 22);
            this.tsmiMenuPicRotate180.Text = "旋转180度(&D)";
            // 
            // tsmiMenuPicRotate270
            // 
            this.tsmiMenuPicRotate270.Name = "tsmiMenuPicRotate270";
            this.tsmiMenuPicRotate270.Size = new System.Drawing.Size(152, 22);
            this.tsmiMenuPicRotate270.Text = "左旋转90度(&L)";
            // 
            // menuScan
            // 
            this.menuScan.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiMenuScanChoose,
            this.tsmiMenuScanSet});
            this.menuScan.Name = "menuScan";
            this.menuScan.Size = new System.Drawing.Size(59, 20);
            this.menuScan.Text = "扫描(&S)";
            // 
            // tsmiMenuScanChoose
            // 
            this.tsmiMenuScanChoose.Name = "tsmiMenuScanChoose";
            this.tsmiMenuScanChoose.Size = new System.Drawing.Size(136, 22);
            this.tsmiMenuScanChoose.Text = "设备选择(&C)";
            // 
            // tsmiMenuScanSet
            // 
            this.tsmiMenuScanSet.Name = "tsmiMenuScanSet";
            this.tsmiMenuScanSet.Size = new System.Drawing.Size(136, 22);
            this.tsmiMenuScanSet.Text = "扫描设置(&S)";
            // 
            // splitMainContainer
            // 
            this.splitMainContainer.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.splitMainContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitMainContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitMainContainer.Location = new System.Drawing.Point(0, 24);
            this.splitMainContainer.Name = "splitMainContainer";
            // 
            // splitMainContainer.Panel1
            // 
            this.splitMainContainer.Panel1.Controls.Add(this.tvCatalog);
            this.splitMainContainer.Size = new System.Drawing.Size(919, 505);
            this.splitMainContainer.SplitterDistance = 250;
            this.splitMainContainer.SplitterWidth = 2;
            this.splitMainContainer.TabIndex = 1;
            // 
            // tvCatalog
            // 
            this.tvCatalog.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvCatalog.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.tvCatalog.ItemHeight = 22;
            this.tvCatalog.Location = new System.Drawing.Point(0, 0);
            this.tvCatalog.Name = "tvCatalog";
            this.tvCatalog.Size = new System.Drawing.Size(246, 501);
            this.tvCatalog.TabIndex = 0;
            // 
            // cmsP
            // 
            this.cmsP.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiCmsPScanP,
            this.tsmiCmsPInsertP,
            this.tsmiCmsPDeletePage,
            this.tsmiCmsPImportImg,
            this.tsmiCmsPEditPic,
            this.tsmiCmsPDeletePic});
            this.cmsP.Name = "cmsP";
            this.cmsP.Size = new System.Drawing.Size(149, 136);
            // 
            // tsmiCmsPScanP
            // 
            this.tsmiCmsPScanP.Name = "tsmiCmsPScanP";
            this.tsmiCmsPScanP.Size = new System.Drawing.Size(148, 22);
            this.tsmiCmsPScanP.Text = "扫描(&S)";
            // 
            // tsmiCmsPInsertP
            // 
            this.tsmiCmsPInsertP.Name = "tsmiCmsPInsertP";
            this.tsmiCmsPInsertP.Size = new System.Drawing.Size(148, 22);
            this.tsmiCmsPInsertP.Text = "插入空白页(&I)";
            // 
            // tsmiCmsPDeletePage
            // 
            this.tsmiCmsPDeletePage.Name = "tsmiCmsPDeletePage";
            this.tsmiCmsPDeletePage.Size = new System.Drawing.Size(148, 22);
            this.tsmiCmsPDeletePage.Text = "删除页(&D)";
            // 
            // tsmiCmsPImportImg
            // 
            this.tsmiCmsPImportImg.Name = "tsmiCmsPImportImg";
            this.tsmiCmsPImportImg.Size = new System.Drawing.Size(148, 22);
            this.tsmiCmsPImportImg.Text = "导入图像(&P)";
            // 
            // tsmiCmsPEditPic
            // 
            this.tsmiCmsPEditPic.Name = "tsmiCmsPEditPic";
            this.tsmiCmsPEditPic.Size = new System.Drawing.Size(148, 22);
            this.tsmiCmsPEditPic.Text = "编辑图像(&E)";
            this.tsmiCmsPEditPic.Visible = false;
            // 
            // tsmiCmsPDeletePic
            // 
            this.tsmiCmsPDeletePic.Name = "tsmiCmsPDeletePic";
            this.tsmiCmsPDeletePic.Size = new System.Drawing.Size(148, 22);
            this.tsmiCmsPDeletePic.Text = "删除图像(&R)";
            // 
            // cmsD
            // 
            this.cmsD.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiCmsDScan,
            this.tsmiCmsDAddP,
            this.tsmiCmsDClearP});
            this.cmsD.Name = "cmsP";
            this.cmsD.Size = new System.Drawing.Size(149, 70);
            // 
            // tsmiCmsDScan
            // 
            this.tsmiCmsDScan.Name = "tsmiCmsDScan";
            this.tsmiCmsDScan.Size = new System.Drawing.Size(148, 22);
            this.tsmiCmsDScan.Text = "顺序扫描(&S)";
            // 
            // tsmiCmsDAddP
            // 
            this.tsmiCmsDAddP.Name = "tsmiCmsDAddP";
            this.tsmiCmsDAddP.Size = new System.Drawing.Size(148, 22);
            this.tsmiCmsDAddP.Text = "添加空白页(&A)";
            // 
            // tsmiCmsDClearP
            // 
            this.tsmiCmsDClearP.Name = "tsmiCmsDClearP";
            this.tsmiCmsDClearP.Size = new System.Drawing.Size(148, 22);
            this.tsmiCmsDClearP.Text = "清除列表(&C)";
            // 
            // MainWin
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(919, 529);
            this.Controls.Add(this.splitMainContainer);
            this.Controls.Add(this.menuMain);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuMain;
            this.Name = "MainWin";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "扫描处理系统";
            this.menuMain.ResumeLayout(false);
            this.menuMain.PerformLayout();
            this.splitMainContainer.Panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitMainContainer)).EndInit();
            this.splitMainContainer.ResumeLayout(false);
            this.cmsP.ResumeLayout(false);
            this.cmsD.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
