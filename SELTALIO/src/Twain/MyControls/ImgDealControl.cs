/*
 * Hosts an image editor in an auto-scrolling panel: the image sits in a PictureBox sized to the
 * image times a zoom of 2 raised to a step, and the user drags or nudges a rectangular selection
 * over it. Every edit becomes an ImgDealClass record in m_ImgDealList, and m_CurImgDealIndex marks
 * the current record, so undo and redo only move that index. Edits that yield a whole new bitmap
 * are saved as temp PNG files on background threads. Clear and Paste1 records share the current
 * base file; they are redrawn over it on each Paint and merged by GetCurShowImg. Init must run
 * before editing, since it loads the image, adds the Load record and enables the control; ClosePic
 * ends the session and deletes the temp files on another thread.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.IO;
using System.Threading;
using DorsaVo.BaseCom.Util;
using SELTALIO.Win.twain.MyControls;
using SELTALIO.BLL;

namespace Twain.MyControls
{
	public partial class ImgDealControl : UserControl
	{
        /// <summary>
        /// Raised at the end of Init, after the new image is loaded, shown and enabled.
        /// </summary>
        public event MethodInvoker OnImgLoading = null;

        /// <summary>
        /// Raised by Close after the session has ended and the control is hidden.
        /// </summary>
        public event MethodInvoker OnImgClosed = null;
        #region Img Deal
        /// <summary>
        /// Index 0 always holds the Load record of the open image, since Init clears the list
        /// before adding it and truncation never goes below the current index; each record names
        /// the base image file it applies to.
        /// </summary>
        private List<ImgDealClass> m_ImgDealList = new List<ImgDealClass>();          //当前编辑图像的处理列表
        /// <summary>
        /// -1 means no image is open; the editing commands, key handlers and Paint return early in
        /// that state.
        /// </summary>
        private int m_CurImgDealIndex = -1;              //当前编辑图像的处理列表当前处理的索引
        /// <summary>
        /// Path of the base file whose bitmap is in m_CurImgDealImg; DrawCurShowImg starts
        /// replaying overlays from the first record with this path.
        /// </summary>
        private string m_CurImgDealFile = "";           //当前编辑图像地址
        /// <summary>
        /// History index matching what ImgSave last wrote back; when it differs from
        /// m_CurImgDealIndex, the save button is enabled and ClosePic offers to save.
        /// </summary>
        private int m_ImgSaveDealIndex = -1;             //当前编辑图像在编辑图像的处理列表的保存处理索引
        private SELTALIO.Win.twain.MyControls.PicEditBaseInterface m_FilePath;                 //进入编辑图像对应图像文件信息
        /// <summary>
        /// Base bitmap shown by the PictureBox, without the Clear and Paste1 overlays, at the
        /// image's own pixel size.
        /// </summary>
        private Bitmap m_CurImgDealImg;                 //当前处理图像
        /// <summary>
        /// Set by ImgSave and reset by Init, so it tells whether anything was written back through
        /// m_FilePath in this session.
        /// </summary>
        private bool m_IsEdit = false;                     //是否修改过图像信息
        /// <summary>
        /// Both limits are replaced by Init from the image size.
        /// </summary>
        private int m_ImgViewStepMax = 2;                //图像显示最大阶梯
        private int m_ImgViewStepMin = -3;               //图像显示最小阶梯
        private int m_ImgViewStepNum;                    //图像显示阶梯数
        /// <summary>
        /// Display scale is this value raised to m_ImgViewStepNum, e.g. 2^-2 = 0.25 or 2^1 = 2.
        /// </summary>
        private double m_ImgViewSizeNum = 2;             //图像阶梯倍数
        private PictureBox m_pbImg;
        private FormImgDealTools m_FormDealTools;       //图像编辑工具栏
        private RPanel m_panContainer;                  //图像编辑单体背景面板
        /// <summary>
        /// Makes the bitmap copy in ImageDealSaveTemp and the Paint handler exclude each other.
        /// </summary>
        private object lockObject = new object();
        /// <summary>
        /// Serialises temp file writes, reads and deletes across the UI thread and the save and
        /// cleanup threads.
        /// </summary>
        private object locksavedeleteObject = new object();

        public bool IsEdit
        {
            get { return m_IsEdit; }
        }
        #endregion

        #region 形体监控
        /// <summary>
        /// Leaves the control disabled until Init is called.
        /// </summary>
        public ImgDealControl()
        {
            InitConstruct();
        }

        /// <summary>
        /// Loads the image at once; because no form is found yet, the tools window is shown later
        /// by the Load handler.
        /// </summary>
        public ImgDealControl(SELTALIO.Win.twain.MyControls.PicEditBaseInterface filePath)
        {
            InitConstruct();
            Init(filePath);
        }

        private void InitConstruct()
        {
            InitializeComponent();

            // Disabled until Init has an image loaded; the command methods also test Enabled.
            Enabled = false;

            Load += ImgDealControl_Load;

            //初始化容器面板
            m_panContainer = new RPanel();
            // The panel scrolls when the zoomed PictureBox is larger than the control.
            m_panContainer.AutoScroll = true;
            m_panContainer.BackColor = Color.AliceBlue;
            m_panContainer.Dock = DockStyle.Fill;
            Controls.Add(m_panContainer);
            //初始化显示图像
            m_pbImg = new PictureBox();
            m_pbImg.BorderStyle = BorderStyle.None;
            // ImageDealShow resizes the PictureBox to the zoomed size, and StretchImage scales the
            // base bitmap to fill it.
            m_pbImg.SizeMode = PictureBoxSizeMode.StretchImage;  //内容伸展,图片可能不正常
            m_pbImg.Paint += new PaintEventHandler(m_pbImg_Paint);
            m_pbImg.MouseDown+=new MouseEventHandler(m_pbImg_MouseDown);
            m_pbImg.MouseMove += new MouseEventHandler(m_pbImg_MouseMove);
            m_pbImg.MouseUp += new MouseEventHandler(m_pbImg_MouseUp);
            m_panContainer.Controls.Add(m_pbImg);
        }

        private void ImgDealControl_Load(object sender, EventArgs e)
        {
            // If Init ran before the control sat on a form, the tools window was not shown then,
            // so it is shown here.
            if (m_CurImgDealIndex >= 0 && !m_FormDealTools.Visible)
            {
                m_FormDealTools.Show();
            }
            // Keys are handled on the panel, which is why clicks on the picture and ActiveTools
            // hand focus back to it.
            m_panContainer.KeyDown += new KeyEventHandler(o_KeyDown);
            m_panContainer.KeyUp += new KeyEventHandler(o_KeyUp);
            InitControlClick();
        }

        private void InitControlClick()
        {
            m_pbImg.Click += new EventHandler(ContorlClickFocus);
        }

        private void ContorlClickFocus(object sender, EventArgs e)
        {
            m_panContainer.Focus();
        }
        #endregion

        #region 控件KeyDown、KeyUp

        /// <summary>
        /// 按下键
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void o_KeyDown(object sender, KeyEventArgs e)
        {
            // Keys are ignored while no image is open or the control is hidden or disabled by a
            // running command.
            if (m_CurImgDealIndex == -1 || !Visible || !Enabled)
            {
                return;
            }
            // Ctrl and Alt are tracked in fields because the mouse handlers need them during a
            // drag, where no key arguments are available.
            if (e.KeyCode == Keys.ControlKey)
            {
                key_IsCtrlDown = true;
            }
            if (e.KeyCode == Keys.Menu)
            {
                key_IsAltDown = true;
            }
            if (e.Control && e.KeyCode == Keys.S)
            {
                ImgSave();
            }
            else if (e.Control && e.KeyCode == Keys.Z)
            {
                ImgUnDo();
            }
            else if (e.Control && e.KeyCode == Keys.Y)
            {
                ImgReDo();
            }
            else if (e.Control && (e.KeyCode == Keys.Oemplus || e.KeyCode == Keys.Add))
            {
                ImgBigView();
            }
            else if (e.Control && (e.KeyCode == Keys.OemMinus || e.KeyCode == Keys.Subtract))
            {
                ImgSmallView();
            }
            else if (e.Control && e.KeyCode == Keys.A)
            {
                ImgSelectAll();
            }
            else if (e.Control && e.KeyCode == Keys.C)
            {
                ImgCopy();
            }
            else if (e.Control && e.KeyCode == Keys.X)
            {
                ImgCut();
            }
            else if (e.Control && e.KeyCode == Keys.V)
            {
                ImgPaste();
            }
            else if (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Decimal)
            {
                // Delete or the keypad decimal key clears the selection to white.
                ImgClearWhite();
            }
            else if (e.KeyCode == Keys.Up)
            {
                // Arrow keys shift the selection by one image pixel; the picture is repainted only
                // if the image border did not block the move.
                if (pbImg_SelectMove(0, -1))
                {
                    m_pbImg.Invalidate();
                }
            }
            else if (e.KeyCode == Keys.Down)
            {
                if (pbImg_SelectMove(0, 1))
                {
                    m_pbImg.Invalidate();
                }
            }
            else if (e.KeyCode == Keys.Left)
            {
                if (pbImg_SelectMove(-1, 0))
                {
                    m_pbImg.Invalidate();
                }
            }
            else if (e.KeyCode == Keys.Right)
            {
                if (pbImg_SelectMove(1, 0))
                {
                    m_pbImg.Invalidate();
                }
            }
        }

        private void o_KeyUp(object sender, KeyEventArgs e)
        {
            if (m_CurImgDealIndex == -1 || !Visible || !Enabled)
            {
                return;
            }
            if (e.KeyCode == Keys.ControlKey)
            {
                key_IsCtrlDown = false;
            }
            if (e.KeyCode == Keys.Menu)
            {
                key_IsAltDown = false;
            }
        }
        #endregion

        #region 图像编辑相关
        private bool key_IsCtrlDown;
        private bool key_IsAltDown;
        private Point poiImgMouseSelectBegin = new Point(0, 0);        //图像编辑框选中区域的起始点
        private Point poiImgMouseSelectEnd = new Point(0, 0);           //图像编辑框选中区域的终点
        private bool poiIsImgSelect = false;                           //是否正在编辑框选中区域
        private bool poiIsImgSelectMove = false;                       //是否正在编辑框选中区域移动
        private Point poiImgMouseSelectMoveBegin;                     //移拖动中的坐标临时点
        private int mouseMoveScrollCount = 0;                           //拖动时滚动处理计数
        #endregion

        #region PicBoxMouse
        private void m_pbImg_MouseDown(object sender, MouseEventArgs e)
		{
            if (e.Button == MouseButtons.Left)
            {
                // The hit test converts the selection to screen pixels; e.g. at scale 0.5 a
                // selection from X 100 to 199 covers screen X 50 to 100.
                double viewPow = Math.Pow(m_ImgViewSizeNum, m_ImgViewStepNum);
                int startX = poiImgMouseSelectEnd.X > poiImgMouseSelectBegin.X ? (int)(poiImgMouseSelectBegin.X * viewPow) : (int)(poiImgMouseSelectEnd.X * viewPow);
                int startY = poiImgMouseSelectEnd.Y > poiImgMouseSelectBegin.Y ? (int)(poiImgMouseSelectBegin.Y * viewPow) : (int)(poiImgMouseSelectEnd.Y * viewPow);
                int width = (int)Math.Abs((poiImgMouseSelectEnd.X - poiImgMouseSelectBegin.X + 1) * viewPow);
                int height = (int)Math.Abs((poiImgMouseSelectEnd.Y - poiImgMouseSelectBegin.Y + 1) * viewPow);
                // A press inside the selection starts a move; anywhere else starts a new selection
                // at the pressed image pixel.
                poiIsImgSelectMove = e.X >= startX && e.X <= startX + width && e.Y >= startY && e.Y <= startY + height;
                poiIsImgSelect = !poiIsImgSelectMove;

                if (poiIsImgSelect)
                {
                    // Screen to image pixels divides by the scale and truncates.
                    poiImgMouseSelectBegin = new Point((int)(e.X / viewPow), (int)(e.Y / viewPow));
                    poiImgMouseSelectEnd = poiImgMouseSelectBegin;
                    m_pbImg.Invalidate();
                }
                else
                {
                    poiImgMouseSelectMoveBegin = new Point((int)(e.X / viewPow), (int)(e.Y / viewPow));

                    // Holding Ctrl when a move starts puts the selection on the clipboard, cut
                    // with Ctrl alone and copied with Ctrl+Alt; MouseUp pastes it where it is
                    // dropped, so the drag moves or duplicates the pixels.
                    if (key_IsCtrlDown)
                    {
                        Clipboard.Clear();
                        if (key_IsAltDown)
                        {
                            ImgCopy();
                        }
                        else
                        {
                            ImgCut();
                        }
                    }
                }
            }
		}

        private void m_pbImg_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                //处理滚动滑动条
                mouseMoveScrollCount++;
                // Autoscroll is checked on every second move with the left button held.
                if (mouseMoveScrollCount > 1)
                {
                    mouseMoveScrollCount = 0;
                    // AutoScrollPosition reads back negative offsets, so adding it to the pointer
                    // gives the pointer's place in the visible area; writing it takes positive
                    // offsets, hence the negated other axis.
                    Point center = m_panContainer.AutoScrollPosition;
                    //水平滚动处理
                    int sx = e.X + center.X;
                    int sy = e.Y + center.Y;
                    // Near the right edge the scroll puts the pointer 2 px inside it: e.g. with
                    // panel width 400 the new offset is e.X - 398; near the left edge it is e.X -
                    // 2.
                    if (sx > m_panContainer.Width - 2 || sx < 2)
                    {
                        if (sx >= 2)
                        {
                            sx = e.X - m_panContainer.Width + 2;
                        }
                        else
                        {
                            sx = e.X - 2;
                        }
                        m_panContainer.AutoScrollPosition = new Point(sx, -m_panContainer.AutoScrollPosition.Y);
                    }
                    //垂直滚动处理
                    if (sy > m_panContainer.Height || sy < 0)
                    {
                        if (sy > 0)
                        {
                            sy = e.Y - m_panContainer.Height + 1;
                        }
                        else
                        {
                            sy = e.Y;
                        }
                        m_panContainer.AutoScrollPosition = new Point(-m_panContainer.AutoScrollPosition.X, sy);
                    }
                }
            }
            if (e.Button == MouseButtons.Left)
            {
                if (poiIsImgSelect || poiIsImgSelectMove)
                {
                    double viewPow = Math.Pow(m_ImgViewSizeNum, m_ImgViewStepNum);
                    // Pointer positions outside the picture clamp to the image: left or above
                    // gives 0, right or below gives the full image width or height.
                    int x = e.X < 0 ? 0 : (int)(e.X / viewPow);
                    x = e.X > m_pbImg.Width ? m_CurImgDealImg.Width : x; //防止超出范围
                    int y = e.Y < 0 ? 0 : (int)(e.Y / viewPow);
                    y = e.Y > m_pbImg.Height ? m_CurImgDealImg.Height : y; //防止超出范围

                    Point end = new Point(x, y);
                    if (poiIsImgSelect)
                    {
                        if (poiImgMouseSelectEnd != end)
                        {
                            m_pbImg.Invalidate();
                        }
                        poiImgMouseSelectEnd = end;
                    }
                    else
                    {
                        // Offsets are in image pixels since the previous event; the reference
                        // point advances even when the move was clamped.
                        int moveOffW = end.X - poiImgMouseSelectMoveBegin.X;                       //移动横坐标
                        int moveOffH = end.Y - poiImgMouseSelectMoveBegin.Y;                       //移动纵坐标
                        if (pbImg_SelectMove(moveOffW, moveOffH))
                        {
                            m_pbImg.Invalidate();
                        }
                        poiImgMouseSelectMoveBegin = end;
                    }
                }
            }
        }

        /// <summary>
        /// Shifts both corners by the offset and clamps the rectangle inside the image while
        /// keeping its size; it assumes Begin is the top-left corner. Example: image 100 wide,
        /// selection X 10 to 30 moved by +80 gives 90 to 110, pulled back to 80 to 100. Returns
        /// false when nothing changed, so callers skip the repaint.
        /// </summary>
        private bool pbImg_SelectMove(int moveOffW, int moveOffH)
        {
            if (moveOffW == 0 && moveOffH == 0)
            {
                return false;
            }

            int w = poiImgMouseSelectEnd.X - poiImgMouseSelectBegin.X;
            int h = poiImgMouseSelectEnd.Y - poiImgMouseSelectBegin.Y;
            Point newBegin = new Point(poiImgMouseSelectBegin.X + moveOffW, poiImgMouseSelectBegin.Y + moveOffH);
            Point newEnd = new Point(poiImgMouseSelectEnd.X + moveOffW, poiImgMouseSelectEnd.Y + moveOffH);
            if (newBegin.X < 0)
            {
                newBegin = new Point(0, newBegin.Y);
                newEnd = new Point(w, newEnd.Y);
            }
            if (newBegin.Y < 0)
            {
                newBegin = new Point(newBegin.X, 0);
                newEnd = new Point(newEnd.X, h);
            }
            Bitmap img = m_CurImgDealImg;
            if (newEnd.X > img.Width)
            {
                newBegin = new Point(img.Width - w, newBegin.Y);
                newEnd = new Point(img.Width, newEnd.Y);
            }
            if (newEnd.Y > img.Height)
            {
                newBegin = new Point(newBegin.X, img.Height - h);
                newEnd = new Point(newEnd.X, img.Height);
            }
            if (poiImgMouseSelectBegin == newBegin && poiImgMouseSelectEnd == newEnd)
            {
                return false;
            }
            poiImgMouseSelectBegin = newBegin;
            poiImgMouseSelectEnd = newEnd;

            return true;
        }

        private void m_pbImg_MouseUp(object sender, MouseEventArgs e)
        {
            double viewPow = Math.Pow(m_ImgViewSizeNum, m_ImgViewStepNum);
            if (e.Button == MouseButtons.Left)
            {
                // Normalises the dragged rectangle so Begin is the top-left corner, which the edit
                // commands and pbImg_SelectMove rely on; e.g. Begin (50,40) and End (10,60) become
                // (10,40) and (50,60).
                if (poiIsImgSelect)
                {
                    //图像编辑框选中区域起始坐标转换
                    int startX = poiImgMouseSelectEnd.X > poiImgMouseSelectBegin.X ? poiImgMouseSelectBegin.X : poiImgMouseSelectEnd.X;
                    int endX = startX + Math.Abs(poiImgMouseSelectEnd.X - poiImgMouseSelectBegin.X);
                    int startY = poiImgMouseSelectEnd.Y > poiImgMouseSelectBegin.Y ? poiImgMouseSelectBegin.Y : poiImgMouseSelectEnd.Y;
                    int endY = startY + Math.Abs(poiImgMouseSelectEnd.Y - poiImgMouseSelectBegin.Y);
                    poiImgMouseSelectBegin = new Point(startX, startY);
                    poiImgMouseSelectEnd = new Point(endX, endY);

                    poiIsImgSelect = false;
                }
                else if (poiIsImgSelectMove)
                {
                    // Completes a Ctrl-drag by pasting the clipboard image at the moved selection.
                    if (key_IsCtrlDown && poiIsImgSelectMove && Clipboard.ContainsImage())
                    {
                        ImgPaste();
                    }
                    poiIsImgSelectMove = false;
                }
            }
            if (e.Button == MouseButtons.Right)
            {
                //右菜单逻辑处理
                tsmiShowHideTools.Text = m_FormDealTools.Visible ? "隐藏工具栏" : "打开工具栏";
                int startX = (int)(poiImgMouseSelectBegin.X * viewPow);
                int startY = (int)(poiImgMouseSelectBegin.Y * viewPow);
                int width = (int)((poiImgMouseSelectEnd.X - poiImgMouseSelectBegin.X + 1) * viewPow);
                int height = (int)((poiImgMouseSelectEnd.Y - poiImgMouseSelectBegin.Y + 1) * viewPow);
                // Selection items are enabled only when the right-click falls inside the
                // selection; paste also needs a clipboard image.
                bool isInSelect = e.X >= startX && e.X < startX + width
                    && e.Y >= startY && e.Y < startY + height;
                tsmiImgClearWhite.Enabled = isInSelect;
                tsmiImgClearWhiteUnSelect.Enabled = isInSelect;
                tsmiImgCopy.Enabled = isInSelect;
                tsmiImgCut.Enabled = isInSelect;
                tsmiImgPaste.Enabled = isInSelect && Clipboard.ContainsImage();
                tsmiImgCancelSelect.Enabled = isInSelect;
                //右菜单显示
                cmsImgTools.Show(m_pbImg, e.Location);
            }
        }

        #endregion

        #region 图像编辑处理
        /// <summary>
        /// 外部调用初始化
        /// </summary>
        /// <param name="filePath">调用编辑图像控件对应的图像文件</param>
        public void Init(SELTALIO.Win.twain.MyControls.PicEditBaseInterface filePath)
        {
            // An image still open is closed first, with a prompt to save its changes.
            ClosePic(true);
            m_FilePath = filePath;                                        //初始化图像文件
            m_ImgDealList.Clear();                                          //初始化图像列表
            //编辑图像初始化
            m_IsEdit = false;
            poiImgMouseSelectBegin = new Point(0, 0);
            poiImgMouseSelectEnd = new Point(0, 0);
            // The tools window is created once and reused by later Init calls.
            if (m_FormDealTools == null)
            {
                m_FormDealTools = new FormImgDealTools();
                m_FormDealTools.Parent = this;
                if (FindForm() != null)
                {
                    m_FormDealTools.Show();
                }
            }

            // History temp files go here; ImageDealSaveTemp and ImgPaste write into it.
            string dir = Application.StartupPath + @"\temps\imgdealtemp";
            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }
            // The history works on a copy, never on the bitmap returned by GetImg.
            Bitmap img = new Bitmap(m_FilePath.GetImg()); 

            //处理图像大小设置
            int outminTemp = (img.Width > img.Height ? img.Height / 500 : img.Width / 500) + 1;
            int outmaxTemp = (img.Width > img.Height ? img.Width / 500 : img.Height / 500) + 1;
            outminTemp = (int)Math.Log(outminTemp, 2);
            outmaxTemp = (int)Math.Log(outmaxTemp, 2);
            m_ImgViewStepMin = outminTemp == 0 ? 0 : (-1 * outminTemp);
            m_ImgViewStepMax = outmaxTemp > 4 ? 0 : (4 - outmaxTemp);
            m_ImgViewStepNum = m_ImgViewStepMin;
            // The Load record at index 0 counts as saved, so a freshly loaded image needs no save.
            m_ImgSaveDealIndex = 0;
            ImageDealListAdd(ImgDealType.Load, img);

            Visible = true;
            Enabled = true;
            if (OnImgLoading != null)
            {
                OnImgLoading();
            }
        }

        public void Close(bool ischksave)
        {
            ClosePic(ischksave);
            Visible = false;
            if (OnImgClosed != null)
            {
                OnImgClosed();
            }
        }


        /// <summary>
        /// 绘制图像显示
        /// </summary>
        private void m_pbImg_Paint(object sender, PaintEventArgs e)
		{
            // Only overlays and the selection frame are drawn here; the PictureBox paints the base
            // bitmap before raising Paint.
            lock (lockObject)
            {
                if (m_CurImgDealIndex < 0)
                {
                    return;
                }
                Graphics g = e.Graphics;
                double viewPow = Math.Pow(m_ImgViewSizeNum, m_ImgViewStepNum);
                //原始图像
                DrawCurShowImg(g, viewPow);
                //画选择框
                if (poiImgMouseSelectBegin.X != poiImgMouseSelectEnd.X || poiImgMouseSelectBegin.Y != poiImgMouseSelectEnd.Y)
                {
                    int startX = poiImgMouseSelectEnd.X > poiImgMouseSelectBegin.X ? (int)(poiImgMouseSelectBegin.X * viewPow) : (int)(poiImgMouseSelectEnd.X * viewPow);
                    int startY = poiImgMouseSelectEnd.Y > poiImgMouseSelectBegin.Y ? (int)(poiImgMouseSelectBegin.Y * viewPow) : (int)(poiImgMouseSelectEnd.Y * viewPow);
                    int width = (int)(Math.Abs(poiImgMouseSelectEnd.X - poiImgMouseSelectBegin.X + 1) * viewPow);
                    int height = (int)(Math.Abs(poiImgMouseSelectEnd.Y - poiImgMouseSelectBegin.Y + 1) * viewPow);
                    // While Ctrl-dragging a selection, the clipboard image is previewed at its
                    // position, scaled by the zoom and cropped to the frame.
                    if (key_IsCtrlDown && poiIsImgSelectMove && Clipboard.ContainsImage())
                    {
                        //图像放大
                        Bitmap clipImg = (Bitmap)Clipboard.GetImage();
                        Bitmap bmpNew = new Bitmap((Image)clipImg, (int)(clipImg.Width * viewPow), (int)(clipImg.Height * viewPow));
                        clipImg.Dispose();

                        int copyWidth = bmpNew.Width > width ? width : bmpNew.Width;
                        int copyHeight = bmpNew.Height > height ? height : bmpNew.Height;
                        g.DrawImage(bmpNew, new Rectangle(startX, startY, copyWidth, copyHeight), new Rectangle(0, 0, copyWidth, copyHeight), GraphicsUnit.Pixel);

                        bmpNew.Dispose();
                    }

                    // Clipping keeps the right and bottom frame edges inside the picture.
                    if (startX + width > m_pbImg.Width - 1)
                    {
                        width = m_pbImg.Width - 1 - startX;
                    }
                    if (startY + height > m_pbImg.Height - 1)
                    {
                        height = m_pbImg.Height - 1 - startY;
                    }
                    //白框
                    g.DrawRectangle(Pens.White, new Rectangle(startX, startY, width, height));
                    //蓝框
                    Pen biaoji = new Pen(Color.Blue, 1);
                    biaoji.DashPattern = new float[] { 2, 2, 6, 2 };
                    g.DrawRectangle(biaoji, new Rectangle(startX, startY, width, height));
                    biaoji.Dispose();
                }
            }
		}

        /// <summary>
        /// Appends a record after the current index. The redo tail beyond that index is removed
        /// first with its temp files: a base file is deleted only when no earlier record still
        /// refers to it, while a Paste1 record's own pasted file is always deleted.
        /// </summary>
        private void ImageDealListAdd(ImgDealClass idc)
        {
            //小于当前记录的索引的末尾，需要依次删除之后的图像处理记录
            while (m_ImgDealList.Count > m_CurImgDealIndex + 1)
            {
                ImgDealClass idcR = m_ImgDealList[m_ImgDealList.Count - 1];
                if (m_ImgDealList.FindIndex(delegate(ImgDealClass _idc) { return _idc.ImgFile == idcR.ImgFile; }) == m_ImgDealList.Count - 1)
                {
                    lock (locksavedeleteObject)
                    {
                        File.Delete(idcR.ImgFile);
                    }
                }
                if (idcR.DealType == ImgDealType.Paste1)
                {
                    lock (locksavedeleteObject)
                    {
                        File.Delete((string)((object[])idcR.Arg)[0]);
                    }
                }
                m_ImgDealList.RemoveAt(m_ImgDealList.Count - 1);
            }

            //同一个图像处理记录超过一定数量需要合成一个图片保存
            if (m_ImgDealList.FindAll(delegate(ImgDealClass _idc) { return _idc.ImgFile == idc.ImgFile && _idc.DealType == ImgDealType.Paste1; }).Count >= 5)
            {
                Bitmap img = GetCurShowImg();
                if (m_CurImgDealImg != null)
                {
                    m_CurImgDealImg.Dispose();
                }
                m_CurImgDealImg = img;
                m_pbImg.Image = m_CurImgDealImg;

                m_CurImgDealFile = ImageDealSaveTemp(img);             //处理后存储至缓存对应文件  ,并更新当前图像文件
                idc.ImgFile = m_CurImgDealFile;
            }
            //添加
            m_ImgDealList.Add(idc);                                         
            // The new record becomes current; ImageDealShow refreshes buttons and sizes.
            m_CurImgDealIndex++;
            ImageDealShow();
        }

        private void ImageDealListAdd(ImgDealType idt, Bitmap img)
        {
            ImageDealListAdd(idt, img, null);
        }

        /// <summary>
        /// Used for edits that produce a whole new bitmap: it becomes the shown base image and is
        /// saved to a new temp file that the record points to. The control owns the bitmap from
        /// here and disposes it when replaced.
        /// </summary>
        private void ImageDealListAdd(ImgDealType idt, Bitmap img, Object arg)
        {
            if (m_CurImgDealImg != null)
            {
                m_CurImgDealImg.Dispose();
            }
            m_CurImgDealImg = img;
            m_pbImg.Image = m_CurImgDealImg;

            m_CurImgDealFile = ImageDealSaveTemp(img);             //处理后存储至缓存对应文件  ,并更新当前图像文件
            ImageDealListAdd(new ImgDealClass(m_CurImgDealFile, idt, arg));
        }

        /// <summary>
        /// 图像处理后存储至缓存文件
        /// </summary>
        /// <param name="img"></param>
        /// <returns></returns>
        private string ImageDealSaveTemp(Bitmap img)
		{
            //一定要先new Bitmap(img);处理对应的图像，否则回到主线程启动的时候img可能已经被上一步修改
            lock (lockObject)
            {
                // The save thread owns this copy and disposes it after writing.
                img = new Bitmap(img);
            }
            string dir = Application.StartupPath;                 //缓存目录
            dir = System.IO.Path.Combine(dir, "temps", "imgdealtemp");                   //缓存相应对象目录
            // Each temp file gets a new GUID name without extension and is written as PNG.
            string file = System.IO.Path.Combine(dir, Guid.NewGuid().ToString());                        //目标文件名字

            //后台保持在磁盘
            Thread thSave = new Thread(new ParameterizedThreadStart(ImgDealSaveTempThread));
            thSave.IsBackground = true;
            thSave.Start(new object[] { img, file });
            // The path is returned before the file is written; file reads and deletes take
            // locksavedeleteObject, which the save thread holds while writing.
            return file;                                            //返回存储地址
		}

        /// <summary>
        /// 单开线程保存
        /// </summary>
        /// <param name="o"></param>
        private void ImgDealSaveTempThread(object o)
        {
            lock (locksavedeleteObject)
            {
                object[] os = (object[])o;
                Bitmap img = (Bitmap)os[0];
                string file = (string)os[1];
                img.Save(file, ImageFormat.Png);
                img.Dispose();
            }
        }

        /// <summary>
        /// 图像编辑显示
        /// </summary>
		private void ImageDealShow()
		{
            //更新编辑工具栏中图像按钮有效状态
			m_FormDealTools.tsbtnImgSave.Enabled = !(m_ImgSaveDealIndex == m_CurImgDealIndex);
			// Undo is off at the Load record and redo off at the last record; the zoom buttons
			// follow the step limits from Init.
			m_FormDealTools.tsbtnImgUnDo.Enabled = !(m_CurImgDealIndex == 0);
			m_FormDealTools.tsbtnImgReDo.Enabled = !(m_CurImgDealIndex == m_ImgDealList.Count - 1);
            m_FormDealTools.tsbtnImgBigView.Enabled = m_ImgViewStepNum < m_ImgViewStepMax;
            m_FormDealTools.tsbtnImgTrueView.Enabled = m_ImgViewStepNum != 0;
            m_FormDealTools.tsbtnImgSmallView.Enabled = m_ImgViewStepNum > m_ImgViewStepMin;
            //图像赋值
			ImgDealClass idc = m_ImgDealList[m_CurImgDealIndex];
            // The bitmap is reloaded from disk only when the current record uses another base
            // file, as after undo or redo across a rotation; for Clear or Paste1 records the base
            // stays and Paint redraws the overlays.
            if (idc.ImgFile != m_CurImgDealFile)
            {
                m_CurImgDealImg.Dispose();
                m_CurImgDealFile = idc.ImgFile;                                //更新当前图像文件
                Image img;
                lock (locksavedeleteObject)
                {
                    img = FileTools.ImageFromFile(m_CurImgDealFile);
                }
                m_CurImgDealImg = (Bitmap)img;
                m_pbImg.Image = m_CurImgDealImg;
            }
            lock (m_CurImgDealImg)
            {
                // E.g. a 2000x1000 image at step -1 gives a 1000x500 PictureBox.
                m_pbImg.Width = (int)(m_CurImgDealImg.Width * Math.Pow(m_ImgViewSizeNum, m_ImgViewStepNum));
                m_pbImg.Height = (int)(m_CurImgDealImg.Height * Math.Pow(m_ImgViewSizeNum, m_ImgViewStepNum));
            }
		}

        private void DrawCurShowImg(Graphics g, double viewPow)
        {
            // Replays in order each Clear and Paste1 record from the first record on the current
            // base file up to the current index; later records are skipped, which is how undo
            // hides overlays. Rectangles are stored in image pixels and scaled by viewPow.
            for (int i = m_ImgDealList.FindIndex(delegate(ImgDealClass _idc) { return _idc.ImgFile == m_CurImgDealFile; }); i <= m_CurImgDealIndex; i++)
            {
                ImgDealClass idcR = m_ImgDealList[i];
                if (idcR.DealType == ImgDealType.Clear)
                {
                    List<Rectangle> rs = (List<Rectangle>)idcR.Arg;
                    for (int j = 0; j < rs.Count; j++)
                    {
                        Rectangle r = rs[j];
                        r = new Rectangle((int)(r.X * viewPow), (int)(r.Y * viewPow), (int)(r.Width * viewPow), (int)(r.Height * viewPow));
                        g.FillRectangle(Brushes.White, r);
                    }
                }
                else if (idcR.DealType == ImgDealType.Paste1)
                {
                    object[] os = (object[])idcR.Arg;
                    string file = (string)os[0];                       //编辑图像文件地址
                    Rectangle r = (Rectangle)os[1];
                    r = new Rectangle((int)(r.X * viewPow), (int)(r.Y * viewPow), (int)(r.Width * viewPow), (int)(r.Height * viewPow));
                    // Pasted files are read from disk on every draw.
                    Bitmap img = (Bitmap)FileTools.ImageFromFile(file);
                    g.DrawImage((Image)img, r);
                    img.Dispose();
                }
            }
        }

        private void DrawCurShowImg(Graphics g)
        {
            // Scale 1 draws in image pixels, for merging onto a full-size bitmap.
            DrawCurShowImg(g, 1);
        }

        /// <summary>
        /// Returns a new bitmap, owned by the caller, with the base image and all overlays up to
        /// the current index merged in; save, copy, crop and whole-image edits start from it.
        /// </summary>
        private Bitmap GetCurShowImg()
        {
            Bitmap img = new Bitmap(m_CurImgDealImg);
            Graphics g = Graphics.FromImage(img);

            DrawCurShowImg(g);

            g.Dispose();
            return img;
        }

        /// <summary>
        /// 关闭图像文件，对应刷新图像处理记录，图像为删除文件
        /// </summary>
        private void ClosePic(bool ischksave)
        {
            if (m_CurImgDealIndex == -1)
            {
                return;
            }
            // A prompt appears only when asked for and the current index differs from the saved
            // one.
            if (ischksave && m_ImgSaveDealIndex != m_CurImgDealIndex)
            {
                DialogResult dr = MessageBox.Show("图像已更改，是否需要保存？", "图像保存", MessageBoxButtons.YesNo);
                if (dr == DialogResult.Yes)
                {
                    ImgSave();
                }
            }
            Enabled = false;
            m_pbImg.Image = null;                       //释放图像对象资源
            m_CurImgDealIndex = -1;                      //图像处理索引初始化为-1，证明无正在处理图像文件
            if (m_CurImgDealImg != null)
            {
                m_CurImgDealImg.Dispose();                 //释放图像资源
                m_CurImgDealImg = null;
            }             
            // The records are copied to an array so the list can be cleared at once while the
            // files are deleted on a separate thread.
            ImgDealClass[] arrImgDealList = new ImgDealClass[m_ImgDealList.Count];
            m_ImgDealList.CopyTo(arrImgDealList);
            m_ImgDealList.Clear();                      //清理文件处理记过列表

            Thread th = new Thread(new ParameterizedThreadStart(CloseClearDealThread));
            th.Start(arrImgDealList);

        }

        private void CloseClearDealThread(object o)
        {
            // A base file shared by several records is deleted more than once; File.Delete does
            // not throw when the file is already gone.
            ImgDealClass[] idcs = (ImgDealClass[])o;
            lock (locksavedeleteObject)
            {
                for (int i = 0; i < idcs.Length; i++)
                {
                    ImgDealClass idc = idcs[i];
                    File.Delete(idc.ImgFile);
                    if (idc.DealType == ImgDealType.Paste1)
                    {
                        File.Delete((string)((object[])idc.Arg)[0]);
                    }
                }
            }
        }

        /// <summary>
        /// 工具栏失效
        /// </summary>
		private void EnabledTools()
		{
            // Disabling the control makes the Enabled checks in the command methods and key
            // handlers return until ActiveTools runs.
            Enabled = false;
		}

        /// <summary>
        /// 工具栏生效
        /// </summary>
        private void ActiveTools()
        {
            Enabled = true;
            // Focus returns to the panel so keyboard shortcuts keep arriving.
            m_panContainer.Focus();
        }

        #endregion
    }
}
