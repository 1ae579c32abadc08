/*
 * Shows a two-level tree: the root nodes are the documents in DocumentList, and their children are
 * pages whose Tag is a PClass. The right pane hosts an ImgDealControl that views the selected
 * page's image, and a Twain control acquires scans. On Load, events are wired and the tree is
 * built from each document's "pages" and "local_ids" values. Before a scan starts, the page
 * indexes that should receive images are queued in ScanPIndexes; each transferred image fills the
 * next queued page, or is appended as a new page once the queue is used up. Saving checks the
 * required pages, saves each page's file, writes the page ids back into "local_ids", sets
 * IsComplete and closes the form.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DorsaVo.BaseCom.Model;
using DorsaVo.BaseCom.Util;

namespace Twain
{
    public partial class MainWin : Form
    {
        /// <summary>
        /// Read only when Load runs, so it must be assigned before the form is shown; item i of
        /// this list must stay paired with root node i of tvCatalog, which DoComplete relies on.
        /// </summary>
        public List<BaseDataModel> DocumentList;
        /// <summary>
        /// Becomes true only when Save passes DoComplete; closing the form any other way leaves it
        /// false.
        /// </summary>
        public bool IsComplete = false;
        /// <summary>
        /// Created in InitFormEvent during Load, not in the constructor.
        /// </summary>
        private Twain.MyControls.ImgDealControl imgDealControl;
        private Twain.MyControls.Twain twain;
        public MainWin()
        {
            InitializeComponent();
            // All event wiring and tree building wait for Load, because InitFormShow reads
            // DocumentList.
            this.Load += MainWin_Load;
        }

        void MainWin_Load(object sender, EventArgs e)
        {
            InitFormEvent();
            InitFormShow();
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            // Closes the image pane before the normal closing logic runs.
            imgDealControl.Close(false);
            base.OnClosing(e);
        }

        /// <summary>
        /// The menu and tree handlers are wired first; then the image pane is docked in Panel2, and
        /// the Twain control is added to the form so it can raise OnTransferImg.
        /// </summary>
        private void InitFormEvent()
        {
            InitMainMenuEvent();
            InitCatalogEvent();
           
            this.imgDealControl = new Twain.MyControls.ImgDealControl();
            this.splitMainContainer.Panel2.Controls.Add(this.imgDealControl);
            imgDealControl.Dock = DockStyle.Fill;
            imgDealControl.OnImgClosed += imgDealControl_OnImgClosed;
            imgDealControl.OnImgLoading += imgDealControl_OnImgLoading;

            this.twain = new MyControls.Twain();
            this.Controls.Add(this.twain);
            twain.OnTransferImg += twain_OnTransferImg;

            // KeyPreview lets MainWin_KeyDown see Delete presses while the tree has focus.
            this.KeyPreview = true;
            this.KeyDown += MainWin_KeyDown;
        }

        /// <summary>
        /// Builds one root node per document. Example: pages "1,2*,3" with local_ids "id1,id2"
        /// gives locked pages "1", "2(*)" and "3" with ids id1, id2 and an empty id. The document
        /// is shown as "name(*)" in red.
        /// </summary>
        private void InitFormShow()
        {
            for (int i = 0; i < DocumentList.Count; i++)
            {
                BaseDataModel doc = DocumentList[i];
                TreeNode tnD = new TreeNode();
                tnD.Tag = doc;
                tnD.Text = doc.GetValueStr("name");
                string s_pages = doc.GetValueStr("pages").Trim();
                string s_local_ids = doc.GetValueStr("local_ids").Trim();
                // A document is flagged as needed when its pages value is exactly "n", or, further
                // down, when any page entry contains "*".
                bool isNec = (s_pages == "n");
                if (s_pages != "" && s_pages !="n")
                {
                    string[] pages = s_pages.Split(new char[] { ',' });
                    string[] local_ids = s_local_ids.Split(new char[] { ',' });
                    for (int j = 0; j < pages.Length; j++)
                    {
                        string pageText = pages[j];
                        if (pageText.Contains("*"))
                        {
                            isNec = true;
                            pageText = pageText.Replace("*", "");
                            pageText = pageText + "(*)";
                        }
                        TreeNode tnP = new TreeNode();
                        // When local_ids is shorter than pages, the extra pages get an empty id.
                        // These pages are locked, so PDeleteP will not remove them.
                        SELTALIO.Win.twain.PClass p = new SELTALIO.Win.twain.PClass(local_ids.Length > j ? local_ids[j] : "");
                        p.sortnum = j + 1;
                        p.name = pageText;
                        p.islock = true;
                        tnP.Text = p.name;
                        tnP.Tag = p;
                        tnP.ForeColor = p.isexist ? System.Drawing.Color.DarkBlue : System.Drawing.Color.DarkGray;
                        tnD.Nodes.Add(tnP);
                    }
                }
                else if (s_local_ids != "")
                {
                    // With no page list, one unlocked node is made per stored id, and the node
                    // text comes from the PClass name.
                    string[] local_ids = s_local_ids.Split(new char[] { ',' });
                    for (int j = 0; j < local_ids.Length; j++)
                    {
                        TreeNode tnP = new TreeNode();
                        SELTALIO.Win.twain.PClass p = new SELTALIO.Win.twain.PClass(local_ids[j]);
                        p.sortnum = j + 1;
                        tnP.Text = p.name;
                        tnP.Tag = p;
                        tnP.ForeColor = p.isexist ? System.Drawing.Color.DarkBlue : System.Drawing.Color.DarkGray;
                        tnD.Nodes.Add(tnP);
                    }
                }
                if (isNec)
                {
                    tnD.Text = tnD.Text + "(*)";
                    tnD.ForeColor = System.Drawing.Color.Red;
                }
                tvCatalog.Nodes.Add(tnD);
            }
            tvCatalog.ExpandAll();
            // Image editing stays disabled until the image pane reports that an image is loading.
            menuPic.Enabled = false;
        }

        void imgDealControl_OnImgLoading()
        {
            menuPic.Enabled = true;
        }

        void imgDealControl_OnImgClosed()
        {
            menuPic.Enabled = false;
        }

        /// <summary>
        /// Delete, or the keypad Decimal key, removes the selected page node (level 1) only while
        /// the tree has focus; locked pages are left alone by PDeleteP.
        /// </summary>
        void MainWin_KeyDown(object sender, KeyEventArgs e)
        {
            if (tvCatalog.Focused)
            {
                TreeNode tnNow = tvCatalog.SelectedNode;
                if (tnNow == null)
                {
                    return;
                }
                int level = tnNow.Level;
                if (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Decimal)
                {
                    if (level == 1)
                    {
                        PDeleteP();
                    }
                }
            }
        }

        /// <summary>
        /// Works in two passes. The first pass only validates and can return false without changing
        /// anything. The second pass saves each page file and rewrites "local_ids". Example: a
        /// document whose pages are "1,2*" and whose second page has no image fails with a message
        /// naming that page.
        /// </summary>
        private bool DoComplete()
        {
            bool hasNonSingle = false;
            int haveNum = 0;
            for (int i = 0; i < DocumentList.Count; i++)
            {
                BaseDataModel doc = DocumentList[i];
                string capPath = doc.GetValueStr("name");
                TreeNode tnD = tvCatalog.Nodes[i];
                string s_pages = doc.GetValueStr("pages").Trim();
                // pages[j] is only read when the document has a real page list; in that case its
                // nodes were built one per entry.
                string[] pages = s_pages.Split(new char[] { ',' });
                int havenum = 0;
                for (int j = 0; j < tnD.Nodes.Count; j++)
                {
                    SELTALIO.Win.twain.PClass p = (SELTALIO.Win.twain.PClass)tnD.Nodes[j].Tag;
                    if (s_pages != "" && s_pages != "n" && pages[j].Contains("*") && !p.isexist)
                    {
                        System.Windows.Forms.MessageBox.Show(capPath + "-" + p.name + " 的扫描必须完成，请检查！");
                        return false;
                    }
                    if (p.isexist)
                    {
                        havenum++;
                    }
                }
                // A document marked "n" must have at least one page with an image.
                if (havenum == 0 && s_pages == "n")
                {
                    System.Windows.Forms.MessageBox.Show(capPath + " 下必须存在扫描项，请检查！");
                    return false;
                }
                // A document with no images is allowed, but it triggers the OK/Cancel warning
                // below.
                if (havenum == 0)
                {
                    hasNonSingle = true;
                }
                haveNum += havenum;
            }
            // At least one image must exist across all documents.
            if (haveNum == 0)
            {
                System.Windows.Forms.MessageBox.Show("无扫描文件");
                return false;
            }
            if (hasNonSingle && System.Windows.Forms.MessageBox.Show("存在无扫描文件的项，确定要继续保存吗？", "保存警告", System.Windows.Forms.MessageBoxButtons.OKCancel) != System.Windows.Forms.DialogResult.OK)
            {
                return false;
            }

            for (int i = 0; i < DocumentList.Count; i++)
            {
                BaseDataModel doc = DocumentList[i];
                TreeNode tnD = tvCatalog.Nodes[i];
                // Slots for pages without an image stay null. string.Join writes them as empty, so
                // "id1,,id3" keeps each id at the position of its page.
                string[] local_ids = new string[tnD.Nodes.Count];
                for (int j = 0; j < tnD.Nodes.Count; j++)
                {
                    SELTALIO.Win.twain.PClass p = (SELTALIO.Win.twain.PClass)tnD.Nodes[j].Tag;
                    if (p.isexist)
                    {
                        // local_id is read only after SaveFile has run for that page.
                        p.SaveFile();
                        local_ids[j] = p.local_id;
                    }
                }
                doc.SetColumnValue("local_ids", string.Join(",", local_ids));
            }
            return true;
        }

        /// <summary>
        /// Page indexes that should receive the images of the current scan run, in order.
        /// </summary>
        private List<int> ScanPIndexes = new List<int>();
        /// <summary>
        /// Position in ScanPIndexes of the last image received; -1 before the first image arrives.
        /// </summary>
        private int ScanNowIndex = -1;
        #region D动作

        /// <summary>
        /// Passes no image and index -1, so a new empty page is appended.
        /// </summary>
        private void DAddP()
        {
            DSetPImg(null, -1);
        }

        /// <summary>
        /// An index inside the range replaces that page's image. Any other index appends a new page
        /// numbered Count+1, except for documents with a page list, where the image is disposed and
        /// dropped. Example: with 3 pages, index 5 appends page 4.
        /// </summary>
        private void DSetPImg(Image img, int pIndex)
        {
            TreeNode tnD = CatalogGetParentTreeNode(0);
            if (tnD == null)
            {
                return;
            }
            TreeNode tnP = null;
            SELTALIO.Win.twain.PClass p = null;
            if (pIndex >= 0 && pIndex < tnD.Nodes.Count)
            {
                tnP = tnD.Nodes[pIndex];
                p = (SELTALIO.Win.twain.PClass)tnP.Tag;
                // The old image is released before the new one is assigned.
                p.RemoveImg();
            }
            else
            {
                bool isLock = CheckDIsLock(tnD);
                if (isLock)
                {
                    img.Dispose();
                    return;
                }
                tnP = new TreeNode();
                p = new SELTALIO.Win.twain.PClass();
                p.sortnum = tnD.Nodes.Count + 1;
                tnP.Tag = p;
                tnP.Text = p.name;
                tnD.Nodes.Add(tnP);
            }
            p.img = img;
            // The color shows whether the page now has an image; the node text is not refreshed on
            // replacement.
            tnP.ForeColor = p.isexist ? System.Drawing.Color.DarkBlue : System.Drawing.Color.DarkGray;
        }

        /// <summary>
        /// Releases every page image before clearing the nodes, then closes the viewer, which may
        /// have been showing one of them.
        /// </summary>
        private void DClearP()
        {
            TreeNode tnD = CatalogGetParentTreeNode(0);
            if (tnD == null)
            {
                return;
            }
            TreeNodeCollection tncP = tnD.Nodes;
            for (int i = 0; i < tncP.Count; i++)
            {
                SELTALIO.Win.twain.PClass p = (SELTALIO.Win.twain.PClass)tncP[i].Tag;
                p.RemoveImg();
            }
            tncP.Clear();
            imgDealControl.Close(true);
        }
        /// <summary>
        /// Queues every existing page index (0..n-1) so that the first n scanned images fill the
        /// pages in order. Further images go to DSetPImg with index -1.
        /// </summary>
        private void DScanPStep()
        {
            TreeNode tnD = CatalogGetParentTreeNode(0);
            if (tnD == null)
            {
                return;
            }
            ScanMemberInit();
            for (int i = 0; i < tnD.Nodes.Count; i++)
            {
                ScanPIndexes.Add(i);
            }
            Scan();
        }
        #endregion

        #region P页动作
        /// <summary>
        /// After removing the image, PEditPic finds the page empty and closes the viewer.
        /// </summary>
        private void PDeletePic()
        {
            TreeNode tnP = CatalogGetParentTreeNode(1);
            if (tnP == null)
            {
                return;
            }
            SELTALIO.Win.twain.PClass p = (SELTALIO.Win.twain.PClass)tnP.Tag;
            p.RemoveImg();
            CatalogNodeReset(tnP);
            PEditPic();
        }

        /// <summary>
        /// Locked pages are ignored. After removal, the later pages are renumbered. Example:
        /// deleting the 2nd of 4 pages gives pi=1, and the remaining pages at indexes 1 and 2 get
        /// sortnum 2 and 3.
        /// </summary>
        private void PDeleteP()
        {
            TreeNode tnP = CatalogGetParentTreeNode(1);
            if (tnP == null)
            {
                return;
            }
            SELTALIO.Win.twain.PClass p = (SELTALIO.Win.twain.PClass)tnP.Tag;
            if (p.islock)
            {
                return;
            }
            p.RemoveImg();
            imgDealControl.Close(true);
            // The index and parent are captured before Remove detaches the node.
            int pi = tnP.Index;
            TreeNode tnD = tnP.Parent;
            tnP.Remove();
            PInitResetName(tnD, pi);
        }

        /// <summary>
        /// Inserts an empty page before the selected one, taking its sortnum, then renumbers from
        /// the next index. Example: selecting index 2 (sortnum 3) puts the new page at index 2 with
        /// sortnum 3, and the old page moves to index 3 with sortnum 4.
        /// </summary>
        private void PInsertP()
        {
            TreeNode tnP = CatalogGetParentTreeNode(1);
            if (tnP == null)
            {
                return;
            }
            int pi = tnP.Index;
            TreeNode tnD = tnP.Parent;
            SELTALIO.Win.twain.PClass p1 = (SELTALIO.Win.twain.PClass)tnP.Tag;
            SELTALIO.Win.twain.PClass p = new SELTALIO.Win.twain.PClass();
            p.sortnum = p1.sortnum;
            TreeNode tnNew = new TreeNode();
            tnNew.Tag = p;
            tnD.Nodes.Insert(pi, tnNew);
            CatalogNodeReset(tnNew);

            PInitResetName(tnD, pi + 1);
        }

        /// <summary>
        /// Sets sortnum to index+1 for every page from pIndex onward and refreshes each node's text
        /// and color from its PClass.
        /// </summary>
        private void PInitResetName(TreeNode tnD, int pIndex)
        {
            for (int i = pIndex; i < tnD.Nodes.Count; i++)
            {
                TreeNode tn1 = tnD.Nodes[i];
                SELTALIO.Win.twain.PClass p1 = (SELTALIO.Win.twain.PClass)tn1.Tag;
                p1.sortnum = i + 1;
                CatalogNodeReset(tn1);
            }
        }

        /// <summary>
        /// Queues only the selected page, so the first scanned image replaces it. Any further
        /// images in the same run are appended through index -1.
        /// </summary>
        private void PScanP()
        {
            TreeNode tnP = CatalogGetParentTreeNode(1);
            if (tnP == null)
            {
                return;
            }
            ScanMemberInit();
            ScanPIndexes.Add(tnP.Index);
            Scan();
        }

        /// <summary>
        /// Shows the selected page's image, or closes the viewer when no page is selected or the
        /// page has no image.
        /// </summary>
        private void PEditPic()
        {
            TreeNode tnP = CatalogGetParentTreeNode(1);
            if (tnP == null)
            {
                imgDealControl.Close(true);
                return;
            }
            SELTALIO.Win.twain.PClass p = (SELTALIO.Win.twain.PClass)tnP.Tag;
            if (!p.isexist)
            {
                imgDealControl.Close(true);
                return;
            }
            imgDealControl.Init(p);
        }
        /// <summary>
        /// One static dialog is reused for every import.
        /// </summary>
        static System.Windows.Forms.OpenFileDialog ofd = new System.Windows.Forms.OpenFileDialog();
        private void PImportImg()
        {
            TreeNode tnP = CatalogGetParentTreeNode(1);
            if (tnP == null)
            {
                return;
            }
            ofd.Filter = "图像文件(*.bmp;*.jpg;*.png;*.gif)|*.bmp;*.jpg;*.png;*.gif";
            ofd.FilterIndex = 2;
            if (System.Windows.Forms.DialogResult.OK != ofd.ShowDialog())
            {
                return;
            }
            string fileName = ofd.FileName;
            Image img = null;
            try
            {
                // If loading fails, the error message is shown and the page is left unchanged.
                img = FileTools.ImageFromFile(fileName);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return;
            }
            SELTALIO.Win.twain.PClass p = (SELTALIO.Win.twain.PClass)tnP.Tag;
            // The old image is released before the imported one replaces it.
            p.RemoveImg();
            p.img = img;
            CatalogNodeReset(tnP);
            PEditPic();
        }
        #endregion

        #region MainMenu初始化
        private void InitMainMenuEvent()
        {
            InitMenuDealEvent();
            InitMenuScanEvent();
            InitMenuPicEvent();
        }
        private void InitMenuDealEvent()
        {
            this.tsmiMenuDealSave.Click += new System.EventHandler(this.tsmiMenuDealSave_Click);
            this.tsmiMenuDealExit.Click += new System.EventHandler(this.tsmiMenuDealExit_Click);
        }

        private void tsmiMenuDealExit_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// The form closes only after a successful DoComplete, so a caller can check IsComplete
        /// afterwards.
        /// </summary>
        private void tsmiMenuDealSave_Click(object sender, EventArgs e)
        {
            IsComplete = DoComplete();
            if (!IsComplete)
            {
                return;
            }
            this.Close();
        }

        private void InitMenuScanEvent()
        {
            this.tsmiMenuScanChoose.Click += new System.EventHandler(this.tsmiMenuScanChoose_Click);
            this.tsmiMenuScanSet.Click += new System.EventHandler(this.tsmiMenuScanSet_Click);
        }

        private void tsmiMenuScanSet_Click(object sender, EventArgs e)
        {
            // Delegates to the Twain control.
            this.twain.SetDS();
        }

        private void tsmiMenuScanChoose_Click(object sender, EventArgs e)
        {
            this.twain.SelectDS();
        }

        private void InitMenuPicEvent()
        {
            tsmiMenuPicRotate90.Click += tsmiMenuPicRotate90_Click;
            tsmiMenuPicRotate180.Click += tsmiMenuPicRotate180_Click;
            tsmiMenuPicRotate270.Click += tsmiMenuPicRotate270_Click;
        }

        /// <summary>
        /// The 270-degree rotation is the menu item labelled as a left turn of 90 degrees.
        /// </summary>
        private void tsmiMenuPicRotate270_Click(object sender, EventArgs e)
        {
            imgDealControl.ImgRotation(270);
        }

        private void tsmiMenuPicRotate180_Click(object sender, EventArgs e)
        {
            imgDealControl.ImgRotation(180);
        }

        private void tsmiMenuPicRotate90_Click(object sender, EventArgs e)
        {
            imgDealControl.ImgRotation(90);
        }
        #endregion

        #region Catalog
        private void InitCatalogEvent()
        {
            InitCatalogTreeEvent();
            InitCatalogCmsDEvent();
            InitCatalogCmsPEvent();
        }

        private void InitCatalogTreeEvent()
        {
            this.tvCatalog.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.tvCatalog_NodeMouseClick);
            this.tvCatalog.NodeMouseDoubleClick += new TreeNodeMouseClickEventHandler(tvCatalog_NodeMouseDoubleClick);
        }

        void tvCatalog_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            TreeNode tn = e.Node;
            int level = tn.Level;
            if (level == 1)
            {
                PEditPic();
            }
        }

        /// <summary>
        /// A document counts as locked when it has a page list (not empty and not "n"). Locked
        /// documents cannot have pages added, cleared or inserted through the context menus.
        /// </summary>
        private bool CheckDIsLock(TreeNode tnD)
        {
            BaseDataModel doc = (BaseDataModel)tnD.Tag;
            string s_pages = doc.GetValueStr("pages").Trim();
            return s_pages != "" && s_pages != "n";
        }

        /// <summary>
        /// A right-click first selects the node, because the action methods find their target
        /// through SelectedNode. The menu items are then enabled from the lock and image state.
        /// </summary>
        private void tvCatalog_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            TreeNode tn = e.Node;
            int level = tn.Level;
            if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                tvCatalog.SelectedNode = tn;
                if (level == 0)
                {
                    bool isLock = CheckDIsLock(tn);
                    tsmiCmsDAddP.Enabled = !isLock;
                    tsmiCmsDClearP.Enabled = !isLock;
                    cmsD.Show(tvCatalog, e.X, e.Y);
                }
                else if (level == 1)
                {
                    SELTALIO.Win.twain.PClass p = (SELTALIO.Win.twain.PClass)tn.Tag;
                    bool haveImg = p.isexist;
                    bool isLockD = CheckDIsLock(tn.Parent);
                    bool isLockP = p.islock;
                    tsmiCmsPEditPic.Enabled = haveImg;
                    tsmiCmsPDeletePic.Enabled = haveImg;
                    tsmiCmsPDeletePage.Enabled = !isLockP;
                    tsmiCmsPInsertP.Enabled = !isLockD;
                    cmsP.Show(tvCatalog, e.X, e.Y);
                }
            }
        }

        /// <summary>
        /// Only page nodes are refreshed; a node without a PClass tag is skipped.
        /// </summary>
        private void CatalogNodeReset(TreeNode tn)
        {
            int level = tn.Level;
            if (level == 1)
            {
                SELTALIO.Win.twain.PClass p = (SELTALIO.Win.twain.PClass)tn.Tag;
                if (p == null)
                {
                    return;
                }
                tn.Text = p.name;
                tn.ForeColor = p.isexist ? System.Drawing.Color.DarkBlue : System.Drawing.Color.DarkGray;
            }
        }

        /// <summary>
        /// Walks up from the selected node to the requested level. Example: with a page selected,
        /// level 0 returns its document. Returns null when nothing is selected or the selection is
        /// shallower than the requested level.
        /// </summary>
        private TreeNode CatalogGetParentTreeNode(int level)
        {
            TreeNode tn = tvCatalog.SelectedNode;
            if (tn == null)
            {
                return null;
            }
            if (tn.Level < level)
            {
                return null;
            }
            while (tn.Level > level)
            {
                tn = tn.Parent;
            }
            return tn;
        }

        private void InitCatalogCmsDEvent()
        {
            this.tsmiCmsDAddP.Click += new System.EventHandler(this.tsmiCmsDAddP_Click);
            this.tsmiCmsDClearP.Click += new System.EventHandler(this.tsmiCmsDClearP_Click);
            this.tsmiCmsDScan.Click += tsmiCmsDScan_Click;
        }

        void tsmiCmsDScan_Click(object sender, EventArgs e)
        {
            DScanPStep();
        }

        private void tsmiCmsDClearP_Click(object sender, EventArgs e)
        {
            DClearP();
        }

        private void tsmiCmsDAddP_Click(object sender, EventArgs e)
        {
            DAddP();
        }

        private void InitCatalogCmsPEvent()
        {
            this.tsmiCmsPInsertP.Click += new System.EventHandler(this.tsmiCmsPInsertP_Click);
            this.tsmiCmsPDeletePic.Click += new System.EventHandler(this.tsmiCmsPDeletePic_Click);
            this.tsmiCmsPEditPic.Click += new System.EventHandler(this.tsmiCmsPEditPic_Click);
            this.tsmiCmsPScanP.Click += new System.EventHandler(this.tsmiCmsPScanP_Click);
            this.tsmiCmsPDeletePage.Click += new System.EventHandler(this.tsmiCmsPDeletePage_Click);
            this.tsmiCmsPImportImg.Click += tsmiCmsPImportImg_Click;
        }

        private void tsmiCmsPImportImg_Click(object sender, EventArgs e)
        {
            PImportImg();
        }

        private void tsmiCmsPDeletePage_Click(object sender, EventArgs e)
        {
            PDeleteP();
        }

        private void tsmiCmsPDeletePic_Click(object sender, EventArgs e)
        {
            PDeletePic();
        }

        private void tsmiCmsPScanP_Click(object sender, EventArgs e)
        {
            PScanP();
        }

        private void tsmiCmsPEditPic_Click(object sender, EventArgs e)
        {
            PEditPic();
        }

        private void tsmiCmsPDeleteP_Click(object sender, EventArgs e)
        {
            PDeleteP();
        }

        private void tsmiCmsPInsertP_Click(object sender, EventArgs e)
        {
            PInsertP();
        }

        #endregion

        #region 扫描系统
        /// <summary>
        /// Starts acquisition; images arrive one by one through twain_OnTransferImg.
        /// </summary>
        private void Scan()
        {
            twain.Acquire();
        }
        private void ScanMemberInit()
        {
            ScanNowIndex = -1;
            ScanPIndexes.Clear();
        }

        /// <summary>
        /// Null images are skipped without moving the index. Example: with queue [0,1] and three
        /// images, the images go to pages 0 and 1, and the third is appended with index -1.
        /// </summary>
        void twain_OnTransferImg(Image img)
        {
            if (img == null)
            {
                return;
            }
            ScanNowIndex++;
            int pIndex = -1;
            if (ScanNowIndex < ScanPIndexes.Count)
            {
                pIndex = ScanPIndexes[ScanNowIndex];
            }
            // Invoke runs the page update on the form's UI thread and waits for it. pIndex is
            // captured as a local, so each image keeps its own target.
            this.Invoke(new MethodInvoker(() =>
            {
                Application.DoEvents();
                DSetPImg(img,pIndex);
            }));
        }
        #endregion


    }
}
