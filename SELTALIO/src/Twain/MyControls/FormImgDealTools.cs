/*
 * Shows a one-row toolbar for editing images and passes each button or menu click straight to the
 * inherited ParentControl, which does the actual work. InitializeComponent builds the strip, and
 * the constructor then attaches one handler per clickable item. Every handler uses ParentControl
 * without a null check, so the host must assign it before the toolbar takes clicks. The only state
 * the class keeps is the deskew dialog, which is created on first use and reused after that.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace Twain.MyControls
{
    /// <summary>
    /// 图像处理工具
    /// </summary>
    public class FormImgDealTools : FormToolBase
    {
        /// <summary>
        /// Holds designer components for disposal; Dispose skips it while it is null.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolStrip tsImgDealTools;
        /// <summary>
        /// Public, unlike most items here, so code outside this class can reach these save, undo
        /// and redo buttons directly.
        /// </summary>
        public System.Windows.Forms.ToolStripButton tsbtnImgSave;
        public System.Windows.Forms.ToolStripButton tsbtnImgUnDo;
        public System.Windows.Forms.ToolStripButton tsbtnImgReDo;
        private System.Windows.Forms.ToolStripButton tsbtnImgToBlackWhite;
        private System.Windows.Forms.ToolStripButton tsbtnImgRotation;
        /// <summary>
        /// The three view buttons are also public for access from outside the class.
        /// </summary>
        public System.Windows.Forms.ToolStripButton tsbtnImgBigView;
        public System.Windows.Forms.ToolStripButton tsbtnImgSmallView;
        public System.Windows.Forms.ToolStripButton tsbtnImgTrueView;
        private System.Windows.Forms.ToolStripButton tsbtnClose;
        private System.Windows.Forms.ToolStripButton tsbtnImgSaveAs;
        private System.Windows.Forms.ToolStripDropDownButton tsbtnImgSize;
        private System.Windows.Forms.ToolStripMenuItem tsmibtnImgSize90;
        private System.Windows.Forms.ToolStripMenuItem tsmibtnImgSize80;
        private System.Windows.Forms.ToolStripMenuItem tsmibtnImgSize70;
        private System.Windows.Forms.ToolStripMenuItem tsmibtnImgSize60;
        private System.Windows.Forms.ToolStripMenuItem tsmibtnImgSize50;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem tsmibtnImgSize110;
        private System.Windows.Forms.ToolStripMenuItem tsmibtnImgSize150;
        /// <summary>
        /// Stays null until the deskew button is first clicked, then keeps the one dialog instance
        /// for the life of the toolbar.
        /// </summary>
        private FormImgRotation m_FormImgRotation;

        /// <summary>
        /// Only the designer container is disposed here; the deskew dialog is not part of it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposing the container only on an explicit dispose keeps the finalizer path away
            // from managed objects.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The base call must still run whether or not the container was disposed.
            base.Dispose(disposing);
        }
        /// <summary>
        /// The order of the AddRange arrays sets the left-to-right button order and the
        /// top-to-bottom drop-down order. Each image is read from resources by the key
        /// "name.Image", so renaming an item means renaming its resource too. The tooltips only
        /// show shortcut text; this class sets up no key handling for them.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormImgDealTools));
            this.tsImgDealTools = new System.Windows.Forms.ToolStrip();
            this.tsbtnImgSave = new System.Windows.Forms.ToolStripButton();
            this.tsbtnImgSaveAs = new System.Windows.Forms.ToolStripButton();
            this.tsbtnImgUnDo = new System.Windows.Forms.ToolStripButton();
            this.tsbtnImgReDo = new System.Windows.Forms.ToolStripButton();
            this.tsbtnImgBigView = new System.Windows.Forms.ToolStripButton();
            this.tsbtnImgTrueView = new System.Windows.Forms.ToolStripButton();
            this.tsbtnImgSmallView = new System.Windows.Forms.ToolStripButton();
            this.tsbtnImgToBlackWhite = new System.Windows.Forms.ToolStripButton();
            this.tsbtnImgRotation = new System.Windows.Forms.ToolStripButton();
            this.tsbtnImgSize = new System.Windows.Forms.ToolStripDropDownButton();
            this.tsmibtnImgSize90 = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmibtnImgSize80 = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmibtnImgSize70 = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmibtnImgSize60 = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmibtnImgSize50 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmibtnImgSize110 = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmibtnImgSize150 = new System.Windows.Forms.ToolStripMenuItem();
            this.tsbtnClose = new System.Windows.Forms.ToolStripButton();
            this.tsImgDealTools.SuspendLayout();
            this.SuspendLayout();
            // 
            // tsImgDealTools
            // 
            this.tsImgDealTools.Dock = System.Windows.Forms.DockStyle.None;
            this.tsImgDealTools.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tsImgDealTools.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbtnImgSave,
            this.tsbtnImgSaveAs,
            this.tsbtnImgUnDo,
            this.tsbtnImgReDo,
            this.tsbtnImgBigView,
            this.tsbtnImgTrueView,
            this.tsbtnImgSmallView,
            this.tsbtnImgToBlackWhite,
            this.tsbtnImgRotation,
            this.tsbtnImgSize,
            this.tsbtnClose});
            this.tsImgDealTools.Location = new System.Drawing.Point(0, 0);
            this.tsImgDealTools.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
            this.tsImgDealTools.Name = "tsImgDealTools";
            this.tsImgDealTools.Size = new System.Drawing.Size(595, 25);
            this.tsImgDealTools.TabIndex = 8;
            this.tsImgDealTools.Text = "toolStrip1";
            // 
            // tsbtnImgSave
            // 
            this.tsbtnImgSave.Image = ((System.Drawing.Image)(resources.GetObject("tsbtnImgSave.Image")));
            this.tsbtnImgSave.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbtnImgSave.Name = "tsbtnImgSave";
            this.tsbtnImgSave.Size = new System.Drawing.Size(49, 22);
            this.tsbtnImgSave.Text = "保存";
            this.tsbtnImgSave.ToolTipText = "Ctrl+S";
            // 
            // tsbtnImgSaveAs
            // 
            this.tsbtnImgSaveAs.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsbtnImgSaveAs.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbtnImgSaveAs.Name = "tsbtnImgSaveAs";
            this.tsbtnImgSaveAs.Size = new System.Drawing.Size(45, 22);
            this.tsbtnImgSaveAs.Text = "另存为";
            // 
            // tsbtnImgUnDo
            // 
            this.tsbtnImgUnDo.Image = ((System.Drawing.Image)(resources.GetObject("tsbtnImgUnDo.Image")));
            this.tsbtnImgUnDo.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbtnImgUnDo.Name = "tsbtnImgUnDo";
            this.tsbtnImgUnDo.Size = new System.Drawing.Size(49, 22);
            this.tsbtnImgUnDo.Text = "撤消";
            this.tsbtnImgUnDo.ToolTipText = "Ctrl+Z";
            // 
            // tsbtnImgReDo
            // 
            this.tsbtnImgReDo.Image = ((System.Drawing.Image)(resources.GetObject("tsbtnImgReDo.Image")));
            this.tsbtnImgReDo.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbtnImgReDo.Name = "tsbtnImgReDo";
            this.tsbtnImgReDo.Size = new System.Drawing.Size(49, 22);
            this.tsbtnImgReDo.Text = "恢复";
            this.tsbtnImgReDo.ToolTipText = "Ctrl+Y";
            // 
            // tsbtnImgBigView
            // 
            this.tsbtnImgBigView.Image = ((System.Drawing.Image)(resources.GetObject("tsbtnImgBigView.Image")));
            this.tsbtnImgBigView.ImageTransparentColor = System.Drawing.Color.White;
            this.tsbtnImgBigView.Name = "tsbtnImgBigView";
            this.tsbtnImgBigView.Size = new System.Drawing.Size(49, 22);
            this.tsbtnImgBigView.Text = "放大";
            this.tsbtnImgBigView.ToolTipText = "Ctrl++";
            // 
            // tsbtnImgTrueView
            // 
            this.tsbtnImgTrueView.Image = ((System.Drawing.Image)(resources.GetObject("tsbtnImgTrueView.Image")));
            this.tsbtnImgTrueView.ImageTransparentColor = System.Drawing.Color.White;
            this.tsbtnImgTrueView.Name = "tsbtnImgTrueView";
            this.tsbtnImgTrueView.Size = new System.Drawing.Size(49, 22);
            this.tsbtnImgTrueView.Text = "实际";
            // 
            // tsbtnImgSmallView
            // 
            this.tsbtnImgSmallView.Image = ((System.Drawing.Image)(resources.GetObject("tsbtnImgSmallView.Image")));
            this.tsbtnImgSmallView.ImageTransparentColor = System.Drawing.Color.White;
            this.tsbtnImgSmallView.Name = "tsbtnImgSmallView";
            this.tsbtnImgSmallView.Size = new System.Drawing.Size(49, 22);
            this.tsbtnImgSmallView.Text = "缩小";
            this.tsbtnImgSmallView.ToolTipText = "Ctrl+-";
            // 
            // tsbtnImgToBlackWhite
            // 
            this.tsbtnImgToBlackWhite.Image = ((System.Drawing.Image)(resources.GetObject("tsbtnImgToBlackWhite.Image")));
            this.tsbtnImgToBlackWhite.ImageTransparentColor = System.Drawing.Color.White;
            this.tsbtnImgToBlackWhite.Name = "tsbtnImgToBlackWhite";
            this.tsbtnImgToBlackWhite.Size = new System.Drawing.Size(49, 22);
            this.tsbtnImgToBlackWhite.Text = "黑白";
            // 
            // tsbtnImgRotation
            // 
            this.tsbtnImgRotation.Image = ((System.Drawing.Image)(resources.GetObject("tsbtnImgRotation.Image")));
            this.tsbtnImgRotation.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbtnImgRotation.Name = "tsbtnImgRotation";
            this.tsbtnImgRotation.Size = new System.Drawing.Size(49, 22);
            this.tsbtnImgRotation.Text = "纠偏";
            // 
            // tsbtnImgSize
            // 
            this.tsbtnImgSize.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmibtnImgSize90,
            this.tsmibtnImgSize80,
            this.tsmibtnImgSize70,
            this.tsmibtnImgSize60,
            this.tsmibtnImgSize50,
            this.toolStripSeparator1,
            this.tsmibtnImgSize110,
            this.tsmibtnImgSize150});
            this.tsbtnImgSize.Image = ((System.Drawing.Image)(resources.GetObject("tsbtnImgSize.Image")));
            this.tsbtnImgSize.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbtnImgSize.Name = "tsbtnImgSize";
            this.tsbtnImgSize.Size = new System.Drawing.Size(82, 22);
            this.tsbtnImgSize.Text = "图像大小";
            // 
            // tsmibtnImgSize90
            // 
            this.tsmibtnImgSize90.Name = "tsmibtnImgSize90";
            this.tsmibtnImgSize90.Size = new System.Drawing.Size(106, 22);
            this.tsmibtnImgSize90.Text = "90%(&9)";
            // 
            // tsmibtnImgSize80
            // 
            this.tsmibtnImgSize80.Name = "tsmibtnImgSize80";
            this.tsmibtnImgSize80.Size = new System.Drawing.Size(106, 22);
            this.tsmibtnImgSize80.Text = "80%(&8)";
            // 
            // tsmibtnImgSize70
            // 
            this.tsmibtnImgSize70.Name = "tsmibtnImgSize70";
            this.tsmibtnImgSize70.Size = new System.Drawing.Size(106, 22);
            this.tsmibtnImgSize70.Text = "70%(&7)";
            // 
            // tsmibtnImgSize60
            // 
            this.tsmibtnImgSize60.Name = "tsmibtnImgSize60";
            this.tsmibtnImgSize60.Size = new System.Drawing.Size(106, 22);
            this.tsmibtnImgSize60.Text = "60%(&6)";
            // 
            // tsmibtnImgSize50
            // 
            this.tsmibtnImgSize50.Name = "tsmibtnImgSize50";
            this.tsmibtnImgSize50.Size = new System.Drawing.Size(106, 22);
            this.tsmibtnImgSize50.Text = "50%(&5)";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(103, 6);
            // 
            // tsmibtnImgSize110
            // 
            this.tsmibtnImgSize110.Name = "tsmibtnImgSize110";
            this.tsmibtnImgSize110.Size = new System.Drawing.Size(106, 22);
            this.tsmibtnImgSize110.Text = "110%";
            // 
            // tsmibtnImgSize150
            // 
            this.tsmibtnImgSize150.Name = "tsmibtnImgSize150";
            this.tsmibtnImgSize150.Size = new System.Drawing.Size(106, 22);
            this.tsmibtnImgSize150.Text = "150%";
            // 
            // tsbtnClose
            // 
            this.tsbtnClose.Image = ((System.Drawing.Image)(resources.GetObject("tsbtnClose.Image")));
            this.tsbtnClose.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbtnClose.Name = "tsbtnClose";
            this.tsbtnClose.Size = new System.Drawing.Size(73, 22);
            this.tsbtnClose.Text = "退出编辑";
            // 
            // FormImgDealTools
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(593, 25);
            this.Controls.Add(this.tsImgDealTools);
            this.Name = "FormImgDealTools";
            this.Text = "图像处理工具栏";
            this.tsImgDealTools.ResumeLayout(false);
            this.tsImgDealTools.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        /// <summary>
        /// Every button and preset-size item is routed to a handler here; each handler only
        /// forwards to ParentControl, so the toolbar holds no image state of its own.
        /// </summary>
        public FormImgDealTools()
        {
            // Must come first, because the handlers below attach to item fields that stay null
            // until it has run.
            InitializeComponent();
           
            // Set after InitializeComponent so this position wins over anything the designer
            // applied, placing the toolbar just inside the host's top-left corner.
            this.Location = new System.Drawing.Point(5, 5);

            // Each item gets exactly one handler; adding a second subscription for the same item
            // would send its command to the host twice per click.
            this.tsbtnImgSave.Click += new EventHandler(tsbtnImgSave_Click);
            this.tsbtnImgSaveAs.Click += new EventHandler(tsbtnImgSaveAs_Click);
            this.tsbtnImgBigView.Click += new EventHandler(tsbtnImgBigView_Click);
            this.tsbtnImgTrueView.Click += new EventHandler(tsbtnImgTrueView_Click);
            this.tsbtnImgSmallView.Click += new EventHandler(tsbtnImgSmallView_Click);
            this.tsbtnImgUnDo.Click += new EventHandler(tsbtnImgUnDo_Click);
            this.tsbtnImgReDo.Click += new EventHandler(tsbtnImgReDo_Click);
            this.tsbtnImgToBlackWhite.Click += new EventHandler(tsbtnImgToBlackWhite_Click);
            this.tsbtnImgRotation.Click += new EventHandler(tsbtnImgRotation_Click);
            // The preset items are wired one by one. The separator and the "图像大小" drop-down button
            // itself get no handler, so opening the menu sends nothing to the host.
            this.tsmibtnImgSize110.Click += new EventHandler(tsmibtnImgSize110_Click);
            this.tsmibtnImgSize150.Click += new EventHandler(tsmibtnImgSize150_Click);
            this.tsmibtnImgSize90.Click += new EventHandler(tsmibtnImgSize90_Click);
            this.tsmibtnImgSize80.Click += new EventHandler(tsmibtnImgSize80_Click);
            this.tsmibtnImgSize70.Click += new EventHandler(tsmibtnImgSize70_Click);
            this.tsmibtnImgSize60.Click += new EventHandler(tsmibtnImgSize60_Click);
            this.tsmibtnImgSize50.Click += new EventHandler(tsmibtnImgSize50_Click);



            // The exit button is wired last; its handler is the only one that passes an argument
            // other than a size percentage.
            this.tsbtnClose.Click += new EventHandler(tsbtnClose_Click);
        }
         /// <summary>
        /// 退出编辑状态
        /// </summary>
        private void tsbtnClose_Click(Object sender, EventArgs e)
        {
            // Passing true to Close is how this toolbar leaves edit mode; the toolbar itself is
            // not closed here.
            this.ParentControl.Close(true);
        }

        /// <summary>
        /// Save and Save As differ only in the host method they call; any file handling belongs to
        /// ParentControl.
        /// </summary>
        private void tsbtnImgSave_Click(Object sender, EventArgs e)
        {
            this.ParentControl.ImgSave();
        }
        private void tsbtnImgSaveAs_Click(Object sender, EventArgs e)
        {
            this.ParentControl.ImgSaveAs();
        }

        /// <summary>
        /// Zoom in, actual size and zoom out change only the view; the size presets below change
        /// the image itself.
        /// </summary>
        private void tsbtnImgBigView_Click(Object sender, EventArgs e)
        {
            this.ParentControl.ImgBigView();
        }
        private void tsbtnImgTrueView_Click(Object sender, EventArgs e)
        {
            this.ParentControl.ImgTrueView();
        }
        private void tsbtnImgSmallView_Click(Object sender, EventArgs e)
        {
            this.ParentControl.ImgSmallView();
        }

        /// <summary>
        /// Undo and redo depend on the history kept by ParentControl; the toolbar never checks
        /// whether a step exists.
        /// </summary>
        private void tsbtnImgUnDo_Click(Object sender, EventArgs e)
        {
            this.ParentControl.ImgUnDo();
        }
        private void tsbtnImgReDo_Click(Object sender, EventArgs e)
        {
            this.ParentControl.ImgReDo();
        }


        /// <summary>
        /// The black-and-white command takes no argument, so any threshold or mode is chosen by
        /// ParentControl.
        /// </summary>
        private void tsbtnImgToBlackWhite_Click(Object sender, EventArgs e)
        {
            this.ParentControl.ImgToBlackWhite();
        }

        /// <summary>
        /// 纠偏
        /// </summary>
        private void tsbtnImgRotation_Click(Object sender, EventArgs e)
        {
            // The deskew dialog is created lazily on the first click and then kept in this field,
            // so later clicks reuse the same window and whatever state it holds instead of opening
            // a second one.
            if (this.m_FormImgRotation == null)
            {
                this.m_FormImgRotation = new FormImgRotation();
                // The dialog is parented to the hosting control rather than to this toolbar, so it
                // belongs to the image view it acts on.
                this.m_FormImgRotation.Parent = this.ParentControl;
                // Show is called only on creation; later clicks go through the visibility check
                // below instead.
                this.m_FormImgRotation.Show();
            }
            // On later clicks the dialog may only have been hidden; making it visible again brings
            // back the same instance.
            if (!this.m_FormImgRotation.Visible)
            {
                // If the dialog is already visible, nothing happens, so clicking again does not
                // reopen or reset it.
                this.m_FormImgRotation.Visible = true;
            }
        }




        /// <summary>
        /// Each preset item passes a percentage, where 100 means the current size: 110 and 150
        /// enlarge, while 90 down to 50 shrink. For example, 50 on a 2000×1000 image asks for about
        /// 1000×500.
        /// </summary>
        private void tsmibtnImgSize110_Click(Object sender, EventArgs e)
        {
            this.ParentControl.ImgSetSizeByPercent(110);
        }
        private void tsmibtnImgSize150_Click(Object sender, EventArgs e)
        {
            this.ParentControl.ImgSetSizeByPercent(150);
        }
        
        
        
        /// <summary>
        /// The shrinking presets follow in the same descending order as the menu. Each one differs
        /// from the others only in the constant it passes.
        /// </summary>
        private void tsmibtnImgSize90_Click(Object sender, EventArgs e)
        {
            this.ParentControl.ImgSetSizeByPercent(90);
        }
        private void tsmibtnImgSize80_Click(Object sender, EventArgs e)
        {
            this.ParentControl.ImgSetSizeByPercent(80);
        }
        private void tsmibtnImgSize70_Click(Object sender, EventArgs e)
        {
            this.ParentControl.ImgSetSizeByPercent(70);
        }
        private void tsmibtnImgSize60_Click(Object sender, EventArgs e)
        {
            this.ParentControl.ImgSetSizeByPercent(60);
        }
        private void tsmibtnImgSize50_Click(Object sender, EventArgs e)
        {
            // 50 is the smallest preset. No value outside 50–150 can come from this toolbar.
            this.ParentControl.ImgSetSizeByPercent(50);
        }



    }
}
