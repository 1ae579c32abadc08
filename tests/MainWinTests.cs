/*
 * Calls the main window's own methods as the hosted page would and checks their effect on the
 * window, the settings file and the local file store. Every test runs inside Ui.Run against the
 * shared Ui.Win. Changes to state that outlives a test, such as the local memory file and
 * config.txt, are undone or cleared within the test. Window state is checked by polling with
 * PumpUntil, because maximize, minimize and restore take effect only as messages are processed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Net;
using System.Windows.Forms;
using DorsaVo.BaseCom.Util;
using SELTALIO.Win;
using SELTALIO.Win.BLL;
using Xunit;

/// <summary>The main window's own jobs, called as the page calls them.</summary>
public class MainWinTests
{
    /// <summary>
    /// Mono does not read the maximized state back from the window manager, so a maximized
    /// window is told by its size: the whole screen.
    /// </summary>
    static bool Maximized(Form win)
    {
        // For example, on a 1920-wide working area only a window at least 1920 wide counts as
        // maximized.
        return win.Width >= Screen.PrimaryScreen.WorkingArea.Width;
    }

    [Fact]
    public void Start_ShowsThePageFromTheSettingsAndServesLocalFiles()
    {
        Ui.Run(() =>
        {
            MainWin win = Ui.Win;
            // The title comes from the settings.
            Assert.Equal(Config.config.title, win.Text);
            Assert.True(TestSupport.PumpUntil(() => Maximized(win)));
            // The browser is the window's first control, and it opens test.html next to the
            // program.
            CefSharp.WinForms.WebView web = (CefSharp.WinForms.WebView)win.Controls[0];
            Assert.Equal(Path.Combine(Application.StartupPath, "test.html"), web.Address);

            byte[] bytes = { 1, 2, 3, 250 };
            // A saved file gets an id that the window serves both over HTTP and as base64. An
            // unknown id gives an empty string from one and a 404 from the other.
            string id = UploadUtil.SaveLocalFile(bytes);
            Assert.Equal(bytes, new WebClient().DownloadData(win.getLocalUrl(id)));
            Assert.Equal(Convert.ToBase64String(bytes), win.getFileBase64Str(id));
            Assert.Equal("", win.getFileBase64Str("absent"));
            WebException missing = Assert.Throws<WebException>(() => new WebClient().DownloadData(win.getLocalUrl("absent")));
            Assert.Equal(HttpStatusCode.NotFound, ((HttpWebResponse)missing.Response).StatusCode);
        });
    }

    [Fact]
    public void Page_CallsTheWindowThroughItsRegisteredObject()
    {
        Ui.Run(() =>
        {
            MainWin win = Ui.Win;
            CefSharp.WinForms.WebView web = (CefSharp.WinForms.WebView)win.Controls[0];
            // Only the object registered as external reaches the window; the call through other
            // leaves the 700×500 size as it is.
            web.ExecuteScript("document.title = 'x'; external.winSize(700, 500); other.winSize(1, 1);");
            Assert.Equal(FormWindowState.Normal, win.WindowState);
            Assert.Equal(new Size(700, 500), win.Size);
            Point at = win.Location;
            // The window moves by an offset from where it is, not to an absolute point.
            win.winLocationChange(10, -5);
            Assert.Equal(new Point(at.X + 10, at.Y - 5), win.Location);
            // Maximized from a shown window: Mono does not always bring a minimized one back.
            win.winMax();
            Assert.True(TestSupport.PumpUntil(() => Maximized(win)));
            win.winMin();
            Assert.True(TestSupport.PumpUntil(() => win.WindowState == FormWindowState.Minimized));
            win.winNormal();
            Assert.True(TestSupport.PumpUntil(() => win.WindowState == FormWindowState.Normal));
            Assert.Equal(ComputerTools.ComputerCode, win.getComputerCode(""));
        });
    }

    [Fact]
    public void AlertAndConfirm_ShowTheMessageAndGiveTheAnswer()
    {
        Ui.Run(() =>
        {
            List<string> texts = new List<string>();
            Ui.AnswerMessageBox(DialogResult.OK, texts);
            // A backtick in the text is shown as a comma.
            Ui.Win.alert("a`b", "提示");
            Assert.Equal(new[] { "a,b" }, texts);
            Ui.AnswerMessageBox(DialogResult.OK);
            // OK gives "1" and Cancel gives "0", both as strings.
            Assert.Equal("1", Ui.Win.confirm("继续？", "确认"));
            Ui.AnswerMessageBox(DialogResult.Cancel);
            Assert.Equal("0", Ui.Win.confirm("继续？", "确认"));
        });
    }

    [Fact]
    public void LocalMemory_SavesListsGetsAndDeletesByKey()
    {
        Ui.Run(() =>
        {
            MainWin win = Ui.Win;
            // The file is removed first so that keys from earlier runs do not appear in the lists.
            File.Delete(Path.Combine(Application.StartupPath, "localmemory.dat"));
            Assert.Equal("1", win.localMemory_Save("ks_2", "{\"xm\":\"李四\"}"));
            Assert.Equal("1", win.localMemory_Save("ks_1", "[{\"xm\":\"张三\",\"n\":\"1\"}]"));
            Assert.Equal("1", win.localMemory_Save("other", "{\"xm\":\"王五\"}"));
            // Only keys with the prefix are listed, ks_1 before ks_2, even though ks_2 was saved
            // first.
            Assert.Equal("ks_1,ks_2", win.localMemory_GetFnKeyList("ks_"));
            Assert.Equal("张三", WebTools.ConvertFromJsonStr(win.localMemory_Get("ks_1"))[0].GetValueStr("xm"));
            Assert.Equal("", win.localMemory_Get("none"));
            win.localMemory_Delete("ks_1");
            // After the delete, the shorter prefix ks still matches ks_2.
            Assert.Equal("ks_2", win.localMemory_GetFnKeyList("ks"));
            // Kept on disk: what the store reads back is what the window saved.
            Assert.Equal("李四", LocalMemory.Get("ks_2").GetValueStr("xm"));

            List<string> texts = new List<string>();
            Ui.AnswerMessageBox(DialogResult.OK, texts);
            // Text that is not JSON is refused with "0" and a message, and nothing is stored under
            // its key.
            Assert.Equal("0", win.localMemory_Save("bad", "not json"));
            Assert.StartsWith("保存本地内容失败", texts[0]);
            Assert.Equal("", win.localMemory_Get("bad"));
        });
    }

    [Fact]
    public void SetConfig_SavesTheSettingsAndTheProgramUsesThem()
    {
        Ui.Run(() =>
        {
            MainWin win = Ui.Win;
            string fn = Path.Combine(Application.StartupPath, "config.txt");
            // The settings file is GB2312. Its text is kept so that finally can write it back
            // unchanged.
            string original = File.ReadAllText(fn, System.Text.Encoding.GetEncoding("gb2312"));
            try
            {
                Ui.OnDialog<FrmConfig>(f =>
                {
                    DataGridView grid = (DataGridView)f.Controls.Find("dgvConfig", true)[0];
                    foreach (DataGridViewRow r in grid.Rows)
                        if ((string)r.Cells[0].Value == "sfzdkq_type")
                            r.Cells[2].Value = " 1 ";
                    Ui.Click(f, "btnSave");
                });
                win.setConfig();
                Assert.Equal("1", Config.config.sfzdkq_type);
                string saved = File.ReadAllText(fn, System.Text.Encoding.GetEncoding("gb2312"));
                // Each saved line reads key,description=value and ends in CRLF.
                Assert.Contains("sfzdkq_type,身份证读卡器类型：2 termb 接口读卡器，其他 ActiveX 读卡器控件=1\r\n", saved);
                Assert.Contains("title,窗口标题=" + Config.config.title, saved);

                // Cancel saves nothing, so the setting stays 1.
                Ui.OnDialog<FrmConfig>(f => Ui.Click(f, "btnCancle"));
                win.setConfig();
                Assert.Equal("1", Config.config.sfzdkq_type);
            }
            finally
            {
                // Writing the file back and reloading it means later tests see the original
                // settings.
                File.WriteAllText(fn, original, System.Text.Encoding.GetEncoding("gb2312"));
                Config.config.Model.Load(fn);
                Config.config.Apply();
            }
        });
    }
}
