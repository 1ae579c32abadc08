/*
 * Drives the scan window Twain.MainWin, either through the main window's scan and scan2 calls or
 * by showing it directly with a DocumentList. Each document becomes a top node of the tvCatalog
 * tree with one child per page. Each page node's Tag holds a PClass with the page's image, name
 * and isexist flag. Tests reach private fields through Ui.Field, select tree nodes and run menu
 * items by name. They then check the page list, the editor control, and the comma-separated
 * local_ids that saving returns.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net;
using System.Windows.Forms;
using DorsaVo.BaseCom.Model;
using DorsaVo.BaseCom.Util;
using SELTALIO.Win.twain;
using Xunit;

/// <summary>scan and scan2: the scan window on the stand-in scanner, its page tree and editor.</summary>
public class ScanTests
{
    /// <summary>
    /// Writes one 300×200 page image per colour (p0, p1 and so on) into the scanner folder; a
    /// document scan takes them as its pages in order.
    /// </summary>
    static string Scanner(params Color[] pages)
    {
        string devices = TestSupport.NewDeviceDir();
        string folder = Path.Combine(devices, "scanner");
        Directory.CreateDirectory(folder);
        for (int i = 0; i < pages.Length; i++)
            TestSupport.Pattern(pages[i], 10, 300, 200).Save(Path.Combine(folder, "p" + i + ".png"), ImageFormat.Png);
        return devices;
    }

    static List<PClass> Pages(Form win, int doc = 0)
    {
        List<PClass> pages = new List<PClass>();
        // Reads the PClass from the Tag of each page node of document doc, in tree order.
        foreach (TreeNode n in Ui.Field<TreeView>(win, "tvCatalog").Nodes[doc].Nodes)
            pages.Add((PClass)n.Tag);
        return pages;
    }

    static void Select(Form win, int doc, int page = -1)
    {
        TreeView tree = Ui.Field<TreeView>(win, "tvCatalog");
        // A page of -1 selects the document node itself, which the document menu items act on.
        tree.SelectedNode = page < 0 ? tree.Nodes[doc] : tree.Nodes[doc].Nodes[page];
    }

    [Fact]
    public void Scan_FillsTheDocumentsPagesAndSaveReturnsTheirLocalIds()
    {
        Scanner(Color.Red, Color.Blue);
        Ui.Run(() =>
        {
            Ui.OnDialog<Twain.MainWin>(win =>
            {
                TreeView tree = Ui.Field<TreeView>(win, "tvCatalog");
                // A page ending in * is required and is shown with (*); the document is marked too
                // because it holds a required page.
                Assert.Equal("证件(*)", tree.Nodes[0].Text);
                Assert.Equal(new[] { "正面(*)", "反面" }, new[] { tree.Nodes[0].Nodes[0].Text, tree.Nodes[0].Nodes[1].Text });
                Select(win, 0);
                Ui.Menu(win, "tsmiCmsDScan");
                // Save runs only once both pages hold an image, since the scan fills them while
                // messages are pumped.
                Ui.When(() => Pages(win).TrueForAll(p => p.isexist), () => Ui.Menu(win, "tsmiMenuDealSave"));
            });
            string json = Ui.Win.scan("[{\"name\":\"证件\",\"pages\":\"正面*,反面\"}]");
            BaseDataModel doc = WebTools.ConvertFromJsonStr(json)[0];
            // local_ids holds one id per page, comma-separated, in page order.
            string[] ids = doc.GetValueStr("local_ids").Split(',');
            Assert.Equal(2, ids.Length);
            using (Bitmap first = new Bitmap(new MemoryStream(new WebClient().DownloadData(Ui.Win.getLocalUrl(ids[0])))))
            using (Bitmap second = (Bitmap)FileTools.ImageFromFile(SELTALIO.Win.BLL.UploadUtil.GetLocalFileName(ids[1])))
            {
                Assert.Equal(new Size(300, 200), first.Size);
                // The first page is the red scan and the second is the blue one.
                Assert.True(first.GetPixel(3, 100).R > 200 && first.GetPixel(3, 100).B < 60);
                Assert.True(second.GetPixel(3, 100).B > 200 && second.GetPixel(3, 100).R < 60);
            }
        });
    }

    [Fact]
    public void Scan2_ExitReturnsNothingAndAPageScanFillsOnlyThatPage()
    {
        Scanner(Color.Green);
        Ui.Run(() =>
        {
            Ui.OnDialog<Twain.MainWin>(win =>
            {
                Select(win, 0, 1);
                // A page scan on page 1 fills only that page, and page 0 stays empty.
                Ui.Menu(win, "tsmiCmsPScanP");
                Ui.When(() => Pages(win)[1].isexist, () =>
                {
                    Assert.False(Pages(win)[0].isexist);
                    Ui.Menu(win, "tsmiMenuDealExit");
                });
            });
            // Exit gives an empty string.
            Assert.Equal("", Ui.Win.scan2("[{\"name\":\"证件\",\"pages\":\"正面,反面\"}]"));
            // An empty document list also gives an empty string.
            Assert.Equal("", Ui.Win.scan2("[]"));
        });
    }

    [Fact]
    public void DoComplete_RefusesMissingScansAndKeepsTheWindowOpen()
    {
        TestSupport.NewDeviceDir();
        Ui.Run(() =>
        {
            List<string> messages = new List<string>();
            Ui.OnDialog<Twain.MainWin>(win =>
            {
                Ui.AnswerMessageBox(DialogResult.OK, messages);
                // The required page has no image, so saving shows the message and the window stays
                // open.
                Ui.Menu(win, "tsmiMenuDealSave");
                Ui.When(() => messages.Count == 1, () =>
                {
                    Assert.False(win.IsComplete);
                    // Setting the page's image directly fills it without scanning.
                    Pages(win)[0].img = TestSupport.Pattern(Color.Red, 5);
                    Ui.Menu(win, "tsmiMenuDealSave");
                });
            });
            // A required page must be scanned; the other may stay empty.
            string json = Ui.Win.scan("[{\"name\":\"合同\",\"pages\":\"首页*,尾页\"}]");
            Assert.Equal("合同-首页(*) 的扫描必须完成，请检查！", messages[0]);
            string[] ids = WebTools.ConvertFromJsonStr(json)[0].GetValueStr("local_ids").Split(',');
            Assert.True(File.Exists(SELTALIO.Win.BLL.UploadUtil.GetLocalFileName(ids[0])));
            // The optional page was left empty, so its id after the comma is an empty string.
            Assert.Equal("", ids[1]);

            // "n" needs at least one page; an empty document asks first, and Cancel keeps the window.
            messages.Clear();
            Twain.MainWin window = new Twain.MainWin();
            window.DocumentList = WebTools.ConvertFromJsonStr("[{\"name\":\"照片\",\"pages\":\"n\"},{\"name\":\"其他\",\"pages\":\"\"}]");
            // The window is given its list before ShowDialog, and the handler matches this very
            // instance.
            Ui.OnDialog(f => f == window, f =>
            {
                Ui.AnswerMessageBox(DialogResult.OK, messages);
                Ui.Menu(window, "tsmiMenuDealSave");
                Ui.When(() => messages.Count == 1, () =>
                {
                    Select(window, 0);
                    // A page is added and filled, so the second save passes the rule for the first
                    // document and stops at the question about the empty one.
                    Ui.Menu(window, "tsmiCmsDAddP");
                    Pages(window)[0].img = TestSupport.Pattern(Color.Red, 5);
                    Ui.AnswerMessageBox(DialogResult.Cancel, messages);
                    Ui.Menu(window, "tsmiMenuDealSave");
                });
                // Cancel on that question kept the window open; exit then closes it without
                // completing.
                Ui.When(() => messages.Count == 2, () => Ui.Menu(window, "tsmiMenuDealExit"));
            });
            window.ShowDialog();
            Assert.Equal("照片 下必须存在扫描项，请检查！", messages[0]);
            Assert.Equal("存在无扫描文件的项，确定要继续保存吗？", messages[1]);
            Assert.False(window.IsComplete);
        });
    }

    [Fact]
    public void InsertAndDeletePage_RenumberTheFollowingPages()
    {
        Ui.Run(() =>
        {
            Twain.MainWin window = new Twain.MainWin();
            window.DocumentList = WebTools.ConvertFromJsonStr("[{\"name\":\"材料\",\"pages\":\"\"}]");
            Ui.OnDialog(f => f == window, f =>
            {
                Select(window, 0);
                for (int i = 0; i < 3; i++)
                    Ui.Menu(window, "tsmiCmsDAddP");
                PClass second = Pages(window)[1];
                Select(window, 0, 1);
                // Inserting at page 1 puts a new page before it. The old second page moves to
                // index 2, and all names are renumbered from 页 01 to 页 04.
                Ui.Menu(window, "tsmiCmsPInsertP");
                Assert.Equal(new[] { "页 01", "页 02", "页 03", "页 04" }, Pages(window).ConvertAll(p => p.name).ToArray());
                Assert.Same(second, Pages(window)[2]);
                // Deleting the page open in the editor, or clearing the document's pages, closes the editor.
                Twain.MyControls.ImgDealControl editor = Ui.Field<Twain.MyControls.ImgDealControl>(window, "imgDealControl");
                Select(window, 0, 0);
                Pages(window)[0].img = TestSupport.Pattern(Color.Red, 5);
                Ui.Menu(window, "tsmiCmsPEditPic");
                Assert.True(editor.Visible);
                Ui.Menu(window, "tsmiCmsPDeletePage");
                Assert.False(editor.Visible || Ui.Field<ToolStripMenuItem>(window, "menuPic").Enabled);
                // Deleting renumbers the rest, and the tree text follows the new names.
                Assert.Equal(new[] { "页 01", "页 02", "页 03" }, Pages(window).ConvertAll(p => p.name).ToArray());
                Assert.Equal("页 01", Ui.Field<TreeView>(window, "tvCatalog").Nodes[0].Nodes[0].Text);
                Select(window, 0, 0);
                Pages(window)[0].img = TestSupport.Pattern(Color.Red, 5);
                Ui.Menu(window, "tsmiCmsPEditPic");
                Select(window, 0);
                Ui.Menu(window, "tsmiCmsDClearP");
                Assert.False(editor.Visible || Ui.Field<ToolStripMenuItem>(window, "menuPic").Enabled);
                Ui.Menu(window, "tsmiMenuDealExit");
            });
            window.ShowDialog();

            // Pages of a fixed list are locked: they are not deleted.
            window = new Twain.MainWin();
            window.DocumentList = WebTools.ConvertFromJsonStr("[{\"name\":\"证件\",\"pages\":\"正面,反面\"}]");
            Ui.OnDialog(f => f == window, f =>
            {
                Select(window, 0, 0);
                Ui.Menu(window, "tsmiCmsPDeletePage");
                // The delete is ignored, and both fixed pages remain.
                Assert.Equal(2, Pages(window).Count);
                Ui.Menu(window, "tsmiMenuDealExit");
            });
            window.ShowDialog();
        });
    }

    [Fact]
    public void Editor_RotatesUndoesAndRedoes()
    {
        Ui.Run(() =>
        {
            Twain.MainWin window = new Twain.MainWin();
            window.DocumentList = WebTools.ConvertFromJsonStr("[{\"name\":\"材料\",\"pages\":\"\"}]");
            Ui.OnDialog(f => f == window, f =>
            {
                Select(window, 0);
                Ui.Menu(window, "tsmiCmsDAddP");
                Pages(window)[0].img = TestSupport.Pattern(Color.Red, 5, 300, 200);
                Select(window, 0, 0);
                Ui.Menu(window, "tsmiCmsPEditPic");
                Twain.MyControls.ImgDealControl editor = Ui.Field<Twain.MyControls.ImgDealControl>(window, "imgDealControl");
                // Each step's image is written to its temp file on a thread; shown waits a
                // person's pace between steps, then reads the displayed size.
                Func<Size> shown = () => { TestSupport.Pump(300); return Ui.Field<Bitmap>(editor, "m_CurImgDealImg").Size; };
                Assert.Equal(new Size(300, 200), shown());
                Ui.Menu(window, "tsmiMenuPicRotate90");
                // A 90° turn swaps 300×200 to 200×300.
                Assert.Equal(new Size(200, 300), shown());
                editor.ImgUnDo();
                Assert.Equal(new Size(300, 200), shown());
                editor.ImgReDo();
                Assert.Equal(new Size(200, 300), shown());
                // A second rotation replaces the first: 180 from the original.
                Ui.Menu(window, "tsmiMenuPicRotate180");
                Assert.Equal(new Size(300, 200), shown());
                editor.ImgUnDo();
                // Undoing the 180° step returns to the 300×200 original.
                Assert.Equal(new Size(300, 200), shown());
                // On a large page, an undo straight after a step waits until the page's temp file
                // is written.
                Bitmap noise = new Bitmap(3000, 2000);
                // Fills a 3000×2000 page with seeded random bytes; Stride × 2000 covers the whole
                // locked buffer.
                BitmapData data = noise.LockBits(new Rectangle(0, 0, 3000, 2000), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
                byte[] bytes = new byte[data.Stride * 2000];
                new Random(1).NextBytes(bytes);
                // In 32bpp ARGB memory order each pixel's fourth byte is alpha, so setting it to
                // 255 makes every pixel opaque and the corner reads back exactly.
                for (int i = 3; i < bytes.Length; i += 4)
                    bytes[i] = 255;
                System.Runtime.InteropServices.Marshal.Copy(bytes, 0, data.Scan0, bytes.Length);
                noise.UnlockBits(data);
                int corner = noise.GetPixel(2999, 1999).ToArgb();
                Pages(window)[0].img = noise;
                Ui.Menu(window, "tsmiCmsPEditPic");
                Ui.Menu(window, "tsmiMenuPicRotate90");
                // There is no pump between the rotation and the undo, so the undo itself must wait
                // for the temp file.
                editor.ImgUnDo();
                Assert.Equal(corner, Ui.Field<Bitmap>(editor, "m_CurImgDealImg").GetPixel(2999, 1999).ToArgb());
                Ui.Menu(window, "tsmiMenuDealExit");
            });
            window.ShowDialog();
        });
    }

    [Fact]
    public void Editor_ClearUndoRedoAndSaveBackIntoThePage()
    {
        string picture = Path.Combine(TestSupport.NewDir(), "page.png");
        // A 100×100 blue page with a red 20×20 square in the top-left corner.
        using (Bitmap img = new Bitmap(100, 100))
        {
            using (Graphics g = Graphics.FromImage(img))
            {
                g.Clear(Color.Blue);
                g.FillRectangle(Brushes.Red, 0, 0, 20, 20);
            }
            img.Save(picture, ImageFormat.Png);
        }
        Ui.Run(() =>
        {
            Twain.MainWin window = new Twain.MainWin();
            window.DocumentList = WebTools.ConvertFromJsonStr("[{\"name\":\"材料\",\"pages\":\"正面\"}]");
            Ui.OnDialog(f => f == window, f =>
            {
                Select(window, 0, 0);
                Pages(window)[0].img = FileTools.ImageFromFile(picture);
                Ui.Menu(window, "tsmiCmsPEditPic");
                // The edits run once the page is marked as present.
                Ui.When(() => Pages(window)[0].isexist, () =>
                {
                    Twain.MyControls.ImgDealControl editor = Ui.Field<Twain.MyControls.ImgDealControl>(window, "imgDealControl");
                    Action<Point, Point> selectArea = (from, to) =>
                    {
                        // The selection corners are private fields, so they are set by reflection
                        // instead of by dragging.
                        typeof(Twain.MyControls.ImgDealControl).GetField("poiImgMouseSelectBegin", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(editor, from);
                        typeof(Twain.MyControls.ImgDealControl).GetField("poiImgMouseSelectEnd", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(editor, to);
                    };
                    Func<Bitmap> page = () => (Bitmap)Pages(window)[0].img;
                    // Clear the red corner to white, save it back into the page; undo and save
                    // bring the corner back, redo clears it again. (Cut, copy and paste go
                    // through the clipboard, which cannot hold an image under Mono.)
                    selectArea(new Point(0, 0), new Point(19, 19));
                    editor.ImgClearWhite();
                    TestSupport.Pump(300);
                    editor.ImgSave();
                    // (5,5) lies inside the cleared square and (55,55) lies outside it.
                    Assert.Equal(Color.White.ToArgb(), page().GetPixel(5, 5).ToArgb());
                    Assert.Equal(Color.Blue.ToArgb(), page().GetPixel(55, 55).ToArgb());
                    editor.ImgUnDo();
                    TestSupport.Pump(300);
                    editor.ImgSave();
                    Assert.Equal(Color.Red.ToArgb(), page().GetPixel(5, 5).ToArgb());
                    editor.ImgReDo();
                    TestSupport.Pump(300);
                    editor.ImgSave();
                    Assert.Equal(Color.White.ToArgb(), page().GetPixel(5, 5).ToArgb());
                    Ui.Menu(window, "tsmiMenuDealExit");
                });
            });
            window.ShowDialog();
        });
    }

    [Fact]
    public void EditorToolbar_StaysAboveTheImageAfterDeskewAnd90PercentSaves90Percent()
    {
        Ui.Run(() =>
        {
            Twain.MainWin window = new Twain.MainWin();
            window.DocumentList = WebTools.ConvertFromJsonStr("[{\"name\":\"材料\",\"pages\":\"正面\"}]");
            Ui.OnDialog(f => f == window, f =>
            {
                Select(window, 0, 0);
                Pages(window)[0].img = TestSupport.Pattern(Color.Red, 5, 600, 400);
                Ui.Menu(window, "tsmiCmsPEditPic");
                Twain.MyControls.ImgDealControl editor = Ui.Field<Twain.MyControls.ImgDealControl>(window, "imgDealControl");
                Twain.MyControls.FormImgDealTools tools = Ui.Field<Twain.MyControls.FormImgDealTools>(editor, "m_FormDealTools");
                // The rotation tool is run, and then the toolbar must still sit above the image
                // container.
                Ui.Menu(tools, "tsbtnImgRotation");
                TestSupport.Pump(300);
                // The lower the index among the editor's children, the nearer the top.
                Assert.True(editor.Controls.GetChildIndex(tools) < editor.Controls.GetChildIndex(Ui.Field<Control>(editor, "m_panContainer")));
                Ui.Menu(tools, "tsmibtnImgSize90");
                TestSupport.Pump(300);
                tools.tsbtnImgSave.PerformClick();
                // 90% of 600×400 is 540×360, and the toolbar's save writes that size back into the
                // page.
                Assert.Equal(new Size(540, 360), Pages(window)[0].img.Size);
                Ui.Menu(window, "tsmiMenuDealExit");
            });
            window.ShowDialog();
        });
    }
}
