/*
 * Implements the editing commands of ImgDealControl that the tools window, shortcut keys and
 * context menu call. Most commands return unless an image is open and the control is visible and
 * enabled, and the ones that change history disable the control while running and restore it with
 * ActiveTools. Selection commands read poiImgMouseSelectBegin and End as an inclusive pixel
 * rectangle with Begin at top-left. Whole-image edits take the merged view from GetCurShowImg and
 * add a new base bitmap to the history, while clears and small pastes add overlay records on the
 * current base file after checks that skip redundant records.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using SELTALIO.BLL;
using DorsaVo.BaseCom.Util;

namespace Twain.MyControls
{
    public partial class ImgDealControl : UserControl
    {
        /// <summary>
        /// 图像保存，只保存在编辑图像控件关联的图像文件中，不保存至磁盘
        /// </summary>
        public void ImgSave()
        {
            if (m_CurImgDealIndex == -1)
            {
                return;
            }

            EnabledTools();

            // The merged view replaces the image held by m_FilePath; the history is kept, so undo
            // still works and the save button returns once the index moves.
            Bitmap img = GetCurShowImg();
            m_FilePath.RemoveImg();
            m_FilePath.SetImg(img);

            m_IsEdit = true;
            m_ImgSaveDealIndex = m_CurImgDealIndex;
            m_FormDealTools.tsbtnImgSave.Enabled = false;

            ActiveTools();
        }
        /// <summary>
        /// 图像另存为，保存至磁盘
        /// </summary>
        public void ImgSaveAs()
        {
            if (m_CurImgDealIndex == -1)
            {
                return;
            }
            EnabledTools();
            //处理工具另存为功能
            SaveFileDialog fileDialog = new SaveFileDialog();
            fileDialog.RestoreDirectory = true;
            fileDialog.Filter = "图像文件(*.bmp;*.jpg;*.png;*.gif)|*.bmp;*.jpg;*.png;*.gif";
            if (DialogResult.OK == fileDialog.ShowDialog())
            {
                string file = fileDialog.FileName;
                Bitmap img = GetCurShowImg();
                // Encoded as JPEG whichever extension the chosen file name has.
                img.Save(file, ImageFormat.Jpeg);
                img.Dispose();
            }
            ActiveTools();
        }

        /// <summary>
        /// 图像放大，调用阶梯放大方式
        /// </summary>
        public void ImgBigView()
        {
            if (m_CurImgDealIndex == -1 || !Visible || !Enabled)
            {
                return;
            }
            // Zoom in stops at the maximum step set by Init.
            if (m_ImgViewStepNum >= m_ImgViewStepMax)
            {
                return;
            }
            EnabledTools();
            m_ImgViewStepNum++;
            ImageDealShow();
            ActiveTools();
        }

        /// <summary>
        /// 图像正文显示
        /// </summary>
        public void ImgTrueView()
        {
            if (m_CurImgDealIndex == -1 || !Visible || !Enabled)
            {
                return;
            }
            EnabledTools();
            // Step 0 is scale 1; Init keeps the minimum at or below 0 and the maximum at or above
            // 0, so this step is always in range.
            m_ImgViewStepNum = 0;
            ImageDealShow();
            ActiveTools();
        }
        /// <summary>
        /// 图像缩小，调用阶梯缩小方式
        /// </summary>
        public void ImgSmallView()
        {
            if (m_CurImgDealIndex == -1 || !Visible || !Enabled)
            {
                return;
            }
            if (m_ImgViewStepNum <= m_ImgViewStepMin)
            {
                return;
            }
            EnabledTools();
            m_ImgViewStepNum--;
            ImageDealShow();
            ActiveTools();
        }

        /// <summary>
        /// 撤销操作，撤销编辑图像处理记录
        /// </summary>
        public void ImgUnDo()
        {
            if (m_CurImgDealIndex == -1 || !Visible || !Enabled)
            {
                return;
            }
            if (m_CurImgDealIndex == 0)
            {
                return;
            }
            EnabledTools();
            // Moving the index is enough: ImageDealShow reloads the base file if it changed, and
            // Paint replays records only up to the index. Later records stay for ReDo until the
            // next edit drops them.
            m_CurImgDealIndex--;
            ImageDealShow();
            ActiveTools();
        }

        /// <summary>
        /// 重做操作，向后撤销编辑图像处理记录
        /// </summary>
        public void ImgReDo()
        {
            if (m_CurImgDealIndex == -1 || !Visible || !Enabled)
            {
                return;
            }
            if (m_CurImgDealIndex == m_ImgDealList.Count - 1)
            {
                return;
            }
            EnabledTools();
            m_CurImgDealIndex++;
            ImageDealShow();
            ActiveTools();
        }

        /// <summary>
        /// 图像黑白处理
        /// </summary>
        public void ImgToBlackWhite()
        {
            if (m_CurImgDealIndex == -1 || !Visible || !Enabled)
            {
                return;
            }
            EnabledTools();
            // The conversion is skipped when it would repeat an earlier one with nothing pasted
            // since.
            if (ImgToBlackWhiteCheck())
            {
                Bitmap img = GetCurShowImg();
                ImgDealTools.ImageToBlackWhite(img);
                ImageDealListAdd(ImgDealType.BlackWhite, img);
            }
            ActiveTools();
        }

        /// <summary>
        /// 检查编辑图像是否为1位色图像
        /// </summary>
        /// <returns></returns>
        private bool ImgToBlackWhiteCheck()
        {
            int idex = m_CurImgDealIndex;
            // Start idex with count idex + 1 searches records idex down to 0.
            int endIdex = m_ImgDealList.FindLastIndex(idex, idex + 1, delegate(ImgDealClass _idc) { return _idc.DealType == ImgDealType.BlackWhite; });
            if (endIdex < 0)
            {
                return true;
            }
            // Conversion is allowed again only if a Paste1 or Paste2 lies after the last
            // BlackWhite; if the current record is that BlackWhite, the loop does not run.
            // Example: Load, BlackWhite, Rotate at index 2 returns false; Load, BlackWhite, Paste1
            // returns true.
            for (; idex > endIdex; idex--)
            {
                ImgDealClass idc = m_ImgDealList[idex];
                if (idc.DealType == ImgDealType.Paste1 || idc.DealType == ImgDealType.Paste2)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 图像除黑，按边缘清除
        /// </summary>
        /// <param name="upLen"></param>
        /// <param name="bottomLen"></param>
        /// <param name="leftLen"></param>
        /// <param name="rightLen"></param>
        public void ImgRemoveBlackEdge(int upLen, int bottomLen, int leftLen, int rightLen)
        {
            if (m_CurImgDealIndex == -1 || !Visible || !Enabled)
            {
                return;
            }
            if (upLen <= 0 && bottomLen <= 0 && leftLen <= 0 && rightLen <= 0)
            {
                return;
            }

            Bitmap img = m_CurImgDealImg;
            // The base bitmap always has the displayed size, since overlays never change it; edges
            // that together exceed the image are refused.
            if (upLen + bottomLen > img.Height || leftLen + rightLen > img.Width)
            {
                return;
            }
            EnabledTools();

            // Rectangles are in image pixels; e.g. a 1000x800 image with up 10 and left 20 gives
            // (0,0,1000,10) and (0,0,20,800), filled white as one Clear record.
            List<Rectangle> rs = new List<Rectangle>();
            if (upLen > 0)
            {
                rs.Add(new Rectangle(0, 0, img.Width, upLen));
            }
            if (bottomLen > 0)
            {
                rs.Add(new Rectangle(0, img.Height - bottomLen, img.Width, bottomLen));
            }
            if (leftLen > 0)
            {
                rs.Add(new Rectangle(0, 0, leftLen, img.Height));
            }
            if (rightLen > 0)
            {
                rs.Add(new Rectangle(img.Width - rightLen, 0, rightLen, img.Height));
            }

            if (ImgClearWhiteCheck(rs))
            {
                ImageDealListAdd(new ImgDealClass(m_CurImgDealFile, ImgDealType.Clear, rs));
            }
           
            ActiveTools();
        }

        /// <summary>
        /// 图像旋转，输入旋转度数
        /// </summary>
        /// <param name="sin"></param>
        public void ImgRotation(int sin)
        {
            if (m_CurImgDealIndex == -1 || !Visible || !Enabled)
            {
                return;
            }
            // Degrees from -359 to 359, excluding 0.
            if (Math.Abs(sin) >= 360 || sin == 0)
            {
                return;
            }

            EnabledTools();
            bool IsNeedRotate = true;
            ImgDealClass idcRotate = m_ImgDealList[m_CurImgDealIndex];
            // Repeated rotations replace each other: when the current record is a rotation by
            // another angle, the index steps back before it, so the new angle applies to the
            // unrotated image and ImageDealListAdd drops the old record. Example: rotating by 30
            // then 45 leaves one Rotate 45 record; asking for 30 twice adds nothing.
            if (idcRotate.DealType == ImgDealType.Rotate)
            {
                if ((int)idcRotate.Arg == sin)
                {
                    IsNeedRotate = false;
                }
                else
                {
                    m_CurImgDealIndex--;
                    ImageDealShow();
                }
            }
            if (IsNeedRotate)
            {
                Bitmap img = GetCurShowImg();
                ImgDealTools.ImageRotate(img, sin);
                ImageDealListAdd(ImgDealType.Rotate, img, sin);
            }
            
            ActiveTools();
        }
        /// <summary>
        /// 图像只保留选择裁剪
        /// </summary>
        public void ImgOnlySelect()
        {
            if (m_CurImgDealIndex == -1 || !Visible || !Enabled)
            {
                return;
            }
            if (poiImgMouseSelectBegin.X == poiImgMouseSelectEnd.X || poiImgMouseSelectBegin.Y == poiImgMouseSelectEnd.Y)
            {
                return;
            }
            EnabledTools();
            
            int startX = poiImgMouseSelectBegin.X;
            int startY = poiImgMouseSelectBegin.Y;
            // Both corners are inclusive, so Begin (10,20) and End (109,69) crop a 100x50 image.
            int width = poiImgMouseSelectEnd.X - poiImgMouseSelectBegin.X + 1;
            int height = poiImgMouseSelectEnd.Y - poiImgMouseSelectBegin.Y + 1;

            Bitmap img = GetCurShowImg();
            Bitmap onlySel = new Bitmap(width, height);
            Graphics g = Graphics.FromImage(onlySel);
            g.DrawImage(img, new Rectangle(0, 0, width, height), new Rectangle(startX, startY, width, height), GraphicsUnit.Pixel);
            g.Dispose();
            img.Dispose();

            // The old selection no longer matches the new image's coordinates.
            poiImgMouseSelectBegin = new Point(0, 0);
            poiImgMouseSelectEnd = new Point(0, 0);
            ImageDealListAdd(ImgDealType.Change, onlySel);

            ActiveTools();
        }

        /// <summary>
        /// 图像设定显示尺寸，按照百分比值调整
        /// </summary>
        /// <param name="p"></param>
        public void ImgSetSizeByPercent(int p)
        {
            if (m_CurImgDealIndex == -1 || !Visible || !Enabled)
            {
                return;
            }
            EnabledTools();

            Bitmap bmp = GetCurShowImg();
            // Integer scaling rounds down: 50 percent of 1001x600 gives 500x300. The merged view
            // is scaled, so overlays become part of the new base.
            int width = bmp.Width * p / 100;
            int height = bmp.Height * p / 100;
            Bitmap bmpNew = new Bitmap(bmp, width, height);
            bmp.Dispose();

            poiImgMouseSelectBegin = new Point(0, 0);
            poiImgMouseSelectEnd = new Point(0, 0);
            ImageDealListAdd(ImgDealType.Change, bmpNew);

            ActiveTools();
        }

        /// <summary>
        /// 图像清除选择图像区域
        /// </summary>
        public void ImgClearWhite()
        {
            if (m_CurImgDealIndex == -1 || !Visible || !Enabled)
            {
                return;
            }
            if (poiImgMouseSelectBegin.X == poiImgMouseSelectEnd.X || poiImgMouseSelectBegin.Y == poiImgMouseSelectEnd.Y)
            {
                return;
            }

            EnabledTools();
            int startX = poiImgMouseSelectBegin.X;
            int startY = poiImgMouseSelectBegin.Y;
            int width = poiImgMouseSelectEnd.X - poiImgMouseSelectBegin.X + 1;
            int height = poiImgMouseSelectEnd.Y - poiImgMouseSelectBegin.Y + 1;
            Rectangle r = new Rectangle(startX, startY, width, height);
            // Kept as a list so the record has the same form as the edge clears of
            // ImgRemoveBlackEdge.
            List<Rectangle> arrR = new List<Rectangle>() { r };

            if (ImgClearWhiteCheck(arrR))
            {
                ImageDealListAdd(new ImgDealClass(m_CurImgDealFile, ImgDealType.Clear, arrR));
            }

            ActiveTools();
        }

        /// <summary>
        /// 检查编辑图像清除操作是否有效
        /// </summary>
        /// <param name="rs"></param>
        /// <returns></returns>
        private bool ImgClearWhiteCheck(List<Rectangle> rs)
        {
            // Returns false only when the new clear would change nothing; with no Clear record at
            // or before the current index, it returns true.
            int idex = m_CurImgDealIndex;
            if (m_ImgDealList.FindLastIndex(idex, idex + 1, delegate(ImgDealClass _idc) { return _idc.DealType == ImgDealType.Clear; }) < 0)
            {
                return true;
            }
            // Walks back toward index 1; a Rotate, Paste2, BlackWhite or Change record means
            // earlier clears were made on another base, so the clear is kept.
            for (; idex > 0; idex--)
            {
                ImgDealClass idc = m_ImgDealList[idex];
                if (idc.DealType == ImgDealType.Rotate || idc.DealType == ImgDealType.Paste2 || idc.DealType == ImgDealType.BlackWhite || idc.DealType == ImgDealType.Change)
                {
                    return true;
                }
                else if (idc.DealType == ImgDealType.Clear)
                {
                    // A Clear record matters only if each new rectangle lies wholly inside one of
                    // its rectangles; otherwise the walk goes on.
                    List<Rectangle> srs = (List<Rectangle>)idc.Arg;
                    bool b = true;
                    for (int i = 0; i < rs.Count; i++)
                    {
                        Rectangle itrs = rs[i];
                        bool isContains = false;
                        for (int j = 0; j < srs.Count; j++)
                        {
                            if (srs[j].Contains(itrs))
                            {
                                isContains = true;
                                break;
                            }
                        }
                        if (!isContains)
                        {
                            b = false;
                            break;
                        }
                    }
                    if (b)
                    {
                        // Even then, a Paste1 record after that clear which overlaps a new
                        // rectangle has drawn over the white area, so the clear is kept; with no
                        // such overlap it is skipped. Example: after clearing (0,0,100,100),
                        // clearing (10,10,20,20) again is skipped unless a paste since touches it.
                        for (int i = m_CurImgDealIndex; i > idex; i--)
                        {
                            ImgDealClass sidc = m_ImgDealList[i];
                            if (sidc.DealType == ImgDealType.Paste1)
                            {
                                Rectangle spasterR = (Rectangle)((object[])(sidc.Arg))[1];
                                for (int j = 0; j < rs.Count; j++)
                                {
                                    Rectangle itrs = rs[j];
                                    if (spasterR.IntersectsWith(itrs))
                                    {
                                        return true;
                                    }
                                }
                            }
                        }
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// 图像除选择外全部清除
        /// </summary>
        public void ImgClearWhiteUnSelect()
        {
            if (m_CurImgDealIndex == -1 || !Visible || !Enabled)
            {
                return;
            }
            if (poiImgMouseSelectBegin.X == poiImgMouseSelectEnd.X || poiImgMouseSelectBegin.Y == poiImgMouseSelectEnd.Y)
            {
                return;
            }


            int startX = poiImgMouseSelectBegin.X;
            int startY = poiImgMouseSelectBegin.Y;
            int endX = poiImgMouseSelectEnd.X;
            int endY = poiImgMouseSelectEnd.Y;

            Bitmap img = m_CurImgDealImg;

            // Margins outside the inclusive selection: in a 100x80 image, selection (10,5) to
            // (59,44) gives up 5, bottom 80-44-1 = 35, left 10, right 100-59-1 = 40, keeping
            // columns 10 to 59 and rows 5 to 44.
            ImgRemoveBlackEdge(startY, img.Height - endY - 1, startX, img.Width - endX - 1);

        }

        /// <summary>
        /// 图像剪切
        /// </summary>
        public void ImgCut()
        {
            if (m_CurImgDealIndex == -1 || !Visible || !Enabled)
            {
                return;
            }
            if (poiImgMouseSelectBegin.X == poiImgMouseSelectEnd.X || poiImgMouseSelectBegin.Y == poiImgMouseSelectEnd.Y)
            {
                return;
            }
            EnabledTools();

            int startX = poiImgMouseSelectBegin.X;
            int startY = poiImgMouseSelectBegin.Y;
            int width = poiImgMouseSelectEnd.X - poiImgMouseSelectBegin.X + 1;
            int height = poiImgMouseSelectEnd.Y - poiImgMouseSelectBegin.Y + 1;

            Bitmap img = GetCurShowImg();
            Bitmap onlySel = new Bitmap(width, height);
            Graphics g = Graphics.FromImage(onlySel);
            g.DrawImage(img, new Rectangle(0, 0, width, height), new Rectangle(startX, startY, width, height), GraphicsUnit.Pixel);
            g.Dispose();
            img.Dispose();

            // The merged pixels go to the clipboard before the area is recorded as cleared.
            Clipboard.SetImage(onlySel);
            onlySel.Dispose();

            Rectangle r = new Rectangle(startX, startY, width, height);
            List<Rectangle> arrR = new List<Rectangle>() { r };
            if (ImgClearWhiteCheck(arrR))
            {
                ImageDealListAdd(new ImgDealClass(m_CurImgDealFile, ImgDealType.Clear, arrR));
            }
            ActiveTools();
        }

        /// <summary>
        /// 图像复制
        /// </summary>
        public void ImgCopy()
        {
            if (m_CurImgDealIndex == -1 || !Visible || !Enabled)
            {
                return;
            }
            if (poiImgMouseSelectBegin.X == poiImgMouseSelectEnd.X || poiImgMouseSelectBegin.Y == poiImgMouseSelectEnd.Y)
            {
                return;
            }

            // Copying leaves the history and the control's enabled state unchanged.
            int startX = poiImgMouseSelectBegin.X;
            int startY = poiImgMouseSelectBegin.Y;
            int width = poiImgMouseSelectEnd.X - poiImgMouseSelectBegin.X + 1;
            int height = poiImgMouseSelectEnd.Y - poiImgMouseSelectBegin.Y + 1;

            Bitmap img = GetCurShowImg();
            Bitmap onlySel = new Bitmap(width, height);
            Graphics g = Graphics.FromImage(onlySel);
            g.DrawImage(img, new Rectangle(0, 0, width, height), new Rectangle(startX, startY, width, height), GraphicsUnit.Pixel);
            g.Dispose();
            img.Dispose();

            Clipboard.SetImage(onlySel);
            onlySel.Dispose();
        }

        /// <summary>
        /// 图像全选，主要操作设置选择图像区域
        /// </summary>
        public void ImgSelectAll()
        {
            if (m_CurImgDealIndex == -1 || !Visible || !Enabled)
            {
                return;
            }
            Bitmap img = m_CurImgDealImg;
            poiImgMouseSelectBegin = new Point(0, 0);
            // End is inclusive, so the last pixel is width - 1 and height - 1.
            poiImgMouseSelectEnd = new Point(img.Width - 1, img.Height - 1);
            m_pbImg.Invalidate();
        }

        /// <summary>
        /// 图像粘贴
        /// </summary>
        public void ImgPaste()
        {
            if (m_CurImgDealIndex == -1 || !Visible || !Enabled)
            {
                return;
            }

            if (poiImgMouseSelectBegin.X == poiImgMouseSelectEnd.X || poiImgMouseSelectBegin.Y == poiImgMouseSelectEnd.Y)
            {
                return;
            }

            if (!Clipboard.ContainsImage())
            {
                return;
            }
            EnabledTools();

            int startX = poiImgMouseSelectBegin.X;
            int startY = poiImgMouseSelectBegin.Y;
            int width = poiImgMouseSelectEnd.X - poiImgMouseSelectBegin.X + 1;
            int height = poiImgMouseSelectEnd.Y - poiImgMouseSelectBegin.Y + 1;

            Bitmap clipImg = (Bitmap)Clipboard.GetImage();
            // The clipboard image is cut to the selection size and anchored at the selection's
            // top-left; a smaller clipboard image keeps its own size.
            int copyWidth = clipImg.Width > width ? width : clipImg.Width;
            int copyHeight = clipImg.Height > height ? height : clipImg.Height;
            Rectangle r = new Rectangle(startX, startY, copyWidth, copyHeight);
            Rectangle rr = new Rectangle(0, 0, copyWidth, copyHeight);

            //大图像直接合成至当前图像
            if (copyWidth * copyHeight > 200000)
            {
                Bitmap img = GetCurShowImg();
                Graphics g = Graphics.FromImage(img);
                g.DrawImage(clipImg, r, rr, GraphicsUnit.Pixel);
                g.Dispose();
                clipImg.Dispose();

                ImageDealListAdd(ImgDealType.Paste2, img);
            }
            else
            {
                //小图像特殊处理，需要复制图像到磁盘进行特殊处理
                if (copyWidth < clipImg.Width || copyHeight < clipImg.Height)
                {
                    Bitmap bmpNew = new Bitmap(copyWidth, copyHeight);
                    Graphics g = Graphics.FromImage(bmpNew);
                    g.DrawImage(clipImg, rr, rr, GraphicsUnit.Pixel);
                    g.Dispose();
                    clipImg.Dispose();
                    clipImg = bmpNew;
                }

                string dir = Application.StartupPath;                 //缓存目录
                dir = System.IO.Path.Combine(dir, "temps", "imgdealtemp");                   //缓存相应对象目录
                string file = System.IO.Path.Combine(dir, Guid.NewGuid().ToString());                        //目标文件名字
                // Unlike ImageDealSaveTemp, this file is written on the UI thread before the
                // record refers to it; DrawCurShowImg reads it on every repaint.
                clipImg.Save(file, ImageFormat.Png);
                clipImg.Dispose();

                ImageDealListAdd(new ImgDealClass(m_CurImgDealFile, ImgDealType.Paste1, new object[] { file, r }));
            }
            ActiveTools();
        }

        /// <summary>
        /// 图像取消选择，仅仅处理选择区域
        /// </summary>
        public void ImgCancelSelect()
        {
            if (m_CurImgDealIndex == -1 || !Visible || !Enabled)
            {
                return;
            }
            // Coinciding corners count as no selection for Paint and the selection commands.
            poiImgMouseSelectBegin = new Point(0, 0);
            poiImgMouseSelectEnd = new Point(0, 0);
            m_pbImg.Invalidate();
        }

        private void tsmiShowHideTools_Click(object sender, EventArgs e)
        {
            m_FormDealTools.Visible = !m_FormDealTools.Visible;
        }

        /// <summary>
        /// Context menu items call the same commands as the shortcut keys, so the same open,
        /// visible and enabled checks apply.
        /// </summary>
        private void tsmiImgClearWhite_Click(object sender, EventArgs e)
        {
            ImgClearWhite();
        }

        private void tsmiImgClearWhiteUnSelect_Click(object sender, EventArgs e)
        {
            ImgClearWhiteUnSelect();
        }

        private void tsmiImgCopy_Click(object sender, EventArgs e)
        {
            ImgCopy();
        }

        private void tsmiImgCut_Click(object sender, EventArgs e)
        {
            ImgCut();
        }

        private void tsmiImgPaste_Click(object sender, EventArgs e)
        {
            ImgPaste();
        }

        private void tsmiImgSelectAll_Click(object sender, EventArgs e)
        {
            ImgSelectAll();
        }

        private void tsmiImgCancelSelect_Click(object sender, EventArgs e)
        {
            ImgCancelSelect();
        }

        private void tsmiImgOnlySelect_Click(object sender, EventArgs e)
        {
            ImgOnlySelect();
        }
    }
}
